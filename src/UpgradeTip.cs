/*
 * Shows a dialog announcing a newer version of the app. PlayInAnimation fills the texts, drops the
 * dialog from above the screen to the centre over one second, and darkens the background only once
 * it lands. tipText and lastestVersion must be set before PlayInAnimation, because SetTipText
 * reads them then. Both buttons brighten the background straight away, then fade out, deactivate
 * the dialog and reset its alpha. The upgrade button also calls Common.Rate() after the fade.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeTip : MonoBehaviour
{
    public GameManager gameManager;

    public GameObject headerText;
    public GameObject messageText;
    public GameObject upgradeButton;
    public GameObject laterButton;

    public string tipText;
    public string lastestVersion;
    public bool isShowing = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SetTexts()
    {
        headerText.GetComponent<Text>().text = "升级提示";
        Common.SetFontSize(headerText, 0.8f);

        upgradeButton.GetComponentInChildren<Text>().text = "升 级";
        Common.SetFontSize(upgradeButton, 0.6f);

        laterButton.GetComponentInChildren<Text>().text = "以 后";
        Common.SetFontSize(laterButton, 0.6f);
    }

    public void PlayInAnimation()
    {
        SetTexts();
        SetTipText();

        isShowing = true;

        gameObject.SetActive(true);

        // Starts 1.5 screen heights up, above the top edge; for example, a height of 1920 gives y
        // = 2880.
        Vector2 pointStart = new Vector2(Screen.width / 2, Screen.height * 3 / 2);
        gameObject.transform.position = pointStart;
        gameObject.GetComponent<RectTransform>().DOMoveY(Screen.height / 2, 1.0f).OnComplete(() =>
        {
            gameManager.DarkenBackground();
        });
    }

    void SetTipText()
    {
        // Combines the newest version, the installed version from Common.GetVersionName() and the
        // change notes, with \n line breaks between them.
        string message = string.Format("英语消消乐最新版本是\nV{0}，您当前版本是\nV{1}，更新如下：\n\n{2}", lastestVersion, Common.GetVersionName(), tipText);
        messageText.GetComponent<Text>().text = message;
        Common.SetFontSize(messageText, 0.068f);
    }

    public void OnLaterClick()
    {
        Common.PlaySoundAudio("button_click");
        gameManager.BrightenBackground();
        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(() =>
        {
            gameObject.SetActive(false);
            // isShowing is cleared only after the fade ends, so during the fade the dialog still
            // counts as showing.
            isShowing = false;

            Common.ResetPanelAlpha(gameObject, 1.0f);
        });
    }

    public void OnUpgradeClick()
    {
        Common.PlaySoundAudio("button_click");
        gameManager.BrightenBackground();
        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(() =>
        {
            gameObject.SetActive(false);
            isShowing = false;

            Common.ResetPanelAlpha(gameObject, 1.0f);

            Common.Rate();
        });
    }
}
