/*
 * Runs the listening-practice screen of a word-learning game. It sizes and animates Unity UI
 * controls with DOTween and sends button clicks either to the current mode object or to other
 * panels held by gameManager. It also handles leaving the screen. Callers must assign gameManager
 * and mode, call InitDictPositions and InitMorePositions before either fan menu opens, and call
 * Show before OnReturnClick so the score and time baselines exist. Word handlers read the selected
 * word back from the word button's label, so an empty label means no word is chosen, while the
 * flags dictsOut, moreOut and isDiskAnimating gate the fan menus, the back button and click
 * sounds.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class Listening : MonoBehaviour {

    /// <summary>
    /// Shared hub: its panels, scene string, Network component and score are read or changed by
    /// most handlers here, so it must be set before any of them run.
    /// </summary>
    public GameManager gameManager { get; set; }

    /// <summary>
    /// Current listening mode. It supplies words, newWords, level and grade data, plus the
    /// isNewWord and isNoted flags this class flips; OnTipClick also casts it to IEventHandler.
    /// </summary>
    public Mode mode { get; set; }

    /// <summary>
    /// True while the dictionary buttons are fanned out. ShowDictControls and HideDictControls
    /// return early when it already has the wanted value, and OnReturnClick closes the fan before
    /// leaving the screen.
    /// </summary>
    public bool dictsOut = false;

    /// <summary>
    /// Same role as dictsOut for the more menu, checked by ShowMoreControls, HideMoreControls and
    /// OnReturnClick.
    /// </summary>
    public bool moreOut = false;

    /// <summary>
    /// Spot the share bonus text flies back to. It is stored by
    /// InitOriginPositionOfAnimateBonusText and stays at (0,0) until that runs.
    /// </summary>
    public Vector2 originPositionOfAnimateBonusText;
    /// <summary>
    /// True for the whole fade-and-spin of the disk. While it is set, PlaySoundAudio stays silent
    /// and OnTipClick is ignored.
    /// </summary>
    public bool isDiskAnimating = false;

    /// <summary>
    /// Name handed to every panel this class opens as its displayFrom.
    /// </summary>
    public string display = "Listening";
    /// <summary>
    /// Name of the screen that opened this one; OnReturnClick writes it back into
    /// gameManager.display.
    /// </summary>
    public string displayFrom;
    public bool isShowing = false;

    /// <summary>
    /// When true, OnReturnClick goes to the new-words level chooser instead of the ordinary level
    /// chooser, and sends no statistics.
    /// </summary>
    public bool isNewWords = false;

    /// <summary>
    /// Score at Show time and at return. OnReturnClick submits an achievement only when the two
    /// differ, and startTime feeds the play-time statistic.
    /// </summary>
    public int scoreIn;
    public int scoreOut;
    public DateTime startTime;

    /// <summary>
    /// World positions of dictControls and moreControls in array order, captured once. Index 0 is
    /// the toggle button the others fan out from and fold back into.
    /// </summary>
    List<Vector2> dictPositions = new List<Vector2>();
    List<Vector2> morePositions = new List<Vector2>();

    public GameObject translationPanel;
    public GameObject translationText;
    public GameObject levelText;
    public GameObject returnButton;
    public GameObject meButton;
    public GameObject coinImage;
    public GameObject scoreText;
    public GameObject diskImage;
    public GameObject playAudioButton;
    public GameObject remainText;
    public GameObject descriptionText;
    public GameObject tipButton;
    public GameObject newWordsAddButton;
    public GameObject shareButton;
    public GameObject wordButton;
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
    public GameObject newWordButton;
    public GameObject noteButton;
    public GameObject moreButton;
    public GameObject rankingButton;
    public GameObject readingButton;
    public GameObject competitionButton;
    public GameObject storeButton;
    public GameObject settingsButton;
    public GameObject translationScrollView;
    public GameObject rootWordPanel;
    public GameObject optionButton;
    public GameObject newScoreText;
    public GameObject animateBonusText;
    public GameObject newWordsCountText;
    public GameObject bottomPanel;
    public GameObject wordSpellButton;
    public GameObject phonogramSpellButton;

    // Use this for initialization
    void Start () {
        // Sizes come from Screen.width only, so they are set once, when the object first becomes
        // active.
        InitControlsSize();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Each get builds a fresh array; HideUIControls uses it to switch the main screen controls off
    /// together.
    /// </summary>
    public GameObject[] uIControls
    {
        get {
            return new GameObject[] { levelText, returnButton, 
                meButton, coinImage, diskImage, playAudioButton, scoreText,
                remainText, descriptionText, translationText, tipButton,
                storeButton, shareButton, newWordsAddButton,
                wordButton, dictTipText, newWordButton, noteButton,
                newWordsCountText, wordSpellButton, phonogramSpellButton 
            }; 
        }
    }

    /// <summary>
    /// Order matters here. Index 0 is the toggle button, the last entry is the one that slides back
    /// and fades when the fan closes, and dictPositions is indexed in step with this array.
    /// </summary>
    public GameObject[] dictControls
    {
        get { return new GameObject[] { dictButton, dictYoudaoButton, dictJinshanButton, 
            dictBingButton, dictOxfordButton, dictCambridgeButton };
        }
    }

    /// <summary>
    /// Same layout as dictControls: moreButton is the toggle at index 0 and settingsButton is the
    /// last entry, which slides back on close.
    /// </summary>
    public GameObject[] moreControls
    {
        get { return new GameObject[] { moreButton, rankingButton, competitionButton,
            readingButton, storeButton, settingsButton }; }
    }

    /// <summary>
    /// Indices 0 to 2 receive the three labels set in PlayOperationButtonsInAnimation, so this
    /// order must match them.
    /// </summary>
    public GameObject[] operationButtons
    {
        get { return new GameObject[] { tipButton, newWordsAddButton, shareButton }; }
    }

    /// <summary>
    /// Deactivates every control listed in uIControls, dictControls and moreControls. dictsOut,
    /// moreOut and isShowing keep their values.
    /// </summary>
    public void HideUIControls()
    {
        for (int i = 0; i < uIControls.Length; i++)
        {
            uIControls[i].SetActive(false);
        }

        for (int i = 0; i < dictControls.Length; i++)
        {
            dictControls[i].SetActive(false);
        }

        for (int i = 0; i < moreControls.Length; i++)
        {
            moreControls[i].SetActive(false);
        }
    }

    /// <summary>
    /// The count guard means positions are recorded only on the first call. It should run while the
    /// buttons sit at their final layout, because ShowDictControls and HideDictControlsInTime index
    /// this list and would throw on an empty one.
    /// </summary>
    public void InitDictPositions()
    {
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
    /// Must run before CallbackOnShare so PlayBonusAnimation has a real destination.
    /// </summary>
    public void InitOriginPositionOfAnimateBonusText()
    {
        originPositionOfAnimateBonusText = animateBonusText.transform.position;
    }

    /// <summary>
    /// Same one-time capture as InitDictPositions, for the more menu; ShowMoreControls and
    /// HideMoreControlsInTime need it filled.
    /// </summary>
    public void InitMorePositions()
    {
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
    /// Each header control is lifted by a full Screen.height and slides back to the y it had when
    /// this was called. For example, p.y 1800 on a 1920-pixel-tall screen starts at 3720 and tweens
    /// down to 1800.
    /// </summary>
    public void PlayHeadersInAnimation()
    {
        SetTexts();
        // Hands the manager reference to the score label's component before the header appears.
        scoreText.GetComponent<ScoreText>().gameManager = gameManager;
        GameObject[] controls = new GameObject[] {
            returnButton, meButton, levelText, coinImage, scoreText
        };
        for (int i = 0; i < controls.Length; i++)
        {
            controls[i].SetActive(true);
            Vector2 p = controls[i].transform.position;
            controls[i].transform.position = new Vector2(p.x, Screen.height + p.y);
            controls[i].GetComponent<RectTransform>().DOMoveY(p.y, Common.durationGameControlsInAnimation);
        }
    }

    public void PlayBottomsInAnimation()
    {
        //Bottom blocks in animation
        float bottomPanelWidth = bottomPanel.GetComponent<RectTransform>().rect.width;
        // The bottom panel is split into seven equal units. With a 700-wide panel the unit is 100:
        // the phonogram button spans 100 to 300 and the word button 400 to 600, both 100 tall and
        // inset 10 from the top, leaving one-unit gaps at both edges and between them.
        float width = bottomPanelWidth / 7.0f;
        float width2 = width * 2;
        float height = width / 1.0f;
        RectTransform rect = phonogramSpellButton.GetComponent<RectTransform>();
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width2);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, width, width2);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, width / 10, height);

        rect = wordSpellButton.GetComponent<RectTransform>();
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width2);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, width * 4, width2);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, width / 10, height);

        wordSpellButton.SetActive(true);
        wordSpellButton.GetComponentInChildren<Text>().text = "单词拼写";
        // Labels start fully transparent and fade up to 0.6 alpha over half a second.
        Common.ResetTextAlpha(wordSpellButton.GetComponentInChildren<Text>(), 0f);
        wordSpellButton.GetComponentInChildren<Text>().DOFade(0.6f, 0.5f);
        Common.SetFontSizeByPixel(wordSpellButton, 58);

        phonogramSpellButton.SetActive(true);
        phonogramSpellButton.GetComponentInChildren<Text>().text = "音标拼写";
        Common.ResetTextAlpha(phonogramSpellButton.GetComponentInChildren<Text>(), 0f);
        phonogramSpellButton.GetComponentInChildren<Text>().DOFade(0.6f, 0.5f);
        Common.SetFontSizeByPixel(phonogramSpellButton, 58);
    }

    public void InitControlsSize()
    {
        // The base unit is Screen.width / 10.5. A 1080-wide screen gives about 102.9, so operation
        // buttons become about 154 by 103 and the play and disk controls use 1.6 units, about 165.
        float size = Screen.width / 10.5f;

        
        for (int i = 0; i < moreControls.Length; i++)
        {
            Common.SetControlSize(moreControls[i], size);
        }

        for (int i = 0; i < dictControls.Length; i++)
        {
            Common.SetControlSize(dictControls[i], size);
        }

        Common.SetControlSize(newWordButton, size);
        Common.SetControlSize(noteButton, size);
        Common.SetControlSize(meButton, size);

        for (int i = 0; i < operationButtons.Length; i++)
        {
            RectTransform r = operationButtons[i].GetComponent<RectTransform>();
            r.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size * 1.5f);
            r.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
        }

        // The return button uses its own divisor from Common rather than the shared unit.
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
        Common.SetControlSize(playAudioButton, size * 1.6f);
        Common.SetControlSize(diskImage, size * 1.6f);
    }

    public void SetTexts()
    {
        // Level titles longer than 10 characters get the smaller 0.65 font scale; shorter ones get
        // 0.8.
        string levelTextString = GetLevelTextString();
        levelText.GetComponent<Text>().text = levelTextString;
        float fontSizeScale = levelTextString.Length > 10 ? 0.65f : 0.8f;
        Common.SetFontSize(levelText, fontSizeScale);
        SetScoreText();

        // Clearing the label also clears the current selection, since the word handlers read the
        // word back from this label.
        wordButton.GetComponentInChildren<Text>().text = string.Empty;        
        Common.SetFontSize(wordButton, 0.5f);

        translationText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSizeByPixel(translationText, 53);
    }

    public void SetScoreText()
    {
        // The displayed score comes straight from the "Score" PlayerPrefs entry.
        int score = PlayerPrefs.GetInt("Score");
        scoreText.GetComponent<Text>().text = score.ToString();
        Common.SetFontSize(scoreText, 0.7f);
    }

    /// <summary>
    /// Picks the title by gameManager.scene. Four new-words scenes get fixed or mode-named titles,
    /// and SymbolNewWords only when symbolType is "Words". Any other scene falls to the last
    /// branch, which joins the mode name and scene name with spaces removed, then appends "-" and
    /// the current level.
    /// </summary>
    string GetLevelTextString()
    {
        string levelTextString = string.Empty;
        if (gameManager.scene == "ReadingNewWords")
        {
            levelTextString = "阅读理解生词-" + Common.GetModeName(gameManager.modeReadingIndex).Replace(" ", string.Empty);
        }
        else if (gameManager.scene == "SymbolNewWords" && gameManager.symbolType == "Words")
        {
            levelTextString = "音标生词-" + Common.GetModeName(gameManager.modeSymbolIndex).Replace(" ", string.Empty);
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
            string modeNameString = Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty) + Common.GetSceneName().Replace(" ", string.Empty);
            // With grade data the title gains a second line after "\r\n". Mode index 115 removes a
            // substring from the name and uses the textbook plus a part name for the term. Mode
            // 101 prefixes the textbook and passes term - 1, so term 1 asks for part 0. Other
            // indices add the grade and term names.
            if (mode.hasGrade)
            {
                if (mode.modeIndex == 115)
                {
                    modeNameString = Common.GetTextBookName(mode.textbook) + modeNameString.Replace("新概念", string.Empty) + "\r\n" + Common.GetNCEGradePartName(mode.term);
                }
                else if (mode.modeIndex == 101)
                {
                    modeNameString = Common.GetTextBookName(mode.textbook) + modeNameString + "\r\n" + Common.GetHighGradePartName(mode.textbook, mode.term - 1);
                }
                else
                {
                    modeNameString = modeNameString + "\r\n" + Common.GetGradeName(mode.grade) + Common.GetTermName(mode.term);
                }
            }
            levelTextString = modeNameString + "-" + mode.currentLevel;
        }
        return levelTextString;
    }

    /// <summary>
    /// Kept so a later call can kill the endless spin before starting a new one; without it,
    /// repeated calls would stack rotations on the coin.
    /// </summary>
    private Tweener coinTweener;

    public void PlayCoinAnimation()
    {
        coinImage.SetActive(true);
        Common.SetControlSize(coinImage, Screen.width / 18.0f);
        // SetLoops(-1) spins the coin forever around Y, until the next call kills it.
        if (coinTweener != null) {
            coinTweener.Kill();
        }
        coinTweener = coinImage.GetComponent<RectTransform>()
            .DORotate(new Vector3(0f, 360f, 0f), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd)
            .SetEase(Ease.Linear)
            .SetLoops(-1);
    }

    /// <summary>
    /// Fades the disk from 0 to 0.6 alpha over durationIn, then spins it rotateCount full turns.
    /// The play button stays hidden until RotateDiskImage's completion brings it back.
    /// </summary>
    public void PlayDiskInAnimation(float durationIn, int rotateCount)
    {
        isDiskAnimating = true;
        playAudioButton.SetActive(false);
        diskImage.SetActive(true);
        Common.ResetAlpha(diskImage, 0f);
        diskImage.GetComponent<Image>().DOFade(0.6f, durationIn).OnComplete(() =>
        {
            RotateDiskImage(rotateCount);
        });
    }

    /// <summary>
    /// Each loop is one 360-degree turn about Z lasting Common.durationGameControlsInAnimation, so
    /// rotateCount 2 lasts two of those units. On completion it clears isDiskAnimating, swaps the
    /// disk back for the play button and tells mode the spin is done.
    /// </summary>
    public void RotateDiskImage(int rotateCount)
    {
        RectTransform rect = diskImage.GetComponent<RectTransform>();
        rect.DORotate(new Vector3(0f, 0f, 360f), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd)
            .SetEase(Ease.Linear)
            .SetLoops(rotateCount)
            .OnComplete(() =>
            {
                isDiskAnimating = false;
                diskImage.SetActive(false);
                playAudioButton.SetActive(true);
                mode.OnDiskRotationCompete();
            });
    }

    /// <summary>
    /// Plays the selected word and opens the word-detail panel, handing it this mode's word lists
    /// and this screen's name so it can return here.
    /// </summary>
    public void OnWordButtonClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_Word");
        var word = wordButton.GetComponentInChildren<Text>().text;

        PlayWordAudio(word);

        var wordDetail = gameManager.wordDetailPanel.GetComponent<WordDetail>();
        wordDetail.gameManager = gameManager;
        wordDetail.words = mode.words;
        wordDetail.newWords = mode.newWords;
        wordDetail.isFromSearch = false;
        wordDetail.displayFrom = display;
        wordDetail.word = word;
        wordDetail.PlayInAnimation();
    }

    /// <summary>
    /// Requires a selected word; with an empty label a tip fades in and out and the spell panel
    /// stays closed.
    /// </summary>
    public void OnWordSpellClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        var word = wordButton.GetComponentInChildren<Text>().text;

        if (word == string.Empty)
        {
            ShowDictTipText("请选择单词");
            return;
        }
        Spell spell = gameManager.spellPanel.GetComponent<Spell>();
        spell.gameManager = gameManager;
        spell.isWord = true;
        spell.word = word;
        spell.phonogram = mode.GetPhonogram(word);
        spell.PlayInAnimation();
    }

    /// <summary>
    /// Follows the same path as OnWordSpellClick, but sets isWord to false on the spell panel.
    /// </summary>
    public void OnPhonogramSpellClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        var word = wordButton.GetComponentInChildren<Text>().text;

        if (word == string.Empty)
        {
            ShowDictTipText("请选择音标");
            return;
        }
        string phonogram = mode.GetPhonogram(word);
        phonogram = Common.GetFinalPhonogram(phonogram, PlayerPrefs.GetInt("EN"));
        Spell spell = gameManager.spellPanel.GetComponent<Spell>();
        spell.gameManager = gameManager;
        spell.isWord = false;
        spell.word = word;
        spell.phonogram = mode.GetPhonogram(word);
        spell.PlayInAnimation();
    }

    /// <summary>
    /// Lets mode react first, then runs the disk effect (0.5 s fade and two turns) while mode plays
    /// the option word audio, passing 1f.
    /// </summary>
    public void OnPlayAudioClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        mode.OnPlayAudioClick();

        PlayDiskInAnimation(0.5f, 2);
        mode.PlayOptionWordAudio(1f);
    }

    /// <summary>
    /// Labels are set first. Each button is then placed just past the right screen edge, at x =
    /// Screen.width plus half its width, and slides left to where it was.
    /// </summary>
    public void PlayOperationButtonsInAnimation()
    {
        operationButtons[0].GetComponentInChildren<Text>().text = "提 示";
        operationButtons[1].GetComponentInChildren<Text>().text = "生 词";
        operationButtons[2].GetComponentInChildren<Text>().text = "分 享";

        for (int index = 0; index < operationButtons.Length; index++)
        {
            GameObject button = operationButtons[index];
            button.SetActive(true);
            Common.SetFontSize(button, 0.5f);
            Vector2 endPosition = button.transform.position;
            float width = button.GetComponent<RectTransform>().rect.width;
            button.transform.position = new Vector2(Screen.width + width / 2, endPosition.y);
            button.GetComponent<RectTransform>().DOMoveX(endPosition.x, Common.durationGameControlsInAnimation);
        }        
    }

    /// <summary>
    /// Starts half its width past the left edge so it enters fully from off-screen, then slides
    /// right to its laid-out x at full alpha.
    /// </summary>
    public void PlayDictionaryButtonInAnimation()
    {
        dictButton.SetActive(true);
        Common.ResetAlpha(dictButton, 1f);        
        Vector2 endPosition = dictButton.transform.position;
        float width = dictButton.GetComponent<RectTransform>().rect.width;
        dictButton.transform.position = new Vector2(-width / 2, endPosition.y);
        dictButton.GetComponent<RectTransform>().DOMoveX(endPosition.x, Common.durationGameControlsInAnimation);
    }

    public void PlayMoreButtonInAnimation()
    {
        moreButton.SetActive(true);
        Common.ResetAlpha(moreButton, 1f);
        Vector2 endPosition = moreButton.transform.position;
        float width = moreButton.GetComponent<RectTransform>().rect.width;
        moreButton.transform.position = new Vector2(-width / 2, endPosition.y);
        moreButton.GetComponent<RectTransform>().DOMoveX(endPosition.x, Common.durationGameControlsInAnimation);
    }

    /// <summary>
    /// Unlike OnReturnClick, this only deactivates the panel; nothing is saved or submitted.
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
        isShowing = false;
    }

    /// <summary>
    /// Records the baseline time and score that OnReturnClick later compares against, then
    /// activates the panel.
    /// </summary>
    public void Show()
    {
        startTime = DateTime.Now;
        scoreIn = PlayerPrefs.GetInt("Score");
        this.gameObject.SetActive(true);
        isShowing = true;
    }

    /// <summary>
    /// Clicks are ignored while the word-pass, share-select or register tip panel is showing.
    /// </summary>
    public bool IsClickValid()
    {
        if (gameManager.wordPassPanel.GetComponent<WordPass>().isShowing ||
            gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing ||
            gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Uses a substring test on the scene. "ReadingNewWords" and "ListeningExamNewWords" hide the
    /// three new-word controls, while plain "Listening" shows them because it contains none of the
    /// five fragments.
    /// </summary>
    public void SetVisibilityOnReadingNewWords()
    {
        if (gameManager.scene.Contains("Reading") || gameManager.scene.Contains("Novel") || gameManager.scene.Contains("Course") || gameManager.scene.Contains("ListeningExam") || gameManager.scene.Contains("ListeningExercise"))
        {
            newWordsAddButton.SetActive(false);
            newWordButton.SetActive(false);
            newWordsCountText.SetActive(false);
        }
        else
        {
            newWordsAddButton.SetActive(true);
            newWordButton.SetActive(true);
            newWordsCountText.SetActive(true);
        }
    }

    /// <summary>
    /// The note button pops in from scale 0 at time 0. The new-word button starts half a duration
    /// later in the same sequence and fills in its count when done. In ReadingNewWords the method
    /// returns after the note button, so the new-word button is left untouched.
    /// </summary>
    public void PlayFloatingButtonsInAnimation()
    {
        Sequence s = DOTween.Sequence();
        //Note button
        noteButton.SetActive(true);
        // The flag is reset to false to match the unmarked "note1" sprite set just below; the
        // new-word button is reset the same way.
        mode.isNoted = false;
        Common.ResetAlpha(noteButton, Common.transparentAlpha);
        noteButton.GetComponent<Image>().sprite = Resources.Load("note1", typeof(Sprite)) as Sprite;
        noteButton.transform.localScale = new Vector2(0f, 0f);
        Tweener tweener = noteButton.GetComponent<RectTransform>().DOScale(1f, Common.durationGameControlsInAnimation).SetEase(Ease.OutBack);
            
        s.Insert(0f, tweener);

        if (gameManager.scene == "ReadingNewWords")
        {
            return;
        }

        //New word button
        newWordButton.SetActive(true);
        mode.isNewWord = false;
        Common.ResetAlpha(newWordButton, Common.transparentAlpha);
        newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
        newWordButton.transform.localScale = new Vector2(0f, 0f);
        tweener = newWordButton.GetComponent<RectTransform>()
            .DOScale(1f, Common.durationGameControlsInAnimation).SetEase(Ease.OutBack).OnComplete(() =>
            {
                SetNewWordCountText();
            });
        s.Insert(Common.durationGameControlsInAnimation / 2f, tweener);
    }

    /// <summary>
    /// Skipped in the same five scene families where SetVisibilityOnReadingNewWords hides the
    /// count.
    /// </summary>
    public void SetNewWordCountText()
    {
        if (gameManager.scene.Contains("Reading") || gameManager.scene.Contains("Novel") || gameManager.scene.Contains("Course") || gameManager.scene.Contains("ListeningExam") || gameManager.scene.Contains("ListeningExercise"))
        {
            return;
        }
        newWordsCountText.SetActive(true);
        newWordsCountText.GetComponent<Text>().text = mode.newWords.Count.ToString();
        Common.SetFontSize(newWordsCountText, 0.8f);
    }

    /// <summary>
    /// The sprite change is animated only when the marked state differs from the previous word: the
    /// button spins a full turn about Y and swaps the sprite at the end. If the state is unchanged,
    /// the sprite is set at once. "newword" is the marked image and "newword1" the unmarked one.
    /// </summary>
    public void SetNewWordImage()
    {
        if (mode.newWords.Contains(mode.currentWord))
        {
            mode.isNewWord = true;
            if (mode.isNewWordLastWord)
            {
                newWordButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            }
            else
            {
                newWordButton.GetComponent<RectTransform>().DORotate(new Vector3(0f, 360f, 0f), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear).OnComplete(()=>
                {
                    newWordButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
                });
            }
        }
        else
        {
            mode.isNewWord = false;
            if (mode.isNewWordLastWord == false)
            {
                newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            }
            else
            {
                newWordButton.GetComponent<RectTransform>().DORotate(new Vector3(0f, 360f, 0f), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear).OnComplete(() =>
                {
                    newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
                });
            }
        }
    }

    /// <summary>
    /// A note exists when the PlayerPrefs entry is neither empty nor "norecord". The key is
    /// "WordNote", then modeIndex - 100, then for graded modes textbook, grade and term, then the
    /// word, all joined with no separators. For example, mode 103, textbook 2, grade 7, term 1 and
    /// "apple" give "WordNote3271apple". Sprites follow the same changed-or-not rule as
    /// SetNewWordImage.
    /// </summary>
    public void SetNoteImage()
    {
        var word = wordButton.GetComponentInChildren<Text>().text;
        string wordNote = string.Empty;
        if (mode.hasGrade)
        {
            wordNote = PlayerPrefs.GetString("WordNote" + (mode.modeIndex - 100) + mode.textbook + mode.grade + mode.term + word);
        }
        else
        {
            wordNote = PlayerPrefs.GetString("WordNote" + (mode.modeIndex - 100) + word);
        }

        if (wordNote != string.Empty && wordNote != "norecord")
        {
            mode.isNoted = true;

            if (mode.isNotedLastWord)
            {
                noteButton.GetComponent<Image>().sprite = Resources.Load("note", typeof(Sprite)) as Sprite;
            }
            else
            {
                noteButton.GetComponent<RectTransform>().DORotate(new Vector3(0f, 360f, 0f), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear).OnComplete(()=>
                {
                    noteButton.GetComponent<Image>().sprite = Resources.Load("note", typeof(Sprite)) as Sprite;
                });
            }
        }
        else
        {
            mode.isNoted = false;
            if (mode.isNotedLastWord == false)
            {
                noteButton.GetComponent<Image>().sprite = Resources.Load("note1", typeof(Sprite)) as Sprite;
            }
            else
            {
                noteButton.GetComponent<RectTransform>().DORotate(new Vector3(0f, 360f, 0f), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear).OnComplete(()=>
                {
                    noteButton.GetComponent<Image>().sprite = Resources.Load("note1", typeof(Sprite)) as Sprite;
                });
            }
        }
    }

    /// <summary>
    /// Refuses only when the word has no local pronunciation and the network is unreachable; in
    /// that case a red message shows for 4 seconds. Otherwise the manager plays the word, passing
    /// whether the Sound preference equals 1.
    /// </summary>
    private void PlayWordAudio(string word)
    {
        if (!gameManager.HasPronunciation(word) && Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = "播放" + word + "的发音需要连接到网络，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 4f);                
            return;
        }
        bool isSoundOn = PlayerPrefs.GetInt("Sound") == 1;
        gameManager.PlayWordAudio(word, 0, isSoundOn);
    }

    /// <summary>
    /// Toggles by mode.isNewWord rather than by list membership. If the word is flagged, it is
    /// removed and a label flies from the add button back to the word. Otherwise it is added once,
    /// skipping duplicates, and a label flies the other way. The count text is refreshed in both
    /// cases.
    /// </summary>
    public void OnNewWordClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_NewWord");
        var word = wordButton.GetComponentInChildren<Text>().text;
        if (word == string.Empty)
        {
            ShowDictTipText("请在选择单词之后加入生词本。");
            return;
        }        
        bool isSoundOn = PlayerPrefs.GetInt("Sound") == 1;

        PlayWordAudio(word);

        if (mode.isNewWord)
        {
            mode.isNewWord = false;
            mode.newWords.Remove(word);
            newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            PlayDeselectedWordAnimation(word);
        }
        else
        {
            mode.isNewWord = true;
            if (mode.newWords.Contains(word) == false)
            {
                mode.newWords.Add(word);
            }
            newWordButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            PlaySelectedWordAnimation(word);
        }
        SetNewWordCountText();
    }

    /// <summary>
    /// Spawns a 4x-scaled copy of newScoreText on the word button and moves it to the new-words add
    /// button in 0.6 s. It then shrinks the copy to nothing over 1 s and destroys it.
    /// </summary>
    void PlaySelectedWordAnimation(string selectWord)
    {
        GameObject newScoreGameObject = (GameObject)Instantiate(newScoreText);
        newScoreGameObject.GetComponent<Text>().text = selectWord;
        newScoreGameObject.GetComponent<Text>().color = Common.colorPartWord;
        newScoreGameObject.SetActive(true);
        newScoreGameObject.transform.SetParent(this.gameObject.transform);
        newScoreGameObject.transform.position = wordButton.transform.position;
        Vector2 newScale = new Vector2(1, 1) * 4.0f;
        newScoreGameObject.transform.localScale = newScale;
        Common.SetFontSize(newScoreGameObject, 0.5f);
        Vector2 endPosition = newWordsAddButton.transform.position;
        float durationTime = 0.6f;
        newScoreGameObject.GetComponent<RectTransform>().DOMove(endPosition, durationTime).OnComplete(() =>
        {
            newScoreGameObject.GetComponent<RectTransform>().DOScale(0f, 1f).OnComplete(() =>
            {
                Destroy(newScoreGameObject);
            });
        });
    }

    /// <summary>
    /// Takes the reverse path: starts at the add button, lands on the word button after 0.6 s and
    /// is destroyed there without shrinking.
    /// </summary>
    void PlayDeselectedWordAnimation(string selectWord)
    {
        GameObject newScoreGameObject = (GameObject)Instantiate(newScoreText);
        newScoreGameObject.GetComponent<Text>().text = selectWord;
        newScoreGameObject.GetComponent<Text>().color = Common.colorPartWord;
        newScoreGameObject.SetActive(true);
        newScoreGameObject.transform.SetParent(this.gameObject.transform);
        newScoreGameObject.transform.position = newWordsAddButton.transform.position;
        Vector2 newScale = new Vector2(1, 1) * 4.0f;
        newScoreGameObject.transform.localScale = newScale;
        Common.SetFontSize(newScoreGameObject, 0.5f);
        Vector2 endPosition = wordButton.transform.position;
        float durationTime = 0.6f;
        newScoreGameObject.GetComponent<RectTransform>().DOMove(endPosition, durationTime)
            .OnComplete(() =>
        {
            Destroy(newScoreGameObject);
        });
    }

    /// <summary>
    /// Requires a selected word. It then opens the note panel with noteType "Listening", the word
    /// as option, and this mode's grade fields and word list.
    /// </summary>
    public void OnNoteClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_Note");
        var word = wordButton.GetComponentInChildren<Text>().text;
        if (word == string.Empty)
        {
            ShowDictTipText("请在选择单词之后添加笔记。");
            return;
        }
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_Note");

        string phonogram = mode.GetPhonogramAndTranslation(word);

        var note = gameManager.notePanel.GetComponent<Note>();
        note.gameManager = gameManager;
        note.noteType = "Listening";
        note.isFromSearch = false;
        note.mode = mode;
        note.hasGrade = mode.hasGrade;
        note.textbook = mode.textbook;
        note.grade = mode.grade;
        note.term = mode.term;
        note.option = word;
        note.words = mode.words;
        note.displayFrom = display;
        note.PlayInAnimation();
    }

    /// <summary>
    /// Both the click sound and the tip are skipped while the disk spins. The cast throws
    /// InvalidCastException if mode does not implement IEventHandler.
    /// </summary>
    public void OnTipClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        PlaySoundAudio("button_click");
        if (isDiskAnimating)
        {
            return;
        }
        IEventHandler eventHandler = (IEventHandler)mode;
        eventHandler.OnTipClick();
    }

    /// <summary>
    /// Silent while isDiskAnimating is true; otherwise plays the named sound through Common.
    /// </summary>
    void PlaySoundAudio(string audio)
    {
        if (isDiskAnimating)
        {
            return;
        }
        Common.PlaySoundAudio(audio);
    }

    /// <summary>
    /// Works as a layered back button: each call closes only the topmost open layer, then returns.
    /// The order is tip, score tip, spell panel, word-pass dictionaries, own dictionaries, then the
    /// more menu. The screen is left only when none of these is open, and nothing happens while the
    /// share or register panel is showing.
    /// </summary>
    public void OnReturnClick()
    {
        if (gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing || gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return;
        }        

        if (gameManager.tipPanel.GetComponent<Tip>().isShowing)
        {
            gameManager.tipPanel.GetComponent<Tip>().Hide();
            return;
        }
        else if (gameManager.tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().isShowing)
        {
            gameManager.tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().Hide();
            return;
        }
        else if (gameManager.isSpellShowing)
        {
            gameManager.spellPanel.GetComponent<Spell>().OnHideClick();
            return;
        }

        WordPass wordPass = gameManager.wordPassPanel.GetComponent<WordPass>();
        if (wordPass.isShowing && wordPass.dictsOut)
        {
            wordPass.HideDictControls();
            return;
        }

        if (dictsOut) 
        {
            HideDictControls();
        }
        else if (moreOut)
        {
            HideMoreControls();
        }
        else 
        {
            diskImage.SetActive(false);
            playAudioButton.SetActive(false);
            // New words are saved and synced only when mode reports a change; after that, mode
            // clears its per-session state.
            if (gameManager.mode != null)
            {
                if (mode.IsNewWordsUpdated())
                {
                    mode.SaveNewWords();
                    mode.SyncNewWords();
                }
                mode.ClearOnReturn();
            }
            this.gameObject.SetActive(false);
            wordPass.Hide();
            gameManager.display = displayFrom;

            // New-words sessions return to the new-words level chooser and stop here. They also
            // reset the new-words source to Listening and empty its container.
            if (isNewWords)
            {
                NewWordsLevelChoose newWordsLevelChoosePanel = gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>();
                newWordsLevelChoosePanel.gameManager = gameManager;
                newWordsLevelChoosePanel.displayFrom = display;
                newWordsLevelChoosePanel.Show();

                Hide();

                PlayerPrefs.SetString("NewWordsSelect", "Listening");
                gameManager.modeListeningNewWords.ClearNewWordsContainer();
                return;
            }

            // An achievement is sent only if the score changed since Show and the scene is plain
            // "Listening". Graded modes use the grade submission instead.
            scoreOut = PlayerPrefs.GetInt("Score");
            if (scoreIn != scoreOut && gameManager.scene == "Listening")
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
            // The degree index is modeIndex % 100, so mode 101 reads Common.degrees[1]. The scene
            // is then reset to "Listening" and the level chooser opens without its entry
            // animation.
            gameManager.GetComponent<Network>().SubmitPlayTimeStatToServer(startTime, gameManager.scene, Common.degrees[mode.modeIndex % 100]);
            gameManager.levelChoosePanel.GetComponent<LevelChoose>().playInAnimation = false;
            gameManager.scene = "Listening";
            gameManager.ChooseLevel(mode);
        }
    }

    /// <summary>
    /// Marks Listening as the new-words source in PlayerPrefs and empties the listening new-words
    /// container. It then opens the add panel with this mode's list and grade fields.
    /// </summary>
    public void OnNewWordsAddClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_NewWordsAdd");
        PlayerPrefs.SetString("NewWordsSelect", "Listening");
        gameManager.modeListeningNewWords.ClearNewWordsContainer();
        var newWordsAdd = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
        newWordsAdd.gameManager = gameManager;
        newWordsAdd.newWordsListening = mode.newWords;
        newWordsAdd.hasGrade = mode.hasGrade;
        newWordsAdd.textbook = mode.textbook;
        newWordsAdd.grade = mode.grade;
        newWordsAdd.term = mode.term;
        newWordsAdd.displayFrom = display;
        newWordsAdd.PlayInAnimation();
    }

    public void OnShareClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_Share");
        var shareSelect = gameManager.shareSelectPanel.GetComponent<ShareSelect>();
        shareSelect.gameManager = gameManager;
        shareSelect.displayFrom = display;
        shareSelect.PlayInAnimation();
    }

    /// <summary>
    /// Grants the share bonus at most once per calendar day: if today's date is not after the
    /// stored LastShareDate, nothing happens. Otherwise the date is stored and the bonus text flies
    /// from the share button matching shareType. The description then shows the result and a stat
    /// named after the share type is sent.
    /// </summary>
    public void CallbackOnShare()
    {
        DateTime lastShareDate = Common.ParseDateTime("LastShareDate");
        if (DateTime.Now.Date <= lastShareDate.Date)
        {
            return;
        }
        PlayerPrefs.SetString("LastShareDate", DateTime.Now.ToString());
        ShareSelect shareSelect = gameManager.shareSelectPanel.GetComponent<ShareSelect>();
        Vector2 positionFrom = shareSelect.shareType == "qq" ? shareSelect.qqButton.transform.position : shareSelect.wechatButton.transform.position;
        PlayBonusAnimation(positionFrom, Common.shareBonus);
        string shareType = gameManager.shareSelectPanel.GetComponent<ShareSelect>().shareType;
        string descriptionString = string.Format("成功分享到{0}，赠送{1}分", shareType == "qq" ? "QQ" : "微信", Common.shareBonus);
        descriptionText.GetComponent<Text>().text = descriptionString;        
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_ShareCallback_" + shareType);
    }

    /// <summary>
    /// The text shrinks to half size while moving to originPositionOfAnimateBonusText over 1.5 s,
    /// then shrinks to zero over 1 s. The score is added only after both steps, about 2.5 s after
    /// the call.
    /// </summary>
    void PlayBonusAnimation(Vector2 positionFrom, int bonus)
    {
        animateBonusText.GetComponent<Text>().text = "+" + bonus;
        Common.SetFontSize(animateBonusText, 0.6f);
        animateBonusText.transform.localScale = new Vector2(1, 1);
        animateBonusText.transform.position = positionFrom;

        animateBonusText.GetComponent<RectTransform>()
            .DOScale(0.5f, 1.5f)
            .SetEase(Ease.InOutSine);
        animateBonusText.GetComponent<RectTransform>()
            .DOMove(originPositionOfAnimateBonusText, 1.5f)
            .SetEase(Ease.InOutSine)
            .OnComplete(()=>
            {
                animateBonusText.GetComponent<RectTransform>().DOScale(0f, 1f).OnComplete(()=>
                {
                    gameManager.UpdateScore(bonus, true);
                });                
            });
    }

    /// <summary>
    /// Closes the more menu before opening the free panel, with this screen as its return point.
    /// </summary>
    public void OnFreeClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_Free");
        HideMoreControls();
        var free = gameManager.freePanel.GetComponent<Free>();
        free.gameManager = gameManager;
        free.displayFrom = display;
        free.PlayInAnimation();
    }

    /// <summary>
    /// Each dictionary handler passes a key that Common.GetDictURL turns into the lookup URL.
    /// </summary>
    public void OnDictYoudaoClick()
    {
        ProcessDictClick("youdao");
    }

    public void OnDictJinshanClick()
    {
        ProcessDictClick("jinshan");
    }

    public void OnDictHaiciClick()
    {
        ProcessDictClick("haici");
    }

    public void OnDictBingClick()
    {
        ProcessDictClick("bing");
    }

    public void OnDictCambridgeClick()
    {
        ProcessDictClick("cambridge");
    }

    public void OnDictOxfordClick()
    {
        ProcessDictClick("oxford");
    }

    /// <summary>
    /// Shows the message at full alpha and fades it out over 3 s. It then deactivates the text and
    /// calls mode.InvokeBlinkPartWordImage with 0.
    /// </summary>
    void ShowDictTipText(string message)
    {
        dictTipText.SetActive(true);
        Common.ResetTextAlpha(dictTipText.GetComponent<Text>(), 1f);
        dictTipText.GetComponent<Text>().text = message;
        Common.SetFontSize(dictTipText, 0.5f);
        dictTipText.GetComponent<Text>().DOFade(0, 3f).OnComplete(() =>
        {
            dictTipText.SetActive(false);
            mode.InvokeBlinkPartWordImage(0f);
        });
    }

    /// <summary>
    /// Fixed-text variant: it fades over 2 s and then calls mode, without deactivating the text
    /// object.
    /// </summary>
    void ShowDictTipText()
    {
        dictTipText.SetActive(true);
        Common.ResetTextAlpha(dictTipText.GetComponent<Text>(), 1f);
        dictTipText.GetComponent<Text>().text = "请选择单词";
        Common.SetFontSize(dictTipText, 0.5f);
        dictTipText.GetComponent<Text>().DOFade(0, 2f).OnComplete(() =>
        {
            mode.InvokeBlinkPartWordImage(0f);
        });
    }

    /// <summary>
    /// An empty label shows the tip and opens nothing. Otherwise the dictionary fan is closed and
    /// the URL opens in a web view.
    /// </summary>
    void ProcessDictClick(string dict)
    {
        if (IsClickValid() == false)
        {
            return;
        }
        string word = wordButton.GetComponentInChildren<Text>().text;
        if (word == null || word == string.Empty)
        {
            ShowDictTipText();
            return;
        }
        PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_" + dict);
        string url = Common.GetDictURL(dict, word);
        HideDictControls();
        Common.OpenWebView(url);
    }

    /// <summary>
    /// Toggles the fan according to dictsOut.
    /// </summary>
    public void OnDictClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        PlaySoundAudio("button_click");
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
    /// Every dictionary button after index 0 is placed on the toggle button and tweened to its
    /// saved slot. The first takes 0.1 s; the others scale with horizontal distance so all move at
    /// one speed. For example, anchor x 100, first slot 200 and a slot at 400 give 0.1 * 300 / 100
    /// = 0.3 s. The note, new-word and count controls fade out meanwhile.
    /// </summary>
    public void ShowDictControls()
    {
        if (dictsOut) return;
        dictsOut = true;

        GameObject go;
        Vector2 p = dictPositions[0];
        float timeTotal = 0.1f;

        // The previous close may have faded the last button to 0, so its alpha is restored both
        // here and when each slide ends.
        Common.ResetAlpha(dictControls[dictControls.Length - 1], 1f);
        noteButton.GetComponent<Image>().DOFade(0f, 0.5f);
        newWordButton.GetComponent<Image>().DOFade(0f, 0.5f);
        newWordsCountText.GetComponent<Text>().DOFade(0f, 0.5f);

        for (int i = 1; i < dictControls.Length; i++)
        {
            go = dictControls[i];
            go.SetActive(true);
            go.transform.position = p;
            Vector2 p2 = dictPositions[i];

            float duration;
            if (i == 1)
            {
                duration = timeTotal;
            }
            else
            {
                duration = timeTotal * (p2.x - p.x) / (dictPositions[1].x - p.x);
            }
            go.GetComponent<RectTransform>().DOMove(p2, duration).OnComplete(() =>
            {
                Common.ResetAlpha(dictControls[dictControls.Length - 1], 1f);
            });
        }
    }

    /// <summary>
    /// Fades the note, new-word and count controls back to Common.transparentAlpha, undoing the
    /// fade in ShowDictControls, then folds the fan in over time.
    /// </summary>
    public void HideDictControls()
    {
        if (!dictsOut) return;
        dictsOut = false;
        noteButton.GetComponent<Image>().DOFade(Common.transparentAlpha, 0.5f);
        newWordButton.GetComponent<Image>().DOFade(Common.transparentAlpha, 0.5f);
        newWordsCountText.GetComponent<Text>().DOFade(Common.transparentAlpha, 0.5f);

        StartCoroutine(HideDictControlsInTime());
    }

    /// <summary>
    /// Walks from the last button down to index 1, one step every 0.07 s. The last button slides
    /// back onto the toggle over 0.7 s, then fades out over 0.4 s while staying active. Each
    /// earlier one is simply deactivated, so index 1 vanishes about 0.28 s in. Index 0, the toggle,
    /// is left alone.
    /// </summary>
    IEnumerator HideDictControlsInTime()
    {
        float durationUnit = 0.07f;
        float maxDuration = 0.7f;

        Vector2 endPosition = dictPositions[0];
        for (int i = dictControls.Length - 1; i >= 1; i--)
        {
            GameObject dict = dictControls[i];
            Vector2 startPosition = dictPositions[i];

            if (i == dictControls.Length - 1)
            {
                dict.GetComponent<RectTransform>().DOMove(dictPositions[0], maxDuration).OnComplete(() =>
                {
                    dictControls[dictControls.Length - 1].GetComponent<Image>().DOFade(0, 0.4f);
                });
            }
            else
            {
                dict.SetActive(false);
            }

            yield return new WaitForSeconds(durationUnit);
        }
    }

    /// <summary>
    /// Toggles the more menu. Every click also sends the click stat and an achievement submission.
    /// </summary>
    public void OnMoreButtonClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_More");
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
    /// Uses the same fan-out and distance-based timing as ShowDictControls, with morePositions. The
    /// description and translation texts dim to 0.2 alpha while the menu is open.
    /// </summary>
    public void ShowMoreControls()
    {
        if (moreOut)
        {
            return;
        }

        moreOut = true;

        GameObject go;
        Vector2 p = morePositions[0];
        float timeTotal = 0.1f;

        Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 0.2f);
        Common.ResetTextAlpha(translationText.GetComponent<Text>(), 0.2f);
        Common.ResetAlpha(moreControls[moreControls.Length - 1], 1f);

        for (int i = 1; i < moreControls.Length; i++)
        {
            go = moreControls[i];
            go.SetActive(true);
            go.transform.position = p;
            Vector2 p2 = morePositions[i];

            float duration;
            if (i == 1)
            {
                duration = timeTotal;
            }
            else
            {
                duration = timeTotal * (p2.x - p.x) / (morePositions[1].x - p.x);
            }
            go.GetComponent<RectTransform>().DOMove(p2, duration).OnComplete(() =>
            {
                Common.ResetAlpha(moreControls[moreControls.Length - 1], 1f);
            });
        }
    }

    /// <summary>
    /// Restores both texts to full alpha before folding the menu.
    /// </summary>
    public void HideMoreControls()
    {
        if (!moreOut)
        {
            return;
        }

        moreOut = false;

        Common.ResetTextAlpha(translationText.GetComponent<Text>(), 1f);
        Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 1f);

        StartCoroutine(HideMoreControlsInTime());
    }

    /// <summary>
    /// Same reverse walk as the dictionary fold, but with a 0.4 s slide. Settings slides back and
    /// fades, while the other entries switch off in 0.07 s steps, the last about 0.28 s in.
    /// </summary>
    IEnumerator HideMoreControlsInTime()
    {
        float durationUnit = 0.07f;
        float maxDuration = 0.4f;

        Vector2 endPosition = morePositions[0];
        for (int i = moreControls.Length - 1; i >= 1; i--)
        {
            GameObject more = moreControls[i];
            Vector2 startPosition = morePositions[i];

            if (i == moreControls.Length - 1)
            {
                more.GetComponent<RectTransform>().DOMove(morePositions[0], maxDuration).OnComplete(() =>
                {
                    moreControls[moreControls.Length - 1].GetComponent<Image>().DOFade(0, 0.4f);
                });
            }
            else
            {
                more.SetActive(false);
            }

            yield return new WaitForSeconds(durationUnit);
        }
    }

    /// <summary>
    /// Switches gameManager.scene to "Reading" and closes the more menu before the reading selector
    /// opens.
    /// </summary>
    public void OnReadingClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_Reading");
        gameManager.scene = "Reading";
        var readingSelect = gameManager.readingSelectPanel.GetComponent<ReadingSelect>();
        HideMoreControls();
        readingSelect.gameManager = gameManager;
        readingSelect.displayFrom = display;
        readingSelect.PlayInAnimation();
    }

    /// <summary>
    /// Closes the more menu and opens the ranking panel with this screen as its return point.
    /// </summary>
    public void OnRankingClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_Ranking");
        HideMoreControls();
        string userId = PlayerPrefs.GetString("UserId");
        var ranking = gameManager.rankingPanel.GetComponent<Ranking>();
        ranking.gameManager = gameManager;
        ranking.displayFrom = display;
        ranking.PlayInAnimation();
    }

    /// <summary>
    /// Closes the more menu and opens the competition selector with this screen as its return
    /// point.
    /// </summary>
    public void OnCompetitionClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_Competition");
        HideMoreControls();
        var competetionSelect = gameManager.competitionSelectPanel.GetComponent<CompetitionSelect>();
        competetionSelect.gameManager = gameManager;
        competetionSelect.displayFrom = display;
        competetionSelect.PlayInAnimation();
    }

    /// <summary>
    /// Closes the more menu, sends the click stat, then opens settings with this screen as its
    /// return point.
    /// </summary>
    public void OnSettingsClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        HideMoreControls();
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_Settings");
        var settings = gameManager.settingsPanel.GetComponent<Settings>();
        settings.gameManager = gameManager;
        settings.displayFrom = display;
        settings.PlayInAnimation();
    }

    /// <summary>
    /// Opens the personal panel directly; the more menu is not touched.
    /// </summary>
    public void OnMeClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }
        PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_Me");
        var me = gameManager.mePanel.GetComponent<Me>();
        me.gameManager = gameManager;
        me.displayFrom = display;
        me.PlayInAnimation();
    }
}
