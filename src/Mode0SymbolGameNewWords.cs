/*
 * Runs the phoneme game on new words that can be split into phonemes, grouping those words into
 * levels of option-sized blocks. SetNewWordsRemain keeps each new word whose final phonogram
 * yields at least one known phoneme. RandomGroupNewWords shuffles that list into levels, and
 * InitWordContainersCurrentLevel builds the symbol grid for currentLevel. GetDictAllSymbols and
 * GetAllSymbols split a phonogram into two-character phonemes first and single-character phonemes
 * second, using the inherited position containers as shared scratch space. In the
 * "ReadingNewWords" and "JokeNewWords" scenes, the word lists come from gameManager.modeReading.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 模式0 音标生词游戏
/// </summary>
public class Mode0SymbolGameNewWords : Mode0SymbolGame {
	
	#region 变量 variable
	
	/// <summary>
	/// These are static, so all instances share them. ClearContainers empties the two dictionaries,
	/// and SetNewWordsRemain clears the remaining list and map before refilling them.
	/// </summary>
	private static Dictionary<string, int> m_DictNewWords;
	private static Dictionary<string, bool> m_DictNewWordsRemain;
	private static List<string> m_NewWordsRemain;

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
	

	public override bool isButtonClickValid { get; set;}

	public override List<string> newWordsRemain {
		get { 
			if(m_NewWordsRemain == null)
			{
				m_NewWordsRemain = new List<string>();
			}
			
			return m_NewWordsRemain;
		}
	}
	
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
	
	public override List<string[]> words {
		get 
		{ 
			// In the reading and joke new-word scenes, the lists of gameManager.modeReading are
			// used instead of this mode's own.
			if(gameManager.scene == "ReadingNewWords" || gameManager.scene == "JokeNewWords")
			{
				return gameManager.modeReading.words;
			}
			return base.words;
		} 
	} 
	
	public override List<string> wordNames { 
		get 
		{ 
			if(gameManager.scene == "ReadingNewWords" || gameManager.scene == "JokeNewWords")
			{
				return gameManager.modeReading.wordNames;
			}
			return base.wordNames; 
		} 
	}
	
	public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } }

	public override List<string> allWordNamesCurrentLevel { get { return base.allWordNamesCurrentLevel; } }
	
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	
	public override List<string> wordNamesCurrentLevelPlusX { get { return base.wordNamesCurrentLevelPlusX; } }
	
	#endregion 属性 end

	#region 方法 Method

	public override void InitWordContainers()
	{		
		// In these scenes the lists belong to gameManager.modeReading, so building them here is
		// skipped.
		if (gameManager.scene == "ReadingNewWords" || gameManager.scene == "JokeNewWords")
			return;
		
		base.InitWordContainers ();
	}

	public override void InitParams()
	{
		base.InitParams ();
	}

	protected override void SetNewWordsFlag()
	{
		gameManager.symbolGamePanel.GetComponent<SymbolGame>().isNewWords = true;
	}
	
	public override void SetNewWordsRemain ()
	{		
		// symbolsLength2 is passed to GetDictAllSymbols separately, so the pool below holds only
		// single-character candidates.
		List<string> symbolsLength2 = Common.GetSymbolsLength2 ();
		List<string> singleVowels = Common.GetSingleVowels ();
		
		List<string> pool = new List<string> ();
		
		pool.Clear ();
		pool.AddRange (singleVowels);
		pool.AddRange (new string[] {"ð", "ʃ", "θ", "ʒ"});
		
		int EN = PlayerPrefs.GetInt ("EN");
		
		dictNewWordsRemain.Clear ();
		newWordsRemain.Clear ();
		
		for (int i = 0; i < newWords.Count; i++) {
			string phonogram = GetPhonogram (newWords [i]);
			
			// Words whose phonogram has no '|' are dropped.
			if (!phonogram.Contains ("|")) {
				continue;	
			}

			// 除去含多音素的单词 如are
			phonogram = Common.GetFinalPhonogram(phonogram, EN);
							
			// A word is kept when parsing finds at least one known phoneme in it.
			Dictionary<int, string> dictSymbols = GetDictAllSymbols (phonogram, symbolsLength2, pool);
			
			if (dictSymbols.Count > 0 && !dictNewWordsRemain.ContainsKey (newWords [i])) {
				// A word that newWords holds twice is taken once.
				dictNewWordsRemain.Add (newWords [i], true);
				newWordsRemain.Add(newWords[i]);
			}
			
		}
	}

	
	/// <summary>
	/// 获取每一个词对应的音素的位置和值
	/// Gets all symbol len2, all symbol len1
	/// 避免o和u出现重复的情况，如ou 和o u都会产生。
	/// 此方法只检测长度为2的音素（无o或u长音的情况） 如不符合音素表中的单词，则其他符号填充4个空位后选项不够。
	/// </summary>
	/// <returns>The dict all symbols.</returns>
	/// <param name="phonogram">Phonogram.</param>
	private Dictionary<int, string> GetDictAllSymbols(string phonogram, List<string> symbolsLength2, List<string> singleSymbols)
	{
		// These inherited containers are scratch space shared with other parsers. The returned
		// dictionary is the same dictPositionSymbol object, so the next parse clears it.
		positionSymbolLenght2.Clear ();
		positionsSymbol.Clear ();
		dictPositionSymbol.Clear ();
		
		int index = 0;
		
		// 先获取2个字符的符号
		while (index < phonogram.Length) {
			
			string symbol = string.Empty;
			
			symbol = phonogram.Substring (index, 1);			
			
			// 不检测音标符号
			if (symbol == "ˈ" || symbol == "ˌ") {
				index++;
				continue;
			}
			
			// 最后一个字符 没有下一位字符，进入死循环前结束
			if(index == phonogram.Length - 1)
			{
				symbol = phonogram.Substring (index, 1);
			}
			else
			{
				symbol = phonogram.Substring (index, 2);
			}

						
			// When a pair matches, both of its characters are consumed. Example: in "ˈaʊt", if
			// "aʊ" is in symbolsLength2, index 0 is skipped, "aʊ" is stored at 1, and the scan
			// moves on to index 3.
			if (symbolsLength2.Contains (symbol)) {
				positionSymbolLenght2.Add (index);
				
				positionsSymbol.Add (index);
				dictPositionSymbol.Add (index, symbol);
				
				index = index + 2;
				
				continue;
			}
			
			index ++;
		}
		
		// The second pass adds single phonemes. Each key is unique, because any position that
		// starts a pair is excluded here.
		for (int j = 0; j < phonogram.Length; j++) {
			
			string symbol = phonogram.Substring (j, 1);
			
			if (!singleSymbols.Contains (symbol)) {
				continue;
			}
			
			// 如果没找到2个字符的音素，那么添加单个字符的音素 不应加上判定语句
			if (positionSymbolLenght2.Count == 0) {
				positionsSymbol.Add (j);
				dictPositionSymbol.Add (j, symbol);
				
				continue;
			}
			
			bool inLen2 = false;
			
			for (int k = 0; k < positionSymbolLenght2.Count; k++) {
				// 获取长度为2的那个符号中第一个字符的下标
				if (j == positionSymbolLenght2 [k] || j == positionSymbolLenght2 [k] + 1) {
					
					inLen2 = true;
					
					break;
				}
			}
			
			// 如果当前字符并不在长度为2的那个符号中 添加
			if (!inLen2) {
				positionsSymbol.Add (j);
				dictPositionSymbol.Add (j, symbol);
			}
		}
		
		return dictPositionSymbol;
	}
	
	public override void RandomGroupNewWords()
	{
		// With an empty list the method returns before dictNewWords is cleared, so an earlier
		// grouping and countLevel stay as they were.
		if (newWordsRemain.Count == 0) {
			return;	
		}
		
		dictNewWords.Clear();

		string newWord;
		
		List<int> randoms = Common.GenerateRandomSequence (newWordsRemain.Count - 1);
		
		int level = 0;
		
		for (int i = 0; i < randoms.Count; i++) {
			newWord = newWordsRemain [randoms [i]];
			
			if (!dictNewWords.ContainsKey (newWord)) {
				// Shuffled positions are grouped into blocks of
				// Common.countSymbolOptinoNewWordsGame. If that constant is 4, the first four
				// words go to level 1.
				level = i / Common.countSymbolOptinoNewWordsGame + 1;
				dictNewWords.Add (newWord, level);
			}
		}
		
		// countLevel becomes the level of the last word placed.
		this.countLevel = level;
	}
	
	/// <summary>
	/// Returns the phonogram's phonemes in their spoken order. The parsing matches
	/// GetDictAllSymbols, and the positions are then sorted.
	/// </summary>
	protected List<string> GetAllSymbols(string phonogram, List<string> symbolsLength2, List<string> singleSymbols)
	{
		List<string> items = new List<string> ();
		
		// sb is emptied here, but nothing is added to it in this method.
		this.sb.Remove (0, sb.Length);
		
		positionSymbolLenght2.Clear ();
		positionsSymbol.Clear ();
		dictPositionSymbol.Clear ();
		
		string symbolStress1 = "ˈ";
		string symbolStress2 = "ˌ";
		
		int index = 0;
		
		while (index < phonogram.Length) {
			
			string symbol = string.Empty;
			
			symbol = phonogram.Substring (index, 1);			
			
			// 不检测音标符号
			if (symbol == symbolStress1 || symbol == symbolStress2) {
				index++;
				continue;
			}
			
			// 最后一个字符 没有下一位字符，进入死循环前结束
			if(index == phonogram.Length - 1)
			{
				symbol = phonogram.Substring (index, 1);
			}
			else
			{
				symbol = phonogram.Substring (index, 2);
			}


			if (symbolsLength2.Contains (symbol)) {
				positionSymbolLenght2.Add (index);
				
				positionsSymbol.Add (index);
				dictPositionSymbol.Add (index, symbol);
				
				index = index + 2;
				
				continue;	
			}
			
			index ++;
		}
		
		for (int j = 0; j < phonogram.Length; j++) {
			
			string symbol = phonogram.Substring (j, 1);
			
			if (!singleSymbols.Contains(symbol)) {
				continue;	
			}
			
			if(positionSymbolLenght2.Count == 0)
			{
				positionsSymbol.Add (j);
				dictPositionSymbol.Add (j, symbol);
				
				continue;
			}
			
			bool inLen2 = false;
			
			for(int k = 0; k < positionSymbolLenght2.Count; k++)
			{
				if(j == positionSymbolLenght2[k] || j == positionSymbolLenght2[k] + 1)
				{
					
					inLen2 = true;
					
					break;
				}
			}
			
			if(!inLen2)
			{
				positionsSymbol.Add (j);
				dictPositionSymbol.Add (j, symbol);
			}
		}
		
		// Pairs are recorded before single phonemes, so the positions can be out of order, for
		// example [4, 1]. Sorting gives [1, 4], which restores the left-to-right order.
		positionsSymbol.Sort ();
		
		int position;

		// 生成目标 单词的音素集合
		for (int i = 0; i < positionsSymbol.Count; i++) {
			position = positionsSymbol[i];
			items.Add (dictPositionSymbol[position]);
		}
		
		return items;
	}

	#region InitWordContainersCurrentLevel
	
	public override void InitWordContainersCurrentLevel()
	{
		// 0 初始化普通单词容器、选项单词容器及其相关容器
		wordNamesCurrentLevel.Clear ();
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
				
				// The first ','-separated field of each '|' item is read as a symbol in the loop
				// below.
				string symbols = GetRandomSymbolsString(phonogram, symbolsLength2, singleVowels);
				
				dictSymbolsCurrentLevel.Add(wordName, symbols);
			}
			
			// wordNamesCurrentLevelPlusX
			if (level == currentLevel + Common.downloadAndioLevelCountPlus && !wordNamesCurrentLevelPlusX.Contains (wordName)) {
				wordNamesCurrentLevelPlusX.Add (wordName);
			}
		}
		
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
		
		pool.AddRange(new string[] {"ð", "∫", "θ", "ʒ", "s", "f"});
		// Filler is drawn until the option count equals countCol * countRow. Random.Range's int
		// overload excludes pool.Count - 1.
		while (true) {
			
			// 判断符号数量与初始的选项单词符号数量够不够 不够继续填充符号容器
			if (allSymbolsCurrentLevel.Count == countCol * countRow) {
				break;
			}
			
			int ran = UnityEngine.Random.Range (0, pool.Count - 1);
			
			// 随机出的count个符号去符号池中取值 直到allSymbol集合长度为选项单词符号数量
			string symbol = pool [ran];
			// Only pool symbols that have an entry in GetDictSameSymbols are used as filler, so
			// the look-alike lookup below always finds its key.
			if (!GetDictSameSymbols().ContainsKey(symbol)) {
				continue;
			}
			// A symbol is skipped if it or its look-alike partner is already an option.
			if (allSymbolsCurrentLevel.Contains (symbol) || allSymbolsCurrentLevel.Contains (GetDictSameSymbols()[symbol])) {
				continue;
			}

			allSymbolsCurrentLevel.Add (symbol);
		}
	}

	#endregion
	
	public override void EnterNextLevel()
	{
		// VIP被屏蔽生词关卡 (跳过最后一关)
		if (!Common.IsVIP () && currentLevel >= Common.newWordsLevelLockedFrom 
		    && countLevel != Common.newWordsLevelLockedFrom - 1) {
			
			ShowVIPRegister();
			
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
	/// Enters the game.
	/// </summary>
	public override void EnterGame(int level)
	{	
		// Only the level and the panel are set here. dictNewWords keeps whatever grouping it
		// already holds.
		currentLevel = level;
		
		// 游戏界面入动画
		PlayPanelInAnimation ();
		
	}
	
	/// <summary>
	/// Inits the word pass panel.
	/// </summary>
	protected override void InitWordPassPanel()
	{
		base.InitWordPassPanel ();
	}
	
	/// <summary>
	/// Plaies the medal animation.
	/// </summary>
	public override void PlayMedalAnimation()
	{
		return;
	}
	
	public override void UpdateDictWordNames()
	{
		// Here the finished word is read from currentWord, while the graded subclass reads
		// correctSelectedWord.
		if (dictWordNamesCurrentLevel.ContainsKey (currentWord)) {
			dictWordNamesCurrentLevel [currentWord] = false;
			dictNewWordsRemain[currentWord] = false;
		}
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

	/// <summary>
	/// Gets the levels complete message.
	/// </summary>
	/// <returns>The levels complete message.</returns>
	protected override string GetLevelsCompleteMessage ()
	{
		string modeName = Common.GetModeName (modeIndex).Replace (" ", string.Empty);
		
		string message = string.Format ("已完成所有{0}音标生词关卡。", modeName);
		
		return message;
	}
	
	/// <summary>
	/// Clears the on return.
	/// </summary>
	public override void ClearOnReturn()
	{
		isButtonClickValid = true;
		
		// The option buttons are removed by ClearButtons before the pass panel is cleared and
		// hidden.
		ClearButtons ();

		gameManager.wordPassPanel.GetComponent<WordPass> ().DestroyPassedWordButtons ();
		gameManager.wordPassPanel.GetComponent<WordPass> ().Hide ();
	}
	
	/// <summary>
	/// Clears the containers.
	/// </summary>
	public override void ClearContainers()
	{
		base.ClearContainers ();
		
		// The static grouping and remaining map are cleared as well, because they live outside the
		// base containers.
		dictNewWords.Clear ();
		dictNewWordsRemain.Clear ();
		
	}
	
	#endregion 方法 end
}
