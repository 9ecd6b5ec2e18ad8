/*
 * Runs the symbol game as mode 501 on a term's new words, spread across levels. EnterGame sets the
 * level and calls RandomGroupNewWords, which shuffles the new words into fixed-size level groups
 * in a static word-to-level map and marks each word as remaining. InitWordContainersCurrentLevel
 * then builds that level's word list, per-word symbol strings and a full grid of symbols padded
 * with random fillers. A correct answer clears its word from both the level map and the remaining
 * map, and EnterNextLevel can stop non-VIP users at a locked level. Both static maps outlive any
 * instance until ClearNewWordsContainer or ClearContainers empties them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using System.Text;
using System.Linq;
using Random = UnityEngine.Random;
using DG.Tweening;

public class Mode1SymbolGameGradeNewWords : Mode0SymbolGameGradeNewWords 
{
    public override int modeIndex
    {
        get
        {
            return 501;
        }
    }

    /// <summary>
    /// The map is static, so every instance of this class reads and writes the same one, and the
    /// getter creates it on first use.
    /// </summary>
    private static Dictionary<string, int> m_DictNewWords;
    public override string display
    {
        get
        {
            return "SymbolGameGradeNewWords";
        }
    }
    public override Dictionary<string, int> dictNewWords
    {
        get
        {
            if (m_DictNewWords == null)
                m_DictNewWords = new Dictionary<string, int>();
            return m_DictNewWords;
        }
    }

    private static Dictionary<string, bool> m_DictNewWordsRemain;
    public override Dictionary<string, bool> dictNewWordsRemain
    {
        get
        {
            if (m_DictNewWordsRemain == null)
                m_DictNewWordsRemain = new Dictionary<string, bool>();
            return m_DictNewWordsRemain;
        }
    }

    public override List<string[]> words
    {
        get
        {
            // While gameManager.scene is "ReadingNewWords", word data comes from
            // gameManager.modeReading instead of this mode's own lists, and wordNames follows the
            // same switch so the two stay consistent.
            if (gameManager.scene == "ReadingNewWords")
                return gameManager.modeReading.words;
            else
                return base.words;
        }
    }

    public override List<string> wordNames 
    {
        get
        {
            if (gameManager.scene == "ReadingNewWords")
                return gameManager.modeReading.wordNames;
            else
                return base.wordNames;
        }
    }
    public override List<string> wordNamesCurrentLevel
    {
        get
        {
            return base.wordNamesCurrentLevel;
        }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel
    {
        get
        {
            return base.dictWordNamesCurrentLevel;
        }
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    public override List<List<Vector2>> positions
    {
        get
        {
            return base.positions;
        }
    }

    public override Dictionary<string, string> dictSymbolsCurrentLevel
    {
        get
        {
            return base.dictSymbolsCurrentLevel;
        }
    }

    public override List<string> allSymbolsCurrentLevel
    {
        get
        {
            return base.allSymbolsCurrentLevel;
        }
    }

    public override List<List<GameObject>> buttons
    {
        get
        {
            return base.buttons;
        }
    }

    /// <summary>
    /// Uses the same source as Mode1SymbolGameGrade: the new words for the high textbook index and
    /// term.
    /// </summary>
    public override void SetNewWords()
    {
        newWords = gameManager.highGradeNewWords[Common.GetHighTextbookIndex(textbook)][term];
    }

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override void ClearNewWordsContainer()
    {
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }

    /// <summary>
    /// Rebuilds the level grouping from newWords on every call, so levels can differ between
    /// entries into the game.
    /// </summary>
    public override void RandomGroupNewWords()
    {
        ClearNewWordsContainer();
        // With no new words both maps stay empty and the countLevel field keeps its previous
        // value.
        if (newWords.Count == 0) return;
        for (int i = 0; i < newWords.Count; i++)
            dictNewWordsRemain[newWords[i]] = true;
        string myWord;

        // Random sequence for 0-(newWords.Count - 1)
        List<int> sequence = Common.GenerateRandomSequence(newWords.Count - 1);
        int countLevel = 0;
        for (int i = 0; i < sequence.Count; i++)
        {
            myWord = newWords[sequence[i]];
            // A word listed twice keeps its first level.
            if (!dictNewWords.ContainsKey(myWord))
            {
                // Consecutive positions in the shuffled order share a level: with a group size of
                // 4, positions 0-3 get level 1 and position 5 gets 5 / 4 + 1 = 2. A skipped
                // duplicate still uses up a position, so a group can hold fewer words.
                countLevel = i / Common.countSymbolOptinoNewWordsGame + 1;
                dictNewWords.Add(myWord, countLevel);
            }
        }
        // Positions only increase, so this is the highest level assigned, and EnterNextLevel
        // compares against it.
        this.countLevel = countLevel;
    }

    public override void InitWordContainersCurrentLevel()
    {
        // All current-level containers are cleared before refilling, so RandomGroupNewWords must
        // already have filled dictNewWords.
        wordNamesCurrentLevel.Clear();
        dictWordNamesCurrentLevel.Clear();

        wordNamesCurrentLevelPlusX.Clear();

        dictSymbolsCurrentLevel.Clear();
        allSymbolsCurrentLevel.Clear();

        // The stored "EN" preference, 0 if never set, is passed to GetPhonogram when choosing each
        // word's phonogram.
        int EN = PlayerPrefs.GetInt("EN");

        List<string> vowels = Common.GetSymbolsLength2();
        List<string> consonants = Common.GetSingleVowels();

        foreach (var pair in dictNewWords)
        {
            int level = pair.Value;
            string myWord = pair.Key;
            // Words at currentLevel become this level's targets, each flagged true until answered
            // and given a symbol string. Keys in dictNewWords are unique, so these Adds cannot
            // collide.
            if (level == currentLevel)
            {
                wordNamesCurrentLevel.Add(myWord);
                dictWordNamesCurrentLevel.Add(myWord, true);

                // Get symbols for game buttons.
                string phonogram = GetPhonogram(myWord, EN);
                string symbols = GetRandomSymbolsString(phonogram, vowels, consonants);
                dictSymbolsCurrentLevel.Add(myWord, symbols);
            }

            // Words a fixed number of levels ahead (Common.downloadAndioLevelCountPlus) go to the
            // plus-X list; for example, a word at level 3 is added when currentLevel is 1 and that
            // offset is 2.
            if (level == currentLevel + Common.downloadAndioLevelCountPlus && !wordNamesCurrentLevelPlusX.Contains(myWord))
                wordNamesCurrentLevelPlusX.Add(myWord);
        }

        // Each symbol string is a '|'-separated list whose items carry the symbol before a ','.
        // Only that leading part goes on the board, so "a,x|b,y" adds a and b.
        foreach (var pair in dictSymbolsCurrentLevel)
        {
            string symbols = pair.Value;
            string[] items = symbols.Split('|');
            for (int i = 0; i < items.Length; i++)
            {
                allSymbolsCurrentLevel.Add(items[i].Split(',')[0]);
            }
        }
        List<string> extendSymbols = new List<string>();
        extendSymbols.Clear();
        extendSymbols.AddRange(vowels);
        extendSymbols.AddRange(consonants);
        extendSymbols.AddRange(new string[] { "ð", "∫", "θ", "ʒ", "s", "f" });
        // Pads the board with random fillers from the combined lists plus six extra symbols until
        // it holds exactly countCol * countRow entries. A candidate is skipped when it or its
        // GetDictSameSymbols counterpart is already present, so no filler repeats a symbol or sits
        // beside an equivalent one.
        while (true)
        {
            if (allSymbolsCurrentLevel.Count == countCol * countRow)
                break;
            int index = Random.Range(0, extendSymbols.Count - 1);
            string symbol = extendSymbols[index];
            if (allSymbolsCurrentLevel.Contains(symbol) || allSymbolsCurrentLevel.Contains(GetDictSameSymbols()[symbol]))
                continue;
            allSymbolsCurrentLevel.Add(symbol);
        }
    }

    protected override void SetNewWordsFlag()
    {
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().isNewWords = true;
    }

    /// <summary>
    /// Sets the level and regroups the words before the panel animation starts.
    /// </summary>
    public override void EnterGame(int level)
    {
        currentLevel = level;

        RandomGroupNewWords();
        PlayPanelInAnimation();
    }

    /// <summary>
    /// Builds the completion notice from the mode name with its spaces removed.
    /// </summary>
    protected override string GetLevelsCompleteMessage()
    {
        string modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
        string message = string.Format("已完成所有{0}单词生词关卡。", modeName);
        return message;
    }

    /// <summary>
    /// Counts words still flagged true across all levels, not just the current one.
    /// </summary>
    public override int GetRemainCount()
    {
        int remainCount = 0;
        foreach (var pair in dictNewWordsRemain)
        {
            if (pair.Value)
                remainCount++;
        }
        return remainCount;
    }

    /// <summary>
    /// Only a word that belongs to the current level is marked done, in both the level map and the
    /// shared remaining map; other words are ignored.
    /// </summary>
    public override void UpdateDictWordNames()
    {
        if (dictWordNamesCurrentLevel.ContainsKey(correctSelectedWord))
        {
            dictWordNamesCurrentLevel[correctSelectedWord] = false;
            dictNewWordsRemain[correctSelectedWord] = false;
        }
    }

    private int GetTotalRemainCount()
    {
        int totalRemainCount = 0;
        foreach (var pair in dictNewWordsRemain)
        {
            if (pair.Value)
                totalRemainCount++;
        }
        return totalRemainCount;
    }

    protected override void InitWordPassPanel()
    {
        base.InitWordPassPanel();
    }

    /// <summary>
    /// Non-VIP users at or past Common.newWordsLevelLockedFrom get the VIP prompt instead of the
    /// next level, unless countLevel equals that level minus one. For example, with the lock at 3,
    /// a player on level 3 of a 5-level grouping is stopped.
    /// </summary>
    public override void EnterNextLevel()
    {
        if (!Common.IsVIP() && currentLevel >= Common.newWordsLevelLockedFrom && countLevel != (Common.newWordsLevelLockedFrom - 1))
        {
            ShowVIPRegister();
            return;
        }
        base.EnterNextLevel();
    }

    private void ShowVIPRegister()
    {
        string userType = PlayerPrefs.GetString("UserType");
        string notice = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁生词所有关卡。";
        VIPTipRegister vipTipRegister = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        vipTipRegister.gameManager = gameManager;
        // Combines display with Common.degrees indexed by the last two digits of modeIndex: 501 %
        // 100 = 1, so degrees[1] is used.
        vipTipRegister.from = display + Common.degrees[modeIndex % 100];
        vipTipRegister.displayFrom = display;
        vipTipRegister.SetTexts(notice, 0.2f);
        vipTipRegister.PlayInAnimation();
    }

    /// <summary>
    /// Empty override, so this mode plays no medal animation.
    /// </summary>
    public override void PlayMedalAnimation()
    {

    }

    /// <summary>
    /// Re-enables button clicks, blanks the four SymbolGame texts and removes the passed-word
    /// buttons, then hides the pass panel.
    /// </summary>
    public override void ClearOnReturn()
    {
        isButtonClickValid = true;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().wordButton.GetComponentInChildren<Text>().text = string.Empty;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().phonogramText.GetComponent<Text>().text = string.Empty;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().shakePhonogramText.GetComponent<Text>().text = string.Empty;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().wordText.GetComponent<Text>().text = string.Empty;
        gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
    }

    /// <summary>
    /// Also empties the static maps, which would otherwise carry over to the next instance.
    /// </summary>
    public override void ClearContainers()
    {
        base.ClearContainers();
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }
}
