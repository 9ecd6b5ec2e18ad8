/*
 * Store page offering ways to earn free score: a timed free bonus, rating, sharing and a
 * competition. PlayInAnimation sets the labels, slides the page in and starts a coroutine that
 * updates the countdown to the next free bonus once per second. Bonus grants call
 * gameManager.UpdateScore and play a "+N" text animation from the pressed button to a position
 * captured after the slide-in. Share and competition open their own panels. Most handlers send a
 * click statistic and do nothing while the share panel is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class Free : MonoBehaviour {

    public GameManager gameManager;
    public GameObject headerText;
    public GameObject returnButton;

    public GameObject rateButton;
    public GameObject shareButton;
    public GameObject watchVideoButton;
    public GameObject freeBonusButton;
    public GameObject competitionButton;
    public GameObject animateBonusText;
    public GameObject messageText;

    public string displayFrom;

    /// <summary>
    /// Resting place of the flying bonus text, captured when the slide-in finishes; each bonus
    /// animation flies the text back to it.
    /// </summary>
    private Vector2 originPositionOfAnimateBonusText;
    /// <summary>
    /// Start of the current countdown; DateTime.MinValue before the first one, and kept across
    /// closing and reopening the page so the countdown carries on.
    /// </summary>
    private DateTime countingStartTime;
    /// <summary>
    /// True while the countdown runs; the coroutine loop and the bonus click both read it, and
    /// return clears it to end the loop.
    /// </summary>
    private bool isCounting;
    private int countingSeconds;

    private Color textColor = new Color(0.72156864f, 0.36078432f, 0.49019608f, 1);

    #region Action methods

    void Start() {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    void Update() {
    }

    void SetTexts() {

        headerText.GetComponent<Text>().text = "商 城";
        Common.SetFontSize(headerText, 0.8f);
    }

    void SetButtonTexts() {

        string channel = PlayerPrefs.GetString("Channel");
        
        string rateTip = "去应用市场评价";
        rateButton.GetComponentInChildren<Text>().text = rateTip;
        Common.SetFontSize(rateButton, 0.4f);
        rateButton.GetComponentInChildren<Text>().color = textColor;

        shareButton.GetComponentInChildren<Text>().text = string.Format("分享到微信或QQ");
        Common.SetFontSize(shareButton, 0.36f);
        shareButton.GetComponentInChildren<Text>().color = textColor;

        watchVideoButton.GetComponentInChildren<Text>().text = string.Format("看视频获取{0}分", Common.videoBonus);
        Common.SetFontSize(watchVideoButton, 0.4f);
        watchVideoButton.GetComponentInChildren<Text>().color = textColor;

        competitionButton.GetComponentInChildren<Text>().text = string.Format("完成一次擂台赠送{0}分", Common.competitionBonus);
        Common.SetFontSize(competitionButton, 0.4f);
        competitionButton.GetComponentInChildren<Text>().color = textColor;
        
        Common.SetFontSize(freeBonusButton, 0.4f);

        Common.SetFontSize(messageText, 0.75f);
    }

    public void PlayInAnimation() {

        SetTexts();
        SetButtonTexts();

        gameManager.display = "Free";
        gameObject.SetActive(true);
        Vector2 position = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = position;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {
            originPositionOfAnimateBonusText = animateBonusText.transform.position;
        });

        CountdownFreeBonus();
    }

    void CountdownFreeBonus() {

        isCounting = true;

        // Only the first countdown takes the current time here; claiming the bonus sets the start
        // time itself before calling in.
        if (countingStartTime == DateTime.MinValue) {
            countingStartTime = DateTime.Now;
        }

        StartCoroutine(CountDown());

    }

    IEnumerator CountDown() {

        while (isCounting) {


            TimeSpan span = DateTime.Now - countingStartTime;
            // Remaining time is the configured total minus whole elapsed seconds; with a total of
            // 300 and 125 seconds elapsed, 175 remain.
            countingSeconds = Common.countDownFreeBonusSeconds - (int)span.TotalSeconds;
            
            freeBonusButton.GetComponentInChildren<Text>().text = string.Format("{0}后可领取{1}分", GetTimeString(countingSeconds), Common.freeBonus);
            if (countingSeconds < 0) {
                countingSeconds = 0;
            }
            // When time runs out the loop ends and the label switches to the claim text; the flag
            // turning false is what allows the bonus click.
            if (countingSeconds == 0) {
                isCounting = false;
                freeBonusButton.GetComponentInChildren<Text>().text = string.Format("现在点击可以领取{0}分", Common.freeBonus);
            }

            yield return new WaitForSeconds(1f);
        }
    }

    public void OnFreeBonusClick() {

        if(gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing) {
            return;
        }

        // Clicks during the countdown are ignored, so the bonus can only be claimed after it
        // reaches zero.
        if(isCounting) {
            return;
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Free_FreeBonus");

        PlayBonusAnimation(freeBonusButton.transform.position, Common.freeBonus);
        gameManager.UpdateScore(Common.freeBonus, true);

        // Resetting the start time begins the wait for the next bonus, and a new coroutine is
        // started.
        countingSeconds = Common.countDownFreeBonusSeconds;
        countingStartTime = DateTime.Now;
        CountdownFreeBonus();
    }

    /// <summary>
    /// Splits seconds into minutes and remainder by integer division; 175 gives 2 and 55, shown as
    /// "2分55秒".
    /// </summary>
    string GetTimeString(int seconds) {
        int minutes = seconds / 60;
        int remainSeconds = seconds % 60;
        return minutes.ToString() + "分" + remainSeconds.ToString() + "秒";
    }

    public void OnRateClick() {
        Common.PlaySoundAudio("button_click");

        if (gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing) {
            return;
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Free_Rate");

        // On iPhone, rating goes through the native bridge and returns early, so no rate bonus is
        // given there.
        if (Common.IsIPhone()) {
            IOSBridge.Rate();
            return;
        }

        if(Common.IsEditor() || Common.IsAndroid()) {

                AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                androidJavaObject.Call("rate");
            }

        int rated = PlayerPrefs.GetInt("Rated");
        var channel = PlayerPrefs.GetString("Channel");

        // The rate bonus is granted only on Android, only for three channel codes, and only once,
        // since the Rated flag in PlayerPrefs blocks repeats.
        if (rated == 0 && Common.IsAndroid()) {
            if(channel == "hw" || channel == "op" || channel == "jl") {
                PlayerPrefs.SetInt("Rated", 1);
                gameManager.UpdateScore(Common.rateBonus, true);
                rateButton.GetComponentInChildren<Text>().text = "去应用市场评价";
            }
        }

    }

    public void OnShareClick() {
        Common.PlaySoundAudio("button_click");

        if(gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing) {
            return;
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Free_Share");

        var selectPanel = gameManager.shareSelectPanel.GetComponent<ShareSelect>();
        selectPanel.gameManager = gameManager;
        selectPanel.displayFrom = "Free";
        selectPanel.PlayInAnimation();
    }

    public void CallbackOnShare() {

        // check if already shared this day
        DateTime lastShareDate = Common.ParseDateTime("LastShareDate");
        // Only calendar dates are compared, so another share on the same day as the last rewarded
        // one gives nothing; the first share on a later day gives the bonus and stores the new
        // date.
        var span = DateTime.Now.Date - lastShareDate.Date;
        if (span.TotalSeconds <= 0) {
            return;
        }
        PlayerPrefs.SetString("LastShareDate", DateTime.Now.ToString());

        PlayBonusAnimation(shareButton.transform.position, Common.shareBonus);
        gameManager.UpdateScore(Common.shareBonus, true);

        string shareTo = gameManager.shareSelectPanel.GetComponent<ShareSelect>().shareType;
        // A share type of "qq" is shown as QQ and any other value as WeChat.
        string tip = string.Format("成功分享到{0}，赠送{1}分", shareTo == "qq" ? "QQ" : "微信", Common.shareBonus);
        shareButton.GetComponentInChildren<Text>().text = tip;
        shareButton.GetComponentInChildren<Text>().color = new Color(1, 0.78039217f, 0);

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Free_ShareCallback_" + shareTo);
    }

    public void OnCompetitionClick() {
        Common.PlaySoundAudio("button_click");

        if (gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing) {
            return;
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Free_Competition");

        var selectPanel = gameManager.competitionSelectPanel.GetComponent<CompetitionSelect>();
        selectPanel.gameManager = gameManager;
        selectPanel.displayFrom = "Free";
        selectPanel.PlayInAnimation();
    }

    void PlayBonusAnimation(Vector2 positionFrom, int bonus) {
        animateBonusText.GetComponent<Text>().text = "+" + bonus;
        Common.SetFontSize(animateBonusText, 0.6f);
        animateBonusText.transform.localScale = new Vector2(1, 1); ;
        animateBonusText.transform.position = positionFrom;
        // The text starts full size at the button, shrinks to half while moving to the stored
        // position over 1.5 seconds, then shrinks to nothing over one second.
        animateBonusText.GetComponent<RectTransform>().DOScale(0.5f, 1.5f).SetEase(Ease.InOutSine);
        animateBonusText.GetComponent<RectTransform>().DOMove(originPositionOfAnimateBonusText, 1.5f).SetEase(Ease.InOutSine).OnComplete(() => {
            animateBonusText.GetComponent<RectTransform>().DOScale(0, 1f);
        });
    }

    public void OnReturnClick () {

        if(gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing) {
            return;
        }

        // Ends the countdown loop at its next check; the start time is kept, so the next visit
        // resumes the same countdown.
        isCounting = false;

        gameManager.display = displayFrom;
        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }

    #endregion
}
