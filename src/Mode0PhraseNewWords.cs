/*
 * Runs a phrase quiz built from the user's saved new words. RandomGroupNewWords shuffles the words
 * into numbered levels of a fixed size, and InitWordContainersCurrentLevel takes one level's words
 * and pads them with random words from the full list to fill the option buttons.
 * UpdateDictWordNames marks a chosen word as done both in the level and in the remaining-words
 * map, and EnterNextLevel stops non-VIP users at a level threshold with a register prompt. The two
 * word maps are static, so every instance shares them until ClearNewWordsContainer or
 * ClearContainers empties them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class Mode0PhraseNewWords : Mode0Phrase {
    /// <summary>
    /// Both maps are static, so every instance of this mode reads and writes the same two
    /// dictionaries, which RandomGroupNewWords refills from newWords.
    /// </summary>
    private static Dictionary<string, int>  m_DictNewWords;//生词和级别的字典，用于生成级别容器
    private static Dictionary<string, bool> m_DictNewWordsRemain;//剩余未选择过生词

    public override int modeIndex
    {
        // 200 % 100 is 0, so ShowVIPRegister builds its from value with the first entry of
        // Common.degrees.
        get { return 200; } 
    }

    public override string display
    {
        get { return "PhraseNewWords"; } 
    }

    public override bool isButtonClickValid { get; set; }

    #region Dictionaries & Lists

    public override Dictionary<string, int> dictNewWords
    {
        get
        {
            // Created on first access, so callers never see null and the same instance is reused
            // afterwards.
            if (m_DictNewWords == null) {
                m_DictNewWords = new Dictionary<string, int>();
            }
            return m_DictNewWords;
        }
    }

    public override Dictionary<string, bool> dictNewWordsRemain
    {
        get
        {
            if (m_DictNewWordsRemain == null) {
                m_DictNewWordsRemain = new Dictionary<string, bool>();
            }
            return m_DictNewWordsRemain;
        }
    }

    public override List<string[]> words
    {
        get { return base.words; } 
    }

    public override List<string> wordNames
    {
        get { return base.wordNames; } 
    }

    public override List<string> wordNamesCurrentLevel
    {
        get { return base.wordNamesCurrentLevel; } 
    }

    public override List<string> allWordNamesCurrentLevel
    {
        get { return base.allWordNamesCurrentLevel; } 
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel
    {
        get { return base.dictWordNamesCurrentLevel; } 
    }

    public override List<Vector2> positionsOptionButton
    {
        get { return base.positionsOptionButton; } 
    }

    public override List<GameObject> optionButtons
    {
        get { return base.optionButtons; } 
    }

    #endregion

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override void InitParams()
    {
        base.InitParams();
    }

    /// <summary>
    /// 清空生词容器
    /// </summary>
    public override void ClearNewWordsContainer()
    {
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }

    /// <summary>
    /// 随机分组生词
    /// </summary>
    public override void RandomGroupNewWords()
    {
        // Both maps are emptied first so words from an earlier grouping do not carry over into the
        // new levels.
        ClearNewWordsContainer();

        for (int i = 0; i < newWords.Count; i++) {
            // Assigning by key lets a word saved more than once appear only once here.
            dictNewWordsRemain[newWords[i]] = true;
        }

        string newWord;
        // Each value in randomSequence is used as an index into newWords, giving the shuffled
        // order in which words are assigned.
        List<int> randomSequence = Common.GenerateRandomSequence(newWords.Count - 1);
        int level = 0;
        for (int i = 0; i < randomSequence.Count; i++) {
            newWord = newWords[randomSequence[i]];
            if (!dictNewWords.ContainsKey(newWord)) {
                // The level comes from the position in the shuffled order, not from the word: with
                // 5 words per level, positions 0-4 give level 1 and position 5 gives level 2. A
                // repeated word is skipped but still uses up its position.
                level = i / Common.countPhraseOptinoNewWordsGame + 1;
                dictNewWords.Add(newWord, level);
            }
        }

        // countLevel ends as the level of the last position that added a word; if nothing was
        // added it stays 0.
        countLevel = level;
    }

    public override void InitWordContainersCurrentLevel()
    {
        // All three current-level containers are cleared before rebuilding, so calling this for
        // another level leaves no old words behind.
        wordNamesCurrentLevel.Clear();
        allWordNamesCurrentLevel.Clear();
        dictWordNamesCurrentLevel.Clear();

        int level;string word;
        foreach (KeyValuePair<string, int> kv in dictNewWords) {
            level = kv.Value;
            word = kv.Key;
            if (level == currentLevel) {
                wordNamesCurrentLevel.Add(word);
                dictWordNamesCurrentLevel.Add(word, true);
            }
        }

        // The list starts with the level's own words, then gets distinct random names from words
        // until it holds Common.countPhraseOptionButton entries; if the level already has that
        // many, none are added. The loop ends only once words supplies enough distinct names.
        allWordNamesCurrentLevel.AddRange(wordNamesCurrentLevel);
        int indexOfWord = Common.indexOfWord;
        while (true) {
            if (allWordNamesCurrentLevel.Count > Common.countPhraseOptionButton - 1) {
                break;
            }
            int randomIndex = Random.Range(0, words.Count);
            string newWord = words[randomIndex][indexOfWord];
            if (!allWordNamesCurrentLevel.Contains(newWord)) {
                allWordNamesCurrentLevel.Add(newWord);
            }
        }
    }

    protected override void SetNewWordsFlag()
    {
        gameManager.phrasePanel.GetComponent<Phrase>().isNewWords = true;
    }

    public override void EnterNextLevel()
    {
        string userType = PlayerPrefs.GetString("UserType");
        // Non-VIP users at or past Common.newWordsLevelLockedFrom get the register prompt instead
        // of the next level, unless countLevel equals newWordsLevelLockedFrom - 1. For example,
        // with the lock at 3, a non-VIP user on level 3 of 5 sees the prompt.
        if (userType != "VIP" && currentLevel >= Common.newWordsLevelLockedFrom && countLevel != Common.newWordsLevelLockedFrom - 1) {
            ShowVIPRegister();
            return;
        }

        base.EnterNextLevel();
    }

    private void ShowVIPRegister()
    {
		string userType = PlayerPrefs.GetString ("UserType");
		string msg = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有生词关卡。";
        
        VIPTipRegister panel = gameManager.vipTipRegisterPanel.GetComponent <VIPTipRegister>();
        panel.gameManager = gameManager;
        panel.from = display + Common.degrees[modeIndex % 100];
		panel.displayFrom = display;
        panel.SetTexts(msg, 0.2f);
        panel.PlayInAnimation();
    }

    /// <summary>
    /// EnterGame方法
    /// </summary>
    /// <param name="level">Level.</param>
    public override void EnterGame(int level)
    {
        currentLevel = level;
        PlayPanelInAnimation();
    }

    protected override void InitWordPassPanel()
    {
        base.InitWordPassPanel();
    }

    /// <summary>
    /// Medal and new-score animations do nothing in this mode.
    /// </summary>
    public override void PlayMedalAnimation() { }
    protected override void PlayNewScoreAnimation(GameObject selectedButton) { }

    protected override void UpdateDictWordNames()
    {
        // Only words of the current level are marked; a padding word picked from the full list has
        // no key here and is ignored. Setting false in dictNewWordsRemain records the word as used
        // across all levels.
        if (dictWordNamesCurrentLevel.ContainsKey(currentWord)) {
            dictWordNamesCurrentLevel[currentWord] = false;
            dictNewWordsRemain[currentWord] = false;
        }
    }

    private int GetTotalRemainCount()
    {
        int count = 0;
        // Counts only entries still true, that is, words not yet marked by UpdateDictWordNames; an
        // empty map gives 0.
        foreach (KeyValuePair<string, bool> kv in dictNewWordsRemain) {
            if (kv.Value) {
                count++;
            }
        }
        return count;
    }

    protected override string GetLevelsCompleteMessage()
    {
        // Spaces are removed from the mode name before it goes into the completion message.
        string modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
        string msg = string.Format("已完成所有{0}短语生词关卡。", modeName);
        return msg;
    }

    public override void ClearOnReturn()
    {
        // Re-enables button clicks and removes both the option buttons and the word pass panel's
        // buttons before hiding that panel.
        isButtonClickValid = true;
        RestoreParams();
        DestroyButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
    }

    public override void ClearContainers()
    {
        base.ClearContainers();
        // Also empties this class's static new-word maps, so no instance keeps words from the old
        // grouping.
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }
}
