/*
 * Drives the phrase-practice screen's surrounding controls. It sizes the header, operation,
 * floating, dictionary and "more" buttons, slides them in, and routes their clicks to panels owned
 * by the shared GameManager, sending click stats through its Network component. Per-phrase state
 * lives in the injected mode object: the current word, the new-word list, the last phrase, and the
 * note and new-word flags. This class reads and toggles that state and swaps button sprites to
 * match. Show records the entry time and score so that OnReturnClick can report play time and
 * achievements before handing control back to level choice. The dictionary and more menus follow
 * one pattern: resting positions are captured once, the buttons fan out from slot 0, a staggered
 * coroutine collapses them, and dictsOut and moreOut act as the open flags that the back handler
 * checks.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Phrase scene: select words to make like sentence.
/// </summary>
public class Phrase : MonoBehaviour
{
    #region UI Controls

    public GameObject translationPanel;
    public GameObject levelText;
    public GameObject returnButton;
    public GameObject meButton;
    public GameObject coinImage;
    public GameObject scoreText;
    public GameObject descriptionText;
    public GameObject phraseText;
    public GameObject translationText;
    public GameObject sentenceText;
    public GameObject remainText;
    public GameObject tipButton;
    public GameObject newPhrasesAddButton;
    public GameObject shareButton;

    public GameObject letterText;
    public GameObject pentagramImage;
    public GameObject dictTipText;
    public GameObject dictButton;
    public GameObject dictYoudaoButton;
    public GameObject dictJinshanButton;
    public GameObject dictHaiciButton;
    public GameObject dictBingButton;
    public GameObject dictCambridgeButton;
    public GameObject dictOxfordButton;
    /// <summary>
    /// True while the dictionary buttons are fanned out. ShowDictControls and HideDictControls each
    /// return early when the flag already has the value they would set, and OnReturnClick closes
    /// this menu before it leaves the scene.
    /// </summary>
    public bool dictsOut;
    public GameObject moreButton;
    public GameObject rankingButton;
    public GameObject readingButton;
    public GameObject competitionButton;
    public GameObject storeButton;
    public GameObject settingsButton;
    public GameObject newPhraseButton;
    public GameObject newPhrasesCountText;
    public GameObject noteButton;
    public GameObject recorderButton;
    public GameObject recorderImage;
    public GameObject recordPlayButton;
    public GameObject translationScrollView;
    public GameObject rootWordPanel;
    public GameObject optionButton;
    public GameObject newScoreText;
    /// <summary>
    /// Target that the bonus text flies to in PlayBonusAnimation.
    /// InitOriginPositionOfAnimateBonusText must fill it first; otherwise the tween heads to the
    /// default (0, 0).
    /// </summary>
    public GameObject animateBonusText;
    public Vector2 originPositionOfAnimateBonusText;
    /// <summary>
    /// Resting world positions of dictControls, in array order, captured once by InitDictPositions.
    /// Slot 0 belongs to the dictionary toggle itself and is both the launch point and the collapse
    /// point for every other entry.
    /// </summary>
    private List<Vector2> dictPositions = new List<Vector2> { };
    /// <summary>
    /// Same as dictPositions but for moreControls, filled once by InitMorePositions. Slot 0 is the
    /// more button's own position.
    /// </summary>
    private List<Vector2> morePositions = new List<Vector2> { };
    /// <summary>
    /// When true, OnTipClick ignores the click. This class only reads the flag, so whatever runs
    /// the disk animation has to set and clear it.
    /// </summary>
    public bool isDiskAnimating;

    #endregion

    /// <summary>
    /// Scene key passed to other panels as their displayFrom. OnNewPhrasesAddClick also stores it
    /// in PlayerPrefs under NewWordsSelect.
    /// </summary>
    public string display = "Phrase";
    public string displayFrom;
    /// <summary>
    /// True while the more buttons are fanned out. It gates ShowMoreControls and HideMoreControls
    /// the same way dictsOut gates the dictionary menu.
    /// </summary>
    public bool moreOut;
    /// <summary>
    /// Set by Show and cleared by Hide.
    /// </summary>
    public bool isShowing;
    /// <summary>
    /// Chooses OnReturnClick's exit route. When true, the user goes back to the new-words level
    /// chooser and the score and play-time reports are skipped.
    /// </summary>
    public bool isNewWords;
    /// <summary>
    /// Score read from PlayerPrefs when Show runs. OnReturnClick compares it with scoreOut to
    /// decide whether an achievement upload is needed.
    /// </summary>
    public int scoreIn;
    public int scoreOut;
    /// <summary>
    /// Set by Show and handed to the play-time stat in OnReturnClick, so the duration covers one
    /// visit to this scene.
    /// </summary>
    public DateTime startTime;

    /// <summary>
    /// Gets or sets the game manager.
    /// </summary>
    /// <value>
    /// The game manager.
    /// </value>
    public GameManager gameManager { get; set; }

    /// <summary>
    /// Gets or sets the mode of the corresponding scene.
    /// </summary>
    /// <value>
    /// The mode.
    /// </value>
    public Mode mode { get; set; }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        // Sizing happens once, using Screen.width at start-up; later resolution changes do not
        // resize these buttons.
        InitControlsSize();
    }

    /// <summary>
    /// Use this for updating.
    /// </summary>
    void Update()
    {

    }

    /// <summary>
    /// Gets the ui controls.
    /// </summary>
    /// <value>
    /// The ui controls.
    /// </value>
    public GameObject[] uIControls
    {
        get
        {
            // Each read builds a new array, so the index comments describe order only. storeButton
            // also appears in moreControls, which means HideUIControls deactivates it twice; the
            // second call changes nothing.
            return new[]
            { 
                levelText, // 0
                returnButton, //1
                meButton, //2
                coinImage, //3
                scoreText, //4
                remainText, // 5
                descriptionText, //6 
                translationText, //7
                phraseText, //8
                tipButton, //9
                storeButton, //10
                shareButton, //11
                newPhrasesAddButton, //12
                newPhraseButton, //13
                newPhrasesCountText, //14
                noteButton, //15
                dictTipText, //16
                recorderButton, //17
                recorderImage, //18
                recordPlayButton //19
            };
        }
    }

    /// <summary>
    /// Gets the dict controls.
    /// </summary>
    /// <value>
    /// The dict controls.
    /// </value>
    public GameObject[] dictControls
    {
        get
        {
            // Order matters. Index 0 is the toggle, which never moves, and the last entry is the
            // one that slides back on close. dictPositions is indexed in this same order.
            return new[]
            {
                dictButton,
                dictYoudaoButton,
                dictJinshanButton,
                dictBingButton,
                dictOxfordButton,
                dictCambridgeButton
            };
        }
    }

    /// <summary>
    /// Gets the more controls.
    /// </summary>
    /// <value>
    /// The more controls.
    /// </value>
    public GameObject[] moreControls
    {
        get
        {
            // Index 0 is the more toggle, which stays in place; indexes 1 to 5 fan out from it.
            // morePositions follows the same order.
            return new[]
            {
                moreButton, //0
                rankingButton, //1
                competitionButton, //2
                readingButton, //3
                storeButton, //4
                settingsButton //5
            };
        }
    }

    /// <summary>
    /// Gets the operation buttons.
    /// </summary>
    /// <value>
    /// The operation buttons.
    /// </value>
    public GameObject[] operationButtons
    {
        get
        {
            // Indexes 0 to 2 receive the three labels set in PlayOperationButtonsInAnimation, so
            // reordering this array relabels the buttons.
            return new[]
            {
                tipButton,
                newPhrasesAddButton,
                shareButton
            };
        }
    }

    /// <summary>
    /// Hides the game controls include gameControls, dictControls and moreControls.
    /// </summary>
    public void HideUIControls()
    {
        // hide ui controls
        for (int i = 0; i < uIControls.Length; i++)
        {
            // Only deactivates. Positions, alpha and the dictsOut and moreOut flags keep their
            // current values.
            uIControls[i].SetActive(false);
        }

        // hide dict controls
        for (int i = 0; i < dictControls.Length; i++)
        {
            dictControls[i].SetActive(false);
        }

        // hide more controls
        for (int i = 0; i < moreControls.Length; i++)
        {
            moreControls[i].SetActive(false);
        }
    }

    /// <summary>
    /// Saves dictControls positions.
    /// </summary>
    public void InitDictPositions()
    {
        // Captures on the first call only, and later calls keep that snapshot. It must therefore
        // run while the buttons sit at their laid-out positions and before ShowDictControls, which
        // indexes this list.
        if (dictPositions.Count != 0)
        {
            return;
        }

        for (int i = 0; i < dictControls.Length; i++)
        {
            dictPositions.Add(dictControls[i].transform.position);
        }
    }

    /// <summary>
    /// Save position of animate bonus text
    /// </summary>
    public void InitOriginPositionOfAnimateBonusText()
    {
        // Must run while the bonus text is at its resting spot, because every bonus animation
        // returns to the point captured here.
        originPositionOfAnimateBonusText = animateBonusText.transform.position;
    }

    /// <summary>
    /// Saves moreControls positions.
    /// </summary>
    public void InitMorePositions()
    {
        // First-call-only snapshot, like InitDictPositions. It must run before ShowMoreControls
        // reads morePositions.
        if (morePositions.Count != 0)
        {
            return;
        }

        for (int i = 0; i < moreControls.Length; i++)
        {
            morePositions.Add(moreControls[i].transform.position);
        }
    }

    /// <summary>
    /// Plays headers in animation.
    /// </summary>
    public void PlayHeadersInAnimation()
    {
        // set text content
        SetTexts();

        // set score text
        scoreText.GetComponent<ScoreText>().gameManager = this.gameManager;

        // return button, me button, menu button score text animation
        GameObject[] animationButtons = new[] { returnButton, meButton, levelText, coinImage, scoreText };

        for (int i = 0; i < animationButtons.Length; i++)
        {
            // Each control is raised by a full screen height and then tweened back down. For
            // example, y = 900 on a 1920-pixel-high screen starts at 2820 and glides to 900. The
            // target comes from the current position, so a call made mid-tween would settle at the
            // mid-tween spot.
            animationButtons[i].SetActive(true);

            Vector2 position = animationButtons[i].transform.position;

            animationButtons[i].transform.position = new Vector2(
                position.x,
                Screen.height + position.y);
            animationButtons[i].GetComponent<RectTransform>().DOMoveY(
                position.y,
                Common.durationGameControlsInAnimation);
        }
    }

    /// <summary>
    /// Setups control width.
    /// </summary>
    public void InitControlsSize()
    {
        // second class buttons size
        float buttonWidth = Screen.width / 10.5f;
        // Button width is a fixed fraction of screen width. On a 1080-pixel-wide screen
        // buttonWidth is about 102.9, and the operation buttons below become about 154.3 wide by
        // 102.9 high.
        for (int i = 0; i < moreControls.Length; i++)
        {
            Common.SetControlSize(moreControls[i], buttonWidth);
        }
        for (int i = 0; i < dictControls.Length; i++)
        {
            Common.SetControlSize(dictControls[i], buttonWidth);
        }
        Common.SetControlSize(newPhraseButton, buttonWidth);
        Common.SetControlSize(noteButton, buttonWidth);
        Common.SetControlSize(meButton, buttonWidth);

        // return button size
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);

        // operation buttons
        for (int i = 0; i < operationButtons.Length; i++)
        {
            // Operation buttons are sized directly on their RectTransform at a 1.5:1
            // width-to-height ratio, instead of through Common.SetControlSize like the others.
            RectTransform rectTransform = operationButtons[i].GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
                buttonWidth * 1.5f);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
                buttonWidth);
        }
    }

    /// <summary>
    /// Sets texts.
    /// </summary>
    public void SetTexts()
    {
        // set text content
        string levelTextString = GetLevelTextString();
        levelText.GetComponent<Text>().text = levelTextString;
        // Long titles get a smaller unit: more than 10 characters uses 0.65, otherwise 0.8. The
        // "\r\n" line break in graded titles counts as two of those characters.
        float fontSizeUnit = levelTextString.Length > 10 ? 0.65f : 0.8f;

        Common.SetFontSize(levelText, fontSizeUnit);
        // The score comes from PlayerPrefs, not from gameManager, so it shows the last persisted
        // value.
        SetScoreText();

        // translation text size
        translationText.GetComponent<Text>().text = string.Empty;
        // The three content texts start empty. OnNewPhraseClick and OnNoteClick treat an empty
        // phraseText as "no phrase selected" and show a tip instead of acting.
        Common.SetFontSizeByPixel(translationText, 55);

        // phrase text size
        phraseText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSize(phraseText, 0.398f);

        // sentence text size
        sentenceText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSizeByPixel(sentenceText, 52);
    }

    /// <summary>
    /// Sets the score text.
    /// </summary>
    public void SetScoreText()
    {
        // PlayerPrefs.GetInt returns 0 when the Score key has never been written.
        int score = PlayerPrefs.GetInt("Score");
        scoreText.GetComponent<Text>().text = score.ToString();
        Common.SetFontSize(scoreText, 0.7f);
    }

    /// <summary>
    /// Gets the level text string.
    /// </summary>
    /// <returns></returns>
    private string GetLevelTextString()
    {
        string levelTextString = string.Empty;

        // The four new-words scenes get fixed labels. Every other scene builds the mode name plus
        // the scene name with spaces removed.
        if (gameManager.scene == "ReadingNewWords")
        {
            // Reading new words uses modeReadingIndex rather than modeIndex to name the mode.
            levelTextString = Common.GetModeName(gameManager.modeReadingIndex).Replace(" ", string.Empty)
                + "阅读理解生词";
        }
        else if (gameManager.scene == "NovelNewWords")
        {
            levelTextString = "世界名著生词";
        }
        else if (gameManager.scene == "CourseNewWords")
        {
            levelTextString = "课程生词";
        }
        else if (gameManager.scene == "ListeningExamNewWords")
        {
            levelTextString = "听力真题生词";
        }
        else
        {
            string title = Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty) + Common.GetSceneName().Replace(" ", string.Empty);

            // Graded modes add a second line after "\r\n". Mode index 215 prefixes the textbook
            // name, drops a fixed word from the title and ends with a part name; every other
            // graded mode ends with grade plus term.
            if (mode.hasGrade)
            {
                if (mode.modeIndex == 215)  // NCE
                {
                    title = Common.GetTextBookName(mode.textbook) + title.Replace("新概念", string.Empty) + "\r\n"
                            + Common.GetNCEGradePartName(mode.term);
                }
                else    // word, phrase and sentence
                {
                    title = title + "\r\n" + Common.GetGradeName(mode.grade) + Common.GetTermName(mode.term);
                }
            }

            // The level number is appended after a dash, so title T at level 3 becomes "T-3". For
            // graded titles it lands on the second line.
            levelTextString = title + "-" + mode.currentLevel;
        }

        return levelTextString;
    }

    /// <summary>
    /// Plays the coin animation.
    /// </summary>
    private Tweener coinTweener;

    /// <summary>
    /// Spins the coin endlessly around its local Y axis, one full turn per
    /// Common.durationGameControlsInAnimation with linear easing. The previous tweener is killed
    /// first, so repeated calls leave a single rotation running instead of stacking infinite loops.
    /// </summary>
    public void PlayCoinAnimation()
    {
        coinImage.SetActive(true);
        Common.SetControlSize(coinImage, Screen.width / 18f);
        if (coinTweener != null) {
            coinTweener.Kill();
        }
        coinTweener = coinImage.GetComponent<RectTransform>().DORotate(
            new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
    }

    /// <summary>
    /// Plays operation buttons in animation.
    /// </summary>
    public void PlayOperationButtonsInAnimation()
    {
        // Labels are written by index into operationButtons, so they follow that array's order:
        // tip, new words, share.
        operationButtons[0].GetComponentInChildren<Text>().text = "提 示";
        operationButtons[1].GetComponentInChildren<Text>().text = "生 词";
        operationButtons[2].GetComponentInChildren<Text>().text = "分 享";

        for (int i = 0; i < operationButtons.Length; i++)
        {
            GameObject button = operationButtons[i];
            button.SetActive(true);
            Common.SetFontSize(button, 0.5f);
            Vector2 buttonPosition = button.transform.position;

            float halfButtonWidth = button.GetComponent<RectTransform>().rect.width / 2;

            // The button starts at the right screen edge plus half its width, which puts a
            // centre-pivoted button just off screen before it slides back to the x it had before
            // this call.
            button.transform.position = new Vector2(
                Screen.width + halfButtonWidth,
                buttonPosition.y);

            button.GetComponent<RectTransform>().DOMoveX(
                buttonPosition.x,
                Common.durationGameControlsInAnimation);
        }
    }

    /// <summary>
    /// Plays dictionary button in animation.
    /// </summary>
    public void PlayDictionaryButtonInAnimation()
    {
        dictButton.SetActive(true);
        Common.ResetAlpha(dictButton, 1f);
        Vector2 dictButtonPosition = dictButton.transform.position;

        float halfDictButtonWidth = dictButton.GetComponent<RectTransform>().rect.width / 2;

        // Starting at minus half the width hides a centre-pivoted button just past the left edge.
        // The alpha reset above undoes any fade left over from a previous scene.
        dictButton.transform.position = new Vector2(
            -halfDictButtonWidth,
            dictButtonPosition.y);

        dictButton.GetComponent<RectTransform>().DOMoveX(
            dictButtonPosition.x,
            Common.durationGameControlsInAnimation);
    }

    /// <summary>
    /// Plays the more button in animation.
    /// </summary>
    public void PlayMoreButtonInAnimation()
    {
        moreButton.SetActive(true);
        Common.ResetAlpha(moreButton, 1f);
        Vector2 moreButtonPosition = moreButton.transform.position;

        float halfMoreButtonWidth = moreButton.GetComponent<RectTransform>().rect.width / 2;

        // Same entrance as the dictionary button: the button starts just beyond the left edge with
        // full alpha and slides to its pre-call x.
        moreButton.transform.position = new Vector2(
            -halfMoreButtonWidth,
            moreButtonPosition.y);

        moreButton.GetComponent<RectTransform>().DOMoveX(
            moreButtonPosition.x,
            Common.durationGameControlsInAnimation);
    }

    /// <summary>
    /// Plays floating buttons in animation.
    /// include noteButton and newWordButton.
    /// </summary>
    public void PlayFloatingButtonsInAnimation()
    {
        // Two pop-in tweens share one sequence. The note button grows from scale 0 at time 0 and
        // the new-phrase button at half the duration, both with an OutBack overshoot.
        Sequence s = DOTween.Sequence();

        // note
        noteButton.SetActive(true);
        // Resetting mode.isNoted here, together with the unmarked sprite, keeps the flag and the
        // image in step at the start of a round. The new-phrase block below does the same for
        // isNewWord.
        mode.isNoted = false;
        Common.ResetAlpha(noteButton, Common.transparentAlpha);
        noteButton.GetComponent<Image>().sprite = Resources.Load("note1", typeof(Sprite)) as Sprite;
        noteButton.transform.localScale = new Vector2(0f, 0f);

        Tweener flashNoteButton = noteButton.GetComponent<RectTransform>().DOScale(1f,
            Common.durationGameControlsInAnimation).SetEase(Ease.OutBack);
        s.Insert(0f, flashNoteButton);

        // newWords
        newPhraseButton.SetActive(true);
        mode.isNewWord = false;
        Common.ResetAlpha(newPhraseButton, Common.transparentAlpha);
        newPhraseButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
        newPhraseButton.transform.localScale = new Vector2(0f, 0f);
        flashNoteButton = newPhraseButton.GetComponent<RectTransform>().DOScale(1f,
            Common.durationGameControlsInAnimation).SetEase(Ease.OutBack).OnComplete(() =>
            {
                // The count text appears only after the new-phrase button has finished growing, so
                // it does not show on a button that is still at scale 0.
                SetNewPhraseCountText();
            });
        s.Insert(Common.durationGameControlsInAnimation / 2, flashNoteButton);
    }

    /// <summary>
    /// Plays record buttons in animation.
    /// </summary>
    public void PlayRecordButtonsInAnimation()
    {
    }

    /// <summary>
    /// Hides this instance.
    /// </summary>
    public void Hide()
    {
        // Deactivates the whole scene object. Tweens and coroutines that were started on it do not
        // keep the scene visible.
        gameObject.SetActive(false);
        isShowing = false;
    }

    /// <summary>
    /// Shows this instance.
    /// </summary>
    public void Show()
    {
        // The entry time and entry score captured here are what OnReturnClick later compares
        // against to report play time and score changes.
        startTime = DateTime.Now;
        scoreIn = PlayerPrefs.GetInt("Score");
        // show this scene
        gameObject.SetActive(true);
        isShowing = true;
    }

    /// <summary>
    /// Determines whether click is valid.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if click is valid; otherwise, <c>false</c>.
    /// </returns>
    public bool IsClickValid()
    {
        // Returns false while the word-pass, share-select or VIP-register panel is showing, so
        // buttons behind an open overlay do nothing.
        if (gameManager.wordPassPanel.GetComponent<WordPass>().isShowing
            || gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing
            || gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Clicks the tip button.
    /// </summary>
    public void OnTipClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        // disk animating valid
        if (isDiskAnimating)
        {
            // A tip request is ignored while the disk animation runs, even though the overlay
            // checks above passed.
            return;
        }

        this.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Phrase_Tip");

        // The mode must implement IEventHandler. Otherwise the as cast yields null and the call
        // below throws a NullReferenceException.
        IEventHandler eventHandler = mode as IEventHandler;
        eventHandler.OnTipClick();
    }

    private void PlaySoundAudio(string audio)
    {
        Common.PlaySoundAudio(audio);
    }

    /// <summary>
    /// Clicks the return button.
    /// </summary>
    public void OnReturnClick()
    {
        // The back button peels off one layer per press, in priority order: an open share or VIP
        // panel blocks it, then tip panels close, then dictionary menus, then the more menu. Only
        // when none of these is open does the scene exit.
        if (gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing
            || gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return;
        }

        // process tip panel
        if (gameManager.tipPanel.GetComponent<Tip>().isShowing)
        {
            // Closing the tip panel consumes this press; the scene stays open.
            gameManager.tipPanel.GetComponent<Tip>().Hide();
            return;
        }
        else if (gameManager.tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().isShowing)
        {
            gameManager.tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().Hide();
            return;
        }

        // hide dict controls
        WordPass wordPass = gameManager.wordPassPanel.GetComponent<WordPass>();
        // The word-pass panel's own dictionary menu is closed before this scene's menu.
        if (wordPass.isShowing && wordPass.dictsOut)
        {
            wordPass.HideDictControls();
            return;
        }
        else if (dictsOut)
        {
            HideDictControls();
            return;
        }

        if (moreOut)
        {
            HideMoreControls();
            return;
        }

        // save new words
        if (mode.IsNewWordsUpdated())
        {
            // New words are saved and synced only when the mode reports a change. ClearOnReturn
            // then runs on both exit routes below.
            mode.SaveNewWords();
            mode.SyncNewWords();
        }
        mode.ClearOnReturn();
        gameObject.SetActive(false);
        wordPass.Hide();

        // The new-words route returns early, so neither the achievement upload nor the play-time
        // stat below is sent for it.
        if (isNewWords)
        {
            var newWordsLevelChooseController = gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>();
            newWordsLevelChooseController.gameManager = gameManager;
            newWordsLevelChooseController.displayFrom = display;
            newWordsLevelChooseController.Show();
            this.Hide();
            gameManager.newWordsType = "Phrase";
            PlayerPrefs.SetString("NewWordsSelect", "Phrase");
            return;
        }

        scoreOut = PlayerPrefs.GetInt("Score");
        // An achievement is submitted only if the persisted score changed during this visit and
        // the current scene is Phrase. Graded modes use the grade-specific upload.
        if (scoreIn != scoreOut && gameManager.scene == "Phrase")
        {
            if (mode.hasGrade)
            {
                gameManager.GetComponent<Network>().SubmitGradeAchievementToServer();
            }
            else
            {
                gameManager.GetComponent<Network>().SubmitAchievementToServer();
            }
        }

        // play time
        gameManager.GetComponent<Network>().SubmitPlayTimeStatToServer(startTime, gameManager.scene, Common.degrees[mode.modeIndex % 100]);

        // refresh level choose panel
        gameManager.levelChoosePanel.GetComponent<LevelChoose>().playInAnimation = false;

        // return to choose when click dict return button
        gameManager.scene = "Phrase";
        // Before ChooseLevel, the level chooser's entrance animation is switched off and the scene
        // is forced back to Phrase. The play-time stat above indexes Common.degrees by modeIndex %
        // 100, so mode 215 uses entry 15.
        gameManager.ChooseLevel(mode);
    }

    /// <summary>
    /// Clicks the new phrases add button.
    /// </summary>
    public void OnNewPhrasesAddClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        this.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Phrase_NewPhrasesAdd");

        // Stores the scene key under NewWordsSelect and empties the phrase new-words container
        // before the add panel opens.
        PlayerPrefs.SetString("NewWordsSelect", display);

        gameManager.modePhraseNewWords.ClearNewWordsContainer();
        var newWordsAddController = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
        newWordsAddController.gameManager = gameManager;
        // The add panel receives this mode's hasGrade, textbook, grade and term values.
        newWordsAddController.hasGrade = this.mode.hasGrade;
        newWordsAddController.textbook = this.mode.textbook;
        newWordsAddController.grade = this.mode.grade;
        newWordsAddController.term = this.mode.term;
        newWordsAddController.displayFrom = this.display;
        newWordsAddController.displayFrom = "Phrase";
        newWordsAddController.PlayInAnimation();
    }

    /// <summary>
    /// Sets the new word image.
    /// </summary>
    public void SetNewWordImage()
    {
        // There are four cases, driven by whether the current word is in newWords and by
        // mode.isNewWordLastWord. If the state matches the previous word, the sprite is swapped at
        // once. If it differs, the button spins one turn first, so a change from unmarked to
        // marked spins and then shows the marked sprite. This method does not update
        // isNewWordLastWord itself.
        if (mode.newWords.Contains(mode.currentWord))
        {
            mode.isNewWord = true;
            if (mode.isNewWordLastWord)
            {
                newPhraseButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            }
            else
            {
                // The sprite changes only when the spin completes, so the image flips at the end
                // of the turn.
                newPhraseButton.GetComponent<RectTransform>().DORotate(
                    new Vector3(0, 360, 0), Common.durationGameControlsInAnimation,
                    RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            newPhraseButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
                        });
            }
        }
        else
        {
            mode.isNewWord = false;
            if (!mode.isNewWordLastWord)
            {
                newPhraseButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            }
            else
            {
                newPhraseButton.GetComponent<RectTransform>().DORotate(
                    new Vector3(0, 360, 0), Common.durationGameControlsInAnimation,
                    RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        newPhraseButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
                    });
            }
        }
    }

    /// <summary>
    /// Sets the note image.
    /// </summary>
    public void SetNoteImage()
    {
        string currentPhrase = phraseText.GetComponent<Text>().text;
        // The key is PhraseNote plus modeIndex plus the phrase text, so mode 215 with phrase P
        // reads PhraseNote215P. A missing key returns an empty string, and "norecord" is also
        // treated as no note.
        string noteContent = PlayerPrefs.GetString("PhraseNote" + mode.modeIndex + currentPhrase);
        if (noteContent != string.Empty && noteContent != "norecord")
        {
            mode.isNoted = true;
            // The image logic mirrors SetNewWordImage but uses isNotedLastWord. It spins only when
            // the noted state differs from the previous phrase.
            if (mode.isNotedLastWord)
            {
                noteButton.GetComponent<Image>().sprite = Resources.Load("note", typeof(Sprite)) as Sprite;
            }
            else
            {
                noteButton.GetComponent<RectTransform>().DORotate(
                    new Vector3(0, 360, 0), Common.durationGameControlsInAnimation,
                    RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            noteButton.GetComponent<Image>().sprite = Resources.Load("note", typeof(Sprite)) as Sprite;
                        });
            }
        }
        else
        {
            mode.isNoted = false;
            if (!mode.isNotedLastWord)
            {
                noteButton.GetComponent<Image>().sprite = Resources.Load("note1", typeof(Sprite)) as Sprite;
            }
            else
            {
                noteButton.GetComponent<RectTransform>().DORotate(
                    new Vector3(0, 360, 0), Common.durationGameControlsInAnimation,
                    RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        noteButton.GetComponent<Image>().sprite = Resources.Load("note1", typeof(Sprite)) as Sprite;
                    });
            }
        }
    }

    /// <summary>
    /// Clicks the new word button.
    /// </summary>
    public void OnNewPhraseClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Phrase_NewWord");

        // has phrase
        string currentPhrase = this.phraseText.GetComponent<Text>().text;
        // Without a selected phrase the click only shows a fading tip; neither newWords nor the
        // flags change.
        if (currentPhrase == string.Empty)
        {
            this.ShowDictTipText("请在选择短语后加入生词本。");
            return;
        }

        // match play animation
        if (mode.isNewWord)
        {
            // The click toggles on mode.isNewWord, not on whether newWords contains the phrase, so
            // the flag must be in step with the list. SetNewWordImage and
            // PlayFloatingButtonsInAnimation keep it that way.
            mode.isNewWord = false;
            mode.newWords.Remove(currentPhrase);
            newPhraseButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            this.PlayDeselectedPhraseAnimation(currentPhrase);
        }
        else
        {
            mode.isNewWord = true;

            // handle duplicate new words
            if (!mode.newWords.Contains(currentPhrase))
            {
                // The Contains check keeps a phrase from entering newWords twice when the flag and
                // the list disagree.
                mode.newWords.Add(currentPhrase);
            }

            newPhraseButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            this.PlaySelectedPhraseAnimation(currentPhrase);
        }

        // The count text is refreshed after either branch, so it always reflects newWords.Count
        // after the toggle.
        this.SetNewPhraseCountText();
    }

    /// <summary>
    /// Plays the selected word animation.
    /// </summary>
    /// <param name="correctSelectedWord">The correct word.</param>
    private void PlaySelectedPhraseAnimation(string correctSelectedWord)
    {
        // new score text
        GameObject correctSelectedWordAnimate = Instantiate(newScoreText);
        // Each call clones newScoreText as a throwaway label parented to this scene. The lambdas
        // below capture the clone so that it is destroyed after its animation.
        correctSelectedWordAnimate.GetComponent<Text>().text = correctSelectedWord;
        correctSelectedWordAnimate.GetComponent<Text>().color = Common.colorPartWord;
        correctSelectedWordAnimate.SetActive(true);
        correctSelectedWordAnimate.transform.SetParent(gameObject.transform);

        float _scale = 4f;
        Vector2 _scaleVector = new Vector2(1f, 1f) * _scale;

        Vector2 startPosition = this.translationText.transform.position;
        correctSelectedWordAnimate.transform.position = startPosition;
        // The label is shown at four times its size and flies from the translation text to the
        // new-phrases button.
        correctSelectedWordAnimate.transform.localScale = _scaleVector;
        Common.SetFontSize(correctSelectedWordAnimate, 0.5f);

        Vector2 endPosition = newPhrasesAddButton.transform.position;

        float duration = 0.6f;

        // The timeline is a 0.6 s flight followed by a 1 s shrink to zero, and only then is the
        // clone destroyed, about 1.6 s after the click.
        correctSelectedWordAnimate.GetComponent<RectTransform>().DOMove(endPosition, duration).OnComplete(() =>
        {
            correctSelectedWordAnimate.GetComponent<RectTransform>().DOScale(0f, 1f).OnComplete(() =>
            {
                GameObject.Destroy(correctSelectedWordAnimate);
            });
        });
    }


    /// <summary>
    /// The reverse of PlaySelectedPhraseAnimation: the label flies from the new-phrases button back
    /// to the translation text and is destroyed on arrival without shrinking.
    /// </summary>
    private void PlayDeselectedPhraseAnimation(string correctSelectedWord)
    {
        // new score text
        GameObject correctSelectedWordAnimate = Instantiate(newScoreText);
        correctSelectedWordAnimate.GetComponent<Text>().text = correctSelectedWord;
        correctSelectedWordAnimate.GetComponent<Text>().color = Common.colorPartWord;
        correctSelectedWordAnimate.SetActive(true);
        correctSelectedWordAnimate.transform.SetParent(gameObject.transform);

        float _scale = 4f;
        Vector2 _scaleVector = new Vector2(1f, 1f) * _scale;

        Vector2 startPosition = newPhrasesAddButton.transform.position;
        correctSelectedWordAnimate.transform.position = startPosition;
        correctSelectedWordAnimate.transform.localScale = _scaleVector;
        Common.SetFontSize(correctSelectedWordAnimate, 0.5f);

        Vector2 endPosition = this.translationText.transform.position;

        float duration = 0.6f;

        correctSelectedWordAnimate.GetComponent<RectTransform>().DOMove(endPosition, duration).OnComplete(() =>
        {
            GameObject.Destroy(correctSelectedWordAnimate);
        });
    }

    /// <summary>
    /// Noting the phrase.
    /// </summary>
    public void OnNoteClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Phrase_Note");

        // The note is keyed by the visible phraseText. SetNoteImage uses the same text when it
        // looks up whether a note exists.
        string option = this.phraseText.GetComponent<Text>().text;

        // note valid
        if (option == string.Empty)
        {
            this.ShowDictTipText("请在选择短语之后添加笔记。");
            return;
        }

        string option1 = mode.GetTranslation(option);
        var noteController = gameManager.notePanel.GetComponent<Note>();
        noteController.gameManager = gameManager;
        noteController.noteType = "Phrase";
        noteController.isFromSearch = false;
        noteController.mode = mode;
        noteController.option = option;
        // The note panel receives the mode and its full word list along with the selected phrase,
        // and returns to this scene through displayFrom.
        noteController.words = mode.words;
        noteController.displayFrom = display;
        noteController.PlayInAnimation();
    }

    /// <summary>
    /// Sets new phrase count text.
    /// </summary>
    public void SetNewPhraseCountText()
    {
        newPhrasesCountText.SetActive(true);
        // The count is taken from mode.newWords each time, so this method can be called after any
        // change to the list.
        newPhrasesCountText.GetComponent<Text>().text = mode.newWords.Count.ToString();
        Common.SetFontSize(newPhrasesCountText, 0.8f);
    }

    /// <summary>
    /// Clicks the share button.
    /// </summary>
    public void OnShareClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        this.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Phrase_Share");

        var shareController = gameManager.shareSelectPanel.GetComponent<ShareSelect>();
        shareController.gameManager = gameManager;
        shareController.displayFrom = display;
        shareController.PlayInAnimation();
    }

    /// <summary>
    /// Callback when share leave share panel.
    /// </summary>
    public void CallbackOnShare()
    {
        // handle date
        DateTime lastShareDate = Common.ParseDateTime("LastShareDate");
        // The bonus is granted at most once per calendar day. If the last share was earlier today,
        // or the stored date is in the future, nothing happens. A share yesterday passes this
        // check.
        if (DateTime.Now.Date <= lastShareDate.Date)
        {
            return;
        }

        // The date is stored with DateTime.Now.ToString(), so Common.ParseDateTime must read that
        // same culture-dependent format back.
        PlayerPrefs.SetString("LastShareDate", DateTime.Now.ToString());

        var shareController = gameManager.shareSelectPanel.GetComponent<ShareSelect>();

        // handle play animation
        Vector2 positionFrom = shareController.shareType == "qq"
            ? shareController.qqButton.transform.position : shareController.wechatButton.transform.position;
        // The bonus text starts from whichever share button matches shareType: "qq" picks
        // qqButton, and any other value picks wechatButton.
        this.PlayBonusAnimation(positionFrom, Common.shareBonus);

        // handle description
        string shareType = gameManager.shareSelectPanel.GetComponent<ShareSelect>().shareType;
        // The description names the chosen share target and the bonus amount, using the same
        // shareType test as the start position.
        string result = string.Format("成功分享到{0}，赠送{1}分", shareType == "qq" ? "QQ" : "微信", Common.shareBonus);
        descriptionText.GetComponent<Text>().text = result;

        // The click stat key ends with the raw shareType string.
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Phrase_ShareCallback_" + shareType);
    }

    /// <summary>
    /// Plays the bonus animation.
    /// </summary>
    /// <param name="positionFrom">The position from.</param>
    /// <param name="bonus">The bonus.</param>
    private void PlayBonusAnimation(Vector2 positionFrom, int bonus)
    {
        // The text is reset to full scale at the start point, so each run starts fresh even if an
        // earlier run left it shrunk to zero.
        animateBonusText.GetComponent<Text>().text = "+" + bonus;
        Common.SetFontSize(animateBonusText, 0.6f);
        animateBonusText.transform.localScale = new Vector2(1f, 1f);
        animateBonusText.transform.position = positionFrom;

        // Scale and move run in parallel for 1.5 s. When the move finishes, the text shrinks to
        // zero over 1 s.
        animateBonusText.GetComponent<RectTransform>().DOScale(0.5f, 1.5f).SetEase(Ease.InOutSine);
        animateBonusText.GetComponent<RectTransform>().DOMove(originPositionOfAnimateBonusText, 1.5f).SetEase(Ease.InOutSine).OnComplete(() =>
        {
            animateBonusText.GetComponent<RectTransform>().DOScale(0f, 1f).OnComplete(() =>
            {
                // The score is credited only at the very end, about 2.5 s after the call, so
                // gameManager.UpdateScore never runs if the tween is killed first.
                gameManager.UpdateScore(bonus, true);
            });
        });
    }

    /// <summary>
    /// Clicks the free level button.
    /// </summary>
    public void OnFreeClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        this.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Phrase_Free");
        // The more menu is collapsed before the free panel animates in.
        HideMoreControls();

        // free panel
        var freeController = gameManager.freePanel.GetComponent<Free>();
        freeController.gameManager = gameManager;
        freeController.displayFrom = display;
        freeController.PlayInAnimation();
    }

    /// <summary>
    /// Clicks the youdao button.
    /// </summary>
    public void OnDictYoudaoClick()
    {
        // Each dictionary button passes its own key to ProcessDictClick, which builds the query
        // URL from it through Common.GetDictURL.
        this.ProcessDictClick("youdao");
    }

    /// <summary>
    /// Clicks the jinshan button.
    /// </summary>
    public void OnDictJinshanClick()
    {
        this.ProcessDictClick("jinshan");
    }

    /// <summary>
    /// Clicks the haici button.
    /// </summary>
    public void OnDictHaiciClick()
    {
        this.ProcessDictClick("haici");
    }

    /// <summary>
    /// Clicks the bing button.
    /// </summary>
    public void OnDictBingClick()
    {
        this.ProcessDictClick("bing");
    }

    /// <summary>
    /// Clicks the cambridge button.
    /// </summary>
    public void OnDictCambridgeClick()
    {
        this.ProcessDictClick("cambridge");
    }

    /// <summary>
    /// Clicks the oxford button.
    /// </summary>
    public void OnDictOxfordClick()
    {
        this.ProcessDictClick("oxford");
    }

    /// <summary>
    /// Show tip text inviewer
    /// </summary>
    /// <param name="message">The specified message.</param>
    private void ShowDictTipText(string message)
    {
        // The tip is made visible at full alpha, fades to zero over 3 s, is then deactivated, and
        // the mode restarts its part-word blink with no delay.
        dictTipText.SetActive(true);
        Common.ResetTextAlpha(dictTipText.GetComponent<Text>(), 1f);

        dictTipText.GetComponent<Text>().text = message;
        Common.SetFontSize(dictTipText, 0.5f);

        dictTipText.GetComponent<Text>().DOFade(0f, 3f)
            .OnComplete(() =>
            {
                dictTipText.SetActive(false);
                mode.InvokeBlinkPartWordImage(0f);
            });
    }


    /// <summary>
    /// Show tip text inviewer
    /// </summary>
    private void ShowDictTipText()
    {
        // This variant fades over 2 s and shows a fixed prompt. Unlike the message overload, it
        // leaves the text active at zero alpha.
        dictTipText.SetActive(true);
        Common.ResetTextAlpha(dictTipText.GetComponent<Text>(), 1f);

        dictTipText.GetComponent<Text>().text = "请选择短语";
        Common.SetFontSize(dictTipText, 0.5f);

        dictTipText.GetComponent<Text>().DOFade(0f, 2f)
            .OnComplete(() =>
            {
                mode.InvokeBlinkPartWordImage(0f);
            });
    }

    /// <summary>
    /// Processes the click event of dict.
    /// </summary>
    /// <param name="dict">The dict.</param>
    private void ProcessDictClick(string dict)
    {
        // The lookup uses mode.lastPhrase, not phraseText. A null or empty value shows the prompt
        // and sends no stat.
        if (!IsClickValid())
        {
            return;
        }

        // validate last phrase
        string text = mode.lastPhrase;

        if (text == null || text == string.Empty)
        {
            this.ShowDictTipText();
            return;
        }

        this.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Phrase_" + dict);

        string queryURL = Common.GetDictURL(dict, text);

        // The menu is collapsed before the web view opens.
        HideDictControls();

        Common.OpenWebView(queryURL);
    }

    /// <summary>
    /// Clicks the dictionary button.
    /// </summary>
    public void OnDictClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        this.PlaySoundAudio("button_click");

        // The dictionary button toggles the menu; dictsOut decides which way.
        if (!dictsOut)
        {
            ShowDictControls();
        }
        else
        {
            HideDictControls();
        }
    }

    /// <summary>
    /// Shows the dictionaries popup menu.
    /// </summary>
    public void ShowDictControls()
    {
        if (dictsOut)
        {
            return;
        }

        // The flag is set before any tween starts, so a second call during the fan-out returns at
        // once.
        dictsOut = true;

        // diff time for diff position
        float timeOfMaxLength = 0.1f;

        // The last entry is the only one that the hide coroutine fades rather than deactivates, so
        // its alpha must be restored here before it reappears.
        Common.ResetAlpha(dictControls[dictControls.Length - 1], 1f);

        // hide new word button and note button
        noteButton.GetComponent<Image>().DOFade(0.0f, 0.5f);
        // The note and new-phrase buttons fade to invisible while the menu is open.
        // HideDictControls restores them to Common.transparentAlpha.
        newPhraseButton.GetComponent<Image>().DOFade(0.0f, 0.5f);

        for (int i = 1; i < dictControls.Length; i++)
        {
            GameObject dict = dictControls[i];
            dict.SetActive(true);
            // Every entry from index 1 starts stacked on the toggle's saved position and then
            // slides to its own saved position.
            dict.transform.position = dictPositions[0];

            float timeRate = 0.0f;
            Vector2 endPosition = dictPositions[i];
            if (i == 1)
            {
                timeRate = 1;
            }
            else
            {
                // Duration scales with distance, measured in units of the first gap. For example,
                // with x values of 100 for slot 0, 200 for slot 1 and 400 for slot 3, slot 3 gets
                // a rate of 3 and travels for 0.3 s, while slot 1 always takes 0.1 s.
                timeRate = (endPosition.x - dictPositions[0].x) / (dictPositions[1].x - dictPositions[0].x);
            }

            // slide dictControl
            dict.GetComponent<RectTransform>().DOMove(endPosition, timeOfMaxLength * timeRate)
                .OnComplete(() =>
            {
                Common.ResetAlpha(dictControls[dictControls.Length - 1], 1f);
            });
        }
    }

    /// <summary>
    /// Hides the dictionaries popup menu.
    /// </summary>
    public void HideDictControls()
    {
        if (!dictsOut)
        {
            return;
        }

        dictsOut = false;

        // new word and note button appear
        noteButton.GetComponent<Image>().DOFade(Common.transparentAlpha, 0.5f);
        newPhraseButton.GetComponent<Image>().DOFade(Common.transparentAlpha, 0.5f);

        // Clearing the flag and starting the staggered coroutine happen together. A Show call made
        // before the coroutine ends re-activates the buttons while later steps may still
        // deactivate them.
        StartCoroutine(HideDictControlsInTime());
    }

    /// <summary>
    /// 隐藏按快慢排序的词典control
    /// </summary>
    /// <returns></returns>
    private IEnumerator HideDictControlsInTime()
    {
        // diff time for diff position
        float durationUnit = 0.07f;
        // The loop runs from the last index down to 1, waiting 0.07 s between steps. With six
        // entries that is five steps, about 0.35 s in total.
        float maxDuration = 0.7f;

        // final position of dictControl
        Vector2 endPosition = dictPositions[0];

        for (int i = dictControls.Length - 1; i >= 1; i--)
        {
            GameObject dict = dictControls[i];

            Vector2 startPosition = dictPositions[i];
            if (i == dictControls.Length - 1)
            {
                // Only the last entry slides back to slot 0 over 0.7 s and then fades out over 0.4
                // s. It stays active at zero alpha, which is why ShowDictControls resets its
                // alpha.
                dict.GetComponent<RectTransform>().DOMove(dictPositions[0], maxDuration).OnComplete(() =>
                {
                    dictControls[dictControls.Length - 1].GetComponent<Image>().DOFade(0f, 0.4f);
                });
            }
            else
            {
                // Every other entry is deactivated instantly where it stands, one per step.
                dict.SetActive(false);
            }

            yield return new WaitForSeconds(durationUnit);
        }
    }

    /// <summary>
    /// Clicks the more button.
    /// </summary>
    public void OnMoreButtonClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        this.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Phrase_More");
        // An achievement submission goes out on every more-button click, whether the menu is
        // opening or closing.
        gameManager.GetComponent<Network>().SubmitAchievementToServer();

        if (!moreOut)
        {
            ShowMoreControls();
        }
        else
        {
            HideMoreControls();
        }
    }

    /// <summary>
    /// Shows the more controls.
    /// </summary>
    public void ShowMoreControls()
    {
        if (moreOut)
        {
            return;
        }

        // The flag is set before the tweens, so repeated calls during the fan-out are ignored.
        moreOut = true;

        // diff time for diff position
        float timeOfMaxLength = 0.1f;
        // The description and translation texts dim to 0.2 alpha while the menu covers them;
        // HideMoreControls restores them to 1.
        Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 0.2f);
        Common.ResetTextAlpha(translationText.GetComponent<Text>(), 0.2f);
        Common.ResetAlpha(moreControls[moreControls.Length - 1], 1f);

        for (int i = 1; i < moreControls.Length; i++)
        {
            GameObject more = moreControls[i];
            more.SetActive(true);
            more.transform.position = morePositions[0];

            // final position of dictControl
            Vector2 endPosition = morePositions[i];

            float timeRate = 0.0f;
            if (i == 1)
            {
                timeRate = 1;
            }
            else
            {
                // Same distance-scaled timing as the dictionary menu, measured from the first gap
                // in morePositions.
                timeRate = (endPosition.x - morePositions[0].x) / (morePositions[1].x - morePositions[0].x);
            }

            // slide dictControl
            more.GetComponent<RectTransform>().DOMove(endPosition, timeOfMaxLength * timeRate)
                .OnComplete(() =>
                {
                    Common.ResetAlpha(moreControls[moreControls.Length - 1], 1f);
                });
        }
    }

    /// <summary>
    /// Hides the more controls.
    /// </summary>
    public void HideMoreControls()
    {
        if (!moreOut)
        {
            return;
        }

        // The dimmed texts are restored right away, before the staggered collapse finishes.
        moreOut = false;
        Common.ResetTextAlpha(translationText.GetComponent<Text>(), 1f);
        Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 1f);
        StartCoroutine(HideMoreControlsInTime());
    }

    /// <summary>
    /// 隐藏按快慢排序的更多control
    /// </summary>
    /// <returns></returns>
    private IEnumerator HideMoreControlsInTime()
    {
        // diff time for diff position
        float durationUnit = 0.07f;
        // The timing mirrors HideDictControlsInTime, with 0.07 s steps, but the last entry slides
        // back faster, in 0.4 s instead of 0.7 s.
        float maxDuration = 0.4f;

        // final position of dictControl
        Vector2 endPosition = morePositions[0];

        for (int i = moreControls.Length - 1; i >= 1; i--)
        {
            GameObject more = moreControls[i];

            Vector2 startPosition = morePositions[i];
            if (i == moreControls.Length - 1)
            {
                // The last entry returns to slot 0 and fades over 0.4 s, staying active at zero
                // alpha. ShowMoreControls resets that alpha on the next open.
                more.GetComponent<RectTransform>().DOMove(morePositions[0], maxDuration).OnComplete(() =>
                {
                    moreControls[moreControls.Length - 1].GetComponent<Image>().DOFade(0f, 0.4f);
                });
            }
            else
            {
                // The remaining entries are deactivated instantly, one per 0.07 s step.
                more.SetActive(false);
            }

            yield return new WaitForSeconds(durationUnit);
        }
    }
    /// <summary>
    /// Clicks the ranking button.
    /// </summary>
    public void OnRankingClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        this.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Phrase_Ranking");

        // The menu is collapsed before the ranking panel opens, so the panel does not appear over
        // fanned-out buttons.
        HideMoreControls();

        string userID = PlayerPrefs.GetString("UserId");

        // ranking panel
        var rankingController = gameManager.rankingPanel.GetComponent<Ranking>();
        rankingController.gameManager = gameManager;
        rankingController.displayFrom = display;
        rankingController.PlayInAnimation();
    }

    /// <summary>
    /// Clicks the reading button.
    /// </summary>
    public void OnReadingClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        this.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Phrase_Reading");
        // scene is switched to Reading before the reading selector opens. OnReturnClick forces it
        // back to Phrase only when leaving this scene.
        gameManager.scene = "Reading";

        HideMoreControls();

        // reading panel
        var readingSelectController = gameManager.readingSelectPanel.GetComponent<ReadingSelect>();
        readingSelectController.gameManager = gameManager;
        readingSelectController.displayFrom = display;
        readingSelectController.PlayInAnimation();
    }

    public void OnCompetitionClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        this.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Phrase_Competition");

        // As with ranking and reading, the more menu collapses before the competition panel
        // animates in.
        HideMoreControls();

        // competition panel
        var competitionSelectController = gameManager.competitionSelectPanel.GetComponent<CompetitionSelect>();
        competitionSelectController.gameManager = gameManager;
        competitionSelectController.displayFrom = display;
        competitionSelectController.PlayInAnimation();
    }

    /// <summary>
    /// Clicks the settings button.
    /// </summary>
    public void OnSettingsClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");
        // The more menu collapses before the click stat is sent and the settings panel animates
        // in.
        HideMoreControls();

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Phrase_Settings");

        // settings panel
        var settingsController = gameManager.settingsPanel.GetComponent<Settings>();
        settingsController.gameManager = gameManager;
        settingsController.displayFrom = display;
        settingsController.PlayInAnimation();
    }

    /// <summary>
    /// Clicks the me button.
    /// </summary>
    public void OnMeClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        this.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Phrase_Me");
        // The me panel opens without collapsing either menu, so dictsOut and moreOut keep their
        // values.
        var meController = gameManager.mePanel.GetComponent<Me>();
        meController.gameManager = gameManager;
        meController.displayFrom = display;
        meController.PlayInAnimation();
    }
}
