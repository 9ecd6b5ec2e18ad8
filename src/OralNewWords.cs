/*
 * Runs the sentence-review mode of the Oral game over the player's saved new sentences (newOrals).
 * RandomGroupNewWords shuffles those sentences into numbered levels in the static dictNewOrals
 * map. countLevel and InitContainersCurrentLevel read that map back to learn how many levels exist
 * and which sentences belong to currentLevel. UpdateDictOralRemain marks a sentence as no longer
 * remaining in dictNewOralsRemain. Progress is kept in PlayerPrefs, non-VIP players are stopped at
 * a locked level, and the return button closes open overlays before going back to level choice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OralNewWords : Oral
{
	/// <summary>
	/// Static, so all instances share the one sentence-to-level map built by RandomGroupNewWords;
	/// reach it through dictNewOrals, which creates it lazily.
	/// </summary>
	private static new Dictionary<string, int> m_DictNewOrals;
	private static new Dictionary<string, bool> m_DictNewOralsRemain;

    /// <summary>
    /// Recomputed from dictNewOrals on each read (the highest level number in it), so it is 0 while
    /// the map is empty.
    /// </summary>
    public override int countLevel
    {
        get
        {
            return GetCountLevel();
        }
    }

    /// <summary>
    /// Creates the shared map on first use so callers never get null.
    /// </summary>
    public virtual Dictionary<string, int> dictNewOrals
    {
        get
        {
            if (m_DictNewOrals == null)
            {
                m_DictNewOrals = new Dictionary<string, int>();
            }

            return m_DictNewOrals;
        }
    }

    /// <summary>
    /// Maps each sentence to true until UpdateDictOralRemain sets it to false.
    /// </summary>
    public virtual Dictionary<string, bool> dictNewOralsRemain
    {
        get
        {
            if (m_DictNewOralsRemain == null)
            {
                m_DictNewOralsRemain = new Dictionary<string, bool>();
            }

            return m_DictNewOralsRemain;
        }
    }

    public override List<string> oralEnglishsCurrentLevel
    {
        get
        {
            return base.oralEnglishsCurrentLevel;
        }
    }

    public override List<string[]> orals
    {
        get
        {
            return base.orals;
        }
    }

    public override List<string> oralEnglishs
    {
        get
        {
            return base.oralEnglishs;
        }
    }

    public override List<string> oralWords
    {
        get
        {
            return base.oralWords;
        }
    }

    public override List<List<GameObject>> buttons
    {
        get
        {
            return base.buttons;
        }
    }

    protected override string GetLevelText()
    {
        return "口语生句-" + currentLevel;
    }

    public void ClearNewOralsContainer()
    {
        dictNewOrals.Clear();
        dictNewOralsRemain.Clear();
    }

    /// <summary>
    /// Empties both maps, then, if there are saved sentences, marks each as remaining and assigns
    /// levels in shuffled order: position i of the random sequence goes to level i /
    /// countOralOptinoNewWordsGame + 1. If that constant were 5, positions 0–4 get level 1 and
    /// positions 5–9 get level 2, so 7 sentences fill levels 1 and 2. With no sentences both maps
    /// stay empty and countLevel reads 0.
    /// </summary>
    public void RandomGroupNewWords()
    {
		ClearNewOralsContainer();

        if (newOrals.Count == 0)
        {
            return;
        }

        for (int m = 0; m < newOrals.Count; m++)
        {
            dictNewOralsRemain[newOrals[m]] = true;
        }

        string english;
        List<int> randomSequence = Common.GenerateRandomSequence(newOrals.Count - 1);

        int level = 0;
        for (int i = 0; i < randomSequence.Count; i++)
        {
            english = newOrals[randomSequence[i]];
            // A sentence saved twice keeps the level of its first position; the later position
            // still advances i, so the group it falls in ends up smaller.
            if (!dictNewOrals.ContainsKey(english))
            {
				level = (i / Common.countOralOptinoNewWordsGame) + 1;
                dictNewOrals.Add(english, level);
			}
		}
        // level holds the group of the last newly added sentence, which is the highest because
        // levels grow with i.
        this.countLevel = level;
	}

    private int GetCountLevel()
    {
        int value = 0;
        foreach (KeyValuePair<string, int> entry in dictNewOrals)
        {
            if (entry.Value > value)
            {
                value = entry.Value;
            }
        }

        return value;
    }

    protected override void InitContainers()
    {
        base.InitContainers();
    }

    protected override void InitContainersCurrentLevel()
    {
		// Rebuilt from scratch so sentences from the previous level don't carry over; order
		// follows the dictionary's enumeration.
		oralEnglishsCurrentLevel.Clear();
        string key;
        int value;
        foreach (KeyValuePair<string, int> entry in dictNewOrals)
        {
            value = entry.Value;
            key = entry.Key;
            if (value == this.currentLevel)
            {
                oralEnglishsCurrentLevel.Add(key);
            }
        }
    }

    protected override void InitRowColCount()
    {
        // Five rows by three columns of option buttons for this mode.
        countRow = 5;
        countCol = 3;
    }

    /// <summary>
    /// Maps an option index to a count: 0→2, 1→3, 2→4, 3→5; any other index falls through and
    /// returns 0.
    /// </summary>
    protected override int GetDefinedOptionWordsCountByIndex(int index)
    {
        int countChoice = 0;
        switch (index)
        {
            case 0:
                countChoice = 2;
                break;
            case 1:
                countChoice = 3;
                break;
            case 2:
                countChoice = 4;
                break;
            case 3:
                countChoice = 5;
                break;
        }

        return countChoice;
    }

    protected override void UpdateDictOralRemain(string english)
    {
        // The indexer adds the key if it is absent, so an unknown sentence is recorded as not
        // remaining.
        this.dictNewOralsRemain[english] = false;
    }

    public override void PlayPassPanelInAnimation()
    {
        // The flag stops a second call from rewiring and replaying the pass panel while it is set;
        // the panel is pointed at this mode so its texts and Next button act on new-sentence
        // levels.
        if (this.isPassPanelInAnimationPlaying)
        {
            return;
        }
        this.isPassPanelInAnimationPlaying = true;

        GameObject _oralPassPanel = this.gameManager.oralPassPanel;
        _oralPassPanel.GetComponent<OralPass>().gameManager = this.gameManager;
        _oralPassPanel.GetComponent<OralPass>().oral = this;
        _oralPassPanel.GetComponent<OralPass>().PlayInAnimation();
    }

    public override void EnterNextLevel()
    {
        string userType = PlayerPrefs.GetString("UserType");
        // Non-VIP users get the VIP register panel instead of advancing once currentLevel reaches
        // Common.newWordsLevelLockedFrom, unless countLevel equals that value minus one. With a
        // lock value of 3, a non-VIP user on level 3 of 6 is stopped, but one whose sentences make
        // exactly 2 levels goes on.
        if ((userType != "VIP") && (currentLevel >= Common.newWordsLevelLockedFrom) && (countLevel != Common.newWordsLevelLockedFrom - 1))
        {
            ShowVIPRegister();
            return;
        }

        base.EnterNextLevel();
    }

    private void ShowVIPRegister()
    {
        string userType = PlayerPrefs.GetString("UserType");
        string message = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁生词所有关卡。";

        VIPTipRegister _vipTipRegisterPanel = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        _vipTipRegisterPanel.gameManager = gameManager;
        // from and displayFrom both tag the panel with this mode's name.
        _vipTipRegisterPanel.from = "OralNewWords";
        _vipTipRegisterPanel.displayFrom = "OralNewWords";
        _vipTipRegisterPanel.SetTexts(message, 0.2f);
        _vipTipRegisterPanel.PlayInAnimation();
    }

    /// <summary>
    /// Empty: this mode plays no score animation, and PlayMedalAnimation is empty too, so the pass
    /// panel's tween completion does nothing extra here.
    /// </summary>
    public override void PlayNewScoreAnimation(GameObject selectedButton)
    {
    }

    public override void PlayMedalAnimation()
    {
    }

    // Post actions

    public override void SavePassedMaxLevel()
    {
		// Writes only when the current level is at or past the saved one, so replaying an earlier
		// level never lowers the record.
		int maxLevel = GetSavedPassedMaxLevel();
        if (this.currentLevel < maxLevel)
        {
            return;
        }

		PlayerPrefs.SetInt("OralNewWordsMaxLevel", this.currentLevel);
    }

	public override int GetSavedPassedMaxLevel()
	{
		int value = PlayerPrefs.GetInt("OralNewWordsMaxLevel");
		// A missing key reads as 0 and is treated as level 1.
		value = value == 0 ? 1 : value;
		return value;
	}

	public override int GetSavedPassedMaxIndex()
	{
		int value = PlayerPrefs.GetInt("OralNewWordsMaxIndex");
		return value;
	}

	public override int GetSavedLastLevel()
	{
		// Unlike the max-level and max-index keys, this key has no OralNewWords prefix; a missing
		// key also counts as level 1.
		int value = PlayerPrefs.GetInt("OralLastLevel");
		value = value == 0 ? 1 : value;
		return value;
	}

	public override void SaveLastLevel()
	{
		PlayerPrefs.SetInt("OralLastLevel", this.currentLevel);
	}

	/// <summary>
	/// Index progress is saved only on the furthest level reached and only if it is not behind the
	/// saved index; SavePassedMaxLevel does not reset it when a new level is recorded.
	/// </summary>
	public override void SavePassedMaxIndex()
	{
		int maxLevel = GetSavedPassedMaxLevel();
		if (this.currentLevel < maxLevel)
		{
			return;
		}

		int maxIndex = GetSavedPassedMaxIndex();
		if (this.currentIndex < maxIndex)
		{
			return;
		}

		PlayerPrefs.SetInt("OralNewWordsMaxIndex", this.currentIndex);
	}

	protected override string GetLevelsCompleteMessage()
    {
        string message = "已完成所有口语生句关卡。";
        return message;
    }

    /// <summary>
    /// Tears down this mode's buttons and containers, saves the sentence list through the Oral
    /// panel, removes and hides the pass panel's buttons, and blanks the four text fields so stale
    /// text isn't shown next time.
    /// </summary>
    public void ClearOnReturn()
    {
        ClearButtons();
        ClearContainers();

        gameManager.oralPanel.GetComponent<Oral>().SaveNewOrals();
        gameManager.oralPassPanel.GetComponent<OralPass>().DestroyPassedOralButtons();
        gameManager.oralPassPanel.GetComponent<OralPass>().Hide();

        translationText.GetComponent<Text>().text = string.Empty;
        englishText.GetComponent<Text>().text = string.Empty;
        shakeEnglishText.GetComponent<Text>().text = string.Empty;
        descriptionText.GetComponent<Text>().text = string.Empty;
    }

    // Button event

    public override void OnReturnClick()
    {
        // Returns are handled in priority order: while the share or VIP panel is open the click is
        // ignored; an open tip panel, score tip or more-controls menu is closed instead; only when
        // none is open does the mode leave to level choice.
        if (gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing ||
             gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return;
        }

        if (gameManager.tipPanel.GetComponent<Tip>().isShowing)
        {
            gameManager.tipPanel.GetComponent<Tip>().Hide();
            return;
        }

        if (gameManager.tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().isShowing)
        {
            gameManager.tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().Hide();
            return;
        }

        if (this.moreOut)
        {
            HideMoreControls();
            return;
        }

        ClearOnReturn();
        gameManager.oralPanel.GetComponent<Oral>().SaveNewOrals();
        this.Hide();
        gameManager.OralChooseLevel(gameManager.oralNewWordsPanel.GetComponent<OralNewWords>());
    }
}
