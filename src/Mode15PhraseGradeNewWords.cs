/*
 * Runs the new-phrases game for mode 15's graded phrase mode. EnterGame sets the level, then
 * RandomGroupNewWords shuffles newWords into levels and stores the highest level in countLevel.
 * InitWordContainersCurrentLevel picks the current level's phrases and pads them with random
 * phrases from words to fill the option buttons. Answered phrases are flagged false in
 * dictWordNamesCurrentLevel and dictNewWordsRemain. For non-"VIP" users, EnterNextLevel shows a
 * membership prompt instead of advancing once a set level is reached.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Mode15PhraseGradeNewWords : Mode15PhraseGrade {
  /// <summary>
  /// Both dictionaries are static, so every instance shares them. The first maps a phrase to its
  /// level; the second maps a phrase to whether it is still unanswered.
  /// </summary>
  private static Dictionary<string, int> m_DictNewWords;
  private static Dictionary<string, bool> m_DictNewWordsRemain;
  public Mode15PhraseGradeNewWords() {
  }
  public override int modeIndex {
    get {
      return 215;
    }
  }
  public override string display {
    get {
      return "PhraseNewWords";
    }
  }
  public override bool isButtonClickValid {
    get;
    set;
  }
  public virtual Dictionary<string, int> dictNewWords {
    get {
      if (m_DictNewWords == null) {
        m_DictNewWords = new Dictionary<string, int>();
      }
      return m_DictNewWords;
    }
  }
  public virtual Dictionary<string, bool> dictNewWordsRemain {
    get {
      if (m_DictNewWordsRemain == null) {
        m_DictNewWordsRemain = new Dictionary<string, bool>();
      }
      return m_DictNewWordsRemain;
    }
  }
  public override List<string[]> words {
    get {
      return base.words;
    }
  }
  public override List<string> wordNames {
    get {
      return base.wordNames;
    }
  }
  public override List<string> wordNamesCurrentLevel {
    get {
      return base.wordNamesCurrentLevel;
    }
  }
  public override List<string> allWordNamesCurrentLevel {
    get {
      return base.allWordNamesCurrentLevel;
    }
  }
  public override Dictionary<string, bool> dictWordNamesCurrentLevel {
    get {
      return base.dictWordNamesCurrentLevel;
    }
  }
  public override List<Vector2> positionsOptionButton {
    get {
      return base.positionsOptionButton;
    }
  }
  public override List<GameObject> optionButtons {
    get {
      return base.optionButtons;
    }
  }
  public override void InitWordContainers() {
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
    for (int i = 0; i < newWords.Count; i++) {
      // A phrase repeated in newWords is counted once.
      dictNewWordsRemain[newWords[i]] = true;
    }
    string word;
    // Each value in randomSequence is used as an index into newWords.
    List<int> randomSequence = Common.GenerateRandomSequence(newWords.Count - 1);
    int level = 0;
    for (int i = 0; i < randomSequence.Count; i++) {
      word = newWords[randomSequence[i]];
      if (!dictNewWords.ContainsKey(word)) {
        // Integer division groups the shuffled positions. With 5 per level, positions 0–4 get
        // level 1 and positions 5–9 get level 2. Duplicates that are skipped still use up a
        // position.
        level = i / Common.countPhraseOptinoNewWordsGame + 1;
        dictNewWords.Add(word, level);
      }
    }
    // level ends as the highest level assigned. If no phrase is grouped, countLevel becomes 0.
    countLevel = level;
  }
  public override void InitWordContainersCurrentLevel() {
    wordNamesCurrentLevel.Clear();
    allWordNamesCurrentLevel.Clear();
    dictWordNamesCurrentLevel.Clear();
    foreach (KeyValuePair<string, int> keyValuePair in dictNewWords) {
      int level = keyValuePair.Value;
      string wordName = keyValuePair.Key;
      // Only phrases grouped into currentLevel are kept, and each is flagged true to mean not yet
      // answered.
      if (level == currentLevel) {
        wordNamesCurrentLevel.Add(wordName);
        dictWordNamesCurrentLevel.Add(wordName, true);
      }
    }

    allWordNamesCurrentLevel.AddRange(wordNamesCurrentLevel);
    int indexOfWord = Common.indexOfWord;
    // Random distinct phrases from words are added until the list holds at least
    // Common.countPhraseOptionButton entries. The loop ends only if words contains that many
    // distinct phrases. If the current level already fills the list, nothing is added.
    while (true) {
      if (allWordNamesCurrentLevel.Count > Common.countPhraseOptionButton - 1) {
        break;
      }
      int index = Random.Range(0, words.Count);
      string word = words[index][indexOfWord];
      if (!allWordNamesCurrentLevel.Contains(word)) {
        allWordNamesCurrentLevel.Add(word);
      }
    }
  }
  protected override void SetNewWordsFlag() {
    gameManager.phrasePanel.GetComponent<Phrase>().isNewWords = true;
  }
  public override void EnterNextLevel() {
    string userType = PlayerPrefs.GetString("UserType");
    // A non-"VIP" user is stopped once currentLevel reaches Common.newWordsLevelLockedFrom, except
    // when countLevel equals newWordsLevelLockedFrom - 1.
    if (userType != "VIP" && currentLevel >= Common.newWordsLevelLockedFrom &&
          countLevel != Common.newWordsLevelLockedFrom - 1) {
      ShowVIPRegister();
      return;
    }
    base.EnterNextLevel();
  }
  private void ShowVIPRegister() {
    string userType = PlayerPrefs.GetString("UserType");
    string originalText = "当前用户类型为" + Common.GetUserTypeName(userType) +
                        "用户，升级为会员用户可解锁所有生词关卡。";
    VIPTipRegister tipComponent = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
    tipComponent.gameManager = gameManager;
    // With modeIndex 215, 215 % 100 gives 15, so from becomes display followed by
    // Common.degrees[15].
    tipComponent.from = display + Common.degrees[modeIndex % 100];
    tipComponent.displayFrom = display;
    tipComponent.SetTexts(originalText, 0.2f);
    tipComponent.PlayInAnimation();
  }
  public override void EnterGame(int level) {
    currentLevel = level;
    RandomGroupNewWords();
    PlayPanelInAnimation();
  }
  protected override void InitWordPassPanel() {
    base.InitWordPassPanel();
  }
  public override void PlayMedalAnimation() { // 不采用默认金牌动画
  }
  /// <summary>
  /// The body is empty, so no new-score animation plays after a selection.
  /// </summary>
  protected override void PlayNewScoreAnimation(GameObject selectedButton) {
  }
  protected override void UpdateDictWordNames() {
    // Only phrases of the current level are flagged. Setting the remain flag to false is what
    // GetTotalRemainCount counts against.
    if (dictWordNamesCurrentLevel.ContainsKey(currentWord)) {
      dictWordNamesCurrentLevel[currentWord] = false;
      dictNewWordsRemain[currentWord] = false;
    }
  }
  private int GetTotalRemainCount() {
    // Counts the phrases across all levels that are still flagged true, meaning not yet answered.
    int total = 0;
    foreach (KeyValuePair<string, bool> keyValuePair in dictNewWordsRemain) {
      if (keyValuePair.Value) {
        total++;
      }
    }
    return total;
  }
  protected override string GetLevelsCompleteMessage() {
    string displayModeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
    string originalText = string.Format("已完成所有{0}短语生词关卡。", displayModeName);
    return originalText;
  }
  public override void ClearOnReturn() {
    // Turns button clicks back on, restores the parameters, destroys the option buttons, then
    // clears and hides the pass panel.
    isButtonClickValid = true;
    RestoreParams();
    DestroyButtons();
    gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
    gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
  }
  public override void ClearContainers() {
    // The dictionaries are static, so clearing them here empties them for every instance.
    base.ClearContainers();
    dictNewWords.Clear();
    dictNewWordsRemain.Clear();
  }
}
