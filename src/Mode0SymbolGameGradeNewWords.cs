/*
 * Runs the graded phoneme game on new words only: the new words are shuffled into levels, and each
 * level is shown with a grid of phoneme options. EnterGame sets the level, calls
 * RandomGroupNewWords to map each word to a level in the static dictNewWords, and starts the
 * panel. InitWordContainersCurrentLevel then takes that level's words, builds symbol strings for
 * them, and pads the options with random pool symbols until the grid is full. UpdateDictWordNames
 * marks a solved word false in dictNewWordsRemain, and GetRemainCount counts the words still true.
 * In the "ReadingNewWords" scene, words and wordNames come from gameManager.modeReading.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 模式0 年级音标生词游戏
/// </summary>
public class Mode0SymbolGameGradeNewWords : Mode0SymbolGameGrade {

	#region 变量 variable

	/// <summary>
	/// These are static, so every instance of this class shares one grouping and one remaining set.
	/// ClearNewWordsContainer or ClearContainers empties them.
	/// </summary>
	private static Dictionary<string, int> m_DictNewWords;
	private static Dictionary<string, bool> m_DictNewWordsRemain;

	#endregion 变量 end

	#region 属性 property

	/// <summary>
	/// Gets the index of the mode.
	/// </summary>
	/// <value>The index of the mode.</value>
	public override int modeIndex { get { return 500; } }
	
	/// <summary>
	/// Gets the display.
	/// </summary>
	/// <value>The display.</value>
	public override string display { get { return "SymbolGameNewWords"; } }

	/// <summary>
	/// Every new word is grouped (see RandomGroupNewWords), so the words that remain are the new
	/// words themselves.
	/// </summary>
	public override List<string> newWordsRemain { get { return newWords; } }

	public override Dictionary<string, int> dictNewWords {
		get { 
			if(m_DictNewWords == null)
			{
				m_DictNewWords = new Dictionary<string, int>();
			}
			
			return m_DictNewWords;
		}
	}
	
	public override Dictionary<string, bool> dictNewWordsRemain {
		get { 
			if(m_DictNewWordsRemain == null)
			{
				m_DictNewWordsRemain = new Dictionary<string, bool>();
			}
			
			return m_DictNewWordsRemain;
		}
	}

	/// <summary>
	/// In the "ReadingNewWords" scene the lists of gameManager.modeReading are returned instead of
	/// this mode's own lists.
	/// </summary>
	public override List<string[]> words {
		get 
		{ 
			if(gameManager.scene == "ReadingNewWords")
			{
				return gameManager.modeReading.words;
			}
			return base.words;
		} 
	} 
	
	public override List<string> wordNames { 
		get 
		{ 
			if(gameManager.scene == "ReadingNewWords")
			{
				return gameManager.modeReading.wordNames;
			}
			return base.wordNames; 
		} 
	}

	public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } }
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<string> wordNamesCurrentLevelPlusX { get { return base.wordNamesCurrentLevelPlusX; } }
	public override List<List<Vector2>> positions { get { return base.positions; } }
	public override Dictionary<string, string> dictSymbolsCurrentLevel {get { return base.dictSymbolsCurrentLevel;} }
	public override List<string> allSymbolsCurrentLevel { get {return base.allSymbolsCurrentLevel; } }
	
	public override List<List<GameObject>> buttons { get { return base.buttons;} } 

	#endregion 属性 end

	#region 方法 Method
	
	/// <summary>
	/// This takes the plain new-word table instead of the phoneme table, and it neither copies nor
	/// filters the list. Because the base InitWordContainers ends by calling this override, this
	/// assignment replaces the filtered list built there.
	/// </summary>
	public override void SetNewWords()
	{
		newWords = gameManager.juniorGradeNewWords [Common.GetJuniorTextbookIndex (textbook)] [grade * 2 + term];
	}

	public override void InitWordContainers()
	{
		base.InitWordContainers ();
	}

	public override void ClearNewWordsContainer()
	{
		dictNewWords.Clear ();
		dictNewWordsRemain.Clear ();
	}

	/// <summary>
	/// 将生词集句子随机分组 并存储的生词集容器中
	/// Randoms the group new words.
	/// </summary>
	public override void RandomGroupNewWords()
	{
		// Earlier groupings are always cleared first. With no new words, dictNewWords stays empty
		// and countLevel keeps its previous value.
		ClearNewWordsContainer ();
		
		if (newWords.Count == 0) {
			return;	
		}

		for (int i = 0; i < newWords.Count; i++) {
			// A word that newWords holds twice is counted once.
			dictNewWordsRemain [newWords[i]] = true;	
		}
		
		string newWord;

		// Each value in randoms is used as an index into newWords.
		List<int> randoms = Common.GenerateRandomSequence (newWords.Count - 1);

		int level = 0;

		for (int i = 0; i < randoms.Count; i++) {
			newWord = newWords[randoms[i]];
			
			if(!dictNewWords.ContainsKey(newWord))
			{
				// Shuffled positions are grouped into blocks of
				// Common.countSymbolOptinoNewWordsGame. If that constant is 4, positions 0 to 3 go
				// to level 1 and positions 4 to 7 go to level 2.
				level = i / Common.countSymbolOptinoNewWordsGame + 1;
				dictNewWords.Add(newWord, level);
			}
		}
		
		// countLevel is set to the level of the last word added to dictNewWords.
		this.countLevel = level;
	}

	/// <summary>
	/// 初始化当前级别的单词容器（普通单词容器、选项单词容器及其相关容器）
	/// Inits the word containers current level.
	/// </summary>
	public override void InitWordContainersCurrentLevel()
	{
		// 0 初始化普通单词容器、选项单词容器及其相关容器
		wordNamesCurrentLevel.Clear ();
		// These five containers are refilled for currentLevel below.
		dictWordNamesCurrentLevel.Clear ();
		wordNamesCurrentLevelPlusX.Clear ();
		dictSymbolsCurrentLevel.Clear ();
		this.allSymbolsCurrentLevel.Clear ();
		
		// PlayerPrefs.GetInt returns 0 when "EN" has never been stored.
		int EN = PlayerPrefs.GetInt ("EN");
		
		List<string> symbolsLength2 = Common.GetSymbolsLength2 ();
		List<string> singleVowels = Common.GetSingleVowels ();
		
		string wordName;
		string phonogram;
		
		foreach (KeyValuePair<string, int> keyValuePair in dictNewWords) {
			
			int level = keyValuePair.Value;
			wordName = keyValuePair.Key;
			
			if (level == currentLevel) {
				
				wordNamesCurrentLevel.Add (wordName);
				dictWordNamesCurrentLevel.Add (wordName, true);
				
				phonogram = GetPhonogram(wordName, EN);
				
				// Going by the split below, the result holds '|'-separated items, and the first
				// ','-separated field of each item is a symbol.
				string symbols = GetRandomSymbolsString(phonogram, symbolsLength2, singleVowels);
				
				dictSymbolsCurrentLevel.Add(wordName, symbols);
			}
			
			// wordNamesCurrentLevelPlusX
			if (level == currentLevel + Common.downloadAndioLevelCountPlus && !wordNamesCurrentLevelPlusX.Contains (wordName)) {
				wordNamesCurrentLevelPlusX.Add (wordName);
			}
		}
		
		// The symbols of the current level's words are collected first, so they are in the grid
		// before any filler.
		foreach (KeyValuePair<string, string> keyValuePair in dictSymbolsCurrentLevel) {
			
			string[] items = keyValuePair.Value.Split('|');
			
			for(int i = 0; i < items.Length; i++)
			{
				allSymbolsCurrentLevel.Add(items[i].Split(',')[0]);
			}
		}
		
		List<string> pool = new List<string> ();
		
		pool.Clear ();
		pool.AddRange (symbolsLength2);
		pool.AddRange (singleVowels);
		
		// Fixed consonant symbols are added to the filler pool.
		pool.AddRange(new string[] {"ð", "∫", "θ", "ʒ", "s", "f"});
		
		// The loop ends only when the option count exactly equals countCol * countRow.
		while (true) {
			
			// 判断符号数量与初始的选项单词符号数量够不够 不够继续填充符号容器
			if (allSymbolsCurrentLevel.Count == countCol * countRow) {
				break;
			}
			
			// The int overload of Random.Range excludes its upper bound, so the indexes drawn run
			// from 0 to pool.Count - 2.
			int ran = UnityEngine.Random.Range (0, pool.Count - 1);
			
			// 随机出的count个符号去符号池中取值 直到allSymbol集合长度为选项单词符号数量
			string symbol = pool [ran];
			// A symbol is skipped if it is already present, or if its partner in
			// GetDictSameSymbols is present, so two look-alike symbols never share the grid.
			if (allSymbolsCurrentLevel.Contains (symbol) || allSymbolsCurrentLevel.Contains (GetDictSameSymbols()[symbol])) {
				continue;
			}
			
			allSymbolsCurrentLevel.Add (symbol);
		}
	}

	protected override void SetNewWordsFlag()
	{
		// This flag tells the SymbolGame panel that a new-word round is running.
		gameManager.symbolGamePanel.GetComponent<SymbolGame>().isNewWords = true;
	}
	
	/// <summary>
	/// Enters the game.
	/// </summary>
	/// <param name="level">Level.</param>
	public override void EnterGame (int level)
	{
		currentLevel = level;
		
		// The words are regrouped every time the game is entered, so each entry reshuffles which
		// words belong to each level.
		this.RandomGroupNewWords ();
		
		this.PlayPanelInAnimation ();
	}
	
	/// <summary>
	/// Gets the levels complete message.
	/// </summary>
	/// <returns>The levels complete message.</returns>
	protected override string GetLevelsCompleteMessage ()
	{
		string modeName = Common.GetModeName (modeIndex).Replace (" ", string.Empty);
		
		string message = string.Format ("已完成所有{0}单词生词关卡。", modeName);
		
		return message;
	}
	
	/// <summary>
	/// Gets the remain count.
	/// </summary>
	/// <returns>The remain count.</returns>
	public override int GetRemainCount()
	{
		int count = 0;
		
		foreach (KeyValuePair<string, bool> keyValuePair in dictNewWordsRemain) {
			if(keyValuePair.Value)
			{
				count++;
			}
		}
		
		return count;
	}
	
	/**
	 * 当前关卡单词测试完毕，将该词标记为已完成。
	 */ 
	public override void UpdateDictWordNames()
	{
		// The word is marked done in both this level's map and the shared remaining map, so
		// GetRemainCount drops by one.
		if (dictWordNamesCurrentLevel.ContainsKey (correctSelectedWord)) {
			dictWordNamesCurrentLevel [correctSelectedWord] = false;
			dictNewWordsRemain [correctSelectedWord] = false;
		} 
	}

	/// <summary>
	/// This gives the same count as GetRemainCount.
	/// </summary>
	private int GetTotalRemainCount()
	{
		int count = 0;
		
		foreach (KeyValuePair<string, bool> keyValuePair in dictNewWordsRemain) {			
			if(keyValuePair.Value)
			{
				count++;
			}
		}
		
		return count;
	}

	/// <summary>
	/// Inits the word pass panel.
	/// </summary>
	protected override void InitWordPassPanel()
	{
		base.InitWordPassPanel ();
	}
	
	public override void EnterNextLevel ()
	{
		// VIP被屏蔽生词关卡 
		if (!Common.IsVIP () && currentLevel >= Common.newWordsLevelLockedFrom 
		    && countLevel != Common.newWordsLevelLockedFrom - 1) {
			
			ShowVIPRegister ();
			
			return;
		}
		
		base.EnterNextLevel ();
	}
	
	private void ShowVIPRegister()
	{
		string userType = PlayerPrefs.GetString ("UserType");
		
		string tips =  "当前用户类型为" + Common.GetUserTypeName (userType) + "用户，升级为会员用户可解锁所有生词关卡。";
		
		VIPTipRegister vipTipRegister = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister> ();
		vipTipRegister.gameManager = gameManager;
		// modeIndex is 500, so 500 % 100 picks Common.degrees[0].
		vipTipRegister.from = display + Common.degrees[modeIndex % 100];
		vipTipRegister.displayFrom = display;
		vipTipRegister.SetTexts(tips, 0.2f);
		
		vipTipRegister.PlayInAnimation ();
	}
	
	/// <summary>
	/// Plaies the medal animation.
	/// </summary>
	public override void PlayMedalAnimation()
	{
		// There is no medal animation in the new-word mode.
		return;
	}
	
	/// <summary>
	/// Clears the on return.
	/// </summary>
	public override void ClearOnReturn()
	{
		// Clicks are enabled again and the word, phonogram and shake texts are emptied, so the
		// next entry starts with a blank panel.
		isButtonClickValid = true;
		
		gameManager.symbolGamePanel.GetComponent<SymbolGame> ().wordButton.GetComponentInChildren<Text> ().text = string.Empty;
		gameManager.symbolGamePanel.GetComponent<SymbolGame> ().phonogramText.GetComponent<Text> ().text = string.Empty;
		gameManager.symbolGamePanel.GetComponent<SymbolGame> ().shakePhonogramText.GetComponent<Text> ().text = string.Empty;
		gameManager.symbolGamePanel.GetComponent<SymbolGame> ().wordText.GetComponent<Text> ().text = string.Empty;

		gameManager.wordPassPanel.GetComponent<WordPass> ().DestroyPassedWordButtons ();
		gameManager.wordPassPanel.GetComponent<WordPass> ().Hide ();
	}
	
	/// <summary>
	/// Clears the containers.
	/// </summary>
	public override void ClearContainers()
	{
		base.ClearContainers ();
		
		// The static grouping is also cleared here, because base.ClearContainers does not reach
		// these fields.
		dictNewWords.Clear ();
		dictNewWordsRemain.Clear ();
	}
	
	#endregion 方法 end
}
