/*
 * Runs the settings panel. PlayInAnimation fills the button labels from PlayerPrefs, sizes the
 * divider line, hides the banner ad, sets gameManager.display to "Settings" and slides the panel
 * in from off-screen left. The fast and night mode buttons flip their PlayerPrefs flags in place.
 * The other buttons open the sound, music, about or feedback panels, or start rating; each panel
 * gets the gameManager, and all but the sound panel also get "Settings" as their displayFrom. Most
 * handlers first ask IsClickValid, which turns clicks away while the VIP register tip is showing.
 * OnReturnClick closes an open sound panel first; otherwise it restores displayFrom and slides the
 * panel out.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Settings : MonoBehaviour {
    public GameManager gameManager;

    public GameObject headerText;
    public GameObject returnButton;
    public GameObject nightModeButton;
    public GameObject fastModeButton;
    public GameObject soundButton;
    public GameObject backgroundMusicButton;
    public GameObject helpButton;
    public GameObject feedbackButton;
    /// <summary>
    /// This class never assigns it; OnReturnClick copies it into gameManager.display, and that
    /// value then decides whether the banner ad comes back.
    /// </summary>
    public string displayFrom;

    // Use this for initialization
    void Start () {
        // Start runs once, on the first activation, so the return button's size is fixed from the
        // screen width at that moment: Screen.width divided by Common.widthReturnButtonUnit.
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }
	
	// Update is called once per frame
	void Update () { 
    }

    /// <summary>
    /// Rebuilt on every PlayInAnimation so the labels follow the stored prefs. For FastMode and
    /// NightMode a stored 0, which GetInt also returns for a missing key, shows as 开 and a 1 shows
    /// as 关, the same mapping the click handlers write.
    /// </summary>
    private void SetTexts()
    {
        headerText.GetComponent<Text>().text = "设  置";
        Common.SetFontSize(headerText, 0.8f);

        int fastMode = PlayerPrefs.GetInt("FastMode");
        fastModeButton.GetComponentInChildren<Text>().text = fastMode == 1 ? "快速模式：关" : "快速模式：开";
        Common.SetFontSize(fastModeButton, 0.6f);

        int nightMode = PlayerPrefs.GetInt("NightMode");
        nightModeButton.GetComponentInChildren<Text>().text = nightMode == 1 ? "夜间模式：关" : "夜间模式：开";
        Common.SetFontSize(nightModeButton, 0.6f);

        int sound = PlayerPrefs.GetInt("Sound");
        soundButton.GetComponentInChildren<Text>().text = "声音设置";
        Common.SetFontSize(soundButton, 0.6f);

        int backgroundMusic = PlayerPrefs.GetInt("BackgroundMusicAvailable");
        // With BackgroundMusicAvailable at 1 the button reads 背景音乐 and opens the music panel; any
        // other value, a missing key included, makes it the 给个好评 rating button, and
        // OnBackgroundMusicClick branches on the same value.
        backgroundMusicButton.GetComponentInChildren<Text>().text =  backgroundMusic == 1 ? "背景音乐" : "给个好评";
        Common.SetFontSize(backgroundMusicButton, 0.6f);

        helpButton.GetComponentInChildren<Text>().text = "关于我们";
        Common.SetFontSize(helpButton, 0.6f);

        feedbackButton.GetComponentInChildren<Text>().text = "意见反馈(留言板)";
        Common.SetFontSize(feedbackButton, 0.51f);
    }

    /// <summary>
    /// Every child Image named LineImage is given a height of one sixtieth of the header text's
    /// rect height, so a 120-unit header gives a 2-unit line; other images are skipped.
    /// </summary>
    private void SetHeightLineImage()
    {
        Image[] imgs = gameObject.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgs.Length; i++) {
            if (imgs[i].name != "LineImage")
                continue;
            float headerTextHeight = headerText.GetComponent<RectTransform>().rect.height;
            float newHeight = headerTextHeight / 60;
            RectTransform rt = imgs[i].GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, newHeight);
        }
    }

    /// <summary>
    /// Labels and line height are set before gameObject.SetActive(true), and display switches to
    /// "Settings" at once, before the 0.3-second slide has finished.
    /// </summary>
    public void PlayInAnimation()
    {
        SetTexts();
        SetHeightLineImage();
        gameManager.HideBannerAd();
        gameManager.display = "Settings";

        // from left to right
        gameObject.SetActive(true);
        // The panel's centre is placed at -Screen.width / 2 and tweened to Screen.width / 2, a
        // move of one screen width; on a 1080-pixel-wide screen x goes from -540 to 540 in 0.3
        // seconds. Integer division drops the half pixel on odd widths.
        Vector2 pos = new Vector2(-(Screen.width / 2), Screen.height / 2);
        gameObject.transform.position = pos;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(()=>{
            });
    }

    /// <summary>
    /// Flips FastMode between 1 and 0, updates the label to match and reports the new state: going
    /// from 1 to 0 sends Settings_FastModeOn, because 0 means on.
    /// </summary>
    public void OnFastModeClick()
    {
        if (!this.IsClickValid())
            return;
        Common.PlaySoundAudio("button_click");
        
        int fastMode = PlayerPrefs.GetInt("FastMode");
        if (fastMode == 1) {
            PlayerPrefs.SetInt("FastMode", 0);
            fastModeButton.GetComponentInChildren<Text>().text = "快速模式：开";
            gameManager.GetComponent<Network>().SubmitClickStatToServer("Settings_FastModeOn");
        } else {
            PlayerPrefs.SetInt("FastMode", 1);
            fastModeButton.GetComponentInChildren<Text>().text = "快速模式：关";
            gameManager.GetComponent<Network>().SubmitClickStatToServer("Settings_FastModeOff");
        }
    }

    /// <summary>
    /// Flips NightMode with the same mapping as fast mode: a stored 1 becomes 0 and the label reads
    /// 夜间模式：开, and anything else becomes 1 with 夜间模式：关.
    /// </summary>
    public void OnNightModeClick()
    {
        int nightMode = PlayerPrefs.GetInt("NightMode");
        if (nightMode == 1) {
            PlayerPrefs.SetInt("NightMode", 0);
            nightModeButton.GetComponentInChildren<Text>().text = "夜间模式：开";
        } else {
            PlayerPrefs.SetInt("NightMode", 1);
            nightModeButton.GetComponentInChildren<Text>().text = "夜间模式：关";
        }
    }

    public void OnSoundClick()
    {
        if (!this.IsClickValid())
            return;
        Common.PlaySoundAudio("button_click");

        // gameManager is handed over before Show because Show calls gameManager.DarkenBackground.
        SoundSettings soundSettings = gameManager.soundSettingsPanel.GetComponent<SoundSettings>();
        soundSettings.gameManager = gameManager;
        soundSettings.Show();
    }

    public void OnBackgroundMusicClick()
    {
        if (!this.IsClickValid())
            return;
        Common.PlaySoundAudio("button_click");

        int backgroundMusic = PlayerPrefs.GetInt("BackgroundMusicAvailable");
        if (backgroundMusic == 1) {
            MusicSettings musicSettings = gameManager.musicSettingsPanel.GetComponent<MusicSettings>();
            musicSettings.gameManager = gameManager;
            musicSettings.displayFrom = "Settings";
            musicSettings.PlayInAnimation();
        } else {
            // OnRateClick repeats the IsClickValid check and plays button_click again, so this
            // path plays the click sound twice.
            OnRateClick();
        }
    }

    public void OnHelpClick()
    {
        if (!this.IsClickValid())
            return;
        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Settings_Help");

        About aboutComponent = gameManager.aboutPanel.GetComponent<About>();
        aboutComponent.gameManager = gameManager;
        aboutComponent.displayFrom = "Settings";
        aboutComponent.PlayInAnimation();
    }

    public void OnRateClick()
    {
        if (!this.IsClickValid())
            return;
        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Settings_Rate");

        Common.Rate();
    }

    public void OnReturnClick()
    {
        if (!this.IsClickValid())
            return;
        
        // While the sound panel is open, Return only closes it, which hides it and brightens the
        // background, and leaves this panel in place; a second press then leaves Settings.
        if (gameManager.soundSettingsPanel.GetComponent<SoundSettings>().isShowing) {
            gameManager.soundSettingsPanel.GetComponent<SoundSettings>().OnCloseClick();
            return;
        }

        // display is restored at once, not when the slide ends. The completion callback reads
        // gameManager.display again after 0.3 seconds, so a change made in between decides the
        // banner.
        gameManager.display = this.displayFrom;
        
        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            // The banner hidden by PlayInAnimation comes back unless the screen being returned to
            // is Welcome.
            if (gameManager.display != "Welcome")
                gameManager.ShowBannerAd();
        });
    }

    public void OnFeedbackClick()
    {
        if (!this.IsClickValid())
            return;
        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Settings_Feedback");

        Feedback feedbackComponent = gameManager.feedbackPanel.GetComponent<Feedback>();
        feedbackComponent.gameManager = gameManager;
        feedbackComponent.displayFrom = "Settings";
        feedbackComponent.PlayInAnimation();
    }

    /// <summary>
    /// Clicks are refused while the VIP register tip reports isShowing, so the buttons behind that
    /// tip do nothing.
    /// </summary>
    private bool IsClickValid()
    {
        if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
            return false;
        return true;
    }
}
