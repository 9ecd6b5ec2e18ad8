/*
 * Runs a phrase quiz. The code loads a resource of '#'-separated records, each split on '$', and
 * keeps the phrases whose level equals currentLevel. It lays out a column of option buttons and
 * shows a translation plus example sentences with the phrase blanked out. A correct click removes
 * that button, may award score, reveals the highlighted sentence, then picks another unanswered
 * phrase; when none remain it moves to the next level and plays the pass panel. The word lists and
 * buttons live in static fields that every instance shares. Flags such as isButtonClickValid block
 * input while DOTween sequences run. Progress (max level, last level, passed phrases) is stored in
 * PlayerPrefs under keys built from modeIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// Members used below but not declared here, such as currentLevel, countLevel, gameManager,
/// newWords, isFirstPass and hasGrade, come from Mode.
/// </summary>
public class Mode0Phrase : Mode,IEventHandler
{
    /// <summary>
    /// Vertical gap between option buttons, set in AddButtons; AdjustPositionOfRestButtons moves
    /// buttons down by one slot of button height plus this gap.
    /// </summary>
    public float edgeVertical;
    public float heightButton;
    public Sequence lastTranslationAnimationSequence;
    public Vector2 positionPassText;
    public Vector2 localScalePassText;
    public Vector2 positionNextButton;
    public Vector2 positionWordText;
    public Vector2 localScaleWordText;
    /// <summary>
    /// Set when a tip is confirmed and reset by EnterIndex for each new phrase;
    /// FadeOutSelectedButton increments a tip counter only when it is set.
    /// </summary>
    public bool wordTipped;
    public bool isTranslationTiped;
    /// <summary>
    /// Guards PlayNewScoreAnimation so a second call while one is running does nothing.
    /// </summary>
    public bool isNewScoreAnimationPlaying;
    /// <summary>
    /// Set while the remaining buttons slide down after a correct answer; cleared when their
    /// sequence completes.
    /// </summary>
    public bool isRestButtonsPositionAdjusted;
    /// <summary>
    /// Set during the move of the correct button to the phrase text, so a second completion
    /// callback returns early.
    /// </summary>
    public bool isWordAnimationPlaying;
    public bool isTranslationAnimationPlaying;
    /// <summary>
    /// Guards PlayPassPanelInAnimation against running twice; InitParams clears it, and so does
    /// every accepted click.
    /// </summary>
    public bool isPassPanelInAnimationPlaying;
    /// <summary>
    /// Guards PlayWordCrushAnimation; OnWordCrushAnimationComplete clears it.
    /// </summary>
    public bool isWordCrushAnimationPlaying;
    public int currentIndex;
    /// <summary>
    /// One entry per resource record, holding its '$'-separated fields; Common.indexOf* constants
    /// pick the column. Being static, it is shared by all instances.
    /// </summary>
    static List<string[]> m_Words;
    /// <summary>
    /// Phrases from all records whose level field is greater than zero.
    /// </summary>
    static List<string> m_WordNames;
    /// <summary>
    /// Target phrases of currentLevel, in file order; SetCurrentWordRandomly indexes into this
    /// list.
    /// </summary>
    static List<string> m_WordNamesCurrentLevel;
    /// <summary>
    /// Targets of the level, padded with random distractors until there are at least
    /// Common.countPhraseOptionButton entries; option button texts are drawn from here.
    /// </summary>
    static List<string> m_AllWordNamesCurrentLevel;
    /// <summary>
    /// Maps each target phrase of the level to true while unanswered and false once answered;
    /// GetRemainCount and GetPassedWords read it.
    /// </summary>
    static Dictionary<string, bool> m_DictWordNamesCurrentLevel;
    /// <summary>
    /// World positions of the option buttons. Entry i belongs to the button whose
    /// OptionButton.index is i, and it is rebuilt after buttons are removed.
    /// </summary>
    static List<Vector2> m_PositionsOptionButton;
    static List<GameObject> m_OptionButtons;
    /// <summary>
    /// Placeholder text that stands in for each blanked word.
    /// </summary>
    public string black="_____";
    /// <summary>
    /// Matches one bracketed span: '[' followed by any characters other than ']' and then ']'.
    /// </summary>
    public Regex regex = new Regex(@"\[[^\]]*\]");

    /// <summary>
    /// Number of sentence shakes currently running. The sentence's rest position is captured only
    /// when this is zero.
    /// </summary>
    int countSentenceShaking = 0;
    Vector2 sentenceShakeOrigin;
    public override int modeIndex
    {
        get
        {
            // Used as the PlayerPrefs key suffix, and as an offset: modeIndex - 200 selects entry
            // 0 of gameManager.newWordsPhrase.
            return 200;
        }
    }
    public override int idleWordCount
    {
        get ;
        set ;
    }
    public override string medalType
    {
        get
        {
            return "Copper";
        }
    }
    public override string display
    {
        get
        {
            return "Phrase";
        }
    }
    /// <summary>
    /// Cleared on setup and on a correct answer; set true only after the translation and sentence
    /// finish sliding in.
    /// </summary>
    public virtual bool isButtonClickValid
    {
        get;
        set;
    }
    /// <summary>
    /// The phrase the player must find now; null until SetCurrentWordRandomly first picks one.
    /// </summary>
    public override string currentWord
    {
        get;
        set;
    }
    /// <summary>
    /// The phrase that was current before the latest pick.
    /// </summary>
    public override string lastPhrase
    {
        get;
        set;
    }
    void Start()
    {
    }
    void Update()
    {
    }
    public override List<string[]> words
    {
        get
        {
            // Each container is created on first access, so callers never see null.
            if (m_Words == null)
            {
                m_Words = new List<string[]>();
            }
            return m_Words;
        }
    }
    public override List<string> wordNames
    {
        get
        {
            if (m_WordNames == null)
            {
                m_WordNames = new List<string>();
            }
            return m_WordNames;
        }
    }
    public override List<string> wordNamesCurrentLevel
    {
        get
        {
            if (m_WordNamesCurrentLevel == null)
            {
                m_WordNamesCurrentLevel = new List<string>();
            }
            return m_WordNamesCurrentLevel;
        }
    }
    public override List<string> allWordNamesCurrentLevel
    {
        get
        {
            if (m_AllWordNamesCurrentLevel == null)
            {
                m_AllWordNamesCurrentLevel = new List<string>();
            }
            return m_AllWordNamesCurrentLevel;
        }
    }
    public override Dictionary<string, bool> dictWordNamesCurrentLevel
    {
        get
        {
            if (m_DictWordNamesCurrentLevel == null)
            {
                m_DictWordNamesCurrentLevel = new Dictionary<string, bool>();
            }
            return m_DictWordNamesCurrentLevel;
        }
    }
    public override List<Vector2> positionsOptionButton
    {
        get
        {
            if (m_PositionsOptionButton == null)
            {
                m_PositionsOptionButton = new List<Vector2>();
            }
            return m_PositionsOptionButton;
        }
    }
    public override List<GameObject> optionButtons
    {
        get
        {
            if (m_OptionButtons == null)
            {
                m_OptionButtons = new List<GameObject>();
            }
            return m_OptionButtons;
        }
    }
    /// <summary>
    /// Same text as modeIndex, so keys built with GetKey() and with modeIndex match ("200").
    /// </summary>
    public override string GetKey()
    {
        return modeIndex.ToString();
    }
    /// <summary>
    /// Resource path of the phrase data: a fixed prefix followed by the degree name for this
    /// modeIndex.
    /// </summary>
    public virtual string GetPath()
    {
        return "ProdPhrase" + Common.GetDegreeName(modeIndex);
    }
    /// <summary>
    /// Rebuilds words from the resource, then wordNames from the records with a positive level,
    /// then loads newWords. It must run before any lookup by phrase, because GetTranslation,
    /// GetSentence and the level setup all search words.
    /// </summary>
    public override void InitWordContainers()
    {
        words.Clear();
        // A TextAsset must exist at GetPath(); its whole text is read at once.
        string text = (Resources.Load(GetPath()) as TextAsset).text;
        // Records are separated by '#', and fields by '$'. For example, "a$b#c$d" yields two
        // records, ["a","b"] and ["c","d"]. Trim only removes surrounding whitespace.
        string[] lines = text.Trim().Split(new char[] { '#' });
        for (int i = 0; i < lines.Length; i++)
        {
            string[] items = lines[i].Split(new char[] { '$' });
            words.Add(items);
        }
        wordNames.Clear();
        int indexOfPhrase=Common.indexOfPhrase;
        int indexOfPhraseLevel=Common.indexOfPhraseLevel;
        for (int i = 0; i < words.Count; i++)
        {
            string phrase = words[i][indexOfPhrase];
            // The level column must parse as an integer, or int.Parse throws; records with level 0
            // or below are left out of wordNames.
            int level = int.Parse(words[i][indexOfPhraseLevel]);
            if(level<=0)
            {
                continue;
            }
            wordNames.Add(phrase);
        }
        // Runs after parsing so newWords points at this mode's entry.
        SetNewWords();
    }
    /// <summary>
    /// Fills the per-level containers for currentLevel, so currentLevel must be set first. Each
    /// phrase of the level becomes a target marked unanswered, and random distractors are then
    /// added for the option buttons.
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        wordNamesCurrentLevel.Clear();
        allWordNamesCurrentLevel.Clear();
        dictWordNamesCurrentLevel.Clear();
        int indexOfPhrase = Common.indexOfPhrase;
        int indexOfPhraseTranslation = Common.indexOfPhraseTranslation;
        int indexOfPhraseSentenceTranslation = Common.indexOfPhraseSentenceTranslation;
        int indexOfPhraseSentence = Common.indexOfPhraseSentence;
        int indexOfPhraseLevel = Common.indexOfPhraseLevel;
        for (int i = 0; i < words.Count; i++)
        {
            string phrase = words[i][indexOfPhrase];
            string translation = words[i][indexOfPhraseTranslation];
            string sentence = words[i][indexOfPhraseSentence];
            string senTranslation = words[i][indexOfPhraseSentenceTranslation];
            int level = int.Parse(words[i][indexOfPhraseLevel]);
            if (level == currentLevel)
            {
                wordNamesCurrentLevel.Add(phrase);
                // Dictionary.Add throws on a repeated key, so a phrase may appear only once within
                // a level.
                dictWordNamesCurrentLevel.Add(phrase, true);
            }
        }
        // Targets come first; distractors are appended after them.
        allWordNamesCurrentLevel.AddRange(wordNamesCurrentLevel);
        // Loops until the list holds at least countPhraseOptionButton names. Each pass picks a
        // random record, skips phrases containing '-', and ignores phrases already present.
        // Example: with 3 targets and 5 buttons, two distinct new phrases are added. If the level
        // already has enough targets, nothing is added. The data must contain enough distinct
        // phrases without '-', or this loop never exits.
        while (true)
        {
            if (allWordNamesCurrentLevel.Count > Common.countPhraseOptionButton - 1)
            {
                break;
            }
            int randomIndex=UnityEngine.Random.Range(0,words.Count);
            string english = words[randomIndex][indexOfPhrase];
            if (english.Contains("-"))
            {
                continue;
            }
            if (!allWordNamesCurrentLevel.Contains(english))
            {
                allWordNamesCurrentLevel.Add(english);
            }
        }
    }
    /// <summary>
    /// True when the serialized newWords differs from the copy last saved in PlayerPrefs.
    /// </summary>
    public override bool IsNewWordsUpdated()
    {
        string newWordsStr = Common.GetNewWordsString(newWords);
        string str = PlayerPrefs.GetString("NewWordsPhrase" + GetKey());
        return newWordsStr != str;
    }
    public override void SetNewWords()
    {
        // Shares the list object held by gameManager rather than building a new one.
        newWords = gameManager.newWordsPhrase[modeIndex - 200];
    }
    /// <summary>
    /// Writes under the same key that IsNewWordsUpdated reads, because GetKey() equals
    /// modeIndex.ToString().
    /// </summary>
    public override void SaveNewWords()
    {
        string str = Common.GetNewWordsString(newWords);
        PlayerPrefs.SetString("NewWordsPhrase" + modeIndex, str);
    }
    /// <summary>
    /// Uploads the new-phrase list only for VIP users, only when gameManager.modePhraseIndex is not
    /// negative, and only when the network is reachable. Otherwise it returns, showing a red
    /// message in the unreachable case. With hasGrade set, the action name changes and textbook,
    /// grade and term are added to the form. The post passes a null callback, so the reply is not
    /// handled here.
    /// </summary>
    public override void SyncNewWords()
    {
        string userType=PlayerPrefs.GetString("UserType");
        if (userType!="VIP")
        {
            return;
        }
        if (gameManager.modePhraseIndex < 0)
        {
            return;
        }
        string newWordsToJson = Common.GetNewWordsString(newWords);
        if(Application.internetReachability==NetworkReachability.NotReachable)
        {
            string message="无法连接到网络，同步生词本失败，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText,message,Color.red,50,3);
            return;
        }
        string userid=PlayerPrefs.GetString("UserId");
        string url=Common.GetNewWordsSyncUrl();
        string action="syncnewwordsphrase";
        if(hasGrade)
        {
            action="syncgradenewwordsphrase";
        }
        WWWForm form=new WWWForm();
        form.AddField("action",action);
        form.AddField("userid",userid);
        form.AddField("degreeindex",gameManager.modeIndex.ToString());
        if(hasGrade)
        {
            form.AddField("textbook",textbook);
            form.AddField("grade",grade);
            form.AddField("term",term);
        }
        form.AddField("newwords",newWordsToJson);
        gameManager.GetComponent<Network>().PostFromWWW(url,form,null);
    }
    /// <summary>
    /// Opens the phrase panel. Current controls are hidden and old buttons destroyed, then the
    /// Phrase component is bound to this mode and the panel slides in from the left over 0.3 s.
    /// Only after the slide ends are the other panels hidden and the round built. InitParams must
    /// run before InitLayout because SetButtonTexts reads the containers that InitParams fills.
    /// </summary>
    public override void PlayPanelInAnimation()
    {
        gameManager.display=display;
        gameManager.AdjustRecordControlsPosition();
        HideUIControls();
        DestroyButtons();
        gameManager.ShowBannerAd();
        SetNewWordsFlag();
        Phrase phrase = gameManager.phrasePanel.GetComponent<Phrase>();
        phrase.Show();
        phrase.gameManager = gameManager;
        phrase.mode = this;
        phrase.SetTexts();
        // Putting the panel centre at -Screen.width/2 places it one full screen width to the left;
        // the tween brings its x to Screen.width/2.
        Vector2 position = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameManager.phrasePanel.transform.position = position;
        gameManager.phrasePanel.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() =>
        {
            gameManager.levelChoosePanel.SetActive(false);
            gameManager.readingLevelChoosePanel.SetActive(false);
            gameManager.newWordsLevelChoosePanel.SetActive(false);
            gameManager.oralLevelChoosePanel.SetActive(false);
            gameManager.newWordsAddPanel.SetActive(false);
            gameManager.newWordsPanel.SetActive(false);
            gameManager.gamePanel.GetComponent<Game>().Hide();
            gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().Hide();
            gameManager.listeningPanel.GetComponent<Listening>().Hide();
            gameManager.oralPanel.GetComponent<Oral>().Hide();
            gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().Hide();
            gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
            gameManager.oralPassPanel.GetComponent<OralPass>().Hide();
            gameManager.readingPanel.GetComponent<Reading>().Hide();
            phrase.InitOriginPositionOfAnimateBonusText();
            InitParams();
            InitLayout();
            PlayLayoutInAnimation();
        });
    }
    /// <summary>
    /// Clears the Phrase panel's new-words flag for this mode.
    /// </summary>
    protected virtual void SetNewWordsFlag()
    {
        gameManager.phrasePanel.GetComponent<Phrase>().isNewWords = false;
    }
    void HideUIControls()
    {
        gameManager.phrasePanel.GetComponent<Phrase>().HideUIControls();
    }
    public override void InitLayout()
    {
        AddButtons();
        SetButtonTexts();
    }
    /// <summary>
    /// Rebuilds the level's containers and resets every per-round flag. Clicks stay disabled until
    /// the texts finish animating in.
    /// </summary>
    public override void InitParams()
    {
        InitWordContainersCurrentLevel();
        currentWord = null;
        lastPhrase = null;
        wordTipped = false;
        isButtonClickValid = false;
        isNewWord = false;
        isNewWordLastWord = false;
        isNoted = false;
        isNotedLastWord = false;
        isTranslationTiped = false;
        isNewScoreAnimationPlaying = false;
        isRestButtonsPositionAdjusted = false;
        isWordAnimationPlaying = false;
        isTranslationAnimationPlaying = false;
        isPassPanelInAnimationPlaying = false;
        isWordCrushAnimationPlaying = false;
    }
    /// <summary>
    /// For each target of the level without a cached note, requests the note from the server;
    /// InitNote stores the reply. It does nothing when no user id is saved.
    /// </summary>
    void InitNotesCurrentLevel()
    {
        string userid = PlayerPrefs.GetString("UserId");
        if (userid == string.Empty)
        {
            return;
        }
        for (int i = 0; i < wordNamesCurrentLevel.Count;i++ )
        {
            string wordName = wordNamesCurrentLevel[i];
            string note = PlayerPrefs.GetString("PhraseNote" + modeIndex + wordName);
            if (note == string.Empty)
            {
                string url=Common.GetPhraseNoteUrl(userid,modeIndex,wordName);
                gameManager.GetComponent<Network>().GetFromWWW(url, wordName,InitNote);
            }
        }
    }
    /// <summary>
    /// Caches a "norecord" reply too, so the phrase is not requested again. For a brace-wrapped
    /// reply, quotes, braces and brackets are stripped and the text between the first and second
    /// ':' is kept, with literal \n and \t turned into real newline and tab. Example:
    /// {"note":"a\nb"} becomes note:a\nb, and "a", newline, "b" is stored. A reply without both
    /// braces stores nothing.
    /// </summary>
    void InitNote(WWW www, string wordName)
    {
        string note = www.text.Trim();
        if (note == "norecord")
        {
            PlayerPrefs.SetString("PhraseNote" + modeIndex + wordName, note);
            return;
        }
        if (note.Contains("{") && note.Contains("}"))
        {
            note = note.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
            string noteContent = note.Split(new char[] { ':' })[1].Replace(@"\n", "\n").Replace(@"\t", "\t");
            PlayerPrefs.SetString("PhraseNote" + modeIndex + wordName, noteContent);
        }
    }
    /// <summary>
    /// Starts the button drop and the Phrase panel's header, coin, operation, dictionary, more and
    /// record button animations together.
    /// </summary>
    void PlayLayoutInAnimation()
    {
        PlayButtonsInAnimation();
        Phrase phrase = gameManager.phrasePanel.GetComponent<Phrase>();
        phrase.PlayHeadersInAnimation();
        phrase.PlayCoinAnimation();
        phrase.PlayOperationButtonsInAnimation();
        phrase.InitDictPositions();
        phrase.InitMorePositions();
        phrase.PlayDictionaryButtonInAnimation();
        phrase.PlayMoreButtonInAnimation();
        phrase.PlayRecordButtonsInAnimation();
    }
    /// <summary>
    /// Destroys the old buttons and creates countPhraseOptionButton new ones, stacked and centred
    /// in rootWordPanel. Each button is root width / 1.45 wide and root height / 8 tall. The
    /// vertical gap is (root height - n * button height) / (n + 1). Example: height 800 and n = 5
    /// give buttons 100 tall and a gap of 50, so top insets are 50, 200, 350, 500 and 650, with 50
    /// left below the last one.
    /// </summary>
    void AddButtons()
    {
        positionsOptionButton.Clear();
        DestroyButtons();
        Phrase phrase = gameManager.phrasePanel.GetComponent<Phrase>();
        float widthRoot = phrase.rootWordPanel.GetComponent<RectTransform>().rect.width;
        float heightRoot = phrase.rootWordPanel.GetComponent<RectTransform>().rect.height;
        float widthButton = widthRoot / 1.45f;
        float heightButton = heightRoot / 8.00f;
        float edgeHorizontal = (widthRoot-widthButton)/2;
        edgeVertical = (heightRoot-heightButton*Common.countPhraseOptionButton)/(Common.countPhraseOptionButton+1);
        for (int i = 0; i < Common.countPhraseOptionButton; i++)
        {
            GameObject optionButton = Instantiate(phrase.optionButton) as GameObject;
            // Buttons stay hidden until PlayButtonsInAnimation activates them.
            optionButton.SetActive(false);
            EventTriggerListener.Get(optionButton.gameObject).onClick = OnButtonClick;
            optionButton.transform.SetParent(phrase.rootWordPanel.transform, false);
            optionButton.GetComponent<OptionButton>().gameManager = gameManager;
            optionButton.GetComponent<OptionButton>().isValid = true;
            optionButton.GetComponent<OptionButton>().index = i;
            RectTransform rt = optionButton.GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgeHorizontal, widthButton);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, edgeVertical + (heightButton + edgeVertical) * i, heightButton);
            optionButtons.Add(optionButton);
            // The world position is recorded after layout, so it is the resting spot the drop
            // animation and the shakes return to.
            positionsOptionButton.Add(optionButton.transform.position);
        }
    }
    /// <summary>
    /// Labels each button with allWordNamesCurrentLevel[randomIndexes[i]]. The sequence from
    /// Common.GenerateRandomSequence must supply at least optionButtons.Count indexes within that
    /// list. OptionButton.word keeps the plain phrase even after the label is later extended.
    /// </summary>
    void SetButtonTexts()
    {
        List<int> randomIndexes=Common.GenerateRandomSequence(allWordNamesCurrentLevel.Count-1);
        for (int i = 0; i < optionButtons.Count; i++)
        {
            string word=allWordNamesCurrentLevel[randomIndexes[i]];
            optionButtons[i].gameObject.GetComponentInChildren<Text>().text = word;
            optionButtons[i].gameObject.GetComponent<OptionButton>().word = word;
        }
    }
    /// <summary>
    /// Places every button above the screen and drops them to their recorded positions with a
    /// bounce. When the drop ends, it shows the remaining count, shows the floating buttons, and
    /// calls EnterIndex to start the first phrase.
    /// </summary>
    void PlayButtonsInAnimation()
    {
        // Screen.height is an int, so this divides with truncation; 1920 gives 640.
        float heightFrom = Screen.height / 3;
        float heightButton = optionButtons[0].GetComponent<RectTransform>().rect.height;
        for (int i = 0; i < optionButtons.Count; i++)
        {
            // Button i starts at Screen.height + h + (heightFrom + h) * (n - 1 - i). The last
            // button starts just above the screen and the first one highest. Because all tweens
            // last 1 s, the higher buttons fall faster.
            optionButtons[i].transform.position = new Vector2(positionsOptionButton[i].x,Screen.height+heightButton+(heightFrom+heightButton)*(optionButtons.Count-1-i));
        }
        Sequence sequence = DOTween.Sequence();
        for (int i = 0; i < optionButtons.Count; i++)
        {
            optionButtons[i].SetActive(true);
            Tweener tweener=optionButtons[i].GetComponent<RectTransform>().DOMove(positionsOptionButton[i],1).SetEase(Ease.OutBounce);
            // Every tween is inserted at 0.02 s, so all buttons land at the same moment.
            sequence.Insert(0.020f, tweener);
        }
        sequence.OnComplete(() =>
        {
            Phrase phrase = gameManager.phrasePanel.GetComponent<Phrase>();
            phrase.remainText.GetComponent<RestText>().PlayTextAnimation(wordNamesCurrentLevel.Count);
            phrase.PlayFloatingButtonsInAnimation();
            currentIndex = 0;
            EnterIndex();
        });
    }
    /// <summary>
    /// Starts one phrase. The phrase is picked before the translation and sentence texts are set
    /// from it. wordTipped is cleared, and the texts slide in, which re-enables clicks when done.
    /// </summary>
    void EnterIndex()
    {
        ResetScrollPosition();
        SetCurrentWordRandomly();
        SetTranslationText();
        SetSentenceText();
        wordTipped = false;
        PlayTextsInAnimation();
    }
    void ResetScrollPosition()
    {
        Phrase phrase=gameManager.phrasePanel.GetComponent<Phrase>();
        Common.ResetScrollPosition(phrase.translationScrollView);
    }
    /// <summary>
    /// Draws random indexes until an unanswered phrase comes up. The remaining-count check returns
    /// first when nothing is left, which keeps the loop from running forever. The dictionary and
    /// wordNamesCurrentLevel are filled together, so their counts match. lastPhrase is updated only
    /// when an earlier phrase exists.
    /// </summary>
    void SetCurrentWordRandomly()
    {
        if(GetRemainCount()==0)
        {
            return;
        }
        while(true)
        {
            int index = UnityEngine.Random.Range(0, dictWordNamesCurrentLevel.Count);
            string phrase=wordNamesCurrentLevel[index];
            if(dictWordNamesCurrentLevel[phrase])
            {
                if (currentWord!=null)
                {
                    lastPhrase = currentWord;
                }
                currentWord = phrase;
                break;
            }
        }
    }
    /// <summary>
    /// Shows the translation of currentWord, using a 48-pixel font when it is longer than 22
    /// characters. The text is hidden here and PlayTextsInAnimation makes it visible.
    /// </summary>
    void SetTranslationText()
    {
        Phrase phrase = gameManager.phrasePanel.GetComponent<Phrase>();
        string english = currentWord;
        string translation= GetTranslation(english);
        phrase.translationText.GetComponent<Text>().text = translation;
        if (translation.Length > 22)
        {
            Common.SetFontSizeByPixel(phrase.translationText, 48);
        }
        phrase.translationText.SetActive(false);
    }
    /// <summary>
    /// Linear search over all records; returns the translation of the first record with this exact
    /// phrase, or null when none matches.
    /// </summary>
    public override string GetTranslation(string phrase)
    {
        int indexOfPhrase = Common.indexOfPhrase;
        int indexOfPhraseTranslation = Common.indexOfPhraseTranslation;
        for (int i = 0; i < words.Count; i++)
        {
            string phrasePath = words[i][indexOfPhrase];
            if (phrasePath == phrase)
            {
                return words[i][indexOfPhraseTranslation];
            }
        }
        return null;
    }
    /// <summary>
    /// Builds the example sentences with translations for currentWord, blanks the phrase in them,
    /// and shows the result. The font is set to 55 pixels on iPhone.
    /// </summary>
    public void SetSentenceText()
    {
        Phrase phrase = gameManager.phrasePanel.GetComponent<Phrase>();
        string english = currentWord;
        string sentenceText = GetSentenceText(english);
        BlackSentence(ref sentenceText, english);
        phrase.sentenceText.GetComponent<Text>().text = sentenceText;
        if (Common.IsIPhone())
        {
            Common.SetFontSizeByPixel(phrase.sentenceText, 55);
        }
    }
    /// <summary>
    /// Blanks the phrase in two passes. First, when the text has a bracketed span, every span
    /// becomes the placeholder and the words are rejoined with single spaces. Second, in each
    /// English line the first case-insensitive occurrence of the phrase is replaced by one
    /// placeholder per word. Example: phrase "give up" in "Never give up." gives "Never _____
    /// _____.".
    /// </summary>
    void BlackSentence(ref string sentence,string phraseEnglish)
    {
        StringBuilder sb = new StringBuilder();
        if (regex.IsMatch(sentence))
        {
            string[] strSentences = regex.Replace(sentence, black).Split(new char[]{' '});
            for (int i = 0; i < strSentences.Length;i++ )
            {
                string wordSentence = strSentences[i].Trim();
                if (regex.IsMatch(wordSentence))
                {
                    wordSentence=regex.Replace(wordSentence,black);
                }
                if (i < strSentences.Length - 1)
                {
                    wordSentence += " ";
                }
                sb.Append(wordSentence);
            }
            sentence = sb.ToString();
        }
        // Text from GetSentenceText alternates English line, blank line, translation, blank line.
        // After collapsing "\n\n", even indexes are English sentences and odd indexes are
        // translations, so only even lines are blanked.
        string[] lines=sentence.Replace("\n\n","\n").Split(new char[]{'\n'});
        for (int i = 0; i < lines.Length;i++ )
        {
            if(i%2==1)
            {
                continue;
            }
            if (lines[i] == string.Empty)
            {
                continue;
            }
            int index = lines[i].ToLower().IndexOf(phraseEnglish.ToLower());
            if (index >= 0)
            {
                lines[i] = lines[i].Remove(index, phraseEnglish.Length);
                string[] strSentences = phraseEnglish.Split(new char[] { ' ' });
                string strBlack = string.Empty;
                for (int j = 0; j < strSentences.Length; j++)
                {
                    strBlack += black + " ";
                }
                lines[i] = lines[i].Insert(index, strBlack.Trim());
            }
        }
        sb = new StringBuilder();
        for (int i = 0; i < lines.Length;i++ )
        {
            sb.Append(lines[i]+"\n\n");
        }
        // Lines are rejoined with blank lines between them; Trim drops the trailing separators and
        // the empty last line.
        sentence = sb.ToString().Trim();
    }
    /// <summary>
    /// Splits the sentence and translation fields on '|' and pairs them by position, writing each
    /// sentence, a blank line, the italic translation and another blank line. Each sentence needs a
    /// matching translation, or translations[i] is out of range.
    /// </summary>
    public override string GetSentenceText(string phrase)
    {
        string[] sentences=GetSentence(phrase).Split(new char[]{'|'});
        string[] translations = GetSentenceTranslation(phrase).Split(new char[] { '|' });
        StringBuilder sb=new StringBuilder();
        for (int i = 0; i < sentences.Length;i++ )
        {
            sb.Append(sentences[i]+'\n');
            sb.Append('\n');
            sb.Append("<i>" + translations[i]+"</i>"+'\n');
            sb.Append('\n');
        }
        return sb.ToString();
    }
    /// <summary>
    /// Highlights the answer in each English line, at the same even line indexes BlackSentence
    /// uses. When a line has no bracket span, occurrences of the word are wrapped in bold italic,
    /// using its capitalized form when the lowered line starts with the word. Any brackets then
    /// become bold italic tags. Example: "give up" with "Give up now." gives
    /// "&lt;b&gt;&lt;i&gt;Give up&lt;/i&gt;&lt;/b&gt; now.".
    /// </summary>
    public override string GetFormattedSentence(string sentence, string word)
    {
        string[] lines = sentence.Replace("\n\n", "\n").Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            if (i % 2 == 1)
            {
                continue;
            }
            if (lines[i] == string.Empty)
            {
                continue;
            }
            // Unlike the field regex, this pattern allows ']' inside, so one match runs from the
            // first '[' to the last ']' on the line; only the presence of a match is used.
            Regex regex = new Regex(@"\[[^}]*\]");
            if (!regex.IsMatch(lines[i]))
            {
                if (lines[i].ToLower().IndexOf(word) == 0)
                {
                    string wordUpper = word.ToCharArray()[0].ToString().ToUpper() + word.Substring(1); ;
                    lines[i] = lines[i].Replace(wordUpper, "<b><i>" + wordUpper + "</i></b>");
                }
                else
                {
                    lines[i] = lines[i].Replace(word, "<b><i>" + word + "</i></b>");
                }
            }
            lines[i] = lines[i].Replace("[", "<b><i>").Replace("]", "</i></b>");
        }
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < lines.Length; i++)
        {
            sb.Append(lines[i] + "\n\n");
        }
        return sb.ToString().Trim();
    }
    public string GetSentenceText1(string word)
    {
        return GetSentence(word) + "\n\n<i>" + GetSentenceTranslation(word) + "</i>";
    }
    /// <summary>
    /// Applies the same highlighting as GetFormattedSentence to one whole string instead of line by
    /// line.
    /// </summary>
    public string GetFormattedSentence1(string sentence, string word)
    {
        string result = string.Empty;
        Regex regex=new Regex(@"\[[^}]*\]");
        if (!regex.IsMatch(sentence))
        {
            if (sentence.ToLower().IndexOf(word) == 0)
            {
                string wordUpper = word.ToCharArray()[0].ToString().ToUpper() + word.Substring(1); ;
                result = sentence.Replace(wordUpper, "<b><i>" + wordUpper + "</i></b>");
            }
            else
            {
                result = sentence.Replace(word, "<b><i>" + word + "</i></b>");
            }
        }
        result = result.Replace("[", "<b><i>").Replace("]", "</i></b>");
        return result;
    }
    /// <summary>
    /// Linear search returning the sentence field of the first record with this exact phrase, or
    /// null.
    /// </summary>
    public override string GetSentence(string phrase)
    {
        int indexOfPhrase = Common.indexOfPhrase;
        int indexOfPhraseSentence = Common.indexOfPhraseSentence;
        for (int i = 0; i < words.Count; i++)
        {
            string phrasePath = words[i][Common.indexOfPhrase];
            if (phrasePath == phrase)
            {
                return words[i][indexOfPhraseSentence];
            }
        }
        return null;
    }
    /// <summary>
    /// Linear search returning the sentence translation field of the first matching record, or
    /// null.
    /// </summary>
    public override string GetSentenceTranslation(string phrase)
    {
        for (int i = 0; i < words.Count; i++)
        {
            string phrasePath = words[i][Common.indexOfPhrase];
            if (phrasePath == phrase)
            {
                return words[i][Common.indexOfPhraseSentenceTranslation];
            }
        }
        return null;
    }
    /// <summary>
    /// Updates the remaining count, then snaps both texts to x = -Screen.width/2 at full alpha and
    /// slides them back to their positions over 0.5 s. The sentence starts 0.25 s after the
    /// translation, and clicks are enabled only when both have arrived.
    /// </summary>
    void PlayTextsInAnimation()
    {
        SetRemainText();
        Phrase phrase=gameManager.phrasePanel.GetComponent<Phrase>();
        Sequence sequence = DOTween.Sequence();
        GameObject translation = phrase.translationText;
        translation.SetActive(true);
        Common.ResetTextAlpha(translation.GetComponent<Text>(), 1);
        Vector2 position = translation.transform.position;
        translation.transform.position = new Vector2(-Screen.width / 2, position.y);
        Tweener tweener = translation.GetComponent<RectTransform>().DOMove(position, 0.5f).SetEase(Ease.InOutBack);
        sequence.Insert(0, tweener);

        GameObject sentence = phrase.sentenceText;
        position = sentence.transform.position;
        sentence.SetActive(true);
        Common.ResetTextAlpha(sentence.GetComponent<Text>(), 1);
        sentence.transform.position = new Vector2(-Screen.width / 2, position.y);
        tweener = sentence.GetComponent<RectTransform>().DOMove(position, 0.5f).SetEase(Ease.InOutBack);
        sequence.Insert(0.25f, tweener);

        sequence.OnComplete(() =>
        {
            isButtonClickValid = true;
        });
    }
    /// <summary>
    /// Virtual so a subclass can count the remaining phrases differently.
    /// </summary>
    protected virtual void SetRemainText()
    {
        Phrase phrase = gameManager.phrasePanel.GetComponent<Phrase>();
        int count=GetRemainCount();
        phrase.remainText.GetComponent<RestText>().PlayTextAnimation(count);
    }
    /// <summary>
    /// currentLevel must be set before the panel animation, because InitParams reads it once the
    /// slide ends.
    /// </summary>
    public override void EnterGame(int level)
    {
        currentLevel = level;
        PlayPanelInAnimation();
    }
    /// <summary>
    /// Counts the phrases of the level still marked unanswered; 0 when the dictionary is empty.
    /// </summary>
    public override int GetRemainCount()
    {
        int count = 0;
        foreach (KeyValuePair<string, bool> kvp in dictWordNamesCurrentLevel)
        {
            if(kvp.Value)
            {
                count++;
            }
        }
        return count;
    }
    void InitButtonEvent(Button button)
    {
        EventTriggerListener.Get(button.gameObject).onClick = OnButtonClick;
    }
    /// <summary>
    /// Ignores clicks while the round is animating or when the Phrase panel rejects them. Otherwise
    /// it plays a sound, toggles the button's selection among all option buttons, and evaluates the
    /// choice.
    /// </summary>
    void OnButtonClick(GameObject go)
    {
        if (!isButtonClickValid)
        {
            return;
        }
        if (!gameManager.phrasePanel.GetComponent<Phrase>().IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("word_select");
        // Every accepted click clears this flag, so the pass panel can be played again afterwards.
        isPassPanelInAnimationPlaying = false;
        go.GetComponent<OptionButton>().buttons = optionButtons;
        go.GetComponent<OptionButton>().SwitchSelect();
        ShowSelectedWord(go);
    }
    /// <summary>
    /// Acts only when the click left the button selected. A wrong word shakes and annotates the
    /// button. For the right word, input is blocked, the phrase is marked answered, the button
    /// fades and pops, and it flies to the phrase text. There the phrase and highlighted sentences
    /// are shown before the button's own fade-out continues the round.
    /// </summary>
    void ShowSelectedWord(GameObject go)
    {
        if(go.GetComponent<OptionButton>().selected==false)
        {
            return;
        }
        string selectedWord = go.GetComponent<OptionButton>().word;
        if (selectedWord!=currentWord)
        {
            ShakeOnWordIncorrect(go);
            return;
        }
        isButtonClickValid = false;
        go.GetComponent<OptionButton>().isValid = false;
        // Marking the phrase answered before the animations means UpdateRestText and the later
        // remaining-count checks already exclude it.
        UpdateDictWordNames();
        Phrase phrase=gameManager.phrasePanel.GetComponent<Phrase>();
        phrase.descriptionText.GetComponent<Description>().FadeOut();
        float duration = 0.5f;
        go.GetComponent<Image>().DOFade(0,duration).OnComplete(() =>
        {
            int fastMode = PlayerPrefs.GetInt("FastMode");
            // The button jumps to 1.5 times its scale and is tweened back below, which makes a
            // short pop.
            go.transform.localScale = go.transform.localScale * 1.5f;
            if (isWordAnimationPlaying)
            {
                return;
            }
            isWordAnimationPlaying = true;
            // Score is awarded only outside "NewWords" scenes, only on the highest level reached
            // so far, and only when the phrase is not in the saved passed list for this mode.
            if (!gameManager.scene.Contains("NewWords")&&FirstAccessLevel())
            {
                string passedWordsStr = PlayerPrefs.GetString("PhrasePassedWords"+modeIndex);
                string[] arrPassedWords = passedWordsStr.Split(new char[]{'|'});
                if (!Common.IsContained(currentWord, arrPassedWords))
                {
                    PlayNewScoreAnimation(go);
                }
            }
            go.GetComponent<RectTransform>().DOScale(go.transform.localScale / 1.5f, 0.5f);
            Vector2 position = phrase.phraseText.transform.position;
            go.GetComponent<RectTransform>().DOMove(position, 0.5f).OnComplete(() =>
            {
                isWordAnimationPlaying =false;
                UpdateRestText();
                phrase.phraseText.GetComponent<Text>().text = selectedWord;
                Common.ResetTextAlpha(phrase.phraseText.GetComponent<Text>(), 1);
                phrase.phraseText.GetComponent<Text>().DOFade(0.2f,0.5f);
                phrase.phraseText.SetActive(true);
                string sentence=GetSentenceText(currentWord);
                string formattedSentence = GetFormattedSentence(sentence, currentWord);
                phrase.sentenceText.GetComponent<Text>().text = formattedSentence;
                Common.ResetTextAlpha(phrase.sentenceText.GetComponent<Text>(), 1);
                phrase.SetNewWordImage();
                phrase.SetNoteImage();
                // Keeps the flags of the phrase just answered, for use after the next phrase
                // replaces them.
                isNewWordLastWord = isNewWord;
                isNotedLastWord = isNoted;
                FadeOutSelectedButton(go);
            });
        });
    }
    /// <summary>
    /// Marks currentWord answered; the key check means a phrase outside this level changes nothing.
    /// </summary>
    protected virtual void UpdateDictWordNames()
    {
        if(dictWordNamesCurrentLevel.ContainsKey(currentWord))
        {
            dictWordNamesCurrentLevel[currentWord]=false;
        }
    }
    /// <summary>
    /// Pushes the remaining count to the rest text without its intro animation; a negative count is
    /// ignored.
    /// </summary>
    protected virtual void UpdateRestText()
    {
        int count = GetRemainCount();
        if (count < 0)
        {
            return;
        }
        gameManager.phrasePanel.GetComponent<Phrase>().remainText.GetComponent<RestText>().UpdateText(count);
    }
    /// <summary>
    /// Starts the shake and appends the translation to the button label as "(word) translation".
    /// The Contains check keeps a repeated wrong click from appending it twice. ResetButtonTexts
    /// later restores plain labels from OptionButton.word.
    /// </summary>
    public void ShakeOnWordIncorrect(GameObject go)
    {
        StartCoroutine(ShakeOnWordIncorrectInTime(go));
        string word = go.GetComponent<OptionButton>().word;
        string translation = GetTranslation(word);
        if (go.GetComponentInChildren<Text>().text.Contains(translation))
        {
            return;
        }
        string textOfOption = go.GetComponentInChildren<Text>().text;
        go.GetComponentInChildren<Text>().text = string.Format("({0}) {1}", textOfOption, translation);
    }
    /// <summary>
    /// After 0.25 s, shakes the sentence and the clicked button side to side: seven 0.1 s moves
    /// that alternate right and left from a starting offset on the left. The sentence moves
    /// width/15 each side and the button width/20. Example: a 900-wide sentence swings 60 each
    /// side. The button's rest spot comes from positionsOptionButton by its index.
    /// </summary>
    IEnumerator ShakeOnWordIncorrectInTime(GameObject go)
    {
        yield return new WaitForSeconds(0.25f);
        List<GameObject> objsToShake = new List<GameObject>();
        Phrase phrase=gameManager.phrasePanel.GetComponent<Phrase>();
        objsToShake.Add(phrase.sentenceText);
        objsToShake.Add(go);
        List<Vector2> positionOrigins = new List<Vector2>();
        Sequence sequence=DOTween.Sequence();
        for(int i=0;i<objsToShake.Count;i++)
        {
            objsToShake[i].SetActive(true);
            float widthIndex = i==0 ? 15 : 20;
            GameObject obj = objsToShake[i];
            float widthObj = obj.GetComponent<RectTransform>().rect.width;
            Vector2 position;
            if(i==0)
            {
                if (countSentenceShaking == 0)
                {
                    sentenceShakeOrigin = phrase.sentenceText.transform.position;
                }
                countSentenceShaking++;
                position = sentenceShakeOrigin;
            }
            else
            {
                position = positionsOptionButton[go.GetComponent<OptionButton>().index];
            }
            positionOrigins.Add(position);
            Vector2 positionLeft = new Vector2(position.x - widthObj / widthIndex, position.y);
            Vector2 positionRight = new Vector2(position.x + widthObj / widthIndex, position.y);
            obj.transform.position = positionLeft;
            float duration = 0.1f;
            for (int j = 0; j <= 6; j++)
            {
                Vector2 positionTo = j%2==0 ? positionRight : positionLeft;
                Tweener tweener = obj.GetComponent<RectTransform>().DOMove(positionTo, duration);
                sequence.Insert(j*duration, tweener);
            }
        }
        sequence.OnComplete(() =>
        {
            // Decremented for each finished shake; once it reaches zero, the next shake captures a
            // fresh origin.
            countSentenceShaking--;
            for(int i=0;i<objsToShake.Count;i++)
            {
                // Objects return to their recorded origins; a shake started while another runs
                // takes the sentence's origin from the first, so it is not left offset.
                objsToShake[i].transform.position = positionOrigins[i];
            }
        });
    }
    /// <summary>
    /// Fades the label (0.25 s in fast mode, 0.5 s otherwise), then hides the button and closes the
    /// gap. Explosion effects play only when fast mode is off. The texts then fade over 1.5 s,
    /// after which the next phrase starts, or the level ends when none remain.
    /// </summary>
    void FadeOutSelectedButton(GameObject go)
    {
        int fastMode = PlayerPrefs.GetInt("FastMode");
        float duration = fastMode == 1 ? 0.25f : 0.5f;
        Phrase phrase = gameManager.phrasePanel.GetComponent<Phrase>();
        go.GetComponentInChildren<Text>().DOFade(0, duration).OnComplete(() =>
        {
            go.SetActive(false);
            AdjustPositionOfRestButtons(go);
            if (fastMode==0)
            {
                string audio = "word_explosion1";
                PlayPentagramAnimation(go,20,audio,null);
                PlayLetterAnimation(go, null,true);
            }
            if(wordTipped)
            {
                int phraseTipCount = PlayerPrefs.GetInt("PhraseTipCount");
                // Counts confirmed tips under a key without the mode suffix.
                PlayerPrefs.SetInt("PhraseTipCount", phraseTipCount + 1);
            }
            duration = fastMode == 1 ? 1f : 1.5f;
            phrase.translationText.GetComponent<Text>().DOFade(0, 1.5f);
            phrase.sentenceText.GetComponent<Text>().DOFade(0, 1.5f).OnComplete(() =>
            {
                // Saved after every phrase, so leaving mid-level still records reaching this
                // level.
                SavePassedMaxLevel();
                int remainCount=GetRemainCount();
                if (remainCount > 0)
                {
                    EnterIndex();
                }
                else
                {
                    // isFirstPass is taken before currentLevel is incremented, because
                    // FirstAccessLevel compares currentLevel with the saved maximum. The second
                    // save then records the new level as reached.
                    isFirstPass = FirstAccessLevel();
                    currentLevel++;
                    SavePassedMaxLevel();
                    if (fastMode == 1)
                    {
                        DestroyButtons();
                        PlayPassPanelInAnimation();
                    }
                    else
                    {
                        PlayRemainWordsCrushAnimation();
                    }
                }
            });
        });
    }
    /// <summary>
    /// Moves every button above the removed one down by one slot (button height plus edgeVertical)
    /// and removes it from optionButtons. Indexes are renumbered at once; positions and plain
    /// labels are refreshed when the move ends. Example: with 5 buttons and index 2 removed,
    /// buttons 0 and 1 slide down and 4 remain, indexed 0 to 3.
    /// </summary>
    void AdjustPositionOfRestButtons(GameObject selectedButton)
    {
        if (isRestButtonsPositionAdjusted)
        {
            return;
        }
        isRestButtonsPositionAdjusted = true;
        Sequence sequence=DOTween.Sequence();
        Tweener tweener;
        int fastMode=PlayerPrefs.GetInt("FastMode");
        float duration = fastMode == 0 ? 1f : 0.5f;
        for(int i=0;i<Common.countPhraseOptionButton;i++)
        {
            if(i!=selectedButton.GetComponent<OptionButton>().index)
            {
                continue;
            }
            float heightButton = optionButtons[0].GetComponent<RectTransform>().rect.height;
            for(int j=0;j<selectedButton.GetComponent<OptionButton>().index;j++)
            {
                float positionY = optionButtons[j].transform.position.y - (heightButton + edgeVertical);
                tweener = optionButtons[j].GetComponent<RectTransform>().DOMoveY(positionY, duration);
                sequence.Insert(0, tweener);
            }
            optionButtons.Remove(selectedButton);
        }
        UpdateButtonIndex();
        sequence.OnComplete(() =>
        {
            isRestButtonsPositionAdjusted = false;
            UpdatePositions();
            ResetButtonTexts();
        });
    }
    /// <summary>
    /// Makes OptionButton.index match the list position again after a removal.
    /// </summary>
    void UpdateButtonIndex()
    {
        for(int i=0;i<optionButtons.Count;i++)
        {
            optionButtons[i].GetComponent<OptionButton>().index = i;
        }
    }
    /// <summary>
    /// Re-records resting positions, so later shakes and score text start from where the buttons
    /// now sit.
    /// </summary>
    void UpdatePositions()
    {
        positionsOptionButton.Clear();
        for (int i = 0; i < optionButtons.Count; i++)
        {
            positionsOptionButton.Add(optionButtons[i].transform.position);
        }
    }
    /// <summary>
    /// Restores each label to its plain phrase, dropping translations appended by wrong guesses.
    /// </summary>
    void ResetButtonTexts()
    {
        for (int i = 0; i < optionButtons.Count;i++ )
        {
            string word = optionButtons[i].gameObject.GetComponent<OptionButton>().word;
            optionButtons[i].gameObject.GetComponentInChildren<Text>().text = word;
        }
    }
    /// <summary>
    /// Shows a "+ n" text at the selected button, 5 times larger, that flies to the score over 2 s
    /// while shrinking to normal size, then shrinks to nothing over 0.7 s. Only when the sequence
    /// ends is the score added and counted up from its old value; the text object is then
    /// destroyed. n is phrase length * score unit / 2 with integer division, so "give up" (7
    /// characters) with a unit of 10 gives 35.
    /// </summary>
    protected virtual void PlayNewScoreAnimation(GameObject selectedButton)
    {
        if (isNewScoreAnimationPlaying)
        {
            return;
        }
        isNewScoreAnimationPlaying = true;
        Vector2 scale = new Vector2(1, 1) * 5;
        Sequence sequence = DOTween.Sequence();
        Phrase phrase = gameManager.phrasePanel.GetComponent<Phrase>();
        int newScore = (currentWord.Length * Common.GetNewScoreUnit(modeIndex))/2;
        GameObject newScoreText = Instantiate(phrase.newScoreText) as GameObject;
        newScoreText.transform.SetParent(gameManager.phrasePanel.transform);
        Tweener tweener;
        Vector2 position = positionsOptionButton[selectedButton.GetComponent<OptionButton>().index];
        newScoreText.transform.position = position;
        newScoreText.transform.localScale = scale;
        newScoreText.GetComponent<Text>().text = "+ " + newScore;
        Common.SetFontSize(newScoreText, 0.8f);
        position = phrase.scoreText.transform.position;
        tweener = newScoreText.GetComponent<RectTransform>().DOMove(position, 2f).SetEase(Ease.OutCirc);
        sequence.Insert(0, tweener);
        tweener = newScoreText.GetComponent<RectTransform>().DOScale(1f, 2f).SetEase(Ease.OutCirc);
        sequence.Insert(0, tweener);
        tweener = newScoreText.GetComponent<RectTransform>().DOScale(0, 0.7f);
        sequence.Insert(2f, tweener);
        sequence.OnComplete(() =>
        {
            isNewScoreAnimationPlaying = false;
            ScoreText scoreText = phrase.scoreText.GetComponent<ScoreText>();
            scoreText.lastScore = PlayerPrefs.GetInt("Score");
            gameManager.UpdateScore(newScore, false);
            scoreText.score = PlayerPrefs.GetInt("Score");
            scoreText.PlayScoreAnimation();
            Destroy(newScoreText);
        });
    }
    /// <summary>
    /// Runs only while the Phrase panel is shown.
    /// </summary>
    void PlayRemainWordsCrushAnimation()
    {
        if (!gameManager.phrasePanel.GetComponent<Phrase>().isShowing)
        {
            return;
        }
        StartCoroutine(PlayRemainWordsCrushAnimationInTime());
    }
    /// <summary>
    /// Every 0.45 s one remaining button is hidden and exploded with stars and letters. The loop
    /// stops early at a destroyed entry, which Unity's null comparison detects. One second after
    /// the last explosion the pass panel opens.
    /// </summary>
    IEnumerator PlayRemainWordsCrushAnimationInTime()
    {
        int count = 0;
        for (int i = 0; i < optionButtons.Count; i++)
        {
            float duration = 0.45f;
            yield return new WaitForSeconds(duration);
            count++;
            if(optionButtons[i]==null)
            {
                break;
            }
            optionButtons[i].SetActive(false);
            TweenCallback callback = null;
            string audio = "word_explosion2";
            PlayPentagramAnimation(optionButtons[i], 20, audio, callback);
            PlayLetterAnimation(optionButtons[i], null,false);
        }
        yield return new WaitForSeconds(1);
        PlayPassPanelInAnimation();
    }
    /// <summary>
    /// Spawns 2 * starCount + 1 stars at the object's position, shot at horizontal offsets interval
    /// * i for i from -starCount to starCount; 20 gives 41 stars. Only the last star gets the
    /// callback. The sound plays only while the Phrase or PhraseNewWords display is active.
    /// </summary>
    void PlayPentagramAnimation(GameObject go, int starCount, string audio, TweenCallback callback)
    {
        if (gameManager.display == "Phrase" ||
            gameManager.display=="PhraseNewWords")
        {
            Common.PlaySoundAudio(audio);
        }
        GameObject pentagramImage = gameManager.phrasePanel.GetComponent<Phrase>().pentagramImage;
        Vector2 position = go.transform.position;
        Transform transParent=gameManager.phrasePanel.transform;
        float interval = Screen.width/5;
        for (int i = -starCount; i < starCount + 1;i++ )
        {
            GameObject star = Instantiate(pentagramImage) as GameObject;
            star.transform.SetParent(transParent);
            star.SetActive(false);
            star.transform.position = position;
            TweenCallback callback1 = i == starCount ? callback : null;
            star.GetComponent<Pentagram>().Shoot(interval*i,callback1);
        }
    }
    /// <summary>
    /// Creates one letter object per character and shoots each at offset interval * (j - length /
    /// 2), with integer division. A 7-character word gets offsets -3 to 3 times the interval. With
    /// english true the plain phrase is used, otherwise the visible label. Every letter gets the
    /// same callback.
    /// </summary>
    void PlayLetterAnimation(GameObject go,TweenCallback callback,bool english)
    {
        GameObject letterPrefab = gameManager.phrasePanel.GetComponent<Phrase>().letterText;
        string word = english ? go.GetComponent<OptionButton>().word : go.GetComponentInChildren<Text>().text;
        for (int j = 0; j < word.Length; j++)
        {
            GameObject letter = Instantiate(letterPrefab) as GameObject;
            letter.transform.SetParent(gameManager.phrasePanel.transform);
            letter.GetComponent<Text>().text = word[j].ToString();
            Common.SetFontSize(letter, 0.8f);
            float widthButton = go.GetComponent<RectTransform>().rect.width / word.Length;
            letter.transform.position = go.transform.position;
            float interval = Screen.width / 5;
            letter.GetComponent<LetterText>().Shoot(interval * (j - word.Length / 2), callback);
        }
    }
    void PlayWordCrushAnimation()
    {
        Phrase phrase = gameManager.phrasePanel.GetComponent<Phrase>();
        if (isWordCrushAnimationPlaying)
        {
            return;
        }
        isWordCrushAnimationPlaying = true;
        string audio = "word_explosion1";
        PlayPentagramAnimation(phrase.sentenceText, 20, audio, OnWordCrushAnimationComplete);
        PlayLetterAnimation(phrase.sentenceText, OnWordCrushAnimationComplete,true);
    }
    void OnWordCrushAnimationComplete()
    {
        isWordCrushAnimationPlaying = false;
    }
    void ShowDictControls()
    {

        gameManager.phrasePanel.GetComponent<Phrase>().ShowDictControls();
    }
    void OnRemainWordsCrushAnimationComplete()
    {
    }
    void FadeOutTranslationText()
    {
        gameManager.phrasePanel.GetComponent<Phrase>().translationText.GetComponent<Text>().DOFade(0.5f, 1.5f);
    }
    /// <summary>
    /// True when the level being played is the highest one reached; an unsaved maximum counts as
    /// level 1.
    /// </summary>
    public override bool FirstAccessLevel()
    {
        int passedMaxLevel=GetSavedPassedMaxLevel();
        return currentLevel == passedMaxLevel;
    }
    /// <summary>
    /// Runs only for a first pass. currentLevel has already been incremented when a level finishes,
    /// so countLevel/2 + 1 means the middle level was just completed and countLevel + 1 means the
    /// last one. Example: countLevel 20 gives a medal at 11 and at 21. Each award increments a
    /// counter stored under the medal type.
    /// </summary>
    public override void PlayMedalAnimation()
    {
        if(!isFirstPass)
        {
            return;
        }
        if(currentLevel==countLevel/2+1 ||
            currentLevel==countLevel+1)
        {
            Medal medal = gameManager.medalPanel.GetComponent<Medal>();
            medal.gameManager = gameManager;
            medal.medalType = medalType;
            medal.medalMessage = GetMedalMessage();
            medal.PlayInAnimation();
            int count=PlayerPrefs.GetInt(medalType);
            PlayerPrefs.SetInt(medalType,count+1);
        }
    }
    /// <summary>
    /// Chooses the half-done or all-done message with the same level checks as PlayMedalAnimation;
    /// otherwise it returns an empty string.
    /// </summary>
    public string GetMedalMessage()
    {
        string modeNameChinese = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
        string medalNameChinese = Common.GetMedalName(medalType);
        string result = string.Empty;
        if(currentLevel==countLevel/2+1)
        {
            result = string.Format("已完成一半{0}短语关卡，恭喜您获得{1}勋章一枚！",modeNameChinese,medalNameChinese);
        }
        if(currentLevel==countLevel+1)
        {
            result = string.Format("已完成全部{0}短语关卡，恭喜您获得{1}勋章一枚！", modeNameChinese, medalNameChinese);
        }
        return result;
    }
    /// <summary>
    /// Maps the saved maximum level to 0 to 4 medals, with thresholds at half of
    /// countFrequentLevel, countFrequentLevel, the midpoint between the two counts, and countLevel.
    /// Example with 10 and 30: below 5 gives 0, below 10 gives 1, below 20 gives 2, below 30 gives
    /// 3, otherwise 4.
    /// </summary>
    public int GetMedalCount()
    {
        int passedMaxLevel=GetSavedPassedMaxLevel();
        int count;
        if (passedMaxLevel < countFrequentLevel/2)
        {
            count = 0;
        }
        else if (passedMaxLevel < countFrequentLevel)
        {
            count = 1;
        }
        else if (passedMaxLevel < (countFrequentLevel+countLevel)/2)
        {
            count = 2;
        }
        else if (passedMaxLevel <countLevel)
        {
            count = 3;
        }
        else
        {
            count = 4;
        }
        return count;
    }
    /// <summary>
    /// Opens the pass panel once per level end and only while the Phrase panel is shown. The
    /// dictionary and more buttons fade out over 1 s, and the new-phrase count text is cleared when
    /// that fade ends.
    /// </summary>
    void PlayPassPanelInAnimation()
    {
        if (!gameManager.phrasePanel.GetComponent<Phrase>().isShowing)
        {
            return;
        }
        if (isPassPanelInAnimationPlaying)
        {
            return;
        }
        isPassPanelInAnimationPlaying = true;
        InitWordPassPanel();
        gameManager.wordPassPanel.GetComponent<WordPass>().PlayInAnimation();
        gameManager.phrasePanel.GetComponent<Phrase>().dictButton.GetComponent<Image>().DOFade(0, 1f);
        gameManager.phrasePanel.GetComponent<Phrase>().moreButton.GetComponent<Image>().DOFade(0, 1f).OnComplete(() =>
        {
            gameManager.phrasePanel.GetComponent<Phrase>().newPhrasesCountText.GetComponent<Text>().text = string.Empty;
        });
    }
    /// <summary>
    /// Binds the pass panel to this mode before it plays.
    /// </summary>
    protected virtual void InitWordPassPanel()
    {
        WordPass passPanel = gameManager.wordPassPanel.GetComponent<WordPass>();
        passPanel.gameManager = gameManager;
        passPanel.mode = this;
    }
    protected void RestoreParams()
    {
        isTranslationTiped = false;
        wordTipped = false;
    }
    /// <summary>
    /// Shows the all-levels-done message and clears the translation and sentence texts.
    /// </summary>
    public override void ShowLevelsCompleteMessage()
    {
        string message = GetLevelsCompleteMessage();
        Phrase phrase = gameManager.phrasePanel.GetComponent<Phrase>();
        phrase.descriptionText.GetComponent<Description>().gameManager = gameManager;
        phrase.descriptionText.GetComponent<Description>().PlayTextAnimation(message);
        phrase.translationText.GetComponent<Text>().text = string.Empty;
        phrase.sentenceText.GetComponentInChildren<Text>().text=string.Empty;
    }
    protected virtual string GetLevelsCompleteMessage()
    {
        string modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
        string message = string.Format("恭喜您完成所有{0}短语关卡，接下来挑战其他难度的短语吧！", modeName);
        return message;
    }
    /// <summary>
    /// DestroyImmediate removes the buttons at once, so a rebuild in the same frame starts from an
    /// empty parent and an empty list.
    /// </summary>
    protected void DestroyButtons()
    {
        for (int i = 0; i < optionButtons.Count; i++)
        {
            DestroyImmediate(optionButtons[i]);
        }
        optionButtons.Clear();
    }
    /// <summary>
    /// Clears the four name lists; the answer dictionary and button positions are rebuilt by the
    /// next level setup.
    /// </summary>
    public override void ClearContainers()
    {
        words.Clear();
        wordNames.Clear();
        wordNamesCurrentLevel.Clear();
        allWordNamesCurrentLevel.Clear();
    }
    /// <summary>
    /// Does nothing when no phrase remains. On the first tip of a new day, the saved date is
    /// updated and this mode's tip count reset. If the score is below the absolute tip cost, the
    /// not-enough-score panel is shown; otherwise the tip panel is shown for this mode.
    /// </summary>
    public void OnTipClick()
    {
        if (GetRemainCount() == 0)
        {
            return;
        }
        if (Common.ParseDateTime("LastPhraseTipDate" + modeIndex).Date < DateTime.Now.Date)
        {
            PlayerPrefs.SetString("LastPhraseTipDate" + modeIndex, DateTime.Now.ToString());
            PlayerPrefs.SetInt("PhraseTipCount" + modeIndex, 0);
        }
        int score = PlayerPrefs.GetInt("Score");
        if (score < Mathf.Abs(Common.GetTipCost(modeIndex)))
        {
            GameObject scoreNotEnough = gameManager.tipPanelScoreNotEnough;
            scoreNotEnough.SetActive(true);
            scoreNotEnough.GetComponent<TipScoreNotEnough>().gameManager = gameManager;
            scoreNotEnough.GetComponent<TipScoreNotEnough>().Show();
            return;
        }
        GameObject tipPanel = gameManager.tipPanel;
        tipPanel.GetComponent<Tip>().gameManager = gameManager;
        tipPanel.GetComponent<Tip>().mode = this;
        tipPanel.GetComponent<Tip>().Show();
    }
    /// <summary>
    /// Marks the tip and clicks the correct button for the player; the cost animation plays only
    /// when that succeeds. Blocked input, or any exception, returns without charging.
    /// </summary>
    public void OnTipConfirmClick()
    {
        gameManager.phrasePanel.GetComponent<Phrase>().descriptionText.GetComponent<Description>().FadeOut();
        try
        {
            if (!isButtonClickValid || !gameManager.phrasePanel.GetComponent<Phrase>().IsClickValid())
            {
                return;
            }
            wordTipped = true;
            MarkTipButton();
        }
        catch (Exception)
        {
            return;
        }
        PlayTipCostAnimation();
    }
    /// <summary>
    /// Shows "- cost" at the tip confirm button at 6 times the button's scale and moves it to the
    /// score over 2 s. The score is reduced and counted down only when the animation ends, and the
    /// text object is then destroyed.
    /// </summary>
    void PlayTipCostAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        GameObject tipCostText = Instantiate(gameManager.phrasePanel.GetComponent<Phrase>().newScoreText) as GameObject;
        tipCostText.transform.SetParent(gameManager.phrasePanel.transform);
        Tweener tweener;
        GameObject button = gameManager.tipPanel.GetComponent<Tip>().confirmButton;
        tipCostText.transform.position = button.transform.position;
        tipCostText.transform.localScale = button.transform.localScale*6;
        int tipCost = Common.GetTipCost(modeIndex);
        tipCostText.GetComponent<Text>().text = "- " + Mathf.Abs(tipCost);
        Common.SetFontSize(tipCostText, 0.5f);
        Vector2 position = gameManager.phrasePanel.GetComponent<Phrase>().scoreText.transform.position;
        tweener = tipCostText.GetComponent<RectTransform>().DOMove(position, 2f).SetEase(Ease.OutCirc);
        sequence.Insert(0, tweener);
        tweener = tipCostText.GetComponent<RectTransform>().DOScale(1f, 2f).SetEase(Ease.OutCirc);
        sequence.Insert(0, tweener);
        sequence.OnComplete(() =>
        {
            ScoreText scoreText = gameManager.phrasePanel.GetComponent<Phrase>().scoreText.GetComponent<ScoreText>();
            scoreText.lastScore = PlayerPrefs.GetInt("Score");
            gameManager.UpdateScore(-Common.GetTipCost(modeIndex), false);
            scoreText.score = PlayerPrefs.GetInt("Score");
            scoreText.PlayScoreAnimation();
            Destroy(tipCostText);
        });
    }
    /// <summary>
    /// Finds the button that holds the current phrase and sends it through OnButtonClick, so the
    /// tip passes the same checks as a real click; it does nothing if no such button remains.
    /// </summary>
    void MarkTipButton()
    {
        Phrase phrase = gameManager.phrasePanel.GetComponent<Phrase>();
        GameObject loveObj = FindButtonWithOptionWord();
        if (loveObj == null)
        {
            return;
        }
        OnButtonClick(loveObj);
    }
    /// <summary>
    /// Returns the first remaining button whose phrase equals currentWord, or null.
    /// </summary>
    GameObject FindButtonWithOptionWord()
    {
        for (int i = 0; i < optionButtons.Count; i++)
        {
            if (optionButtons[i].GetComponent<OptionButton>().word == currentWord)
            {
                return optionButtons[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Called after a level is passed, with currentLevel already incremented. A saved lock level of
    /// 0 means level 8. Non-VIP users reaching the lock level see the register panel, unless the
    /// mode has exactly lock - 1 levels. When the last level was just passed (currentLevel - 1 ==
    /// countLevel), the completion message is shown. Otherwise the next level is built, in the same
    /// order PlayPanelInAnimation uses.
    /// </summary>
    public override void EnterNextLevel()
    {
        string userType=PlayerPrefs.GetString("UserType");
        int levelLockedFrom = PlayerPrefs.GetInt("LevelLockedFrom");
        if(levelLockedFrom==0)
        {
            levelLockedFrom=8;
        }
        if(userType!="VIP" && currentLevel>=levelLockedFrom&&countLevel!=levelLockedFrom-1)
        {
            ShowVIPRegister();
            return;
        }
        if(currentLevel-1==countLevel)
        {
            ShowLevelsCompleteMessage();
            return;
        }
        DestroyButtons();
        HideUIControls();
        InitParams();
        InitLayout();
        PlayLayoutInAnimation();
    }
    /// <summary>
    /// The source tag combines the display name with the degree chosen by modeIndex % 100, which is
    /// entry 0 for 200.
    /// </summary>
    void ShowVIPRegister()
    {
        string userType = PlayerPrefs.GetString("UserType");
        string message="当前用户类型为"+Common.GetUserTypeName(userType)+"用户，升级为会员用户可解锁所有关卡。";
        VIPTipRegister tipRegister=gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        tipRegister.gameManager=gameManager;
        tipRegister.from=display+"_"+Common.degrees[modeIndex%100];
        tipRegister.displayFrom=display;
        tipRegister.SetTexts(message,0.19f);
        tipRegister.PlayInAnimation();
    }
    /// <summary>
    /// Re-enables input, resets tip flags, saves progress, removes this round's buttons and
    /// pass-panel buttons, and hides the pass panel.
    /// </summary>
    public override void ClearOnReturn()
    {
        isButtonClickValid = true;
        RestoreParams();
        SaveLastLevel();
        SavePassedMaxLevel();
        SavePassedWords();
        DestroyButtons();
        gameManager.phrasePanel.GetComponent<Phrase>().newPhrasesCountText.GetComponent<Text>().text = string.Empty;
        gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
    }
    /// <summary>
    /// Records the level being played, so it can be reopened later through GetSavedLastLevel.
    /// </summary>
    public override void SaveLastLevel()
    {
        PlayerPrefs.SetInt("PhraseLastLevel" + modeIndex, currentLevel);
    }
    /// <summary>
    /// Only raises the saved maximum; a lower currentLevel leaves it unchanged.
    /// </summary>
    void SavePassedMaxLevel()
    {
        int passedLevel = GetSavedPassedMaxLevel();
        if (currentLevel < passedLevel)
        {
            return;
        }
        PlayerPrefs.SetInt("PhraseMaxLevel" + GetKey(), currentLevel);
    }
    /// <summary>
    /// Saves the answered phrases only when playing at or beyond the saved maximum, replacing any
    /// earlier list.
    /// </summary>
    void SavePassedWords()
    {
        int passedLevel = GetSavedPassedMaxLevel();
        if (currentLevel < passedLevel)
        {
            return;
        }
        string passedWords=GetPassedWords();
        PlayerPrefs.SetString("PhrasePassedWords" + modeIndex, passedWords);
    }
    /// <summary>
    /// Joins the answered phrases as "a|b|"; Trim removes whitespace only, so the trailing '|'
    /// stays, and splitting later yields one empty entry.
    /// </summary>
    string GetPassedWords()
    {
        StringBuilder sb=new StringBuilder();
        foreach(KeyValuePair<string,bool> kvp in dictWordNamesCurrentLevel)
        {
            if(kvp.Value)
            {
                continue;
            }
            sb.Append(kvp.Key);
            sb.Append("|");
        }
        return sb.ToString().Trim();
    }
    /// <summary>
    /// An unset key reads as 0 and is treated as level 1.
    /// </summary>
    public override int GetSavedPassedMaxLevel()
    {
        int passedLevel = PlayerPrefs.GetInt("PhraseMaxLevel" + GetKey());
        passedLevel = passedLevel == 0 ? 1 : passedLevel;
        return passedLevel;
    }
    /// <summary>
    /// Same default as GetSavedPassedMaxLevel: 0 becomes level 1.
    /// </summary>
    public override int GetSavedLastLevel()
    {
        int lastLevel = PlayerPrefs.GetInt("PhraseLastLevel" + GetKey());
        lastLevel = lastLevel == 0 ? 1 : lastLevel;
        return lastLevel;
    }
}
