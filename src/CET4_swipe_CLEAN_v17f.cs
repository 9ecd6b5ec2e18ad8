using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class RestText : MonoBehaviour {
    // Use this for initialization
    void Start ()
    {
        Common.SetFontSize(gameObject, 0.45f);
    }
	
	// Update is called once per frame
	void Update () {
    }

    public void PlayTextAnimation(int restCount)
    {
        // The label is cleared first so that DOText types the message in from empty over 0.1
        // seconds.
        gameObject.GetComponent<Text>().text = string.Empty;
        string messageText = string.Format("剩余：{0}",restCount);
        
        // The object is activated before the tween starts, so the typing is visible from its first
        // frame.
        gameObject.SetActive(true);
        gameObject.GetComponent<Text>().DOText(messageText, 0.1f);
    }

    public void UpdateText(int restCount)
    {
        // Sets the same format instantly with no typing, for updates while the label is already
        // shown.
        gameObject.GetComponent<Text>().text = string.Format("剩余：{0}", restCount);
    }
}

public class ScoreText : MonoBehaviour {
    public GameManager gameManager {get;set;}

    public int lastScore {get;set;}

    public int score {get;set;}

    private int scoreUpdating;

    public bool isInAnimation = false;

	// Use this for initialization
	void Start () {
       
    }
	
	// Update is called once per frame
	void Update () {
        // The label is only rewritten while an animation runs, and otherwise keeps whatever was
        // last shown.
        if (!isInAnimation)
            return;
        gameObject.GetComponent<Text>().text = scoreUpdating.ToString();
        // The tween ends exactly on score, so this equality is what stops the per-frame label
        // writes. Until then, isInAnimation stays true.
        if (scoreUpdating == score)
        {
            isInAnimation = false;
        }
	}

    public void PlayScoreAnimation()
    {
        // Set before the tween starts so the first Update after this call already shows the
        // starting value.
        isInAnimation = true;

        scoreUpdating = lastScore;
        // Tweens the private counter from lastScore up or down to score over 2 seconds with a sine
        // ease in and out. Update copies it into the label each frame, so going from 40 to 100
        // shows the intermediate integers.
        Tweener t = DOTween.To(() => scoreUpdating, x => scoreUpdating = x, score, 2);
        t.SetEase(Ease.InOutSine);
    }

}
public class SearchLetterButton : MonoBehaviour {
    public GameManager gameManager;

    public List<string> newWords;

    public char letter;

    public string parent;

	// Use this for initialization
	void Start () {
        gameObject.GetComponent<Button>().onClick.AddListener(()=>{this.OnClick(this.gameObject);});
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    private void SetTextFontSize()
    {
        // Word-list letter buttons use a fixed pixel size rather than the relative size used for
        // the other labels.
        Common.SetFontSizeByPixel(gameObject, 55);
    }

    public void SetLetter()
    {
        gameObject.GetComponentInChildren<Text>().text = letter.ToString();
        SetTextFontSize();
    }

    public void OnClick(GameObject go)
    {
        // Which list is searched depends on the exact parent string set on this button. A string
        // that matches none of these branches makes the click do nothing.
        if (parent == "NewWordsAdd")
        {
            NewWordsAdd newWordsAdd = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
            List<GameObject> optionButtons = newWordsAdd.GetNewOptionButtons(newWordsAdd.newWordsSelect);
            // -1 means no match. In that case the method returns without hiding the letter panel
            // or scrolling.
            int index = -1;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<NewWordOptionButton>().word.Split('\n')[0];
                // Only the first line of the word is used, and its first character is upper-cased
                // before the comparison. A match therefore requires letter to be an upper-case
                // character.
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;
            // The matching entry is marked before the letter panel is hidden and the list scrolls
            // to it.
            newWordsAdd.MarkOptionButton(index);

            newWordsAdd.HideSearchLettersImage();
            newWordsAdd.SetScrollPosition(index);
            
        }

        if (parent == "NewWords")
        {
            NewWords newWords = gameManager.newWordsPanel.GetComponent<NewWords>();

            List<GameObject> optionButtons = newWords.GetNewOptionButtons(newWords.newWordsSelect);
            int index = -1;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<NewWordItem>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;

            newWords.HideSearchLettersImage();
            newWords.SetScrollPosition(index);
        }

        if (parent == "MyWords")
        {
            MyWords myWords = gameManager.myWordsPanel.GetComponent<MyWords>();
            int index = -1;
            for (int i = 0; i < myWords.wordItems.Count; i++)
            {
                string w = myWords.wordItems[i].GetComponent<WordItem>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;
            myWords.HideSearchLettersImage();
            myWords.SetScrollPosition(index);
            
        }

        if (parent == "Reading")
        {
            Reading reading = gameManager.readingPanel.GetComponent<Reading>();

            int index = -1;

            // Reading searches one of two lists, and each list has its own scroll call. The index
            // is only valid for the list it was found in.
            if (reading.isDegreeWords)
            {
                for (int i = 0; i < reading.wordItems.Count; i++)
                {
                    string w = reading.wordItems[i].GetComponent<ReadingWordItem>().word.Split('\n')[0];
                    if (w.ToUpper().ToCharArray()[0] == letter)
                    {
                        index = i;
                        break;
                    }
                }
                if (index < 0)
                    return;

                reading.HideSearchLettersImage();
                reading.SetNewWordsScrollPosition(index);
            }
            else
            {
                for (int i = 0; i < reading.allWordItems.Count; i++)
                {
                    string w = reading.allWordItems[i].GetComponent<ReadingWordItem>().word.Split('\n')[0];
                    if (w.ToUpper().ToCharArray()[0] == letter)
                    {
                        index = i;
                        break;
                    }
                }
                if (index < 0)
                    return;

                reading.HideSearchLettersImage();
                reading.SetAllWordsScrollPosition(index);
            }
        }

        if (parent == "Notes")
        {
            Notes notes = gameManager.notesPanel.GetComponent<Notes>();
            int index = -1;

            List<GameObject> optionButtons = notes.GetOptionButtons();
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<NoteWordItemButton>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;

            notes.HideSearchLettersImage();
            notes.SetScrollPosition(index);
        }

        if (parent == "NovelReading")
        {
            NovelReading novelReadingPage = gameManager.novelReadingPanel.GetComponent<NovelReading>();
            int index = -1;

            List<GameObject> optionButtons = novelReadingPage.wordItems;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<NovelWordItemButton>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;

            novelReadingPage.HideSearchLettersImage();
            novelReadingPage.SetNewWordsScrollPosition(index);
         }

        if (parent == "Course")
        {
            Course coursePage = gameManager.coursePanel.GetComponent<Course>();
            int index = -1;

            List<GameObject> optionButtons = coursePage.wordItems;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<CourseWordItemButton>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;

            coursePage.HideSearchLettersImage();
            coursePage.SetNewWordsScrollPosition(index);
        }

        if (parent == "ListeningExam")
        {
            ListeningExam coursePage = gameManager.listeningExamPanel.GetComponent<ListeningExam>();
            int index = -1;

            List<GameObject> optionButtons = coursePage.wordItems;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<ListeningExamWordItemButton>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;

            coursePage.HideSearchLettersImage();
            coursePage.SetNewWordsScrollPosition(index);
        }

        if (parent == "ReadingNewWords")
        {
            ReadingNewWords readingPage = gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords>();
            int index = -1;

            List<GameObject> optionButtons = readingPage.newWordItems;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<ReadingNewWordItem>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;

            readingPage.HideSearchLettersImage();
            readingPage.SetNewWordsScrollPosition(index);
        }

        if (parent == "SymbolWords")
        {
            SymbolWords symbolWords = gameManager.symbolWordsPanel.GetComponent<SymbolWords>();
            int index = -1;

            List<GameObject> optionButtons = symbolWords.wordItems;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<SymbolWordItemButton>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;

            symbolWords.HideSearchLettersImage();
            symbolWords.SetScrollPosition(index);
        }
    }
}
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
    public string displayFrom;

    // Use this for initialization
    void Start () {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }
	
	// Update is called once per frame
	void Update () { 
    }

    private void SetTexts()
    {
        headerText.GetComponent<Text>().text = "设  置";
        Common.SetFontSize(headerText, 0.8f);

        int fastMode = PlayerPrefs.GetInt("FastMode");
        // A stored FastMode of 1 shows the "关" label. Any other value, including an unset key read
        // as 0, shows "开". OnFastModeClick writes the same pairing after it flips the value.
        fastModeButton.GetComponentInChildren<Text>().text = fastMode == 1 ? "快速模式：关" : "快速模式：开";
        Common.SetFontSize(fastModeButton, 0.6f);

        int nightMode = PlayerPrefs.GetInt("NightMode");
        // Same pairing as fast mode: NightMode 1 shows "关", and an unset key shows "开".
        nightModeButton.GetComponentInChildren<Text>().text = nightMode == 1 ? "夜间模式：关" : "夜间模式：开";
        Common.SetFontSize(nightModeButton, 0.6f);

        int sound = PlayerPrefs.GetInt("Sound");
        soundButton.GetComponentInChildren<Text>().text = "声音设置";
        Common.SetFontSize(soundButton, 0.6f);

        int backgroundMusic = PlayerPrefs.GetInt("BackgroundMusicAvailable");
        // This one button has two roles that depend on BackgroundMusicAvailable. When the value is
        // 1 it opens music settings; otherwise it asks for a rating. OnBackgroundMusicClick
        // branches on the same key, so the label and the action stay in step.
        backgroundMusicButton.GetComponentInChildren<Text>().text =  backgroundMusic == 1 ? "背景音乐" : "给个好评";
        Common.SetFontSize(backgroundMusicButton, 0.6f);

        helpButton.GetComponentInChildren<Text>().text = "关于我们";
        Common.SetFontSize(helpButton, 0.6f);

        feedbackButton.GetComponentInChildren<Text>().text = "意见反馈(留言板)";
        Common.SetFontSize(feedbackButton, 0.51f);
    }

    private void SetHeightLineImage()
    {
        Image[] imgs = gameObject.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgs.Length; i++) {
            // Only images named exactly "LineImage" are resized; every other child image is left
            // unchanged.
            if (imgs[i].name != "LineImage")
                continue;
            float headerTextHeight = headerText.GetComponent<RectTransform>().rect.height;
            // The divider thickness is tied to the header height, for example a 120 pixel header
            // gives a 2 pixel line.
            float newHeight = headerTextHeight / 60;
            RectTransform rt = imgs[i].GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, newHeight);
        }
    }

    public void PlayInAnimation()
    {
        // Texts and line sizes are refreshed on every opening, so the labels reflect the stored
        // preferences at that moment.
        SetTexts();
        SetHeightLineImage();
        gameManager.HideBannerAd();
        // display is switched before the slide starts, so other code sees "Settings" as the
        // current screen immediately.
        gameManager.display = "Settings";

        // from left to right
        gameObject.SetActive(true);
        // Starts the panel half a screen width to the left of the screen's left edge and
        // vertically centred, then slides it to the horizontal centre in 0.3 seconds.
        Vector2 pos = new Vector2(-(Screen.width / 2), Screen.height / 2);
        gameObject.transform.position = pos;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(()=>{
            });
    }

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

        SoundSettings soundSettings = gameManager.soundSettingsPanel.GetComponent<SoundSettings>();
        // The panel receives the manager before Show, because Show and its close button call back
        // into it.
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
            // OnRateClick runs its own click check and sound, so the click sound plays again on
            // this path.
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
        
        // When the sound overlay is open, Return closes only the overlay and stays on this panel.
        // A second press then leaves settings.
        if (gameManager.soundSettingsPanel.GetComponent<SoundSettings>().isShowing) {
            gameManager.soundSettingsPanel.GetComponent<SoundSettings>().OnCloseClick();
            return;
        }

        // display is restored right away, but the panel is deactivated only after the slide
        // finishes. The banner ad comes back unless the screen being returned to is "Welcome".
        gameManager.display = this.displayFrom;
        
        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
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

    private bool IsClickValid()
    {
        // While the VIP register tip is showing, every button guarded by this check ignores
        // clicks.
        if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
            return false;
        return true;
    }
}
public class ShareSelect : MonoBehaviour {
    public GameManager gameManager;

    public GameObject messageText;
    public GameObject qqButton;
    public GameObject wechatButton;
    public GameObject closeButton;

    public bool isShowing = false;
    public string displayFrom;
    public string shareType;
    // Use this for initialization
    void Start () {
    
    }
	
	// Update is called once per frame
	void Update () { 
    }

    private void SetTexts()
    {
        messageText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSizeByPixel(messageText, 48);
    }

    public void PlayInAnimation()
    {
        isShowing = true;
        SetTexts();
        gameObject.SetActive(true);

        // Both share buttons are a third of the panel width, and the close button is a ninth. The
        // width is read after activation so the layout size is current.
        float controlWidth = gameObject.GetComponent<RectTransform>().rect.width / 3;
        Common.SetControlSize(wechatButton, controlWidth);
        Common.SetControlSize(qqButton, controlWidth);
        Common.SetControlSize(closeButton, controlWidth/3);


        // from left to right
        Vector2 pos = new Vector2(-(Screen.width / 2), Screen.height / 2);
        gameObject.transform.position = pos;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f);
    }

    public void OnQQClick()
    {
        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("ShareSelect_QQ");


        shareType = "qq";

        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(()=>{
            try {
                // isShowing is cleared only once the fade completes, so the picker counts as
                // showing during the fade.
                isShowing = false;
                gameObject.SetActive(false);
                // Alpha goes back to 1 after the fade so the next PlayInAnimation starts fully
                // visible.
                Common.ResetPanelAlpha(gameObject, 1.0f);

                int score = PlayerPrefs.GetInt("Score");
                string bestTime = Common.GetBestTimeString();
                // Each platform check is independent. In the editor the share callback runs
                // directly, Android calls the current activity, and iPhone goes through IOSBridge.
                if (Common.IsEditor()) {
                    this.CallbackOnShare();
                }
                if (Common.IsAndroid()) {
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    // The Android activity method receives the screen the share came from, the
                    // stored score and the best time string, in that order.
                    jo.Call("shareToQQzone", new object[]{this.displayFrom, score, bestTime});
                }
                if (Common.IsIPhone()) {
                    IOSBridge.Share(score);
                }
            } catch (Exception e) {
            }
        });
        
        
    }

    public void OnWechatClick()
    {
        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("ShareSelect_WX");


        shareType = "wechat";

        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(()=>{
            try {
                isShowing = false;
                gameObject.SetActive(false);
                Common.ResetPanelAlpha(gameObject, 1.0f);

                int score = PlayerPrefs.GetInt("Score");
                string bestTime = Common.GetBestTimeString();
            
                // This path shares a screenshot through the manager and does not use the score or
                // best time read above.
                gameManager.ShareScreenshot(true);
    
            } catch (Exception e) {
            }
        });
        
    }

    public void CallbackOnShare()
    {
    }

    public void OnCloseClick()
    {
        Common.PlaySoundAudio("button_click");
        // Here the panel is deactivated before isShowing is cleared, which is the reverse of the
        // share paths. Both steps happen inside the same completion callback.
        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(()=>{
            gameObject.SetActive(false);
            isShowing = false;
            Common.ResetPanelAlpha(gameObject, 1.0f);
        });
    }
}
public class SoundSettings : MonoBehaviour {
    public GameManager gameManager;
    public GameObject headerText;
    public GameObject closeButton;
    public GameObject wordVolumnText;
    public GameObject recorderVolumnText;
    public GameObject wordVolumnSlider;
    public GameObject soundVolumnText;
    public GameObject soundVolumnSlider;
    public GameObject recorderVolumnSlider;
    public GameObject closeToggle;

    public bool isShowing = false;

    // Use this for initialization
    void Start () {
    
    }
	
	// Update is called once per frame
	void Update () { 
    }

    private void SetTexts()
    {
        headerText.GetComponent<Text>().text = "声音设置";
        Common.SetFontSize(headerText, 0.7f);

        wordVolumnText.GetComponent<Text>().text = "单词发音";
        Common.SetFontSize(wordVolumnText, 0.6f);

        soundVolumnText.GetComponent<Text>().text = "音效声音";
        Common.SetFontSize(soundVolumnText, 0.6f);

        recorderVolumnText.GetComponent<Text>().text = "播放录音";
        Common.SetFontSize(recorderVolumnText, 0.6f);

    }

    private void InitControls()
    {
        // Defaults used when a key was never saved: word pronunciation 1, sound effects 0.5,
        // recording playback 1. The sliders show these until they are moved.
        float wordVolumn = PlayerPrefs.HasKey("WordVolumn") ? PlayerPrefs.GetFloat("WordVolumn") : 1f;
        wordVolumnSlider.GetComponent<Slider>().value = wordVolumn;
        float soundVolumn = PlayerPrefs.HasKey("SoundVolumn") ? PlayerPrefs.GetFloat("SoundVolumn") : 0.5f;
        soundVolumnSlider.GetComponent<Slider>().value = soundVolumn;
        float recorderVolumn = PlayerPrefs.HasKey("RecorderVolumn") ? PlayerPrefs.GetFloat("RecorderVolumn") : 1f;
        recorderVolumnSlider.GetComponent<Slider>().value = recorderVolumn;

        // Sound defaults to on (1). The toggle means "closed", so its isOn is the inverse of
        // Sound.
        int sound = PlayerPrefs.HasKey("Sound") ? PlayerPrefs.GetInt("Sound") : 1;
        // Setting isOn here can raise the toggle's change event, which writes Sound back with the
        // same value.
        closeToggle.GetComponent<Toggle>().isOn = sound == 1 ? false : true;                

        Common.SetControlSize(closeButton, gameObject.GetComponent<RectTransform>().rect.width/9);
    }

    public void Show()
    {
        this.isShowing = true;
        SetTexts();
        InitControls();
        gameObject.SetActive(true);
        // Darkening is undone only by OnCloseClick. Hide alone leaves the background darkened.
        gameManager.DarkenBackground();
    }
    public void Hide()
    {
        this.isShowing = false;
        gameObject.SetActive(false);
    }

    public void OnWordVolumnValueChanged()
    {
        // Each slider writes its value to preferences on every change, so there is no separate
        // save step when the panel closes.
        PlayerPrefs.SetFloat("WordVolumn", wordVolumnSlider.GetComponent<Slider>().value);
    }

    public void OnSoundVolumnValueChanged()
    {
        PlayerPrefs.SetFloat("SoundVolumn", soundVolumnSlider.GetComponent<Slider>().value);
    }

    public void OnRecorderVolumnValueChanged()
    {
        PlayerPrefs.SetFloat("RecorderVolumn", recorderVolumnSlider.GetComponent<Slider>().value);
    }

    public void OnCloseToggleValueChanged()
    {
        // Inverse of the mapping in InitControls: a checked toggle stores Sound 0, and an
        // unchecked one stores 1.
        if (closeToggle.GetComponent<Toggle>().isOn) {
            PlayerPrefs.SetInt("Sound", 0);
        } else {
            PlayerPrefs.SetInt("Sound", 1);
        }
    }

    public void OnCloseClick()
    {
        Hide();
        // Hide runs first, so isShowing is already false when the background brightens.
        gameManager.BrightenBackground();
    }
}
