/*
 * Runs a timed word-building competition in which the player rebuilds words from their parts. When
 * the screen slides in, it loads the word list for the chosen degree, picks a fixed number of
 * distinct levels at random, and precomputes each level's word lists, split flag, column count and
 * split candidates. Each round lays out one column per word part, with one button per candidate.
 * The player picks one button in each column: a correct word is marked found, its buttons fade out
 * and the remaining buttons slide together. When a level has no words left, the next round starts;
 * after the last round the countdown ends, the best time is saved and possibly submitted, and the
 * result panel opens. Level data lives in static fields behind lazily created properties, so every
 * instance shares it until it is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Competition : MonoBehaviour {

	public GameManager gameManager;
	public string displayFrom;
	public GameObject returnButton;
	public GameObject headerText;
	public GameObject descriptionText;
	public GameObject countDownText;
	public GameObject wordText;
	public GameObject wordShakeText;
	public GameObject remainText;
	public GameObject pauseImage;
	public GameObject translationScrollView;
	public GameObject rootWordPanel;
	public GameObject partWordImage;
	public GameObject partWordButton;
	public GameObject translationText;
	public GameObject newScoreText;
	public GameObject tipQuitCompetitionPanel;
	/// <summary>
	/// Selects the word resource, mode name, proportion string, best-time key and ranking entry for
	/// this competition.
	/// </summary>
	public int degreeIndex;
	/// <summary>
	/// Highest word level kept from the word file; InitWordContainers overwrites it from the game
	/// manager's mode parameters.
	/// </summary>
	public int countFrequentLevel;

	/// <summary>
	/// Zero-based index into randomLevels for the round being played; reaching randomLevels.Count
	/// ends the competition.
	/// </summary>
	int round;
	int currentLevel;
	int panelCount;
	/// <summary>
	/// Vertical gap between buttons, set by AddButtonsPartWord and reused by
	/// AdjustPositionOfRestButtons to shift buttons by one slot.
	/// </summary>
	public float edgeVertical;
	public float heightButton;
	/// <summary>
	/// Candidates for the current level, indexed [candidate][column], so each inner list holds one
	/// part per column.
	/// </summary>
	List<List<string>> splitedRandomWords;
	List<string> wordNames;
	/// <summary>
	/// This is the same dictionary object as the current level's entry in
	/// dictDictWordNamesCurrentLevels, so setting a word to false here also lowers GetRemainCount.
	/// </summary>
	Dictionary<string, bool> dictWordNamesCurrentLevel;
	/// <summary>
	/// Column objects in left-to-right order; list index i matches part index i and
	/// PartWordImage.index.
	/// </summary>
	public List<GameObject> partWordImages = new List<GameObject>();
	public List<GameObject> partWordButtons = new List<GameObject>();

	/// <summary>
	/// These static containers are shared by every Competition instance and keep their contents
	/// between visits until they are cleared.
	/// </summary>
	static List<int> m_RandomLevels;
	static List<string[]> m_Words;
	static List<int> m_Levels1; // whose length < Common.wordLengthToSeperate
	static List<int> m_Levels2; // whose length >= Common.wordLengthToSeperate
	static Dictionary<int, List<string[]>> m_DictWordsCurrentLevels;
	static Dictionary<int, List<string>> m_DictWordNamesCurrentLevels;
	/// <summary>
	/// Per level, maps each word to true until the player finds it, then to false.
	/// </summary>
	static Dictionary<int, Dictionary<string, bool>> m_DictDictWordNamesCurrentLevels;
	static Dictionary<int, List<List<string>>> m_DictSplitedWordsCurrentLevels;
	static Dictionary<int, bool> m_DictIsSplitValid;
	static Dictionary<int, int> m_PanelCount;

	/// <summary>
	/// Resting positions of the buttons as [column][button], recorded after the intro and after
	/// every slide, so a shake can return each button to its slot.
	/// </summary>
	public List<List<Vector2>> positions; // for animation on word incorrect  
	string correctSelectedWord;
	Vector2 positionWordText; // for animation on word incorrect
	/// <summary>
	/// Its value when the last round ends is saved as a best-time candidate and handed to the
	/// result panel.
	/// </summary>
	public double totalMilliseconds;

	void Start() {

	}

	void Update() {

	}

	/// <summary>
	/// Each property creates its static container on first access, so callers never get null.
	/// </summary>
	public List<int> randomLevels {
		get {
			if(m_RandomLevels == null)
			{
				m_RandomLevels = new List<int>();
			}
			return m_RandomLevels;
		}
	}

	public List<string[]> words {
		get {
			if(m_Words == null)
			{
				m_Words = new List<string[]>();
			}
			return m_Words;
		}
	}
	
	public List<int> levels1 {
		get {
			if(m_Levels1 == null)
			{
				m_Levels1 = new List<int>();
			}
			return m_Levels1;
		}
	}

	public List<int> levels2 {
		get {
			if(m_Levels2 == null)
			{
				m_Levels2 = new List<int>();
			}
			return m_Levels2;
		}
	}

	public Dictionary<int, List<string[]>> dictWordsCurrentLevels
	{
		get	{
			if(m_DictWordsCurrentLevels == null) {
				m_DictWordsCurrentLevels = new Dictionary<int, List<string[]>>();
			}
			return m_DictWordsCurrentLevels;
		}
	}

	public Dictionary<int, List<string>> dictWordNamesCurrentLevels
	{
		get	{
			if(m_DictWordNamesCurrentLevels == null) {
				m_DictWordNamesCurrentLevels = new Dictionary<int, List<string>>();
			}
			return m_DictWordNamesCurrentLevels;
		}
	}

	public Dictionary<int, Dictionary<string, bool>> dictDictWordNamesCurrentLevels
	{
		get	{
			if(m_DictDictWordNamesCurrentLevels == null) {
				m_DictDictWordNamesCurrentLevels = new Dictionary<int, Dictionary<string, bool>>();
			}
			return m_DictDictWordNamesCurrentLevels;
		}
	}

	public Dictionary<int, List<List<string>>> dictSplitedWordsCurrentLevels
	{
		get	{
			if(m_DictSplitedWordsCurrentLevels == null) {
				m_DictSplitedWordsCurrentLevels = new Dictionary<int, List<List<string>>>();
			}
			return m_DictSplitedWordsCurrentLevels;
		}
	}

	public Dictionary<int, bool> dictIsSplitValid 
	{
		get	{
			if(m_DictIsSplitValid == null) {
				m_DictIsSplitValid = new Dictionary<int, bool>();
			}
			return m_DictIsSplitValid;
		}
	}

	public Dictionary<int, int> dictPanelCount 
	{
		get	{
			if(m_PanelCount == null) {
				m_PanelCount = new Dictionary<int, int>();
			}
			return m_PanelCount;
		}
	}

	/// <summary>
	/// Reads the text resource named CompWords plus the degree name. Records are separated by '#'
	/// and fields by '$', and the field positions come from the Common.indexOf constants. Words
	/// whose level exceeds countFrequentLevel are dropped. Every distinct remaining level is filed
	/// under levels1 or levels2 by the length of that word, so a level holding both short and long
	/// words lands in both lists.
	/// </summary>
	public void InitWordContainers() {
		words.Clear();
		levels1.Clear();
		levels2.Clear();
		countFrequentLevel = gameManager.dictWordModeParams["CountFrequentLevel" + degreeIndex];
		TextAsset file = Resources.Load("CompWords" + Common.GetDegreeName(degreeIndex)) as TextAsset;
		string[] wordsWithProperties = file.text.Split('#');
		string[] word;
		string wordSplitedStr;
		int levelOfThisWord;
		int iWordOfWord = Common.indexOfWord;
		int iLevelOfWord = Common.indexOfLevel;
		int iFrequentOfWord = Common.indexOfFrequent;
		for(int i = 0; i < wordsWithProperties.Length; i++) {
			word = wordsWithProperties[i].Split('$');
			wordSplitedStr = word[iWordOfWord];
			// int.Parse throws if the level field is not an integer.
			levelOfThisWord = int.Parse(word[iLevelOfWord]);
			if(levelOfThisWord > countFrequentLevel) {
				continue;
			}
			words.Add(word);
			// For example, if wordLengthToSeperate were 6, a 4-letter word's level goes to levels1
			// and a 7-letter word's level to levels2.
			if(wordSplitedStr.Length < Common.wordLengthToSeperate) {
				if(!levels1.Contains(levelOfThisWord)) {
					levels1.Add(levelOfThisWord);
				}
			} else {
				if(!levels2.Contains(levelOfThisWord)) {
					levels2.Add(levelOfThisWord);
				}					
			}
		}
	}

	/// <summary>
	/// Builds a word list, a word-name list and a found-flag dictionary for each chosen level,
	/// keeping file order. dictDictWordNamesCurrentLevels is not cleared here, so ClearContainers
	/// must have emptied it beforehand or Add throws for a repeated level.
	/// </summary>
	void InitParamsContainers() {
		dictWordNamesCurrentLevels.Clear();
		dictWordsCurrentLevels.Clear();
		dictPanelCount.Clear();
		int levelOfThisWord;
		List<string> tmpNames;
		List<string[]> tmpWords;
		Dictionary<string, bool> tmpDictWordNames;
		for(int i = 0; i < randomLevels.Count; i++) {
			levelOfThisWord = randomLevels[i];
			tmpNames = new List<string>();
			dictWordNamesCurrentLevels.Add(levelOfThisWord, tmpNames);
			tmpWords = new List<string[]>();
			dictWordsCurrentLevels.Add(levelOfThisWord, tmpWords);
			tmpDictWordNames = new Dictionary<string, bool>(); 
			dictDictWordNamesCurrentLevels.Add(levelOfThisWord, tmpDictWordNames);
		}
		int iWordOfWord = Common.indexOfWord;
		int iLevelOfWord = Common.indexOfLevel;
		string[] word;
		string wordSplitedStr;
		for(int i = 0; i < words.Count; i++) {
			word = words[i];
			wordSplitedStr = word[iWordOfWord];
			levelOfThisWord = int.Parse(word[iLevelOfWord]);
			if(randomLevels.Contains(levelOfThisWord)) {
				dictWordsCurrentLevels[levelOfThisWord].Add(word);
				dictWordNamesCurrentLevels[levelOfThisWord].Add(wordSplitedStr);
				// Dictionary.Add throws if the same word appears twice within one level.
				dictDictWordNamesCurrentLevels[levelOfThisWord].Add(wordSplitedStr, true);
			}
		}
	}

	void InitTransforms() {
		positionWordText = wordText.transform.position; // for animation on word incorrect
	}
	
	/// <summary>
	/// With no proportion string, levels are drawn uniformly from 0 to countFrequentLevel;
	/// Random.Range's int upper bound is exclusive, hence the +1. Otherwise only the first number
	/// of the 'a:b' string is used: for example, '2:3' with countCompetitionLevels 5 takes 2 levels
	/// from levels1 and 3 from levels2. Each loop rejects repeats and ends only after enough
	/// distinct levels have been drawn.
	/// </summary>
	public void GenerateRandomLevels() {
		randomLevels.Clear();
		string proportionByWordLength = Common.GetPropotionByWordLength(degreeIndex);
		// no proportional random level
		if(proportionByWordLength == string.Empty) {
			do {
				int level = UnityEngine.Random.Range(0, countFrequentLevel+1);
				if(randomLevels.Contains(level)) {
					continue;
				} else {
					randomLevels.Add(level);
				}
			} while(randomLevels.Count < Common.countCompetitionLevels);
			return;
		}

		// random with proportional level
		string[] props = proportionByWordLength.Split(':');
		int countLevels1 = int.Parse(props[0]);
		int countLevels2 = Common.countCompetitionLevels - countLevels1;

		int i;
		while(randomLevels.Count < countLevels1) {
			i = UnityEngine.Random.Range(0, levels1.Count);
			int level = levels1[i];
			if(randomLevels.Contains(level)) {
				continue;
			} else {
				randomLevels.Add(level);
			}
		}

		while(randomLevels.Count < Common.countCompetitionLevels) {
			i = UnityEngine.Random.Range(0, levels2.Count);
			int level = levels2[i];
			// Contains checks the whole list, so a level already taken from levels1 is rejected
			// here too.
			if(randomLevels.Contains(level)) {
				continue;
			} else {
				randomLevels.Add(level);
			}
		}
	}

	/// <summary>
	/// Takes the split flag from the first word of each chosen level; '1' means true and any other
	/// integer means false. Every chosen level must hold at least one word, or the [0] index
	/// throws.
	/// </summary>
	void SetIsSplitValid() {
		dictIsSplitValid.Clear();
		int iIsValidOfWord = Common.indexOfSplitValid;
		string[] wordInfos;
		for(int i = 0; i < randomLevels.Count; i++) {
			int level = randomLevels[i];
			wordInfos = dictWordsCurrentLevels[level][0]; // we just check first item
			int isSplitValid = int.Parse(wordInfos[iIsValidOfWord]);
		 	bool isValid = isSplitValid == 1? true : false;
			dictIsSplitValid.Add(level, isValid);
		}	
	}

	/// <summary>
	/// The column count for a level comes from the length of its longest word; GetSplitWordsByLevel
	/// needs it.
	/// </summary>
	void SetPanelCounts() {
		dictPanelCount.Clear();
		for(int i = 0; i < randomLevels.Count; i++) {
			int level = randomLevels[i];
			int maxWordLength = Common.GetMaxWordLength(dictWordNamesCurrentLevels[level]);
			int count = Common.GetPanelCount(maxWordLength);
			dictPanelCount.Add(level, count);
		}
	}

	void SetSplitedWordsCurrentLevels() {
		dictSplitedWordsCurrentLevels.Clear();
		for(int i = 0; i < randomLevels.Count; i++) {
			int level = randomLevels[i];
			List<List<string>> tmp = GetSplitWordsByLevel(level);
			dictSplitedWordsCurrentLevels.Add(level, tmp);
		}
	}

	/// <summary>
	/// SplitWord is configured entirely through static fields, which are overwritten on each call,
	/// so they must all be set before SetSplitedWords runs. Each result string is a space-separated
	/// list of parts, copied into a new list: for example, 'ab cd ef' becomes ["ab","cd","ef"].
	/// </summary>
	List<List<string>> GetSplitWordsByLevel(int level) {
		SplitWord.degree = Common.GetDegreeName(degreeIndex);
		SplitWord.isSplitValid = dictIsSplitValid[level];
		SplitWord.panelCount = dictPanelCount[level];
		SplitWord.idleWordCount = Common.idleWordCountOfCompetition;
		SplitWord.wordsByLevel = dictWordNamesCurrentLevels[level];
		SplitWord.wordsTotal = gameManager.wordsTotal;
		SplitWord.subsetWordsTotal1 = gameManager.subsetWordsTotal1;
		SplitWord.subsetWordsTotal2 = gameManager.subsetWordsTotal2;
		SplitWord.SetSplitedWords();
		List<List<string>> results = new List<List<string>>();
		List<string> part;
		List<string> splitedWords = SplitWord.splitedWords;
		for(int i = 0; i < splitedWords.Count; i++) {
			part = new List<string>();
			string[] parts = splitedWords[i].Split(' ');
			for(int j = 0; j < parts.Length; j++) {
				part.Add(parts[j]);
			}
			results.Add(part);
		}
		return results;
	}

	void SetTexts() {
		string mode = Common.GetModeName(degreeIndex);
		// The header is a fixed prefix followed by the mode name with its spaces removed.
		headerText.GetComponent<Text>().text = "擂台-" + mode.Replace(" ", string.Empty);
		Common.SetFontSize(headerText, 0.8f);
		Common.SetFontSize(countDownText, 0.7f);
		Common.SetFontSize(wordText, 0.8f);
		translationText.GetComponent<Text>().text = string.Empty;
		Common.SetFontSize(translationText, 0.09f);
	}

	/// <summary>
	/// Places the panel one half-screen left of centre and tweens its x to the middle in 0.3
	/// seconds. The round data is built only after that tween completes, in a fixed order, because
	/// each step reads containers the previous one filled: words, random levels, per-level lists,
	/// split flags, column counts (which the split needs), splits, the cached word-text position,
	/// and finally round 0.
	/// </summary>
	public void PlayInAnimation() {
		SetTexts();
		tipQuitCompetitionPanel.SetActive(false);
		pauseImage.SetActive(false);
		gameManager.display = "Competition";
		gameObject.SetActive(true); 
		Vector2 position = new Vector2((-Screen.width / 2), (Screen.height / 2));
		gameObject.transform.position = position;
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {
			gameManager.ShowBannerAd();
			round = 0;
			InitWordContainers();
			GenerateRandomLevels();
			InitParamsContainers();
			SetIsSplitValid();
			SetPanelCounts();
			SetSplitedWordsCurrentLevels();
			InitTransforms();
			EnterLevel();
		});
	}

	/// <summary>
	/// Copies the current level's cached data into the instance fields that layout and click
	/// handling use. The countdown starts only in round 0, so a single timer runs across all
	/// rounds.
	/// </summary>
	void EnterLevel() {
		currentLevel = randomLevels[round];
		panelCount = dictPanelCount[currentLevel];
		splitedRandomWords = dictSplitedWordsCurrentLevels[currentLevel];
		wordNames = dictWordNamesCurrentLevels[currentLevel];
		dictWordNamesCurrentLevel = dictDictWordNamesCurrentLevels[currentLevel];
		wordText.GetComponent<Text>().text = string.Empty;
		wordShakeText.GetComponent<Text>().text = string.Empty;
		translationText.GetComponent<Text>().text = string.Empty;
		if(round == 0) {
			countDownText.GetComponent<CountDown>().StartCountDown();
		}
		// Requests audio for each of the level's words, so the word can be played when the player
		// finds it.
		DownloadWordAudio();
		InitLayout();
		PlayPartWordImagesInAnimation();
	}

	void DownloadWordAudio() {
		string word;
		for(int i = 0; i < wordNames.Count; i++) {
			word = wordNames[i];
			gameManager.DownloadWordAudio(word);
		}
	}

	public void InitLayout() {
		// The columns and buttons must exist before SetTextOfButtons can label them.
		AddPanelsAndButtons();
		SetTextOfButtons();
	}

	public void PlayOutAnimation() {
		// Restores the display name of the screen that opened the competition.
		gameManager.display = displayFrom;
		descriptionText.GetComponent<Text>().text = string.Empty;
		ClearContainers();
		gameManager.HideBannerAd();
	}

	/// <summary>
	/// Destroys the buttons before the columns, then empties the shared level data.
	/// dictWordNamesCurrentLevel must have been set by EnterLevel, or its Clear throws.
	/// </summary>
	public void ClearContainers() {
		DestroyPartWordButtons();
		DestroyPartWordImages();
		dictDictWordNamesCurrentLevels.Clear();
		dictIsSplitValid.Clear();
		dictPanelCount.Clear();
		dictSplitedWordsCurrentLevels.Clear();
		dictWordNamesCurrentLevel.Clear();
		dictWordNamesCurrentLevels.Clear();
		dictWordsCurrentLevels.Clear();
	}

	/// <summary>
	/// Button j in column i shows part i of candidate order[j], so the order values must lie in
	/// 0..Count-1. Each column shuffles the previous column's order, so a row of buttons does not
	/// spell one word. For example, with 3 candidates, column 0 might show parts of candidates 2,
	/// 0, 1 from top to bottom.
	/// </summary>
	void SetTextOfButtons() {
		List<GameObject> buttons;
		List<int> orders = Common.GetOrderSequence(splitedRandomWords.Count - 1);
		for(int i = 0; i < panelCount; i++) {
			buttons = partWordImages[i].gameObject.GetComponent<PartWordImage>().buttons;
			List<int> randomOrders = Common.GetRandomSequence(orders, buttons.Count - 1);
			orders = randomOrders;
			Text text;
			for(int j = 0; j < buttons.Count; j++) {
				text = buttons[j].gameObject.GetComponentInChildren<Text>();
				int order = randomOrders[j];
				text.text = splitedRandomWords[order][i];
			}
		}
	}

	/// <summary>
	/// Each column is 1/4.2 of the root width, and the leftover width is split into panelCount+1
	/// equal gaps. For example, a root 840 wide with 3 columns gives columns 200 wide and gaps of
	/// 60, so the left insets are 60, 320 and 580. The top and bottom margins are each 1/40 of the
	/// height. Columns are created inactive; the intro animation activates them.
	/// </summary>
	void AddPanelsAndButtons() {
		float widthRootPanel = Common.GetWidth(rootWordPanel.GetComponent<RectTransform>());
		float heightRootPanel = Common.GetHight(rootWordPanel.GetComponent<RectTransform>());
		float widthCardPanel = widthRootPanel / 4.2f;
		float edgeHorizontal = (widthRootPanel - widthCardPanel * panelCount) / (panelCount + 1);  
		float edgeVerticalCard = heightRootPanel / 40;
		float heightCardPanel = heightRootPanel - edgeVerticalCard * 2;
		GameObject partWordImageObj;
		for(int i = 0; i < panelCount; i++) {
			partWordImageObj = GameObject.Instantiate(partWordImage) as GameObject;
			partWordImageObj.transform.SetParent(rootWordPanel.transform, false);
			partWordImageObj.SetActive(false);
			partWordImageObj.GetComponent<PartWordImage>().index = i;
			partWordImages.Add(partWordImageObj);
			RectTransform rectTransform = partWordImageObj.GetComponent<RectTransform>();
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthCardPanel);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightCardPanel);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgeHorizontal + (edgeHorizontal + widthCardPanel) * i , widthCardPanel);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, edgeVerticalCard, heightCardPanel);
			AddButtonsPartWord(partWordImageObj);
		}
	}

	/// <summary>
	/// Adds one button per candidate, each 1/8 of the column height, with the remaining height
	/// split into buttonsCount+1 gaps. For example, a column 800 high with 5 buttons gives buttons
	/// 100 high, gaps of 50 and top insets of 50, 200, 350, 500 and 650. Every column has the same
	/// size, so the shared fields end up with the same values.
	/// </summary>
	void AddButtonsPartWord(GameObject imagePartObj) {
		float imagePartWidth = Common.GetWidth(imagePartObj.GetComponent<RectTransform>());
		float imagePartHeight = Common.GetHight(imagePartObj.GetComponent<RectTransform>());
		int buttonsCount = splitedRandomWords.Count;
		float edgeHorizontal = imagePartWidth / 11;
		float widthButton = imagePartWidth - edgeHorizontal * 2;
		heightButton = imagePartHeight / 8;
		edgeVertical = (imagePartHeight - heightButton * buttonsCount) / (buttonsCount + 1);
		GameObject partWordButtonObj;
		for(int i = 0; i < buttonsCount; i++) {
			partWordButtonObj = GameObject.Instantiate(partWordButton) as GameObject;
			partWordButtonObj.SetActive(false);
			InitButtonEvent(partWordButtonObj.GetComponent<Button>());
			partWordButtonObj.GetComponent<PartWordButton>().gameManager = gameManager;
			partWordButtonObj.transform.SetParent(imagePartObj.transform, false);
			partWordButtonObj.GetComponent<PartWordButton>().fatherContainer = imagePartObj;
			partWordButtonObj.GetComponent<PartWordButton>().index = i;
			imagePartObj.GetComponent<PartWordImage>().buttons.Add(partWordButtonObj);
			partWordButtons.Add(partWordButtonObj);
			RectTransform rectTransform = partWordButtonObj.GetComponent<RectTransform>();
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgeHorizontal, widthButton);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, edgeVertical + (heightButton + edgeVertical) * i, heightButton);
		}
	}

	/// <summary>
	/// The first column slides in from the left edge. With two columns the second slides in from
	/// the right; with three the middle one fades in and the third slides in from the right. The
	/// button intro is chained to the completion of the rightmost column's tween.
	/// </summary>
	void PlayPartWordImagesInAnimation() {
		GameObject imagePart0 = partWordImages[0];
		imagePart0.SetActive(true);
		float width = imagePart0.GetComponent<RectTransform>().rect.width;
		Vector2 position0 = imagePart0.transform.position;
		Vector2 position0Left = new Vector2(-width, position0.y);
		imagePart0.transform.position = position0Left;
		Vector2 position0To = position0;
		imagePart0.GetComponent<RectTransform>().DOMove(position0To, 0.5f);
		int i;
		if(partWordImages.Count == 2) {
			i = 1;
			GameObject imagePart1 = partWordImages[i];
			imagePart1.SetActive(true);
			width = imagePart1.GetComponent<RectTransform>().rect.width;
			Vector2 position1 = imagePart1.transform.position;
			Vector2 position1Right = new Vector2(Screen.width + width, position1.y);
			imagePart1.transform.position = position1Right;
			Vector2 position1To = position1;
			imagePart1.GetComponent<RectTransform>().DOMove(position1To, 0.5f).OnComplete(PlayPartWordButtonsInAnimation);
		}

		if(partWordImages.Count == 3) {
			i = 1;
			GameObject imagePart1 = partWordImages[i];
			imagePart1.SetActive(true);
			Common.ResetAlpha(imagePart1, 0);			
			imagePart1.GetComponent<Image>().DOFade(1, 0.5f);

			i = 2;
			GameObject imagePart2 = partWordImages[i];
			imagePart2.SetActive(true);
			width = imagePart2.GetComponent<RectTransform>().rect.width;
			Vector2 position2 = imagePart2.transform.position;
			Vector2 position2Right = new Vector2(Screen.width + width, position2.y);
			imagePart2.transform.position = position2Right;
			Vector2 position2To = position2;
			imagePart2.GetComponent<RectTransform>().DOMove(position2To, 0.5f).OnComplete(PlayPartWordButtonsInAnimation);
		}
	}

	/// <summary>
	/// Resting positions are captured before any button moves. Each button's fade starts at
	/// (buttons.Count - j) * 0.1 seconds, so the bottom button appears first: with 5 buttons, the
	/// bottom starts at 0.1 and the top at 0.5. Once every fade finishes, the remaining-word count
	/// and the round description are played.
	/// </summary>
	void PlayPartWordButtonsInAnimation() {
		positions = new List<List<Vector2>>();
		for(int i = 0; i < partWordImages.Count; i++) {
			List<Vector2> positionPart = new List<Vector2>();
			List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;
			for(int j = 0; j < buttons.Count; j++) {
				positionPart.Add(buttons[j].transform.position);
			}
			positions.Add(positionPart);
		}
		if(positions.Count == 0) {
			Debug.Log("no position in PlayPartWordButtonsAnimation.");
		}
		Sequence sequence = DOTween.Sequence();
		for(int i = 0; i < partWordImages.Count; i++) {
			List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;
			for(int j = 0; j < buttons.Count; j++) {
				buttons[j].SetActive(true);
				Common.ResetAlpha(buttons[j], 0);
				Common.ResetTextAlpha(buttons[j].GetComponentInChildren<Text>(), 0);
				Tweener tweener = buttons[j].GetComponent<Image>().DOFade(1, 0.5f);
				sequence.Insert((buttons.Count - j) * 0.1f, tweener);
				tweener = buttons[j].GetComponentInChildren<Text>().DOFade(1, 0.5f);
				sequence.Insert((buttons.Count - j) * 0.1f, tweener);
			}
		}
		sequence.OnComplete(() => {
			int remainCount = GetRemainCount();
			remainText.GetComponent<RestText>().PlayTextAnimation(remainCount);
			string descriptionStr = GetDescriptionString();
      		Description descriptionObj = descriptionText.GetComponent<Description>();
      		descriptionObj.gameManager = gameManager;
      		descriptionObj.PlayTextAnimation(descriptionStr);
		});
	}

	/// <summary>
	/// The format argument is the number of words in the current level; the last round uses a
	/// different closing sentence.
	/// </summary>
	string GetDescriptionString() {
		string descriptionStr = string.Empty;
		if(round < Common.countCompetitionLevels - 1) {
			descriptionStr = string.Format("本轮包含<b>{0}</b>个正确的单词，选出正确的单词进入下一轮。", wordNames.Count);
		} else {
			descriptionStr = string.Format("本轮包含<b>{0}</b>个正确的单词，选出正确的单词结束本次比赛。", wordNames.Count);
		}
		return descriptionStr;
	}

	void InitButtonEvent(Button button) {
		EventTriggerListener.Get(button.gameObject).onClick = OnButtonClick;
	}

	/// <summary>
	/// Clicks are ignored while an overlay panel is showing. Otherwise the click toggles the
	/// button's selection, fades out the description and updates the preview.
	/// </summary>
	void OnButtonClick(GameObject go)	{
		if(!IsClickValid()) {
			return;
		}
		Common.PlaySoundAudio("word_select");
		go.GetComponent<PartWordButton>().SwitchSelect();
		descriptionText.GetComponent<Description>().FadeOut();
		ShowPartWords(go);
	}

	public bool IsClickValid() {
		if(gameManager.wordPassPanel.GetComponent<WordPass>().isShowing ||
			gameManager.tipPanelRegister.GetComponent<TipRegister>().isShowing ||
			tipQuitCompetitionPanel.GetComponent<TipQuitCompetition>().isShowing) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns the selected buttons in column order, top to bottom within each column;
	/// AdjustPositionOfRestButtons relies on this order.
	/// </summary>
	List<GameObject> GetSelectedButtons() {
		List<GameObject> selectedButtons = new List<GameObject>();
		for(int i = 0; i < partWordImages.Count; i++) {
			GameObject imagePartObj = partWordImages[i];
			for(int j = 0; j < imagePartObj.GetComponent<PartWordImage>().buttons.Count; j++) {
				GameObject buttonPartObj = imagePartObj.GetComponent<PartWordImage>().buttons[j];
				if(buttonPartObj.GetComponent<PartWordButton>().selected) {
					selectedButtons.Add(buttonPartObj);
				}
			}
		}
		return selectedButtons;
	}

	/// <summary>
	/// Joins the texts of all selected buttons, even when not every column has a selection, and
	/// shows the result at half alpha as a preview.
	/// </summary>
	void ShowPartWords(GameObject go) {
		wordText.GetComponent<Text>().text = string.Empty;
		Common.ResetTextAlpha(wordShakeText.GetComponent<Text>(), 0.5f);
		List<GameObject> selectedButtons = GetSelectedButtons();
		if(selectedButtons.Count == 0) {
			wordShakeText.GetComponent<Text>().text = string.Empty;
		}
		string selectedWord = string.Empty;
		for(int i = 0; i < selectedButtons.Count; i++) {
			selectedWord += selectedButtons[i].GetComponentInChildren<Text>().text;
		}
		wordShakeText.SetActive(true);
		Common.SetFontSize(wordShakeText, 0.5f);
		wordShakeText.GetComponent<Text>().text = selectedWord;
		ShowSelectedWord(go);
	}

	/// <summary>
	/// Reads each column's selectedPartWord. Returns null if any column has no selection, or if the
	/// joined parts are not one of the level's words.
	/// </summary>
	string GetCorrectSelectedWord() {
		string selectedPartWord;
		StringBuilder selectedWordBuilder = new StringBuilder();
		for(int i = 0; i < partWordImages.Count; i++) {
			selectedPartWord = partWordImages[i].gameObject.GetComponent<PartWordImage>().selectedPartWord;
			if(selectedPartWord == string.Empty) {
				return null;
			} else {
				selectedWordBuilder.Append(selectedPartWord);
			}
		}
		string selectedWord = selectedWordBuilder.ToString();
		if(wordNames.Contains(selectedWord)) {
			return selectedWord;
		}
		return null;
	}

	/// <summary>
	/// Deselecting does nothing here. A wrong word shakes only once every column has a selection. A
	/// correct word is shown with its translation while the chosen buttons fade for 0.2 seconds;
	/// then its audio plays, the word is marked found, the column selections reset, the counter
	/// updates and the remaining buttons slide together.
	/// </summary>
	void ShowSelectedWord(GameObject go) {
		if(!go.GetComponent<PartWordButton>().selected) {
			return;
		}
		List<GameObject> selectedButtons = GetSelectedButtons();
		correctSelectedWord = GetCorrectSelectedWord();
		// selected word is not correct, yet
		if(correctSelectedWord == null) {
			// partWords not fully selected yet
			if(selectedButtons.Count != partWordImages.Count) {
				return;
			}
			ShakeOnWordIncorrect();
		} else { // selected word is correct
			wordShakeText.SetActive(false);
			wordText.SetActive(true);
			Text wordTextUI = wordText.GetComponent<Text>();
			wordTextUI.text = correctSelectedWord;
			Common.SetFontSize(wordText, 0.5f);
			wordText.GetComponent<Text>().DOFade(Common.wordTransparent, 0.5f);
			PlayTranslationAnimation();
			Tweener tweener;
			Sequence sequence = DOTween.Sequence();
			foreach(GameObject selectedButton in selectedButtons) {
				selectedButton.GetComponentInChildren<Text>().DOFade(0, 0.2f);
				tweener = selectedButton.GetComponent<Image>().DOFade(0, 0.2f);
				sequence.Insert(0, tweener);
			}
			sequence.OnComplete(() => { 
				gameManager.PlayWordAudio(correctSelectedWord, 0f, true);
				if(dictWordNamesCurrentLevel.ContainsKey(correctSelectedWord)) {
					dictWordNamesCurrentLevel[correctSelectedWord] = false;
				}
				RestoreParams();
				UpdateRestText();
				AdjustPositionOfRestButtons(selectedButtons);
				Sequence sequence2 = DOTween.Sequence();
				foreach(GameObject selectedButton in selectedButtons) {
					tweener = selectedButton.GetComponentInChildren<Text>().DOFade(0, 0.5f);
					sequence2.Insert(0, tweener);
				}
				sequence2.OnComplete(() => {
					// The buttons are destroyed only after the second fade; by then
					// AdjustPositionOfRestButtons has already removed them from their column
					// lists.
					for(int i = 0; i < selectedButtons.Count; i++) {
						Destroy(selectedButtons[i]);
					}
				});
				wordText.SetActive(true);
				wordText.GetComponent<Text>().text = correctSelectedWord;
			});
		}
	}

	void PlayTranslationAnimation() {
		// Looks the translation up in the full word list loaded for this degree.
		string translation = Common.GetTranslation(words, correctSelectedWord, false);
		translationText.GetComponent<Text>().text = translation;
	}

	/// <summary>
	/// Clears each column's selection state so the next word starts from nothing selected.
	/// </summary>
	void RestoreParams() {
		PartWordImage partImageScript;
		for(int i = 0; i < partWordImages.Count; i++) {
			partImageScript = partWordImages[i].GetComponent<PartWordImage>();
			partImageScript.isSelectedButtonByTip = false;
			partImageScript.selectedButton = null;
			partImageScript.selectedPartWord = string.Empty;
		}
	}

	void DestroyPartWordImages() {
		for(int i = 0; i < partWordImages.Count; i++) {
			Destroy(partWordImages[i]);
		}
		partWordImages.Clear();
	}

	void DestroyPartWordButtons() {
		for(int i = 0; i < partWordButtons.Count; i++) {
			Destroy(partWordButtons[i]);
		}
		partWordButtons.Clear();
	}

	void UpdateRestText() {	
		int restCount = GetRemainCount();
		remainText.GetComponent<RestText>().UpdateText(restCount);
	}

	/// <summary>
	/// Counts unfound words in the current level only; zero ends the round.
	/// </summary>
	int GetRemainCountCurrentLevel() {
		int count = 0;
		foreach(KeyValuePair<string, bool> pair in dictWordNamesCurrentLevel) {
			if(pair.Value) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Counts unfound words across every chosen level, so the displayed counter covers the whole
	/// competition.
	/// </summary>
	int GetRemainCount() {
		int count = 0;
		foreach(KeyValuePair<int, Dictionary<string, bool>> pair in dictDictWordNamesCurrentLevels) {
			foreach(KeyValuePair<string, bool> pair2 in pair.Value) {
				if(pair2.Value) {
					count++;
				}
			}
		}
		return count;
	}

	void ShakeOnWordIncorrect() {
		Common.PlaySoundAudio("comp_fail");
		List<GameObject> selectedButtons = GetSelectedButtons();
		StartCoroutine(ShakeOnWordIncorrectInTime(selectedButtons));
	}

	/// <summary>
	/// After a 0.25 second pause, the preview text shakes by 1/20 of its width and each selected
	/// button by 1/10 of its width. For example, a button 200 wide moves between -20 and +20. Each
	/// object jumps left and then tweens right, left and right in 0.1 second steps, 0.3 seconds in
	/// all. All objects then snap back to the recorded positions rather than to where they were.
	/// </summary>
	IEnumerator ShakeOnWordIncorrectInTime(List<GameObject> selectedButtons) {
		yield return new WaitForSeconds(0.25f);
		List<GameObject> objsToShake = new List<GameObject>();
		objsToShake.Add(wordShakeText);
		objsToShake.AddRange(selectedButtons);
		List<Vector2> positionOrigins = new List<Vector2>();
		Sequence sequence = DOTween.Sequence();
		for(int i = 0; i < objsToShake.Count; i++) {
			objsToShake[i].SetActive(true);
			float rate = i == 0? 20 : 10;
			GameObject obj = objsToShake[i];
			float widthObj = obj.GetComponent<RectTransform>().rect.width;
			Vector2 position;
			if(i == 0) { // wordShakeText
				position = positionWordText;
			} else { // wordButton
				PartWordImage partWordImage = obj.GetComponent<PartWordButton>().fatherContainer.GetComponent<PartWordImage>();
				List<GameObject> buttons = partWordImage.buttons;
				position = positions[partWordImage.index][obj.GetComponent<PartWordButton>().index];
			}
			positionOrigins.Add(position);
			Vector2 positionLeft = new Vector2(position.x - widthObj / rate, position.y);	
			Vector2 positionRight = new Vector2(position.x + widthObj / rate, position.y);	
			obj.transform.position = positionLeft;
			
			// shake consumes : 3 * duration
			float duration = 0.1f;
			for(int j = 0; j <= 2; j++) {
				Vector2 positionTo = j % 2 == 0? positionRight : positionLeft; // first go to right
				Tweener tweener = obj.GetComponent<RectTransform>().DOMove(positionTo, duration);
				sequence.Insert(j * duration, tweener);
			}
		}
		sequence.OnComplete(() => {
			for(int i = 0; i < objsToShake.Count; i++) {
				objsToShake[i].transform.position = positionOrigins[i];
			}
		});
	}

	/// <summary>
	/// Pairs selectedButtons[i] with column i, which relies on one selected button per column in
	/// column order. In each column, the buttons above the removed one move down one slot, by the
	/// button height plus edgeVertical, and the removed button leaves the list. For example,
	/// removing index 2 of 5 shifts buttons 0 and 1, leaving 4 buttons. Indices are renumbered at
	/// once, while the positions are refreshed only after the tween.
	/// </summary>
	void AdjustPositionOfRestButtons(List<GameObject> selectedButtons) {
		int index;
		List<GameObject> buttons;
		GameObject selectedButton;
		Sequence sequence = DOTween.Sequence();
		float duration = 0.2f;
		for(int i = 0; i < selectedButtons.Count; i++) {
			buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;
			selectedButton = selectedButtons[i];
			index = selectedButton.GetComponent<PartWordButton>().index;
			float height = selectedButton.GetComponent<RectTransform>().rect.height;
			for(int j = 0; j < index; j++) {
				float positionYTo = buttons[j].transform.position.y - (height + edgeVertical);
				Tweener tweener = buttons[j].GetComponent<RectTransform>().DOMoveY(positionYTo, duration);
				sequence.Insert(0, tweener);
			}
			buttons.Remove(selectedButton);
		}
		UpdatePartWordButtonIndex();
		sequence.OnComplete(() => {
			UpdatePositions();
			int remainCount = GetRemainCountCurrentLevel();
			if(remainCount == 0) {
				DestroyPartWordButtons();
				DestroyPartWordImages();
				wordText.GetComponent<Text>().text = string.Empty;
				wordShakeText.GetComponent<Text>().text = string.Empty;
				// The round advances only after the cleared level's objects are destroyed, because
				// EnterLevel builds fresh columns into the same lists.
				round++;
				if(round == randomLevels.Count) {
					descriptionText.GetComponent<Text>().text = "本次比赛结束！";
					Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 1);
					CountDown countDownScript = countDownText.GetComponent<CountDown>();
					countDownScript.gameManager = gameManager;
					countDownScript.EndCountDown();
                    SaveAndSubmitBestCompetitionTime(totalMilliseconds);
					CompetitionResult resultScript = gameManager.competitionResultPanel.GetComponent<CompetitionResult>();
					resultScript.gameManager = gameManager;
					resultScript.degreeIndex = degreeIndex;
					resultScript.totalMilliseconds = totalMilliseconds;
					resultScript.Show();
				} else {
					EnterLevel();
				}
			}
		});
	}

    /// <summary>
    /// PlayerPrefs returns 0 for a missing key, so 0 means no record yet; a lower time is better.
    /// The time is stored as a float, and it is submitted only when it improves the record.
    /// </summary>
    void SaveAndSubmitBestCompetitionTime(double milliseconds) {
        float currentBestTime = PlayerPrefs.GetFloat("BestTime" + degreeIndex);
        if(currentBestTime == 0 || milliseconds < currentBestTime) {
            PlayerPrefs.SetFloat("BestTime" + degreeIndex, (float)milliseconds);
            SubmitBestCompetitionTime();
        }
    }

    /// <summary>
    /// Submits only when a user id is stored, sending the stored float back as a double.
    /// </summary>
    void SubmitBestCompetitionTime() {
		string userId = PlayerPrefs.GetString("UserId");
		if(userId == string.Empty) {
			return;
		}
        double bestTime = (double)PlayerPrefs.GetFloat("BestTime" + degreeIndex);
        gameManager.GetComponent<Network>().SubmitWordCompetitionToServer(degreeIndex, userId, bestTime);
    }

	/// <summary>
	/// Renumbers the buttons in each column to 0..n-1 after a removal, so the indices match the
	/// positions lists.
	/// </summary>
	void UpdatePartWordButtonIndex() {
		for(int i = 0; i < partWordImages.Count; i++) {
			List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;
			for(int j = 0; j < buttons.Count; j++) {
				buttons[j].GetComponent<PartWordButton>().index = j;
			}
		}
	}

	/// <summary>
	/// Rebuilds the positions from the buttons' current places after they have slid, for later
	/// shakes.
	/// </summary>
	void UpdatePositions() {
		for(int i = 0; i < partWordImages.Count; i++) {
			positions[i].Clear();
			List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;
			for(int j = 0; j < buttons.Count; j++) {
				positions[i].Add(buttons[j].transform.position);
			}
		}
	}

	/// <summary>
	/// Pauses and hides the countdown before either branch. Without a stored user id, the register
	/// tip opens and the account panel is told to go on to the ranking; otherwise the ranking panel
	/// opens for this degree.
	/// </summary>
	public void OnRankingClick()
	{
		if(!IsClickValid()) {
			return;
		}
		pauseImage.SetActive(true);
		countDownText.SetActive(false);
		countDownText.GetComponent<CountDown>().PauseCountDown();
		Common.PlaySoundAudio("button_click");
		string userId = PlayerPrefs.GetString("UserId");
		if(userId == string.Empty) {
			TipRegister tipRegisterScript = gameManager.tipPanelRegister.GetComponent<TipRegister>();
			tipRegisterScript.gameManager = gameManager;
			tipRegisterScript.displayFrom = "Competition";
			gameManager.accountPanel.GetComponent<Account>().destination = "CompetitionRanking";
			tipRegisterScript.Show();
		} else {
			CompetitionRanking rankingScript = gameManager.competitionRankingPanel.GetComponent<CompetitionRanking>();
			rankingScript.gameManager = gameManager;
			rankingScript.degreeIndex = degreeIndex;
			rankingScript.displayFrom = "Competition";
			rankingScript.PlayInAnimation();
		}
	}

	/// <summary>
	/// Opens the quit confirmation and passes on the screen to return to.
	/// </summary>
	public void OnReturnClick()
	{
		if(!IsClickValid()) {
			return;
		}
		TipQuitCompetition tipQuitScript = tipQuitCompetitionPanel.GetComponent<TipQuitCompetition>();
		tipQuitScript.gameManager = gameManager;
		tipQuitScript.displayFrom = displayFrom;
		tipQuitScript.Show();
	}
}
