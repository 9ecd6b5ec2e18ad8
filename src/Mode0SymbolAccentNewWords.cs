/*
 * Runs a new-words variant of the symbol accent mode, keeping static containers of the new words
 * still to practise. SetNewWordsRemain filters newWords against wordNames, RandomGroupNewWords
 * gives each remaining word a 1-based level in random order, and InitWordContainersCurrentLevel
 * then picks out the words of currentLevel and of a level a fixed offset ahead. In the
 * ReadingNewWords and JokeNewWords scenes the word lists come from gameManager.modeReading, and
 * base container setup is skipped. Answered words are set to false in dictNewWordsRemain, and the
 * count of true entries drives the remaining-words text.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mode0SymbolAccentNewWords : Mode0SymbolAccent
{
    /// <summary>
    /// These containers are static, so every instance shares them and they outlive a single game;
    /// the properties below create each one lazily on first access.
    /// </summary>
    private static Dictionary<string, int> m_DictNewWords;
    private static Dictionary<string, bool> m_DictNewWordsRemain;
    private static List<string> m_NewWordsRemain;

    public override int modeIndex { get { return 600; } }
    public override string display { get { return "SymbolAccentNewWords"; } }
    public override bool isButtonClickValid { get; set; }

    public override List<string> newWordsRemain
    {
        get
        {
            if (m_NewWordsRemain == null)
            {
                m_NewWordsRemain = new List<string>();
            }
            return m_NewWordsRemain;
        }
    }

    public override Dictionary<string, int> dictNewWords
    {
        get
        {
            if (m_DictNewWords == null)
            {
                m_DictNewWords = new Dictionary<string, int>();
            }
            return m_DictNewWords;
        }
    }

    public override Dictionary<string, bool> dictNewWordsRemain
    {
        get
        {
            if (m_DictNewWordsRemain == null)
            {
                m_DictNewWordsRemain = new Dictionary<string, bool>();
            }
            return m_DictNewWordsRemain;
        }
    }

    public override List<string[]> words
    {
        get
        {
            // In the two reading-derived scenes the word data belongs to the reading mode, so that
            // list is returned in place of the base list.
            if (gameManager.scene == "ReadingNewWords" || gameManager.scene == "JokeNewWords")
            {
                return gameManager.modeReading.words;
            }
            return base.words;
        }
    }
    public override List<string> wordNames
    {
        get
        {
            if (gameManager.scene == "ReadingNewWords" || gameManager.scene == "JokeNewWords")
            {
                return gameManager.modeReading.wordNames;
            }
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

    public override List<Vector2> positionsOptionButton
    {
        get
        {
            return base.positionsOptionButton;
        }
    }

    public override List<GameObject> optionButtons
    {
        get
        {
            return base.optionButtons;
        }
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    public override List<string> phonograms
    {
        get
        {
            return base.phonograms;
        }
    }

    public override void InitWordContainers()
    {
        // In the reading-derived scenes the words and names already come from modeReading, so the
        // base containers are not built.
        if (gameManager.scene == "ReadingNewWords" || gameManager.scene == "JokeNewWords")
        {
            return;
        }
        base.InitWordContainers();
    }

    public override void InitParams()
    {
        base.InitParams();
    }

    public override void SetNewWordsRemain()
    {
        // Both containers are rebuilt from scratch on each call, so words that were marked false
        // earlier become true again.
        newWordsRemain.Clear();
        dictNewWordsRemain.Clear();
        for (int i = 0; i < newWords.Count; i++)
        {
            // A word is kept only if wordNames contains it; the dictionary check drops duplicates,
            // so the list keeps the first-seen order of newWords.
            if (Common.IsContained(newWords[i], wordNames) && !dictNewWordsRemain.ContainsKey(newWords[i]))
            {
                dictNewWordsRemain.Add(newWords[i], true);
                newWordsRemain.Add(newWords[i]);
            }
        }
    }

    public override void RandomGroupNewWords()
    {
        // With no remaining words, dictNewWords and countLevel keep their previous values.
        if (newWordsRemain.Count == 0)
        {
            return;
        }
        dictNewWords.Clear();
        var newWordsRandom = Common.GenerateRandomSequence(newWordsRemain.Count - 1);
        var wordName = "";
        var index = 0;
        for (int i = 0; i < newWordsRandom.Count; i++)
        {
            // The values of the random sequence are used as indices into newWordsRemain, so each
            // word is placed by its random slot i.
            wordName = newWordsRemain[newWordsRandom[i]];
            if (!dictNewWords.ContainsKey(wordName))
            {
                // Integer division groups consecutive slots: if countSymbolOptinoNewWordsGame were
                // 4, slots 0 to 3 give level 1 and slots 4 to 7 give level 2.
                index = i / Common.countSymbolOptinoNewWordsGame + 1;
                dictNewWords.Add(wordName, index);
            }
        }
        // countLevel becomes the level of the last word assigned, which is the highest level in
        // use.
        countLevel = index;
    }

    public override void InitWordContainersCurrentLevel()
    {
        wordNamesCurrentLevel.Clear();
        dictWordNamesCurrentLevel.Clear();
        wordNamesCurrentLevelPlusX.Clear();
        var wordName = "";
        foreach (var item in dictNewWords)
        {
            var level = item.Value;
            wordName = item.Key;
            if (level == currentLevel)
            {
                wordNamesCurrentLevel.Add(wordName);
                dictWordNamesCurrentLevel.Add(wordName, true);
            }

            // This second list collects the words of the level that is downloadAndioLevelCountPlus
            // levels ahead of the current one; the Contains check keeps it free of repeats.
            if (level == currentLevel + Common.downloadAndioLevelCountPlus && !wordNamesCurrentLevelPlusX.Contains(wordName))
            {
                wordNamesCurrentLevelPlusX.Add(wordName);
            }
        }
    }

    protected override void SetNewWordsFlag()
    {
        gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().isNewWords = true;
    }

    public override void EnterNextLevel()
    {
        var userType = PlayerPrefs.GetString("UserType");
        // A user whose stored UserType is not VIP is stopped once currentLevel reaches
        // newWordsLevelLockedFrom. The one exception is when countLevel equals
        // newWordsLevelLockedFrom - 1.
        if (userType != "VIP" && currentLevel >= Common.newWordsLevelLockedFrom && countLevel != Common.newWordsLevelLockedFrom - 1)
        {
            ShowVIPRegister();
            return;
        }
        base.EnterNextLevel();
    }

    private void ShowVIPRegister()
    {
        var userType = PlayerPrefs.GetString("UserType");
        var content = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有生词关卡。";
        var vipTipRegister = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        vipTipRegister.gameManager = gameManager;
        // Since modeIndex is 600, modeIndex % 100 is 0, so the first entry of Common.degrees is
        // appended to the display name.
        vipTipRegister.from = display + Common.degrees[modeIndex % 100];
        vipTipRegister.displayFrom = display;
        vipTipRegister.SetTexts(content, 0.2f);
        vipTipRegister.PlayInAnimation();
    }

    public override void EnterGame(int level)
    {
        // The level is set directly and only the panel animation is played; base.EnterGame is not
        // called.
        currentLevel = level;
        PlayPanelInAnimation();
    }

    protected override void InitWordPassPanel()
    {
        base.InitWordPassPanel();
    }

    /// <summary>
    /// This mode plays no medal animation.
    /// </summary>
    public override void PlayMedalAnimation()
    {

    }

    /// <summary>
    /// This mode plays no new-score animation.
    /// </summary>
    protected override void PlayNewScoreAnimation(GameObject selectedButton)
    {
    }

    protected override void InitRemainText()
    {
        var symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();
        symbolAccent.remainText.GetComponent<RestText>().PlayTextAnimation(GetTotalRemainCount());
    }

    protected override void UpdateDictWordNames()
    {
        // Only words of the current level are marked. Setting dictNewWordsRemain to false lowers
        // the total that GetTotalRemainCount reports.
        if (dictWordNamesCurrentLevel.ContainsKey(currentWord))
        {
            dictWordNamesCurrentLevel[currentWord] = false;
            dictNewWordsRemain[currentWord] = false;
        }
    }

    protected override void UpdateRestText()
    {
        var count = GetTotalRemainCount();
        if (count < 0)
        {
            return;
        }
        gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().remainText.GetComponent<RestText>().UpdateText(count);
    }

    /// <summary>
    /// Counts the entries still true in dictNewWordsRemain, that is, the new words across all
    /// levels that have not yet been marked.
    /// </summary>
    private int GetTotalRemainCount()
    {
        var countTotal = 0;
        foreach (var item in dictNewWordsRemain)
        {
            if (item.Value)
            {
                countTotal++;
            }
        }
        return countTotal;
    }

    protected override string GetLevelsCompleteMessage()
    {
        // Spaces are removed from the mode name before it is placed in the completion message.
        var subfix = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
        var content = string.Format("已完成所有{0}重音生词关卡。", subfix);
        return content;
    }

    public override void ClearOnReturn()
    {
        // On return, clicks are re-enabled, the parameters are restored and the option buttons are
        // destroyed. The buttons of passed words on the word pass panel are then destroyed and the
        // panel is hidden.
        isButtonClickValid = true;
        RestoreParams();
        DestroyButtons();

        gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
    }

    public override void ClearContainers()
    {
        base.ClearContainers();
        // The static dictionaries are not reset by the base method, so they must be emptied here
        // or they would carry data into the next game.
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }
}
