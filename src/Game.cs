/*
 * Runs the in-level screen of a word game: it lays out and animates the header, bottom, operation
 * and floating buttons, fills the level and score text, and sends each button click to a panel
 * reached through gameManager. The dictionary and "more" menus fan out by sliding each child from
 * the first control's recorded position to its own, so InitDictPositions and InitMorePositions
 * must run while the controls sit at their layout spots, before either menu opens. Most click
 * handlers first ask IsClickValid and do nothing while a blocking overlay is showing. The selected
 * word, the new-word list and the note and new-word flags live on mode, while score, sound and
 * notes live in PlayerPrefs. Show records the entry time and score, and OnReturnClick uses them to
 * decide what to submit before going back to a level chooser.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// MonoBehaviour on the game panel object; Show and Hide switch that whole object on and off
/// together with isShowing, and Start sizes the controls on the object's first activation.
/// </summary>
public class Game : MonoBehaviour
{
    //是否显示字典按钮列表
    public bool dictsOut = false;
    //是否显示更多按钮列表
    public bool moreOut = false;

    public GameObject translationPanel;
    public GameObject translationText;
    public GameObject levelText;
    public GameObject returnButton;
    public GameObject meButton;
    public GameObject coinImage;
    public GameObject scoreText;
    public GameObject remainText;
    public GameObject descriptionText;
    public GameObject tipButton;
    public GameObject newWordsAddButton;
    public GameObject shareButton;
    public GameObject wordButton;
    public GameObject wordShakeText;
    public GameObject letterText;
    public GameObject pentagramImage;
    public GameObject dictTipText;
    //字典
    public GameObject dictButton;
    public GameObject dictYoudaoButton;
    public GameObject dictJinshanButton;
    public GameObject dictHaiciButton;
    public GameObject dictBingButton;
    public GameObject dictCambridgeButton;
    public GameObject dictOxfordButton;
    //生词
    public GameObject newWordButton;
    //笔记
    public GameObject noteButton;
    //更多
    public GameObject moreButton;
    public GameObject rankingButton;
    public GameObject readingButton;
    public GameObject competitionButton;
    public GameObject settingsButton;
    public GameObject storeButton;
    public GameObject translationScrollView;

    public GameObject rootWordPanel;
    public GameObject partWordImage;
    public GameObject partWordButton;

    public GameObject newScoreText;
    public GameObject animateBonusText;
    /// <summary>
    /// Target that the share bonus text flies to in PlayBonusAnimation; it stays at the zero vector
    /// until InitOriginPositionOfAnimateBonusText records the real spot.
    /// </summary>
    public Vector2 originPositionOfAnimateBonusText;

    public GameObject newWordsCountText;

    public GameObject bottomPanel;
    public GameObject wordSpellButton;
    public GameObject phonogramSpellButton;

    /// <summary>
    /// World positions of dictControls in array order, captured once by InitDictPositions. Index 0
    /// is dictButton, the anchor every other button fans out from. The list is empty until that
    /// call, so ShowDictControls and HideDictControlsInTime index it out of range if they run
    /// first.
    /// </summary>
    private List<Vector2> dictPositions = new List<Vector2>();

    /// <summary>
    /// Same role as dictPositions for moreControls; index 0 is moreButton's position.
    /// </summary>
    private List<Vector2> morePositions = new List<Vector2>();


    public GameManager gameManager { get; set; }

    [HideInInspector]
    public string display = "Game";


    /// <summary>
    /// Display name to go back to; OnReturnClick copies it into gameManager.display.
    /// </summary>
    public string displayFrom;

    /// <summary>
    /// Current level mode. It supplies the selected word, the word and new-word lists and the note
    /// flags, and OnTipClick casts it to IEventHandler.
    /// </summary>
    public Mode mode;

    public bool isShowing = false;
    /// <summary>
    /// When true, leaving the level opens the new-words level chooser and skips the achievement and
    /// play-time submissions.
    /// </summary>
    public bool isNewWords = false;
    /// <summary>
    /// Score read from PlayerPrefs when Show runs; OnReturnClick compares it with scoreOut so that
    /// an achievement is sent only when the score changed during the visit.
    /// </summary>
    public int scoreIn;
    public int scoreOut;

    /// <summary>
    /// Set by Show and sent as the session start with the play-time stat when the player leaves.
    /// </summary>
    public DateTime startTime;

    void Start()
    {
        // Runs once, on the first activation, so controls get their size before any in-animation
        // reads their rect widths.
        InitControlsSize();
    }

    void Update()
    {

    }

    /// <summary>
    /// Builds a new array on each read from the current field values. Together with dictControls
    /// and moreControls it makes up everything HideUIControls switches off.
    /// </summary>
    public GameObject[] uIControls
    {
        get
        {
            return new GameObject[] { levelText, returnButton, meButton, coinImage,scoreText,remainText,descriptionText,translationText,
                tipButton,newWordsAddButton,shareButton,wordButton,dictTipText,newWordButton,noteButton,newWordsCountText,wordSpellButton,phonogramSpellButton};
        }
    }

    public GameObject[] dictControls
    {
        get
        {
            // Order matters: index 0 must be dictButton, the fan anchor, and this order must match
            // dictPositions. The last entry is the one HideDictControlsInTime slides back and
            // fades out; the others it simply deactivates.
            return new GameObject[] { dictButton,dictYoudaoButton,dictJinshanButton,dictBingButton,dictOxfordButton,dictCambridgeButton};
        }
    }

    public GameObject[] moreControls
    {
        get
        {
            // Same layout rules as dictControls: moreButton is the anchor at index 0, and the last
            // entry, settingsButton, is the one that slides back on hide.
            return new GameObject[] { moreButton,rankingButton,competitionButton,readingButton,storeButton,settingsButton};
        }
    }

    public GameObject[] operationButtons
    {
        get
        {
            // PlayOperationButtonsInAnimation indexes this array through OperationButton values,
            // so reordering it changes which button gets which label.
            return new GameObject[] { tipButton, newWordsAddButton, shareButton};
        }
    }

    /// <summary>
    /// Deactivates every control in the three arrays. The dictsOut and moreOut flags are not
    /// touched here.
    /// </summary>
    public void HideUIControls()
    {
        foreach(GameObject control in uIControls)
        {
            control.SetActive(false);
        }
        foreach(GameObject control in dictControls)
        {
            control.SetActive(false);
        }
        foreach(GameObject control in moreControls)
        {
            control.SetActive(false);
        }
    }


    /// <summary>
    /// Records positions only on the first call and keeps that capture afterwards, so it has to run
    /// while every dict control is still at its layout position and not while the menu is fanned
    /// out or moving.
    /// </summary>
    public void InitDictPositions()
    {
        if (dictPositions.Count != 0)
        {
            return;
        }
        foreach (GameObject dict in dictControls)
        {
            dictPositions.Add(dict.transform.position);
        }
    }

    public void InitOriginPositionOfAnimateBonusText()
    {
        // Captures the current position each time it is called, unlike the two list initializers
        // around it.
        originPositionOfAnimateBonusText = animateBonusText.transform.position;
    }

    public void InitMorePositions()
    {
        if (morePositions.Count != 0)
        {
            return;
        }
        foreach (GameObject more in moreControls)
        {
            morePositions.Add(more.transform.position);
        }
    }

    /// <summary>
    /// Fills the texts first so the header slides in already filled. Each of the five controls is
    /// activated, lifted by Screen.height and tweened back down to its own y.
    /// </summary>
    public void PlayHeadersInAnimation()
    {
        SetTexts();

        GameObject[] controlsInAnimation = new GameObject[] { returnButton,meButton,levelText,coinImage,scoreText};
        foreach (GameObject control in controlsInAnimation)
        {
            control.SetActive(true);
            Vector2 positionOfControl = control.transform.position;
            // For example, a control at y 1800 on a screen 1920 high starts at 3720 and drops back
            // to 1800 over Common.durationGameControlsInAnimation.
            control.transform.position = new Vector2(positionOfControl.x, Screen.height + positionOfControl.y);
            control.GetComponent<RectTransform>().DOMoveY(positionOfControl.y, Common.durationGameControlsInAnimation);
        }
    }

    public void PlayBottomsInAnimation()
    {
        // The bottom panel is split into 7 equal units: each button is 2 units wide and 1 tall,
        // the phonogram button starts 1 unit in and the word button 4 units in, giving 1+2+1+2+1 =
        // 7. For example, a width of 1050 gives a unit of 150, buttons of 300 by 150, the
        // phonogram button at 150 to 450 and the word button at 600 to 900.
        float widthOfBottomPanel = bottomPanel.GetComponent<RectTransform>().rect.width;
        float unitWidth = widthOfBottomPanel / 7;
        float width = unitWidth*2;
        float y = unitWidth;
        RectTransform rectTransform = phonogramSpellButton.GetComponent<RectTransform>();
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, y);
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, unitWidth, width);
        // Top inset of one tenth of a unit, 15 in the example above.
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, unitWidth / 10, y);
        rectTransform = wordSpellButton.GetComponent<RectTransform>();
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, y);
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, unitWidth * 4, width);
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, unitWidth / 10, y);

        wordSpellButton.SetActive(true);
        wordSpellButton.GetComponentInChildren<Text>().text = "单词拼写";
        // Alpha is set to 0 first so the label fades in from invisible to 0.6 over half a second;
        // without this it would fade from whatever alpha it already had.
        Common.ResetTextAlpha(wordSpellButton.GetComponentInChildren<Text>(), 0);
        wordSpellButton.GetComponentInChildren<Text>().DOFade(0.6f,0.5f);
        Common.SetFontSizeByPixel(wordSpellButton,58);


        phonogramSpellButton.SetActive(true);
        phonogramSpellButton.GetComponentInChildren<Text>().text = "音标拼写";
        Common.ResetTextAlpha(phonogramSpellButton.GetComponentInChildren<Text>(), 0);
        phonogramSpellButton.GetComponentInChildren<Text>().DOFade(0.6f,0.5f);
        Common.SetFontSizeByPixel(phonogramSpellButton, 58);
    }

    public void InitControlsSize()
    {
        // Base size for the square menu and floating buttons, one 10.5th of the screen width; for
        // example, 1080 pixels give about 102.9.
        float sizeOfGameControl = Screen.width*1.0f / 10.5f;
        for(int i=0;i< moreControls.Length; i++)
        {
            Common.SetControlSize(moreControls[i], sizeOfGameControl);
        }
        for (int i = 0; i < dictControls.Length; i++)
        {
            Common.SetControlSize(dictControls[i], sizeOfGameControl);
        }
        Common.SetControlSize(newWordButton, sizeOfGameControl);
        Common.SetControlSize(noteButton, sizeOfGameControl);
        Common.SetControlSize(meButton, sizeOfGameControl);
        // The return button has its own divisor, Common.widthReturnButtonUnit, instead of the
        // shared base size.
        Common.SetControlSize(returnButton, Screen.width * 1.0f / Common.widthReturnButtonUnit);
        for (int i = 0; i < operationButtons.Length; i++)
        {
            GameObject operationButton = operationButtons[i];
            RectTransform rectTransform = operationButton.GetComponent<RectTransform>();
            // Operation buttons are 1.5 base units wide and 1 unit tall, about 154 by 103 on a
            // screen 1080 wide.
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sizeOfGameControl*3.0f/2);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, sizeOfGameControl);
        }
    }

    /// <summary>
    /// Resets the texts shown when a level starts: the level label, the score and the empty word,
    /// shake and translation texts.
    /// </summary>
    public void SetTexts()
    {
        string levelTextString = GetLevelTextString();
        levelText.GetComponent<Text>().text = levelTextString;
        // Labels over 10 characters get the smaller scale. The "\r\n" that graded labels contain
        // counts toward that length, so most two-line labels get 0.65.
        float fontSize = levelTextString.Length > 10 ? 0.65f : 0.8f;
        Common.SetFontSize(levelText, fontSize);

        SetScoreText();

        // An empty wordButton label is how OnNewWordClick, OnNoteClick, OnWordButtonClick and
        // every dictionary handler detect that no word is selected, so clearing it here blocks
        // them until a word is chosen.
        wordButton.GetComponentInChildren<Text>().text = String.Empty;
        Common.SetFontSize(wordButton, 0.5f);

        wordShakeText.GetComponent<Text>().text = String.Empty;
        Common.SetFontSize(wordShakeText, 0.5f);

        translationText.GetComponent<Text>().text = String.Empty;
        Common.SetFontSizeByPixel(translationText, 53);
    }

    public void SetScoreText()
    {
        // Hands gameManager to the ScoreText component, then shows the stored "Score".
        // PlayerPrefs.GetInt returns 0 when the key is absent.
        scoreText.GetComponent<ScoreText>().gameManager = gameManager;
        int scoreFromPlayerPrefs = PlayerPrefs.GetInt("Score");
        scoreText.GetComponent<Text>().text = scoreFromPlayerPrefs.ToString();
        Common.SetFontSize(scoreText, 0.7f);
    }

    /// <summary>
    /// Picks the label from gameManager.scene. Four new-words scenes use fixed text or a mode name
    /// with its spaces removed. A SymbolNewWords scene whose symbolType is not "Words" falls
    /// through to the general branch, like every other scene.
    /// </summary>
    private string GetLevelTextString()
    {
        string levelText = string.Empty;
        if (gameManager.scene =="ReadingNewWords")
        {
            levelText = "阅读理解生词-" +Common.GetModeName(gameManager.modeReadingIndex).Replace(" ", String.Empty);
        }
        else if (gameManager.scene == "SymbolNewWords" && gameManager.symbolType == "Words")
        {
            levelText = "音标生词-" + Common.GetModeName(gameManager.modeSymbolIndex).Replace(" ", String.Empty);
        }
        else if(gameManager.scene == "NovelNewWords")
        {
            levelText = "世界名著生词";
        }
        else if (gameManager.scene == "CourseNewWords")
        {
            levelText = "课程生词";
        }
        else if (gameManager.scene == "ListeningExamNewWords")
        {
            levelText = "听力真题生词";
        }
        else
        {
            // General case: the mode name and the scene name from Common, both with spaces
            // removed, joined directly.
            string levelTextTemp = Common.GetModeName(gameManager.modeIndex).Replace(" ", String.Empty) + Common.GetSceneName().Replace(" ", string.Empty);
            // Graded modes get the textbook name in front and a second line after "\r\n"; the
            // source of that second line depends on modeIndex.
            if (mode.hasGrade)
            {
                if(mode.modeIndex == 15)//新概念第二册需要显示课时
                {
                   // Removes the "新概念" substring from the joined name before the textbook name
                   // goes in front; the second line comes from GetNCEGradePartName with the term.
                   levelTextTemp = Common.GetTextBookName(mode.textbook)+ levelTextTemp.Replace("新概念",string.Empty) +"\r\n" + Common.GetNCEGradePartName(mode.term);
                }else if (mode.modeIndex == 1)
                {
                    // modeIndex 1 passes the term minus one, together with the textbook, to
                    // GetHighGradePartName.
                    levelTextTemp = Common.GetTextBookName(mode.textbook) + levelTextTemp + "\r\n" + Common.GetHighGradePartName(mode.textbook,mode.term-1);
                }
                else
                {
                    levelTextTemp = Common.GetTextBookName(mode.textbook) + levelTextTemp + "\r\n" +Common.GetGradeName(mode.grade) +Common.GetTermName(mode.term);
                }
            }
            // Every branch ends with the level number after a dash; for example, a joined name "X"
            // with currentLevel 3 gives "X-3", and a graded label gets it after its second line.
            levelText = levelTextTemp + "-" + mode.currentLevel.ToString();
        }
        return levelText;
    }

    /// <summary>
    /// Null until PlayCoinAnimation first runs; it keeps the current looping spin so the next call
    /// can stop it.
    /// </summary>
    private Tweener coinTweener;

    public void PlayCoinAnimation()
    {
        // The coin is sized to one 18th of the screen width, 60 on a screen 1080 wide.
        Common.SetControlSize(coinImage,Screen.width/18.0f);
        coinImage.SetActive(true);
        const float ROTATE_NUM = 360;
        // One full turn per animation duration with linear ease and -1 loops, so the coin spins
        // until its tween is killed; the next call kills the one before.
        if (coinTweener != null) {
            coinTweener.Kill();
        }
        // new Vector3(0, 360) leaves z at 0, so the endless turn is about the local Y axis.
        coinTweener = coinImage.GetComponent<RectTransform>().DORotate(new Vector3(0 , ROTATE_NUM), Common.durationGameControlsInAnimation,RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
    }

    public void PlayOperationButtonsInAnimation()
    {
        // Labels are written on every call, before the buttons are activated and slide in.
        operationButtons[(int)OperationButton.OPERATION_BUTTON_TIP].GetComponentInChildren<Text>().text = "提 示";
        operationButtons[(int)OperationButton.OPERATION_BUTTON_ADD].GetComponentInChildren<Text>().text = "生 词";
        operationButtons[(int)OperationButton.OPERATION_BUTTON_SHARE].GetComponentInChildren<Text>().text = "分 享";
        foreach (GameObject operationButton in operationButtons)
        {
            operationButton.SetActive(true);
            Common.SetFontSize(operationButton, 0.5f);
            Vector2 originPosition = operationButton.transform.position;
            float width = operationButton.GetComponent<RectTransform>().rect.width;
            // Puts each button half its width past the right screen edge at its own height, then
            // tweens x back to where it was laid out.
            operationButton.transform.position = new Vector2(Screen.width + width / 2, originPosition.y);
            operationButton.GetComponent<RectTransform>().DOMoveX(originPosition.x, Common.durationGameControlsInAnimation);
        }
    }

    public void PlayDictionaryButtonInAnimation()
    {
        dictButton.SetActive(true);
        Common.ResetAlpha(dictButton, 1);
        Vector2 originPosition = dictButton.transform.position;
        float width = dictButton.GetComponent<RectTransform>().rect.width;
        // Starts half its width past the left screen edge and slides right to its laid-out x;
        // alpha is reset to 1 first so the anchor shows fully.
        dictButton.transform.position = new Vector2(-width / 2, originPosition.y);
        dictButton.GetComponent<RectTransform>().DOMoveX(originPosition.x, Common.durationGameControlsInAnimation);
    }

    public void PlayMoreButtonInAnimation()
    {
        moreButton.SetActive(true);
        Common.ResetAlpha(moreButton, 1);
        Vector2 originPosition = moreButton.transform.position;
        float width = moreButton.GetComponent<RectTransform>().rect.width;
        moreButton.transform.position = new Vector2(-width / 2, originPosition.y);
        moreButton.GetComponent<RectTransform>().DOMoveX(originPosition.x, Common.durationGameControlsInAnimation);
    }

    /// <summary>
    /// Returns false while the word-pass, share-select or VIP-register panel reports isShowing, and
    /// most click handlers stop on that. OnReturnClick does its own checks instead.
    /// </summary>
    public bool IsClickValid()
    {
        if(gameManager.wordPassPanel.GetComponent<WordPass>().isShowing||
            gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing||
            gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The note button pops in from scale 0 with an OutBack ease. The new-word button follows half
    /// a duration later and shows the count only when its pop ends. Both are reset to their
    /// unselected sprite, a faint alpha and a false flag on mode.
    /// </summary>
    public void PlayFloatingButtonsInAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        //笔记
        noteButton.SetActive(true);
        mode.isNoted = false;
        Common.ResetAlpha(noteButton,Common.transparentAlpha);
        noteButton.GetComponent<Image>().sprite = Resources.Load("note1", typeof(Sprite)) as Sprite;
        noteButton.transform.localScale = new Vector2(0, 0);
        Tweener noteTweener = noteButton.GetComponent<RectTransform>().DOScale(1, Common.durationGameControlsInAnimation).SetEase(Ease.OutBack);
        sequence.Insert(0, noteTweener);
        //生词
        if (gameManager.scene == "ReadingNewWords") {
            return;
        }
        newWordButton.SetActive(true);
        mode.isNewWord = false;
        Common.ResetAlpha(newWordButton, Common.transparentAlpha);
        newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
        newWordButton.transform.localScale = new Vector2(0, 0);
        noteTweener = newWordButton.GetComponent<RectTransform>().DOScale(1, Common.durationGameControlsInAnimation).SetEase(Ease.OutBack).OnComplete(()=> {
            SetNewWordCountText();
        });
        // Inserted at half the duration so the two pops overlap; for example, with a duration of
        // 0.6 the new-word pop starts at 0.3.
        sequence.Insert(Common.durationGameControlsInAnimation/2, noteTweener);
    }

    public void SetVisibilityOnReadingNewWords()
    {
        // Uses case-sensitive substring checks, so any scene name containing one of these words,
        // such as "ReadingNewWords" or "CourseNewWords", hides all three new-word controls.
        if (gameManager.scene.Contains("Reading") ||
            gameManager.scene.Contains("Novel") ||
            gameManager.scene.Contains("Course") ||
            gameManager.scene.Contains("ListeningExam") ||
            gameManager.scene.Contains("ListeningExercise"))
        {
            newWordsAddButton.SetActive(false);
            newWordButton.SetActive(false);
            newWordsCountText.SetActive(false);
            return;
        }
        newWordsAddButton.SetActive(true);
        newWordButton.SetActive(true);
        newWordsCountText.SetActive(true);
    }

    public void SetNewWordCountText()
    {
        // Same scene test as SetVisibilityOnReadingNewWords; matching scenes return without
        // touching the count text.
        if (gameManager.scene.Contains("Reading") ||
            gameManager.scene.Contains("Novel") ||
            gameManager.scene.Contains("Course") ||
            gameManager.scene.Contains("ListeningExam") ||
            gameManager.scene.Contains("ListeningExercise"))
        {
            return;
        }
        newWordsCountText.SetActive(true); 
        newWordsCountText.GetComponent<Text>().text = mode.newWords.Count.ToString();
        Common.SetFontSize(newWordsCountText, 0.8f);
    }

    //切换试关卡后调用
    public void SetNewWordImage()
    {
        
        // Four cases follow, set by whether the new word is in newWords and whether
        // mode.isNewWordLastWord is set. When both agree, the sprite is simply set; when they
        // differ, the button spins 360 degrees and swaps its sprite at the end. So the spin
        // appears only when the state changes from the previous word.
        if (mode.newWords.Contains(mode.correctSelectedWord))
        {
            mode.isNewWord = true;
            if (mode.isNewWordLastWord)
            {
                newWordButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            }
            else
            {
                newWordButton.GetComponent<RectTransform>().DORotate(new Vector3(0, 360), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(()=> {
                    newWordButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
                });
            }
        }
        else
        {
            mode.isNewWord = false;
            if (!mode.isNewWordLastWord)
            {
                newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            }
            else
            {
                newWordButton.GetComponent<RectTransform>().DORotate(new Vector3(0, 360), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() => {
                    newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
                });
            }
        }
    }

    //切换试关卡后调用
    public void SetNoteImage()
    {
        // The note key joins "WordNote", mode.GetKey() and the word. An empty string, which
        // GetString returns for a missing key, or "norecord" both count as no note. The branches
        // then follow the same four cases as SetNewWordImage, driven by isNotedLastWord.
        string note = PlayerPrefs.GetString("WordNote" + mode.GetKey() + mode.correctSelectedWord);
        if(note!= String.Empty &&note != "norecord")
        {
            mode.isNoted = true;
            if (mode.isNotedLastWord)
            {
                noteButton.GetComponent<Image>().sprite = Resources.Load("note", typeof(Sprite)) as Sprite;
            }
            else
            {
                noteButton.GetComponent<RectTransform>().DORotate(new Vector3(0, 360), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() => {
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
                noteButton.GetComponent<RectTransform>().DORotate(new Vector3(0, 360), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() => {
                    noteButton.GetComponent<Image>().sprite = Resources.Load("note1", typeof(Sprite)) as Sprite;
                });
            }
        }
    }

    /// <summary>
    /// Toggles the selected word in mode.newWords. It branches on the mode.isNewWord flag, which
    /// SetNewWordImage keeps in step with the list. The sprite swaps, the word label flies toward
    /// or away from the add button, and the count is refreshed.
    /// </summary>
    public void OnNewWordClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_NewWord");
        // The label test runs before the word is read from mode, so nothing changes when no word
        // is shown.
        if (wordButton.GetComponentInChildren<Text>().text == string.Empty)
        {
            ShowDictTipText("请在选择单词之后加入生词本。");
            return;
        }

        string correctSelectedWord = mode.correctSelectedWord;
        bool isSoundEffectOn = PlayerPrefs.GetInt("Sound") == 1 ? true : false;
        mode.PlayWordAudio();
        bool isNewWord = mode.isNewWord;
        if (isNewWord)
        {
            mode.isNewWord = false;
            // List.Remove deletes the first match and just returns false if the word is absent, so
            // a stale flag does not throw here.
            mode.newWords.Remove(correctSelectedWord);
            newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            PlayDeselectedWordAnimation(correctSelectedWord);
        }
        else
        {
            mode.isNewWord = true;
            // The Contains guard keeps the list free of duplicates even if the flag and the list
            // disagree.
            if (!mode.newWords.Contains(correctSelectedWord))
            {
                mode.newWords.Add(correctSelectedWord);
            }
            newWordButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            PlaySelectedWordAnimation(correctSelectedWord);
        }
        SetNewWordCountText();
    }

    /// <summary>
    /// Clones newScoreText under this panel at four times its scale on wordButton, moves it to
    /// newWordsAddButton in 0.6 seconds, then shrinks it to 0 over one second and destroys the
    /// clone.
    /// </summary>
    private void PlaySelectedWordAnimation(string correctSelectedWord)
    {
        GameObject scoreText = Instantiate(newScoreText);
        scoreText.GetComponent<Text>().text = correctSelectedWord;
        scoreText.GetComponent<Text>().color = Common.colorPartWord;
        scoreText.SetActive(true);
        scoreText.transform.SetParent(this.gameObject.transform);
        scoreText.transform.position = wordButton.transform.position;
        Vector2 scale = new Vector2(1, 1) * 4;
        scoreText.transform.localScale = scale;
        Common.SetFontSize(scoreText, 0.5f);

        Vector2 positionTo = newWordsAddButton.transform.position;

        float durationTime = 0.6f;
        scoreText.GetComponent<RectTransform>().DOMove(positionTo, durationTime)
            .OnComplete(() => {
                scoreText.GetComponent<RectTransform>().DOScale(0, 1).OnComplete(()=>{
                    Destroy(scoreText);
                });
            })
            ;
    }

    /// <summary>
    /// Reverse path of PlaySelectedWordAnimation: it starts at the add button, flies back to
    /// wordButton in 0.6 seconds and is destroyed on arrival without shrinking.
    /// </summary>
    private void PlayDeselectedWordAnimation(string correctSelectedWord)
    {
        GameObject scoreText = Instantiate(newScoreText);
        scoreText.GetComponent<Text>().text = correctSelectedWord;
        scoreText.GetComponent<Text>().color = Common.colorPartWord;
        scoreText.SetActive(true);
        scoreText.transform.SetParent(this.gameObject.transform);
        scoreText.transform.position = newWordsAddButton.transform.position;
        Vector2 scale = new Vector2(1, 1)*4;
        scoreText.transform.localScale = scale;
        Common.SetFontSize(scoreText, 0.5f);

        Vector2 positionTo = wordButton.transform.position;

        float durationTime = 0.6f;
        scoreText.GetComponent<RectTransform>().DOMove(positionTo, durationTime)
            .OnComplete(() => {
                Destroy(scoreText);
            })
            ;
    }

    public void OnNoteClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_Note");
        if (wordButton.GetComponentInChildren<Text>().text == string.Empty)
        {
            ShowDictTipText("请在选择单词之后添加笔记。");
            return;
        }

        string correctSelectedWord = mode.correctSelectedWord;
        string phonogram = mode.GetPhonogramAndTranslation(correctSelectedWord);
        // The note panel gets the mode's grading context and the word list, and noteType "Word"
        // with the selected word as its option. isFromSearch false and displayFrom mark it as
        // opened from this screen.
        Note notePanel = gameManager.notePanel.GetComponent<Note>();
        notePanel.gameManager = gameManager;
        notePanel.isFromSearch = false;
        notePanel.mode = mode;
        notePanel.hasGrade = mode.hasGrade;
        notePanel.textbook = mode.textbook;
        notePanel.grade = mode.grade;
        notePanel.term = mode.term;
        notePanel.noteType = "Word";
        notePanel.option = correctSelectedWord;
        notePanel.words = mode.words;
        notePanel.displayFrom = display;
        notePanel.PlayInAnimation();
    }

    /// <summary>
    /// Unlike the other handlers, it plays no click sound here; it plays the word's audio instead
    /// and opens the detail panel for the selected word.
    /// </summary>
    public void OnWordButtonClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_Word");
        if (wordButton.GetComponentInChildren<Text>().text == string.Empty)
        {
            ShowDictTipText();
            return;
        }

        string correctSelectedWord = mode.correctSelectedWord;
        mode.PlayWordAudio();
        WordDetail wordDetailPanel = gameManager.wordDetailPanel.GetComponent<WordDetail>();
        wordDetailPanel.gameManager = gameManager;
        wordDetailPanel.words = mode.words;
        wordDetailPanel.newWords = mode.newWords;
        wordDetailPanel.isFromSearch = false;
        wordDetailPanel.displayFrom = display;
        wordDetailPanel.word = correctSelectedWord;
        wordDetailPanel.PlayInAnimation();
    }

    public void OnWordSpellClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        string correctSelectedWord = mode.correctSelectedWord;
        // Tests mode.correctSelectedWord for null rather than the wordButton label used by the
        // note and new-word handlers.
        if (correctSelectedWord==null)
        {
            ShowDictTipText("请选择单词");
            return;
        }
        
        Spell spellPanel = gameManager.spellPanel.GetComponent<Spell>();
        spellPanel.gameManager = gameManager;
        spellPanel.isWord = true;
        spellPanel.word = correctSelectedWord;
        spellPanel.phonogram = mode.GetPhonogram(correctSelectedWord);
        spellPanel.PlayInAnimation();
    }


    public void OnPhonogramSpellClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        string correctSelectedWord = mode.correctSelectedWord;
        if (correctSelectedWord == null)
        {
            ShowDictTipText("请选择音标");
            return;
        }
        string phonogram = mode.GetPhonogram(correctSelectedWord);
        //分离音素
        int enPhonogramType = PlayerPrefs.GetInt("EN");
        phonogram = Common.GetFinalPhonogram(phonogram,enPhonogramType);
        Spell spellPanel = gameManager.spellPanel.GetComponent<Spell>();
        spellPanel.gameManager = gameManager;
        // isWord false is what sets this entry apart from OnWordSpellClick, which sets it true;
        // both pass the same word to the panel.
        spellPanel.isWord = false;
        spellPanel.word = correctSelectedWord;
        spellPanel.phonogram = mode.GetPhonogram(correctSelectedWord);
        spellPanel.PlayInAnimation();
    }

    public void OnTipClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_Tip");
        // Hard cast: a mode that does not implement IEventHandler throws InvalidCastException
        // here, after the sound and the stat have already gone out.
        IEventHandler eventHandler = (IEventHandler)mode;
        eventHandler.OnTipClick();
    }

    public void Hide()
    {
        // Used when another screen replaces this one; OnReturnClick also calls it after
        // SetActive(false) so that isShowing gets cleared.
        this.gameObject.SetActive(false);
        isShowing = false;
    }

    public void Show()
    {
        // Time and score are captured before activation, so the baseline for OnReturnClick
        // excludes anything done during a first-time Start.
        startTime = DateTime.Now;
        scoreIn = PlayerPrefs.GetInt("Score");
        this.gameObject.SetActive(true);
        isShowing = true;
    }



    /// <summary>
    /// Back handling runs in priority order and each press closes only one layer. Share or VIP
    /// overlays block it entirely. Then come, in order, the tip panel, the low-score tip panel, the
    /// spell panel, the dictionary menu, the more menu and the word-pass dictionary menu. Only when
    /// none is open does the player leave the level.
    /// </summary>
    public void OnReturnClick()
    {
        if (gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing||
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
        WordPass wordPass = gameManager.wordPassPanel.GetComponent<WordPass>();
        if (wordPass.isShowing && wordPass.dictsOut)
        {
            wordPass.HideDictControls();
            return;
        }

        if (mode != null)
        {
            // New words are saved and synced only when mode reports changes, and saving comes
            // before syncing; ClearOnReturn runs in both cases.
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
        // New-words path: the new-words level chooser opens, Hide clears isShowing (which the
        // SetActive(false) above does not), and the method returns before any achievement or
        // play-time submission.
        if (isNewWords)
        {
            NewWordsLevelChoose newWordsLevelChoosePanel = gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>();
            newWordsLevelChoosePanel.gameManager = gameManager;
            newWordsLevelChoosePanel.displayFrom = display;
            newWordsLevelChoosePanel.Show();
            Hide();

            PlayerPrefs.SetString("NewWordsSelect","Word");
            return;
        }
        scoreOut = PlayerPrefs.GetInt("Score");
        // An achievement goes out only when the score changed since Show and the scene is "Word";
        // graded modes use the grade submission.
        if (scoreIn!=scoreOut && gameManager.scene == "Word")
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
        gameManager.GetComponent<Network>().SubmitPlayTimeStatToServer(startTime,gameManager.scene,mode.modeIndex.ToString());
        // The level chooser's playInAnimation is cleared and the scene reset to "Word" before
        // ChooseLevel gets the current mode.
        gameManager.levelChoosePanel.GetComponent<LevelChoose>().playInAnimation = false;
        gameManager.scene = "Word";
        gameManager.ChooseLevel(mode);
    }

    public void OnNewWordsAddClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_NewWordsAdd");
        // Sets the "NewWordsSelect" preference and empties gameManager.modeNewWords' container
        // before the add panel opens with the mode's textbook, grade and term.
        PlayerPrefs.SetString("NewWordsSelect", "Word");
        gameManager.modeNewWords.ClearNewWordsContainer();
        NewWordsAdd newWordsAdd = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
        newWordsAdd.gameManager = gameManager;
        newWordsAdd.hasGrade = mode.hasGrade;
        newWordsAdd.textbook = mode.textbook;
        newWordsAdd.grade = mode.grade;
        newWordsAdd.term = mode.term;
        newWordsAdd.displayFrom = display;
        newWordsAdd.PlayInAnimation();
    }

    public void OnShareClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_Share");
        ShareSelect shareSelectPanel = gameManager.shareSelectPanel.GetComponent<ShareSelect>();
        shareSelectPanel.gameManager = gameManager;
        shareSelectPanel.displayFrom = display;
        shareSelectPanel.PlayInAnimation();
    }

    public void CallbackOnShare()
    {
        // Grants the share bonus at most once per calendar day. If today's date is not later than
        // the stored "LastShareDate", nothing happens. For example, a share stored for yesterday
        // at 23:00 lets today's first share through, and a second share today returns here.
        DateTime lastShareTime = Common.ParseDateTime("LastShareDate");
        if (System.DateTime.Now.Date <= lastShareTime.Date)
        {
            return;
        }
        // Written before the animation, so any further callback on the same day stops at the check
        // above.
        PlayerPrefs.SetString("LastShareDate", DateTime.Now.ToString());

        ShareSelect shareSelect = gameManager.shareSelectPanel.GetComponent<ShareSelect>();
        // The bonus text starts from whichever share button matches shareType and flies to the
        // recorded bonus position.
        Vector2 bonusPosition = shareSelect.shareType == "qq" ? shareSelect.qqButton.transform.position : shareSelect.wechatButton.transform.position;
        PlayBonusAnimation(bonusPosition, Common.shareBonus);

        string shareType = gameManager.shareSelectPanel.GetComponent<ShareSelect>().shareType;
        string descriptionTextString = string.Format("成功分享到{0}，赠送{1}分", shareType=="qq"?"QQ":"微信", Common.shareBonus);
        descriptionText.GetComponent<Text>().text = descriptionTextString;

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_ShareCallback_" + shareType);
    }

    /// <summary>
    /// Shows "+bonus" at positionFrom, shrinks it to half size while moving it to
    /// originPositionOfAnimateBonusText over 1.5 seconds, then shrinks it to 0 over one second.
    /// Only after that does gameManager.UpdateScore add the bonus, about 2.5 seconds after the
    /// call.
    /// </summary>
    private void PlayBonusAnimation(Vector2 positionFrom,int bonus)
    {
        animateBonusText.GetComponent<Text>().text = "+" + bonus;
        Common.SetFontSize(animateBonusText, 0.6f);
        animateBonusText.transform.localScale = new Vector2(1, 1);
        animateBonusText.transform.position = positionFrom;
        animateBonusText.GetComponent<RectTransform>().DOScale(0.5f,1.5f).SetEase(Ease.InOutSine);
        animateBonusText.GetComponent<RectTransform>().DOMove(originPositionOfAnimateBonusText,1.5f).SetEase(Ease.InOutSine)
            .OnComplete(()=> {
                animateBonusText.GetComponent<RectTransform>().DOScale(0, 1)
                .OnComplete(() =>
                {
                    gameManager.UpdateScore(bonus,true);
                });
            });
    }

    public void OnFreeClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_Free");
        // Closes the more menu before the free panel opens; that call does nothing when the menu
        // is already closed.
        HideMoreControls();
        Free freePanel = gameManager.freePanel.GetComponent<Free>();
        freePanel.gameManager = gameManager;
        freePanel.displayFrom = display;
        freePanel.PlayInAnimation();
    }

    /// <summary>
    /// Every dictionary handler runs the same two checks. An empty word label shows the default
    /// tip, and a null correctSelectedWord makes mode shake the word. Only after both pass is the
    /// URL built with this handler's dictionary key and opened, and the stat sent.
    /// </summary>
    public void OnDictYoudaoClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        if (wordButton.GetComponentInChildren<Text>().text == string.Empty)
        {
            ShowDictTipText();
            return;
        }

        string correctSelectedWord = mode.correctSelectedWord;
        if (correctSelectedWord == null)
        {
            mode.ShakeOnWordIncorrect();
            return;
        }
        // The first argument is the dictionary key passed to Common.GetDictURL together with the
        // selected word.
        string url = Common.GetDictURL("youdao",correctSelectedWord);
        ProcessDictClick(url);

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_youdao");
    }

    public void OnDictJinshanClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        if (wordButton.GetComponentInChildren<Text>().text == string.Empty)
        {
            ShowDictTipText();
            return;
        }

        string correctSelectedWord = mode.correctSelectedWord;
        if (correctSelectedWord == null)
        {
            mode.ShakeOnWordIncorrect();
            return;
        }
        // Same flow as OnDictYoudaoClick with the "jinshan" key and stat name.
        string url = Common.GetDictURL("jinshan",correctSelectedWord);
        ProcessDictClick(url);

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_jinshan");
    }

    public void OnDictHaiciClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        if (wordButton.GetComponentInChildren<Text>().text == string.Empty)
        {
            ShowDictTipText();
            return;
        }

        string correctSelectedWord = mode.correctSelectedWord;
        if (correctSelectedWord == null)
        {
            mode.ShakeOnWordIncorrect();
            return;
        }
        // Same flow with the "haici" key and stat name.
        string url = Common.GetDictURL("haici",correctSelectedWord);
        ProcessDictClick(url);

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_haici");
    }

    public void OnDictBingClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        if (wordButton.GetComponentInChildren<Text>().text == string.Empty)
        {
            ShowDictTipText();
            return;
        }

        string correctSelectedWord = mode.correctSelectedWord;
        if (correctSelectedWord == null)
        {
            mode.ShakeOnWordIncorrect();
            return;
        }
        // Same flow with the "bing" key and stat name.
        string url = Common.GetDictURL("bing",correctSelectedWord);
        ProcessDictClick(url);

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_bing");
    }

    public void OnDictCambridgeClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        if (wordButton.GetComponentInChildren<Text>().text == string.Empty)
        {
            ShowDictTipText();
            return;
        }

        string correctSelectedWord = mode.correctSelectedWord;
        if (correctSelectedWord == null)
        {
            mode.ShakeOnWordIncorrect();
            return;
        }
        // Same flow with the "cambridge" key and stat name.
        string url = Common.GetDictURL("cambridge",correctSelectedWord);
        ProcessDictClick(url);

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_cambridge");
    }

    public void OnDictOxfordClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        if (wordButton.GetComponentInChildren<Text>().text == string.Empty)
        {
            ShowDictTipText();
            return;
        }

        string correctSelectedWord = mode.correctSelectedWord;
        if (correctSelectedWord == null)
        {
            mode.ShakeOnWordIncorrect();
            return;
        }
        // Same flow with the "oxford" key and stat name.
        string url = Common.GetDictURL("oxford",correctSelectedWord);
        ProcessDictClick(url);

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_oxford");
    }

    /// <summary>
    /// Shows a custom message at full alpha and fades it out over 3 seconds. Unlike the version
    /// without a message, it leaves the tip active after the fade. Both ask mode to blink the
    /// part-word image once the fade ends.
    /// </summary>
    private void ShowDictTipText(string message)
    {
        dictTipText.SetActive(true);
        Common.ResetTextAlpha(dictTipText.GetComponent<Text>(), 1);
        dictTipText.GetComponent<Text>().text = message;
        Common.SetFontSize(dictTipText, 0.5f);
        dictTipText.GetComponent<Text>().DOFade(0, 3).OnComplete(()=> {
            mode.InvokeBlinkPartWordImage(0);
        });
    }

    /// <summary>
    /// Default tip: same flow with a fixed text and a 2-second fade, after which the tip is
    /// deactivated.
    /// </summary>
    private void ShowDictTipText()
    {
        dictTipText.SetActive(true);
        Common.ResetTextAlpha(dictTipText.GetComponent<Text>(), 1);
        dictTipText.GetComponent<Text>().text = "请选择单词。";
        Common.SetFontSize(dictTipText, 0.5f);
        dictTipText.GetComponent<Text>().DOFade(0, 2).OnComplete(() =>
        {
            dictTipText.SetActive(false);
            mode.InvokeBlinkPartWordImage(0);
        });
    }

    /// <summary>
    /// Plays the click sound, closes the dictionary menu and opens the URL in Common's web view, in
    /// that order.
    /// </summary>
    private void ProcessDictClick(string url)
    {
        Common.PlaySoundAudio("button_click");
        HideDictControls();
        Common.OpenWebView(url);
    }

    public void OnDictClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_Dict");
        if (!dictsOut)
        {
            ShowDictControls();
        }
        else
        {
            HideDictControls();
        }
    }

    public void ShowDictControls()
    {
        // Early return keeps a second call from restarting the fan while it is already open.
        if (dictsOut)
            return;
        this.dictsOut = true;
        GameObject dictButton;
        Vector2 positionFrom,positionTo;
        const float maxDurationUnit = 0.1f;
        float durationTime = maxDurationUnit;

        // The last control is reset to full alpha because HideDictControlsInTime fades its Image
        // to 0 at the end of each hide.
        Common.ResetAlpha(dictControls[dictControls.Length - 1], 1);
        // The floating note and new-word controls fade out in 0.5 seconds so the fanned buttons do
        // not overlap them visibly.
        noteButton.GetComponent<Image>().DOFade(0, 0.5f);
        newWordButton.GetComponent<Image>().DOFade(0, 0.5f);
        newWordsCountText.GetComponent<Text>().DOFade(0, 0.5f);
        for (int i = 1; i < dictControls.Length; i++)
        {
            dictButton = dictControls[i];
            dictButton.SetActive(true);
            // Each button jumps to the anchor at dictPositions[0] before it moves out to its own
            // recorded position.
            dictButton.transform.position = positionFrom = dictPositions[0];
            positionTo = dictPositions[i];
            
            if (i == 1)
            {
                durationTime = maxDurationUnit;
            }
            else
            {
                // Duration grows with horizontal distance, so every button travels at the speed of
                // the first. For example, with the anchor at x 100, the first button at 200 and a
                // later one at 400: 0.1 × 300 / 100 = 0.3 seconds.
                durationTime = maxDurationUnit * (positionTo.x - positionFrom.x) / (dictPositions[1].x - positionFrom.x);
            }
            dictButton.GetComponent<RectTransform>().DOMove(positionTo, durationTime)
                .OnComplete(() => {
                    // Resets the last control's alpha again as each move ends, so a hide fade
                    // still running when the menu reopens does not leave it invisible.
                    Common.ResetAlpha(dictControls[dictControls.Length - 1], 1);
                })
                ;
        }
    }

    public void HideDictControls()
    {
        if (!dictsOut)
            return;
        // The flag is cleared at once, even though the closing animation runs over several frames
        // through the coroutine.
        this.dictsOut = false;
        // The floating controls return to Common.transparentAlpha, the same resting alpha
        // PlayFloatingButtonsInAnimation gives them.
        noteButton.GetComponent<Image>().DOFade(Common.transparentAlpha, 0.5f); 
        newWordButton.GetComponent<Image>().DOFade(Common.transparentAlpha, 0.5f);
        newWordsCountText.GetComponent<Text>().DOFade(Common.transparentAlpha, 0.5f);
        StartCoroutine(HideDictControlsInTime());
    }

    /// <summary>
    /// Walks from the last control down to index 1, one step every 0.07 seconds. The last control
    /// slides back to the anchor over 0.7 seconds and then fades out over 0.4 seconds, staying
    /// active; the rest are deactivated in turn. With six controls that is five steps over about
    /// 0.35 seconds.
    /// </summary>
    IEnumerator HideDictControlsInTime()
    {
        const float durationUnit = 0.07f;
        const float maxDuration = 0.7f;
        Vector2 endPosition = dictPositions[0];

        int i = dictControls.Length-1;
        while(i>=1)
        {
            GameObject dict = dictControls[i];
            Vector2 startPosition = dictPositions[i];
            if (i == dictControls.Length - 1)
            {
                dict.GetComponent<RectTransform>().DOMove(dictPositions[0], maxDuration).OnComplete(()=> {
                    dictControls[dictControls.Length - 1].GetComponent<Image>().DOFade(0, 0.4f);
                });
            }
            else
            {
                dict.SetActive(false);
            }
            yield return new WaitForSeconds(durationUnit);
            i--;
        }
    }

    public void OnMoreButtonClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_More");
        // Every press also submits an achievement, whether it opens or closes the menu.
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

    public void ShowMoreControls()
    {
        if (moreOut)
            return;
        this.moreOut = true;
        GameObject more;
        Vector2 positionFrom, positionTo;
        const float maxDurationUnit = 0.1f;
        float durationTime = maxDurationUnit;

        // Translation and description text drop to 0.2 alpha while the more menu is open;
        // HideMoreControls brings them back to 1.
        Common.ResetTextAlpha(translationText.GetComponent<Text>(), 0.2f);
        Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 0.2f);
        Common.ResetAlpha(moreControls[moreControls.Length - 1], 1);
        for (int i = 1; i < moreControls.Length; i++)
        {
            more = moreControls[i];
            more.SetActive(true);
            more.transform.position = positionFrom = morePositions[0];
            positionTo = morePositions[i];
            
            if (i == 1)
            {
                durationTime = maxDurationUnit;
            }
            else
            {
                // Same speed-matching duration as in ShowDictControls, measured from
                // morePositions.
                durationTime = maxDurationUnit * (positionTo.x - positionFrom.x) / (morePositions[1].x - positionFrom.x);
            }
            more.GetComponent<RectTransform>().DOMove(positionTo, durationTime)
                .OnComplete(() => {
                    Common.ResetAlpha(moreControls[moreControls.Length - 1], 1);
                })
                ;
        }
    }

    public void HideMoreControls()
    {
        if (!moreOut)
            return;
        this.moreOut = false;
        Common.ResetTextAlpha(translationText.GetComponent<Text>(), 1);
        Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 1);
        StartCoroutine(HideMoreControlsInTime());
    }

    /// <summary>
    /// Same staggered hide as HideDictControlsInTime, but the last control's slide back takes 0.4
    /// seconds instead of 0.7.
    /// </summary>
    IEnumerator HideMoreControlsInTime()
    {
        const float durationUnit = 0.07f;
        const float maxDuration = 0.4f;
        Vector2 endPosition = morePositions[0];

        int i = moreControls.Length - 1;
        while (i >= 1)
        {
            GameObject more = moreControls[i];
            Vector2 startPosition = morePositions[i];
            if (i == moreControls.Length - 1)
            {
                more.GetComponent<RectTransform>().DOMove(morePositions[0], maxDuration).OnComplete(() => {
                    moreControls[moreControls.Length - 1].GetComponent<Image>().DOFade(0, 0.4f);
                });
            }
            else
            {
                more.SetActive(false);
            }
            yield return new WaitForSeconds(durationUnit);
            i--;
        }
    }

    public void OnRankingClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_Ranking");
        // The more menu is closed before the ranking panel opens, as in the other more-menu
        // handlers.
        HideMoreControls();
        string playerID = PlayerPrefs.GetString("UserId");
        Ranking rankingPanel  = gameManager.rankingPanel.GetComponent<Ranking>();
        rankingPanel.gameManager = gameManager;
        rankingPanel.displayFrom = display;
        rankingPanel.PlayInAnimation();
    }

    public void OnReadingClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_Reading");
        // The scene is switched to "Reading" before the select panel opens; OnReturnClick sets it
        // back to "Word" when the player leaves a level.
        gameManager.scene = "Reading";
        ReadingSelect readingSelectPanel = gameManager.readingSelectPanel.GetComponent<ReadingSelect>();
        HideMoreControls();
        readingSelectPanel.gameManager = gameManager;
        readingSelectPanel.displayFrom = display;
        readingSelectPanel.PlayInAnimation();
    }

    public void OnCompetitionClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_Competition");
        HideMoreControls();
        // Opens the competition selection panel with this screen as the display to return to.
        CompetitionSelect competitionSelectPanel = gameManager.competitionSelectPanel.GetComponent<CompetitionSelect>();
        competitionSelectPanel.gameManager = gameManager;
        competitionSelectPanel.displayFrom = display;
        competitionSelectPanel.PlayInAnimation();
    }

    public void OnSettingsClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        HideMoreControls();
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_Settings");
        // Opens the settings panel after the more menu starts closing, with this screen as the
        // display to return to.
        Settings settingsPanel = gameManager.settingsPanel.GetComponent<Settings>();
        settingsPanel.gameManager = gameManager;
        settingsPanel.displayFrom = display;
        settingsPanel.PlayInAnimation();
    }

    public void OnMeClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_Me");
        // Opens the me panel without touching either menu; unlike the more-menu handlers, it
        // leaves an open menu as it is.
        Me mePanel = gameManager.mePanel.GetComponent<Me>();
        mePanel.gameManager = gameManager;
        mePanel.displayFrom = display;
        mePanel.PlayInAnimation();
    }
}
