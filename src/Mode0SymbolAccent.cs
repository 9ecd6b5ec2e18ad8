/*
 * Runs a quiz on accent marks. For each word of a level, the player sees the word, its translation
 * and its transcription with the accent marks removed, and must pick the option button whose
 * transcription places the marks correctly. InitWordContainers fills the shared static word tables
 * from two text resources, and InitWordContainersCurrentLevel narrows them to one level. EnterGame
 * slides the panel in and hands control to EnterNextLevel, which resets state and calls EnterWord
 * for each word. EnterWord picks an unanswered word, builds candidate transcriptions by moving
 * each accent mark across the sound units, lays out one button per candidate, and chains tweens
 * whose completion callbacks re-enable clicks. A correct click marks the word answered and either
 * starts the next word or advances the level, while boolean flags keep overlapping tweens from
 * starting twice and progress lives in PlayerPrefs under keys built from modeIndex.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Text.RegularExpressions;
using System.Text;

public class Mode0SymbolAccent : Mode, IEventHandler {

	public Mode0SymbolAccent(){}

    /// <summary>
    /// The value 600 is the base for the derived lookups below: modeIndex - 600 gives index 0 into
    /// gameManager.newWordsSymbol, modeIndex % 100 + 500 gives the suffix 500 of the new-words
    /// PlayerPrefs key, and GetKey gives "600" for the progress keys.
    /// </summary>
    public override int modeIndex { get { return 600; } }
    public override int idleWordCount { get; set; }
    public override string medalType { get { return "Copper"; } }
    public override string display { get { return "SymbolAccent"; } }

    #region Properties

    /// <summary>
    /// Gates every option click in OnButtonClick and in the tip path. It is false until
    /// PlayTextsInAnimation finishes, false while word audio plays (OnPlayAudioClick until
    /// OnDiskRotationCompete), and false again as soon as the correct option is chosen.
    /// </summary>
    public virtual bool isButtonClickValid { get; set; }
    public override string currentWord { get; set; }

    /// <summary>
    /// Filled by AddButtons from the current panel height and option count, then reused by
    /// AdjustPositionOfRestButtons to move buttons down by exactly one slot (heightButton +
    /// edgeVertical).
    /// </summary>
    public float edgeVertical;
    public float heightButton;
    public Sequence lastTranslationAnimationSequence;
    public Vector2 positionPassText;
    public Vector2 localScalePassText;
    public Vector2 positionNextButton;
    public Vector2 localScaleWordText;
    /// <summary>
    /// Home position of the shaking transcription text, captured by InitTransforms before any shake
    /// runs. ShakeOnWordIncorrectInTime starts from this stored point rather than the current one,
    /// so a shake that begins mid-shake still ends where it should.
    /// </summary>
    public Vector2 positionShakePhonogramText;

    public bool wordTipped;
    public bool isTranslationTiped;
    /// <summary>
    /// Each of these animation flags is set when its tween or sequence starts and cleared in that
    /// tween's completion callback. A second call made while a flag is still set returns early, so
    /// only one copy of that animation runs at a time.
    /// </summary>
    public bool isNewScoreAnimationPlaying;
    public bool isRestButtonsPositionAdjusted;
    public bool isWordAnimationPlaying;
    public bool isTranslationAnimationPlaying;
    public bool isPassPanelInAnimationPlaying;
    public bool isWordCrushAnimationPlaying;
    public bool isOptionButtonAnimating;
    /// <summary>
    /// Counts words already shown in the current level; 0 means the first word, which makes
    /// PlayTextsInAnimation also bring in the floating and bottom controls. Reset by InitParams and
    /// PlayPanelInAnimation, incremented by FadeOutSelectedButton.
    /// </summary>
    public int currentIndex;
    /// <summary>
    /// Transcription variant read from PlayerPrefs "EN" in EnterWord. It is passed to
    /// Common.GetFinalPhonogram and Common.GetPhonogramCountryType, so both the answer and its
    /// label follow the same setting.
    /// </summary>
    private int en = 0;

    /// <summary>
    /// These containers are static and created lazily by the properties below, so every instance of
    /// this class shares the same lists. Clearing or filling them through one instance changes what
    /// every other instance sees.
    /// </summary>
    private static List<string[]> m_Words;
    private static List<string> m_WordNames;
    private static List<string> m_WordNamesCurrentLevel;
    private static List<string> m_WordNamesCurrentLevelPlusX;
    private static Dictionary<string, bool> m_DictWordNamesCurrentLevel;
    private static List<Vector2> m_PositionsOptionButton;
    private static List<GameObject> m_OptionButtons;
    private static List<string> m_Phonograms;

    /// <summary>
    /// Scratch buffers reused on every call to GetAllSymbols and SetPhonogramsCurrentWord. They are
    /// cleared at the start of each use, so they carry no meaning between words.
    /// </summary>
    private StringBuilder sb = new StringBuilder();
    private List<int> positionsSymbol = new List<int>();
    private List<int> positionSymbolLenght2 = new List<int>();
    private Dictionary<int, string> dictPositionSymbol = new Dictionary<int, string>();
    private List<string> allSymbolsCloned = new List<string>();

    #endregion

    void Start() { }
    void Update() { }

    /// <summary>
    /// Each collection property below returns the same static object on every call, creating it on
    /// first access. Callers may therefore Clear and refill it in place without losing the
    /// reference other code holds.
    /// </summary>
    public override List<string[]> words {
        get {
            if (m_Words == null) {
                m_Words = new List<string[]>();

            }
            return m_Words;
        }
    }

    public override List<string> wordNames {
        get {
            if (m_WordNames == null) {
                m_WordNames = new List<string>();
            }
            return m_WordNames;
        }
    }

    public override List<string> wordNamesCurrentLevel {
        get {
            if (m_WordNamesCurrentLevel == null) {
                m_WordNamesCurrentLevel = new List<string>();
            }
            return m_WordNamesCurrentLevel;
        }
    }

    public override List<string> wordNamesCurrentLevelPlusX {
        get {
            if (m_WordNamesCurrentLevelPlusX == null) {
                m_WordNamesCurrentLevelPlusX = new List<string>();
            }
            return m_WordNamesCurrentLevelPlusX;
        }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel {
        get {
            if (m_DictWordNamesCurrentLevel == null) {
                m_DictWordNamesCurrentLevel = new Dictionary<string, bool>();
            }
            return m_DictWordNamesCurrentLevel;
        }
    }

    public override List<Vector2> positionsOptionButton {
        get {
            if (m_PositionsOptionButton == null) {
                m_PositionsOptionButton = new List<Vector2>();
            }
            return m_PositionsOptionButton;
        }
    }

    public override List<GameObject> optionButtons {
        get {
            if (m_OptionButtons == null) {
                m_OptionButtons = new List<GameObject>();
            }
            return m_OptionButtons;
        }
    }

    public override List<string> phonograms {
        get {
            if (m_Phonograms == null) {
                m_Phonograms = new List<string>();
            }
            return m_Phonograms;
        }
    }

    #region Override

    /// <summary>
    /// Rebuilds words and wordNames from the two resources for this mode's degree, then recomputes
    /// newWords. Only words that have an entry in the accent resource end up in words.
    /// </summary>
    public override void InitWordContainers() {
        words.Clear();
        wordNames.Clear();
        string word, translation, partOfSpeech, frequent, splitValid;
        int frequence, difficulty;

        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;
        int indexOfFrequent = Common.indexOfFrequent;
        #region Symbols

        // 音标
        var symbolsResource = Resources.Load("ProdSymbolAccent" + Common.GetDegreeName(modeIndex)) as TextAsset;
        string strSymbols = symbolsResource.text;

        // Both resources hold records separated by '#' and fields separated by '$'. Trim only
        // strips surrounding whitespace before the split. In the accent resource field 0 is the
        // word and field 1 its accented transcription, and the first record for a word wins.
        string[] arrStrSymbols = strSymbols.Trim().Split('#');
        Dictionary<string, string> dictSymbols = new Dictionary<string, string>();
        for (int i = 0; i < arrStrSymbols.Length; i++) {
            string[] componentsOfSymbols = arrStrSymbols[i].Split('$');

            word = componentsOfSymbols[0];
            // 同一单词只导入一个音标
            if (dictSymbols.ContainsKey(word)) { continue; }

            // Dictionary.Add is reached only for unseen words because of the ContainsKey check
            // above, so a repeated word never throws here.
            dictSymbols.Add(word, componentsOfSymbols[1]);
        }

        #endregion

        // 单词
        var wordsResource = Resources.Load("ProdWord" + Common.GetDegreeName(modeIndex)) as TextAsset;
        string str = wordsResource.text;
        // The array is reused for the word resource, whose column positions come from
        // Common.indexOfWord and the other index constants rather than fixed numbers.
        arrStrSymbols = str.Trim().Split('#');
        for (int i = 0; i < arrStrSymbols.Length; i++) {
            string[] componentsOfSymbols = arrStrSymbols[i].Split('$');

            word = componentsOfSymbols[indexOfWord];
            // The transcription column of the word record is overwritten with the value taken from
            // the symbol resource. Every later read of Common.indexOfPhonogram sees that value, not
            // the one from the word resource.
            if (dictSymbols.ContainsKey(componentsOfSymbols[indexOfWord])) {
                componentsOfSymbols[Common.indexOfPhonogram] = dictSymbols[word];
                words.Add(componentsOfSymbols);
            }
        }

        // 初始化单词列表
        for (int i = 0; i < words.Count; i++) {
            word = words[i][indexOfWord];
            // Although the variable is named frequence, it holds the level column. A level of 0 or
            // below keeps the word in words (so lookups still work) but leaves it out of
            // wordNames. int.Parse throws on a non-numeric level.
            frequence = int.Parse(words[i][indexOfLevel]);
            if (frequence <= 0) { continue; }
            wordNames.Add(word);
        }
        // Must run after wordNames is rebuilt, because SetNewWords keeps only the saved new words
        // that appear in wordNames.
        SetNewWords();
    }

    /// <summary>
    /// Selects the words whose level column equals currentLevel into wordNamesCurrentLevel and
    /// dictWordNamesCurrentLevel, each flagged true for "not yet answered". It also lists the words
    /// of a later level so their audio can be fetched ahead of time.
    /// </summary>
    public override void InitWordContainersCurrentLevel() {
        wordNamesCurrentLevel.Clear();
        dictWordNamesCurrentLevel.Clear();
        wordNamesCurrentLevelPlusX.Clear();
        string word, translation, partOfSpeech, frequent, splitValid;
        int level, difficulty, frequence;

        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;
        int indexOfFrequent = Common.indexOfFrequent;
        int indexOfSplitValid = Common.indexOfSplitValid;

        for (int i = 0; i < words.Count; i++) {
            word = words[i][indexOfWord];
            level = int.Parse(words[i][indexOfLevel]);
            frequence = int.Parse(words[i][indexOfFrequent]);

            if (level == currentLevel) {
                wordNamesCurrentLevel.Add(word);
                // A word appearing twice within the same level makes Dictionary.Add throw, so each
                // word may occur only once per level in the word resource.
                dictWordNamesCurrentLevel.Add(word, true);
            }

            // Collects, without duplicates, the words of the level
            // Common.downloadAndioLevelCountPlus steps ahead. For example, with an offset of 1 on
            // level 3, the level-4 words are listed here and InitLayout requests their audio.
            if (level == currentLevel + Common.downloadAndioLevelCountPlus && !wordNamesCurrentLevelPlusX.Contains(word)) {
                wordNamesCurrentLevelPlusX.Add(word);
            }
        }

    }

    /// <summary>
    /// Linear search over words; returns the parsed frequent column of the first record whose word
    /// matches, or 0 when the word is absent.
    /// </summary>
    public override int IsFrequentWord(string word) {
        int indexOfWord = Common.indexOfWord;
        int indexOfFrequent = Common.indexOfFrequent;
        for (int i = 0; i < words.Count; i++) {
            if (word == words[i][indexOfWord]) {
                return int.Parse(words[i][indexOfFrequent]);
            }
        }
        return 0;
    }

    /// <summary>
    /// Merges newWords into the shared per-mode list in gameManager (adding only missing entries),
    /// then reports whether its serialized form differs from the copy stored by SaveNewWords. The
    /// merge happens even though this reads as a query, so calling it changes gameManager's list.
    /// </summary>
    public override bool IsNewWordsUpdated() {
        for (int i = 0; i < newWords.Count; i++) {
            if (!gameManager.newWordsSymbol[modeIndex - 600].Contains(newWords[i])) {
                gameManager.newWordsSymbol[modeIndex - 600].Add(newWords[i]);
            }
        }
        string currentNewWords = Common.GetNewWordsString(gameManager.newWordsSymbol[modeIndex - 600]);
        string cachedNewWords = PlayerPrefs.GetString("NewWordsSymbol" + (modeIndex % 100 + 500));
        return currentNewWords != cachedNewWords;
    }

    /// <summary>
    /// Replaces newWords with the entries of the shared per-mode list that are also in wordNames,
    /// keeping their order; words not loaded for this mode are dropped.
    /// </summary>
    public override void SetNewWords() {
        List<string> cachedNewWords = new List<string>();
        for (int i = 0; i < gameManager.newWordsSymbol[modeIndex - 600].Count; i++) {
            if (wordNames.Contains(gameManager.newWordsSymbol[modeIndex - 600][i])) {
                cachedNewWords.Add(gameManager.newWordsSymbol[modeIndex - 600][i]);
            }
        }
        newWords = cachedNewWords;
    }

    /// <summary>
    /// Posts the new-words list to the sync URL, only for users whose stored type is "VIP" and only
    /// when gameManager.modeSymbolAccentIndex is non-negative. When offline it shows a red message
    /// for 3 seconds and sends nothing.
    /// </summary>
    public override void SyncNewWords() {
        string userType = PlayerPrefs.GetString("UserType");
        if (userType != "VIP") { return; }
        if (gameManager.modeSymbolAccentIndex < 0) { return; }

        if (Application.internetReachability == NetworkReachability.NotReachable) {
            string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3);
            return;
        }
        string newWordsString = Common.GetNewWordsString(newWords);
        string userId = PlayerPrefs.GetString("UserId");

        string url = Common.GetNewWordsSyncUrl();
        string action = "syncnewwordssymbolaccent";
        // Graded content uses a separate action and also sends textbook, grade and term, so the
        // server receives one of two form shapes depending on hasGrade.
        if (hasGrade) {
            action = "syncgradenewwordssymbolaccent";
        }

        WWWForm form = new WWWForm();
        form.AddField("action", action);
        form.AddField("userid", userId);
        form.AddField("degreeindex", modeIndex.ToString());
        if (hasGrade) {
            form.AddField("textbook", textbook);
            form.AddField("grade", grade);
            form.AddField("term", term);
        }
        form.AddField("newwords", newWordsString);
        // Passes a null callback, so nothing here waits for or reacts to the server reply.
        gameManager.GetComponent<Network>().PostFromWWW(url, form, null);
    }

    /// <summary>
    /// Performs the same merge as IsNewWordsUpdated and then writes the serialized list under
    /// "NewWordsSymbol500" (for modeIndex 600). That is the value IsNewWordsUpdated later compares
    /// against.
    /// </summary>
    public override void SaveNewWords() {
        for (int i = 0; i < newWords.Count; i++) {
            if (!gameManager.newWordsSymbol[modeIndex - 600].Contains(newWords[i])) {
                gameManager.newWordsSymbol[modeIndex - 600].Add(newWords[i]);
            }
        }
        string newWordStrings = Common.GetNewWordsString(gameManager.newWordsSymbol[modeIndex - 600]);
        PlayerPrefs.SetString("NewWordsSymbol" + (modeIndex % 100 + 500), newWordStrings);
    }

    /// <summary>
    /// Prepares the accent panel, slides it in from the left over 0.3 s, and only after the slide
    /// completes hides every other panel and starts the level. Starting the level inside OnComplete
    /// keeps the first word from animating while the panel is still moving.
    /// </summary>
    public override void PlayPanelInAnimation() {
        gameManager.display = display;
        gameManager.AdjustRecordControlsPosition();
        InitTransforms();
        HideUIControls();
        DestroyButtons();
        gameManager.ShowBannerAd();
        SetNewWordsFlag();

        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();
        symbolAccent.Show();
        symbolAccent.coinImage.SetActive(false);
        symbolAccent.gameManager = gameManager;
        symbolAccent.mode = this;
        symbolAccent.SetTexts();
        symbolAccent.wordButton.GetComponentInChildren<Text>().text = string.Empty;

        // The panel is placed half a screen width to the left and tweened to x = Screen.width / 2.
        // With a 1080-pixel-wide screen it moves from x = -540 to x = 540.
        Vector2 panelPosition = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameManager.symbolAccentPanel.transform.position = panelPosition;
        gameManager.symbolAccentPanel.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.30f).OnComplete(
             delegate () {
                 gameManager.levelChoosePanel.SetActive(false);
                 gameManager.readingLevelChoosePanel.SetActive(false);
                 gameManager.newWordsLevelChoosePanel.SetActive(false);
                 gameManager.oralLevelChoosePanel.SetActive(false);
                 gameManager.newWordsAddPanel.SetActive(false);
                 gameManager.newWordsPanel.SetActive(false);
                 gameManager.symbolWordsPanel.SetActive(false);
                 gameManager.gamePanel.GetComponent<Game>().Hide();
                 gameManager.symbolGamePanel.GetComponent<SymbolGame>().Hide();
                 gameManager.oralPanel.GetComponent<Oral>().Hide();
                 gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().Hide();
                 gameManager.phrasePanel.GetComponent<Phrase>().Hide();
                 gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
                 gameManager.oralPassPanel.GetComponent<OralPass>().Hide();
                 gameManager.readingPanel.GetComponent<Reading>().Hide();

                 symbolAccent.InitOriginPositionOfAnimateBonusText();
                 // Resetting the word counter before EnterNextLevel makes the first word of the
                 // level bring in the floating and bottom controls.
                 currentIndex = 0;
                 EnterNextLevel();
             }
        );
    }

    protected virtual void SetNewWordsFlag() {
        gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().isNewWords = false;
    }

    private void HideUIControls() {
        gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().HideUIControls();
    }

    /// <summary>
    /// Captures the shaking text's home position and the word button's scale before anything moves
    /// them, so the shake always returns to the layout position.
    /// </summary>
    private void InitTransforms() {
        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();
        this.positionShakePhonogramText = symbolAccent.shakePhonogramText.transform.position;
        this.localScaleWordText = symbolAccent.wordButton.transform.localScale;
    }

    /// <summary>
    /// Requests audio for the next-level words and for the current level, then creates one button
    /// per entry in phonograms and fills their labels. It runs once per word from EnterWord, so
    /// phonograms must already be built.
    /// </summary>
    public override void InitLayout() {
        gameManager.DownloadWordAudio(wordNamesCurrentLevelPlusX);
        gameManager.DownloadWordAudio(wordNamesCurrentLevel);

        AddButtons();
        SetButtonTexts();
    }

    /// <summary>
    /// Refreshes the level's word lists and resets the per-word flags. EnterNextLevel calls it
    /// before PlayLayoutInAnimation and EnterWord, which depend on the fresh wordNamesCurrentLevel.
    /// </summary>
    public override void InitParams() {
        InitWordContainersCurrentLevel();

        currentWord = null;

        currentIndex = 0;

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

    #endregion

    /// <summary>
    /// Blanks the word button, hides the new-word and note buttons, and starts the header, coin,
    /// operation, dictionary and more-button intro tweens; the dictionary and more-button positions
    /// are initialised right before their tweens.
    /// </summary>
    private void PlayLayoutInAnimation() {
        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();
        symbolAccent.wordButton.GetComponentInChildren<Text>().text = string.Empty;
        symbolAccent.newWordButton.SetActive(false);
        symbolAccent.noteButton.SetActive(false);

        symbolAccent.PlayHeadersInAnimation();
        symbolAccent.PlayCoinAnimation();
        symbolAccent.PlayOperationButtonsInAnimation();

        symbolAccent.InitDictPositions();
        symbolAccent.InitMorePositions();
        symbolAccent.PlayDictionaryButtonInAnimation();
        symbolAccent.PlayMoreButtonInAnimation();
    }

    #region Symbols

    /// <summary>
    /// Builds the answer options for currentPhonogram. The transcription is split into sound units
    /// without accent marks, and every placement of its one, two or three accent marks in front of
    /// distinct units is generated. With no accents or more than three, phonograms stays empty.
    /// </summary>
    private void SetPhonogramsCurrentWord() {
        phonograms.Clear();

        List<string> symbolsLength2 = Common.GetSymbolsLength2();
        List<string> singleSymbols = Common.GetSymbolsLength1();
        // Each unit is either a two-character symbol from Common.GetSymbolsLength2 or a single
        // character, with accent marks removed; see GetAllSymbols.
        List<string> singleSymbolsWithoutAccent = GetAllSymbols(this.currentPhonogram, symbolsLength2, singleSymbols);
        // Accents are listed with all matches of Common.accent0 first and then all matches of
        // Common.accent1, so accent1 below is the first accent0 found when one is present.
        List<string> accents = GetAllAccents(this.currentPhonogram);

        string accent1, accent2, accent3;

        // For units [a, b, c] and one accent X, the loop yields "Xabc", "aXbc" and "abXc", one
        // option per unit.
        if (accents.Count == 1) { // (1) 替换一个发音符号
            accent1 = accents[0];

            for (int i = 0; i < singleSymbolsWithoutAccent.Count; i++) {

                allSymbolsCloned.Clear();
                allSymbolsCloned.AddRange(singleSymbolsWithoutAccent);

                sb.Remove(0, sb.Length);
                allSymbolsCloned[i] = accent1 + allSymbolsCloned[i];

                for (int ii = 0; ii < allSymbolsCloned.Count; ii++) {
                    sb.Append(allSymbolsCloned[ii]);
                }

                phonograms.Add(sb.ToString());

            }
        }

        // Every ordered pair of distinct units gets accent1 and accent2. Four units therefore
        // yield 4 × 3 = 12 options, and no duplicate check is made here.
        if (accents.Count == 2) { // (2) 替换两个发音符号
            accent1 = accents[0];
            accent2 = accents[1];
            string options;

            for (int outOfLoop = 0; outOfLoop < singleSymbolsWithoutAccent.Count; outOfLoop++) {

                allSymbolsCloned.Clear();
                allSymbolsCloned.AddRange(singleSymbolsWithoutAccent);
                allSymbolsCloned[outOfLoop] = accent1 + allSymbolsCloned[outOfLoop];

                for (int i = 0; i < allSymbolsCloned.Count; i++) {
                    if (i == outOfLoop) { continue; }

                    allSymbolsCloned[i] = accent2 + allSymbolsCloned[i];

                    sb.Remove(0, sb.Length);
                    for (int ii = 0; ii < allSymbolsCloned.Count; ii++) {
                        sb.Append(allSymbolsCloned[ii]);
                    }

                    options = sb.ToString();

                    // Undoes the accent2 prefix on unit i before the next i. This relies on the
                    // accent being a single character, the same way GetAllSymbols compares
                    // one-character substrings with the accent constants.
                    allSymbolsCloned[i] = allSymbolsCloned[i].Remove(0, 1);

                    phonograms.Add(options);
                }
            }
        }

        // Three nested loops place accent1, accent2 and accent3 on three distinct units, undoing
        // the inner prefixes after each option is built.
        if (accents.Count == 3) {  // (3) 替换三个发音符号
            accent1 = accents[0];
            accent2 = accents[1];
            accent3 = accents[2];
            string options;

            for (int outOfLoop = 0; outOfLoop < singleSymbolsWithoutAccent.Count; outOfLoop++) {

                allSymbolsCloned.Clear();
                allSymbolsCloned.AddRange(singleSymbolsWithoutAccent);
                allSymbolsCloned[outOfLoop] = accent1 + allSymbolsCloned[outOfLoop];

                for (int i = 0; i < allSymbolsCloned.Count; i++) {
                    if (i == outOfLoop) { continue; }

                    allSymbolsCloned[i] = accent2 + allSymbolsCloned[i];

                    for (int ii = 0; ii < allSymbolsCloned.Count; ii++) {
                        if (ii == i || ii == outOfLoop) { continue; }

                        sb.Remove(0, sb.Length);

                        allSymbolsCloned[ii] = accent3 + allSymbolsCloned[ii];

                        for (int iii = 0; iii < allSymbolsCloned.Count; iii++) {
                            sb.Append(allSymbolsCloned[iii]);
                        }

                        options = sb.ToString();

                        allSymbolsCloned[ii] = allSymbolsCloned[ii].Remove(0, 1);

                        // Two of the three accents are necessarily of the same kind, so swapping
                        // their positions gives identical strings; the Contains check keeps each
                        // option once.
                        if (!phonograms.Contains(options)) {
                            phonograms.Add(options);
                        }
                    }

                    allSymbolsCloned[i] = allSymbolsCloned[i].Remove(0, 1);
                }
            }
        }

        // When there are at least Common.countSymbolAccentOptionButton options, random entries are
        // removed until exactly that many remain. The entry equal to currentPhonogram is never the
        // one removed, so it survives when it was generated. With fewer options, all are kept.
        if (phonograms.Count >= Common.countSymbolAccentOptionButton) {
            while (true) {
                if (phonograms.Count == Common.countSymbolAccentOptionButton) { break; }

                int temp = UnityEngine.Random.Range(0, phonograms.Count - 1);
                if (phonograms[temp] == this.currentPhonogram) { continue; }

                phonograms.RemoveAt(temp);
            }

        }
    }

    /// <summary>
    /// Returns each match of the two accent patterns as a string, accent0 matches before accent1
    /// matches, so the list length is the number of accent marks in the transcription.
    /// </summary>
    private List<string> GetAllAccents(string phonogram) {
        List<string> accents = new List<string>();

        Regex reg = new Regex(Common.accent0);
        MatchCollection matchCollection = reg.Matches(phonogram);
        for (int i = 0; i < matchCollection.Count; i++) {
            accents.Add(matchCollection[i].ToString());
        }

        reg = new Regex(Common.accent1);
        matchCollection = reg.Matches(phonogram);
        for (int i = 0; i < matchCollection.Count; i++) {
            accents.Add(matchCollection[i].ToString());
        }

        return accents;
    }

    /// <summary>
    /// Splits a transcription into sound units in reading order, ignoring accent marks. The first
    /// pass finds two-character symbols; the second pass takes every remaining non-accent character
    /// as its own unit.
    /// </summary>
    protected List<string> GetAllSymbols(string phonogram, List<string> symbolsLength2, List<string> singleSymbols) {
        List<string> allSymbols = new List<string>();

        sb.Remove(0, sb.Length);

        positionSymbolLenght2.Clear();
        positionsSymbol.Clear();
        dictPositionSymbol.Clear();
        int i = 0;
        // The scan skips accent characters and tests the two-character window at i (or the last
        // single character). A hit records position i and jumps 2; a miss moves 1. For "Xabc" with
        // X an accent and "ab" listed, it records "ab" at 1 and then tests "c" at 3.
        while (i < phonogram.Length) {
            string temp = string.Empty;
            temp = phonogram.Substring(i, 1);
            if (temp == Common.accent0 || temp == Common.accent1) {
                i++;
                continue;
            }

            if (i == phonogram.Length - 1) {
                temp = phonogram.Substring(i, 1);
            }
            else {
                temp = phonogram.Substring(i, 2);
            }

            if (symbolsLength2.Contains(temp)) {
                positionSymbolLenght2.Add(i);

                positionsSymbol.Add(i);
                dictPositionSymbol.Add(i, temp);
                i += 2;
            }
            else {
                i++;
            }
        }

        // Each non-accent character not covered by a recorded two-character symbol (position p or
        // p + 1) becomes a unit. In the "Xabc" example only "c" at 3 is added.
        for (int ii = 0; ii < phonogram.Length; ii++) {
            string temp = phonogram.Substring(ii, 1);
            if (temp == Common.accent0 || temp == Common.accent1) { continue; }

            if (positionSymbolLenght2.Count == 0) {
                positionsSymbol.Add(ii);
                dictPositionSymbol.Add(ii, temp);
                continue;
            }

            bool isInLenght2 = false;
            for (int iii = 0; iii < positionSymbolLenght2.Count; iii++) {
                if (ii == positionSymbolLenght2[iii] || ii == positionSymbolLenght2[iii] + 1) {
                    isInLenght2 = true;
                    break;
                }
            }

            if (!isInLenght2) {
                positionsSymbol.Add(ii);
                dictPositionSymbol.Add(ii, temp);
            }
        }

        // Sorting the start positions restores reading order, since two-character units were
        // recorded in the first pass and single characters in the second; the example returns
        // ["ab", "c"].
        positionsSymbol.Sort();
        for (int ii = 0; ii < positionsSymbol.Count; ii++) {
            int position = positionsSymbol[ii];
            allSymbols.Add(dictPositionSymbol[position]);
        }

        return allSymbols;
    }

    #endregion

    #region Option Buttons

    /// <summary>
    /// Destroys the previous buttons and creates one inactive button per option inside
    /// rootWordPanel, all clicks routed to OnButtonClick. Buttons are 1/1.45 of the panel width,
    /// centred horizontally, 1/8 of its height, and stacked from the top with equal gaps.
    /// </summary>
    private void AddButtons() {
        this.positionsOptionButton.Clear();
        DestroyButtons();

        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();

        float width = symbolAccent.rootWordPanel.GetComponent<RectTransform>().rect.width;
        float height = symbolAccent.rootWordPanel.GetComponent<RectTransform>().rect.height;
        float widthButton = width / 1.45f;
        this.heightButton = height / 8;
        float horizontalOffset = (width - widthButton) / 2;
        // The gap splits the leftover height evenly around the buttons. For a height of 800 and
        // four options: heightButton = 100, edgeVertical = (800 − 400) / 5 = 80, and the tops sit
        // at 80, 260, 440 and 620.
        this.edgeVertical = (height - this.heightButton * phonograms.Count) / (phonograms.Count + 1);

        for (int i = 0; i < phonograms.Count; i++) {
            GameObject button = GameObject.Instantiate(symbolAccent.optionButton);

            button.SetActive(false);
            EventTriggerListener.Get(button.gameObject).onClick = OnButtonClick;
            button.transform.SetParent(symbolAccent.rootWordPanel.transform, false);
            button.GetComponent<OptionButton>().gameManager = gameManager;
            button.GetComponent<OptionButton>().isValid = true;
            button.GetComponent<OptionButton>().index = i;

            RectTransform rt = button.GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, this.heightButton);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, horizontalOffset, widthButton);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, this.edgeVertical + (this.heightButton + this.edgeVertical) * i, this.heightButton);

            this.optionButtons.Add(button);
            // These positions are the layout home of each button by index. The shake and the score
            // text start from them, and UpdatePositions refreshes them after buttons are moved.
            this.positionsOptionButton.Add(button.transform.position);
        }
    }

    /// <summary>
    /// Common.GenerateRandomSequence(phonograms.Count - 1) supplies, for each button i, the index
    /// of the option it shows. There is one button per option because AddButtons creates them from
    /// phonograms.Count.
    /// </summary>
    private void SetButtonTexts() {
        List<int> order = Common.GenerateRandomSequence(phonograms.Count - 1);
        for (int i = 0; i < this.optionButtons.Count; i++) {
            // Options are stored as "[ x ]". ShowSelectedWord and MarkTipButton recover x by
            // dropping the first and last characters and trimming: "[ x ]" → " x " → "x".
            string option = "[ " + this.phonograms[order[i]] + " ]";

            this.optionButtons[i].gameObject.GetComponentInChildren<Text>().text = option;
            this.optionButtons[i].GetComponent<OptionButton>().phonogram = option;
        }
    }

    /// <summary>
    /// Fades every option button in from alpha 0 over 0.5 s, staggered so the bottom button starts
    /// first. Only when the whole sequence completes are the word and transcription texts filled
    /// and slid in.
    /// </summary>
    private void PlayButtonsInAnimation() {
        if (isOptionButtonAnimating) { return; }

        isOptionButtonAnimating = true;
        Sequence mySeq = DOTween.Sequence();
        for (int i = 0; i < this.optionButtons.Count; i++) {
            this.optionButtons[i].SetActive(true);

            Common.ResetAlpha(this.optionButtons[i], 0);
            Common.ResetTextAlpha(this.optionButtons[i].GetComponentInChildren<Text>(), 0);

            var tweener = this.optionButtons[i].GetComponent<Image>().DOFade(1, 0.5f);
            // The start time is (count − i) × 0.1 s; with four buttons, button 3 starts at 0.1 s
            // and button 0 at 0.4 s.
            mySeq.Insert((this.optionButtons.Count - i) * 0.1f, tweener);

            tweener = this.optionButtons[i].GetComponentInChildren<Text>().DOFade(1, 0.5f);
            mySeq.Insert((this.optionButtons.Count - i) * 0.1f, tweener);
        }

        mySeq.OnComplete(delegate () {
            isOptionButtonAnimating = false;
            SetWordText();
            SetPhonogramText();
            PlayTextsInAnimation();
        });
    }

    #endregion

    /// <summary>
    /// Stores the chosen level before the panel animation, because EnterNextLevel and InitParams
    /// read currentLevel once the slide completes.
    /// </summary>
    public override void EnterGame(int level) {
        this.currentLevel = level;

        PlayPanelInAnimation();
    }

    protected virtual void InitRemainText() {
        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();
        symbolAccent.remainText.GetComponent<RestText>().PlayTextAnimation(wordNamesCurrentLevel.Count);
    }

    /// <summary>
    /// Picks a random word whose dictionary flag is still true, retrying until one is found. It
    /// returns without changing currentWord when none remain, which also guarantees the loop can
    /// end.
    /// </summary>
    private void SetCurrentWordRandomly() {
        if (GetRemainCount() == 0) { return; }

        while (true) {
            // The index drawn from the dictionary count is applied to wordNamesCurrentLevel. The
            // two have the same length because InitWordContainersCurrentLevel adds each level word
            // to both.
            int randomIndex = UnityEngine.Random.Range(0, dictWordNamesCurrentLevel.Count);
            string wordName = wordNamesCurrentLevel[randomIndex];
            if (dictWordNamesCurrentLevel[wordName]) {
                currentWord = wordName;
                break;
            }
        }
    }

    /// <summary>
    /// Counts words still flagged true, i.e. not yet answered correctly in this level.
    /// </summary>
    public override int GetRemainCount() {
        int remainCount = 0;
        foreach (var item in dictWordNamesCurrentLevel) {
            if (item.Value) { remainCount++; }
        }

        return remainCount;
    }

    /// <summary>
    /// Refuses to play, with a red 4-second message, only when the word has no local pronunciation
    /// and the device is offline. Otherwise it plays only while the display is one of the two
    /// accent views.
    /// </summary>
    public override void PlayOptionWordAudio(float duration) {
        if (!gameManager.HasPronunciation(currentWord) && Application.internetReachability == NetworkReachability.NotReachable) {
            string message = "播放单词的发音需要连接到网络，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 4);
            return;
        }
        if (gameManager.display == "SymbolAccent" || gameManager.display == "SymbolAccentNewWords") {
            gameManager.PlayWordAudio(currentWord, duration, true);
        }
    }

    #region Events Handle

    /// <summary>
    /// Blocks option clicks while word audio plays; OnDiskRotationCompete enables them again.
    /// </summary>
    public override void OnPlayAudioClick() {
        isButtonClickValid = false;
    }

    public override void OnDiskRotationCompete() {
        isButtonClickValid = true;
    }

    private void InitButtonEvent(Button button) {
        EventTriggerListener.Get(button.gameObject).onClick = OnButtonClick;
    }

    /// <summary>
    /// Ignores clicks unless both this mode and the panel accept them. It then lets the button
    /// toggle its selection against the whole option list and evaluates the result only if the
    /// button ended up selected.
    /// </summary>
    private void OnButtonClick(GameObject go) {
        if (!isButtonClickValid) { return; }
        if (!gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().IsClickValid()) { return; }

        Common.PlaySoundAudio("word_select");
        isPassPanelInAnimationPlaying = false;
        go.GetComponent<OptionButton>().buttons = this.optionButtons;
        go.GetComponent<OptionButton>().SwitchSelect();
        ShowSelectedWord(go);
    }

    /// <summary>
    /// A wrong choice shows that option with its accent marks in red and shakes it, keeping clicks
    /// enabled. A correct choice disables clicks, marks the word answered, and runs fade, scale and
    /// move tweens whose final callback reveals the word and continues with FadeOutSelectedButton.
    /// </summary>
    private void ShowSelectedWord(GameObject go) {
        if (!go.GetComponent<OptionButton>().selected) { return; }

        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();

        string selectedPhonogram = go.GetComponent<OptionButton>().phonogram;
        // Recovers the bare transcription from the "[ x ]" label for comparison with
        // currentPhonogram.
        selectedPhonogram = selectedPhonogram.Substring(1, selectedPhonogram.Length - 2).Trim();
        if (selectedPhonogram != this.currentPhonogram) {
            // Each accent0 and accent1 character in the label is wrapped in bold red rich-text
            // tags, so the shaking text points out where the chosen marks are.
            string phonogramWithAccentError = go.GetComponentInChildren<Text>().text
                .Replace(Common.accent0, "<b><color=#ff0000ff>" + Common.accent0 + "</color></b>")
                .Replace(Common.accent1, "<b><color=#ff0000ff>" + Common.accent1 + "</color></b>");
            symbolAccent.shakePhonogramText.GetComponent<Text>().text = Common.GetPhonogramCountryType(en) + "：\n" + phonogramWithAccentError;
            symbolAccent.shakePhonogramText.SetActive(true);
            symbolAccent.phonogramText.SetActive(false);
            ShakeOnWordIncorrect(go);
            return;
        }
        isButtonClickValid = false;

        go.GetComponent<OptionButton>().isValid = false;
        // The word is flagged answered before any animation, so GetRemainCount already excludes it
        // when the later callbacks decide between the next word and the pass panel.
        UpdateDictWordNames();

        symbolAccent.descriptionText.GetComponent<Description>().FadeOut();

        float animationDuration = 0.5f;
        go.GetComponent<Image>().DOFade(0, animationDuration).OnComplete(
            delegate () {
                int fastMode = PlayerPrefs.GetInt("FastMode");
                // Scaling by 1.5 and later tweening to localScale / 1.5 makes the button pop and
                // then return to its original scale while it moves onto the transcription text.
                go.transform.localScale = go.transform.localScale * 1.5f;
                if (isWordAnimationPlaying) { return; }
                isWordAnimationPlaying = true;
                PlayOptionWordAudio(0);
                // Score is awarded only outside new-words scenes, only on the furthest unlocked
                // level (FirstAccessLevel), and only for words not already saved as passed for
                // this mode, so replaying a level earns nothing again.
                if (!gameManager.scene.Contains("NewWords") && FirstAccessLevel()) {
                    string passedWords = PlayerPrefs.GetString("SymbolAccentPassedWords" + GetKey());
                    string[] words = passedWords.Split(' ');
                    if (!Common.IsContained(this.currentWord, words)) {
                        PlayNewScoreAnimation(go);
                    }
                }
                go.GetComponent<RectTransform>().DOScale(go.transform.localScale / 1.5f, 0.5f);
                go.GetComponent<RectTransform>().DOMove(symbolAccent.phonogramText.transform.position, 0.5f).OnComplete(
                    delegate () {
                        isWordAnimationPlaying = false;

                        UpdateRestText();
                        // From here on the transcription text shows the selected option with its
                        // accent marks, replacing the unaccented prompt.
                        symbolAccent.phonogramText.GetComponent<Text>().text = "[" + selectedPhonogram + " ]";
                        symbolAccent.shakePhonogramText.SetActive(false);

                        symbolAccent.wordButton.GetComponentInChildren<Text>().text = this.currentWord;
                        Common.ResetTextAlpha(symbolAccent.wordButton.GetComponentInChildren<Text>(), 0);
                        symbolAccent.wordButton.GetComponentInChildren<Text>().DOFade(0.3f, 0.3f);
                        Common.SetFontSize(symbolAccent.wordButton);
                        symbolAccent.wordButton.SetActive(true);

                        symbolAccent.SetNewWordImage();
                        symbolAccent.SetNoteImage();

                        // Copies the current word's new-word and note flags into the last-word
                        // fields before the next word replaces them.
                        this.isNewWordLastWord = this.isNewWord;
                        this.isNotedLastWord = this.isNoted;
                        FadeOutSelectedButton(go);
                    }
                );
            }
        );
    }

    /// <summary>
    /// Flags the current word as answered; a word not in this level's dictionary is left untouched.
    /// </summary>
    protected virtual void UpdateDictWordNames() {
        if (dictWordNamesCurrentLevel.ContainsKey(this.currentWord)) {
            dictWordNamesCurrentLevel[this.currentWord] = false;
        }
    }

    /// <summary>
    /// Sends the fresh remaining count to the remaining-words text; a negative count is ignored.
    /// </summary>
    protected virtual void UpdateRestText() {
        int remainCount = GetRemainCount();
        if (remainCount < 0) { return; }
        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();
        symbolAccent.remainText.GetComponent<RestText>().UpdateText(remainCount);
    }

    /// <summary>
    /// Starts the delayed shake and, once per button, prefixes the label with "(word) ". Because
    /// the Contains check sees the earlier prefix, repeated wrong clicks on the same button do not
    /// stack it.
    /// </summary>
    public void ShakeOnWordIncorrect(GameObject go) {
        StartCoroutine(ShakeOnWordIncorrectInTime(go));
        string word = go.GetComponent<OptionButton>().word;
        if (go.GetComponentInChildren<Text>().text.Contains(word)) {return;}

        string text = go.GetComponentInChildren<Text>().text;
        go.GetComponentInChildren<Text>().text = string.Format("({0}) {1}", word, text);
    }

    /// <summary>
    /// After 0.25 s, shakes the transcription text by a tenth of its width and the button by a
    /// twentieth of its width, both around their stored home positions; for a 400-wide button that
    /// is ±20.
    /// </summary>
    private IEnumerator ShakeOnWordIncorrectInTime(GameObject go) {
        yield return new WaitForSeconds(0.25f);

        List<GameObject> objsToShake = new List<GameObject>();
        objsToShake.Add(gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().shakePhonogramText);
        objsToShake.Add(go);
        List<Vector2> positionOrigins = new List<Vector2>();
        Sequence mySequence = DOTween.Sequence();
        for (int i = 0; i < objsToShake.Count; i++) {
            objsToShake[i].SetActive(true);

            float divide = (i == 0) ? 10 : 20;

            GameObject obj = objsToShake[i];
            float widthObj = obj.GetComponent<RectTransform>().rect.width;
            Vector2 position;
            if (i == 0) {
                position = this.positionShakePhonogramText;
            }
            else {
                position = positionsOptionButton[go.GetComponent<OptionButton>().index];
            }
            positionOrigins.Add(position);
            Vector2 positionLeft = new Vector2(position.x - widthObj / divide, position.y);
            Vector2 positionRight = new Vector2(position.x + widthObj / divide, position.y);

            obj.transform.position = positionLeft;

            float duration = 0.1f;
            // Seven 0.1 s moves alternate right and left (ii even goes right), so the shake lasts
            // 0.7 s and its last tween ends on the right.
            for (int ii = 0; ii <= 6; ii++) {
                Vector2 positionTo = ((ii % 2 == 0) ? positionRight : positionLeft);
                var tweener = obj.GetComponent<RectTransform>().DOMove(positionTo, duration);
                mySequence.Insert(ii * duration, tweener);
            }
        }

        // Snaps both objects back to the stored home positions, cancelling the rightward offset
        // left by the last step.
        mySequence.OnComplete(delegate () {
            for (int i = 0; i < objsToShake.Count; i++) {
                objsToShake[i].transform.position = positionOrigins[i];
            }
        });
    }

    /// <summary>
    /// Fades the chosen button's label (0.25 s in fast mode, otherwise 0.5 s), then hides it and
    /// closes the gap in the remaining buttons. Explosion effects play only when fast mode is off,
    /// and the texts fade out before the next step.
    /// </summary>
    private void FadeOutSelectedButton(GameObject go) {
        int fastMode = PlayerPrefs.GetInt("FastMode");
        float duration = (fastMode == 1) ? 0.25f : 0.5f;

        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();
        go.GetComponentInChildren<Text>().DOFade(0, duration).OnComplete(
            delegate () {
                go.SetActive(false);

                string word = go.GetComponent<OptionButton>().word;
                string translation = GetTranslation(word, false);
                AdjustPositionOfRestButtons(go);

                if (fastMode == 0) {
                    string audio = "word_explosion1";
                    PlayPentagramAnimation(go, 20, audio, null);

                    PlayLetterAnimation(go, null, true);
                }

                duration = (fastMode == 1) ? 1f : 1.5f;
                // The prompt is rewritten without the colour tags before it fades out, so the word
                // appears in plain style during the fade.
                string text = "请选出重音正确的音标：\n" + this.currentWord + "\n" + GetTranslationForOption(this.currentWord);
                symbolAccent.wordText.GetComponent<Text>().text = text;
                symbolAccent.wordText.GetComponent<Text>().DOFade(0, duration);
                symbolAccent.phonogramText.GetComponent<Text>().DOFade(0, duration).OnComplete(delegate () {
                    int remainCount = GetRemainCount();

                    // Remaining words start the next word. Otherwise the level is finished:
                    // isFirstPass is computed before currentLevel is incremented, because
                    // FirstAccessLevel compares currentLevel with the saved maximum, and
                    // SavePassedMaxLevel then stores the next level as reached.
                    if (remainCount > 0) {
                        this.currentIndex++;
                        EnterWord();
                    }
                    else {
                        this.isFirstPass = this.FirstAccessLevel();
                        this.currentLevel++;
                        SavePassedMaxLevel();
                        PlayPassPanelInAnimation();
                    }
                });
            }
        );
    }

    #endregion

    #region Main Process
    /// <summary>
    /// Runs one word end to end: clear the texts, choose a word, derive its transcription, build
    /// the options, lay out the buttons and start the button fade-in, whose completion brings in
    /// the texts and enables clicks.
    /// </summary>
    private void EnterWord() {
        ClearTexts();

        // Read per word, so a changed setting takes effect at the next word.
        en = PlayerPrefs.GetInt("EN");
        SetCurrentWordRandomly();
        string phonogram = GetPhonogram(this.currentWord);
        this.currentPhonogram = Common.GetFinalPhonogram(phonogram, en);
        SetPhonogramsCurrentWord();
        InitLayout();

        PlayButtonsInAnimation();
    }

    private void ClearTexts() {
        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();
        symbolAccent.wordText.GetComponent<Text>().text = string.Empty;
        symbolAccent.phonogramText.GetComponent<Text>().text = string.Empty;
        symbolAccent.shakePhonogramText.GetComponent<Text>().text = string.Empty;
    }

    /// <summary>
    /// Slides the word text and then the transcription text from off-screen left (x = −Screen.width
    /// / 2) to their layout positions over 0.3 s each, the second starting 0.15 s later.
    /// </summary>
    private void PlayTextsInAnimation() {
        SetRemainText();

        Sequence mySequence = DOTween.Sequence();

        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();
        symbolAccent.wordText.SetActive(true);
        Common.ResetTextAlpha(symbolAccent.wordText.GetComponent<Text>(), 1);
        Vector2 posWordText = symbolAccent.wordText.transform.position;
        symbolAccent.wordText.transform.position = new Vector2(-Screen.width / 2, posWordText.y);

        var tweener = symbolAccent.wordText.GetComponent<RectTransform>().DOMove(posWordText, 0.3f).SetEase(Ease.OutSine);
        mySequence.Insert(0, tweener);

        Vector2 posPhonogramText = symbolAccent.phonogramText.transform.position;
        symbolAccent.phonogramText.SetActive(true);
        Common.ResetTextAlpha(symbolAccent.phonogramText.GetComponent<Text>(), 1);

        symbolAccent.phonogramText.transform.position = new Vector2(-Screen.width / 2, posPhonogramText.y);

        tweener = symbolAccent.phonogramText.GetComponent<RectTransform>().DOMove(posPhonogramText, 0.3f).SetEase(Ease.OutSine);
        // Clicks are enabled only once both texts have arrived. The first word of a level also
        // brings in the floating buttons and bottom controls.
        mySequence.Insert(0.15f, tweener).OnComplete(
            delegate () {
                isButtonClickValid = true;
                if (this.currentIndex == 0) {
                    symbolAccent.PlayFloatingButtonsInAnimation();
                    symbolAccent.SetVisibilityOnReadingNewWords();
                    symbolAccent.PlayBottomsInAnimation();
                }
            }
        );
    }

    /// <summary>
    /// Plays the remaining-words counter animation with the current number of unanswered words.
    /// </summary>
    public virtual void SetRemainText() {
        int remainCount = GetRemainCount();
        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();

        symbolAccent.remainText.GetComponent<RestText>().PlayTextAnimation(remainCount);
    }

    /// <summary>
    /// Fills the prompt with the word highlighted in bold italic colour and its translation, then
    /// hides it so PlayTextsInAnimation can reveal it with the slide.
    /// </summary>
    private void SetWordText() {
        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();

        var wordText = "请选出重音正确的音标：\n<b><i><color=#ffc700ff>" + this.currentWord + "</color></i></b>\n" + GetTranslationForOption(this.currentWord);
        symbolAccent.wordText.GetComponent<Text>().text = wordText;
        Common.SetFontSizeByPixel(symbolAccent.wordText, 51);
        symbolAccent.wordText.SetActive(false);
    }

    private void SetPhonogramText() {
        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();

        // Every accent mark is removed from the displayed transcription, which is what the player
        // must restore by choosing an option.
        symbolAccent.phonogramText.GetComponent<Text>().text = Common.GetPhonogramCountryType(en) + "： \n[ " + this.currentPhonogram.Replace(Common.accent0, string.Empty).Replace(Common.accent1, string.Empty) + " ]";
        Common.SetFontSizeByPixel(symbolAccent.phonogramText, 55);
        Common.SetFontSizeByPixel(symbolAccent.shakePhonogramText, 55);
        symbolAccent.phonogramText.SetActive(false);
    }

    /// <summary>
    /// Moves the buttons above the chosen one down by one slot to close its gap, removes it from
    /// optionButtons and renumbers the rest. Once the moves finish it re-records their positions
    /// and fades them all out.
    /// </summary>
    private void AdjustPositionOfRestButtons(GameObject selectedButton) {
        if (isRestButtonsPositionAdjusted) { return; }

        isRestButtonsPositionAdjusted = true;
        Sequence mySeq = DOTween.Sequence();

        int fastMode = PlayerPrefs.GetInt("FastMode");
        float duration = (fastMode == 0) ? 1f : 0.5f;

        // Only an index below Common.countListeningOptionButton matches here; only then are the
        // buttons moved and the chosen button removed from the list.
        for (int i = 0; i < Common.countListeningOptionButton; i++) {
            if (i != selectedButton.GetComponent<OptionButton>().index) { continue; }
            float buttonHeight = this.optionButtons[0].GetComponent<RectTransform>().rect.height;

            for (int ii = 0; ii < selectedButton.GetComponent<OptionButton>().index; ii++) {
                // Buttons with smaller indices sit higher. With four buttons and index 2 chosen,
                // buttons 0 and 1 drop by buttonHeight + edgeVertical and button 3 stays, so the
                // gap is closed.
                float yTo = (this.optionButtons[ii].transform.position.y) - (buttonHeight + edgeVertical);

                var tweener = this.optionButtons[ii].GetComponent<RectTransform>().DOMoveY(yTo, duration);
                mySeq.Insert(0, tweener);
            }

            this.optionButtons.Remove(selectedButton);
        }

        UpdateButtonIndex();

        mySeq.OnComplete(delegate () {
            isRestButtonsPositionAdjusted = false;
            UpdatePositions();

            duration = (fastMode == 1) ? 0.5f : 1f;
            for (int i = 0; i < this.optionButtons.Count; i++) {
                this.optionButtons[i].GetComponent<Image>().DOFade(0, duration);
                this.optionButtons[i].GetComponentInChildren<Text>().DOFade(0, duration);
            }
        });
    }

    /// <summary>
    /// Makes each OptionButton.index match its new list position after a removal, which the
    /// recorded-position lookups rely on.
    /// </summary>
    private void UpdateButtonIndex() {
        for (int i = 0; i < optionButtons.Count; i++) {
            optionButtons[i].GetComponent<OptionButton>().index = i;
        }
    }

    /// <summary>
    /// Replaces the recorded positions with the buttons' current positions, index by index.
    /// </summary>
    private void UpdatePositions() {
        positionsOptionButton.Clear();

        for (int i = 0; i < this.optionButtons.Count; i++) {
            this.positionsOptionButton.Add(optionButtons[i].transform.position);
        }
    }

    /// <summary>
    /// Shows "+N" rising from the chosen button to the score text: it grows from scale 5 to 1 over
    /// 2 s while moving, then shrinks to 0 over 0.7 s. Only when the sequence completes is the
    /// score changed and its counter animated.
    /// </summary>
    protected virtual void PlayNewScoreAnimation(GameObject selectedButton) {
        if (isNewScoreAnimationPlaying) { return; }

        isNewScoreAnimationPlaying = true;
        Vector2 origScale = new Vector2(1, 1) * 5;
        Vector2 posTo;

        Sequence mySeq = DOTween.Sequence();

        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();

        // Score scales with word length; a five-letter word with a unit of 2 gives +10.
        int newScore = this.currentWord.Length * Common.GetListeningNewScoreUnit(modeIndex);

        GameObject newScoreText = GameObject.Instantiate(symbolAccent.newScoreText);
        newScoreText.transform.SetParent(gameManager.symbolAccentPanel.transform);

        // This runs before AdjustPositionOfRestButtons renumbers the buttons, so the index still
        // refers to the chosen button's own recorded layout position.
        newScoreText.transform.position = positionsOptionButton[selectedButton.GetComponent<OptionButton>().index];
        newScoreText.transform.localScale = origScale;
        newScoreText.GetComponent<Text>().text = "+ " + newScore.ToString();
        Common.SetFontSize(newScoreText, 0.8f);

        posTo = symbolAccent.scoreText.transform.position;
        var tweener = newScoreText.GetComponent<RectTransform>().DOMove(posTo, 2f).SetEase(Ease.InOutSine);
        mySeq.Insert(0f, tweener);

        tweener = newScoreText.GetComponent<RectTransform>().DOScale(1f, 2f).SetEase(Ease.InOutSine);
        mySeq.Insert(0f, tweener);

        tweener = newScoreText.GetComponent<RectTransform>().DOScale(0f, 0.7f);
        mySeq.Insert(2f, tweener);

        // Captures the stored score before and after gameManager.UpdateScore so the counter can
        // animate from the old value to the new one.
        mySeq.OnComplete(delegate () {
            isNewScoreAnimationPlaying = false;

            ScoreText scoreText = symbolAccent.scoreText.GetComponent<ScoreText>();

            scoreText.lastScore = PlayerPrefs.GetInt("Score");

            gameManager.UpdateScore(newScore, false);

            scoreText.score = PlayerPrefs.GetInt("Score");
            scoreText.PlayScoreAnimation();

            GameObject.Destroy(newScoreText);
        });
    }

    /// <summary>
    /// Does nothing unless the accent panel is showing; otherwise explodes the remaining buttons
    /// one by one.
    /// </summary>
    private void PlayRemainWordsCrushAnimation() {
        if (!gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().isShowing) { return; }
        StartCoroutine(PlayRemainWordsCrushAnimationInTime());
    }

    /// <summary>
    /// Every 0.5 s the next button is hidden and exploded, stopping at the first null entry. One
    /// second after the last one, the pass panel comes in.
    /// </summary>
    private IEnumerator PlayRemainWordsCrushAnimationInTime() {
        int count = 0;
        for (int i = 0; i < this.optionButtons.Count; i++) {
            float duration = 0.5f;
            yield return new WaitForSeconds(duration);
            count++;
            if (this.optionButtons[i] == null) { break; }
            this.optionButtons[i].SetActive(false);

            TweenCallback callback = null;

            string audio = "word_explosion2";
            PlayPentagramAnimation(this.optionButtons[i], 20, audio, callback);

            PlayLetterAnimation(this.optionButtons[i], null, false);
        }

        yield return new WaitForSeconds(1f);
        PlayPassPanelInAnimation();
    }

    /// <summary>
    /// Plays the sound only in the accent views, then spawns 2 × starCount + 1 star copies at the
    /// object's position, each shot a distance of Screen.width / 5 times its index. With starCount
    /// 20 that gives 41 stars spread symmetrically around the object.
    /// </summary>
    private void PlayPentagramAnimation(GameObject go, int starCount, string audio, TweenCallback callback) {
        if (gameManager.display == "SymbolAccent" || gameManager.display == "SymbolAccentNewWords") {
            Common.PlaySoundAudio(audio);
        }

        GameObject pentagramImage = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().pentagramImage;

        Vector2 posOrig = go.transform.position;
        Transform trans = gameManager.symbolAccentPanel.transform;
        float disTo = Screen.width / 5;
        for (int i = -starCount; i < starCount + 1; i++) {
            GameObject pentagram = GameObject.Instantiate(pentagramImage);
            pentagram.transform.SetParent(trans);
            pentagram.SetActive(false);
            pentagram.transform.position = posOrig;

            // Only the last star (i == starCount) receives the callback, so it is handed over once
            // per burst.
            TweenCallback tempCallback = (i == starCount) ? callback : null;
            pentagram.GetComponent<Pentagram>().Shoot(disTo * i, tempCallback);
        }
    }

    /// <summary>
    /// Spawns one flying letter per character, taken from the button's word when english is true
    /// and from its label otherwise. They are spread symmetrically using integer division.
    /// </summary>
    private void PlayLetterAnimation(GameObject go, TweenCallback callback, bool english) {
        GameObject letterText = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().letterText;
        string letters = english ? go.GetComponent<OptionButton>().word : go.GetComponentInChildren<Text>().text;

        for (int i = 0; i < letters.Length; i++) {
            GameObject letter = GameObject.Instantiate(letterText);
            letter.transform.SetParent(gameManager.symbolAccentPanel.transform);
            letter.GetComponent<Text>().text = letters[i].ToString();
            Common.SetFontSize(letter, 0.8f);

            float wordLetterWidth = go.GetComponent<RectTransform>().rect.width / letters.Length;

            letter.transform.position = go.transform.position;
            float disTo = Screen.width / 5;
            // For five letters, letters.Length / 2 is 2, so the offsets are −2, −1, 0, 1 and 2
            // times Screen.width / 5.
            letter.GetComponent<LetterText>().Shoot(disTo * (i - letters.Length / 2), callback);
        }
    }

    /// <summary>
    /// Explodes the word button once; the flag is cleared by OnWordCrushAnimationComplete, which is
    /// handed to both the star and letter effects.
    /// </summary>
    private void PlayWordCrushAnimation() {
        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();
        if (isWordCrushAnimationPlaying) { return; }
        isWordCrushAnimationPlaying = true;

        string audio = "word_explosion1";
        PlayPentagramAnimation(symbolAccent.wordButton, 20, audio, OnWordCrushAnimationComplete);
        PlayLetterAnimation(symbolAccent.wordButton, OnWordCrushAnimationComplete, true);
    }

    private void OnWordCrushAnimationComplete() {
        isWordCrushAnimationPlaying = false;
    }

    private void ShowDictControls() {
        gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().ShowDictControls();
    }

    private void OnRemainWordsCrushAnimationComplete() {
    }

    #region Set At Levels End

    /// <summary>
    /// True when the current level is the furthest level saved as reached, which is 1 when nothing
    /// is stored yet.
    /// </summary>
    public override bool FirstAccessLevel() {
        int savedPassedMaxLevel = GetSavedPassedMaxLevel();
        return currentLevel == savedPassedMaxLevel;
    }

    /// <summary>
    /// Awards a medal only on the first pass, at four milestones: half of the frequent levels, all
    /// frequent levels, half of the way to the end, and the end. The level number here points one
    /// past the finished level, hence the +1.
    /// </summary>
    public override void PlayMedalAnimation() {
        // 第一次到此关卡时出现一次
        if (!isFirstPass) { return; }

        // With countFrequentLevel 10 and countLevel 30, the milestones are levels 6, 11, 21 and
        // 31.
        if (currentLevel == this.countFrequentLevel / 2 + 1  ||
            currentLevel == this.countFrequentLevel + 1      || 
            currentLevel == (this.countLevel + this.countFrequentLevel) / 2 + 1 ||
            currentLevel == this.countLevel + 1) {

            Medal medal = gameManager.medalPanel.GetComponent<Medal>();
            medal.gameManager = gameManager;
            medal.medalType = medalType;
            medal.medalMessage = GetMedalMessage();
            medal.displayFrom = display;
            medal.PlayInAnimation();

            // The medal tally is stored under the medal type name, so every mode sharing that type
            // adds to the same count.
            int value = PlayerPrefs.GetInt(medalType);
            PlayerPrefs.SetInt(medalType, value + 1);
        }
    }

    /// <summary>
    /// Uses the same four thresholds as PlayMedalAnimation; a later match overwrites an earlier
    /// one, and an empty string is returned when none match.
    /// </summary>
    public string GetMedalMessage() {
        string modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
        string medalName = Common.GetMedalName(medalType);

        string medalMessage = string.Empty;
        if (currentLevel == this.countFrequentLevel / 2 + 1) {
            medalMessage = string.Format("已完成一半{0}重音高频单词关卡，恭喜您获得{1}勋章一枚！", modeName, medalName);
        }
        if (currentLevel == this.countFrequentLevel + 1) {
            medalMessage = string.Format("已完成全部{0}重音高频单词关卡，恭喜您获得{1}勋章一枚！", modeName, medalName);
        }
        if (currentLevel == (this.countFrequentLevel + this.countLevel) / 2 + 1) {
            medalMessage = string.Format("已完成一半{0}重音非高频单词关卡，恭喜您获得{1}勋章一枚！", modeName, medalName);
        }
        if (currentLevel == this.countLevel + 1) {
            medalMessage = string.Format("已完成全部{0}重音单词关卡，恭喜您获得{1}勋章一枚！", modeName, medalName);
        }

        return medalMessage;
    }

    /// <summary>
    /// Brings in the pass panel once, only while the accent panel is showing, and fades out the
    /// dictionary, more and spell controls; the new-words count text is cleared after the fade.
    /// </summary>
    private void PlayPassPanelInAnimation() {
        if (!gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().isShowing) { return; }
        if (isPassPanelInAnimationPlaying) { return; }
        isPassPanelInAnimationPlaying = true;

        InitWordPassPanel();

        gameManager.wordPassPanel.GetComponent<WordPass>().PlayInAnimation();

        gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().dictButton.GetComponent<Image>().DOFade(0, 1f);
        gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().moreButton.GetComponent<Image>().DOFade(0, 1f);

        gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().phonogramSpellButton.GetComponentInChildren<Text>().DOFade(0, 1f);
        gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().wordSpellButton.GetComponentInChildren<Text>().DOFade(0, 1f).OnComplete(
            delegate () {
                gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().newWordsCountText.GetComponent<Text>().text = string.Empty;
            }
        );
    }

    protected virtual void InitWordPassPanel() {
        WordPass wordPass = gameManager.wordPassPanel.GetComponent<WordPass>();
        wordPass.gameManager = this.gameManager;
        wordPass.mode = this;
    }

    protected void RestoreParams() {
        this.wordTipped = false;
    }

    #endregion

    /// <summary>
    /// Shows the all-levels-complete message and blanks the word, transcription and shaking texts
    /// and the word button label.
    /// </summary>
    public override void ShowLevelsCompleteMessage() {
        string levelsCompleteMessage = GetLevelsCompleteMessage();

        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();
        symbolAccent.descriptionText.GetComponent<Description>().gameManager = this.gameManager;
        symbolAccent.descriptionText.GetComponent<Description>().PlayTextAnimation(levelsCompleteMessage);

        symbolAccent.wordText.GetComponent<Text>().text = string.Empty;
        symbolAccent.phonogramText.GetComponent<Text>().text = string.Empty;
        symbolAccent.shakePhonogramText.GetComponent<Text>().text = string.Empty;
        symbolAccent.wordButton.GetComponentInChildren<Text>().text = string.Empty;
    }

    protected virtual string GetLevelsCompleteMessage() {
        string modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
        string message = string.Format("恭喜您完成所有{0}重音关卡，接下来挑战其他难度的单词吧！", modeName);

        return message;
    }

    /// <summary>
    /// Returns "transcription#translation" for the first record whose column 0 matches, with
    /// full-width commas and semicolons turned into ASCII ones. An unknown word gives just "#".
    /// </summary>
    public override string GetPhonogramAndTranslation(string word) {
        string translation = string.Empty;
        string phonogram = string.Empty;
        for (int i = 0; i < words.Count; i++) {
            string[] wordArr = words[i];
            if (wordArr[0] == word) {
                translation = wordArr[Common.indexOfTranslation].Replace("，", ",").Replace("；", ";");
                phonogram = wordArr[Common.indexOfPhonogram];
                break;
            }
        }

        return phonogram + "#" + translation;
    }

    /// <summary>
    /// Returns the accent-resource transcription stored in the word's record by InitWordContainers,
    /// or an empty string when the word is absent.
    /// </summary>
    public override string GetPhonogram(string word) {
        string phonogram = string.Empty;
        for (int i = 0; i < words.Count; i++) {
            string[] wordArr = words[i];
            if (wordArr[0] == word) {
                phonogram = wordArr[Common.indexOfPhonogram];
                break;
            }
        }

        return phonogram;
    }

    /// <summary>
    /// Normalises full-width commas and semicolons in the Common.GetTranslation result to their
    /// ASCII forms.
    /// </summary>
    public override string GetTranslation(string word, bool mark) {
        return Common.GetTranslation(this.words, word, mark).Replace("，", ",").Replace("；", ";");
    }
    /// <summary>
    /// Same lookup as GetTranslationForOption, but the result is prefixed with the translation
    /// label for the tip view.
    /// </summary>
    public string GetTranslationForTip(string word) {
        List<string[]> translations = this.words;
        string partOfSpeeches = string.Empty;
        string translation = string.Empty;
        for (int i = 0; i < translations.Count; i++) {
            string[] translationArr = translations[i];
            if (translationArr[0] == word) {
                translation = translationArr[Common.indexOfTranslation].Replace("，", ",").Replace("；", ";");
                break;
            }
        }

        return string.Format("翻译：{0}", translation);
    }

    /// <summary>
    /// Linear search on column 0; returns the normalised translation of the first match or an empty
    /// string.
    /// </summary>
    public string GetTranslationForOption(string word) {
        List<string[]> translations = this.words;
        string partOfSpeeches = string.Empty;
        string translation = string.Empty;
        for (int i = 0; i < translations.Count; i++) {
            string[] translationArr = translations[i];
            if (translationArr[0] == word) {
                translation = translationArr[Common.indexOfTranslation].Replace("，", ",").Replace("；", ";");
                break;
            }
        }

        return translation;
    }

    /// <summary>
    /// Keeps at most five distinct runs of CJK characters, in their order of appearance, and joins
    /// them with full-width commas.
    /// </summary>
    private string GetFormattedTranslation(string translation) {
        Regex reg = new Regex("[\u4E00-\u9FFF]+");
        MatchCollection matchCollection = reg.Matches(translation);
        List<string> tempTranslations = new List<string>();
        StringBuilder sb = new StringBuilder(string.Empty);
        for (int i = 0; i < matchCollection.Count; i++) {
            Match match = matchCollection[i];
            if (tempTranslations.Count > 4) {break;}
            if (tempTranslations.Contains(match.Value)) {continue;}
            tempTranslations.Add(match.Value);
        }

        for (int i = 0; i < tempTranslations.Count; i++) {
            sb.Append(tempTranslations[i]);
            if (i == tempTranslations.Count - 1) { continue; }
            sb.Append("，");
        }

        var ret = sb.ToString();
        return ret.Replace(";", "；\n").Replace("；", "；\n");
    }

    /// <summary>
    /// Returns an empty string for null or unloaded words. Otherwise it returns column 2 of the
    /// word's record with each occurrence of the word highlighted; a missing sentence is logged as
    /// an error.
    /// </summary>
    private string GetSentences(string word) {
        if (word == null) {return string.Empty;}
        if (!this.wordNames.Contains(word)) { return string.Empty; }

        string sentence = GetRawSentence(word);
        if (sentence == null) {
            UnityEngine.Debug.LogError(string.Format("Sentence of {0} is null", word));
        }
        MarkWordInSentences(word, ref sentence);

        return sentence;
    }

    /// <summary>
    /// Because the loop does not break, the last record with a matching column 0 supplies the
    /// sentence.
    /// </summary>
    private string GetRawSentence(string word) {
        string sentence = null;
        List<string[]> sentenceList = this.words;
        for (int i = 0; i < sentenceList.Count; i++) {
            if (sentenceList[i][0] == word) {
                sentence = sentenceList[i][2];
            }
        }

        return sentence;
    }

    /// <summary>
    /// The word is used as a case-insensitive pattern, and each match keeps its original casing
    /// inside bold italic colour tags.
    /// </summary>
    private void MarkWordInSentences(string word, ref string sentence) {
        Regex reg = new Regex(word, RegexOptions.IgnoreCase);
        MatchCollection matchCollection = reg.Matches(sentence);
        // Matches are processed from last to first so that inserting tags never shifts the indices
        // of matches not yet handled.
        for (int i = matchCollection.Count - 1; i >= 0; --i) {
            StringBuilder sb = new StringBuilder();
            Match match = matchCollection[i];
            sb.Append("<b><i><color=#ffc700ff>");
            sb.Append(match.Value);
            sb.Append("</color></i></b>");
            sentence = sentence.Remove(match.Index, match.Length);
            sentence = sentence.Insert(match.Index, sb.ToString());
        }
    }

    /// <summary>
    /// Concatenates the selected part of each part-word image in order; returns null if any part is
    /// empty or the result is not a loaded word.
    /// </summary>
    private string GetCorrectSelectedWord() {
        string selectedPart;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < this.partWordImages.Count; i++) {
            selectedPart = this.partWordImages[i].gameObject.GetComponent<PartWordImage>().selectedPartWord;
            if (selectedPart == string.Empty) {
                return null;
            }
            sb.Append(selectedPart);
        }

        string tempWord = sb.ToString();
        if (wordNames.Contains(tempWord)) {
            return tempWord;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Destroys every button in the shared static list immediately and empties it, so buttons
    /// created by any instance are removed.
    /// </summary>
    protected void DestroyButtons() {
        for (int i = 0; i < optionButtons.Count; i++) {
            GameObject.DestroyImmediate(optionButtons[i]);
        }
        optionButtons.Clear();
    }

    /// <summary>
    /// Empties the static word lists shared by all instances.
    /// </summary>
    public override void ClearContainers() {
        this.words.Clear();
        this.wordNames.Clear();
        this.wordNamesCurrentLevel.Clear();
        this.wordNamesCurrentLevelPlusX.Clear();
    }

    /// <summary>
    /// Resets the mode's daily tip count when the stored tip date is before today. Then it shows
    /// the not-enough-score panel when the stored score is below the absolute tip cost, and the tip
    /// panel otherwise.
    /// </summary>
    public void OnTipClick() {
        if (GetRemainCount() == 0) { return; }
        DateTime lastTipDate = Common.ParseDateTime("LastSymbolAccentTipDate" + GetKey());
        if (lastTipDate.Date < DateTime.Now.Date) {
            PlayerPrefs.SetString("LastSymbolAccentTipDate" + GetKey(), System.DateTime.Now.ToString());
            PlayerPrefs.SetInt("SymbolAccentTipCount" + GetKey(), 0);
        }

        int score = PlayerPrefs.GetInt("Score");
        if (score < Mathf.Abs(Common.GetTipCost(modeIndex))) {
            GameObject scoreNotEnough = gameManager.tipPanelScoreNotEnough;
            scoreNotEnough.SetActive(true);
            scoreNotEnough.GetComponent<TipScoreNotEnough>().gameManager = this.gameManager;
            scoreNotEnough.GetComponent<TipScoreNotEnough>().Show();
            return;
        }
        GameObject gameObj = gameManager.tipPanel;
        gameObj.GetComponent<Tip>().gameManager = this.gameManager;
        gameObj.GetComponent<Tip>().mode = this;
        gameObj.GetComponent<Tip>().Show();

    }

    /// <summary>
    /// A tip selects the correct option through the normal click path. Any exception, or a click
    /// guard that blocks it, returns before PlayTipCostAnimation, so no cost is charged.
    /// </summary>
    public void OnTipConfirmClick() {

        gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().descriptionText.GetComponent<Description>().FadeOut();
        try {
            if (!isButtonClickValid || !gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().IsClickValid()) { return; }
            this.wordTipped = true;
            MarkTipButton();
        } catch (Exception) {
            return;
        }
        PlayTipCostAnimation();
    }

    /// <summary>
    /// Flies a "-cost" text from the tip confirm button to the score text over 2 s while scaling it
    /// down from six times the button's scale, then deducts the cost and animates the score
    /// counter.
    /// </summary>
    private void PlayTipCostAnimation() {
        Sequence mySeq = DOTween.Sequence();

        GameObject tipCostText = GameObject.Instantiate(gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().newScoreText);
        tipCostText.transform.SetParent(gameManager.symbolAccentPanel.transform);

        GameObject confirmButton = gameManager.tipPanel.GetComponent<Tip>().confirmButton;
        tipCostText.transform.position = confirmButton.transform.position;
        tipCostText.transform.localScale = confirmButton.transform.localScale * 6;
        tipCostText.GetComponent<Text>().text = "-" + Mathf.Abs(Common.GetTipCost(modeIndex)).ToString();
        Common.SetFontSize(tipCostText, 0.5f);

        Vector2 posTo = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().scoreText.transform.position;
        var tweener = tipCostText.GetComponent<RectTransform>().DOMove(posTo, 2f).SetEase(Ease.InOutSine);
        mySeq.Insert(0f, tweener);

        tweener = tipCostText.GetComponent<RectTransform>().DOScale(1f, 2f).SetEase(Ease.InOutSine);
        mySeq.Insert(0f, tweener);

        mySeq.OnComplete(delegate () {
            ScoreText scoreText = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().scoreText.GetComponent<ScoreText>();
            scoreText.lastScore = PlayerPrefs.GetInt("Score");

            gameManager.UpdateScore(-Common.GetTipCost(modeIndex), false);

            scoreText.score = PlayerPrefs.GetInt("Score");
            scoreText.PlayScoreAnimation();

            GameObject.Destroy(tipCostText);
        });
    }

    /// <summary>
    /// Finds the button whose recovered transcription equals currentPhonogram and clicks it, so the
    /// tip is subject to the same guards and effects as a player click.
    /// </summary>
    private void MarkTipButton() {
        for (int i = 0; i < this.optionButtons.Count; i++) {
            string phonogram = this.optionButtons[i].GetComponent<OptionButton>().phonogram;
            phonogram = phonogram.Substring(1, phonogram.Length - 2).Trim();
            if (phonogram == this.currentPhonogram) {
                OnButtonClick(this.optionButtons[i]);
                break;
            }
        }
    }

	/// <summary>
	/// Blocks non-VIP users from the locked level onward, shows the completion message once every
	/// level is done, and otherwise resets the buttons and parameters, plays the layout intro and
	/// starts the first word.
	/// </summary>
	public override void EnterNextLevel() {
        int lockedLevel = PlayerPrefs.GetInt("LevelLockedFrom");
        // An unset "LevelLockedFrom" reads as 0 and becomes 8; graded content then halves it: 8 /
        // 2 + 1 = 5.
        if (lockedLevel == 0) {lockedLevel = 8;}
        if (this.hasGrade) {
            lockedLevel = lockedLevel / 2 + 1;
        }
        // No prompt appears when the mode has exactly lockedLevel − 1 levels. For example, with
        // lockedLevel 8 and countLevel 7, level 8 falls through to the completion check below.
        if (!Common.IsVIP() && currentLevel >= lockedLevel && countLevel != lockedLevel - 1) {
            ShowVIPRegister();
            return;
        }

        // Level countLevel + 1 means every level is finished; for example, level 31 with
        // countLevel 30.
        if (currentLevel - 1 == countLevel) {
            ShowLevelsCompleteMessage();
            return;
        }

        DestroyButtons();
        InitParams();

        PlayLayoutInAnimation();

        EnterWord();
    }

    /// <summary>
    /// Opens the VIP panel with the user's type name. The source tag combines the display name with
    /// the degree entry at modeIndex % 100, which is 0 for mode 600.
    /// </summary>
    private void ShowVIPRegister() {
        string userType = PlayerPrefs.GetString("UserType");
        string message = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有关卡。";

        VIPTipRegister vipTipRegister = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        vipTipRegister.gameManager = this.gameManager;
        vipTipRegister.from = this.display + "_" + Common.degrees[modeIndex % 100];
        vipTipRegister.displayFrom = display;
        vipTipRegister.SetTexts(message, 0.19f);
        vipTipRegister.PlayInAnimation();
    }

    /// <summary>
    /// Re-enables clicks, blanks the panel texts, saves last level, maximum level and passed words,
    /// and destroys the option buttons and the pass panel's word buttons.
    /// </summary>
    public override void ClearOnReturn() {
        this.isButtonClickValid = true;

        SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();
        symbolAccent.newWordsCountText.GetComponent<Text>().text = string.Empty;
        symbolAccent.wordText.GetComponent<Text>().text = string.Empty;
        symbolAccent.phonogramText.GetComponent<Text>().text = string.Empty;
        symbolAccent.shakePhonogramText.GetComponent<Text>().text = string.Empty;


        symbolAccent.wordButton.GetComponentInChildren<Text>().text = string.Empty;

        RestoreParams();
        SaveLastLevel();
        SavePassedMaxLevel();
        SavePassedWords();
        DestroyButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
    }

    /// <summary>
    /// Used as the suffix of every per-mode PlayerPrefs key, for example "SymbolAccentMaxLevel600".
    /// </summary>
    public override string GetKey() {
        return modeIndex.ToString();
    }

    /// <summary>
    /// Stores the current level so the mode can reopen where the player left.
    /// </summary>
    public override void SaveLastLevel() {
        PlayerPrefs.SetInt("SymbolAccentLastLevel" + GetKey(), this.currentLevel);
    }

    /// <summary>
    /// Writes only when the current level is at or past the saved maximum, so the stored maximum
    /// never decreases.
    /// </summary>
    private void SavePassedMaxLevel() {
        int key = GetSavedPassedMaxLevel();
        if (currentLevel < key) { return; }
        PlayerPrefs.SetInt("SymbolAccentMaxLevel" + GetKey(), this.currentLevel);
    }

    /// <summary>
    /// Stores this level's answered words only when playing at or past the saved maximum;
    /// ShowSelectedWord reads them to avoid scoring a word twice.
    /// </summary>
    private void SavePassedWords() {
        int key = GetSavedPassedMaxLevel();
        if (currentLevel < key) { return; }
        string passedWords = GetPassedWords();
        PlayerPrefs.SetString("SymbolAccentPassedWords" + GetKey(), passedWords);
    }

    /// <summary>
    /// Joins the words flagged false (answered) with spaces and trims the trailing space; with none
    /// answered the result is empty.
    /// </summary>
    private string GetPassedWords() {
        StringBuilder sb = new StringBuilder();
        foreach (var item in dictWordNamesCurrentLevel) {
            if(item.Value){continue;}
            sb.Append(item.Key);
            sb.Append(" ");
        }

        return sb.ToString().Trim();
    }

    /// <summary>
    /// A missing key reads as 0 and is reported as level 1, so a new player's furthest level is 1.
    /// </summary>
    public override int GetSavedPassedMaxLevel() {
        int value = PlayerPrefs.GetInt("SymbolAccentMaxLevel" + GetKey());
        value = (value == 0) ? 1 : value;
        return value;
    }

    /// <summary>
    /// A missing key reads as 0 and is reported as level 1, the same default as the saved maximum.
    /// </summary>
    public override int GetSavedLastLevel() {
        int value = PlayerPrefs.GetInt("SymbolAccentLastLevel" + GetKey());
        value = (value == 0) ? 1 : value;
        return value;
    }
    #endregion
}
