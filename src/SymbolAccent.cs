/*
 * Drives the screen for the symbol-accent game: it lays out, animates and wires up the header,
 * bottom, floating and fly-out button groups, and forwards clicks to shared panels held by
 * gameManager. Callers assign gameManager and mode, call Show to record the start time and score,
 * and call the Init*Positions methods while controls sit at their resting layout so the fly-out
 * and bonus animations have targets. The dictsOut and moreOut flags, together with the shown state
 * of other panels, decide what a click or a return press does. On return it saves changed new
 * words, submits score and play-time stats, and hands control back to the level chooser or the
 * new-words chooser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SymbolAccent : MonoBehaviour
{
    /// <summary>
    /// Auto-properties are not serialized by Unity, so this must be assigned from code; nearly
    /// every method dereferences it.
    /// </summary>
    public GameManager gameManager { get; set; }
    /// <summary>
    /// The active game mode; word lists, phonograms, flags such as isNewWord and isNoted, and the
    /// return logic all read or write it.
    /// </summary>
    public Mode mode { get; set; }


    public GameObject translationPanel;

    public GameObject levelText;
    public GameObject returnButton;
    public GameObject meButton;

    public GameObject coinImage;

    public GameObject scoreText;

    public GameObject remainText;

    public GameObject descriptionText;
    public GameObject wordText;
    public GameObject phonogramText;

    public GameObject shakePhonogramText;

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

    /// <summary>
    /// Moving bonus label; its resting spot is cached separately in
    /// originPositionOfAnimateBonusText and used as the tween target.
    /// </summary>
    public GameObject animateBonusText;

    public GameObject newWordsCountText;

    public GameObject bottomPanel;

    public GameObject wordSpellButton;

    public GameObject phonogramSpellButton;

    /// <summary>
    /// Each read builds a fresh array from the current field values. storeButton is also in
    /// moreControls, so HideUIControls deactivates it twice with no other effect.
    /// </summary>
    public GameObject[] uIControls
    {
        get
        {
            return new GameObject[] {
        levelText,
        returnButton,
        meButton,
        coinImage,
        scoreText,
        remainText,
        descriptionText,
        wordText,
        phonogramText,
        shakePhonogramText,
        tipButton,
        storeButton,
        shareButton,
        newWordsAddButton,
        wordButton,
        dictTipText,
        newWordButton,
        noteButton,
        newWordsCountText,
        wordSpellButton,
        phonogramSpellButton,
      };
        }
    }
    /// <summary>
    /// Order matters: index 0 is the toggle button the others fly out from and return to, and the
    /// last element is the one that slides back on hide. Indices line up with dictPositions.
    /// </summary>
    public GameObject[] dictControls
    {
        get
        {
            return new GameObject[] {
        dictButton,
        dictYoudaoButton,
        dictJinshanButton,
        dictBingButton,
        dictOxfordButton,
        dictCambridgeButton,
      };
        }
    }

    /// <summary>
    /// Same layout rule as dictControls: moreButton at index 0 is the origin, the last entry slides
    /// back on hide, and indices match morePositions.
    /// </summary>
    public GameObject[] moreControls
    {
        get
        {
            return new GameObject[] {
        moreButton,
        rankingButton,
        competitionButton,
        readingButton,
        storeButton,
        settingsButton,
      };
        }
    }

    /// <summary>
    /// Order fixes both sizing and the three labels set by index in
    /// PlayOperationButtonsInAnimation.
    /// </summary>
    public GameObject[] operationButtons
    {
        get
        {
            return new GameObject[] {
        tipButton,
        newWordsAddButton,
        shareButton,
      };
        }
    }

    /// <summary>
    /// Set only by ShowDictControls and HideDictControls, which use it to ignore a repeated show or
    /// hide; OnReturnClick checks it to close the fan before leaving the screen.
    /// </summary>
    [HideInInspector]
    public bool dictsOut;
    /// <summary>
    /// Same role as dictsOut for the more group, toggled by ShowMoreControls and HideMoreControls.
    /// </summary>
    [HideInInspector]
    public bool moreOut;

    /// <summary>
    /// Captured by InitOriginPositionOfAnimateBonusText; until then it is the zero vector, which
    /// PlayBonusAnimation would use as its target.
    /// </summary>
    [HideInInspector]
    public Vector2 originPositionOfAnimateBonusText;

    /// <summary>
    /// While true, the private PlaySoundAudio is silent and OnTipClick does nothing; no method in
    /// this class assigns it.
    /// </summary>
    [HideInInspector]
    public bool isDiskAnimating;

    /// <summary>
    /// Written to gameManager.display on return so the previous screen is restored.
    /// </summary>
    [HideInInspector]
    public string displayFrom;

    /// <summary>
    /// Maintained by Show and Hide.
    /// </summary>
    [HideInInspector]
    public bool isShowing;

    /// <summary>
    /// When true, the return press opens the new-words level chooser and skips the score and
    /// play-time submissions.
    /// </summary>
    [HideInInspector]
    public bool isNewWords;

    /// <summary>
    /// Snapshot of the stored score taken in Show; OnReturnClick compares it with scoreOut to
    /// decide whether to submit an achievement.
    /// </summary>
    [HideInInspector]
    public int scoreIn;
    [HideInInspector]
    public int scoreOut;

    /// <summary>
    /// Set in Show and sent with the play-time statistic on return.
    /// </summary>
    [HideInInspector]
    public DateTime startTime;

    /// <summary>
    /// Resting positions of dictControls, filled once and then reused as the fly-out targets, one
    /// per control index.
    /// </summary>
    private List<Vector2> dictPositions = new List<Vector2>();
    private List<Vector2> morePositions = new List<Vector2>();
  
    /// <summary>
    /// Start runs once per component lifetime, so sizes are computed from the screen width only at
    /// first activation.
    /// </summary>
    void Start()
    {
        InitControlsSize();
    }

    void Update()
    {
   
    }

    // hide all uncontrols
    public void HideUIControls()
    {
        // Deactivates all three groups at once, with no animation and no change to dictsOut or
        // moreOut.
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
    /// Records each dict control's current world position as its resting spot; it must run before
    /// ShowDictControls, which reads dictPositions[0] and would throw on an empty list.
    /// </summary>
    public void InitDictPositions()
    {
        // Positions are captured only once, so repeated calls neither duplicate entries nor
        // overwrite them with positions taken mid-animation.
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
    /// Call while the bonus label is at its resting layout; PlayBonusAnimation later moves it away
    /// and back to this point.
    /// </summary>
    public void InitOriginPositionOfAnimateBonusText()
    {
        originPositionOfAnimateBonusText = animateBonusText.transform.position;
    }
    
    /// <summary>
    /// Same one-time capture as InitDictPositions, for the more group.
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
    /// Activates the five header controls and drops each from above the screen to its laid-out
    /// height.
    /// </summary>
    public void PlayHeadersInAnimation()
    {
        // resize the level text to fix one line
        SetTexts();

        // ScoreText needs the manager reference before the header becomes visible.
        scoreText.GetComponent<ScoreText>().gameManager = gameManager;

        GameObject[] gameObjects = new GameObject[] { returnButton, meButton, levelText, coinImage, scoreText };

        for (int i = 0; i < gameObjects.Length; i++)
        {

            gameObjects[i].SetActive(true);

            Vector2 posPrevious = gameObjects[i].transform.position;
            // Shifting y up by the screen height starts the control off-screen; with a screen
            // height of 1920 and a resting y of 1800 it starts at 3720 and tweens back to 1800.
            gameObjects[i].transform.position = new Vector2(posPrevious.x, Screen.height + posPrevious.y);

            gameObjects[i].GetComponent<RectTransform>().DOMoveY(posPrevious.y, Common.durationGameControlsInAnimation);
        }
    }

    public void PlayBottomsInAnimation()
    {
        float width = bottomPanel.GetComponent<RectTransform>().rect.width;

        // The panel width is split into 7 units: 1 gap, a 2-unit button, 1 gap, a 2-unit button, 1
        // gap. A width of 700 gives a 100 unit, 200×100 buttons, and left insets of 100 and 400.
        float spaceBetweenRows = width / (3+2+2);

        float buttonWidth = spaceBetweenRows * 2;

        float buttonHeight = spaceBetweenRows;

        RectTransform rt;

        rt = phonogramSpellButton.GetComponent<RectTransform>();
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, spaceBetweenRows, buttonWidth);
        // Both buttons sit a tenth of a unit below the panel's top edge, for example 10 when the
        // unit is 100.
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, spaceBetweenRows/10, buttonHeight);

        rt = wordSpellButton.GetComponent<RectTransform>();
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, spaceBetweenRows*4, buttonWidth);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, spaceBetweenRows/10, buttonHeight);
        
        // word spell button
        wordSpellButton.SetActive(true);
        wordSpellButton.GetComponentInChildren<Text>().text = "单词拼写";
        // The label alpha is forced to 0 first so the fade to 0.6 over 0.5 s plays visibly each
        // time.
        Common.ResetTextAlpha(wordSpellButton.GetComponentInChildren<Text>(), 0);
        wordSpellButton.GetComponentInChildren<Text>().DOFade(0.6f, 0.5f);
        Common.SetFontSizeByPixel(wordSpellButton, 58);

        // phonogram spell button
        phonogramSpellButton.SetActive(true);
        phonogramSpellButton.GetComponentInChildren<Text>().text = "音标拼写";
        Common.ResetTextAlpha(phonogramSpellButton.GetComponentInChildren<Text>(), 0);
        phonogramSpellButton.GetComponentInChildren<Text>().DOFade(0.6f, 0.5f);
        Common.SetFontSizeByPixel(phonogramSpellButton, 58);
    }
    
    /// <summary>
    /// Sizes the icon-style controls to a unit derived from the screen width.
    /// </summary>
    public void InitControlsSize()
    {
        // A screen 1050 px wide gives a unit of 100, so icon controls get a size of 100 and
        // operation buttons become 150×100.
        float unitSize = Screen.width / 10.5f;

        for (int i = 0; i < moreControls.Length; i++)
        {
            Common.SetControlSize(moreControls[i], unitSize);
        }

        for (int i = 0; i < dictControls.Length; i++)
        {
            Common.SetControlSize(dictControls[i], unitSize);
        }

        Common.SetControlSize(newWordButton, unitSize);
        Common.SetControlSize(noteButton, unitSize);

        Common.SetControlSize(meButton, unitSize);

        for (int i = 0; i < operationButtons.Length; i++)
        {
            RectTransform rt = operationButtons[i].GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, unitSize * 1.5f);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, unitSize);
        }

        // The return button uses its own divisor from Common instead of the shared unit.
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    /// <summary>
    /// Fills the level and score labels; PlayHeadersInAnimation calls it before showing the header.
    /// </summary>
    public void SetTexts()
    {
        // resize the level text to fix one line
        string levelTextString = GetLevelTextString();
        levelText.GetComponent<Text>().text = levelTextString;
        // Longer titles get a smaller relative size: a 12-character title uses 0.65, while a
        // 10-character one keeps 0.8.
        float fontSize = (levelTextString.Length) > 10 ? 0.65f : 0.8f;
        Common.SetFontSize(levelText, fontSize);

        SetScoreText();
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 when the key is absent, so a new player shows 0.
    /// </summary>
    public void SetScoreText()
    {
        int score = PlayerPrefs.GetInt("Score");
        scoreText.GetComponent<Text>().text = score.ToString();
        Common.SetFontSize(scoreText, 0.7f);
    }

    /// <summary>
    /// Picks the title by gameManager.scene; any scene not matched, including SymbolNewWords when
    /// symbolType is not Words, falls through to the mode-based title.
    /// </summary>
    private string GetLevelTextString()
    {
        string levelTextString = string.Empty;

        if (gameManager.scene == "ReadingNewWords")
        {
            // Spaces are stripped from the mode name so the title stays compact.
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
            // Mode name and scene name are joined without spaces; graded modes then add a second
            // line after the carriage return and line feed.
            string modeScene = Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty) + Common.GetSceneName().Replace(" ", string.Empty);

            if (mode.hasGrade)
            {
                // Mode indices 115 and 101 build the grade line with their own helpers; 115 also
                // strips a fixed substring from the mode-scene text.
                if (mode.modeIndex == 115)
                {
                    modeScene = Common.GetTextBookName(mode.textbook) + modeScene.Replace("新概念", string.Empty) + "\r\n" + Common.GetNCEGradePartName(mode.term);
                }
                else if(mode.modeIndex == 101){
                    // The term is passed one lower here, unlike the other branches.
                    modeScene = Common.GetTextBookName(mode.textbook) + modeScene + "\r\n" + Common.GetHighGradePartName(mode.textbook, mode.term-1);
                }
                else
                {
                    modeScene = modeScene + "\r\n" + Common.GetGradeName(mode.grade) + Common.GetTermName(mode.term);
                }
            }

            // The level number is appended last, so a mode-scene text of "X" on level 5 yields
            // "X-5".
            levelTextString = modeScene + "-" + mode.currentLevel;
        }

        return levelTextString;
    }

    /// <summary>
    /// Holds the running coin spin so a later call can stop it before starting another.
    /// </summary>
    private Tweener coinTweener;

    /// <summary>
    /// Shows the coin sized to 1/18 of the screen width and spins it about its Y axis without end.
    /// </summary>
    public void PlayCoinAnimation()
    {
        coinImage.SetActive(true);
        Common.SetControlSize(coinImage, Screen.width / 18f);

        // Killing the previous tween stops spins from stacking when the animation is restarted.
        if (coinTweener != null) {
            coinTweener.Kill();
        }
        // LocalAxisAdd adds 360 degrees on every cycle, and with a linear ease and infinite loops
        // the coin turns at a constant speed.
        coinTweener = coinImage.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd)
            .SetEase(Ease.Linear)
            .SetLoops(-1);
    }

    /// <summary>
    /// Uses the word button's label as the selected word, plays its audio, and opens the
    /// word-detail panel with the mode's word lists.
    /// </summary>
    public void OnWordButtonClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        string word = wordButton.GetComponentInChildren<Text>().text;

        PlayWordAudio(word);

        WordDetail wordDetail = gameManager.wordDetailPanel.GetComponent<WordDetail>();
        wordDetail.gameManager = gameManager;
        wordDetail.words = mode.words;
        wordDetail.newWords = mode.newWords;
        wordDetail.isFromSearch = false;
        // displayFrom tells the detail panel which screen to return to.
        wordDetail.displayFrom = "SymbolAccent";
        wordDetail.word = word;
        wordDetail.PlayInAnimation();
    }

    /// <summary>
    /// Opens the spell panel in word mode for the selected word.
    /// </summary>
    public void OnWordSpellClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");

        string word = wordButton.GetComponentInChildren<Text>().text;

        // An empty label means no word is selected; a tip is shown instead of opening the panel.
        if(word == string.Empty){

            ShowDictTipText("请选择单词");

            return;
        }

        Spell spellPanel = gameManager.spellPanel.GetComponent<Spell>();
        spellPanel.gameManager = gameManager;
        spellPanel.isWord = true;
        spellPanel.word = word;
        // The phonogram is looked up from mode by the selected word.
        spellPanel.phonogram = mode.GetPhonogram(word);
        spellPanel.PlayInAnimation();
    }

    /// <summary>
    /// Same flow as OnWordSpellClick, but it opens the spell panel with isWord false.
    /// </summary>
    public void OnPhonogramSpellClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");

        string word = wordButton.GetComponentInChildren<Text>().text;

        if(word == string.Empty){

            ShowDictTipText("请选择音标");

            return;
        }

        string phonogram = mode.GetPhonogram(word);
        phonogram = Common.GetFinalPhonogram(phonogram, PlayerPrefs.GetInt("EN"));
        
        Spell spellPanel = gameManager.spellPanel.GetComponent<Spell>();
        spellPanel.gameManager = gameManager;
        spellPanel.isWord = false;
        spellPanel.word = word;
        spellPanel.phonogram = mode.GetPhonogram(word);
        spellPanel.PlayInAnimation();
    }

    /// <summary>
    /// Forwards to mode and then plays the current option word's audio, passing 1.0f.
    /// </summary>
    public void OnPlayAudioClick(){

        if (!IsClickValid())
        {
            return;
        }
      
        mode.OnPlayAudioClick();

        // play current option word audio
        mode.PlayOptionWordAudio(1.0f);
    }

    /// <summary>
    /// Labels the three operation buttons, activates them, and slides each in from beyond the right
    /// edge to its laid-out x.
    /// </summary>
    public void PlayOperationButtonsInAnimation()
    {
        operationButtons[0].GetComponentInChildren<Text>().text = "提 示";
        operationButtons[1].GetComponentInChildren<Text>().text = "生 词";
        operationButtons[2].GetComponentInChildren<Text>().text = "分 享";

        for (int i = 0; i < operationButtons.Length; i++)
        {
            GameObject operationButton = operationButtons[i];
            operationButton.SetActive(true);

            Common.SetFontSize(operationButton, 0.5f);

            Vector2 positionPrevious = operationButtons[i].transform.position;
            float widthButton = operationButton.GetComponent<RectTransform>().rect.width;

            // Putting the center at Screen.width plus half the width places the left edge exactly
            // at the right screen border; on a 1080 px screen a 150 px button starts centered at
            // 1155.
            operationButton.transform.position = new Vector2(Screen.width + widthButton / 2, positionPrevious.y);

            operationButton.GetComponent<RectTransform>().DOMoveX(positionPrevious.x, Common.durationGameControlsInAnimation);
        }
    }

    /// <summary>
    /// Slides the dictionary toggle in from the left edge after restoring full opacity, since a
    /// hide can leave it faded.
    /// </summary>
    public void PlayDictionaryButtonInAnimation()
    {
        dictButton.SetActive(true);
        Common.ResetAlpha(dictButton, 1f);

        Vector2 positionPrevious = dictButton.transform.position;
        float widthButton = dictButton.GetComponent<RectTransform>().rect.width;

        // A center at minus half the width puts the right edge at x 0, just off-screen.
        dictButton.transform.position = new Vector2(-widthButton / 2, positionPrevious.y);

        dictButton.GetComponent<RectTransform>().DOMoveX(positionPrevious.x, Common.durationGameControlsInAnimation);
    }

    /// <summary>
    /// Same slide-in as the dictionary button, for the more toggle.
    /// </summary>
    public void PlayMoreButtonInAnimation()
    {
        moreButton.SetActive(true);
        Common.ResetAlpha(moreButton, 1f);

        Vector2 positionPrevious = moreButton.transform.position;
        float widthButton = moreButton.GetComponent<RectTransform>().rect.width;

        moreButton.transform.position = new Vector2(-widthButton / 2, positionPrevious.y);

        moreButton.GetComponent<RectTransform>().DOMoveX(positionPrevious.x, Common.durationGameControlsInAnimation);
    }

    /// <summary>
    /// Deactivates the screen and clears isShowing without changing any other state.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);

        isShowing = false;
    }

    /// <summary>
    /// Records the start time and the current stored score before activating; OnReturnClick uses
    /// both.
    /// </summary>
    public void Show()
    {
        startTime = DateTime.Now;
        scoreIn = PlayerPrefs.GetInt("Score");

        gameObject.SetActive(true);

        isShowing = true;
    }


    /// <summary>
    /// Clicks are ignored while the word-pass, share-select or VIP-register panel is showing, so
    /// those overlays block input to this screen.
    /// </summary>
    public bool IsClickValid()
    {
        if (gameManager.wordPassPanel.GetComponent<WordPass>().isShowing
                 || gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing ||
                 gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Scene names are matched by substring, so both "Reading" and "ReadingNewWords" hide the three
    /// new-word controls.
    /// </summary>
    public void SetVisibilityOnReadingNewWords()
    {
        if (gameManager.scene.Contains("Reading") ||
                 gameManager.scene.Contains("Novel") ||
                 gameManager.scene.Contains("Course") ||
                 gameManager.scene.Contains("ListeningExam") ||
                 gameManager.scene.Contains("ListeningExercise"))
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
    /// Pops the note button in at time 0 and the new-word button at half the duration, both growing
    /// from scale 0 with an OutBack overshoot.
    /// </summary>
    public void PlayFloatingButtonsInAnimation()
    {
        Sequence sequence = DOTween.Sequence();

        noteButton.SetActive(true);
        // Resetting the flag and the sprite starts each round in the unmarked state that
        // SetNoteImage compares against.
        mode.isNoted = false;
        Common.ResetAlpha(noteButton, Common.transparentAlpha);
        noteButton.GetComponent<Image>().sprite = Resources.Load("note1", typeof(Sprite)) as Sprite;
        noteButton.transform.localScale = new Vector2(0, 0);
        Tweener tweener = noteButton.GetComponent<RectTransform>().DOScale(1, Common.durationGameControlsInAnimation).SetEase(Ease.OutBack);
        sequence.Insert(0, tweener);

        // The reading new-words scene stops after the note button, so the new-word button and its
        // count are not animated.
        if (gameManager.scene == "ReadingNewWords")
        {
            return;
        }

        newWordButton.SetActive(true);
        mode.isNewWord = false;
        Common.ResetAlpha(newWordButton, Common.transparentAlpha);
        newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
        newWordButton.transform.localScale = new Vector2(0, 0);
        // The count label is filled only after the pop-in ends, so it does not appear before its
        // button.
        tweener = newWordButton.GetComponent<RectTransform>().DOScale(1, Common.durationGameControlsInAnimation).SetEase(Ease.OutBack).OnComplete(() =>
        {
            SetNewWordCountText();
        });
        // Insert places this tween halfway into the sequence rather than after the note tween.
        sequence.Insert(Common.durationGameControlsInAnimation / 2, tweener);
    }

    /// <summary>
    /// Shows the size of mode.newWords next to the new-word button, except in the scenes where
    /// SetVisibilityOnReadingNewWords hides it.
    /// </summary>
    public void SetNewWordCountText()
    {
        if (gameManager.scene.Contains("Reading") ||
         gameManager.scene.Contains("Novel") ||
         gameManager.scene.Contains("Course") ||
         gameManager.scene.Contains("ListeningExam") ||
         gameManager.scene.Contains("ListeningExercise"))
        {
            // do nothing
            return;
        }

        newWordsCountText.SetActive(true);
        newWordsCountText.GetComponent<Text>().text = mode.newWords.Count.ToString();
        Common.SetFontSize(newWordsCountText, 0.8f);
    }

    /// <summary>
    /// Sets mode.isNewWord from list membership and updates the icon: "newword" marks a new word
    /// and "newword1" an unmarked one.
    /// </summary>
    public void SetNewWordImage()
    {
        if (mode.newWords.Contains(mode.currentWord))
        {
            mode.isNewWord = true;
            // When the state matches the previous word, the sprite is swapped at once; when it
            // changes, the button spins 360 degrees and swaps at the end. For example, if the last
            // word was unmarked and this one is in the list, it spins and then shows "newword".
            if (mode.isNewWordLastWord)
            {
                newWordButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            }
            else
            {
                newWordButton.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
            {
                newWordButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            });
            }
        }
        else
        {
            mode.isNewWord = false;
            // Mirror case: staying unmarked swaps directly, while changing from marked spins
            // first.
            if (!mode.isNewWordLastWord)
            {
                newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            }
            else
            {
                newWordButton.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
            {
                newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            });
            }
        }
    }

    /// <summary>
    /// Looks up a stored note for the selected word and sets mode.isNoted and the note icon with
    /// the same spin-on-change rule as SetNewWordImage.
    /// </summary>
    public void SetNoteImage()
    {
        string word = wordButton.GetComponentInChildren<Text>().text;
        string note = string.Empty;

        if (mode.hasGrade)
        {
            // The key uses modeIndex modulo 100, plus textbook, grade and term for graded modes;
            // for a non-graded mode 603 and the word "cat" the key is "WordNote3cat".
            note = PlayerPrefs.GetString("WordNote" + mode.modeIndex % 100 + mode.textbook + mode.grade + mode.term + word);
        }
        else
        {
            note = PlayerPrefs.GetString("WordNote" + mode.modeIndex % 100 + word);
        }

        // A missing key returns an empty string, and the "norecord" value is also treated as no
        // note.
        if (note != string.Empty && note != "norecord")
        {
            mode.isNoted = true;
            if (mode.isNotedLastWord)
            {
                noteButton.GetComponent<Image>().sprite = Resources.Load("note", typeof(Sprite)) as Sprite;
            }
            else
            {
                noteButton.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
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
                noteButton.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
                {
                    noteButton.GetComponent<Image>().sprite = Resources.Load("note1", typeof(Sprite)) as Sprite;
                });
            }
        }
    }

    /// <summary>
    /// Refuses only when there is no local pronunciation and no network connection; otherwise it
    /// plays through gameManager, honoring the Sound preference.
    /// </summary>
    private void PlayWordAudio(string word)
    {
        if (!gameManager.HasPronunciation(word) && Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = "播放" + word + "的发音需要连接到网络，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 4f);

            return;
        }

        // A Sound preference of 1 means enabled; any other value, including the missing-key
        // default 0, disables it.
        bool isSoundPlay = PlayerPrefs.GetInt("Sound") == 1 ? true : false;
        gameManager.PlayWordAudio(word, 0f, isSoundPlay);
    }

    /// <summary>
    /// Toggles the selected word in the new-words list, keeping mode.newWords and the manager's
    /// per-mode list in step, then updates the icon, the fly animation and the count.
    /// </summary>
    public void OnNewWordClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");

        string word = wordButton.GetComponentInChildren<Text>().text;

        if (word == string.Empty)
        {
            ShowDictTipText("请在选择单词之后加入生词本。");

            return;
        }

        bool isSoundPlay = PlayerPrefs.GetInt("Sound") == 1 ? true : false;

        PlayWordAudio(word);

        // The toggle direction comes from mode.isNewWord, which SetNewWordImage and this method
        // keep current.
        if (mode.isNewWord)
        {
            mode.isNewWord = false;

            mode.newWords.Remove(word);
            // The manager's lists are indexed by modeIndex minus 600, so mode 603 uses slot 3.
            gameManager.newWordsSymbol[mode.modeIndex - 600].Remove(word);

            newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;

            PlayDeselectedWordAnimation(word);
        }
        else
        {
            mode.isNewWord = true;

            // The membership check stops a word from being added twice when the flag and the list
            // disagree.
            if(!mode.newWords.Contains(word))
            {
                mode.newWords.Add(word);
                gameManager.newWordsSymbol[mode.modeIndex - 600].Add(word);
            }
            
            newWordButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;

            PlaySelectedWordAnimation(word);
        }

        SetNewWordCountText();
    }

    /// <summary>
    /// Clones the newScoreText template as a temporary label that flies from the word button to the
    /// new-words button, then shrinks and is destroyed.
    /// </summary>
    private void PlaySelectedWordAnimation(string selectWord)
    {
        GameObject selectWordTempGameObject = Instantiate(newScoreText) as GameObject;
        selectWordTempGameObject.GetComponent<Text>().text = selectWord;
        selectWordTempGameObject.GetComponent<Text>().color = Common.colorPartWord;
        selectWordTempGameObject.SetActive(true);
        selectWordTempGameObject.transform.SetParent(gameObject.transform);
        selectWordTempGameObject.transform.position = wordButton.transform.position;
        // Starts at 4 times its normal scale.
        Vector2 vectorScale = new Vector2(1f, 1f) * 4;
        selectWordTempGameObject.transform.localScale = vectorScale;
        Common.SetFontSize(selectWordTempGameObject, 0.5f);

        Vector2 toPosition = newWordsAddButton.transform.position;
        float durationTime = 0.6f;

        selectWordTempGameObject.GetComponent<RectTransform>().DOMove(toPosition, durationTime).OnComplete(() =>
        {
            // After the 0.6 s move, it shrinks to 0 over 1 s and only then destroys the clone.
            selectWordTempGameObject.GetComponent<RectTransform>().DOScale(0, 1).OnComplete(() =>
            {
                Destroy(selectWordTempGameObject);
            });
        });
    }

    /// <summary>
    /// Reverse flight, from the new-words button back to the word button; the clone is destroyed on
    /// arrival without shrinking.
    /// </summary>
    private void PlayDeselectedWordAnimation(string selectWord)
    {
        GameObject selectWordTempGameObject = Instantiate(newScoreText) as GameObject;
        selectWordTempGameObject.GetComponent<Text>().text = selectWord;
        selectWordTempGameObject.GetComponent<Text>().color = Common.colorPartWord;
        selectWordTempGameObject.SetActive(true);
        selectWordTempGameObject.transform.SetParent(gameObject.transform);
        selectWordTempGameObject.transform.position = newWordsAddButton.transform.position;
        Vector2 vectorScale = new Vector2(1f, 1f) * 4;
        selectWordTempGameObject.transform.localScale = vectorScale;
        Common.SetFontSize(selectWordTempGameObject, 0.5f);

        Vector2 toPosition = wordButton.transform.position;
        float durationTime = 0.6f;

        selectWordTempGameObject.GetComponent<RectTransform>().DOMove(toPosition, durationTime).OnComplete(() =>
        {
            Destroy(selectWordTempGameObject);
        });
    }

    /// <summary>
    /// Opens the note panel for the selected word, passing the mode's grade context so notes are
    /// stored under the same keys SetNoteImage reads.
    /// </summary>
    public void OnNoteClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");

        string option = wordButton.GetComponentInChildren<Text>().text;

        if (option == string.Empty)
        {
            ShowDictTipText("请在选择单词之后添加笔记。");

            return;
        }

        string word = mode.GetPhonogramAndTranslation(option);

        Note notePanel = gameManager.notePanel.GetComponent<Note>();
        notePanel.gameManager = gameManager;
        // noteType "Symbol" identifies this screen's notes to the note panel.
        notePanel.noteType = "Symbol";
        notePanel.isFromSearch = false;
        notePanel.mode = mode;
        notePanel.hasGrade = mode.hasGrade;
        notePanel.textbook = mode.textbook;
        notePanel.grade = mode.grade;
        notePanel.term = mode.term;
        notePanel.option = option;
        notePanel.words = mode.words;
        notePanel.displayFrom = "SymbolAccent";
        notePanel.PlayInAnimation();
    }

    /// <summary>
    /// The click sound and the tip are both suppressed while isDiskAnimating is set; the tip itself
    /// is handled by mode through IEventHandler.
    /// </summary>
    public void OnTipClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        PlaySoundAudio("button_click");

        if (isDiskAnimating)
        {
            return;
        }

        // A direct cast, so a mode that does not implement IEventHandler throws
        // InvalidCastException here.
        IEventHandler iEventHandler = (IEventHandler)mode;
        iEventHandler.OnTipClick();
    }

    /// <summary>
    /// A sound wrapper that stays silent during the disk animation; some handlers call
    /// Common.PlaySoundAudio directly and bypass this check.
    /// </summary>
    private void PlaySoundAudio(string audio)
    {
        if (isDiskAnimating)
        {
            return;
        }

        Common.PlaySoundAudio(audio);
    }

    /// <summary>
    /// Each press closes only the topmost open layer and returns; the screen is left only when
    /// nothing is open.
    /// </summary>
    public void OnReturnClick()
    {
        // The share and VIP overlays block the return press completely instead of being closed by
        // it.
        if (gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing ||
                 gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return;
        }

        if (gameManager.tipPanel.GetComponent<Tip>().isShowing)
        {
            gameManager.tipPanel.GetComponent<Tip>().Hide();

            return;
        }

        if (gameManager.tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().isShowing)
        {
            gameManager.tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().Hide();

            return;
        }

        if (gameManager.isSpellShowing)
        {
            gameManager.spellPanel.GetComponent<Spell>().OnHideClick();

            return;
        }

        // A dictionary fan open on the word-pass panel is closed before this screen's own fans.
        WordPass wordPassPanel = gameManager.wordPassPanel.GetComponent<WordPass>();
        if (wordPassPanel.isShowing && wordPassPanel.dictsOut)
        {
            wordPassPanel.HideDictControls();
            return;
        }

        if (dictsOut)
        {
            HideDictControls();
            return;
        }

        if (moreOut)
        {
            HideMoreControls();
            return;
        }

        // Changed new words are saved and synced before the mode clears its state, so the changes
        // are not lost.
        if (gameManager.mode != null)
        {
            // save and sync new words
            if (mode.IsNewWordsUpdated())
            {
                mode.SaveNewWords();
                mode.SyncNewWords();
            }
            mode.ClearOnReturn();
        }

        // gameManager.display is restored from displayFrom after the screen and the word-pass
        // panel are hidden.
        gameObject.SetActive(false);
        wordPassPanel.Hide();
        gameManager.display = displayFrom;

        // This route returns early, so no achievement or play-time stat is submitted for a
        // new-words session.
        if (isNewWords)
        {
            NewWordsLevelChoose newWordsLevelChoosePanel = gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>();
            newWordsLevelChoosePanel.gameManager = gameManager;
            newWordsLevelChoosePanel.displayFrom = "SymbolAccent";
            newWordsLevelChoosePanel.Show();
            Hide();

            PlayerPrefs.SetString("NewWordsSelect", "Symbol");
            gameManager.modeSymbolAccentNewWords.ClearNewWordsContainer();

            return;
        }

        // An achievement is submitted only if the stored score changed since Show and the scene is
        // Symbol with type Accent, using the graded call for graded modes.
        scoreOut = PlayerPrefs.GetInt("Score");
        if (scoreIn != scoreOut)
        {
            // submit achievement to server
            if (gameManager.scene == "Symbol" && gameManager.symbolType == "Accent")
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
        }

        // submit play time to server
        gameManager.GetComponent<Network>().SubmitPlayTimeStatToServer(startTime, gameManager.scene, Common.degrees[mode.modeIndex % 100]);

        // The scene and type are reset before ChooseLevel, and the level chooser is told not to
        // play its entry animation.
        gameManager.levelChoosePanel.GetComponent<LevelChoose>().playInAnimation = false;
        gameManager.scene = "Symbol";
        gameManager.symbolType = "Accent";

        // return to level choose
        gameManager.ChooseLevel(mode);
    }

    /// <summary>
    /// Marks the new-words selection as Symbol, clears the symbol-accent new-words container, and
    /// opens the add panel with the mode's grade context.
    /// </summary>
    public void OnNewWordsAddClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        PlaySoundAudio("button_click");

        PlayerPrefs.SetString("NewWordsSelect", "Symbol");
        gameManager.modeSymbolAccentNewWords.ClearNewWordsContainer();

        NewWordsAdd newWordsAddPanel = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
        newWordsAddPanel.gameManager = gameManager;
        // The panel receives the mode's list object itself, not a copy.
        newWordsAddPanel.newWordsSymbol = mode.newWords;
        newWordsAddPanel.hasGrade = mode.hasGrade;
        newWordsAddPanel.textbook = mode.textbook;
        newWordsAddPanel.grade = mode.grade;
        newWordsAddPanel.term = mode.term;
        newWordsAddPanel.displayFrom = "SymbolAccent";
        newWordsAddPanel.PlayInAnimation();
    }

    /// <summary>
    /// Opens the share target picker; the bonus is granted later through CallbackOnShare.
    /// </summary>
    public void OnShareClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        PlaySoundAudio("button_click");

        ShareSelect shareSelectPanel = gameManager.shareSelectPanel.GetComponent<ShareSelect>();
        shareSelectPanel.gameManager = gameManager;
        shareSelectPanel.displayFrom = "SymbolAccent";
        shareSelectPanel.PlayInAnimation();
    }

    /// <summary>
    /// Grants the share bonus at most once per calendar day.
    /// </summary>
    public void CallbackOnShare()
    {
        DateTime lastShareDate = Common.ParseDateTime("LastShareDate");

        // Only dates are compared: a share at 09:00 and another at 21:00 on the same day give no
        // second bonus, while any share on a later day does.
        if (DateTime.Now.Date <= lastShareDate.Date)
        {
            return;
        }

        // The new date is stored before the animation starts, so a repeated callback on the same
        // day returns early.
        PlayerPrefs.SetString("LastShareDate", DateTime.Now.ToString());

        ShareSelect shareSelect = gameManager.shareSelectPanel.GetComponent<ShareSelect>();
        // The bonus flies from the button of the chosen share type, the "qq" type or otherwise the
        // other button.
        Vector2 positionFrom = shareSelect.shareType == "qq"
            ? shareSelect.qqButton.transform.position
            : shareSelect.wechatButton.transform.position;

        PlayBonusAnimation(positionFrom, Common.shareBonus);

        string shareType = gameManager.shareSelectPanel.GetComponent<ShareSelect>().shareType;
        // The description label reports the share target and the bonus amount.
        string message = string.Format("成功分享到{0}，赠送{1}分", shareType == "qq" ? "QQ" : "微信", Common.shareBonus);
        descriptionText.GetComponent<Text>().text = message;
    }

    /// <summary>
    /// Shows "+bonus" at the source point, shrinks it to half size while it moves to the cached
    /// origin over 1.5 s, then shrinks it to 0 over 1 s.
    /// </summary>
    private void PlayBonusAnimation(Vector2 positionFrom, int bonus)
    {
        animateBonusText.GetComponent<Text>().text = "+" + bonus;
        Common.SetFontSize(animateBonusText, 0.6f);
        animateBonusText.transform.localScale = new Vector2(1f, 1f);
        animateBonusText.transform.position = positionFrom;
        animateBonusText.GetComponent<RectTransform>().DOScale(0.5f, 1.5f).SetEase(Ease.InOutSine);
        animateBonusText.GetComponent<RectTransform>().DOMove(originPositionOfAnimateBonusText, 1.5f).SetEase(Ease.InOutSine).OnComplete((() =>
        {
            animateBonusText.GetComponent<RectTransform>().DOScale(0, 1).OnComplete(() =>
            {
                // The score is credited only after both tweens finish, so it changes when the
                // label disappears.
                gameManager.UpdateScore(bonus, true);
            });
        }));
    }
  
    /// <summary>
    /// Closes the more fan and opens the free panel.
    /// </summary>
    public void OnFreeClick()
    {
        if (!IsClickValid())
        {
            return;
        }
 
        PlaySoundAudio("button_click");

        HideMoreControls();

        Free freePanel = gameManager.freePanel.GetComponent<Free>();
        freePanel.gameManager = gameManager;
        freePanel.displayFrom = "SymbolAccent";
        freePanel.PlayInAnimation();
    }

    /// <summary>
    /// Each dictionary handler passes its own key to ProcessDictClick, which builds the lookup URL
    /// from it.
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
    /// Shows a tip at full opacity that fades out over 3 s, then deactivates it and asks mode to
    /// blink the part-word image.
    /// </summary>
    private void ShowDictTipText(string message){
        
        dictTipText.SetActive(true);
        Common.ResetTextAlpha(dictTipText.GetComponent<Text>(), 1f);
        dictTipText.GetComponent<Text>().text = message;
        Common.SetFontSize(dictTipText, 0.5f);

        dictTipText.GetComponent<Text>().DOFade(0, 3).OnComplete(() =>
        {
            dictTipText.SetActive(false);
            mode.InvokeBlinkPartWordImage(0);
        });
    }

    /// <summary>
    /// A variant with a fixed message and a 2 s fade; on completion it only triggers the blink.
    /// </summary>
    private void ShowDictTipText()
    {
        dictTipText.SetActive(true);
        Common.ResetTextAlpha(dictTipText.GetComponent<Text>(), 1f);
        dictTipText.GetComponent<Text>().text = "请选择单词";
        Common.SetFontSize(dictTipText, 0.5f);

        dictTipText.GetComponent<Text>().DOFade(0, 2).OnComplete(() =>
        {
            mode.InvokeBlinkPartWordImage(0);
        });
    }

    /// <summary>
    /// Looks up the selected word in the chosen dictionary through a web view, closing the fan
    /// first.
    /// </summary>
    private void ProcessDictClick(string dict)
    {
        if (!IsClickValid())
        {
            return;
        }

        string word = wordButton.GetComponentInChildren<Text>().text;

        // With no word selected, the tip appears and no click sound plays.
        if(word == null || word == string.Empty)
        {
            ShowDictTipText();

            return;
        }

        PlaySoundAudio("button_click");

        string dictURL = Common.GetDictURL(dict, word);

        HideDictControls();

        Common.OpenWebView(dictURL);
    }

    /// <summary>
    /// Toggles the dictionary fan according to dictsOut.
    /// </summary>
    public void OnDictClick()
    {
        if (!IsClickValid())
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
    /// Fans the dictionary buttons out from the toggle button and fades the floating buttons to 0
    /// so they do not overlap.
    /// </summary>
    public void ShowDictControls()
    {
        if (dictsOut)
        {
            return;
        }
        dictsOut = true;

        GameObject dictControl;
        // This relies on InitDictPositions having run; index 0 is the toggle button's resting
        // spot.
        Vector2 positionFrom = dictPositions[0];
        Vector2 positionTo;

        float unitDuration = 0.1f;

        // The last control is faded to 0 when the fan hides, so its alpha is restored here and
        // again when each move completes.
        Common.ResetAlpha(dictControls[dictControls.Length-1], 1f);

        noteButton.GetComponent<Image>().DOFade(0, 0.5f);
        newWordButton.GetComponent<Image>().DOFade(0, 0.5f);
        newWordsCountText.GetComponent<Text>().DOFade(0, 0.5f);

        for (int i = 1; i < dictControls.Length; i++)
        {
            dictControl = dictControls[i];
            dictControl.SetActive(true);
            dictControl.transform.position = positionFrom;

            positionTo = dictPositions[i];

            float duration;
            if (i == 1)
            {
                duration = unitDuration;
            }
            else
            {
                // Duration scales with horizontal distance so every button moves at the speed of
                // the first: origin x 100, first target x 200 and a target at x 400 give 0.1 × 300
                // / 100 = 0.3 s.
                duration = unitDuration * (positionTo.x - positionFrom.x) / (dictPositions[1].x - positionFrom.x);
            }

            dictControl.GetComponent<RectTransform>().DOMove(positionTo, duration).OnComplete(() =>
            {
                Common.ResetAlpha(dictControls[dictControls.Length - 1], 1f);
            });
        }
    }

    /// <summary>
    /// Restores the floating buttons to the shared transparent alpha and collapses the fan in a
    /// coroutine.
    /// </summary>
    public void HideDictControls()
    {
        if (!dictsOut)
        {
            return;
        }
        dictsOut = false;

        // Common.transparentAlpha matches the level PlayFloatingButtonsInAnimation gives these
        // buttons.
        noteButton.GetComponent<Image>().DOFade(Common.transparentAlpha, 0.5f);
        newWordButton.GetComponent<Image>().DOFade(Common.transparentAlpha, 0.5f);
        newWordsCountText.GetComponent<Text>().DOFade(Common.transparentAlpha, 0.5f);

        StartCoroutine(HideDictControlsInTime());
    }

    /// <summary>
    /// Steps from the last control toward index 1, waiting 0.07 s between steps; with six controls
    /// that is five steps, about 0.35 s.
    /// </summary>
    private IEnumerator HideDictControlsInTime()
    {
        float durationUnit = 0.07f;
        float maxDuration = 0.7f;

        Vector2 endPosition = dictPositions[0];

        for (int i = dictControls.Length - 1; i >= 1; i--)
        {
            GameObject dict = dictControls[i];
            Vector2 startPosition = dictPositions[i];
            
            // Only the last control slides back to the toggle over 0.7 s and then fades out over
            // 0.4 s; the others vanish at once.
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
    /// Submits an achievement on every press before toggling the more fan.
    /// </summary>
    public void OnMoreButtonClick()
    {
        if (!IsClickValid())
        {
            return;
        }
 
        PlaySoundAudio("button_click");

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
    /// Same fan-out as ShowDictControls, but it dims the description and word labels to 0.2 alpha
    /// instead of fading the floating buttons.
    /// </summary>
    public void ShowMoreControls()
    {
        if (moreOut)
        {
            return;
        }
        moreOut = true;

        GameObject moreControl;
        Vector2 positionFrom = morePositions[0];
        Vector2 positionTo;

        float unitDuration = 0.1f;

        Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 0.2f);
        Common.ResetTextAlpha(wordText.GetComponent<Text>(), 0.2f);

        Common.ResetAlpha(moreControls[moreControls.Length-1], 1f);

        for (int i = 1; i < moreControls.Length; i++)
        {
            moreControl = moreControls[i];
            moreControl.SetActive(true);
            moreControl.transform.position = positionFrom;

            positionTo = morePositions[i];

            float duration;
            if (i == 1)
            {
                duration = unitDuration;
            }
            else
            {
                // Durations are proportional to horizontal distance, so all buttons move at the
                // speed of the first; the first takes 0.1 s.
                duration = unitDuration * (positionTo.x - positionFrom.x) / (morePositions[1].x - positionFrom.x);
            }

            moreControl.GetComponent<RectTransform>().DOMove(positionTo, duration).OnComplete(() =>
            {
                Common.ResetAlpha(moreControls[moreControls.Length - 1], 1f);
            });
        }
    }

    /// <summary>
    /// Restores the description and word labels to full opacity and collapses the fan.
    /// </summary>
    public void HideMoreControls()
    {
        if (!moreOut)
        {
            return;
        }
        moreOut = false;

        Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 1);
        Common.ResetTextAlpha(wordText.GetComponent<Text>(), 1);

        StartCoroutine(HideMoreControlsInTime());
    }

    /// <summary>
    /// Same staggered collapse as the dictionary fan, but the last control slides back in 0.4 s.
    /// </summary>
    private IEnumerator HideMoreControlsInTime()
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
    /// Sets the scene to "Reading" before opening the reading picker, and closes the more fan.
    /// </summary>
    public void OnReadingClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");

        // The scene is changed before the picker opens; OnReturnClick later resets it to "Symbol".
        gameManager.scene = "Reading";

        ReadingSelect readingSelect = gameManager.readingSelectPanel.GetComponent<ReadingSelect>();
        HideMoreControls();
        readingSelect.gameManager = gameManager;
        readingSelect.displayFrom = "SymbolAccent";
        readingSelect.PlayInAnimation();
    }

    /// <summary>
    /// Closes the more fan and opens the ranking panel, which returns to this screen.
    /// </summary>
    public void OnRankingClick()
    {
        if (!IsClickValid())
        {
            return;
        }
 
        PlaySoundAudio("button_click");

        HideMoreControls();

        string userId = PlayerPrefs.GetString("UserId");

        Ranking rankingControlPanel = gameManager.rankingPanel.GetComponent<Ranking>();

        rankingControlPanel.gameManager = gameManager;
        rankingControlPanel.displayFrom = "SymbolAccent";
        rankingControlPanel.PlayInAnimation();
    }

    /// <summary>
    /// Closes the more fan and opens the competition picker.
    /// </summary>
    public void OnCompetitionClick()
    {
        if (!IsClickValid())
        {
            return;
        }
 
        PlaySoundAudio("button_click");

        HideMoreControls();

        CompetitionSelect competitionSelectPanel = gameManager.competitionSelectPanel.GetComponent<CompetitionSelect>();
        competitionSelectPanel.gameManager = gameManager;
        competitionSelectPanel.displayFrom = "SymbolAccent";
        competitionSelectPanel.PlayInAnimation();
    }

    /// <summary>
    /// Closes the more fan and opens settings; the click sound here ignores isDiskAnimating.
    /// </summary>
    public void OnSettingsClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");

        HideMoreControls();

        Settings settingsPanel = gameManager.settingsPanel.GetComponent<Settings>();
        settingsPanel.gameManager = gameManager;
        settingsPanel.displayFrom = "SymbolAccent";
        settingsPanel.PlayInAnimation();
    }

    /// <summary>
    /// Opens the profile panel without closing any open fan.
    /// </summary>
    public void OnMeClick()
    {
        if (!IsClickValid())
        {
            return;
        }
 
        PlaySoundAudio("button_click");

        Me mePanel = gameManager.mePanel.GetComponent<Me>();
        mePanel.gameManager = gameManager;
        mePanel.displayFrom = "SymbolAccent";
        mePanel.PlayInAnimation();
    }

}
