/*
 * Runs the symbol-matching game over one term's new-word list. SetNewWords takes the term's words
 * from the game manager, and RandomGroupNewWords splits them into numbered levels.
 * InitWordContainersCurrentLevel then builds the current level's word and symbol lists and pads
 * the symbol list with distractors until it fills the countCol by countRow grid. EnterGame sets
 * the level and regroups before the panel animates in, so grouping runs again on each entry.
 * Correct answers clear a word's flag in dictNewWordsRemain, which GetRemainCount counts. The two
 * new-word dictionaries are static, so every instance of this class reads and clears the same
 * pair.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;

public class Mode15SymbolGameGradeNewWords: Mode0SymbolGameGradeNewWords
{
    /// <summary>
    /// Static and created lazily by dictNewWords, so all instances share it; maps each new word to
    /// its level number, starting at 1.
    /// </summary>
    private static Dictionary<string, int> m_DictNewWords;
    /// <summary>
    /// Also static and shared; a word's flag is true until UpdateDictWordNames sets it false after
    /// a correct answer.
    /// </summary>
    private static Dictionary<string, bool> m_DictNewWordsRemain;

    public Mode15SymbolGameGradeNewWords() {}

    /// <summary>
    /// ShowVIPRegister uses modeIndex % 100, which is 15 here, to pick the degree text.
    /// </summary>
    public override int modeIndex {
        get { return 515; }
    }

    public override string display {
        get { return "SymbolGameGradeNewWords"; }
    }

    public override Dictionary<string, int> dictNewWords {
        get {
            if(m_DictNewWords == null) {
                m_DictNewWords = new Dictionary<string, int>();
            }
            return m_DictNewWords;
        }
    }

    public override Dictionary<string, bool> dictNewWordsRemain {
        get {
            if(m_DictNewWordsRemain == null) {
                m_DictNewWordsRemain = new Dictionary<string, bool>();
            }
            return m_DictNewWordsRemain;
        }
    }

    /// <summary>
    /// In the ReadingNewWords scene the word table comes from the reading mode, so both modes work
    /// on the same list; in any other scene the base table is used.
    /// </summary>
    public override List<string[]> words {
        get {
            if(gameManager.scene == "ReadingNewWords") {
                return gameManager.modeReading.words;
            }
            return base.words;
        }
    }

    public override List<string> wordNames {
        get {
            if(gameManager.scene == "ReadingNewWords") {
                return gameManager.modeReading.wordNames;
            }
            return base.wordNames;
        }
    }

    public override List<string> wordNamesCurrentLevel {
        get { return base.wordNamesCurrentLevel; }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel {
        get { return base.dictWordNamesCurrentLevel; }
    }

    public override List<string> wordNamesCurrentLevelPlusX {
        get { return base.wordNamesCurrentLevelPlusX;}
    }

    public override List<List<Vector2>> positions {
        get { return base.positions;}
    }

    public override Dictionary<string, string> dictSymbolsCurrentLevel {
        get { return base.dictSymbolsCurrentLevel; }
    }

    public override List<string> allSymbolsCurrentLevel {
        get { return base.allSymbolsCurrentLevel; }
    }

    public override List<List<GameObject>> buttons {
        get { return base.buttons; }
    }

    /// <summary>
    /// Indexed by term only; no textbook index is applied here.
    /// </summary>
    public override void SetNewWords() {
        newWords = gameManager.nceGradeNewWordsSymbol[term];
    }

    public override void InitWordContainers() {
        base.InitWordContainers();
    }

    public override void ClearNewWordsContainer() {
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }

    public override void RandomGroupNewWords() {
        ClearNewWordsContainer();
        if(newWords.Count == 0) {
            return;
        }
        for(int i=0; i<newWords.Count; i++) {
            // A word that newWords holds twice is counted once; the later ContainsKey check
            // guards dictNewWords.
            dictNewWordsRemain[newWords[i]] = true;
        }
        string key;
        List<int> randomSequence = Common.GenerateRandomSequence(newWords.Count - 1);
        int _countLevel = 0;

        for(int i=0; i<randomSequence.Count; i++) {
            key = newWords[randomSequence[i]];
            if(!dictNewWords.ContainsKey(key)) {
                // The level comes from the position i in the sequence, not from how many words
                // were added. If Common.countSymbolOptinoNewWordsGame were 4, positions 0-3 give
                // level 1 and positions 4-7 give level 2. A repeated word skipped by ContainsKey
                // still uses up its position.
                _countLevel = i / Common.countSymbolOptinoNewWordsGame + 1;
                dictNewWords.Add(key, _countLevel);
            }
        }
        // Set to the level of the last word added, which is the highest level because i only
        // grows. On an empty list the early return leaves countLevel unchanged.
        countLevel = _countLevel;
    }

    public override void InitWordContainersCurrentLevel() {
        wordNamesCurrentLevel.Clear();
        dictWordNamesCurrentLevel.Clear();
        wordNamesCurrentLevelPlusX.Clear();
        dictSymbolsCurrentLevel.Clear();
        allSymbolsCurrentLevel.Clear();

        // PlayerPrefs.GetInt returns 0 when EN was never saved; the value is passed on to
        // GetPhonogram.
        int en = PlayerPrefs.GetInt("EN");

        List<string> symbolsLength2 = Common.GetSymbolsLength2();
        List<string> vowelsSingle = Common.GetSingleVowels();
        string wordName;
        string phonogramOriginal;
        
        foreach(KeyValuePair<string, int> kv in dictNewWords) {
            int _levelNumber = kv.Value;
            wordName = kv.Key;
            // Only words in the current level get a symbol string. Words that are
            // Common.downloadAndioLevelCountPlus levels ahead are only listed in
            // wordNamesCurrentLevelPlusX, with no repeats.
            if(_levelNumber == currentLevel) {
                wordNamesCurrentLevel.Add(wordName);
                dictWordNamesCurrentLevel.Add(wordName, true);
                phonogramOriginal = GetPhonogram(wordName, en);
                string _symbols = GetRandomSymbolsString(phonogramOriginal, symbolsLength2, vowelsSingle);
                dictSymbolsCurrentLevel.Add(wordName, _symbols);
            }
            if(_levelNumber == currentLevel + Common.downloadAndioLevelCountPlus && !wordNamesCurrentLevelPlusX.Contains(wordName)) {
                wordNamesCurrentLevelPlusX.Add(wordName);
            }
        }

        // A symbol string holds entries separated by '|', and each entry holds fields separated by
        // ','. Only the first field of each entry goes into the grid, so "a,x|b,y" adds a and b.
        foreach(KeyValuePair<string, string> kv in dictSymbolsCurrentLevel) {
            string val = kv.Value;
            string[] _stringSet = val.Split('|');
            for(int i=0; i<_stringSet.Length; i++) {
                allSymbolsCurrentLevel.Add(_stringSet[i].Split(',')[0]);
            }
        }

        List<string> symbols = new List<string>();
        symbols.Clear();
        symbols.AddRange(symbolsLength2);
        symbols.AddRange(vowelsSingle);
        symbols.AddRange(new string[] {"ð", "∫","θ","ʒ", "s", "f"});
        // Fills the rest of the grid with distractors drawn from the two-letter symbols, the
        // single vowels and six extra symbols. A pick is skipped if it, or its paired symbol from
        // GetDictSameSymbols, is already in the list. The loop exits only when the count exactly
        // equals countCol * countRow, so the level's own symbols must not exceed that number.
        while(true) {
            if(allSymbolsCurrentLevel.Count == (countCol * countRow)) {
                break;
            }
            int indexOfSymbols = Random.Range(0, symbols.Count-1);
            string extraSymbol = symbols[indexOfSymbols];
            if(!allSymbolsCurrentLevel.Contains(extraSymbol) && !allSymbolsCurrentLevel.Contains(GetDictSameSymbols()[extraSymbol])) {
                allSymbolsCurrentLevel.Add(extraSymbol);
            }
        }
    }

    /// <summary>
    /// Marks the shared SymbolGame panel as running new words.
    /// </summary>
    protected override void SetNewWordsFlag() {
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().isNewWords = true;
    }

    /// <summary>
    /// currentLevel is set before grouping. RandomGroupNewWords regroups on every call, so entering
    /// again can place words in different levels.
    /// </summary>
    public override void EnterGame(int level) {
        currentLevel = level;
        RandomGroupNewWords();
        PlayPanelInAnimation();
    }

    /// <summary>
    /// Builds the all-levels-complete text from the mode name with its spaces removed.
    /// </summary>
    protected override string GetLevelsCompleteMessage() {
        string _modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
        string _message = string.Format("已完成所有{0}单词生词关卡。", _modeName);
        return _message;
    }

    /// <summary>
    /// Counts the words still flagged true across all levels, not only the current one.
    /// </summary>
    public override int GetRemainCount() {
        int _remainCount = 0;
        foreach (KeyValuePair<string, bool> kv in dictNewWordsRemain)
        {
            if(kv.Value) {
                _remainCount++;
            }
        }
        return _remainCount;
    }

    /// <summary>
    /// Clears the flag only when the correct word belongs to the current level; any other word is
    /// left unchanged.
    /// </summary>
    public override void UpdateDictWordNames() {
        if(dictWordNamesCurrentLevel.ContainsKey(correctSelectedWord)) {
            dictWordNamesCurrentLevel[correctSelectedWord] = false;
            dictNewWordsRemain[correctSelectedWord] = false;
        }
    }

    /// <summary>
    /// Gives the same count as GetRemainCount over dictNewWordsRemain.
    /// </summary>
    private int GetTotalRemainCount() {
        int _remainCount = 0;
        foreach (KeyValuePair<string, bool> kv in dictNewWordsRemain)
        {
            if(kv.Value) {
                _remainCount++;
            }
        }
        return _remainCount;
    }

    protected override void InitWordPassPanel() {
        base.InitWordPassPanel();
    }
    
    /// <summary>
    /// For non-VIP users, from level Common.newWordsLevelLockedFrom onward the next level is
    /// blocked and the register panel opens. The one exception is when countLevel equals
    /// newWordsLevelLockedFrom - 1.
    /// </summary>
    public override void EnterNextLevel() {
        // If vip, don't limit level.
        if(!Common.IsVIP()) {
            if(currentLevel >= Common.newWordsLevelLockedFrom && countLevel != (Common.newWordsLevelLockedFrom-1)) {
                ShowVIPRegister();
                return;
            }
        }
        
        base.EnterNextLevel();
    }

    /// <summary>
    /// from joins display with the degree entry at modeIndex % 100, index 15 for 515. The panel's
    /// gameManager is assigned before its texts are set and its animation starts.
    /// </summary>
    private void ShowVIPRegister() {
        string _userType = PlayerPrefs.GetString("UserType");
        string _userTypeName = Common.GetUserTypeName(_userType);
        string _vipInfo = "当前用户类型为" + _userTypeName + "用户，升级为会员用户可解锁所有生词关卡。";
        VIPTipRegister _vipTipRegister = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        _vipTipRegister.gameManager = gameManager;
        _vipTipRegister.from = this.display + Common.degrees[modeIndex % 100];
        _vipTipRegister.displayFrom = this.display;

        _vipTipRegister.SetTexts(_vipInfo, 0.2f);
        _vipTipRegister.PlayInAnimation();
    }

    /// <summary>
    /// The empty override means no medal animation plays in this mode.
    /// </summary>
    public override void PlayMedalAnimation() {
        // Do nothing!!
    }

    /// <summary>
    /// Re-enables clicks and blanks the SymbolGame word button, phonogram, shaking phonogram and
    /// word texts. It then removes the passed-word buttons and hides the word pass panel.
    /// </summary>
    public override void ClearOnReturn () {
        isButtonClickValid = true;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().wordButton.GetComponentInChildren<Text>().text = string.Empty;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().phonogramText.GetComponent<Text>().text = string.Empty;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().shakePhonogramText.GetComponent<Text>().text = string.Empty;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().wordText.GetComponent<Text>().text = string.Empty;
        gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
    }

    /// <summary>
    /// The new-word dictionaries are static, so clearing them here empties them for every instance.
    /// </summary>
    public override void ClearContainers() {
        base.ClearContainers();
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }
}
