/*
 * Shows the oral competition rules panel and hands control to the competition when the player
 * starts. Show fills the rules text, which includes the competition bonus, and the button label
 * before activating the panel. The start click fades the panel out; only when the fade ends is the
 * panel hidden and EnterLevel called.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OralCompetitionDescription : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject descriptionText;
    public GameObject StartButton;
    public bool isShowing = false;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    private void SetTexts()
    {
        string descText = $"擂台说明：每个口语擂台包含10个随机选取的口语句子，比赛完成所有口语句子的时间，用时少者胜出。（完成一次擂台奖励{Common.competitionBonus}分）";
        descriptionText.GetComponent<Text>().text = descText;
        Common.SetFontSize(descriptionText, 0.145f);

        StartButton.GetComponentInChildren<Text>().text = "开 始";
        Common.SetFontSize(StartButton, 0.6f);
    }

    public void Show()
    {
        SetTexts();
        isShowing = true;
        gameObject.SetActive(true);
    }

    public void OnStartClick()
    {
        Common.PlaySoundAudio("button_click");
        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(() => {
            this.gameObject.SetActive(false);
            this.isShowing = false;
            // Restoring full opacity matters because Show only reactivates the object, so without
            // this the next Show would display a faded-out panel.
            Common.ResetPanelAlpha(this.gameObject, 1.0f);

            this.gameManager.oralCompetitionPanel.GetComponent<OralCompetition>().EnterLevel();
        });
    }
}
