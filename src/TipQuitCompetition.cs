/*
 * Shows a dialog that asks whether to leave a running competition. Start centres it on screen,
 * sets the labels and sizes the close button from the dialog's width. Confirm and cancel both play
 * the click sound and fade the dialog out. Each does its work in the fade's OnComplete callback:
 * it hides the dialog and resets its alpha to 1 so the next Show starts opaque. Confirm then uses
 * gameManager.competitionType to close the matching competition panel and open a selection panel.
 * The close button simply routes to cancel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipQuitCompetition : MonoBehaviour
{
    public GameManager gameManager;

    public GameObject confirmButton;
    public GameObject cancelButton;
    public GameObject closeButton;
    public GameObject messageText;

    public bool isShowing = false;
    public string displayFrom;

    // Use this for initialization
    void Start()
    {
        SetPosition();
        SetTextText();
        SetButtonText();

        // The close button's size is one eighth of the dialog's width; for example, a
        // 640-unit-wide dialog gives 80.
        Common.SetControlSize(closeButton, gameObject.GetComponent<RectTransform>().rect.width / 8.0f);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SetPosition()
    {
        // Integer division: a 1080x1920 screen puts the centre at (540, 960), and an odd width
        // such as 1081 also gives 540.
        gameObject.transform.position = new Vector2(Screen.width / 2, Screen.height / 2);
    }

    public void SetTextText()
    {
        string tipQuitCompetitionText = "确定要退出擂台吗？";
        messageText.GetComponent<Text>().text = tipQuitCompetitionText;
        Common.SetFontSize(messageText, 0.5f);
    }

    void SetButtonText()
    {
        confirmButton.GetComponentInChildren<Text>().text = "确定";
        Common.SetFontSize(confirmButton.gameObject, 0.4f);

        cancelButton.GetComponentInChildren<Text>().text = "取消";
        Common.SetFontSize(cancelButton.gameObject, 0.4f);
    }

    public void Show()
    {
        isShowing = true;

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        isShowing = false;

        gameObject.SetActive(false);
    }

    public void OnCloseClick()
    {
        OnCancelClick();
    }

    public void OnConfirmClick()
    {
        Common.PlaySoundAudio("button_click");
        // The panel swap waits for the 0.3-second fade to finish, so the competition panel changes
        // only after the dialog has disappeared.
        Common.PlayPanelFadeOutAnimation(gameObject, 0.3f).OnComplete(() =>
        {
            Hide();
            // Restores full opacity after the fade so the dialog shows fully the next time Show
            // activates it.
            Common.ResetPanelAlpha(gameObject, 1.0f);

            // The branches are separate ifs on string values; a type that matches none of them
            // leaves only the hide-and-reset above.
            if (gameManager.competitionType == "Symbol")
            {
                gameManager.symbolCompetitionPanel.GetComponent<SymbolCompetition>().PlayOutAnimation();
                gameManager.symbolCompetitionPanel.GetComponent<SymbolCompetition>().countDownText.SetActive(false);
                gameManager.symbolCompetitionPanel.SetActive(false);
                gameManager.wordCompetitionSelectPanel.GetComponent<WordCompetitionSelect>().Show();
            }
            if (gameManager.competitionType == "Word")
            {
                gameManager.wordCompetitionPanel.GetComponent<WordCompetition>().PlayOutAnimation();
                gameManager.oralCompetitionPanel.GetComponent<OralCompetition>().countDownText.SetActive(false);
                gameManager.wordCompetitionPanel.SetActive(false);
                gameManager.wordCompetitionSelectPanel.GetComponent<WordCompetitionSelect>().Show();
            }
            if (gameManager.competitionType == "Listening")
            {
                gameManager.listeningCompetitionPanel.GetComponent<ListeningCompetition>().PlayOutAnimation();
                gameManager.listeningCompetitionPanel.GetComponent<ListeningCompetition>().countDownText.SetActive(false);
                gameManager.listeningCompetitionPanel.SetActive(false);
                gameManager.wordCompetitionSelectPanel.GetComponent<WordCompetitionSelect>().Show();
            }
            if (gameManager.competitionType == "Phrase")
            {
                gameManager.phraseCompetitionPanel.GetComponent<PhraseCompetition>().PlayOutAnimation();
                gameManager.phraseCompetitionPanel.GetComponent<PhraseCompetition>().countDownText.SetActive(false);
                gameManager.phraseCompetitionPanel.SetActive(false);
                gameManager.wordCompetitionSelectPanel.GetComponent<WordCompetitionSelect>().Show();
            }
            // Unlike the other branches, this one does not deactivate its panel here. It returns
            // through competitionSelectPanel.PlayInAnimation instead of showing
            // wordCompetitionSelectPanel.
            if (gameManager.competitionType == "Oral")
            {
                gameManager.oralCompetitionPanel.GetComponent<OralCompetition>().PlayOutAnimation();
                gameManager.oralCompetitionPanel.GetComponent<OralCompetition>().countDownText.SetActive(false);
                gameManager.competitionSelectPanel.GetComponent<CompetitionSelect>().PlayInAnimation();
            }
        });
    }

    public void OnCancelClick()
    {
        Common.PlaySoundAudio("button_click");
        // The fade lasts only 0.01 seconds, so cancel closes almost at once while still using the
        // same callback path as confirm.
        Common.PlayPanelFadeOutAnimation(gameObject, 0.01f).OnComplete(() =>
        {
            Hide();
            Common.ResetPanelAlpha(gameObject, 1.0f);
        });
    }
}
