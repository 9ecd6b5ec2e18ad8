/*
 * Shows a log-out confirmation dialog and, on confirm, resets the saved preferences while keeping
 * a fixed set of keys. Start fills in the message and button labels. Show and Hide darken or
 * brighten the shared background through gameManager and keep isShowing in step with the object's
 * active state. On confirm, OnConfirmClick reads the kept values first, then runs
 * PlayerPrefs.DeleteAll, then reapplies the defaults, then writes the kept values back, and only
 * then asks gameManager and the panels to reload. That order is what lets the kept values survive
 * the wipe and be seen by the refreshed UI.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipQuitAccount : MonoBehaviour
{
    public GameManager gameManager;

    public GameObject confirmButton;
    public GameObject cancelButton;
    public GameObject messageText;

    /// <summary>
    /// Set true only by Show and false only by Hide, so it tracks whether the dialog is active.
    /// </summary>
    public bool isShowing = false;

    // Use this for initialization
    void Start()
    {
        SetTextText();
        SetButtonText();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetTextText()
    {
        string tipQuitAccountText = "确定要退出登录吗？";
        messageText.GetComponent<Text>().text = tipQuitAccountText;
        Common.SetFontSize(messageText, 0.5f);
    }

    void SetButtonText()
    {
        confirmButton.GetComponentInChildren<Text>().text = "确定";
        Common.SetFontSize(confirmButton.gameObject, 0.5f);

        cancelButton.GetComponentInChildren<Text>().text = "取消";
        Common.SetFontSize(cancelButton.gameObject, 0.5f);
    }

    public void Show()
    {
        gameManager.DarkenBackground();

        isShowing = true;

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameManager.BrightenBackground();

        isShowing = false;

        gameObject.SetActive(false);
    }

    public void OnConfirmClick()
    {
        Hide();

        // Every kept value is read before DeleteAll. A missing key comes back as 0 or an empty
        // string and is written back as that, so the key exists after the reset.
        int rated = PlayerPrefs.GetInt("Rated");
        string ip = PlayerPrefs.GetString("IP");
        int backgroundMusicAvailable = PlayerPrefs.GetInt("BackgroundMusicAvailable");
        string backgroundMusic = PlayerPrefs.GetString("BackgroundMusic");

        string userType = PlayerPrefs.GetString("UserType");
        string orderId = PlayerPrefs.GetString("OrderId");
        string orderDate = PlayerPrefs.GetString("OrderDate");
        int monthCount = PlayerPrefs.GetInt("MonthCount");
        string paySelect = PlayerPrefs.GetString("PaySelect");
        int spellTimes = PlayerPrefs.GetInt("SpellTimes");

        PlayerPrefs.DeleteAll();

        // Defaults go in before the restore, so a restored value overwrites any default stored
        // under the same key.
        gameManager.SetDefaultParamsOnFirstLaunch();

        PlayerPrefs.SetInt("Rated", rated);
        PlayerPrefs.SetString("IP", ip);
        PlayerPrefs.SetInt("BackgroundMusicAvailable", backgroundMusicAvailable);
        PlayerPrefs.SetString("BackgroundMusic", backgroundMusic);
        PlayerPrefs.SetString("OrderId", orderId);
        PlayerPrefs.SetString("OrderDate", orderDate);
        PlayerPrefs.SetInt("MonthCount", monthCount);
        PlayerPrefs.SetString("PaySelect", paySelect);
        PlayerPrefs.SetInt("SpellTimes", spellTimes);

        // UserType is read on every platform but written back only when Common.IsIPhone() is true.
        // On other platforms it keeps whatever the defaults left.
        if (Common.IsIPhone())
        {
            PlayerPrefs.SetString("UserType", userType);
        }

        // These reloads run after the restore so they read the kept values rather than the
        // defaults.
        gameManager.CheckVIP();
        gameManager.InitIPAddress();
        gameManager.UpdateVIPParams();
        gameManager.InitPriceString(false);
        gameManager.InitBackgroundMusic();
        gameManager.InitBackgroundMusicIndexes();
        gameManager.InitChannelsCloseAd();

        // Relabels the "me" panel and each mode panel's score so none of them still shows values
        // from before the reset.
        gameManager.mePanel.GetComponent<Me>().SetTexts();

        gameManager.gamePanel.GetComponent<Game>().SetScoreText();
        gameManager.oralPanel.GetComponent<Oral>().SetScoreText();
        gameManager.listeningPanel.GetComponent<Listening>().SetScoreText();
        gameManager.phrasePanel.GetComponent<Phrase>().SetScoreText();
        gameManager.readingPanel.GetComponent<Reading>().SetScoreText();
    }

    public void OnCancelClick()
    {
        Hide();
    }
}
