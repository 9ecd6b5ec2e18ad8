/*
 * Presents the notebook menu: a scrollable column of seven category buttons that slides in from
 * the left. PlayInAnimation sizes and stacks the buttons from the scroll view's current size, sets
 * their captions and records this panel in gameManager.display. OnReturnClick slides the menu out
 * and restores displayFrom. Up and down hint images follow the scroll position.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

public class NoteSelect : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject headerText;
    public GameObject returnButton;
    public GameObject scrollView;
    public GameObject buttonsPanel;

    public GameObject wordButton;
    public GameObject phraseButton;
    public GameObject oralButton;
    public GameObject readingButton;
    public GameObject jokeButton;
    public GameObject novelButton;
    public GameObject courseButton;

    public GameObject upImage;
    public GameObject downImage;

    public string displayFrom;

    void Start()
    {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    void Update()
    {

    }

    /// <summary>
    /// The order sets the stacking from the top, and each access builds a new array.
    /// </summary>
    public GameObject[] buttons
    {
        get
        {
            return new GameObject[] { wordButton, phraseButton, oralButton, readingButton, novelButton, jokeButton, courseButton};
        }
    }

    void SetTexts()
    {
        this.headerText.GetComponent<Text>().text = "笔记本";
        Common.SetFontSize(this.headerText, 0.7f);
    }

    /// <summary>
    /// Sizes come from the scroll view's rect. For a width of 1000, each button is 800 wide and
    /// about 129 high, inset 100 from the left, with a gap of about 51.6, so the button at index 2
    /// sits about 361 from the top. The panel height is the button count times one button plus gap,
    /// about 1264 here, which gives the scroll view its content height.
    /// </summary>
    void InitButtonsPosition()
    {
        float width = scrollView.GetComponent<RectTransform>().rect.width;
        float height = scrollView.GetComponent<RectTransform>().rect.height;
        float buttonWidth = width * 0.8f;
        float buttonHeight = buttonWidth / 6.2f;
        float leftMargin = (width - buttonWidth) / 2;
        float intervalBetweenButtons = buttonHeight / 2.5f;

        GameObject controlGo;
        RectTransform controlRect;
        for (int i = 0; i < buttons.Length; i++)
        {
            controlGo = buttons[i];
            // Each button is given gameManager here so that it can act on clicks.
            controlGo.GetComponent<ModeButton>().gameManager = gameManager;
            controlRect = controlGo.GetComponent<RectTransform>();
            controlRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            controlRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);

            controlRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, leftMargin, buttonWidth);
            controlRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, i * (buttonHeight + intervalBetweenButtons), buttonHeight);
        }

        float totalButtonsPanelHeight = buttons.Length * (buttonHeight + intervalBetweenButtons);
        // set height of the panel
        buttonsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalButtonsPanelHeight);
    }

    void SetButtonTexts()
    {
        this.wordButton.GetComponentInChildren<Text>().text = "单 词 笔 记";
        Common.SetFontSize(this.wordButton);

        this.phraseButton.GetComponentInChildren<Text>().text = "短 语 笔 记";
        Common.SetFontSize(this.phraseButton);

        this.oralButton.GetComponentInChildren<Text>().text = "口 语 笔 记";
        Common.SetFontSize(this.oralButton);

        this.readingButton.GetComponentInChildren<Text>().text = "阅 读 笔 记";
        Common.SetFontSize(this.readingButton);

        this.novelButton.GetComponentInChildren<Text>().text = "名 著 笔 记";
        Common.SetFontSize(this.novelButton);

        this.jokeButton.GetComponentInChildren<Text>().text = "笑 话 笔 记";
        Common.SetFontSize(this.jokeButton);

        this.courseButton.GetComponentInChildren<Text>().text = "课 程 笔 记";
        Common.SetFontSize(this.courseButton);
    }

    public void PlayInAnimation()
    {
        this.InitButtonsPosition();
        this.SetTexts();
        this.SetButtonTexts();

        gameManager.display = "NoteSelect";
        gameManager.HideBannerAd();

        base.gameObject.SetActive(true);
        upImage.SetActive(true);
        upImage.SetActive(false);

        Vector2 source = new Vector2(-Screen.width / 2, Screen.height / 2);
        this.gameObject.transform.position = source;
        this.gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() =>
        {

        });
    }

    /// <summary>
    /// Below 0.1 only the up image shows, above 0.9 only the down image shows, and in between both
    /// show.
    /// </summary>
    public void OnScrollViewValueChanged()
    {
        float value = scrollView.GetComponent<ScrollRect>().verticalScrollbar.value;
        if (value < 0.1f)
        {
            upImage.SetActive(true);
            downImage.SetActive(false);
        }
        else if (value > 0.9f)
        {
            upImage.SetActive(false);
            downImage.SetActive(true);
        }
        else
        {
            upImage.SetActive(true);
            downImage.SetActive(true);
        }
    }

    //return from scene
    public void OnReturnClick()
    {
        // Keeps the welcome panel from replaying its entry animation. gameManager.display is
        // restored to displayFrom only after the 0.3 s slide completes.
        gameManager.welcomePanel.GetComponent<Welcome>().playInAnimation = false;

        (base.gameObject.transform.GetComponent<RectTransform>() as RectTransform).DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
        {
            gameManager.display = displayFrom;
            this.gameObject.SetActive(false);
        });
    }
}
