/*
 * Builds the listening quiz data for one textbook, grade and term, and, in the subclass, plays
 * that term's new words as numbered levels. Mode0ListeningGrade reads a per-term file of name and
 * level pairs. It copies the matching records out of the junior and high word files with their
 * level replaced, then keeps the names with a positive level in wordNames.
 * Mode0ListeningGradeNewWords shuffles newWords into fixed-size levels held in static
 * dictionaries. It builds each level's targets plus random distractors, counts down the remaining
 * words as they are answered, and stops non-VIP users at a locked level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Linq;
using DG.Tweening;

public class Mode0ListeningGrade : Mode0Listening {
    public override int modeIndex {
        get { return 100; }
    }

    public override string medalType { 
        get { return "Copper"; }
    }

    public override bool hasGrade {
        get { return true; }
    }

    public override List<string[]> words {
        get { return base.words; }
    }
    public override List<string> wordNames {
        get { return base.wordNames; }
    }
    public override List<string> wordNamesCurrentLevel {
        get { return base.wordNamesCurrentLevel; }
    }
    public override List<string> allWordNamesCurrentLevel {
        get { return base.allWordNamesCurrentLevel; }
    }
    public override Dictionary<string, bool> dictWordNamesCurrentLevel {
        get { return base.dictWordNamesCurrentLevel; }
    }
    public override List<Vector2> positionsOptionButton {
        get { return base.positionsOptionButton; }
    }

    public override void SetNewWords() {
        // Picks the term's list from the junior new-word table: the textbook selects the outer
        // entry and grade * 2 + term the inner one, so grade 3, term 1 reads slot 7.
        newWords = gameManager.juniorGradeNewWordsListening[Common.GetJuniorTextbookIndex(textbook)][grade * 2 + term];
    }

    public override void SaveNewWords() {
        base.SaveNewWords();
    }

    public override string GetKey() {
        // Concatenates the parts with no separator, so mode 100, textbook T, grade 2, term 1 gives
        // "100T21".
        return modeIndex.ToString() + textbook + grade.ToString() + term.ToString();
    }

    public override void InitWordContainers() {
        // The resource name joins the degree name of gameManager.modeIndex with textbook, grade
        // and term; Resources.Load returns null for a missing asset, so reading .text then throws.
        string num = Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;
        string prodListeningGrade = Resources.Load<TextAsset>("GradeListenings/" + "ProdListening" + num).text;
        Dictionary<string, string> dictWordLevel = new Dictionary<string, string>();
        // Records are separated by '#' and fields by '$', with the name in field 0 and the level
        // in field 1; Dictionary.Add throws if a name is listed twice.
        string[] strArr = prodListeningGrade.Trim().Split('#');
        string[] strArr1;
        for (int i = 0; i < strArr.Length; i++) {
            strArr1 = strArr[i].Split('$');
            dictWordLevel.Add(strArr1[0], strArr1[1]);
        }

        // Rebuilds words from scratch: only records whose name appears in the grade file are kept,
        // and their level field is overwritten in place with the grade file's level before the
        // array is stored.
        words.Clear();
        string name;
        int level;
        int indexWord = Common.indexOfWord;
        int indexLevel = Common.indexOfLevel;
        string ProdListening = Resources.Load<TextAsset>("ProdListeningJunior").text;
        strArr = ProdListening.Trim().Split('#');
        // The junior file is scanned before the high file, so when a name is in both, the junior
        // record is kept and the later one is skipped once Common.IsWordInWords reports the name
        // present.
        for (int i = 0; i < strArr.Length; i++) {
            strArr1 = strArr[i].Split('$');
            name = strArr1[indexWord];
            if (dictWordLevel.ContainsKey(name)) {
                strArr1[indexLevel] = dictWordLevel[name];
                if (!Common.IsWordInWords(name, words)) {
                    words.Add(strArr1);  // set the level according to the req
                }
            }
        }
        ProdListening = Resources.Load<TextAsset>("ProdListeningHigh").text;
        strArr = ProdListening.Trim().Split('#');
        for (int i = 0; i < strArr.Length; i++) {
            strArr1 = strArr[i].Split('$');
            name = strArr1[indexWord];
            if (dictWordLevel.ContainsKey(name)) {
                strArr1[indexLevel] = dictWordLevel[name];
                if (!Common.IsWordInWords(name, words)) {
                    words.Add(strArr1);  // set the level according to the req
                }
            }
        }

        // Only names with a level above zero go into wordNames, while words still keeps the zero
        // and negative ones; int.Parse throws if a level field is not an integer.
        wordNames.Clear();
        for (int i = 0; i < words.Count; i++) {
            name = words[i][indexWord];
            level = int.Parse(words[i][indexLevel]);
            if (level <= 0) {
                continue;
            }
            wordNames.Add(name);
        }

        // Runs last, after words and wordNames are filled.
        SetNewWords();
    }

    public override void InitWordContainersCurrentLevel() {
        base.InitWordContainersCurrentLevel();
    }

    public override List<string> wordNamesCurrentLevelPlusX {
        get { return base.wordNamesCurrentLevelPlusX; }
    }
}

/// <summary>
/// Adds the new-words game on top of the grade word list; its levels come from newWords, not from
/// the level fields in words.
/// </summary>
public class Mode0ListeningGradeNewWords : Mode0ListeningGrade {
    public override int modeIndex {
        get { return 100; }
    }

    public override string display
    {
        get { return "ListeningNewWords"; }
    }
    public override bool isButtonClickValid { get; set; }

    // only the new words
    private static Dictionary<string, int> m_DictNewWords;
    /// <summary>
    /// Backed by a static field, so every instance of this class shares one map from new word to
    /// its level; the map is created on first access.
    /// </summary>
    public override Dictionary<string, int> dictNewWords {
        get {
            if (m_DictNewWords == null) {
                m_DictNewWords = new Dictionary<string, int>();
            }
            return m_DictNewWords;
        }
    }
    /// <summary>
    /// Shared the same way; a flag is true while a new word is still to be answered and false once
    /// done, and the count of true flags drives the remain text.
    /// </summary>
    private static Dictionary<string, bool> m_DictNewWordsRemain;
    public override Dictionary<string, bool> dictNewWordsRemain {
        get {
            if (m_DictNewWordsRemain == null) {
                m_DictNewWordsRemain = new Dictionary<string, bool>();
            }
            return m_DictNewWordsRemain;
        }
    }

    /// <summary>
    /// In the ReadingNewWords scene this and wordNames hand out gameManager.modeReading's lists, so
    /// InitWordContainers below then clears and refills those lists instead of this mode's.
    /// </summary>
    public override List<string[]> words {
        get {
            if (gameManager.scene == "ReadingNewWords") { return gameManager.modeReading.words; }
            return base.words;
        }
    }
    public override List<string> wordNames {
        get {
            if (gameManager.scene == "ReadingNewWords") { return gameManager.modeReading.wordNames; }
            return base.wordNames;
        }
    }
    public override List<string> wordNamesCurrentLevel {
        get { return base.wordNamesCurrentLevel; }
    }
    public override List<string> allWordNamesCurrentLevel {
        get { return base.allWordNamesCurrentLevel; }
    }
    public override Dictionary<string, bool> dictWordNamesCurrentLevel {
        get { return base.dictWordNamesCurrentLevel; }
    }
    public override List<Vector2> positionsOptionButton {
        get { return base.positionsOptionButton; }
    }
    public override List<GameObject> optionButtons {
        get { return base.optionButtons; }
    }
    public override List<string> wordNamesCurrentLevelPlusX {
        get { return base.wordNamesCurrentLevelPlusX; }
    }

    public override void SetNewWords() {
        newWords = gameManager.juniorGradeNewWordsListening[Common.GetJuniorTextbookIndex(textbook)][grade * 2 + term];
    }

    /// <summary>
    /// Same as the base build but without choosing new words here; only the grade file is
    /// trimmed, and its empty entries are skipped.
    /// </summary>
    public override void InitWordContainers() {
        string num = Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;
        string prodListeningGrade = Resources.Load<TextAsset>("GradeListenings/" + "ProdListening" + num).text;

        Dictionary<string, string> dictWordLevel = new Dictionary<string, string>();
        string[] strArr = prodListeningGrade.Trim().Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        string[] strArr1;
        for (int i = 0; i < strArr.Length; i++) {
            strArr1 = strArr[i].Split('$');
            dictWordLevel.Add(strArr1[0], strArr1[1]);
        }

        words.Clear();
        string name;
        int level;
        int indexWord = Common.indexOfWord;
        int indexLevel = Common.indexOfLevel;
        string ProdListening = Resources.Load<TextAsset>("ProdListeningJunior").text;
        strArr = ProdListening.Split('#');
        for (int i = 0; i < strArr.Length; i++) {
            strArr1 = strArr[i].Split('$');
            name = strArr1[indexWord];
            if (dictWordLevel.ContainsKey(name)) {
                strArr1[indexLevel] = dictWordLevel[name];
                if (!Common.IsWordInWords(name, words)) {
                    words.Add(strArr1);  // set the level according to the req
                }
            }
        }

        ProdListening = Resources.Load<TextAsset>("ProdListeningHigh").text;
        strArr = ProdListening.Split('#');
        for (int i = 0; i < strArr.Length; i++) {
            strArr1 = strArr[i].Split('$');
            name = strArr1[indexWord];
            if (dictWordLevel.ContainsKey(name)) {
                strArr1[indexLevel] = dictWordLevel[name];
                if (!Common.IsWordInWords(name, words)) {
                    words.Add(strArr1);  // set the level according to the req
                }
            }
        }

        wordNames.Clear();
        for (int i = 0; i < words.Count; i++) {
            name = words[i][indexWord];
            level = int.Parse(words[i][indexLevel]);
            if (level <= 0) {
                continue;
            }
            wordNames.Add(name);
        }
    }

    public override void InitParams() {
        base.InitParams();
    }

    public override void ClearNewWordsContainer() {
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }

    public override void RandomGroupNewWords() {
        // Clearing first means each call drops the previous grouping and all remain flags.
        ClearNewWordsContainer();
        // With no new words both maps stay empty and countLevel keeps its old value.
        if (newWords.Count == 0) { return; }
        for (int i = 0; i < newWords.Count; i++) {
            // A word that newWords holds twice is counted once.
            dictNewWordsRemain[newWords[i]] = true;
        }

        string word;
        // Each sequence entry is used as an index into newWords. Levels go by position i in the
        // shuffled order: if countListeningOptinoNewWordsGame were 3, positions 0–2 get level 1
        // and positions 3–5 get level 2. A repeated word is skipped but still uses up its
        // position.
        List<int> sequence = Common.GenerateRandomSequence(newWords.Count - 1);
        int level = 0;
        for (int i = 0; i < sequence.Count; i++) {
            word = newWords[sequence[i]];
            if (!dictNewWords.ContainsKey(word)) {
                level = i / Common.countListeningOptinoNewWordsGame + 1;
                dictNewWords.Add(word, level);
            }
        }
        // level only grows with i, so countLevel ends as the highest level handed out.
        countLevel = level;
    }

    public override void InitWordContainersCurrentLevel() {
        // The four per-level lists are rebuilt from dictNewWords, so RandomGroupNewWords must have
        // filled it before any level has words.
        wordNamesCurrentLevel.Clear();
        allWordNamesCurrentLevel.Clear();
        dictWordNamesCurrentLevel.Clear();
        wordNamesCurrentLevelPlusX.Clear();
        string word;
        foreach (KeyValuePair<string, int> de in dictNewWords) {
            int tempLevel = de.Value;
            word = de.Key;

            if (tempLevel == currentLevel) {
                wordNamesCurrentLevel.Add(word);
                dictWordNamesCurrentLevel.Add(word, true);
            }
            // Collects the words that lie Common.downloadAndioLevelCountPlus levels ahead of the
            // current one.
            if ((tempLevel == currentLevel + Common.downloadAndioLevelCountPlus) && !wordNamesCurrentLevelPlusX.Contains(word)) {
                wordNamesCurrentLevelPlusX.Add(word);
            }
        }

        // The option list starts with the level's targets and is padded with random distinct names
        // from words until it holds countListeningOptionButton entries; with 4 buttons and 2
        // targets, two distractors are drawn. Distractors can include names whose level is zero or
        // less, and a level with at least as many targets as buttons gets no padding.
        allWordNamesCurrentLevel.AddRange(wordNamesCurrentLevel);
        int indexWord = Common.indexOfWord;
        while (true) {
            if (allWordNamesCurrentLevel.Count > Common.countListeningOptionButton - 1) {
                break;
            }
            int index = UnityEngine.Random.Range(0, words.Count);
            string wordRandom = words[index][indexWord];
            if (!allWordNamesCurrentLevel.Contains(wordRandom)) {
                allWordNamesCurrentLevel.Add(wordRandom);
            }
        }
    }

    protected override void SetNewWordsFlag() {
        gameManager.listeningPanel.GetComponent<Listening>().isNewWords = true;
    }

    public override void EnterNextLevel() {
        string userType = PlayerPrefs.GetString("UserType");
        if (userType != "VIP") {
            // Any user type other than VIP, an unset key included, is stopped once currentLevel
            // reaches newWordsLevelLockedFrom; with that limit at 3, a level count of 5 opens the
            // register panel, while a level count of exactly 2 passes on to the base.
            if (currentLevel >= Common.newWordsLevelLockedFrom && countLevel != Common.newWordsLevelLockedFrom - 1) {
                ShowVIPRegister();
                return;
            }
        }
        base.EnterNextLevel();
    }

    private void ShowVIPRegister() {
        string userType = PlayerPrefs.GetString("UserType");
        string text = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有生词关卡。";
        // 内容展示界面
        VIPTipRegister panel = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        panel.gameManager = gameManager;
        // 100 % 100 selects Common.degrees[0], which is appended to display.
        panel.from = display + Common.degrees[modeIndex % 100];
        panel.displayFrom = display;
        panel.SetTexts(text, 0.2f);
        panel.PlayInAnimation();
    }

    public override void EnterGame(int level) {
        currentLevel = level;
        // Reshuffles the new words into levels on every entry, before the panel animates in.
        RandomGroupNewWords();
        PlayPanelInAnimation();
    }

    public override void OnPlayAudioClick() {
        // Option clicks are turned off while the audio plays and back on when the disk rotation
        // completes.
        isButtonClickValid = false;
    }

    public override void OnDiskRotationCompete() {
        isButtonClickValid = true;
    }

    protected override void InitWordPassPanel() {
        base.InitWordPassPanel();
    }

    /// <summary>
    /// Left empty, so no medal animation plays in this mode.
    /// </summary>
    public override void PlayMedalAnimation() {
    }

    protected override void PlayNewScoreAnimation(GameObject selectedButton) { }

    protected override void InitRemainText() {
        Listening listeningPanelLocal = gameManager.listeningPanel.GetComponent<Listening>();
        // Shows the count of unanswered new words across all levels, not only the current one.
        listeningPanelLocal.remainText.GetComponent<RestText>().PlayTextAnimation(GetTotalRemainCount());
    }

    protected override void UpdateDictWordNames() {
        // update dictWordNamesCurrentLevel as usual
        if (dictWordNamesCurrentLevel.ContainsKey(currentWord)) {
            dictWordNamesCurrentLevel[currentWord] = false;

            dictNewWordsRemain[currentWord] = false;
        }
    }

    protected override void UpdateRestText() {
        int count = GetTotalRemainCount();
        if (count < 0) { return; }

        Listening listeningPanelLocal = gameManager.listeningPanel.GetComponent<Listening>();
        listeningPanelLocal.remainText.GetComponent<RestText>().UpdateText(count);
    }

    private int GetTotalRemainCount() {
        int count = 0;
        foreach (KeyValuePair<string, bool> de in dictNewWordsRemain) {
            if (de.Value) { count++; }
        }
        return count;
    }

    protected override string GetLevelsCompleteMessage() {
        // Spaces are stripped from the mode name before it goes into the completion message.
        string modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
        string message = string.Format("已完成所有{0}听力生词关卡。", modeName);
        return message;
    }

    public override void ClearOnReturn() {
        // Turns clicks back on so the next entry starts out accepting input.
        isButtonClickValid = true;
        gameManager.listeningPanel.GetComponent<Listening>().playAudioButton.SetActive(false);

        RestoreParams();
        DestroyButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
    }

    public override void ClearContainers() {
        // The static maps are cleared after the base containers, which empties them for every
        // instance of this class.
        base.ClearContainers();
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }
}
