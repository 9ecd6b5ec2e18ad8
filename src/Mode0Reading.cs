/*
 * Drives a reading-comprehension mode: it loads word lists, passages and a variant-to-origin word
 * map from Resources text files, then splits the current passage into English text, numbered
 * questions, answer letters and option lines. Passage words are matched against the degree word
 * list and the full list, directly, in lower case, or through the origin map, to build the level's
 * word lists, and saved new words are wrapped in color tags inside the text. The Reading panel
 * component is handed this mode and does the display. InitParams must run before InitLayout and
 * EnterReadingIndex, since they read what it parsed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;

public class Mode0Reading : Mode {
    /// <summary>
    /// Matches a newline followed by one or two digits, the start of a numbered question;
    /// InitQuestionsCurrentLevel splits on these matches, so question numbers up to 99 are found.
    /// </summary>
    public Regex regexQuestion = new Regex(@"\n\d{1,2}");//题干正则
    /// <summary>
    /// Reused by GetMarkNewWordsEnglish, which empties it before each use; other methods build
    /// their own local StringBuilder.
    /// </summary>
    public StringBuilder sb = new StringBuilder();//可复用StringBuilder对象
    /// <summary>
    /// Keyed by character index in currentReadingEnglish, with the match length as value; filled by
    /// InitDictNewWordsPosition.
    /// </summary>
    public Dictionary<int, int> dictNewWordsPosition = new Dictionary<int, int>();//生词出现在文章中的位置和长度字典
    /// <summary>
    /// Sorted keys of dictNewWordsPosition, walked from the end when color tags are inserted.
    /// </summary>
    public List<int> positionsNewWords = new List<int>();//生词出现在文章中的位置列表

    #region 容器属性

    /// <summary>
    /// Every container below is static and created lazily, so all instances of the class share one
    /// copy until ClearContainers empties it.
    /// </summary>
    private static List<string[]> m_Words;
    public override List<string[]> words
    {
        get 
        {
            if (m_Words == null) {
                m_Words = new List<string[]>();
            }
            return m_Words; 
        } 
    }

    private static List<string> m_WordNames;
    public override List<string> wordNames
    {
        get
        {
            if (m_WordNames == null) {
                m_WordNames = new List<string>();
            }
            return m_WordNames;
        }
    }

    private static List<string> m_DegreeWordNames;
    public override List<string> degreeWordNames
    {
        get
        {
            if (m_DegreeWordNames == null) {
                m_DegreeWordNames = new List<string>();
            }
            return m_DegreeWordNames;
        }
    }

    private static List<string> m_Readings;
    public override List<string> readings
    {
        get
        {
            if (m_Readings == null) {
                m_Readings = new List<string>();
            }
            return m_Readings;
        }
    }

    private static List<string> m_QuestionsCurrentLevel;
    public override List<string> questionsCurrentLevel
    {
        get
        {
            if (m_QuestionsCurrentLevel == null) {
                m_QuestionsCurrentLevel = new List<string>();
            }
            return m_QuestionsCurrentLevel;
        }
    }

    private static List<string> m_AnswersCurrentLevel;
    public override List<string> answersCurrentLevel
    {
        get
        {
            if (m_AnswersCurrentLevel == null) {
                m_AnswersCurrentLevel = new List<string>();
            }
            return m_AnswersCurrentLevel;
        }
    }

    private static List<string> m_ReadingWordsCurrentLevel;
    public override List<string> readingWordsCurrentLevel
    {
        get
        {
            if (m_ReadingWordsCurrentLevel == null) {
                m_ReadingWordsCurrentLevel = new List<string>();
            }
            return m_ReadingWordsCurrentLevel;
        }
    }

    private static List<string> m_AllReadingWordsCurrentLevel;
    public override List<string> allReadingWordsCurrentLevel
    {
        get
        {
            if (m_AllReadingWordsCurrentLevel == null) {
                m_AllReadingWordsCurrentLevel = new List<string>();
            }
            return m_AllReadingWordsCurrentLevel;
        }
    }

    private static List<string> m_AnswerOptionsCurrentIndex;
    public override List<string> answerOptionsCurrentIndex
    {
        get
        {
            if (m_AnswerOptionsCurrentIndex == null) {
                m_AnswerOptionsCurrentIndex = new List<string>();
            }
            return m_AnswerOptionsCurrentIndex;
        }
    }

    private static Dictionary<string, bool> m_DictAnswersCurrentIndex;
    public override Dictionary<string, bool> dictAnswersCurrentIndex
    {
        get
        {
            if (m_DictAnswersCurrentIndex == null) {
                m_DictAnswersCurrentIndex = new Dictionary<string, bool>();
            }
            return m_DictAnswersCurrentIndex;
        }
    }

    private static Dictionary<string, string> m_DictOriginWords;
    public Dictionary<string, string> dictOriginWords
    {
        get 
        {
            // The map is read from this degree's OriginWordsReading resource on first access only;
            // ClearContainers sets it back to null so the next access reloads it.
            if (m_DictOriginWords == null) {
                m_DictOriginWords = new Dictionary<string, string>();
                string contents = ((TextAsset)Resources.Load("OriginWords/OriginWordsReading" + Common.GetDegreeName(modeIndex))).text;
                // Entries are separated by '|' and each has the form 'variant-origin'; for example
                // 'went - go' yields the key 'went' with value 'go'. Blank entries are skipped.
                string[] arrayOriginWords = contents.Trim().Split('|');
                for (int i = 0; i < arrayOriginWords.Length; i++) {
                    if (arrayOriginWords[i].Trim() == string.Empty) {
                        continue;
                    }
                    string varantWord = arrayOriginWords[i].Split('-')[0].Trim();
                    string originWord = arrayOriginWords[i].Split('-')[1].Trim();
                    // A pair is kept only when its origin is in gameManager.wordsTotal, and the
                    // first pair for a variant wins. The backing field is already non-null here,
                    // so reading the property inside the loop returns the dictionary being filled.
                    if (gameManager.wordsTotal.Contains(originWord) && !dictOriginWords.ContainsKey(varantWord)) {
                        dictOriginWords.Add(varantWord, originWord);
                    }
                }
            }
            return m_DictOriginWords;
        }
        set { m_DictOriginWords = value; }
    }

    #endregion

    #region 属性

    public override int modeIndex
    {
        get { return 300; } 
    }

    public override string medalType
    {
        get { return "Copper"; } 
    }

    /// <summary>
    /// 模式展示名称
    /// </summary>
    public override string display
    {
        get { return "Reading"; } 
    }

    #endregion

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
        
    }

    #region Override

    /// <summary>
    /// 返回当前模式关卡说明生词在PlayerPrefs中保存时的键
    /// </summary>
    /// <returns>The key.</returns>
    public override string GetKey()
    {
        // With modeIndex 300 the key is "NewWordsReading300".
        return "NewWordsReading" + modeIndex;
    }

    /// <summary>
    /// 初始化单词容器、阅读容器和生词
    /// </summary>
    public override void InitWordContainers()
    {
        words.Clear();
        wordNames.Clear();

        // Each '#'-separated entry of ProdWords is one word record whose '$'-separated fields go
        // into words; the field at Common.indexOfWord is its name.
        TextAsset allProdWords = (TextAsset)Resources.Load("ProdWords");
        string[] arrayAllProdWords = allProdWords.text.Trim().Split('#');
        string[] arrayStrings;
        int indexOfWord = Common.indexOfWord;
        string wordName;
        for (int i = 0; i < arrayAllProdWords.Length; i++) {
            arrayStrings = arrayAllProdWords[i].Split('$');
            words.Add(arrayStrings);
            wordName = arrayStrings[indexOfWord];
            wordNames.Add(wordName);
        }

        //当前模式试做单词
        degreeWordNames.Clear();
        // The degree-specific list has the same format and feeds degreeWordNames, which
        // InitReadingWordsCurrentLevel matches passage words against.
        TextAsset degreeWord = (TextAsset)Resources.Load("ProdWord" + Common.GetDegreeName(modeIndex));
        arrayAllProdWords = degreeWord.text.Trim().Split('#');
        for (int i = 0; i < arrayAllProdWords.Length; i++) {
            arrayStrings = arrayAllProdWords[i].Split('$');
            wordName = arrayStrings[indexOfWord];
            degreeWordNames.Add(wordName);
        }

        // Passages are loaded after the word lists, then this mode's saved new words are taken
        // from gameManager.
        InitReadingContainers();

        SetNewWords();
    }

    public virtual void InitReadingContainers()
    {
        readings.Clear();
        // The passage file is chosen by gameManager.modeReadingIndex, not by this mode's
        // modeIndex; passages are separated by '|' and each one is one level, in order.
        TextAsset textReadings = (TextAsset)Resources.Load("ProdReading" + Common.GetDegreeName(gameManager.modeReadingIndex));
        string[] arrayReadings = textReadings.text.Trim().Split('|');
        for (int i = 0; i < arrayReadings.Length; i++) {
            readings.Add(arrayReadings[i].Trim());
        }
    }

    public override void SetNewWords()
    {
        // modeIndex 300 gives index 0 into gameManager.newWordsReading.
        newWords = gameManager.newWordsReading[modeIndex - 300];
    }

    public override void SaveNewWords()
    {
        string newWordsString = Common.GetNewWordsString(newWords);
        PlayerPrefs.SetString(GetKey(), newWordsString);
    }

    #region 答题系列

    /// <summary>
    /// 初始化参数：currentReading、currentReadingEnglish、currentReadingQuestions
    /// </summary>
    public override void InitParams()
    {
        // Levels are 1-based, so level 1 reads readings[0]. A passage holds its integer index on
        // the first line, then the English text, then '^', then the questions followed by an
        // answer section.
        currentReading = readings[currentLevel - 1];

        //首行为读物序号，用'^'分隔读物和题干
        currentReadingIndex = int.Parse(currentReading.Substring(0, currentReading.IndexOf('\n')).Trim());
        currentReading = currentReading.Substring(currentReading.IndexOf('\n')).Trim();
        // The text gets a leading tab and each newline becomes a blank line plus a tab, so
        // paragraphs come out indented and spaced.
        currentReadingEnglish = "\t" + currentReading.Split('^')[0].Replace("\n", "\n\n\t").Trim();
        currentReadingQuestions = currentReading.Split('^')[1].Trim();

        // These four builders read currentReadingEnglish and currentReadingQuestions set above, so
        // they must follow them; the Reading panel's InitParams runs last.
        InitReadingWordsCurrentLevel();
        InitAllReadingWordsCurrentLevel();
        InitQuestionsCurrentLevel();
        InitAnswersCurrentLevel();

        Reading reading = gameManager.readingPanel.GetComponent<Reading>();
        reading.InitParams();
    }

    public override void InitLayout()
    {
        Reading reading = gameManager.readingPanel.GetComponent<Reading>();
        reading.InitLayout();        
    }

    /// <summary>
    /// 初始化题干字符串列表questionsCurrentLevel
    /// </summary>
    public virtual void InitQuestionsCurrentLevel()
    {
        questionsCurrentLevel.Clear();
        // Only the text before the answer marker 答案 holds questions. The prepended "\r\n" lets
        // regexQuestion match the first question number, which otherwise has no newline before it.
        string questions = "\r\n" + currentReadingQuestions.Substring(0, currentReadingQuestions.IndexOf("答案")).Trim();
        MatchCollection collection = regexQuestion.Matches(questions);
        string question = string.Empty;
        // Each question runs from its number match to the next one, and the last runs to the end;
        // with matches at 0 and 40, the first question is characters 0 to 39.
        for (int i = 0; i < collection.Count; i++) {
            if (i < collection.Count - 1) {
                question = questions.Substring(collection[i].Index, collection[i + 1].Index - collection[i].Index).Trim();
            }else {
                question = questions.Substring(collection[i].Index).Trim();
            }
            questionsCurrentLevel.Add(question);
        }
    }

    /// <summary>
    /// 初始化当前关卡答案列表answersCurrentLevel
    /// </summary>
    public virtual void InitAnswersCurrentLevel()
    {
        answersCurrentLevel.Clear();
        Regex regex = new Regex("[A-Z]+");
        // Takes the answer section from 答案 onward, drops spaces and keeps the first run of capital
        // letters; each letter becomes one question's answer, so 'ABDC' gives A, B, D and C for
        // questions 1 to 4.
        string answersString = currentReadingQuestions.Substring(currentReadingQuestions.IndexOf("答案")).Replace(" ", string.Empty).Trim();
        answersString = regex.Match(answersString).Value;
        for (int i = 0; i < answersString.Length; i++) {
            answersCurrentLevel.Add(answersString.Substring(i, 1));
        }
    }

    /// <summary>
    /// 初始化问题选项字符串列表
    /// </summary>
    public virtual void InitAnswerOptions()
    {
        answerOptionsCurrentIndex.Clear();
        // Options start at a newline followed by a letter A-F and a dot; each option runs up to
        // the next such start or the end of the question.
        Regex regex = new Regex(@"\n[A-F]\.");
        MatchCollection collection = regex.Matches(currentQuestion);
        string answerOption = string.Empty;
        for (int i = 0; i < collection.Count; i++) {
            if (i < collection.Count - 1) {
                answerOption = currentQuestion.Substring(collection[i].Index, collection[i + 1].Index - collection[i].Index).Trim();
            }else {
                answerOption = currentQuestion.Substring(collection[i].Index).Trim();
            }
            answerOption = answerOption.Substring(0, 1).ToUpper() + answerOption.Substring(1);
            // A space is inserted after the 'X.' prefix when missing, so 'B.apple' becomes 'B.
            // apple'.
            if (answerOption.Substring(2, 1) != " ") {
                answerOption = answerOption.Insert(2, " ");
            }
            answerOptionsCurrentIndex.Add(answerOption);
        }
    }

    /// <summary>
    /// 初始化当前题目的回答是否完成的字典：answer, true
    /// </summary>
    public virtual void InitDictAnswersCurrentIndex()
    {
        // Each answer letter of the current question starts as true; IsCurrentIndexComplete
        // reports done only once every entry has been set false.
        dictAnswersCurrentIndex.Clear();
        string asnwers = answersCurrentLevel[currentQuestionIndex];
        for (int i = 0; i < asnwers.Length; i++) {
            dictAnswersCurrentIndex.Add(asnwers.Substring(i, 1), true);
        }
    }

    #endregion

    /// <summary>
    /// 初始化当前阅读关卡本级别单词字符串列表
    /// </summary>
    public virtual void InitReadingWordsCurrentLevel()
    {
        readingWordsCurrentLevel.Clear();
        // Common.regexWord splits the passage into tokens; tokens shorter than 3 characters,
        // excluded words and repeats are skipped.
        MatchCollection matches = Common.regexWord.Matches(currentReadingEnglish);
        string match;
        string origin = string.Empty;
        for (int i = 0; i < matches.Count; i++) {
            match = matches[i].Value.Trim();
            if (match.Length < 3) {
                continue;
            }

            if (Common.wordsExcluded.Contains(match)) {
                continue;
            }

            if (readingWordsCurrentLevel.Contains(match)) {
                continue;
            }

            // A token is kept if it is in degreeWordNames as written, or else in lower case, in
            // which case the lower-case form is stored, so 'River' and 'river' collapse into one
            // entry.
            if (degreeWordNames.Contains(match)) {
                readingWordsCurrentLevel.Add(match);
                continue;
            }

            if (degreeWordNames.Contains(match.ToLower()) && !readingWordsCurrentLevel.Contains(match.ToLower())) {
                readingWordsCurrentLevel.Add(match.ToLower());
                continue;
            }

            // origin is reset for each token, so a token with no mapping cannot reuse the origin
            // of an earlier token.
            origin = string.Empty;
            // When both the token and its lower-case form are in dictOriginWords, the lower-case
            // mapping wins because it is looked up second. The token itself, not its origin, is
            // what gets stored.
            if (dictOriginWords.ContainsKey(match)) {
                origin = dictOriginWords[match];
            }

            if (dictOriginWords.ContainsKey(match.ToLower())) {
                origin = dictOriginWords[match.ToLower()];
            }

            if (degreeWordNames.Contains(origin) && !readingWordsCurrentLevel.Contains(match)) {
                readingWordsCurrentLevel.Add(match);
            }
        }

        // Sorted, so the list is in string order rather than the order words appear in the
        // passage.
        readingWordsCurrentLevel.Sort();
    }

    /// <summary>
    /// 初始化当前阅读关卡所有单词字符串列表
    /// </summary>
    public virtual void InitAllReadingWordsCurrentLevel()
    {
        // Same filtering as InitReadingWordsCurrentLevel, but matched against wordNames, the full
        // word list, instead of the degree list.
        allReadingWordsCurrentLevel.Clear();
        MatchCollection matches = Common.regexWord.Matches(currentReadingEnglish);
        string match;
        string origin = string.Empty;
        for (int i = 0; i < matches.Count; i++) {
            match = matches[i].Value.Trim();
            if (match.Length < 3) {
                continue;
            }

            if (Common.wordsExcluded.Contains(match)) {
                continue;
            }

            if (allReadingWordsCurrentLevel.Contains(match)) {
                continue;
            }

            if (wordNames.Contains(match)) {
                allReadingWordsCurrentLevel.Add(match);
                continue;
            }

            if (wordNames.Contains(match.ToLower()) && !allReadingWordsCurrentLevel.Contains(match.ToLower())) {
                allReadingWordsCurrentLevel.Add(match.ToLower());
                continue;
            }

            // Unlike InitReadingWordsCurrentLevel, an exact-case mapping here takes priority over
            // the lower-case one.
            origin = string.Empty;
            if (dictOriginWords.ContainsKey(match)) {
                origin = dictOriginWords[match];
            }else if (dictOriginWords.ContainsKey(match.ToLower())) {
                origin = dictOriginWords[match.ToLower()];
            }

            if (wordNames.Contains(origin) && !allReadingWordsCurrentLevel.Contains(match)) {
                allReadingWordsCurrentLevel.Add(match);
            }
        }

        allReadingWordsCurrentLevel.Sort();
    }

    public override string[] GetWordDetail(string word)
    {
        // A variant is first turned into its origin word, then words is scanned in order for a
        // record whose name field equals it; null means no record matched.
        string origin = word;
        if (dictOriginWords.ContainsKey(word)) {
            origin = dictOriginWords[word];
        }

        int indexOfWord = Common.indexOfWord;
        for (int i = 0; i < words.Count; i++) {
            string[] item = words[i];
            if (origin == item[indexOfWord]) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 返回题干文本
    /// </summary>
    /// <returns>The questions text.</returns>
    public override string GetQuestionsText()
    {
        // Each question is formatted with its correct options in red, questions are joined by
        // blank lines, and the whole block is wrapped in the English color tag.
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < questionsCurrentLevel.Count; i++) {
            string question = questionsCurrentLevel[i];
            string answer = answersCurrentLevel[i];
            question = GetFormattedQuestionText(i, question, answer);
            sb.Append(question + "\n\n");      
        }
        string questions = sb.ToString().Trim();

        string englishColor = Common.GetEnglishColor();
        questions = "\n<color=#" + englishColor + ">" + questions + "</color>";

        return questions;
    }

    public override void EnterGame(int level)
    {
        // currentLevel is set before the slide-in, whose completion callback calls InitParams for
        // that level.
        currentLevel = level;
        PlayPanelInAnimation();
    }

    public override void PlayPanelInAnimation()
    {
        // The panel is handed this mode and its sub-panels are hidden first, so only the bottom
        // bar shows while it slides in.
        gameManager.display = display;
        gameManager.HideBannerAd();

        Reading reading = gameManager.readingPanel.GetComponent<Reading>();
        reading.gameManager = gameManager;
        reading.mode = this;
        reading.HideUIControls();
        reading.bottomPanel.SetActive(true);
        reading.questionsScrollView.SetActive(false);
        reading.questionScrollView.SetActive(false);
        reading.answerOptionsPanel.SetActive(false);
        reading.newWordsScrollView.SetActive(false);
        reading.allWordsScrollView.SetActive(false);
        reading.newWordsOptionPanel.SetActive(false);
        reading.newWordsBottomPanel.SetActive(false);
        reading.noteInputPanel.SetActive(false);
        reading.noteScrollView.SetActive(false);
        reading.InitOptionButtonPositions();
        reading.InitNewWordsOptionButtonPositions();

        reading.Show();

        //readingPanel从左侧移入
        Vector2 leftPos = new Vector2(-Screen.width / 2, Screen.height / 2);
        // The panel starts one screen width to the left, centred at -W/2, and its centre moves to
        // W/2 over 0.3 s; on a 1080-wide screen that is -540 to 540.
        gameManager.readingPanel.transform.position = leftPos;
        gameManager.readingPanel.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {
            // Other panels are hidden only after the slide ends, so they stay visible underneath
            // during the move; parsing and layout also wait until then.
            gameManager.levelChoosePanel.SetActive(false);
            gameManager.readingLevelChoosePanel.SetActive(false);
            gameManager.oralLevelChoosePanel.SetActive(false);
            gameManager.newWordsLevelChoosePanel.SetActive(false);
            gameManager.newWordsAddPanel.SetActive(false);
            gameManager.newWordsPanel.SetActive(false);
            gameManager.gamePanel.GetComponent<Game>().Hide();
            gameManager.symbolGamePanel.GetComponent<SymbolGame>().Hide();
            gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().Hide();
            gameManager.listeningPanel.GetComponent<Listening>().Hide();
            gameManager.phrasePanel.GetComponent<Phrase>().Hide();
            gameManager.oralPanel.GetComponent<Oral>().Hide();
            gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().Hide();
            gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
            gameManager.oralPassPanel.GetComponent<OralPass>().Hide();

            reading.InitTransforms();
            InitParams();
            InitLayout();
            reading.PlayHeadersInAnimation();
            reading.PlayBottomsInAnimation();
            reading.PlaySettingsButtonInAnimation();
        });
    }

    public override void EnterLastLevel()
    {
        // Level 1 is the lower bound; going back from it does nothing.
        if (currentLevel == 1) {
            return;
        }

        currentLevel--;
        InitParams();
        InitLayout();
    }

    public override void EnterNextLevel()
    {
        // The last level is readings.Count, one level per passage; going past it does nothing.
        if (currentLevel == readings.Count) {
            return;
        }

        currentLevel++;
        InitParams();
        InitLayout();
    }
    #region 回答题目相关

    public override void EnterReadingIndex()
    {
        Reading reading = gameManager.readingPanel.GetComponent<Reading>();
        // The question text is hidden while the new question, its options and its answer map are
        // built.
        reading.questionText.SetActive(false);

        currentQuestion = questionsCurrentLevel[currentQuestionIndex];
        Common.ResetScrollPosition(reading.questionScrollView);

        // InitAnswerOptions must run before GetFormattedQuestionText, which appends
        // answerOptionsCurrentIndex; InitDictAnswersCurrentIndex resets which answers remain to be
        // chosen.
        InitAnswerOptions();
        InitDictAnswersCurrentIndex();

        //显示题目
        string answers = answersCurrentLevel[currentQuestionIndex];
        reading.questionText.GetComponent<Text>().text = GetFormattedQuestionText(currentQuestion);
        Common.SetFontSizeByPixel(reading.questionText, Common.readingFontSize);
        reading.AddAnswerOptionButtons();

        reading.PlayQuestionScrollViewInAnimation();
    }

    /// <summary>
    /// 返回当前题目回答是否已经完成
    /// </summary>
    public override bool IsCurrentIndexComplete()
    {
        // Returns false as soon as any answer letter is still true; an empty map counts as
        // complete.
        foreach (KeyValuePair<string, bool> kv in dictAnswersCurrentIndex) {
            bool value = kv.Value;
            if (value) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 返回当前题干格式化后字符串
    /// </summary>
    /// <returns>The formatted question text.</returns>
    public override string GetFormattedQuestionText(string question)
    {
        // The stem is everything before "\nA."; jumping to its first capital letter drops the
        // leading question number, so "\n3. What is..." becomes "What is...". More than one answer
        // letter gives the multiple-choice label, otherwise single-choice.
        string questionText = question.Substring(0, question.IndexOf("\nA."));
        Regex regex = new Regex("[A-Z]");
        Match match = regex.Match(questionText);
        questionText = questionText.Substring(match.Index).Trim().Replace("\n", "\n\n\t");
        string answers = answersCurrentLevel[currentQuestionIndex];
        string suffix = answers.Length > 1 ? " （多选）" : " （单选）";
        string questions = "\n第 " + (currentQuestionIndex + 1) + " 题" + suffix + "：\n\n\t" + questionText;
        // Options come from answerOptionsCurrentIndex, so they must already be built for the
        // current question.
        for (int i = 0; i < answerOptionsCurrentIndex.Count; i++) {
            questions += "\n\n\t" + answerOptionsCurrentIndex[i];
        }
        string englishColor = Common.GetEnglishColor();
        return "<color=#" + englishColor + ">" + questions + "</color>";
    }


    /// <summary>
    /// Used for the full question list: it takes the index and answer as arguments instead of
    /// current state, parses the options itself, and wraps each option whose letter is in answer in
    /// a red color tag, so answer 'B' marks only 'B. ...'.
    /// </summary>
    public string GetFormattedQuestionText(int index, string question, string answer)
    {
        string questionText = question.Substring(0, question.IndexOf("\nA."));
        Regex regex = new Regex("[A-Z]");
        Match match = regex.Match(questionText);
        questionText = questionText.Substring(match.Index).Trim().Replace("\n", "\n\n\t");

        string suffix = answer.Length > 1 ? " （多选）" : " （单选）";
        questionText = "第 " + (index + 1) + " 题" + suffix + "：\n\n\t" + questionText;

        //选项
        regex = new Regex(@"\n[A-F]\.");
        MatchCollection collection = regex.Matches(question);
        StringBuilder sb = new StringBuilder();
        sb.Append(questionText + "\n\n");
        string option = string.Empty;
        for (int i = 0; i < collection.Count; i++) {
            if (i < collection.Count - 1) {
                option = question.Substring(collection[i].Index, collection[i + 1].Index - collection[i].Index).Trim();
            }else {
                option = question.Substring(collection[i].Index).Trim();
            }
            option = option.Substring(0, 1).ToUpper() + option.Substring(1);
            if (option.Substring(2, 1) != " ") {
                option = option.Insert(2, " ");
            }
            for (int j = 0; j < answer.Length; j++) {
                string abstr = answer.Substring(j, 1);
                if (option.Substring(0, 1) == abstr) {
                    option = "<color=#ff0000ff>" + option + "</color>";
                }
            }
            sb.Append("\t" + option + "\n\n");
        }
        return sb.ToString().Trim();
    }
    #endregion

    public override string GetMarkNewWordsEnglish()
    {
        // Positions are gathered and sorted, then tags are inserted from the last position back to
        // the first so earlier offsets stay valid; at each span the closing tag goes in before the
        // opening one so position still points at the word's start.
        InitDictNewWordsPosition();
        positionsNewWords.Clear();
        foreach (KeyValuePair<int, int> kv in dictNewWordsPosition) {
            positionsNewWords.Add(kv.Key);            
        }
        positionsNewWords.Sort();
        // Night mode 1 picks the night red string, any other value the normal one.
        int nightMode = PlayerPrefs.GetInt("NightMode");
        string redColorString = nightMode == 1 
            ? Common.redColorStringNight 
            : Common.redColorString;
        string red = "<color=" + redColorString + ">";
        sb.Remove(0, sb.Length);
        sb.Append(currentReadingEnglish);
        int position;int length;
        for (int i = positionsNewWords.Count - 1; i >= 0; i--) {
            position = positionsNewWords[i];
            length = dictNewWordsPosition[position];
            sb.Insert(position + length, "</color>").Insert(position, red);
        }

        return sb.ToString();
    }

    protected void InitDictNewWordsPosition()
    {
        dictNewWordsPosition.Clear();
        List<string> allNewWords = GetAllNewWords();
        for (int i = 0; i < allNewWords.Count; i++) {
            string word = allNewWords[i];
            // Each new word is used as a regex pattern over the passage text.
            Regex regex = new Regex(word);
            MatchCollection collection = regex.Matches(currentReadingEnglish);
            for (int j = 0; j < collection.Count; j++) {
                int position = collection[j].Index;
                int length = collection[j].Length;
                // Matches touching a letter on either side, within the bounds tested, are skipped,
                // so 'cat' inside 'concatenate' is not marked.
                if (position > 1 && Common.IsLetter(currentReadingEnglish[position - 1])) {
                    continue;
                }
                if (position + length < currentReadingEnglish.Length - 1 && Common.IsLetter(currentReadingEnglish[position + length])) {
					continue;
				}

                // If two words match at the same position, the one processed first keeps it;
                // GetAllNewWords returns them in descending order, so 'played' comes before
                // 'play'.
                if (!dictNewWordsPosition.ContainsKey(position)) {
                    dictNewWordsPosition.Add(position, length);    
                }
            }
        }
    }

    protected List<string> GetAllNewWords()
    {
        List<string> allNewWords = new List<string>();
        // For each saved word, the word itself, the form returned by
        // Common.GetWordUpperFirstLetter, and every variant mapping to either form in
        // dictOriginWords are added once each.
        for (int i = 0; i < newWords.Count; i++) {
            string newWord = newWords[i];
            if (!allNewWords.Contains(newWord)) {
                allNewWords.Add(newWord);
            }
            foreach (KeyValuePair<string, string> kv in dictOriginWords) {
                if (kv.Value == newWord && !allNewWords.Contains(kv.Key)) {
                    allNewWords.Add(kv.Key);
                }
            }

            newWord = Common.GetWordUpperFirstLetter(newWord);
            if (!allNewWords.Contains(newWord)) {
                allNewWords.Add(newWord);
            }
            foreach (KeyValuePair<string, string> kv in dictOriginWords) {
                if (kv.Value == newWord && !allNewWords.Contains(kv.Key)) {
                    allNewWords.Add(kv.Key);
                }
            }
        }
        // Sort then Reverse leaves the list in descending order, which places a longer word ahead
        // of any prefix of it.
        allNewWords.Sort();
        allNewWords.Reverse();
        return allNewWords;
    }

    public override void SaveLastLevel()
    {
        PlayerPrefs.SetInt("ReadingLastLevel" + modeIndex, currentLevel);
    }

    protected virtual void SavePassedMaxLevel()
    {
        int maxLevelSaved = GetSavedPassedMaxLevel();
        if (currentLevel < maxLevelSaved) {
            return;
        }
        PlayerPrefs.SetInt("ReadingMaxLevel" + modeIndex, currentLevel);
    }

    public override int GetSavedPassedMaxLevel()
    {
        return countLevel + 1;
    }

    public override int GetSavedLastLevel()
    {
        int lastLevel = PlayerPrefs.GetInt("ReadingLastLevel" + modeIndex);
        // An unset key reads as 0, which is mapped to level 1.
        lastLevel = lastLevel == 0 ? 1 : lastLevel;
        return lastLevel;
    }

    public override bool IsSavedLevelAtTheEnd()
    {
        return GetSavedPassedMaxLevel() > countLevel;
    }

    public override void ClearContainers()
    {
        words.Clear();
        wordNames.Clear();
        degreeWordNames.Clear();
        readings.Clear();
        questionsCurrentLevel.Clear();
        answersCurrentLevel.Clear();
        readingWordsCurrentLevel.Clear();
        allReadingWordsCurrentLevel.Clear();
        dictAnswersCurrentIndex.Clear();
        answerOptionsCurrentIndex.Clear();
        dictOriginWords.Clear();
        // Nulling after clearing makes the dictOriginWords getter reload the map from its resource
        // file on next access.
        dictOriginWords = null;
    }

    #endregion
}
