/*
 * Runs the listening game over only the new words, grouped into fixed-size levels. The new-word
 * maps are static, so all instances share them. RandomGroupNewWords fills them from newWords,
 * InitWordContainersCurrentLevel picks each level's targets and pads the options with random names
 * from words, and UpdateDictWordNames feeds the remain count of words left. In the ReadingNewWords
 * and JokeNewWords scenes the word lists come from gameManager.modeReading and are not rebuilt.
 * Non-VIP users are stopped at a locked level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Linq;
using DG.Tweening;

public class Mode0ListeningNewWords : Mode0Listening {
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
    /// Static backing field: one word-to-level map shared by every instance of this class, created
    /// on first access.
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
    /// In the ReadingNewWords and JokeNewWords scenes, words and wordNames are
    /// gameManager.modeReading's lists.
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

    public override void InitWordContainers() {
        // Skips the build in those scenes, so modeReading's lists are read here but never cleared
        // or refilled.
        if (gameManager.scene == "ReadingNewWords" || gameManager.scene == "JokeNewWords") { return; }
        base.InitWordContainers();
    }

    public override void InitParams() {
        base.InitParams();
    }

    public override void ClearNewWordsContainer() {
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }

    public override void RandomGroupNewWords() {
        ClearNewWordsContainer();
        // With no new words both maps stay empty and countLevel keeps its old value.
        if (newWords.Count == 0) { return; }
        for (int i = 0; i < newWords.Count; i++) {
            // A word that appears twice in newWords is counted once.
            dictNewWordsRemain[newWords[i]] = true;
        }

        string word;
        // Each shuffled index picks a word, and its position i sets the level: if
        // countListeningOptinoNewWordsGame were 4, positions 0–3 are level 1 and 4–7 level 2. A
        // repeat is skipped yet still takes its position.
        List<int> sequence = Common.GenerateRandomSequence(newWords.Count - 1);
        int level = 0;
        for (int i = 0; i < sequence.Count; i++) {
            word = newWords[sequence[i]];
            if (!dictNewWords.ContainsKey(word)) {
                level = i / Common.countListeningOptinoNewWordsGame + 1;
                dictNewWords.Add(word, level);
            }
        }
        // level never falls as i grows, so countLevel is the highest level given.
        countLevel = level;
    }

    public override void InitWordContainersCurrentLevel() {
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
            if ((tempLevel == currentLevel + Common.downloadAndioLevelCountPlus) && !wordNamesCurrentLevelPlusX.Contains(word)) {
                wordNamesCurrentLevelPlusX.Add(word);
            }
        }

        // Padding draws random distinct names from words, which need not be new words, until
        // countListeningOptionButton names are held; a level that already has that many targets
        // gets none.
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
            // Any user type but VIP, an unset key included, is stopped once currentLevel reaches
            // newWordsLevelLockedFrom unless countLevel equals newWordsLevelLockedFrom - 1; with a
            // limit of 3, currentLevel 3 and countLevel 6 open the register panel.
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

    public override void EnterGame(int level) {
        // Unlike the grade variant, the levels are not reshuffled here, so the grouping from the
        // last RandomGroupNewWords call is reused.
        currentLevel = level;
        PlayPanelInAnimation();
    }

    public override void OnPlayAudioClick() {
        // Option clicks stay off until OnDiskRotationCompete turns them back on.
        isButtonClickValid = false;
    }

    public override void OnDiskRotationCompete() {
        isButtonClickValid = true;
    }

    protected override void InitWordPassPanel() {
        base.InitWordPassPanel();
    }

    public override void PlayMedalAnimation() {
    }

    protected override void PlayNewScoreAnimation(GameObject selectedButton) { }

    protected override void InitRemainText() {
        Listening listeningPanelLocal = gameManager.listeningPanel.GetComponent<Listening>();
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
        // Counts the words still flagged true over the whole set, so the remain text reaches zero
        // only when the words of every level are answered.
        foreach (KeyValuePair<string, bool> de in dictNewWordsRemain) {
            if (de.Value) { count++; }
        }
        return count;
    }

    protected override string GetLevelsCompleteMessage() {
        string modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
        string message = string.Format("已完成所有{0}听力生词关卡。", modeName);
        return message;
    }

    public override void ClearOnReturn() {
        isButtonClickValid = true;
        gameManager.listeningPanel.GetComponent<Listening>().playAudioButton.SetActive(false);

        RestoreParams();
        DestroyButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
    }

    public override void ClearContainers() {
        base.ClearContainers();
        // Clearing the static maps here empties them for every instance of this class.
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }
}
