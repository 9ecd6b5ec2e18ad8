/*
 * A settings panel for background music volume and on/off state, three music item toggles and a
 * keep-awake switch, which slides in from the left and back out. PlayInAnimation must run before
 * the panel is used: it fills the labels, slider and toggles from PlayerPrefs and GameManager
 * fields, then sets gameManager.display and tweens the panel on screen. Each handler writes its
 * change to PlayerPrefs or GameManager state, applies it to the shared background AudioSource or
 * the screen sleep setting, and most call Network.SubmitClickStatToServer with an event name.
 * OnReturnClick calls OnPlayMusicClick on any toggle still playing, slides out and restores
 * display to displayFrom.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MusicSettings : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject headerText;
    public GameObject returnButton;
    public GameObject closeMusicButton;
    public GameObject volumnText;
    public GameObject volumnSlider;
    public GameObject musicSelectText;
    public GameObject descriptionText;
    public GameObject messageText;
    public GameObject keepawakeToggle;
    public GameObject musicItemToggle0;
    public GameObject musicItemToggle1;
    public GameObject musicItemToggle2;
    public string displayFrom;

    private static TweenCallback md;

    // Use this for initialization
    private void Start()
    {
        // The return button's size is the screen width divided by a shared unit, so it scales with
        // resolution.
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A new array is built on every read, but it always holds the same three objects in the same
    /// order, so positions match the indexes handed out in InitMusicToggles.
    /// </summary>
    public GameObject[] musicItemToggles
    {
        get
        {
            return new GameObject[] { musicItemToggle0, musicItemToggle1, musicItemToggle2 };
        }
    }

    private void SetTexts()
    {
        headerText.GetComponent<Text>().text = "背景音乐设置";
        Common.SetFontSize(headerText, 0.6f);

        // Only an exact "On" shows the first label; any other stored value, including an unset
        // key, shows the second.
        string backgroundMusic = PlayerPrefs.GetString("BackgroundMusic");
        closeMusicButton.GetComponentInChildren<Text>().text = backgroundMusic == "On" ? "关闭背景音乐" : "开启背景音乐";
        Common.SetFontSize(closeMusicButton, 0.45f);
        closeMusicButton.GetComponentInChildren<Text>().color = Common.colorPartWord;

        volumnText.GetComponent<Text>().text = "音量调节";
        Common.SetFontSize(volumnText, 0.65f);
        // The slider takes the saved volume as stored, so an unset key gives the float default.
        float value = PlayerPrefs.GetFloat("BackgroundMusicVolumn");
        volumnSlider.GetComponent<Slider>().value = value;

        musicSelectText.GetComponent<Text>().text = "背景音乐选择";
        Common.SetFontSize(musicSelectText, 0.65f);

        descriptionText.GetComponent<Text>().text = "(循环播放选中的背景音乐)";
        Common.SetFontSize(descriptionText, 0.5f);
    }

    /// <summary>
    /// Each toggle gets the GameManager, the full toggle array and its own index, so it can reach
    /// its siblings; its checked state comes from whether that index is in backgroundMusicIndexes,
    /// and its label counts from 1.
    /// </summary>
    private void InitMusicToggles()
    {
        for (int i = 0; i < musicItemToggles.Length; i++)
        {
            musicItemToggles[i].GetComponent<MusicItemToggle>().gameManager = gameManager;
            musicItemToggles[i].GetComponent<MusicItemToggle>().musicItemToggles = musicItemToggles;
            musicItemToggles[i].GetComponent<MusicItemToggle>().index = i;
            musicItemToggles[i].GetComponentInChildren<Text>().text = "背景音乐 " + (i + 1);

            if (gameManager.backgroundMusicIndexes.Contains(i))
            {
                musicItemToggles[i].GetComponent<Toggle>().isOn = true;
            }
            else
            {
                musicItemToggles[i].GetComponent<Toggle>().isOn = false;
            }
        }
    }

    private void InitKeepAliveToggle()
    {
        if (gameManager.keepAlive)
        {
            keepawakeToggle.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            keepawakeToggle.GetComponent<Toggle>().isOn = false;
        }
    }

    /// <summary>
    /// Texts and toggle states are filled before SetActive so the first visible frame is already
    /// correct; the panel starts centred half a screen width off the left edge and tweens its x
    /// over 0.3 s, e.g. from -540 to 540 on a 1080-wide screen.
    /// </summary>
    public void PlayInAnimation()
    {
        SetTexts();
        InitMusicToggles();
        InitKeepAliveToggle();
        gameManager.HideBannerAd();
        gameManager.display = "MusicSettings";
        gameObject.SetActive(true);
        Vector2 vector = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = vector;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() =>
        {
        });
    }

    public void OnMusicCloseClick()
    {
        string backgroundMusic = PlayerPrefs.GetString("BackgroundMusic");
        // Only an exact "Off" takes this branch; any other stored value falls to the else branch
        // and switches music off.
        if (backgroundMusic == "Off")
        {
            gameManager.GetComponent<Network>().SubmitClickStatToServer("MusicSettings_On");
            closeMusicButton.GetComponentInChildren<Text>().text = "关闭背景音乐";
            gameManager.backgroundMusic = "On";
            PlayerPrefs.SetString("BackgroundMusic", "On");
            // Turning music on starts no playback here; it only updates the flag and pref and sets
            // countUpdate to 360, while turning it off stops the AudioSource and deactivates its
            // object at once.
            gameManager.countUpdate = 360;
        }
        else
        {
            gameManager.GetComponent<Network>().SubmitClickStatToServer("MusicSettings_Off");
            closeMusicButton.GetComponentInChildren<Text>().text = "开启背景音乐";
            gameManager.backgroundMusic = "Off";
            PlayerPrefs.SetString("BackgroundMusic", "Off");
            gameManager.audioBackground.GetComponent<AudioSource>().Stop();
            gameManager.audioBackground.SetActive(false);
        }
    }

    public void OnVolumnSliderValueChanged()
    {
        // The slider value goes to both the pref and the live AudioSource, so the change is heard
        // immediately and restored next time SetTexts runs.
        float volumn = volumnSlider.GetComponent<Slider>().value;
        PlayerPrefs.SetFloat("BackgroundMusicVolumn", volumn);
        gameManager.audioBackground.GetComponent<AudioSource>().volume = volumn;
    }

    public void OnKeepAwakeValueChanged()
    {
        // keepAlive and Screen.sleepTimeout are kept in step: NeverSleep when checked, the system
        // setting when not.
        if (keepawakeToggle.GetComponent<Toggle>().isOn)
        {
            gameManager.keepAlive = true;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            gameManager.GetComponent<Network>().SubmitClickStatToServer("MusicSettings_KeepAwakeOn");
        }
        else
        {
            gameManager.keepAlive = false;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            gameManager.GetComponent<Network>().SubmitClickStatToServer("MusicSettings_KeepAwakeOff");
        }
    }

    public void OnReturnClick()
    {
        // OnPlayMusicClick is called on every toggle whose isPlaying is set, before the slide-out
        // begins.
        for (int i = 0; i < musicItemToggles.Length; i++)
        {
            if (musicItemToggles[i].GetComponent<MusicItemToggle>().isPlaying)
            {
                musicItemToggles[i].GetComponent<MusicItemToggle>().OnPlayMusicClick();
            }
        }
        // gameManager.display switches back only after the 0.3 s slide-out completes.
        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            gameManager.display = displayFrom;
        });
    }
}
