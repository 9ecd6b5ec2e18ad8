/*
 * Runs a timed phonetic-symbol quiz: each word of a few randomly chosen levels shows its phonetic
 * spelling with some symbols blanked out, and the player fills each blank from a grid of symbol
 * buttons. PlayInAnimation slides the panel in and then loads words, picks levels and builds the
 * per-level word lists; EnterLevel builds the button grid for one level, and EnterIndex sets up
 * one word. OnButtonClick checks each pick against the next expected symbol, and
 * FadeOutSelectedButton moves on to the next word, the next level, or the result screen. The lists
 * and dictionaries behind the lazily created properties are static, so every instance shares them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using DG.Tweening;
using EnglishTrainer;

public class SymbolCompetition : MonoBehaviour
{
	public GameManager gameManager;
	public string displayFrom;
	public GameObject returnButton;
	public GameObject headerText;
	public GameObject rankingButton;
	public GameObject descriptionText;
	public GameObject countDownText;
	public GameObject wordButton;
	public GameObject wordText;
	public GameObject phonogramText;
	public GameObject shakePhonogramText;
	public GameObject remainText;
	public GameObject pauseImage;
	public GameObject pauseButton;
	public GameObject translationScrollView;
	public GameObject rootWordPanel;
	public GameObject symbolWordButton;
	public GameObject tipQuitCompetitionPanel;

	/// <summary>
	/// Selects the resource files, the "CountFrequentLevel" parameter and the PlayerPrefs best-time
	/// key for this competition.
	/// </summary>
	public int degreeIndex;
	/// <summary>
	/// Exclusive upper bound for the level numbers GenerateRandomLevels may draw;
	/// InitWordContainers sets it from the game manager's parameters.
	/// </summary>
	public int countFrequentLevel;
	/// <summary>
	/// Index into randomLevels of the level being played; it counts up to randomLevels.Count, which
	/// ends the competition.
	/// </summary>
	private int round;
	private int currentLevel;
	public float edgeVertical;
	public float heightButton;
	/// <summary>
	/// These two point into dictWordNamesCurrentLevels and dictDictWordNamesCurrentLevels for the
	/// current level, so clearing or changing them changes those shared entries. A true flag means
	/// the word is still to be answered.
	/// </summary>
	private List<string> wordNamesCurrentLevel;
	private Dictionary<string, bool> dictWordNamesCurrentLevel;
	private string currentWord;
	private Vector2 positionPhonogramText;
	/// <summary>
	/// Scratch state that GetRandomSymbolsString resets on every call: the phonogram index of each
	/// two-character symbol, every usable symbol position, and the symbol found at each position.
	/// </summary>
	private StringBuilder sb = new StringBuilder();
	private List<int> positionsSymbol = new List<int>();
	private List<int> positionSymbolLenght2 = new List<int>();
	private Dictionary<int, string> dictPositionSymbol = new Dictionary<int, string>();
	private List<GameObject> optionButtons = new List<GameObject>();
	private List<Vector2> positionsOptionButton = new List<Vector2>();

	/// <summary>
	/// Gates symbol clicks. It is turned off during animations and after each correct pick, and
	/// turned back on when the word texts finish sliding in or the remaining buttons finish moving.
	/// </summary>
	public bool isButtonClickValid = true;
	/// <summary>
	/// The grid holds countCol × countRow buttons, and GenerateRandomSymbolsCurrentLevel pads the
	/// symbol pool to at least that size so every button gets a label.
	/// </summary>
	public int countRow = 5;
	public int countCol = 2;

	void Start ()
	{
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
	}

	void Update ()
	{

	}

	/// <summary>
	/// The backing fields below are static and created on first access, so every instance shares
	/// the same containers.
	/// </summary>
	static List<int> m_RandomLevels;
	public List<int> randomLevels
	{
		get
		{
			if (m_RandomLevels == null)
				m_RandomLevels = new List<int>();
			return m_RandomLevels;
		}
	}

	static List<string[]> m_Words;
	public List<string[]> words
	{
		get
		{
			if (m_Words == null)
				m_Words = new List<string[]>();
			return m_Words;
		}
	}

	static Dictionary<int, List<string>> m_DictWordNamesCurrentLevels;
	public Dictionary<int, List<string>> dictWordNamesCurrentLevels
	{
		get
		{
			if (m_DictWordNamesCurrentLevels == null)
				m_DictWordNamesCurrentLevels = new Dictionary<int, List<string>>();
			return m_DictWordNamesCurrentLevels;
		}
	}

	static Dictionary<int, Dictionary<string, bool>> m_DictDictWordNamesCurrentLevels;
	public Dictionary<int, Dictionary<string, bool>> dictDictWordNamesCurrentLevels
	{
		get
		{
			if (m_DictDictWordNamesCurrentLevels == null)
				m_DictDictWordNamesCurrentLevels = new Dictionary<int, Dictionary<string, bool>>();
			return m_DictDictWordNamesCurrentLevels;
		}
	}

	static Dictionary<string, string> m_DictSymbolsCurrentLevel;
	public Dictionary<string, string> dictSymbolsCurrentLevel
	{
		get
		{
			if (m_DictSymbolsCurrentLevel == null)
				m_DictSymbolsCurrentLevel = new Dictionary<string, string>();
			return m_DictSymbolsCurrentLevel;
		}
	}

	static List<string> m_AllSymbolsCurrentLevel;
	public List<string> allSymbolsCurrentLevel
	{
		get
		{
			if (m_AllSymbolsCurrentLevel == null)
				m_AllSymbolsCurrentLevel = new List<string>();
			return m_AllSymbolsCurrentLevel;
		}
	}

	Vector2 positionWordText;
	static List<List<GameObject>> m_Buttons;
	public virtual List<List<GameObject>> buttons
	{
		get
		{
			if (m_Buttons == null)
				m_Buttons = new List<List<GameObject>>();
			return m_Buttons;
		}
	}

	static List<List<Vector2>> m_Positions;
	public List<List<Vector2>> positions
	{
		get
		{
			if (m_Positions == null)
				m_Positions = new List<List<Vector2>>();
			return m_Positions;
		}
	}

	public double totalMilliseconds;
	private bool isOptionButtonAnimating;
	public bool isRestButtonsPositionAdjusted;
	private bool pause;
	public DateTime startTime;
	/// <summary>
	/// Selects which of the two phonogram forms GetPhonogram returns. EnterIndex reloads it from
	/// PlayerPrefs "EN" for each word.
	/// </summary>
	int en;

	/// <summary>
	/// currentIndex counts the words finished in this level. symbolIndex counts the blanks already
	/// filled in the current word, and symbolCountCurrentIndex is how many blanks it has.
	/// symbolStringArray holds this word's "symbol,position" entries in ascending position order.
	/// </summary>
	public int currentIndex;
	public int symbolIndex;
	public int currentCorrectPosition;
	public int symbolCountCurrentIndex;
	public string currentSymbolsString = string.Empty;
	public string currentCorrectSymbol = string.Empty;
	string[] symbolStringArray;
	string correctSelectedWord;
	/// <summary>
	/// Placeholder that GetFormattedPhonogram puts in place of each unfilled symbol. OnButtonClick
	/// removes exactly its length to insert the wrong pick, so both must use this same string.
	/// </summary>
	public string black = "___";
	Dictionary<string, string> m_DictSameSymbols;
	/// <summary>
	/// Cached map from a symbol to the symbol that counts as the same answer. Indexing it with a
	/// symbol that has no entry throws KeyNotFoundException.
	/// </summary>
	public Dictionary<string, string> GetDictSameSymbols()
	{
		if (m_DictSameSymbols == null)
			m_DictSameSymbols = Common.GetDictSameSymbols();
		return m_DictSameSymbols;
	}
	Dictionary<string, string> m_DictSymbolNames;
	public Dictionary<string, string> GetDictSymbolNames()
	{
		if (m_DictSymbolNames == null)
			m_DictSymbolNames = Common.GetDictSymbolNames();
		return m_DictSymbolNames;
	}

	/// <summary>
	/// Builds the word list for the competition from two text resources whose records are separated
	/// by '#' and whose fields are separated by '$'. The first resource maps each word to its
	/// level, and the first record for a word wins. From the second resource, only records whose
	/// word appears in that map are kept, with their level field overwritten by the mapped level.
	/// </summary>
	public void InitWordContainers()
	{
		words.Clear();
		string line;

		int indexOfWord = Common.indexOfWord;
		int indexOfLevel = Common.indexOfLevel;
		int indexOfFrequent = Common.indexOfFrequent;

		countFrequentLevel = gameManager.dictSymbolGameModeParams["CountFrequentLevel" + degreeIndex];

		string wordString = ((TextAsset)Resources.Load("CompSymbolGame" + Common.GetDegreeName(degreeIndex))).text;
		string[] lines = wordString.Trim().Split('#');
		Dictionary<string, string> dictWordLevel = new Dictionary<string, string>();
		for (int i = 0; i < lines.Length; i++)
		{
			string[] p = lines[i].Split('$');
			line = p[0];
			if (dictWordLevel.ContainsKey(line))
				continue;

			dictWordLevel.Add(line, p[1]);
		}

		wordString = ((TextAsset)Resources.Load("ProdWord" + Common.GetDegreeName(degreeIndex))).text;
		lines = wordString.Trim().Split('#');
		foreach (string lineString in lines)
		{
			string[] p = lineString.Split('$');
			line = p[indexOfWord];
			if (dictWordLevel.ContainsKey(p[indexOfWord]))
			{
				p[indexOfLevel] = dictWordLevel[line];
				words.Add(p);
			}
		}
	}

	/// <summary>
	/// Creates an empty word list and flag dictionary for each chosen level, then files every word
	/// of those levels into both with its flag set to true. Word names must be unique within a
	/// level, because Dictionary.Add throws on a duplicate key.
	/// </summary>
	private void InitParamsContainers()
	{
		dictWordNamesCurrentLevels.Clear();
		dictDictWordNamesCurrentLevels.Clear();
		for (int i = 0; i < randomLevels.Count; i++)
		{
			int level = randomLevels[i];

			List<string> wordNamesCurrentLevel = new List<string>();
			dictWordNamesCurrentLevels.Add(level, wordNamesCurrentLevel);

			Dictionary<string, bool> dictWordNamesCurrentLevel = new Dictionary<string, bool>();
			dictDictWordNamesCurrentLevels.Add(level, dictWordNamesCurrentLevel);
		}

		int indexOfWord = Common.indexOfWord;
		int indexOfLevel = Common.indexOfLevel;
		for (int i = 0; i < words.Count; i++)
		{
			string[] p = words[i];
			string w = p[indexOfWord];
			int level = int.Parse(p[indexOfLevel]);

			if (randomLevels.Contains(level))
			{
				dictWordNamesCurrentLevels[level].Add(w);
				dictDictWordNamesCurrentLevels[level].Add(w, true);
			}
		}
	}

	private void InitTransforms()
	{
		// Records where the phonogram text of the SymbolGame panel rests;
		// ShakeOnWordIncorrectInTime shakes that panel's text around this point and puts it back
		// here.
		positionPhonogramText = gameManager.symbolGamePanel.GetComponent<SymbolGame>().phonogramText.transform.position;
	}

	/// <summary>
	/// In the editor, the competition uses the single level 13. Otherwise it draws distinct levels
	/// from [0, countFrequentLevel) and keeps only those with exactly four words. The words must
	/// already be loaded, and at least Common.countCompetitionLevels such levels must exist, or the
	/// loop never ends.
	/// </summary>
	public void GenerateRandomLevels()
	{
		randomLevels.Clear();
		if (Common.IsEditor())
		{
			randomLevels.Add(13);
			return;
		}
		while (randomLevels.Count < Common.countCompetitionLevels)
		{
			int num = UnityEngine.Random.Range(0, countFrequentLevel);
			if (randomLevels.Contains(num))
				continue;

			if (GetWordsCountOfLevel(num) != 4)
				continue;

			randomLevels.Add(num);
		}
	}

	/// <summary>
	/// Counts by a linear scan of words, parsing each level field. For example, four matching rows
	/// give 4, the value GenerateRandomLevels requires.
	/// </summary>
	private int GetWordsCountOfLevel(int level)
	{
		int count = 0;
		for (int i = 0; i < words.Count; i++)
		{
			if (int.Parse(words[i][Common.indexOfLevel]) == level)
				count++;
		}
		return count;
	}

	private void SetTexts()
	{
		string modeName = Common.GetModeName(degreeIndex);
		// Builds the header from the scene name, a fixed label and the mode name, then strips
		// every space.
		headerText.GetComponent<Text>().text = (Common.GetSceneName() + "擂台-" + modeName).Replace(" ", "");
		Common.SetFontSize(headerText, .8f);
		Common.SetFontSize(countDownText, .7f);
		Common.SetFontSize(wordText, .8f);
		remainText.SetActive(false);
		pauseButton.GetComponentInChildren<Text>().text = "暂 停";
		pause = false;
		Common.SetFontSize(pauseButton);
	}

	private void InitControlsSize()
	{
		float widthIcon = Screen.width / 10.5f;
		Common.SetControlSize(rankingButton, widthIcon);

		Common.SetControlSize(pauseImage, widthIcon * 0.9f);
		RectTransform rtPause = pauseButton.GetComponent<RectTransform>();
		rtPause.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthIcon * 1.5f);
		rtPause.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, widthIcon);
	}

	/// <summary>
	/// Clicks stay disabled from here until PlayTextsInAnimation finishes for the first word.
	/// </summary>
	public void PlayInAnimation()
	{
		startTime = DateTime.Now;
		SetTexts();
		isButtonClickValid = false;
		tipQuitCompetitionPanel.SetActive(false);
		pauseImage.SetActive(false);

		gameManager.display = "SymbolCompetition";
		gameObject.SetActive(true);

		InitControlsSize();

		// The panel starts one full screen width to the left, with its centre at -Screen.width/2,
		// and slides to the screen centre in 0.3 s. All data setup waits for the slide to finish,
		// and the order matters: levels can only be drawn once words and countFrequentLevel are
		// loaded, and the per-level containers need the drawn levels.
		Vector2 fromPosition = new Vector2(-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = fromPosition;
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() =>
		{
			round = 0;
			InitWordContainers();
			GenerateRandomLevels();
			InitParamsContainers();
			InitTransforms();
			EnterLevel();
		});
	}

	/// <summary>
	/// Rebuilds everything for randomLevels[round]: the grid, the symbols to guess and the decoys.
	/// The button fade-in then chains into the first word. The countdown starts only on round 0, so
	/// one timer covers all levels.
	/// </summary>
	private void EnterLevel()
	{
		ClearButtons();
		currentIndex = 0;
		currentLevel = randomLevels[round];

		wordNamesCurrentLevel = dictWordNamesCurrentLevels[currentLevel];
		dictWordNamesCurrentLevel = dictDictWordNamesCurrentLevels[currentLevel];
		wordText.GetComponent<Text>().text = string.Empty;

		countDownText.GetComponent<CountDown>().gameManager = gameManager;

		gameManager.DownloadWordAudio(wordNamesCurrentLevel);

		GenerateRandomSymbolsCurrentLevel();
		InitLayout();

		PlayButtonsInAnimation();

		if (round == 0)
		{
			countDownText.GetComponent<CountDown>().StartCountDown();
		}
	}

	/// <summary>
	/// For each word of the level, stores its chosen blanks as a "symbol,position|symbol,position"
	/// string. allSymbolsCurrentLevel then gathers every answer symbol, duplicates included, and is
	/// padded with decoys.
	/// </summary>
	private void GenerateRandomSymbolsCurrentLevel()
	{
		dictSymbolsCurrentLevel.Clear();
		allSymbolsCurrentLevel.Clear();
		List<string> symbolsLength2 = Common.GetSymbolsLength2();
		List<string> singleVowels = Common.GetSingleVowels();
		List<string> singleSymbols = new List<string>(singleVowels);
		singleSymbols.AddRange(new string[] { "ð", "ʃ", "θ", "ʒ" });

		string wordRemain, phonogram;
		int indexOfWord = Common.indexOfWord;
		int indexOfLevel = Common.indexOfLevel;
		int indexOfFrequent = Common.indexOfFrequent;
		int indexOfPhonogram = Common.indexOfPhonogram;
		int en = PlayerPrefs.GetInt("EN");

		for (int i = 0; i < wordNamesCurrentLevel.Count; i++)
		{
			wordRemain = wordNamesCurrentLevel[i];
			phonogram = Common.GetPhonogram(wordRemain, words);
			// The final phonogram depends on the PlayerPrefs "EN" value. Its character positions
			// become the blank positions that GetFormattedPhonogram later applies to the string
			// returned by GetPhonogram, so the two strings must match character for character.
			phonogram = Common.GetFinalPhonogram(phonogram, en);
			string symbolsString = GetRandomSymbolsString(phonogram, symbolsLength2, singleSymbols);

			dictSymbolsCurrentLevel.Add(wordRemain, symbolsString);
		}

		foreach (KeyValuePair<string, string> kvp in dictSymbolsCurrentLevel)
		{
			string symbolsString = kvp.Value;
			string[] temp = symbolsString.Split('|');
			for (int e = 0; e < temp.Length; e++)
			{
				allSymbolsCurrentLevel.Add(temp[e].Split(',')[0]);
			}
		}

		Dictionary<string, string> dictSameSymbols = Common.GetDictSameSymbols();

		List<string> symbols = new List<string>();
		symbols.Clear();
		symbols.AddRange(symbolsLength2);
		symbols.AddRange(singleSymbols);

		// Pads the pool with distinct decoys until it fills the countCol × countRow grid.
		// A decoy is rejected if it or its equivalent is already present. The loop only stops when
		// the grid is full, so the pool must hold enough distinct symbols. If the answers alone
		// already fill the grid, no decoy is added.
		while (true)
		{
			if (allSymbolsCurrentLevel.Count >= countCol * countRow)
				break;
			int index = UnityEngine.Random.Range(0, symbols.Count - 1);
			string symbol = symbols[index];
			if (allSymbolsCurrentLevel.Contains(symbol) || allSymbolsCurrentLevel.Contains(dictSameSymbols[symbol]))
				continue;
			allSymbolsCurrentLevel.Add(symbol);
		}
	}

	/// <summary>
	/// Finds every symbol position in the phonogram and picks the ones to blank out. Two-character
	/// symbols are matched first, and single-character symbols that fall inside one of them are
	/// skipped. When two-character symbols exist, the picks are redrawn until at least one of them
	/// is included. The result lists the picks in ascending position order, for example "ʃ,2|θ,5",
	/// which GetFormattedPhonogram needs so that replacing from the end keeps earlier positions
	/// valid.
	/// </summary>
	protected string GetRandomSymbolsString(string phonogram, List<string> symbolsLength2, List<string> singleSymbols)
	{
		List<string> lstSymbolLength2 = new List<string>();
		List<string> randomSymbols = new List<string>();
		sb.Remove(0, sb.Length);

		positionSymbolLenght2.Clear();
		positionsSymbol.Clear();
		dictPositionSymbol.Clear();

		int index = 0;
		string st = string.Empty;
		while (index < phonogram.Length)
		{
			st = string.Empty;
			st = phonogram.Substring(index, 1);
			// Stress marks are never candidates and are stepped over one character at a time.
			if (st == "ˈ" || st == "ˌ")
			{
				index += 1;
				continue;
			}

			// At the last character only a one-character substring exists, so a two-character
			// symbol cannot start there.
			if (index == phonogram.Length - 1)
			{
				st = phonogram.Substring(index, 1);
			}
			else
			{
				st = phonogram.Substring(index, 2);
			}

			if (symbolsLength2.Contains(st))
			{
				positionSymbolLenght2.Add(index);
				positionsSymbol.Add(index);
				dictPositionSymbol.Add(index, st);
				index += 2;
			}
			else
			{
				index += 1;
			}
		}

		// Scans every character independently of the first pass. A single-character symbol counts
		// only if it does not start or continue a recorded two-character symbol.
		for (int i = 0; i < phonogram.Length; i++)
		{
			st = phonogram.Substring(i, 1);
			if (!singleSymbols.Contains(st))
				continue;

			if (positionSymbolLenght2.Count == 0)
			{
				positionsSymbol.Add(i);
				dictPositionSymbol.Add(i, st);
				continue;
			}

			bool contain = false;
			for (int j = 0; j < positionSymbolLenght2.Count; j++)
			{
				if (i == positionSymbolLenght2[j] || i == positionSymbolLenght2[j] + 1)
				{
					contain = true;
					break;
				}
			}
			if (!contain)
			{
				positionsSymbol.Add(i);
				dictPositionSymbol.Add(i, st);
			}
		}

		// Positions were collected in two passes, so they are sorted here so that index k in
		// positionsSymbol is the k-th symbol from the left.
		positionsSymbol.Sort();

		// With a single candidate, that one symbol is the only blank.
		if (dictPositionSymbol.Count == 1)
		{
			int pos = positionsSymbol[0];
			randomSymbols.Add(dictPositionSymbol[pos] + "," + pos);
		}
		else
		{
			while (true)
			{
				randomSymbols.Clear();
				// The drawn numbers index into positionsSymbol, and sorting them keeps the picks
				// in left-to-right order.
				List<int> temp = Common.GenerateRandomNumbers(dictPositionSymbol.Count - 1, 2);
				temp.Sort();
				for (int i = 0; i < temp.Count; i++)
				{
					int pos = positionsSymbol[temp[i]];
					randomSymbols.Add(dictPositionSymbol[pos] + "," + pos);
				}

				if (positionSymbolLenght2.Count == 0)
					break;

				if (IsSymbolLength2Contained(randomSymbols))
					break;
			}
		}

		for (int i = 0; i < randomSymbols.Count; i++)
		{
			sb.Append(randomSymbols[i] + "|");
		}
		// Drops the trailing '|'.
		return sb.ToString().Substring(0, sb.Length - 1);
	}

	/// <summary>
	/// Tells whether any pick is a two-character symbol by checking the length of the part before
	/// the comma.
	/// </summary>
	private bool IsSymbolLength2Contained(List<string> randomSymbols)
	{
		for (int i = 0; i < randomSymbols.Count; i++)
		{
			if (randomSymbols[i].Split(',')[0].Length == 2)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Draws random indices until it lands on a word whose flag is still true. The early return
	/// stops it from looping when no word is left anywhere in the competition.
	/// </summary>
	private void SetCurrentWordRandomly()
	{
		if (GetRemainCount() == 0)
			return;

		while (true)
		{
			int index = UnityEngine.Random.Range(0, dictWordNamesCurrentLevel.Count);
			string word = wordNamesCurrentLevel[index];

			if (dictWordNamesCurrentLevel[word])
			{
				currentWord = word;
				break;
			}
		}
	}

	public void InitLayout()
	{
		AddButtons();
		SetButtonTexts();
	}

	public void PlayOutAnimation()
	{
		gameManager.display = displayFrom;
		descriptionText.GetComponent<Text>().text = string.Empty;
		wordText.GetComponent<Text>().text = string.Empty;
		phonogramText.GetComponent<Text>().text = string.Empty;
		shakePhonogramText.GetComponent<Text>().text = string.Empty;
		wordButton.GetComponentInChildren<Text>().text = string.Empty;
		ClearContainers();
	}

	public void ClearContainers()
	{
		ClearButtons();
		dictDictWordNamesCurrentLevels.Clear();
		dictWordNamesCurrentLevel.Clear();
		dictWordNamesCurrentLevels.Clear();
		dictSymbolsCurrentLevel.Clear();
		allSymbolsCurrentLevel.Clear();
	}

	/// <summary>
	/// Builds the grid column by column. Each button records its own row and column, and
	/// positions[col][row] keeps its world position for the shake animation.
	/// </summary>
	private void AddButtons()
	{
		ClearButtons();
		positions.Clear();
		float widthPanel = rootWordPanel.GetComponent<RectTransform>().rect.width;
		float heightPanel = rootWordPanel.GetComponent<RectTransform>().rect.height;
		float width = widthPanel / 3.5f;
		float height = heightPanel / 8.0f;
		// The gaps split the leftover space evenly. For example, a 700-wide panel gives buttons
		// 200 wide, so edgeHorizontal = (700 − 400) / 3 = 100 and the columns start at 100 and
		// 400. An 800-high panel gives buttons 100 high, so edgeVertical = (800 − 500) / 6 = 50.
		float edgeHorizontal = (widthPanel - width * countCol) / (countCol + 1);
		edgeVertical = (heightPanel - height * countRow) / (countRow + 1);

		GameObject gameObject;
		RectTransform rt;

		for (int i = 0; i < countCol; i++)
		{
			List<GameObject> objs = new List<GameObject>();
			List<Vector2> ps = new List<Vector2>();
			for (int j = 0; j < countRow; j++)
			{
				gameObject = Instantiate(symbolWordButton);
				gameObject.SetActive(false);
				EventTriggerListener.Get(gameObject.gameObject).onClick = OnButtonClick;
				gameObject.transform.SetParent(rootWordPanel.transform, false);
				gameObject.GetComponent<SymbolWordButton>().gameManager = gameManager;
				gameObject.GetComponent<SymbolWordButton>().isValid = true;
				gameObject.GetComponent<SymbolWordButton>().row = j;
				gameObject.GetComponent<SymbolWordButton>().col = i;

				objs.Add(gameObject);

				rt = gameObject.GetComponent<RectTransform>();
				rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
				rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
				rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgeHorizontal + (width + edgeHorizontal) * i, width);
				// Rows are inset from the bottom edge, so row 0 is the lowest. With the numbers
				// above, row j sits at 50 + 150·j.
				rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, edgeVertical + (height + edgeVertical) * j, height);

				ps.Add(gameObject.transform.position);
			}
			buttons.Add(objs);
			positions.Add(ps);
		}
	}

	/// <summary>
	/// Gives each cell a distinct shuffled slot. Column i, row j reads slot j·countCol + i, so with
	/// two columns, column 1, row 3 reads slot 7.
	/// </summary>
	private void SetButtonTexts()
	{
		List<int> randomSequence = Common.GenerateRandomSequence(allSymbolsCurrentLevel.Count - 1);
		for (int i = 0; i < buttons.Count; i++)
		{
			List<GameObject> objs = buttons[i];
			for (int j = 0; j < objs.Count; j++)
			{
				objs[j].gameObject.GetComponentInChildren<Text>().text = "[ " + allSymbolsCurrentLevel[randomSequence[j * countCol + i]] + " ]";
			}
		}
	}

	/// <summary>
	/// The re-entry flag prevents a second fade-in while one is running. All buttons fade in over
	/// 0.5 s, staggered by column: with 5 rows, column 0 starts at 0.25 s and column 1 at 0.20 s.
	/// </summary>
	private void PlayButtonsInAnimation()
	{
		if (isOptionButtonAnimating)
			return;

		isOptionButtonAnimating = true;
		Sequence sequence = DOTween.Sequence();

		for (int i = 0; i < buttons.Count; i++)
		{
			List<GameObject> objs = buttons[i];
			for (int j = 0; j < objs.Count; j++)
			{
				Common.ResetAlpha(objs[j], 0);
				Common.ResetTextAlpha(objs[j].GetComponentInChildren<Text>(), 0);

				Tweener t1 = objs[j].GetComponent<Image>().DOFade(1, .5f);
				sequence.Insert((objs.Count - i) * .05f, t1);

				Tweener t2 = objs[j].GetComponentInChildren<Text>().DOFade(1, .5f);
				sequence.Insert((objs.Count - i) * .05f, t2);

				objs[j].SetActive(true);
			}
		}
		// The first word of the level is only set up once every button is visible.
		sequence.OnComplete(() =>
		{
			isOptionButtonAnimating = false;
			EnterIndex();
			int remainCount = GetRemainCount();
			remainText.GetComponent<RestText>().PlayTextAnimation(remainCount);
		});
	}

	/// <summary>
	/// Picks the next unanswered word, splits its blank list, and prepares the word and phonogram
	/// texts hidden so that PlayTextsInAnimation can slide them in.
	/// </summary>
	private void EnterIndex()
	{
		en = PlayerPrefs.GetInt("EN");
		SetCurrentWordRandomly();

		symbolIndex = 0;
		currentSymbolsString = dictSymbolsCurrentLevel[currentWord];
		symbolStringArray = currentSymbolsString.Split('|');
		symbolCountCurrentIndex = symbolStringArray.Length;

		SetWordText();

		SetPhonogramText();
		PlayTextsInAnimation();
	}

	public virtual void SetRemainText()
	{
		int remainCount = GetRemainCount();
		remainText.GetComponent<RestText>().PlayTextAnimation(remainCount);
	}

	/// <summary>
	/// Each text is moved off screen to the left and tweened back to where it was over 0.25 s. The
	/// phonogram starts half that time later, and clicks are re-enabled only when the last tween
	/// ends.
	/// </summary>
	private void PlayTextsInAnimation()
	{
		SetRemainText();
		Sequence sequence = DOTween.Sequence();

		//word
		wordText.SetActive(true);
		Common.ResetTextAlpha(wordText.GetComponent<Text>(), 1);
		Vector2 toPosition = wordText.transform.position;
		wordText.transform.position = new Vector2(-Screen.width / 2, toPosition.y);
		Tweener tweener = wordText.GetComponent<RectTransform>().DOMove(toPosition, .25f).SetEase(Ease.OutBack);
		sequence.Insert(0, tweener);

		//phonogram
		toPosition = phonogramText.transform.position;
		phonogramText.SetActive(true);
		Common.ResetTextAlpha(phonogramText.GetComponent<Text>(), 1);
		phonogramText.transform.position = new Vector2(-Screen.width / 2, toPosition.y);
		tweener = phonogramText.GetComponent<RectTransform>().DOMove(toPosition, .25f).SetEase(Ease.OutBack);

		sequence.Insert(.25f / 2, tweener)
			.OnComplete(() =>
			{
				isButtonClickValid = true;

			});
	}

	private void SetWordText()
	{
		wordText.GetComponent<Text>().text = currentWord + "\n" + GetTranslation(currentWord, false);
		Common.SetFontSizeByPixel(wordText, 52);
		wordText.SetActive(false);
	}

	/// <summary>
	/// Matches the word against field 0 of each row and returns an empty string when there is no
	/// match. Full-width commas and semicolons in the translation are turned into ASCII ones.
	/// </summary>
	public string GetTranslation(string word, bool mark)
	{
		string translation = string.Empty;
		for (int i = 0; i < words.Count; i++)
		{
			string[] items = words[i];
			if (items[0] == word)
			{
				translation = items[Common.indexOfTranslation];
				break;
			}
		}
		return translation.Replace("，", ",").Replace("；", ";");
	}

	private void SetPhonogramText()
	{
		string formattedPhonogram = GetFormattedPhonogram(0);
		phonogramText.GetComponent<Text>().text = Common.GetPhonogramCountryType(en) + "： \n[ " + formattedPhonogram + " ]";
		Common.SetFontSizeByPixel(phonogramText, 55);
		Common.SetFontSizeByPixel(shakePhonogramText, 55);
		phonogramText.SetActive(false);
	}

	/// <summary>
	/// Blanks every symbol from index countSymbolFilled onward, working from the last entry back so
	/// that earlier positions are not shifted. For example, p = "abcdef" with "b,1|de,3" and 0
	/// filled becomes "abc___f" and then "a___c___f".
	/// </summary>
	private string GetFormattedPhonogram(int countSymbolFilled)
	{
		string symbolsString = dictSymbolsCurrentLevel[currentWord];
		string p = GetPhonogram(currentWord, en);

		string[] ss = symbolsString.Split('|');
		for (int i = ss.Length - 1; i >= countSymbolFilled; i--)
		{
			string text = ss[i].Split(',')[0];
			int pos = int.Parse(ss[i].Split(',')[1]);
			p = p.Remove(pos, text.Length);
			p = p.Insert(pos, black);
		}
		return p;
	}

	/// <summary>
	/// The phonogram field holds two forms separated by '|'. en == 0 takes the second, and any
	/// other value takes the first. The first and last characters are then dropped, so "[ab]|[cd]"
	/// with en 0 gives "cd".
	/// </summary>
	public string GetPhonogram(string word, int en)
	{
		string phonogram = string.Empty;
		for (int i = 0; i < words.Count; i++)
		{
			string[] items = words[i];
			if (items[0] == word)
			{
				phonogram = items[Common.indexOfPhonogram];
				break;
			}
		}
		if (en == 0)
		{
			phonogram = phonogram.Split('|')[1];
		}
		else
		{
			phonogram = phonogram.Split('|')[0];
		}
		phonogram = phonogram.Substring(1, phonogram.Length - 2);
		return phonogram;
	}

	private void InitButtonEvent(Button button)
	{
		EventTriggerListener.Get(button.gameObject).onClick = OnButtonClick;
	}

	/// <summary>
	/// Ignores clicks while input is blocked, paused, behind the quit prompt, or after the word's
	/// last blank is already filled and the transition is pending.
	/// </summary>
	public void OnButtonClick(GameObject go)
	{
		if (!isButtonClickValid || pause)
			return;

		if (!IsClickValid())
			return;

		if (symbolIndex > symbolCountCurrentIndex - 1)
			return;

		//设置选中状态
		go.GetComponent<SymbolWordButton>().buttons = buttons;
		go.GetComponent<SymbolWordButton>().SwitchSelect();

		string symbol = go.GetComponentInChildren<Text>().text;
		// Button labels have the form "[ x ]", so the outer brackets are cut off and the spaces
		// trimmed.
		symbol = symbol.Substring(1, symbol.Length - 2).Trim();

		currentCorrectSymbol = symbolStringArray[symbolIndex].Split(',')[0];
		currentCorrectPosition = int.Parse(symbolStringArray[symbolIndex].Split(',')[1]);

		// The pick is accepted if it equals the expected symbol or that symbol's equivalent.
		if (symbol != currentCorrectSymbol && symbol != GetDictSameSymbols()[currentCorrectSymbol])
		{
			Common.PlaySoundAudio("comp_fail");

			// The earlier blanks are already filled with their original symbols, so the current
			// blank starts at currentCorrectPosition, and the wrong pick is shown there in red in
			// place of the placeholder.
			string stateFormatedPhonogram = GetFormattedPhonogram(symbolIndex);
			stateFormatedPhonogram = stateFormatedPhonogram.Remove(currentCorrectPosition, black.Length);
			stateFormatedPhonogram = stateFormatedPhonogram.Insert(currentCorrectPosition, "<color=#ff0000ff>" + symbol + "</color>");

			shakePhonogramText.GetComponent<Text>().text = Common.GetPhonogramCountryType(en) + "： \n[ " + stateFormatedPhonogram + " ]";
			shakePhonogramText.SetActive(true);
			phonogramText.SetActive(false);

			ShakeSelectedButton(go);
			return;
		}

		// Input stays blocked until AdjustPositionOfRestButtons finishes moving the grid.
		isButtonClickValid = false;

		symbolIndex++;

		go.GetComponent<SymbolWordButton>().isValid = false;

		phonogramText.SetActive(true);
		shakePhonogramText.SetActive(false);

		// Plays the audio named for the picked symbol; a symbol with no entry in the names map
		// throws.
		Common.PlaySoundAudio(GetDictSymbolNames()[symbol]);

		FadeOutSelectedButton(go);
	}

	/// <summary>
	/// Hides the used button, reveals one more symbol in the phonogram and closes the gap in its
	/// column. Once the word's last blank is filled, it shows the word, marks it answered and,
	/// after fading the word text, moves on to the next word, the next level, or the result screen.
	/// </summary>
	private void FadeOutSelectedButton(GameObject go)
	{
		float time = 0.01f;
		go.GetComponentInChildren<Text>().DOFade(0, time).OnComplete(() =>
		{
			go.SetActive(false);

			string selectedFormattedPhonogram = GetFormattedPhonogram(symbolIndex);
			phonogramText.GetComponent<Text>().text = Common.GetPhonogramCountryType(en) + "： \n[ " + selectedFormattedPhonogram + " ]";

			AdjustPositionOfRestButtons(go);

			//词完成了，才进入下一个
			if (symbolIndex <= symbolCountCurrentIndex - 1)
				return;

			correctSelectedWord = currentWord;

			gameManager.PlayWordAudio(correctSelectedWord, 0f, true);
			wordButton.GetComponentInChildren<Text>().text = correctSelectedWord;
			Common.ResetTextAlpha(wordButton.GetComponentInChildren<Text>(), 0);
			wordButton.GetComponentInChildren<Text>().DOFade(.3f, .1f);

			Common.SetFontSize(wordButton, .6f);
			wordButton.SetActive(true);

			dictWordNamesCurrentLevel[currentWord] = false;

			currentIndex++;

			wordText.GetComponent<Text>().DOFade(0f, .2f).OnComplete(() =>
			{
				// Each chosen level has exactly four words outside the editor, so the fourth
				// completed word ends the level.
				if (currentIndex <= dictWordNamesCurrentLevel.Count - 1)
				{
					EnterIndex();
				}
				else
				{
					round++;

					// After the last level, the countdown stops, whatever totalMilliseconds holds
					// is saved as a possible best time, and the result panel is shown.
					if (round == randomLevels.Count)
					{
						descriptionText.SetActive(true);
						Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 1);

						CountDown countDown = countDownText.GetComponent<CountDown>();
						countDown.EndCountDown();

						SaveAndSubmitBestCompetitionTime(totalMilliseconds);

						CompetitionResult cr = gameManager.competitionResultPanel.GetComponent<CompetitionResult>();
						cr.gameManager = gameManager;
						cr.degreeIndex = degreeIndex;
						cr.totalMilliseconds = totalMilliseconds;
						cr.Show();
					}
					else
					{
						EnterLevel();
					}
				}
			});
		});
	}

	/// <summary>
	/// Shakes only when the button is in the selected state after SwitchSelect.
	/// </summary>
	public void ShakeSelectedButton(GameObject go)
	{
		if (!go.GetComponent<SymbolWordButton>().selected)
			return;

		StartCoroutine(ShakeOnWordIncorrectInTime(go));
	}

	/// <summary>
	/// After a 0.25 s pause, shakes the SymbolGame panel's phonogram text and the clicked button,
	/// then snaps both back to their recorded positions.
	/// </summary>
	IEnumerator ShakeOnWordIncorrectInTime(GameObject go)
	{
		yield return new WaitForSeconds(.25f);

		SymbolGame symbolGame = gameManager.symbolGamePanel.GetComponent<SymbolGame>();

		List<GameObject> objsToShake = new List<GameObject>();
		objsToShake.Add(symbolGame.shakePhonogramText);
		objsToShake.Add(go);

		List<Vector2> positionOrigins = new List<Vector2>();

		Sequence sequence = DOTween.Sequence();

		for (int i = 0; i < objsToShake.Count; i++)
		{
			objsToShake[i].SetActive(true);
			// The text swings by a twentieth of its width and the button by a tenth. For example,
			// a 200-wide button moves 20 to each side.
			float inter = i == 0 ? 20 : 10;
			GameObject obj = objsToShake[i];
			float objWidth = obj.GetComponent<RectTransform>().rect.width;

			Vector2 position;
			if (i == 0)
				position = positionPhonogramText;
			else
				position = positions[go.GetComponent<SymbolWordButton>().col][go.GetComponent<SymbolWordButton>().row];
			positionOrigins.Add(position);
			Vector2 positionLeft = new Vector2(position.x - objWidth / inter, position.y);
			Vector2 positionRight = new Vector2(position.x + objWidth / inter, position.y);

			obj.transform.position = positionLeft;

			var interval = .1f;

			// Seven 0.1 s moves alternate right and left, so the whole shake lasts 0.7 s and ends
			// on the right. The completion callback then restores the original position.
			for (int j = 0; j <= 6; j++)
			{
				Vector2 positionTo = j % 2 == 0 ? positionRight : positionLeft;
				Tweener currentTweener = obj.GetComponent<RectTransform>().DOMove(positionTo, interval);
				sequence.Insert(j * interval, currentTweener);
			}
		}

		sequence.OnComplete(() =>
		{
			for (int i = 0; i < objsToShake.Count; i++)
			{
				objsToShake[i].transform.position = positionOrigins[i];
			}
		});
	}

	private void UpdateRestText()
	{
		int remainCount = GetRemainCount();
		if (remainCount < 0)
			return;
		remainText.GetComponent<RestText>().UpdateText(remainCount);
	}

	/// <summary>
	/// Plays the fail sound and the shake, and prefixes the button text with "(word)" only if the
	/// text does not already contain it.
	/// </summary>
	public void ShakeOnWordIncorrect(GameObject go)
	{
		Common.PlaySoundAudio("comp_fail");
		StartCoroutine(ShakeOnWordIncorrectInTime(go));

		string word = go.GetComponent<OptionButton>().word;
		if (go.GetComponentInChildren<Text>().text.Contains(word))
			return;

		string originContent = go.GetComponentInChildren<Text>().text;
		go.GetComponentInChildren<Text>().text = string.Format("({0}) {1}", word, originContent);
	}

	private int GetRemainCountCurrentLevel()
	{
		int count = 0;
		foreach (KeyValuePair<string, bool> kvp in dictWordNamesCurrentLevel)
		{
			if (kvp.Value)
				count++;
		}
		return count;
	}

	/// <summary>
	/// Counts unanswered words across every chosen level, not just the current one, so the
	/// remaining-words text shows what is left in the whole competition.
	/// </summary>
	private int GetRemainCount()
	{
		int count = 0;

		foreach (KeyValuePair<int, Dictionary<string, bool>> kvp in dictDictWordNamesCurrentLevels)
		{
			Dictionary<string, bool> dict = kvp.Value;
			foreach (KeyValuePair<string, bool> kvp1 in dict)
			{
				if (kvp1.Value)
					count++;
			}
		}

		return count;
	}

	/// <summary>
	/// Buttons in the clicked column with a higher row index move down by one cell height plus the
	/// gap, closing the hole left by the removed button. The flag stops a second adjustment from
	/// starting while one is running.
	/// </summary>
	private void AdjustPositionOfRestButtons(GameObject selectedButton)
	{
		if (isRestButtonsPositionAdjusted)
			return;
		isRestButtonsPositionAdjusted = true;

		Sequence sequence = DOTween.Sequence();
		Tweener tweener;
		float time = .2f;

		for (int i = 0; i < countCol; i++)
		{
			//只有那一列才有Y跳变
			if (i != selectedButton.GetComponent<SymbolWordButton>().col)
				continue;

			List<GameObject> objs = buttons[i];
			float buttonHeight = objs[0].GetComponent<RectTransform>().rect.height;

			for (int j = selectedButton.GetComponent<SymbolWordButton>().row + 1; j < objs.Count; j++)
			{
				// Moves each button down by one row pitch. With height 100 and edgeVertical 50,
				// that is 150, the same spacing AddButtons uses between rows.
				float positionY = objs[j].transform.position.y - (buttonHeight + edgeVertical);

				tweener = objs[j].GetComponent<RectTransform>().DOMoveY(positionY, time);
				sequence.Insert(0, tweener);
			}
			// The button is removed from its column only after the moves are queued.
			// UpdateButtonIndex then renumbers the rows so they match the list order again.
			objs.Remove(selectedButton);
		}

		UpdateButtonIndex();

		sequence.OnComplete(() =>
		{
			isRestButtonsPositionAdjusted = false;
			// Re-records world positions after the tweens, so later shakes return buttons to where
			// they now are, and re-enables clicks.
			UpdatePositions();
		});
	}

	private void UpdateButtonIndex()
	{
		for (int i = 0; i < buttons.Count; i++)
		{
			List<GameObject> objs = buttons[i];
			for (int j = 0; j < objs.Count; j++)
			{
				objs[j].GetComponent<SymbolWordButton>().col = i;
				objs[j].GetComponent<SymbolWordButton>().row = j;
			}
		}
	}

	private void UpdatePositions()
	{
		for (int i = 0; i < buttons.Count; i++)
		{
			positions[i].Clear();

			List<GameObject> objs = buttons[i];
			for (int j = 0; j < objs.Count; j++)
			{
				positions[i].Add(objs[j].transform.position);
			}
		}
		isButtonClickValid = true;
	}

	/// <summary>
	/// Destroys every button immediately and empties the shared static grid, so a new grid never
	/// mixes with an old one.
	/// </summary>
	public void ClearButtons()
	{
		for (int i = 0; i < buttons.Count; i++)
		{
			List<GameObject> objs = buttons[i];
			for (int j = 0; j < objs.Count; j++)
			{
				DestroyImmediate(objs[j]);
			}
			objs.Clear();
		}
		buttons.Clear();
	}

	/// <summary>
	/// PlayerPrefs returns 0 when no best time is stored, so 0 means no record yet. A lower time
	/// replaces the record and is submitted.
	/// </summary>
	private void SaveAndSubmitBestCompetitionTime(double milliseconds)
	{
		float time = PlayerPrefs.GetFloat("BestTime" + degreeIndex);
		if (time == 0 || milliseconds < time)
		{
			PlayerPrefs.SetFloat("BestTime" + degreeIndex, (float)milliseconds);
			SubmitBestCompetitionTime();
		}
	}

	private void SubmitBestCompetitionTime()
	{
		// Submission needs a stored user ID; without one the record stays local only.
		string userId = PlayerPrefs.GetString("UserId");
		if (userId == string.Empty)
			return;
		double speed = PlayerPrefs.GetFloat("BestTime" + degreeIndex);
		gameManager.GetComponent<Network>().SubmitSymbolCompetitionToServer(degreeIndex, userId, speed);
	}

	/// <summary>
	/// Pauses the game before showing the ranking panel, and tells the panel to return to this
	/// screen.
	/// </summary>
	public void OnRankingClick()
	{
		if (!IsClickValid())
			return;

		Common.PlaySoundAudio("button_click");

		pause = true;
		pauseButton.GetComponentInChildren<Text>().text = "继 续";
		Pause();

		CompetitionRanking cr = gameManager.competitionRankingPanel.GetComponent<CompetitionRanking>();
		cr.gameManager = gameManager;
		cr.degreeIndex = degreeIndex;
		cr.displayFrom = "SymbolCompetition";
		cr.PlayInAnimation();
	}

	public void HideOptionButtons()
	{
		for (int i = 0; i < buttons.Count; i++)
		{
			List<GameObject> objs = buttons[i];
			for (int j = 0; j < objs.Count; j++)
			{
				objs[j].SetActive(false);
			}
		}
	}

	public void ShowOptionButtons()
	{
		for (int i = 0; i < buttons.Count; i++)
		{
			List<GameObject> objs = buttons[i];
			for (int j = 0; j < objs.Count; j++)
			{
				objs[j].SetActive(true);
			}
		}
	}

	public void OnPauseClick()
	{
		if (!IsClickValid())
			return;

		if (!pause)
			Pause();
		else
			Resume();
	}

	/// <summary>
	/// The pause flag also blocks OnButtonClick, so no symbol can be picked while the countdown is
	/// stopped.
	/// </summary>
	public void Pause()
	{
		pauseImage.SetActive(true);
		countDownText.SetActive(false);
		pause = true;
		pauseButton.GetComponentInChildren<Text>().text = "继 续";
		countDownText.GetComponent<CountDown>().PauseCountDown();
	}

	public void Resume()
	{
		pauseImage.SetActive(false);
		countDownText.SetActive(true);
		pause = false;
		pauseButton.GetComponentInChildren<Text>().text = "暂 停";
		countDownText.GetComponent<CountDown>().ResumeCountDown();
	}

	public void OnReturnClick()
	{
		if (!IsClickValid())
			return;

		TipQuitCompetition tqg = tipQuitCompetitionPanel.GetComponent<TipQuitCompetition>();

		tqg.gameManager = gameManager;
		tqg.displayFrom = displayFrom;

		tqg.Show();
	}

	/// <summary>
	/// Blocks all of this panel's buttons while the quit prompt is showing.
	/// </summary>
	public bool IsClickValid()
	{
		if (tipQuitCompetitionPanel.GetComponent<TipQuitCompetition>().isShowing)
			return false;
		return true;
	}
}
