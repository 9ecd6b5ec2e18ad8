/*
 * Runs the word-building game over only the new words. RandomGroupNewWords splits newWords by
 * length, shorter than six characters first, and gives each group consecutive levels of
 * countOptinoNewWordsGame words, held in static maps. InitWordContainersCurrentLevel then picks
 * the current level's words, and answered words are counted down in the remain text on the game
 * panel. In the ReadingNewWords and JokeNewWords scenes the word lists come from
 * gameManager.modeReading and are not rebuilt. Non-VIP users are stopped at a locked level, and
 * the last and highest levels are saved under their own PlayerPrefs keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class Mode0NewWords : Mode0 {
    public override int modeIndex {
        get { return 0; }
    }

    public override string display
    {
        get { return "GameNewWords"; }
    }

    // only the new words
    private static Dictionary<string, int> m_DictNewWords;
    /// <summary>
    /// Static map from new word to level, shared by all instances of this class and created on
    /// first access.
    /// </summary>
    public override Dictionary<string, int> dictNewWords {
        get {
            if (m_DictNewWords == null) {
                m_DictNewWords = new Dictionary<string, int>();
            }
            return m_DictNewWords;
        }
    }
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
    /// In ReadingNewWords and JokeNewWords these hand out gameManager.modeReading's lists.
    /// </summary>
    public override List<string[]> words {
        get {
            if (gameManager.scene == "ReadingNewWords" || gameManager.scene == "JokeNewWords") { return gameManager.modeReading.words; }
            return base.words;
        }
    }
    public override List<string> wordNames {
        get {
            if (gameManager.scene == "ReadingNewWords" || gameManager.scene == "JokeNewWords") { return gameManager.modeReading.wordNames; }
            return base.wordNames;
        }
    }
    public override List<string> wordNamesCurrentLevel {
        get { return base.wordNamesCurrentLevel; }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel {
        get { return base.dictWordNamesCurrentLevel; }
    }
    public override List<List<Vector2>> positions
    {
        get { return base.positions; }
    }
    public override List<GameObject> partWordImages {
        get { return base.partWordImages; }
    }
    public override List<GameObject> partWordButtons {
        get { return base.partWordButtons; }
    }
    public override List<string> wordNamesCurrentLevelPlusX {
        get { return base.wordNamesCurrentLevelPlusX; }
    }
    /// <summary>
    /// newWords1 holds the names under six characters and newWords2 the rest; both are refilled on
    /// each RandomGroupNewWords call.
    /// </summary>
    public List<string> newWords1 = new List<string>();
    public List<string> newWords2 = new List<string>();
    public override List<List<string>> splitedRandomWords {
        get { return base.splitedRandomWords; }
        set { base.splitedRandomWords = value; }
    }

    public override void InitWordContainers() {
        // Skips the build in those scenes, so modeReading's lists are not cleared or refilled
        // here.
        if (gameManager.scene == "ReadingNewWords" || gameManager.scene == "JokeNewWords") { return; }
        base.InitWordContainers();
    }

    public override void ClearNewWordsContainer() {
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }

    public override void RandomGroupNewWords() {
        ClearNewWordsContainer();

        // Unlike the listening modes, there is no early return when newWords is empty.
        for (int i = 0; i < newWords.Count; i++) {
            // A word repeated in newWords is stored once.
            dictNewWordsRemain[newWords[i]] = true;
        }

        newWords1.Clear();
        newWords2.Clear();
        string wordName;
        for (int i = 0; i < newWords.Count; i++) {
            wordName = newWords[i];
            // 分拆单词以6个字母为准则
            if (wordName.Length < 6) {
                newWords1.Add(wordName);
            } else {
                newWords2.Add(wordName);
            }
        }

        // Short words get levels from 1 by their shuffled position; if countOptinoNewWordsGame
        // were 4, five short words put four in level 1 and one in level 2.
        List<int> sequence = Common.GenerateRandomSequence(newWords1.Count - 1);
        int level = 0;
        int count = 0;
        for (int i = 0; i < sequence.Count; i++) {
            wordName = newWords1[sequence[i]];
            if (!dictNewWords.ContainsKey(wordName)) {
                level = i / Common.countOptinoNewWordsGame + 1;
                dictNewWords.Add(wordName, level);
            }
        }
        // With no long words, the last short level is the level count.
        if (newWords2.Count == 0) {
            countLevel = level;
            return;
        }

        // Long words start one level past the last short one, so short and long words never share
        // a level; when no short word got a level, level is 0 and long words start at 1.
        // Continuing the example, three long words all get level 3.
        level++;
        sequence = Common.GenerateRandomSequence(newWords2.Count - 1);
        for (int i = 0; i < sequence.Count; i++) {
            wordName = newWords2[sequence[i]];
            if (!dictNewWords.ContainsKey(wordName)) {
                count = level + i / Common.countOptinoNewWordsGame;
                dictNewWords.Add(wordName, count);
            }
        }
        // count holds the level of the last long word added, which is the highest since it grows
        // with i; in the example it is 3.
        countLevel = count;
    }

    public override void InitWordContainersCurrentLevel() {
        wordNamesCurrentLevel.Clear();
        dictWordNamesCurrentLevel.Clear();
        wordNamesCurrentLevelPlusX.Clear();
        // Rebuilds the current-level lists from dictNewWords; unlike the listening modes, no
        // distractors are added.
        splitedRandomWords.Clear();
        string word;
        foreach (KeyValuePair<string, int> de in dictNewWords) {
            int tempLevel = de.Value;
            word = de.Key;

            if (tempLevel == currentLevel) {
                wordNamesCurrentLevel.Add(word);
                dictWordNamesCurrentLevel.Add(word, true);
                // Set when at least one word falls in the current level; it is not cleared here
                // when none do.
                isSplitValid = true;
            }
            if ((tempLevel == currentLevel + Common.downloadAndioLevelCountPlus) && !wordNamesCurrentLevelPlusX.Contains(word)) {
                wordNamesCurrentLevelPlusX.Add(word);
            }
        }
    }

    protected override string GetLevelsCompleteMessage() {
        string modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
        string message = string.Format("已完成所有{0}单词生词关卡。", modeName);
        return message;
    }

    public override void EnterGame(int level) {
        currentLevel = level;
        PlayPanelInAnimation();
    }

    protected override void InitRemainText() {
        Game gamePanelLocal = gameManager.gamePanel.GetComponent<Game>();
        gamePanelLocal.remainText.GetComponent<RestText>().PlayTextAnimation(GetTotalRemainCount());
    }
    
    protected override void SetNewWordsFlag() {
        gameManager.gamePanel.GetComponent<Game>().isNewWords = true;
    }

    protected override void UpdateDictWordNames() {
        // Only a word of the current level changes state, and its remain flag is cleared with it.
        if (dictWordNamesCurrentLevel.ContainsKey(correctSelectedWord)) {
            dictWordNamesCurrentLevel[correctSelectedWord] = false;

            dictNewWordsRemain[correctSelectedWord] = false;
        }
    }

    protected override void UpdateRestText() {
        int count = GetTotalRemainCount();
        if (count < 0) { return; }

        Game gamePanelLocal = gameManager.gamePanel.GetComponent<Game>();
        gamePanelLocal.remainText.GetComponent<RestText>().UpdateText(count);
    }

    private int GetTotalRemainCount() {
        int count = 0;
        foreach (KeyValuePair<string, bool> de in dictNewWordsRemain) {
            if (de.Value) { count++; }
        }
        return count;
    }

    protected override void InitWordPassPanel() {
        base.InitWordPassPanel();
    }

    public override void EnterNextLevel() {
        string userType = PlayerPrefs.GetString("UserType");
        if (userType != "VIP") {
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
        panel.from = display + Common.degrees[modeIndex % 100];
        panel.displayFrom = display;
        panel.SetTexts(text, 0.2f);
        panel.PlayInAnimation();
    }

    public override void PlayMedalAnimation() {
    }

    protected override void PlayNewScoreAnimation(List<GameObject> selectedButtons) { }
    
    public override void ClearOnReturn() {
        isButtonClickValid = true;
        // Clears the word button and shake text before restoring parameters and destroying the
        // part-word buttons and images.
        gameManager.gamePanel.GetComponent<Game>().wordButton.GetComponentInChildren<Text>().text = string.Empty;
        gameManager.gamePanel.GetComponent<Game>().wordShakeText.GetComponent<Text>().text = string.Empty;

        RestoreParams();
        DestroyPartWordButtons();
        DestroyPartWordImages();
        gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
    }

    public override void ClearContainers() {
        base.ClearContainers();
        newWords1.Clear();
        newWords2.Clear();
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }

    public override void SaveLastLevel() {
        // Stored under LastLevelNewWords plus GetKey, so the new-word progress has its own key.
        PlayerPrefs.SetInt("LastLevelNewWords" + GetKey(), currentLevel);
    }

    protected override void SavePassedMaxLevel() {
        int savedPassedMaxLevel = GetSavedPassedMaxLevel();
        // Writes only when currentLevel is at least the stored maximum; with 4 stored, level 3 is
        // skipped and level 5 is saved.
        if (currentLevel < savedPassedMaxLevel) { return; }
        PlayerPrefs.SetInt("MaxLevelNewWords" + GetKey(), currentLevel);
    }

    /// <summary>
    /// Left empty, so passed words are not saved in this mode.
    /// </summary>
    protected override void SavePassedWords() { }

    public override int GetSavedPassedMaxLevel() {
        int maxLevel = PlayerPrefs.GetInt("MaxLevelNewWords" + GetKey());
        // PlayerPrefs.GetInt returns 0 for a missing key, which is read as level 1.
        maxLevel = maxLevel == 0 ? 1 : maxLevel;
        return maxLevel;
    }

    public override int GetSavedLastLevel() {
        int lastLevel = PlayerPrefs.GetInt("LastLevelNewWords" + GetKey());
        // The same default applies: a last level never saved reads as 1.
        lastLevel = lastLevel == 0 ? 1 : lastLevel;
        return lastLevel;
    }
}
