/*
 * Runs the new-words variant of the mode 510 symbol game. It shuffles the textbook's new words for
 * the grade and term into levels of fixed size, then builds a grid of phonetic symbols for the
 * current level. Two static dictionaries, filled by RandomGroupNewWords and cleared by
 * ClearNewWordsContainer and ClearContainers, hold each word's level and whether it is still
 * unanswered. EnterGame regroups before the panel animates in, and the per-level setup,
 * GetRemainCount and UpdateDictWordNames read those dictionaries. Users who are not VIP get a
 * register prompt instead of later levels.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;
using LitJson;

public class Mode10SymbolGameGradeNewWords : Mode0SymbolGameGradeNewWords {

	public Mode10SymbolGameGradeNewWords()
	{
		
	}

	public override int modeIndex {
		get {return 510;}
	}
	
	public override string display {
		get {return "SymbolGameGradeNewWords";}
	}

	/// <summary>
	/// Static, so every instance of this class shares one word-to-level map; it is created on first
	/// access.
	/// </summary>
	private static Dictionary<string, int> m_DictNewWords; //key:word Value:level
	public override Dictionary<string, int> dictNewWords {
		get {
			if (m_DictNewWords == null)
			{
				m_DictNewWords = new Dictionary<string, int>();
			}
			return m_DictNewWords;
		}
	}
	
	/// <summary>
	/// Also static and shared; true means the word is still unanswered.
	/// </summary>
	private static Dictionary<string, bool> m_DictNewWordsRemain; //key:word Value:remain
	public override Dictionary<string, bool> dictNewWordsRemain {
		get {
			if (m_DictNewWordsRemain == null)
			{
				m_DictNewWordsRemain = new Dictionary<string, bool>();
			}
			return m_DictNewWordsRemain;
		}
	}

	public override List<string[]> words 
	{
		get {
			// In the ReadingNewWords scene the word lists come from the reading mode, so this game
			// reuses its rows.
			if (gameManager.scene == "ReadingNewWords")
			{
				return gameManager.modeReading.words;
			}
			return base.words;
		}
	}
	
	public override List<string> wordNames 
	{
		get {
			if (gameManager.scene == "ReadingNewWords")
			{
				return gameManager.modeReading.wordNames;
			}
			return base.wordNames;
		}
	}
	
	public override List<string> wordNamesCurrentLevel
	{
		get {return base.wordNamesCurrentLevel;}
	}
	
	public override Dictionary<string, bool> dictWordNamesCurrentLevel 
	{
		get {return base.dictWordNamesCurrentLevel;}
	}
	
	public override List<string> wordNamesCurrentLevelPlusX
	{
		get {return base.wordNamesCurrentLevelPlusX;}
	}
	
	public override List<List<Vector2>> positions
	{
		get {return base.positions;}
	}
	
	public override Dictionary<string, string> dictSymbolsCurrentLevel
	{
		get {return base.dictSymbolsCurrentLevel;}
	}
	
	public override List<string> allSymbolsCurrentLevel
	{
		get {return base.allSymbolsCurrentLevel;}
	}
	
	public override List<List<GameObject>> buttons 
	{
		get {return base.buttons;}
	}
	
	public override void SetNewWords()
    {
        // Unlike the grade game, this reads primaryGradeNewWords rather than
        // primaryGradeNewWordsSymbol, with the same grade * 2 + term slot.
        newWords = gameManager.primaryGradeNewWords[Common.GetPrimaryTextbookIndex(textbook)][grade * 2 + term];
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
	
	public override void RandomGroupNewWords()
	{
		ClearNewWordsContainer();
		
		// With no new words both dictionaries stay empty and countLevel keeps its previous value.
		if (newWords.Count == 0)
		{
			return;
		}
		
		for (int i = 0; i < newWords.Count; i++ )
		{
			// A repeated entry in newWords is counted once.
			dictNewWordsRemain[newWords[i]] = true;
		}
		
		string word;
		// The values in this sequence are used as indexes into newWords, so the shuffled order
		// decides each word's level.
		List<int> sequence = Common.GenerateRandomSequence(newWords.Count - 1);
		var level = 0;
		for (int i = 0; i < sequence.Count; i++ )
		{
			word = newWords[sequence[i]];
			if (!dictNewWords.ContainsKey(word))
			{
				// Levels are filled in shuffled order, countSymbolOptinoNewWordsGame words each;
				// with 4 per level, positions 0 to 3 become level 1 and position 4 becomes level
				// 2. A repeated word still uses up its position, so its level may hold fewer
				// words.
				level = i / Common.countSymbolOptinoNewWordsGame + 1;
				dictNewWords.Add(word, level);
			}
		}
		// level only changes when a word is added, so countLevel ends at the level of the last
		// distinct word, which is the highest level.
		countLevel = level;
	}
	
	
	public override void InitWordContainersCurrentLevel()
	{
		//clear
		wordNamesCurrentLevel.Clear();
		dictWordNamesCurrentLevel.Clear();
		wordNamesCurrentLevelPlusX.Clear();
		
		//Symbol
		dictSymbolsCurrentLevel.Clear();
		allSymbolsCurrentLevel.Clear();
		
		// The stored "EN" setting is passed to GetPhonogram when each word's symbols are built.
		var isEN = PlayerPrefs.GetInt("EN");
		
		List<string> symbolsLength2 = Common.GetSymbolsLength2();
		List<string> vowels = Common.GetSingleVowels();
		
		foreach(KeyValuePair<string, int> pair in dictNewWords)
		{
			var currentLevelValue = pair.Value;
			var word = pair.Key;
			if (currentLevelValue == currentLevel)
			{
				wordNamesCurrentLevel.Add(word);
				dictWordNamesCurrentLevel.Add(word, true);
				
				var p = GetPhonogram(word, isEN);
				var symbolString = GetRandomSymbolsString(p, symbolsLength2, vowels);
				dictSymbolsCurrentLevel.Add(word, symbolString);
			}
			
			// Words that are downloadAndioLevelCountPlus levels ahead are collected separately,
			// once each.
			if (currentLevelValue == currentLevel + Common.downloadAndioLevelCountPlus)
			{
				if (!wordNamesCurrentLevelPlusX.Contains(word))
				{
					wordNamesCurrentLevelPlusX.Add(word);
				}
			}
		}
		
		foreach (KeyValuePair<string, string> pair in dictSymbolsCurrentLevel)
		{
			var symbolString = pair.Value;
			// Each symbol string holds '|'-separated entries, and only the part before the first
			// comma is kept; "a,1|b,2" adds "a" and "b".
			var symbols = symbolString.Split('|');
			for (int i = 0; i < symbols.Length; i++)
			{
				allSymbolsCurrentLevel.Add(symbols[i].Split(',')[0]);
			}
		}
		
		List<string> allSymbols = new List<string>();
		allSymbols.Clear();
		allSymbols.AddRange(symbolsLength2);
		allSymbols.AddRange(vowels);
		// Six extra symbols widen the pool that filler symbols are drawn from.
		allSymbols.AddRange(new string[]{"ð", "∫", "θ", "ʒ", "s", "f"});
		while(true)
		{
			// Filler symbols are added until the grid holds exactly countCol * countRow symbols.
			if (allSymbolsCurrentLevel.Count == countCol * countRow)
			{
				break;
			}
			
			var symbolIndex = UnityEngine.Random.Range(0, allSymbols.Count - 1);
			var tempSymbol = allSymbols[symbolIndex];
			// A candidate is rejected if it, or the symbol GetDictSameSymbols pairs with it, is
			// already in the grid.
			if (allSymbolsCurrentLevel.Contains(tempSymbol) || allSymbolsCurrentLevel.Contains(GetDictSameSymbols()[tempSymbol]))
			{
				continue;
			}
			
			allSymbolsCurrentLevel.Add(tempSymbol);
		}
	}
	
	protected override void SetNewWordsFlag()
	{
		gameManager.symbolGamePanel.GetComponent<SymbolGame>().isNewWords = true;
	}
	
	public override void EnterGame(int level) 
	{	
		// The level is set before regrouping, and RandomGroupNewWords reshuffles every word's
		// level on each entry.
		currentLevel = level;
		RandomGroupNewWords();
		PlayPanelInAnimation();
	}
	
	protected override string GetLevelsCompleteMessage()
	{
		var modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
		var message = string.Format("已完成所有{0}单词生词关卡。", modeName);
		return message;
	}
	
	public override int GetRemainCount()
	{
		int ret = 0;
		foreach(KeyValuePair<string, bool> pair in dictNewWordsRemain)
		{
			if (pair.Value)
			{
				ret++;
			}
		}
		return ret;
	}
	
	public override void UpdateDictWordNames()
	{
		// Only words of the current level are marked answered, both for this level and in the
		// shared remain map.
		if (dictWordNamesCurrentLevel.ContainsKey(correctSelectedWord))
		{
			dictWordNamesCurrentLevel[correctSelectedWord] = false;
			dictNewWordsRemain[correctSelectedWord] = false;
		}
	}
	
	/// <summary>
	/// Counts the same thing as GetRemainCount: entries still marked true.
	/// </summary>
	private int GetTotalRemainCount()
	{
		int remainCountTotal = 0;
		foreach(KeyValuePair<string, bool> pair in dictNewWordsRemain)
		{
			if (pair.Value)
			{
				remainCountTotal++;
			}
		}
		return remainCountTotal;
	}
	
	protected override void InitWordPassPanel() 
	{	
		base.InitWordPassPanel();
	}
	
	public override void EnterNextLevel()
	{
		if (!Common.IsVIP())
		{
			// For example, with a lock at level 3 and countLevel 5, a user who is not VIP and is
			// at level 3 or above sees the prompt; when countLevel is exactly 2, the check is
			// skipped.
			if (currentLevel >= Common.newWordsLevelLockedFrom && countLevel != Common.newWordsLevelLockedFrom - 1)
			{
				ShowVIPRegister();
				return;
			}
		}

		base.EnterNextLevel();
	}
	
	void ShowVIPRegister()
	{
		var type = PlayerPrefs.GetString("UserType");
		var message = "当前用户类型为" + Common.GetUserTypeName(type) + "用户，升级为会员用户可解锁生词所有关卡。";
		
		VIPTipRegister vipTipRegisterPanelScript = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
		vipTipRegisterPanelScript.gameManager = gameManager;
		// modeIndex % 100 turns 510 into 10 before it is looked up in Common.degrees.
		vipTipRegisterPanelScript.from = this.display + Common.degrees[modeIndex % 100];
		vipTipRegisterPanelScript.displayFrom = this.display;
		vipTipRegisterPanelScript.SetTexts(message, 0.2f);
		vipTipRegisterPanelScript.PlayInAnimation();
	}
	
	/// <summary>
	/// Left empty, so this new-words game plays no medal animation.
	/// </summary>
	public override void PlayMedalAnimation()
	{
	}
	
	public override void ClearOnReturn()
	{	
		isButtonClickValid = true;
		// Each SymbolGame text field is blanked so the next entry does not show the last word or
		// phonogram.
		gameManager.symbolGamePanel.GetComponent<SymbolGame>().wordButton.GetComponentInChildren<Text>().text = string.Empty;
		gameManager.symbolGamePanel.GetComponent<SymbolGame>().phonogramText.GetComponent<Text>().text = string.Empty;
		gameManager.symbolGamePanel.GetComponent<SymbolGame>().shakePhonogramText.GetComponent<Text>().text = string.Empty;
		gameManager.symbolGamePanel.GetComponent<SymbolGame>().wordText.GetComponent<Text>().text = string.Empty;
		gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
		gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
	}
	
	public override void ClearContainers()
	{
		base.ClearContainers();
		
		// The static level and remain maps are cleared too, because the base clear does not reach
		// this class's statics.
		dictNewWords.Clear();
		dictNewWordsRemain.Clear();
	}
}
