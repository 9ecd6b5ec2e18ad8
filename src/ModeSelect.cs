/*
 * Drives the ten-button mode chooser panel, whose header depends on gameManager.scene, noteType
 * and displayFrom. Each numbered click handler writes four indices into gameManager: modeIndex n,
 * modeListeningIndex 100+n, modePhraseIndex 200+n and modeReadingIndex 300+n. It then calls
 * OnModeButtonClick, which clears earlier mode and oral state and routes by scene. The routes lead
 * to notes, reading new words, new-word adding, completed lists when opened from "Me", or level
 * selection with a click stat. OnReturnClick routes back by scene, and PlayInAnimation and Show
 * differ only in sliding versus appearing in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ModeSelect : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject headerText;
    public GameObject returnButton;
    public GameObject logoImage;
    public GameObject mode0Button;
    public GameObject mode1Button;
    public GameObject mode2Button;
    public GameObject mode3Button;
    public GameObject mode4Button;
    public GameObject mode5Button;
    public GameObject mode6Button;
    public GameObject mode7Button;
    public GameObject mode8Button;
    public GameObject mode9Button;

    /// <summary>
    /// Holds the buttons' resting positions, indexed like modeButtons, and is filled once by
    /// InitOriginPositions. PlayModeButtonsAnimation reads originPositions[i], so
    /// InitOriginPositions must run first or the List indexer throws.
    /// </summary>
    private List<Vector2> originPositions = new List<Vector2>();

    /// <summary>
    /// Static, so the array is shared by every ModeSelect instance; whichever instance first reads
    /// modeButtons fixes its contents for all of them.
    /// </summary>
    private static GameObject[] m_ModeButtons;

    public string displayFrom;

    void Start()
    {
    }

    void Update()
    {
    }

    public GameObject[] modeButtons
    {
        get {
            // Built lazily once; later reassignment of the mode fields is not reflected in the
            // cached array.
            if (m_ModeButtons == null)
            {
                m_ModeButtons = new GameObject[] {mode0Button, mode1Button, mode2Button, mode3Button, mode4Button, mode5Button, mode6Button, mode7Button, mode8Button, mode9Button};
            }
            return m_ModeButtons;
        }
    }

    void InitOriginPositions()
    {
        // Only the first call records positions, so resting spots are captured before any fly-in
        // moves the buttons, and repeated calls add no duplicates.
        if (originPositions.Count > 0)
        {
            return;
        }
        for (int i = 0; i < modeButtons.Length; i++) {
            originPositions.Add(modeButtons[i].transform.position);
        }
    }

    void SetTexts()
    {
        string headerTextString = string.Empty;
        // Branch order matters: any scene containing "NewWords", including "ReadingNewWords",
        // takes this branch before the "Note" and displayFrom checks. The "Me" header is used only
        // for other scenes.
        if (gameManager.scene.Contains("NewWords"))
        {
            headerTextString = Common.GetNewWordsName(gameManager.scene);
            headerText.GetComponent<Text>().text = headerTextString;
            // Headers of seven or more characters use ratio 0.6 and shorter ones 0.7; a
            // six-character header gets 0.7.
            float fontSizeRatio = headerTextString.Length >= 7 ? 0.6f : 0.7f;
            Common.SetFontSize(headerText, fontSizeRatio);
        }
        else if (gameManager.scene == "Note")
        {
            headerTextString = Common.GetNoteName(gameManager.noteType);
            headerText.GetComponent<Text>().text = headerTextString;
            float fontSizeRatio = headerTextString.Length >= 7 ? 0.6f : 0.7f;
            Common.SetFontSize(headerText, fontSizeRatio);
        } else if (displayFrom == "Me")
        {
            // Replace runs on the whole formatted string, stripping every space from both the
            // prefix and the scene name.
            headerTextString = string.Format("已完成{0}", Common.GetSceneName()).Replace(" ", string.Empty);
            headerText.GetComponent<Text>().text = headerTextString;
            float fontSizeRatio = headerTextString.Length >= 7 ? 0.6f : 0.7f;
            Common.SetFontSize(headerText, fontSizeRatio);
        }
        else
        {
            headerTextString = Common.GetSceneName().Replace(" ", string.Empty) + "闯关";
            headerText.GetComponent<Text>().text = headerTextString;
            float fontSizeRatio = headerTextString.Length >= 7 ? 0.6f : 0.7f;
            Common.SetFontSize(headerText, fontSizeRatio);
        }
    }

    /// <summary>
    /// 主页模式选择文字
    /// </summary>
    void SetButtonTexts()
    {
        for (int i = 0; i < modeButtons.Length; i++)
        {
            // Every button is re-enabled and relabelled from Common.GetModeName with its index, so
            // labels follow the modeButtons order.
            modeButtons[i].gameObject.SetActive(true);
            Common.SetFontSize(modeButtons[i].gameObject);
            modeButtons[i].GetComponentInChildren<Text>().text = Common.GetModeName(i);
        }
    }

    /// <summary>
    /// 对可选择模块从左到右的入场动画
    /// </summary>
    public void PlayInAnimation()
    {
        SetTexts();
        SetButtonTexts();

        FadeLogoImageIn();

        gameManager.display = "ModeSelect";

        gameObject.SetActive(true);
        Vector2 pos = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = pos;

        // Same slide as in PlayInAnimation elsewhere: x moves from -Screen.width/2 to
        // Screen.width/2, truncated by int division, over 0.3 seconds with an empty completion.
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {
        });
    }

    /// <summary>
    /// Same setup as PlayInAnimation, but it places the panel directly at the screen centre with no
    /// slide.
    /// </summary>
    public void Show()
    {
        SetTexts();
        SetButtonTexts();
        gameManager.display = "ModeSelect";
        FadeLogoImageIn();
        gameObject.SetActive(true);
        Vector2 pos = new Vector2(Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = pos;
    }

    void FadeLogoImageIn()
    {
        logoImage.SetActive(true);
        // Alpha is forced to 0 before the 0.5-second fade, so each call restarts the fade from
        // fully transparent.
        Common.ResetAlpha(logoImage, 0.0f);
        logoImage.GetComponent<Image>().DOFade(1.0f, 0.5f);
    }

    /// <summary>
    /// 主界面动画，飞入动画
    /// </summary>
    void PlayModeButtonsAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        Tweener tweener;
        GameObject button;
        Vector2 vector2;

        for (int i = 0; i < modeButtons.Length; i++)
        {
            button = modeButtons[i];
            button.SetActive(true);
            vector2 = originPositions[i];
            float buttonWidth = button.GetComponent<RectTransform>().rect.width;

            // Even indices start just off the left edge and odd ones just off the right, both
            // keeping their resting y.
            if (i % 2 == 0)
            {
                button.transform.position = new Vector2(-buttonWidth, vector2.y);
            }
            else
            {
                button.transform.position = new Vector2(Screen.width + buttonWidth, vector2.y);
            }

            tweener = button.GetComponent<RectTransform>().DOMove(vector2, 0.50f).SetEase(Ease.OutSine);

            // Integer division pairs the buttons: indices 0 and 1 start at 0 seconds, 2 and 3 at
            // 0.1, and 8 and 9 at 0.4. The whole sequence ends after 0.9 seconds.
            sequence.Insert((i / 2) * 0.1f, tweener);
        }
    }

    /// <summary>
    /// 主界面动画，折叠动画
    /// </summary>
    void PlayModeButtonsAnimation1()
    {
        Sequence sequence = DOTween.Sequence();
        Tweener tweener;
        GameObject button;

        for (int i = 0; i < modeButtons.Length; i++)
        {
            button = modeButtons[i];
            button.SetActive(true);
            // Each button is tipped 90 degrees on X at once; the additive -90 tween then brings it
            // back over 0.5 seconds.
            button.transform.Rotate(90, 0, 0);

            tweener = button.GetComponent<RectTransform>().DORotate(new Vector3(-90, 0, 0), 0.50f, RotateMode.LocalAxisAdd);
            // Starts are spaced 0.5 seconds apart, equal to each tween's length, so buttons unfold
            // one after another and the last finishes at 5 seconds. Buttons not yet reached stay
            // tipped until their turn.
            sequence.Insert((i) * 0.5f, tweener);
        }
    }

    #region Event Listener

    void OnModeButtonClick()
    {
        Common.PlaySoundAudio("button_click");
        // Only gameManager.mode is null-checked; the oral panels below are cleared on every click.
        if (gameManager.mode != null)
        {
            gameManager.mode.ClearContainers();
            gameManager.mode.ClearOnReturn();
        }
        gameManager.oralPanel.GetComponent<Oral>().ClearContainers();
        gameManager.oralPanel.GetComponent<Oral>().ClearButtons();
        gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().ClearContainers();
        gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().ClearButtons();

        if (gameManager.scene == "Note")
        {
            Notes notesPanel = gameManager.notesPanel.GetComponent<Notes>();
            notesPanel.gameManager = gameManager;
            notesPanel.noteType = gameManager.noteType;
            notesPanel.displayFrom = "ModeSelect";
            notesPanel.PlayInAnimation();
        }
        else if (gameManager.scene == "ReadingNewWords")
        {
            gameManager.InitModeReading(gameManager.modeReadingIndex);
            ReadingNewWords readingNewWordsPanel = gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords>();
            readingNewWordsPanel.displayFrom = "ModeSelect";
            readingNewWordsPanel.gameManager = gameManager;
            readingNewWordsPanel.readingType = gameManager.scene.Replace("NewWords", string.Empty);
            readingNewWordsPanel.newWords = gameManager.modeReading.newWords;
            readingNewWordsPanel.PlayInAnimation();
        }
        else if (gameManager.scene.Contains("NewWords"))
        {
            InitModeNewWords();
            NewWordsAdd newWordsAdd = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
            newWordsAdd.gameManager = gameManager;
            newWordsAdd.displayFrom = "ModeSelect";
            // Stores the scene without its "NewWords" suffix, so a scene "XNewWords" saves "X".
            PlayerPrefs.SetString("NewWordsSelect", gameManager.scene.Replace("NewWords", string.Empty));
            newWordsAdd.PlayInAnimation();
        }
        else if (displayFrom == "Me")
        {
            if (gameManager.scene == "Phrase")
            {
                MyOrals myOralPanel = gameManager.myOralsPanel.GetComponent<MyOrals>();
                myOralPanel.gameManager = gameManager;
                myOralPanel.completedSelect = "Phrase";
                myOralPanel.displayFrom = "ModeSelect";
                myOralPanel.PlayInAnimation();
            }
            else
            {
                MyWords myWordsPanel = gameManager.myWordsPanel.GetComponent<MyWords>();
                myWordsPanel.gameManager = gameManager;
                myWordsPanel.completedSelect = gameManager.scene;
                myWordsPanel.displayFrom = "ModeSelect";
                myWordsPanel.PlayInAnimation();
            }
        }
        else
        {
            // InitMode runs before the scene test, so both level-select paths use the freshly
            // initialised mode objects.
            gameManager.InitMode();
            if (gameManager.scene == "Reading")
            {
                gameManager.ReadingChooseLevel(gameManager.modeReading);
                // The stat key is "Mode" followed by the mode object's modeIndex, for example
                // "Mode3".
                gameManager.GetComponent<Network>().SubmitClickStatToServer(string.Format("Mode{0}", gameManager.modeReading.modeIndex));
            }
            else
            {
                gameManager.ChooseLevel(gameManager.mode);
                gameManager.GetComponent<Network>().SubmitClickStatToServer(string.Format("Mode{0}", gameManager.mode.modeIndex));
            }
        }
    }

    /// <summary>
    /// Reads the three indices just written by the click handler, so it must run after them.
    /// </summary>
    void InitModeNewWords()
    {
        gameManager.InitModeNewWords(gameManager.modeIndex);
        gameManager.InitModeListeningNewWords(gameManager.modeListeningIndex);
        gameManager.InitModePhraseNewWords(gameManager.modePhraseIndex);
    }

    public void OnMode0ButtonClick()
    {
        // Every handler follows this pattern with its own n, here 0 giving 0, 100, 200 and 300.
        // All four values are set before OnModeButtonClick, which reads them.
        gameManager.modeIndex = 0;
        gameManager.modeListeningIndex = 100;
        gameManager.modePhraseIndex = 200;
        gameManager.modeReadingIndex = 300;
        OnModeButtonClick();
    }

    public void OnMode1ButtonClick()
    {
        gameManager.modeIndex = 1;
        gameManager.modeListeningIndex = 101;
        gameManager.modePhraseIndex = 201;
        gameManager.modeReadingIndex = 301;
        OnModeButtonClick();
    }

    public void OnMode2ButtonClick()
    {
        gameManager.modeIndex = 2;
        gameManager.modeListeningIndex = 102;
        gameManager.modePhraseIndex = 202;
        gameManager.modeReadingIndex = 302;
        OnModeButtonClick();
    }

    public void OnMode3ButtonClick()
    {
        gameManager.modeIndex = 3;
        gameManager.modeListeningIndex = 103;
        gameManager.modePhraseIndex = 203;
        gameManager.modeReadingIndex = 303;
        OnModeButtonClick();
    }

    public void OnMode4ButtonClick()
    {
        gameManager.modeIndex = 4;
        gameManager.modeListeningIndex = 104;
        gameManager.modePhraseIndex = 204;
        gameManager.modeReadingIndex = 304;
        OnModeButtonClick();
    }

    public void OnMode5ButtonClick()
    {
        gameManager.modeIndex = 5;
        gameManager.modeListeningIndex = 105;
        gameManager.modePhraseIndex = 205;
        gameManager.modeReadingIndex = 305;
        OnModeButtonClick();
    }

    public void OnMode6ButtonClick()
    {
        gameManager.modeIndex = 6;
        gameManager.modeListeningIndex = 106;
        gameManager.modePhraseIndex = 206;
        gameManager.modeReadingIndex = 306;
        OnModeButtonClick();
    }

    public void OnMode7ButtonClick()
    {
        gameManager.modeIndex = 7;
        gameManager.modeListeningIndex = 107;
        gameManager.modePhraseIndex = 207;
        gameManager.modeReadingIndex = 307;
        OnModeButtonClick();
    }

    public void OnMode8ButtonClick()
    {
        gameManager.modeIndex = 8;
        gameManager.modeListeningIndex = 108;
        gameManager.modePhraseIndex = 208;
        gameManager.modeReadingIndex = 308;
        OnModeButtonClick();
    }

    public void OnMode9ButtonClick()
    {
        gameManager.modeIndex = 9;
        gameManager.modeListeningIndex = 109;
        gameManager.modePhraseIndex = 209;
        gameManager.modeReadingIndex = 309;
        OnModeButtonClick();
    }

    public void OnReturnClick()
    {
        // Unlike the slide-out branches, display switches back immediately, before any tween
        // completes.
        gameManager.display = displayFrom;
        if (gameManager.scene == "Listening")
        {
            gameObject.SetActive(false);
            ListeningSelect listeningSelect = gameManager.listeningSelectPanel.GetComponent<ListeningSelect>();
            listeningSelect.gameManager = gameManager;
            // The listening select panel is always told it came from "Welcome", whatever this
            // panel's displayFrom is.
            listeningSelect.displayFrom = "Welcome";
            listeningSelect.Show();
        }
        else if (gameManager.scene.Contains("NewWords"))
        {
            NewWordsSelect newWordsSelect = gameManager.newWordsSelectPanel.GetComponent<NewWordsSelect>();
            // A set gameManager on the new-words select panel means it was opened before, so it
            // can be shown again. Otherwise control falls back to the welcome screen without its
            // in-animation and with an interstitial ad.
            if (newWordsSelect.gameManager != null)
            {
                newWordsSelect.Show();
            }
            else
            {
                gameManager.welcomePanel.GetComponent<Welcome>().playInAnimation = false;
                gameManager.Welcome();
                gameManager.ShowInterstitialAd();
            }
            gameObject.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => {
                gameManager.HideBannerAd();
                gameObject.SetActive(false);
            });
        }
        else if (gameManager.scene == "Note")
        {
            gameObject.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => {
                gameManager.HideBannerAd();
                gameObject.SetActive(false);
            });
        }
        else if (gameManager.scene == "Reading")
        {
            // Reading swaps panels instantly, with no tween.
            gameObject.SetActive(false);
            gameManager.readingSelectPanel.SetActive(true);
        }
        else
        {
            // This branch does not move or deactivate this panel itself.
            gameManager.welcomePanel.GetComponent<Welcome>().playInAnimation = false;
            gameManager.Welcome();
            gameManager.ShowInterstitialAd();
        }
    }

    #endregion
}
