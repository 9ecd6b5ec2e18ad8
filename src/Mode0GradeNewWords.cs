/*
 * Runs the new-words variant of the grade mode: the term's new words are split into short and long
 * groups, shuffled and numbered into levels, and then played level by level with a running count
 * of words not yet mastered. RandomGroupNewWords fills the static dictNewWords (word to level) and
 * dictNewWordsRemain (word to still-unlearned flag), so it has to run before
 * InitWordContainersCurrentLevel, which reads dictNewWords for currentLevel. Correct answers clear
 * flags through UpdateDictWordNames, which drives the remaining-count text. Because both
 * dictionaries are static, every instance of this class shares and clears the same data, and
 * progress is saved under keys built from GetKey.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class Mode0GradeNewWords : Mode0Grade
{
    /// <summary>
    /// Created lazily by dictNewWords; being static, the grouping outlives any one instance until
    /// ClearNewWordsContainer or ClearContainers empties it.
    /// </summary>
    private static Dictionary<string, int> m_DictNewWords;     // dict<word, level>
    private static Dictionary<string, bool> m_DictNewWordsRemain;  // dict<word, 是否没掌握>

    /// <summary>
    /// Short words (under 6 letters) and long words, filled by RandomGroupNewWords; the short words
    /// are given the lower levels.
    /// </summary>
    public List<string> newWords1 = new List<string>();
    public List<string> newWords2 = new List<string>();

    public override int modeIndex
    {
        get
        {
            return 0;
        }
    }

    public override string display
    {
        get
        {
            return "GameNewWords";
        }
    }

    public override Dictionary<string, int> dictNewWords
    {
        get
        {
            if (m_DictNewWords == null)
                m_DictNewWords = new Dictionary<string, int>(); ;
            return Mode0GradeNewWords.m_DictNewWords;
        }
    }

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
            // In the reading new-words scene this mode reuses the reading mode's lists, so
            // InitWordContainers then clears and refills those instead of its own.
            if (this.gameManager.scene == "ReadingNewWords")
                return this.gameManager.modeReading.words;
            return base.words;
        }
    }

    public override List<string> wordNames
    {
        get
        {
            if (this.gameManager.scene == "ReadingNewWords")
                return this.gameManager.modeReading.wordNames;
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

    public override List<List<Vector2>> positions
    {
        get
        {
            return base.positions;
        }
    }

    public override List<GameObject> partWordImages
    {
        get
        {
            return base.partWordImages;
        }
    }

    public override List<GameObject> partWordButtons
    {
        get
        {
            return base.partWordButtons;
        }
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    public override List<List<string>> splitedRandomWords
    {
        get
        {
            return base.splitedRandomWords;
        }
        set
        {
            base.splitedRandomWords = value;
        }
    }
       

    public override void SetNewWords()
    {
        this.newWords = this.gameManager.juniorGradeNewWords[Common.GetJuniorTextbookIndex(this.textbook)][this.grade * 2 + this.term];
    }

    /// <summary>
    /// Uses the same loading as the base grade mode, but it does not call SetNewWords at the end,
    /// so newWords is left as it was.
    /// </summary>
    public override void InitWordContainers()
    {
        // 获取当前年级内容
        string prodWordsName = "ProdWord" + Common.GetDegreeName(this.gameManager.modeIndex) + this.textbook + this.grade + this.term;
        string text = (Resources.Load("GradeWords/" + prodWordsName) as TextAsset).text;
        Dictionary<string, string> dictWordsInGrade = new Dictionary<string, string>();
        string[] lines = text.Trim().Split('#');
        string[] tokens;
        for (int i = 0; i < lines.Length; ++i)
        {
            tokens = lines[i].Split('$');
            dictWordsInGrade.Add(tokens[0], tokens[1]);
        }

        int indexOfWord = Common.indexOfWord;   // 单词的下标
        int indexOfLevel = Common.indexOfLevel; // 单词年级标签的下标
        words.Clear();
        string wordName;
        int levelOfWord;
        // 所有小学级别词汇
        text = (Resources.Load("ProdWordJunior") as TextAsset).text;
        lines = text.Trim().Split('#');
        for (int i = 0; i < lines.Length; ++i)
        {
            tokens = lines[i].Split('$');
            wordName = tokens[indexOfWord];
            if (dictWordsInGrade.ContainsKey(wordName))
            {
                tokens[indexOfLevel] = dictWordsInGrade[wordName];
                if (!Common.IsWordInWords(wordName, words))
                    words.Add(tokens);
            }
            
        }
        // 所有高中级别的词汇,由于有少于5个字母的初中词汇，所以高词词汇库仍需读入检索
        text = (Resources.Load("ProdWordHigh") as TextAsset).text;
        lines = text.Trim().Split('#');
        for (int i = 0; i < lines.Length; ++i)
        {
            tokens = lines[i].Split('$');
            wordName = tokens[indexOfWord];
            if (dictWordsInGrade.ContainsKey(wordName))
            {
                tokens[indexOfLevel] = dictWordsInGrade[wordName];
                if (!Common.IsWordInWords(wordName, words))
                    words.Add(tokens);
            }
        }

        wordNames.Clear();
        for (int i = 0; i < this.words.Count; ++i)
        {
            wordName = words[i][indexOfWord];
            levelOfWord = int.Parse(words[i][indexOfLevel]);
            if (levelOfWord <= 0) continue;
            wordNames.Add(wordName);
        }
        
    }

    public override void ClearNewWordsContainer()
    {
        this.dictNewWords.Clear();
        this.dictNewWordsRemain.Clear();
    }

    // 把当前的生词set分成两部分，两部分的结果都保存在dictNewWords里，
    // 1) 短于 6 个字母的单词，放到生词列表 newWords1 里，随机生成随机序列，按照countOptinoNewWordsGame为单元加到dictNewWords里，level保持1开始并每次加 1
    // 2) 长度大于等于 6 个的单词，放到生词列表 newWords2 里，随机生成随机序列，level跟newWords1里的最后一个单词所在的level接着继续，按照countOptinoNewWordsGame为单元加到dictNewWords里
    // 处理完成后，dictNewWords里存储的就是单词分组，每组进入游戏一次的关系了
    public override void RandomGroupNewWords()
    {
        // Both static dictionaries are emptied first so words from a previous term do not keep an
        // old level.
        this.ClearNewWordsContainer();

        // 生词完成的标志存储的容器
        for (int i = 0; i < this.newWords.Count; ++i)
            this.dictNewWordsRemain[this.newWords[i]] = true;

        // 获取两种长度词汇的容器
        this.newWords1.Clear();
        this.newWords2.Clear();
        string word;
        for (int i = 0; i < this.newWords.Count; ++i)
        {
            word = this.newWords[i];
            if (word.Length < 6)
            {
                this.newWords1.Add(word);
            }
            else
            {
                this.newWords2.Add(word);
            }
        }

        // 获取随机的n个整数構成的list
        List<int> list = Common.GenerateRandomSequence(newWords1.Count - 1);
        int level = 0;      // 组的标记
        int indexOfLevel = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            word = newWords1[list[i]];
            // A repeated word is skipped but i still advances, so its slot still counts toward the
            // group size.
            if (!dictNewWords.ContainsKey(word))
            {
                level = i / Common.countOptinoNewWordsGame + 1;
                dictNewWords.Add(word, level);
            }
            
        }
        // 如果没有长单词，直接进入，不处理长单词了
        if (this.newWords2.Count == 0)
        {
            this.countLevel = level;
            return;

        }

        // Long words start on a fresh level even if the last short group is not full: continuing
        // the example, two long words both get level 3.
        level++;        // 第2部分词汇的开始一组数完之后 + 1
        // 获取随机的n个整数構成的list
        list = Common.GenerateRandomSequence(newWords2.Count - 1);
        for (int i = 0; i < list.Count; ++i)
        {
            word = newWords2[list[i]];
            if (!dictNewWords.ContainsKey(word))
            {
                indexOfLevel = level + i / Common.countOptinoNewWordsGame;
                dictNewWords.Add(word, indexOfLevel);
            }
            
        }
        

        // countLevel becomes the level of the last long word added, which is 3 in the example.
        this.countLevel = indexOfLevel;
    }

    // 处理当前要游戏的level的生词set
    public override void InitWordContainersCurrentLevel()
    {
        this.wordNamesCurrentLevel.Clear();
        this.dictWordNamesCurrentLevel.Clear();
        this.wordNamesCurrentLevelPlusX.Clear();
        this.splitedRandomWords.Clear();

        string word;
        foreach (KeyValuePair<string, int> entry in this.dictNewWords)
        {
            int level = entry.Value;
            word = entry.Key;
            // isSplitValid is raised only when at least one word belongs to currentLevel.
            if (level == this.currentLevel)
            {
                this.wordNamesCurrentLevel.Add(word);
                this.dictWordNamesCurrentLevel.Add(word, true);
                this.isSplitValid = true;
            }

            // Words from the level downloadAndioLevelCountPlus ahead are gathered separately, and
            // the Contains check keeps that list free of repeats.
            if (level == this.currentLevel + Common.downloadAndioLevelCountPlus && !wordNamesCurrentLevelPlusX.Contains(word))
            {
                // plus后来下载的
                this.wordNamesCurrentLevelPlusX.Add(word);
            }

        }
       
    }
        
    protected override string GetLevelsCompleteMessage()
    {
        string modeName = Common.GetModeName(this.modeIndex).Replace(" ", string.Empty); // 去掉空格
        string message = string.Format("已完成所有{0}单词生词关卡。", modeName);
        return message;
    }

    public override void EnterGame(int level)
    {
        // Records the chosen level before starting the panel animation; no word containers are
        // rebuilt here.
        this.currentLevel = level;
        this.PlayPanelInAnimation();
    }

    // 游戏panel出现的部分操作
    protected override void InitRemainText()
    {
        Game script = this.gameManager.gamePanel.GetComponent<Game>();
        // The count shown covers the whole term's new words, not just this level.
        script.remainText.GetComponent<RestText>().PlayTextAnimation(GetTotalRemainCount());
    }

    protected override void SetNewWordsFlag()
    {
        this.gameManager.gamePanel.GetComponent<Game>().isNewWords = true;
    }

    protected override void UpdateDictWordNames()
    {
        // Only a word of the current level is marked, and its flag is cleared in both the level
        // map and the term-wide map, so GetTotalRemainCount drops by one the first time each word
        // is answered correctly.
        if (this.dictWordNamesCurrentLevel.ContainsKey(correctSelectedWord))
        {
            this.dictWordNamesCurrentLevel[correctSelectedWord] = false;
            this.dictNewWordsRemain[correctSelectedWord] = false;
        }
    }
    protected override void UpdateRestText()
    {
        int count = GetTotalRemainCount();
        if (count < 0)
            return;
        this.gameManager.gamePanel.GetComponent<Game>().remainText.GetComponent<RestText>().UpdateText(count);
    }

    private int GetTotalRemainCount()
    {
        // Counts the entries still true; for example, 10 new words with 4 answered correctly gives
        // 6.
        int remainCount = 0;
        foreach (KeyValuePair<string, bool> item in this.dictNewWordsRemain)
        {
            if (item.Value == true)
                remainCount++;
        }
        return remainCount;
    }

    protected override void InitWordPassPanel()
    {
        base.InitWordPassPanel();
    }

    public override void EnterNextLevel()
    {
        if (!Common.IsVIP())
        {
            // For non-VIP users, moving on from a level at or past newWordsLevelLockedFrom shows
            // the upgrade prompt instead, except when countLevel equals newWordsLevelLockedFrom -
            // 1.
            if (this.currentLevel >= Common.newWordsLevelLockedFrom && this.countLevel != Common.newWordsLevelLockedFrom - 1)
            {
                ShowVIPRegister();
                return;
            }
        }
        base.EnterNextLevel();
    }

    private void ShowVIPRegister()
    {
        string currentType = PlayerPrefs.GetString("UserType");
        string strContent = "当前用户类型为" + Common.GetUserTypeName(currentType) + "用户，升级为会员用户可解锁所有生词关卡。";
        VIPTipRegister script = this.gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        script.gameManager = this.gameManager;
        // The source tag joins display with the degree name at modeIndex % 100, here index 0,
        // giving "GameNewWords" followed by that name.
        script.from = this.display + Common.degrees[this.modeIndex % 100];
        script.displayFrom = this.display;
        script.SetTexts(strContent, 0.2f);
        script.PlayInAnimation();
    }

    public override void PlayMedalAnimation()
    {
        // 生词没有奖章
    }
    protected override void PlayNewScoreAnimation(List<GameObject> selectedButtons)
    {
        // 生词没有评分动效
    }

    public override void ClearOnReturn()
    {
        // Re-enables buttons, blanks the word and shake texts, restores parameters and removes the
        // generated part-word objects and passed-word buttons before hiding the pass panel.
        this.isButtonClickValid = true;
        this.gameManager.gamePanel.GetComponent<Game>().wordButton.GetComponentInChildren<Text>().text = string.Empty;
        this.gameManager.gamePanel.GetComponent<Game>().wordShakeText.GetComponent<Text>().text = string.Empty;
        this.RestoreParams();
        this.DestroyPartWordButtons();
        this.DestroyPartWordImages();
        this.gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
        this.gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
    }

    public override void ClearContainers()
    {
        // Since the dictionaries are static, clearing them here also empties them for every other
        // instance.
        base.ClearContainers();
        this.newWords1.Clear();
        this.newWords2.Clear();
        this.dictNewWords.Clear();
        this.dictNewWordsRemain.Clear();
    }

    public override void SaveLastLevel()
    {
        // The "LastLevelNewWords" prefix keeps new-words progress apart from other keys built with
        // the same GetKey.
        PlayerPrefs.SetInt("LastLevelNewWords" + this.GetKey(), this.currentLevel);
    }
    protected override void SavePassedMaxLevel()
    {
        int maxLevel = this.GetSavedPassedMaxLevel();
        // The stored maximum only grows: replaying an earlier level leaves it unchanged, and
        // replaying the same level rewrites the same value.
        if (this.currentLevel < maxLevel)
            return;
        PlayerPrefs.SetInt("MaxLevelNewWords" + this.GetKey(), this.currentLevel);
    }

    protected override void SavePassedWords()
    {
        
    }
    public override int GetSavedPassedMaxLevel()
    {
        int maxLevel = PlayerPrefs.GetInt("MaxLevelNewWords" + this.GetKey());
        // PlayerPrefs returns 0 for a missing key, which is mapped to level 1, so a fresh term
        // starts at 1.
        maxLevel = maxLevel == 0 ? 1 : maxLevel;
        return maxLevel;
    }

    public override int GetSavedLastLevel()
    {
        // Uses the same default as the maximum, so a last level that was never saved reads as 1.
        int lastLevel = PlayerPrefs.GetInt("LastLevelNewWords" + this.GetKey());
        lastLevel = lastLevel == 0 ? 1 : lastLevel;
        return lastLevel;
    }
}
