/*
 * Drives a screen where the learner adds entries to one of five notebooks (word, symbol,
 * listening, phrase and oral), switching between them with tabs. Opening it through
 * PlayInAnimation or Show does three things in order: it takes the notebook lists from
 * gameManager, lays out the tabs and labels, and, after the selected scroll view has slid in,
 * reloads the text resources into static lists and builds the first page of option buttons. A
 * load-more row appends further pages, and a letter panel lists the first letters of the rows
 * built so far. The string newWordsSelect picks the family for almost every lookup. Leaving the
 * screen saves changed notebooks to PlayerPrefs, uploads them for VIP users, empties the shared
 * lists and slides the panel out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class NewWordsAdd : MonoBehaviour
{

	/// <summary>
	/// Supplies the mode indices, notebook lists, other panels and network helpers that nearly
	/// every method reads, so it must be assigned before PlayInAnimation or Show runs.
	/// </summary>
	public GameManager gameManager;
	public GameObject headerText;
	public GameObject returnButton;

	/// <summary>
	/// InitOptionButtonPositions divides this panel's rect into five equal tab slots.
	/// </summary>
	public GameObject newWordsSelectPanel;
	public GameObject wordButton;
	public GameObject symbolButton;
	public GameObject listeningButton;
	public GameObject phraseButton;
	public GameObject oralButton;
    public GameObject frequentButton;
    public GameObject unfrequentButton;

	/// <summary>
	/// Shown for every family except the ungraded symbol view, which uses symbolBottomPanel instead
	/// (see SetBottomPanelsVisibility).
	/// </summary>
	public GameObject bottomPanel;
	public GameObject newWordsButton;
	public GameObject newWordsGameButton;

	public GameObject symbolBottomPanel;
	public GameObject symbolNewWordsButton;
	public GameObject accentNewWordsGameButton;
	public GameObject symbolNewWordsGameButton;
	public GameObject syncButton;
	public GameObject loadingTipImage;

	/// <summary>
	/// Prefab cloned for every row in all five scroll views; each clone carries a
	/// NewWordOptionButton that the Instatiate methods fill with the word, order, notebook and
	/// record list.
	/// </summary>
	public GameObject newWordOptionButton;
	/// <summary>
	/// Holds the live clones, one list per family. GetNewOptionButtons picks a list by bare name,
	/// and its Count is the index where the next page starts. ClearNewWordOptionButtons and
	/// ClearAllNewWordOptionButtons destroy and empty these lists.
	/// </summary>
	public List<GameObject> newWordOptionButtons = new List<GameObject>();
	public List<GameObject> newSymbolOptionButtons = new List<GameObject>();
	public List<GameObject> newListeningOptionButtons = new List<GameObject>();
	public List<GameObject> newPhraseOptionButtons = new List<GameObject>();
	public List<GameObject> newOralOptionButtons = new List<GameObject>();

	/// <summary>
	/// Prefab for the trailing load-more row; each family keeps at most one clone of it in its
	/// more...ButtonObject field.
	/// </summary>
	public GameObject moreButton;
	public GameObject searchButton;
	public GameObject searchLetterButton;
	public GameObject searchLettersImage;
	/// <summary>
	/// Holds the clones made by ShowSearchLettersImage. Its row count assumes the list starts
	/// empty, which HideSearchLettersImage ensures by clearing it.
	/// </summary>
	public List<GameObject> searchLetterButtons = new List<GameObject>();

	public GameObject messageText;

	/// <summary>
	/// Only one of these is active at a time; InitLayout and the tab handlers switch between them.
	/// </summary>
	public GameObject newWordsScrollView;
	public GameObject newSymbolsScrollView;
	public GameObject newListeningsScrollView;
    public GameObject newPhrasesScrollView;
    public GameObject newOralsScrollView;

	/// <summary>
	/// Content rects that parent the option buttons. Their height is regrown after each page so the
	/// scroll view can reach the last row.
	/// </summary>
	public GameObject newWordsItemImage;
	public GameObject newSymbolsItemImage;
	public GameObject newListeningsItemImage;
	public GameObject newPhrasesItemImage;
	public GameObject newOralsItemImage;

	/// <summary>
	/// InitTransforms captures these after the panel slides in, and PlayScrollViewInAnimation uses
	/// their y as the resting height. Show never captures them, so it uses values from an earlier
	/// PlayInAnimation; before that they are zero.
	/// </summary>
	private Vector2 positionNewWordsScrollView;
	private Vector2 positionNewSymbolsScrollView;
	private Vector2 positionNewListeningsScrollView;
	private Vector2 positionNewPhrasesScrollView;
	private Vector2 positionNewOralsScrollView;

	/// <summary>
	/// Names the screen that opened this one. OnReturnClick uses it to restore the matching tab, to
	/// pick where to go next and to choose which panel's count to refresh.
	/// </summary>
	public string displayFrom;
	/// <summary>
	/// Chooses between graded and ungraded resources, notebooks, header text, sync action and
	/// storage key. textbook, grade and term are read in the graded cases. term is also read for
	/// phrase index 215 and for the term-4 check on the phrase tab.
	/// </summary>
	public bool hasGrade;
	public string textbook;
	public int grade;
	public int term;

	/// <summary>
	/// Row size from the most recent page built. Each Instatiate method overwrites both values from
	/// its own scroll view before using them, and ShowSearchLettersImage declares locals of the
	/// same names that hide them.
	/// </summary>
	private float widthButton;
	private float heightButton;

	/// <summary>
	/// Makes GetOptionWords return the frequent or the unfrequent list for word, symbol and
	/// listening. It is reset to true on every open and on those three tabs; phrase and oral ignore
	/// it.
	/// </summary>
	private bool isOptionWordsFrequent = true;

	/// <summary>
	/// Current family: Word, Symbol, Listening, Phrase or Oral. It may carry a NewWords suffix
	/// until SetNewWordsSelectButton strips it. GetScrollView and its siblings accept both forms,
	/// while GetNewWords, GetOptionWords and the click handlers match only bare names.
	/// </summary>
	public string newWordsSelect;

	/// <summary>
	/// Serialized copy of each notebook from the latest sync attempt. When the server answers
	/// success, the matching callback writes it under the Synced key.
	/// </summary>
	private string newWordsString;
	private string newWordsListeningString;
	private string newWordsSymbolString;
	private string newWordsPhraseString;
	private string newWordsOralString;

	/// <summary>
	/// The button currently tinted with colorMark; the next mark restores it by copying the first
	/// button's color. Once its button is destroyed, Unity's overloaded null comparison treats this
	/// field as null, so the restore step is skipped.
	/// </summary>
	private GameObject lastMarkedOptionButton;
	private GameObject moreWordButtonObject;
	private GameObject moreSymbolButtonObject;
	private GameObject moreListeningButtonObject;
	private GameObject morePhraseButtonObject;
	private GameObject moreOralButtonObject;

	private Color colorWordImage = new Color(0x46 / 255f, 0x81 / 255f, 248f / 255f, 1f); // #4681f8FF
    /// <summary>
    /// MarkOptionButton tints the flagged row with this color.
    /// </summary>
    private Color colorMark = new Color(1f, 230f / 255f, 230f / 255f, 1f); // #FFE6E6FF

	// static预先保存单词数据和短语数据，避免在每一次进入游戏界面时反复加载数据

    private static List<string[]> m_Words;
    /// <summary>
    /// Each record is a '$'-split field array read through the Common.indexOf... positions.
    /// GetWordTranslation always searches this list, and listening buttons receive it as their
    /// record list.
    /// </summary>
    public List<string[]> words
    {
        get
        {
            if (m_Words == null)
            {
                m_Words = new List<string[]>();
            }
            return m_Words;
        }
    }

    /// <summary>
    /// Word records whose level column has been overwritten. In the ungraded path the new value is
    /// the symbol-game file's second field; in the graded path it is the grade file's value.
    /// </summary>
    private static List<string[]> m_SymbolWords;
    public List<string[]> symbolWords
    {
        get
        {
            if (m_SymbolWords == null)
            {
                m_SymbolWords = new List<string[]>();
            }
            return m_SymbolWords;
        }
    }

	/// <summary>
	/// Holds '$'-split phrase records; phraseWords keeps the sorted phrase texts whose level is
	/// above zero.
	/// </summary>
	private static List<string[]> m_Phrases;
    public List<string[]> phrases
    {
        get
        {
            if (m_Phrases == null)
            {
                m_Phrases = new List<string[]>();
            }
            return m_Phrases;
        }
    }

    /// <summary>
    /// Sorted word texts with level above zero and frequency flag 1; unfrequentWords takes flag 0,
    /// and any other flag puts a word in neither list.
    /// </summary>
    private static List<string> m_FrequentWords;
	public List<string> frequentWords
    {
        get
        {
            if (m_FrequentWords == null)
            {
                m_FrequentWords = new List<string>();
            }
            return m_FrequentWords;
        }
    }

    private static List<string> m_UnfrequentWords;
	public List<string> unfrequentWords
    {
        get
        {
            if (m_UnfrequentWords == null)
            {
                m_UnfrequentWords = new List<string>();
            }
            return m_UnfrequentWords;
        }
    }

    private static List<string[]> m_ListeningWords;
    public List<string[]> listeningWords
    {
        get
        {
            if (m_ListeningWords == null)
            {
                m_ListeningWords = new List<string[]>();
            }
            return m_ListeningWords;
        }
    }

	private static List<string> m_PhraseWords;
    public List<string> phraseWords
    {
        get
        {
            if (m_PhraseWords == null)
            {
                m_PhraseWords = new List<string>();
            }
            return m_PhraseWords;
        }
    }

    private static List<string> m_ListeningFrequentWords;
    public List<string> listeningFrequentWords
    {
        get
        {
            if (m_ListeningFrequentWords == null)
            {
                m_ListeningFrequentWords = new List<string>();
            }
            return m_ListeningFrequentWords;
        }
    }

    private static List<string> m_ListeningUnfrequentWords;
    public List<string> listeningUnfrequentWords
    {
        get
        {
            if (m_ListeningUnfrequentWords == null)
            {
                m_ListeningUnfrequentWords = new List<string>();
            }
            return m_ListeningUnfrequentWords;
        }
    }

    private static List<string> m_SymbolFrequentWords;
    public List<string> symbolFrequentWords
    {
        get
        {
            if (m_SymbolFrequentWords == null)
            {
                m_SymbolFrequentWords = new List<string>();
            }
            return m_SymbolFrequentWords;
        }
    }

    private static List<string> m_SymbolUnfrequentWords;
    public List<string> symbolUnfrequentWords
    {
        get
        {
            if (m_SymbolUnfrequentWords == null)
            {
                m_SymbolUnfrequentWords = new List<string>();
            }
            return m_SymbolUnfrequentWords;
        }
    }

	/// <summary>
	/// Holds whole '#'-separated oral records; a button shows only the part before the first '|'.
	/// </summary>
	private static List<string> m_Orals;
    public List<string> orals
    {
        get
        {
            if (m_Orals == null)
            {
                m_Orals = new List<string>();
            }
            return m_Orals;
        }
    }

    /// <summary>
    /// The five notebooks for the current mode, taken from gameManager by the InitNewWords...
    /// methods. The count labels, option buttons, games, the NewWords panel and sync all read them.
    /// </summary>
    public List<string> newWords;
    public List<string> newWordsSymbol;
    public List<string> newWordsListening;
	public List<string> newWordsPhrase;
    public List<string> newWordsOral;

    // Use this for initialization
    void Start()
    {
		// Sizes the return button once, relative to the screen width, when the component first
		// starts.
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Rebuilds words and both frequency lists from the ungraded resource named after modeIndex's
    /// degree. Records are separated by '#' and fields by '$'. Every record stays in words for
    /// translation lookup, even if it reaches neither option list.
    /// </summary>
    private void InitWordContainers()
    {
		words.Clear();
        frequentWords.Clear();
        unfrequentWords.Clear();
		
		string fileName = "ProdWord" + Common.GetDegreeName(gameManager.modeIndex);
		string text = ((TextAsset)Resources.Load(fileName)).text;
		string[] lines = text.Trim().Split('#');
		for (int i = 0; i < lines.Length; i++)
		{
			string[] ss = lines[i].Split('$');
			words.Add(ss);
		}
		
		string word;
		int wordLevel;
		int wordFrequent;

		int indexOfWord = Common.indexOfWord;
		int indexOfLevel = Common.indexOfLevel;
		int indexOfFrequent = Common.indexOfFrequent;

		for (int i = 0; i < words.Count; i++)
		{
			word = words[i][indexOfWord];
			// int.Parse throws on a non-numeric level. A level of zero or below keeps the record
			// out of both option lists, and its frequency column is then never parsed.
			wordLevel = int.Parse(words[i][indexOfLevel]);
			if (wordLevel > 0)
			{
				wordFrequent = int.Parse(words[i][indexOfFrequent]);
				// The two flags are tested separately, so a flag other than 0 or 1 leaves the word
				// out of both lists.
				if (wordFrequent == 1)
				{
					frequentWords.Add(word);
				}
				
				if (wordFrequent == 0)
				{
					unfrequentWords.Add(word);
				}
			}
		}
		
		// Sorting fixes the page order, and the order number shown on each button is its position
		// in this sorted list plus one.
		frequentWords.Sort();
		unfrequentWords.Sort();
	}
	
	/// <summary>
	/// Builds the graded word set. The grade file lists word$value pairs, and each word's full
	/// record is taken from the general resources, searched in the fixed order Junior, High, L4.
	/// The first file containing a word supplies its record, with the level column replaced by the
	/// grade value. Example: with the pair apple$2 and apple in both Junior and High, words gets
	/// the Junior record with level "2", and the High copy is skipped.
	/// </summary>
	public void InitGradeWordContainers()
	{
		words.Clear();
		frequentWords.Clear();
		unfrequentWords.Clear();

        string fileName = "ProdWord" + Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;

        // 获取分级单词数据
        string text = ((TextAsset)Resources.Load("GradeWords/" + fileName)).text;
        Dictionary<string, string> gradeDict = new Dictionary<string, string>();
        // Unlike the other loaders this text is not trimmed, so surrounding whitespace stays in
        // the first and last records. Dictionary.Add throws if a word repeats in the grade file.
        string[] lines = text.Split('#');
        for (int i = 0; i < lines.Length; i++)
        {
            string[] ss = lines[i].Split('$');
            gradeDict.Add(ss[0], ss[1]);
        }

        List<string> wordList = new List<string>();
        // wordList records every word seen across the three files, so the order of these three
        // blocks decides which record wins for a word present in several.
        fileName = "ProdWordJunior";
        text = ((TextAsset)Resources.Load(fileName)).text;
        lines = text.Trim().Split('#');
        string word;
        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;
        int indexOfFrequent = Common.indexOfFrequent;
        for (int i = 0; i < lines.Length; i++)
        {
            string[] ss = lines[i].Split('$');
            word = ss[indexOfWord];
            if (wordList.Contains(word))
            {
                continue;
            }
            wordList.Add(word);
            if (gradeDict.ContainsKey(word))
            {
                // The record array is changed in place before it is stored, so its level column
                // now holds the grade value, which the parse below reads.
                ss[indexOfLevel] = gradeDict[word];
                words.Add(ss);
            }
        }

        fileName = "ProdWordHigh";
        text = ((TextAsset)Resources.Load(fileName)).text;
        lines = text.Trim().Split('#');
        for (int i = 0; i < lines.Length; i++)
        {
            string[] ss = lines[i].Split('$');
            word = ss[indexOfWord];
            if (wordList.Contains(word))
            {
                continue;
            }
            wordList.Add(word);
            if (gradeDict.ContainsKey(word))
            {
                ss[indexOfLevel] = gradeDict[word];
                words.Add(ss);
            }
        }

        fileName = "ProdWordL4";
        text = ((TextAsset)Resources.Load(fileName)).text;
        lines = text.Trim().Split('#');
        for (int i = 0; i < lines.Length; i++)
        {
            string[] ss = lines[i].Split('$');
            word = ss[indexOfWord];
            if (wordList.Contains(word))
            {
                continue;
            }
            wordList.Add(word);
            if (gradeDict.ContainsKey(word))
            {
                ss[indexOfLevel] = gradeDict[word];
                words.Add(ss);
            }
        }

		int wordLevel;
		int wordFrequent;
		for (int i = 0; i < words.Count; i++)
		{
            word = words[i][indexOfWord];
			// Every record added above matched gradeDict, so this test passes for each of them.
			if (!gradeDict.ContainsKey(word))
            {
                continue;
            }
			wordLevel = int.Parse(words[i][indexOfLevel]);
			wordFrequent = int.Parse(words[i][indexOfFrequent]);
			if (wordLevel > 0)
            {
				if (wordFrequent == 1)
				{
					frequentWords.Add(word);
				}
				
				if (wordFrequent == 0)
				{
					unfrequentWords.Add(word);
				}
			}
		}
		
		frequentWords.Sort();
		unfrequentWords.Sort();

        wordList.Clear();
    }
    
	/// <summary>
	/// Builds the ungraded symbol set from two resources chosen by modeSymbolGameIndex. The
	/// symbol-game file decides which words are kept and gives each a second field; the word file
	/// supplies the full records. There is no level filter here. Every kept word goes into a
	/// frequency list by its flag, then its level column is overwritten with the symbol-game field
	/// and the record joins symbolWords.
	/// </summary>
	private void InitSymbolWordContainers()
	{
		symbolWords.Clear();
        symbolFrequentWords.Clear();
        symbolUnfrequentWords.Clear();
		
		int indexOfWord = Common.indexOfWord;
		int indexOfLevel = Common.indexOfLevel;
		int indexOfFrequent = Common.indexOfFrequent;
		
		string word;
		int wordFrequent;
		// 音标词列表
		string fileName = "ProdSymbolGame" + Common.GetDegreeName(gameManager.modeSymbolGameIndex);
		string text = ((TextAsset)Resources.Load(fileName)).text;
		string[] lines = text.Trim().Split('#');
		Dictionary<string, string> dictWords = new Dictionary<string, string>();
		for (int i = 0; i < lines.Length; i++)
		{
			string[] ss = lines[i].Split('$');
			word = ss[0]; // 单词
			// A repeated word keeps its first value, whereas the graded loaders would throw on the
			// duplicate.
			if (dictWords.ContainsKey(word))
			{
				continue;
			}
			dictWords.Add(word, ss[1]);
		}
		
		// 等级词列表
		fileName = "ProdWord" + Common.GetDegreeName(gameManager.modeSymbolGameIndex);
		text = ((TextAsset)Resources.Load(fileName)).text;
		lines = text.Trim().Split('#');
		for (int i = 0; i < lines.Length; i++)
		{
			string[] ss = lines[i].Split('$');
			word = ss[indexOfWord];// 单词
			// Word-file records missing from the symbol-game file are dropped, so symbolWords
			// covers only words found in both files.
			if (!dictWords.ContainsKey(word))
            {
                continue;
            }
			wordFrequent = int.Parse(ss[indexOfFrequent]);
			if (wordFrequent == 1)
			{
				symbolFrequentWords.Add(word);
			}
				
			if (wordFrequent == 0)
			{
				symbolUnfrequentWords.Add(word);
			}
			// This overwrite comes after the flag has been read, and the frequency column itself
			// is left untouched.
			ss[indexOfLevel] = dictWords[word];
			symbolWords.Add(ss);
		}
		
		symbolFrequentWords.Sort();
        symbolUnfrequentWords.Sort();
    }
    
	/// <summary>
	/// Graded counterpart that reads the GradeSymbols resource for modeSymbolGameIndex. It follows
	/// InitGradeWordContainers step for step: it merges Junior, High and L4 records in that order
	/// into symbolWords with the grade value as level, then splits the words with level above zero
	/// by frequency flag. This grade text is trimmed before splitting.
	/// </summary>
	public void InitSymbolGradeWordContainers()
	{
		symbolWords.Clear();
		symbolFrequentWords.Clear();
		symbolUnfrequentWords.Clear();

        string fileName = "ProdSymbol" + Common.GetDegreeName(gameManager.modeSymbolGameIndex) + textbook + grade + term;

        // 获取分级单词数据
        string text = ((TextAsset)Resources.Load("GradeSymbols/" + fileName)).text;
        Dictionary<string, string> gradeDict = new Dictionary<string, string>();
        string[] lines = text.Trim().Split('#');
        for (int i = 0; i < lines.Length; i++)
        {
            string[] ss = lines[i].Split('$');
            // Dictionary.Add throws if a word repeats in the grade file.
            gradeDict.Add(ss[0], ss[1]);
        }

        symbolWords.Clear();
        List<string> wordList = new List<string>();
        fileName = "ProdWordJunior";
        text = ((TextAsset)Resources.Load(fileName)).text;
        lines = text.Trim().Split('#');
        string word;
        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;
        int indexOfFrequent = Common.indexOfFrequent;
        for (int i = 0; i < lines.Length; i++)
        {
            string[] ss = lines[i].Split('$');
            word = ss[indexOfWord];
            if (wordList.Contains(word))
            {
                continue;
            }
            wordList.Add(word);
            if (gradeDict.ContainsKey(word))
            {
                ss[indexOfLevel] = gradeDict[word];
                symbolWords.Add(ss);
            }
        }

        fileName = "ProdWordHigh";
        text = ((TextAsset)Resources.Load(fileName)).text;
        lines = text.Trim().Split('#');
        for (int i = 0; i < lines.Length; i++)
        {
            string[] ss = lines[i].Split('$');
            word = ss[indexOfWord];
            if (wordList.Contains(word))
            {
                continue;
            }
            wordList.Add(word);
            if (gradeDict.ContainsKey(word))
            {
                ss[indexOfLevel] = gradeDict[word];
                symbolWords.Add(ss);
            }
        }

        fileName = "ProdWordL4";
        text = ((TextAsset)Resources.Load(fileName)).text;
        lines = text.Trim().Split('#');
        for (int i = 0; i < lines.Length; i++)
        {
            string[] ss = lines[i].Split('$');
            word = ss[indexOfWord];
            if (wordList.Contains(word))
            {
                continue;
            }
            wordList.Add(word);
            if (gradeDict.ContainsKey(word))
            {
                ss[indexOfLevel] = gradeDict[word];
                symbolWords.Add(ss);
            }
        }

		int wordLevel;
		int wordFrequent;
		for (int i = 0; i < symbolWords.Count; i++)
		{
            word = symbolWords[i][indexOfWord];
			if (!gradeDict.ContainsKey(word))
            {
                continue;
            }
			wordLevel = int.Parse(symbolWords[i][indexOfLevel]);
			wordFrequent = int.Parse(symbolWords[i][indexOfFrequent]);
			if (wordLevel > 0)
            {
				if (wordFrequent == 1)
				{
					symbolFrequentWords.Add(word);
				}
				
				if (wordFrequent == 0)
				{
					symbolUnfrequentWords.Add(word);
				}
			}
		}
		
		symbolFrequentWords.Sort();
		symbolUnfrequentWords.Sort();
	}

    /// <summary>
    /// Same shape as InitWordContainers, but reads the listening resource chosen by
    /// modeListeningIndex into listeningWords and the two listening frequency lists.
    /// </summary>
    private void InitListeningWordContainers()
    {
		listeningWords.Clear();
        listeningFrequentWords.Clear();
        listeningUnfrequentWords.Clear();
		
		string fileName = "ProdListening" + Common.GetDegreeName(gameManager.modeListeningIndex);
		string text = ((TextAsset)Resources.Load(fileName)).text;
		string[] lines = text.Trim().Split('#');
		for (int i = 0; i < lines.Length; i++)
		{
			string[] ss = lines[i].Split('$');
			listeningWords.Add(ss);
		}
		
		string word;
		int wordLevel;
		int wordFrequent;

		int indexOfWord = Common.indexOfWord;
		int indexOfLevel = Common.indexOfLevel;
		int indexOfFrequent = Common.indexOfFrequent;

		for (int i = 0; i < listeningWords.Count; i++)
		{
			word = listeningWords[i][indexOfWord];
			wordLevel = int.Parse(listeningWords[i][indexOfLevel]);
			if (wordLevel > 0)
			{
				wordFrequent = int.Parse(listeningWords[i][indexOfFrequent]);
				if (wordFrequent == 1)
				{
					listeningFrequentWords.Add(word);
				}
				
				if (wordFrequent == 0)
				{
					listeningUnfrequentWords.Add(word);
				}
			}
		}
		
		listeningFrequentWords.Sort();
		listeningUnfrequentWords.Sort();
	}

	/// <summary>
	/// Builds the graded listening set. The grade pairs come from GradeListenings, under a name
	/// built from gameManager.modeIndex's degree name. Records are merged from Junior, High and L4
	/// exactly as in InitGradeWordContainers.
	/// </summary>
	public void InitListeningGradeWordContainers()
	{
		listeningWords.Clear();
        listeningFrequentWords.Clear();
        listeningUnfrequentWords.Clear();

		string fileName = "ProdListening" + Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;

        // 获取分级单词数据
        string text = ((TextAsset)Resources.Load("GradeListenings/" + fileName)).text;
        Dictionary<string, string> gradeDict = new Dictionary<string, string>();
        string[] lines = text.Trim().Split('#');
        for (int i = 0; i < lines.Length; i++)
        {
            string[] ss = lines[i].Split('$');
            // A repeated word in the grade file makes Dictionary.Add throw.
            gradeDict.Add(ss[0], ss[1]);
        }

        List<string> wordList = new List<string>();
        fileName = "ProdWordJunior";
        text = ((TextAsset)Resources.Load(fileName)).text;
        lines = text.Trim().Split('#');
        string word;
        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;
        int indexOfFrequent = Common.indexOfFrequent;
        for (int i = 0; i < lines.Length; i++)
        {
            string[] ss = lines[i].Split('$');
            word = ss[indexOfWord];
            if (wordList.Contains(word))
            {
                continue;
            }
            wordList.Add(word);
            if (gradeDict.ContainsKey(word))
            {
                ss[indexOfLevel] = gradeDict[word];
                listeningWords.Add(ss);
            }
        }

        fileName = "ProdWordHigh";
        text = ((TextAsset)Resources.Load(fileName)).text;
        lines = text.Trim().Split('#');
        for (int i = 0; i < lines.Length; i++)
        {
            string[] ss = lines[i].Split('$');
            word = ss[indexOfWord];
            if (wordList.Contains(word))
            {
                continue;
            }
            wordList.Add(word);
            if (gradeDict.ContainsKey(word))
            {
                ss[indexOfLevel] = gradeDict[word];
                listeningWords.Add(ss);
            }
        }

        fileName = "ProdWordL4";
        text = ((TextAsset)Resources.Load(fileName)).text;
        lines = text.Trim().Split('#');
        for (int i = 0; i < lines.Length; i++)
        {
            string[] ss = lines[i].Split('$');
            word = ss[indexOfWord];
            if (wordList.Contains(word))
            {
                continue;
            }
            wordList.Add(word);
            if (gradeDict.ContainsKey(word))
            {
                ss[indexOfLevel] = gradeDict[word];
                listeningWords.Add(ss);
            }
        }

		int wordLevel;
		int wordFrequent;
		for (int i = 0; i < listeningWords.Count; i++)
		{
            word = listeningWords[i][indexOfWord];
			if (!gradeDict.ContainsKey(word))
            {
                continue;
            }
			wordLevel = int.Parse(listeningWords[i][indexOfLevel]);
			wordFrequent = int.Parse(listeningWords[i][indexOfFrequent]);
			if (wordLevel > 0)
            {
				if (wordFrequent == 1)
				{
					listeningFrequentWords.Add(word);
				}
				
				if (wordFrequent == 0)
				{
					listeningUnfrequentWords.Add(word);
				}
			}
		}
		
		listeningFrequentWords.Sort();
		listeningUnfrequentWords.Sort();

        wordList.Clear();
    }
    
    /// <summary>
    /// Fills phrases with every record of the phrase resource for modePhraseIndex, and phraseWords
    /// with the sorted texts whose level is above zero; phrases have no frequency split.
    /// </summary>
    private void InitPhraseWordContainers()
    {
    	phrases.Clear();
		phraseWords.Clear();
		
		string fileName = "ProdPhrase" + Common.GetDegreeName(gameManager.modePhraseIndex);
		string text = ((TextAsset)Resources.Load(fileName)).text;
		string[] lines = text.Trim().Split('#');
		for (int i = 0; i < lines.Length; i++)
		{
			string[] ss = lines[i].Split('$');
			phrases.Add(ss);
		}
		
		string phrase;
		int phraseLevel;

		int indexOfPhrase = Common.indexOfPhrase;
		int indexOfPhraseLevel = Common.indexOfPhraseLevel;

		for (int i = 0; i < phrases.Count; i++)
		{
			phrase = phrases[i][indexOfPhrase];
			phraseLevel = int.Parse(phrases[i][indexOfPhraseLevel]);
			if (phraseLevel > 0)
			{
				phraseWords.Add(phrase);
			}
		}
		
		phraseWords.Sort();
	}
	
	/// <summary>
	/// Graded phrases exist only for indices whose last two digits are 15; any other index falls
	/// back to the ungraded file, even when hasGrade is true.
	/// </summary>
	private void InitPhraseGradeWordContainers()
	{
		phrases.Clear();
		phraseWords.Clear();

		string fileName = string.Empty;
        // Example: 215 % 100 is 15, so 215 takes the graded path; 201 % 100 is 1, so 201 loads the
        // ungraded file.
        if ((gameManager.modePhraseIndex % 100) == 15)
        {
            // Term 4 returns with both lists empty after the clears above. OnPhraseClick refuses
            // the phrase tab in the same case, and InstatiatePhraseOptionButtons returns early on
            // an empty list.
            if (term == 4)
            {
                return;
            }
            fileName = "GradePhrases/ProdPhrase" + Common.GetDegreeName(gameManager.modePhraseIndex) + textbook + grade + term;// 分级短语 
        }
        else
        {
            fileName = "ProdPhrase" + Common.GetDegreeName(gameManager.modePhraseIndex); // 无分级短语
        }
		string text = ((TextAsset)Resources.Load(fileName)).text;
		string[] lines = text.Trim().Split('#');
		for (int i = 0; i < lines.Length; i++)
		{
			string[] ss = lines[i].Split('$');
			phrases.Add(ss);
		}
		
		string phrase;
		int phraseLevel;

		int indexOfPhrase = Common.indexOfPhrase;
		int indexOfPhraseLevel = Common.indexOfPhraseLevel;

		for (int i = 0; i < phrases.Count; i++)
		{
			phrase = phrases[i][indexOfPhrase];
			phraseLevel = int.Parse(phrases[i][indexOfPhraseLevel]);
			if (phraseLevel > 0)
			{
				phraseWords.Add(phrase);
			}
		}
		
		phraseWords.Sort();
	}
	
	/// <summary>
	/// Loads the oral resource as whole records, one string per '#'-separated entry, and orders
	/// them with Common.SortWordsByLength. The method is virtual, so a subclass can load orals
	/// another way.
	/// </summary>
	protected virtual void InitOralContainers()
	{
		orals.Clear();
		
		string fileName = "ProdOralEnglish";
		string text = ((TextAsset)Resources.Load(fileName)).text;
		string[] lines = text.Trim().Split('#');
		for (int i = 0; i < lines.Length; i++)
		{
			orals.Add(lines[i]);
		}
		
		Common.SortWordsByLength(orals);
	}

    /// <summary>
    /// Negative mode indices are replaced with each family's base value before any lookup. The base
    /// is 0 for word, 500 for the symbol game, 100 for listening and 200 for phrase, so the index subtractions
    /// below never go negative.
    /// </summary>
    private void InitNewWordsContainers()
    {
        gameManager.modeIndex = gameManager.modeIndex < 0 ? 0 : gameManager.modeIndex;
        gameManager.modeSymbolIndex = gameManager.modeSymbolIndex < 0 ? 0 : gameManager.modeSymbolIndex;
        gameManager.modeSymbolGameIndex = gameManager.modeSymbolGameIndex < 0 ? 500 : gameManager.modeSymbolGameIndex;
        gameManager.modeListeningIndex = gameManager.modeListeningIndex < 0 ? 100 : gameManager.modeListeningIndex;
		gameManager.modePhraseIndex = gameManager.modePhraseIndex < 0 ? 200 : gameManager.modePhraseIndex;
        // The resolvers below index gameManager's arrays with the clamped values. SetTexts later
        // reads the chosen notebook's Count, so this call must come before SetTexts.
        InitNewWords();
		InitNewWordsSymbol();
        InitNewWordsListening();
        InitNewWordsPhrase();
        InitNewWordsOral();
    }

    /// <summary>
    /// Points newWords at the gameManager notebook for the current word mode. Graded notebooks for
    /// modes 10 and 0 are indexed by grade * 2 + term, mode 1 by term alone, and mode 15 by term.
    /// For example, grade 2 and term 1 give slot 5. The branches are independent ifs, so an index
    /// matching none leaves newWords unchanged. Ungraded modes use modeIndex as the slot.
    /// </summary>
    private void InitNewWords()
    {
		if (hasGrade) // 分级单词
		{
			if (gameManager.modeIndex == 10) // 小学
            {
                newWords = gameManager.primaryGradeNewWords[Common.GetPrimaryTextbookIndex(textbook)][(grade * 2) + term];
			}
			
			if (gameManager.modeIndex == 0) // 初中
            {
                newWords = gameManager.juniorGradeNewWords[Common.GetJuniorTextbookIndex(textbook)][(grade * 2) + term];
			}
			
			if (gameManager.modeIndex == 1) // 高中
            {
                newWords = gameManager.highGradeNewWords[Common.GetHighTextbookIndex(textbook)][term];
			}
			
			if (gameManager.modeIndex == 15) // 新概念
            {
                newWords = gameManager.nceGradeNewWords[term];
			}

			return;
		}
		
		newWords = gameManager.newWords[gameManager.modeIndex];
		return;
    }
    
	/// <summary>
	/// Makes the same choice for the symbol notebook. The graded cases compare modeSymbolGameIndex
	/// against 510, 500, 501 and 515, which are 500 plus the word offsets. The ungraded slot is the
	/// index minus 500, so 501 picks slot 1.
	/// </summary>
	private void InitNewWordsSymbol()
	{
		if (hasGrade) // 分级单词
		{
			if (gameManager.modeSymbolGameIndex == 510) // 小学
            {
                newWordsSymbol = gameManager.primaryGradeNewWordsSymbol[Common.GetPrimaryTextbookIndex(textbook)][(grade * 2) + term];
			}
			
			if (gameManager.modeSymbolGameIndex == 500) // 初中
            {
                newWordsSymbol = gameManager.juniorGradeNewWordsSymbol[Common.GetJuniorTextbookIndex(textbook)][(grade * 2) + term];
			}
			
			if (gameManager.modeSymbolGameIndex == 501) // 高中
            {
                newWordsSymbol = gameManager.highGradeNewWordsSymbol[Common.GetHighTextbookIndex(textbook)][term];
			}
			
			if (gameManager.modeSymbolGameIndex == 515) // 新概念
            {
                newWordsSymbol = gameManager.nceGradeNewWordsSymbol[term];
			}

			return;
		}
		
		newWordsSymbol = gameManager.newWordsSymbol[gameManager.modeSymbolGameIndex - 500];
		return;
	}
	
    /// <summary>
    /// Mirror of InitNewWordsSymbol with base 100: the graded cases are 110, 100, 101 and 115, and
    /// the ungraded slot is the index minus 100, so 100 picks slot 0.
    /// </summary>
    private void InitNewWordsListening()
    {
		if (hasGrade) // 分级单词
		{
			if (gameManager.modeListeningIndex == 110) // 小学
            {
                newWordsListening = gameManager.primaryGradeNewWordsListening[Common.GetPrimaryTextbookIndex(textbook)][(grade * 2) + term];
			}
			
			if (gameManager.modeListeningIndex == 100) // 初中
            {
                newWordsListening = gameManager.juniorGradeNewWordsListening[Common.GetJuniorTextbookIndex(textbook)][(grade * 2) + term];
			}
			
			if (gameManager.modeListeningIndex == 101) // 高中
            {
                newWordsListening = gameManager.highGradeNewWordsListening[Common.GetHighTextbookIndex(textbook)][term];
			}
			
			if (gameManager.modeListeningIndex == 115) // 新概念
            {
                newWordsListening = gameManager.nceGradeNewWordsListening[term];
			}

			return;
		}
		
		newWordsListening = gameManager.newWordsListening[gameManager.modeListeningIndex - 100];
		return;
    }

	/// <summary>
	/// Index 215 picks the phrase notebook by term whatever hasGrade is; any other index uses its
	/// offset from 200, so 202 gives slot 2.
	/// </summary>
	private void InitNewWordsPhrase()
	{
		if (gameManager.modePhraseIndex == 215) // 新概念
		{
			newWordsPhrase = gameManager.nceGradeNewWordsPhrase[term];
		}
		else
		{
			newWordsPhrase = gameManager.newWordsPhrase[gameManager.modePhraseIndex - 200];
		}
	}

    /// <summary>
    /// There is a single oral notebook, independent of mode and grade.
    /// </summary>
    private void InitNewWordsOral()
    {
		newWordsOral = gameManager.newWordsOral;
    }

    /// <summary>
    /// Splits the tab panel into five equal columns in array order, so symbol sits leftmost and
    /// oral rightmost. For a 1000-wide panel each tab is 200 wide, at insets 0, 200, 400, 600 and
    /// 800, and each tab spans the panel's full height.
    /// </summary>
    private void InitOptionButtonPositions()
    {
        float width = newWordsSelectPanel.GetComponent<RectTransform>().rect.width;
        float height = newWordsSelectPanel.GetComponent<RectTransform>().rect.height;

        GameObject[] allButtonObjects = { symbolButton, wordButton, listeningButton, phraseButton, oralButton };
        float controlWidth = width / allButtonObjects.Length;
        float controlHeight = height;
        for (int i = 0; i < allButtonObjects.Length; i++)
        {
            GameObject go = allButtonObjects[i];
            RectTransform rectTransform = go.GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, controlWidth);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, controlHeight);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, i * controlWidth, controlWidth);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0f, controlHeight);
        }
    }

    /// <summary>
    /// Sizes three buttons at 1/3.5 of the panel width each, with four equal gaps. For a 700-wide
    /// panel each button is 200 wide and each gap is (700 - 600) / 4 = 25, giving left insets of
    /// 25, 250 and 475. Each button is 90% of the panel height, with 5% left above and below.
    /// </summary>
    private void SetSymbolBottomButtonsPosition()
    {
        GameObject[] buttons = { symbolNewWordsButton, accentNewWordsGameButton, symbolNewWordsGameButton };

        float panelWidth = symbolBottomPanel.GetComponent<RectTransform>().rect.width;
        float panelHeight = symbolBottomPanel.GetComponent<RectTransform>().rect.height;

        float buttonWidth = panelWidth / 3.5f;
        float buttonHeight = panelHeight * 0.9f;
        float gapWidth = (panelWidth - buttonWidth * 3f) / 4f;
        float gapHeigth = (panelHeight - buttonHeight) / 2f;
        for (int i = 0; i < buttons.Length; i++)
        {
            RectTransform rectTransform = buttons[i].GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, gapWidth + (gapWidth + buttonWidth) * i, buttonWidth);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, gapHeigth, buttonHeight);
        }
    }

    /// <summary>
    /// Sizes two buttons at a third of the width each, with three equal gaps. For a 900-wide panel
    /// the buttons are 300 wide and the gaps 100, giving left insets of 100 and 500.
    /// </summary>
    private void SetBottomButtonsPosition()
    {
        GameObject[] buttons = { newWordsButton, newWordsGameButton };

        float panelWidth = bottomPanel.GetComponent<RectTransform>().rect.width;
        float panelHeight = bottomPanel.GetComponent<RectTransform>().rect.height;

        float buttonWidth = panelWidth / 3f;
        float buttonHeight = panelHeight * 0.9f;
        float gapWidth = (panelWidth - buttonWidth * 2f) / 3f;
        float gapHeigth = (panelHeight - buttonHeight) / 2f;
        for (int i = 0; i < buttons.Length; i++)
        {
            RectTransform rectTransform = buttons[i].GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, gapWidth + (gapWidth + buttonWidth) * i, buttonWidth);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, gapHeigth, buttonHeight);
        }
    }

    /// <summary>
    /// Records the world positions of all five scroll views. It runs after the slide-in finishes,
    /// when the layout has reached its resting place.
    /// </summary>
    private void InitTransforms()
    {
		positionNewWordsScrollView = newWordsScrollView.transform.position;
		positionNewSymbolsScrollView = newSymbolsScrollView.transform.position;
		positionNewListeningsScrollView = newListeningsScrollView.transform.position;
		positionNewPhrasesScrollView = newPhrasesScrollView.transform.position;
		positionNewOralsScrollView = newOralsScrollView.transform.position;
	}
	
    /// <summary>
    /// Writes every label for the current family, then runs the tab, frequency and count helpers.
    /// It must follow InitNewWordsContainers, because the count labels read the chosen notebook.
    /// Through SetNewWordsSelectButton it also leaves newWordsSelect in its bare form.
    /// </summary>
    void SetTexts()
    {
        string text = GetHeaderText();
        headerText.GetComponent<Text>().text = text;
        // Longer headers get a smaller font ratio: up to 10 characters gives 0.5, 11 to 18 gives
        // 0.43, and over 18 gives 0.38. The line break in a graded header counts as two
        // characters.
        float ratio = text.Length > 10 ? (text.Length > 18 ? 0.38f : 0.43f) : 0.5f;
        Common.SetFontSize(headerText, ratio);

        wordButton.GetComponentInChildren<Text>().text = "单 词";
        Common.SetFontSizeByPixel(wordButton, 58);
        
        symbolButton.GetComponentInChildren<Text>().text = "音 标";
        Common.SetFontSizeByPixel(symbolButton, 58);

        listeningButton.GetComponentInChildren<Text>().text = "听 力";
        Common.SetFontSizeByPixel(listeningButton, 58);
   
        phraseButton.GetComponentInChildren<Text>().text = "短 语";
        Common.SetFontSizeByPixel(phraseButton, 58);
  
        oralButton.GetComponentInChildren<Text>().text = "口 语";
        Common.SetFontSizeByPixel(oralButton, 58);
        
        frequentButton.GetComponentInChildren<Text>().text = "高频";
        Common.SetFontSizeByPixel(frequentButton, 53);

        unfrequentButton.GetComponentInChildren<Text>().text = "非高频";
        Common.SetFontSizeByPixel(unfrequentButton, 53);

        // The game label joins the family's type name (spaces removed), the notebook noun from
        // GetNewWordSelectName and a fixed suffix.
        newWordsGameButton.GetComponentInChildren<Text>().text = Common.GetTypeName(newWordsSelect).Replace(" ", string.Empty) + GetNewWordSelectName() + "闯关";
        Common.SetFontSizeByPixel(newWordsGameButton, 58);
    
        syncButton.GetComponentInChildren<Text>().text = "同步备份" + GetNewWordSelectName() + "本至云服务器";
        Common.SetFontSizeByPixel(syncButton, 48);

        accentNewWordsGameButton.GetComponentInChildren<Text>().text = "重音生词闯关";
        Common.SetFontSizeByPixel(accentNewWordsGameButton, 53);

        symbolNewWordsGameButton.GetComponentInChildren<Text>().text = "音标生词闯关";
        Common.SetFontSizeByPixel(symbolNewWordsGameButton, 53);

        SetNewWordsButtonText();
        SetNewWordsSelectButton();
        SetFrequentSelectButton();
		SetFrequentButtonVisibility();
    }
    
	/// <summary>
	/// Only ever hides the two frequency buttons, for modeIndex 15 or modeListeningIndex 115.
	/// Showing them again is left to InitLayout, which activates them for word, symbol and
	/// listening before calling this.
	/// </summary>
	private void SetFrequentButtonVisibility()
	{
		if (gameManager.modeIndex == 15 || gameManager.modeListeningIndex == 115)
		{
			frequentButton.SetActive(false);
			unfrequentButton.SetActive(false);
		}
	}
	
    /// <summary>
    /// Both count buttons get the same text, whichever bottom panel is visible. GetNewWords returns
    /// null for an unknown family, and reading Count would then throw.
    /// </summary>
    private void SetNewWordsButtonText()
    {
        newWordsButton.GetComponentInChildren<Text>().text = string.Format("{0}本({1})", GetNewWordSelectName(), GetNewWords().Count);
        Common.SetFontSizeByPixel(newWordsButton, 58);
        symbolNewWordsButton.GetComponentInChildren<Text>().text = string.Format("{0}本({1})", GetNewWordSelectName(), GetNewWords().Count);
        Common.SetFontSizeByPixel(symbolNewWordsButton, 53);
    }

    /// <summary>
    /// Maps the bare family name to its notebook; suffixed or unknown names give null.
    /// </summary>
    private List<string> GetNewWords()
    {
        if (newWordsSelect == "Word")
        {
            return newWords;
        }

        if (newWordsSelect == "Symbol")
        {
            return newWordsSymbol;
        }

        if (newWordsSelect == "Listening")
        {
            return newWordsListening;
        }

        if (newWordsSelect == "Phrase")
        {
            return newWordsPhrase;
        }

        if (newWordsSelect == "Oral")
        {
            return newWordsOral;
        }

        return null;
    }

    /// <summary>
    /// Builds the header for the current family from Common's name helpers: two lines when graded,
    /// one line when ungraded. The high-school override below replaces the text already built and
    /// passes term - 1 to the part name. Word and symbol trigger the override on modeIndex 1,
    /// listening on modeListeningIndex 101. Phrase uses modePhraseIndex, oral has one fixed header,
    /// and an unknown family gives an empty string.
    /// </summary>
    private string GetHeaderText()
    {
        string text = string.Empty;
        if (newWordsSelect == "Word")
        {
            if (hasGrade)
            {
                if (gameManager.modeIndex == 15)
                {
                    text = "添加单词生词\r\n新概念英语" + Common.GetNCEGradePartName(term);
                }
                else
                {
                    text = "添加单词生词\r\n" + Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty) + Common.GetTextBookName(textbook) + Common.GetGradeName(grade) + Common.GetTermName(term);
                }
            }
            else
            {
                text = "添加单词生词-" + Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty);
            }

            if (hasGrade && gameManager.modeIndex == 1)
            {
                text = "添加单词生词\r\n" + Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty) + Common.GetTextBookName(textbook) + Common.GetHighGradePartName(textbook, term - 1);
                return text;
            }
        }

        if (newWordsSelect == "Symbol")
        {
            if (hasGrade)
            {
                if (gameManager.modeIndex == 15)
                {
                    text = "添加音标生词\r\n新概念英语" + Common.GetNCEGradePartName(term);
                }
                else
                {
                    text = "添加音标生词\r\n" + Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty) + Common.GetTextBookName(textbook) + Common.GetGradeName(grade) + Common.GetTermName(term);
                }
            }
            else
            {
                text = "添加音标生词-" + Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty);
            }

            if (hasGrade && gameManager.modeIndex == 1)
            {
                text = "添加音标生词\r\n" + Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty) + Common.GetTextBookName(textbook) + Common.GetHighGradePartName(textbook, term - 1);
                return text;
            }
        }

        if (newWordsSelect == "Listening")
        {
            if (hasGrade)
            {
                if (gameManager.modeIndex == 15)
                {
                    text = "添加听力生词\r\n新概念英语" + Common.GetNCEGradePartName(term);
                }
                else
                {
                    text = "添加听力生词\r\n" + Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty) + Common.GetTextBookName(textbook) + Common.GetGradeName(grade) + Common.GetTermName(term);
                }
            }
            else
            {
                text = "添加听力生词-" + Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty);
            }

            if (hasGrade && gameManager.modeListeningIndex == 101)
            {
                text = "添加听力生词\r\n" + Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty) + Common.GetTextBookName(textbook) + Common.GetHighGradePartName(textbook, term - 1);
                return text;
            }
        }

        if (newWordsSelect == "Phrase")
        {
            if (hasGrade)
            {
                if (gameManager.modePhraseIndex == 215)
                {
                    text = "添加短语生词\r\n新概念英语" + Common.GetNCEGradePartName(term);
                }
                else
                {
                    text = "添加短语生词\r\n" + Common.GetModeName(gameManager.modePhraseIndex).Replace(" ", string.Empty);
                }
            }
            else
            {
                text = "添加短语生词-" + Common.GetModeName(gameManager.modePhraseIndex).Replace(" ", string.Empty);
            }
        }

        if (newWordsSelect == "Oral")
        {
            text = "添加口语生句";
        }

        return text;
    }

    /// <summary>
    /// Oral uses the sentence noun; every other family uses the word noun.
    /// </summary>
    private string GetNewWordSelectName()
    {
        return newWordsSelect == "Oral" ? "生句" : "生词";
    }

	/// <summary>
	/// Full open. It starts the loading tip, resolves the notebooks and layouts, then slides the
	/// panel in from the left over 0.3 s. Only after the slide does it capture the scroll-view
	/// positions and start the scroll-view animation. That animation's completion loads the
	/// resources and builds the first page, and InitLayout stops the loading tip there.
	/// </summary>
	public void PlayInAnimation()
	{
		Common.PlayLoadingTipAnimation(loadingTipImage);

		gameManager.display = "NewWordsAdd";
		// gameManager.scene holds the family with a NewWords suffix; for example "PhraseNewWords"
		// becomes "Phrase".
		newWordsSelect = gameManager.scene.Replace("NewWords", string.Empty);
		isOptionWordsFrequent = true;

		InitNewWordsContainers();
        SetBottomButtonsPosition();
        SetSymbolBottomButtonsPosition();

        SetTexts();
        InitOptionButtonPositions();
        gameManager.HideBannerAd();

		gameObject.SetActive(true);
		// Closes any letter panel left open from an earlier visit and destroys its buttons.
		HideSearchLettersImage();

		// Centring the panel at minus half the screen width puts it fully past the left edge; the
		// tween then moves its centre to the middle of the screen.
		Vector2 position = new Vector2(-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = position;

		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {
			InitTransforms();
			PlayScrollViewInAnimation();
            gameManager.FadeOutRecorder();
		});
	}

	/// <summary>
	/// Reopens in place without the slide, with the same setup as PlayInAnimation but the panel
	/// centred at once. With refresh false nothing is reloaded and the existing buttons stay.
	/// InitTransforms is never called here, so the positions captured by the last PlayInAnimation
	/// are used.
	/// </summary>
	public void Show(bool refresh)
	{
		gameManager.display = "NewWordsAdd";
		newWordsSelect = gameManager.scene.Replace("NewWords", string.Empty);
		isOptionWordsFrequent = true;

		InitNewWordsContainers();

        SetTexts();
        InitOptionButtonPositions();
        gameManager.HideBannerAd();

		gameObject.SetActive(true);
		HideSearchLettersImage();
		gameObject.transform.position = new Vector2(Screen.width / 2, Screen.height / 2);
        gameManager.FadeOutRecorder();

		if (refresh)
		{
			Common.PlayLoadingTipAnimation(loadingTipImage);
			PlayScrollViewInAnimation();
		}
	}
	
	/// <summary>
	/// Moves the current scroll view to its recorded height at screen centre; on completion it
	/// reloads each family's data lists and builds the layout. InitNewWordsContainers has already
	/// clamped the indices, so every &gt;= 0 test below passes unless an index is set negative
	/// while the tween runs. Each family then loads its graded or ungraded set according to
	/// hasGrade.
	/// </summary>
	private void PlayScrollViewInAnimation()
	{
		SetBottomPanelsVisibility();
		
		// GetScrollView returns null for an unknown family, and the tween call below would then
		// throw.
		GameObject scrollView = GetScrollView();
		Vector2 scrollViewVisiblePosition = new Vector2(Screen.width / 2, GetOriginPositionScrollView().y);
		Vector2 scrollViewInvisiblePosition = new Vector2(scrollViewVisiblePosition.x, -Screen.height / 2);
		
        scrollView.GetComponent<RectTransform>().DOMove(scrollViewVisiblePosition, Common.durationScrollViewIn).SetEase(Ease.OutSine).OnComplete(() => {
			if (gameManager.modeIndex >= 0)
			{
                if (hasGrade)
				{
					InitGradeWordContainers();
				}
				else
				{
					InitWordContainers();
				}
			}
			
			if (gameManager.modeSymbolGameIndex >= 0)
			{
				if (hasGrade)
				{
					InitSymbolGradeWordContainers();
				}
				else
				{
					InitSymbolWordContainers();
				}
			}
			
			if (gameManager.modeListeningIndex >= 0)
			{
                if (hasGrade)
				{
					InitListeningGradeWordContainers();
				}
				else
				{
					InitListeningWordContainers();
				}
			}
			
			if (gameManager.modePhraseIndex >= 0)
			{
                if (hasGrade)
				{
					InitPhraseGradeWordContainers();
				}
				else
				{
					InitPhraseWordContainers();
				}
			}
			
			// Oral records are reloaded unconditionally.
			InitOralContainers();
			
			// The first page is built only after all lists exist, because the option buttons read
			// them.
			InitLayout();
        });
	}
	
	/// <summary>
	/// Accepts both the bare and the suffixed family name; an unknown name gives the zero vector.
	/// </summary>
	private Vector2 GetOriginPositionScrollView()
	{
		if (newWordsSelect == "Word" || newWordsSelect == "WordNewWords")
		{
			return positionNewWordsScrollView;
		}
		
		if (newWordsSelect == "Symbol" || newWordsSelect == "SymbolNewWords")
		{
			return positionNewSymbolsScrollView;
		}
		
		if (newWordsSelect == "Listening" || newWordsSelect == "ListeningNewWords")
		{
			return positionNewListeningsScrollView;
		}

		if (newWordsSelect == "Phrase" || newWordsSelect == "PhraseNewWords")
		{
			return positionNewPhrasesScrollView;
		}

		if (newWordsSelect == "Oral" || newWordsSelect == "OralNewWords")
		{
			return positionNewOralsScrollView;
		}
		
		return new Vector2(0f, 0f);
	}
	
	/// <summary>
	/// Same mapping for the scroll-view object; an unknown name gives null.
	/// </summary>
	private GameObject GetScrollView()
	{
		if (newWordsSelect == "Word" || newWordsSelect == "WordNewWords")
		{
			return newWordsScrollView;
		}
		
		if (newWordsSelect == "Symbol" || newWordsSelect == "SymbolNewWords")
		{
			return newSymbolsScrollView;
		}
		
		if (newWordsSelect == "Listening" || newWordsSelect == "ListeningNewWords")
		{
			return newListeningsScrollView;
		}

		if (newWordsSelect == "Phrase" || newWordsSelect == "PhraseNewWords")
		{
			return newPhrasesScrollView;
		}

		if (newWordsSelect == "Oral" || newWordsSelect == "OralNewWords")
		{
			return newOralsScrollView;
		}
		
		return null;
	}
	
	/// <summary>
	/// The ungraded symbol view is the only case that shows symbolBottomPanel with its accent and
	/// symbol game buttons. The graded symbol view, like every other family, uses the two-button
	/// bottomPanel.
	/// </summary>
	private void SetBottomPanelsVisibility()
	{
		if (newWordsSelect == "Word" || newWordsSelect == "WordNewWords")
		{
			bottomPanel.SetActive(true);
			symbolBottomPanel.SetActive(false);
		}
		
		if (newWordsSelect == "Symbol" || newWordsSelect == "SymbolNewWords")
		{
			if (hasGrade)
			{
				bottomPanel.SetActive(true);
				symbolBottomPanel.SetActive(false);

			}
			else
			{
				bottomPanel.SetActive(false);
				symbolBottomPanel.SetActive(true);
			}
		}
		
		if (newWordsSelect == "Listening" || newWordsSelect == "ListeningNewWords")
		{
			bottomPanel.SetActive(true);
			symbolBottomPanel.SetActive(false);
		}

		if (newWordsSelect == "Phrase" || newWordsSelect == "PhraseNewWords")
		{
			bottomPanel.SetActive(true);
			symbolBottomPanel.SetActive(false);
		}

		if (newWordsSelect == "Oral" || newWordsSelect == "OralNewWords")
		{
			bottomPanel.SetActive(true);
			symbolBottomPanel.SetActive(false);
		}
	}

    /// <summary>
    /// Activates the current family's scroll view, deactivates the other four and rebuilds its
    /// first page. It then reapplies frequency-button and bottom-panel visibility and stops the
    /// loading tip. Each family block shows or hides the frequency buttons itself before
    /// SetFrequentButtonVisibility gets the chance to hide them for the 15 modes.
    /// </summary>
    public void InitLayout()
    {
		if (newWordsSelect == "Word" || newWordsSelect == "WordNewWords")
        {
			frequentButton.SetActive(true);
			unfrequentButton.SetActive(true);
            newWordsScrollView.SetActive(true);
            newSymbolsScrollView.SetActive(false);
            newListeningsScrollView.SetActive(false);
            newPhrasesScrollView.SetActive(false);
            newOralsScrollView.SetActive(false);
			InitWordItemsImage();
        }
		
		if (newWordsSelect == "Symbol" || newWordsSelect == "SymbolNewWords")
        {
			frequentButton.SetActive(true);
			unfrequentButton.SetActive(true);
            newWordsScrollView.SetActive(false);
            newSymbolsScrollView.SetActive(true);
            newListeningsScrollView.SetActive(false);
            newPhrasesScrollView.SetActive(false);
            newOralsScrollView.SetActive(false);
			InitSymbolItemsImage();
        }
		
		if (newWordsSelect == "Listening" || newWordsSelect == "ListeningNewWords")
        {
			frequentButton.SetActive(true);
			unfrequentButton.SetActive(true);
            newWordsScrollView.SetActive(false);
            newSymbolsScrollView.SetActive(false);
            newListeningsScrollView.SetActive(true);
            newPhrasesScrollView.SetActive(false);
            newOralsScrollView.SetActive(false);
            InitListeningItemsImage();
        }

		if (newWordsSelect == "Phrase" || newWordsSelect == "PhraseNewWords")
        {
			frequentButton.SetActive(false);
			unfrequentButton.SetActive(false);
            newWordsScrollView.SetActive(false);
            newSymbolsScrollView.SetActive(false);
            newListeningsScrollView.SetActive(false);
            newPhrasesScrollView.SetActive(true);
            newOralsScrollView.SetActive(false);
            InitPhraseItemsImage();
        }

		if (newWordsSelect == "Oral" || newWordsSelect == "OralNewWords")
        {
			frequentButton.SetActive(false);
			unfrequentButton.SetActive(false);
            newWordsScrollView.SetActive(false);
            newSymbolsScrollView.SetActive(false);
            newListeningsScrollView.SetActive(false);
            newPhrasesScrollView.SetActive(false);
            newOralsScrollView.SetActive(true);
            InitOralItemsImage();
        }

		SetFrequentButtonVisibility();
		SetBottomPanelsVisibility();

		Common.StopLoadingTipAnimation(loadingTipImage);
    }
    
    /// <summary>
    /// Re-renders the labels of the buttons already built for the current family and updates the
    /// count on newWordsButton, without rebuilding pages or reloading lists. Phrase and oral
    /// buttons use SetTexts1.
    /// </summary>
    public void Refresh()
    {
		Common.PlayLoadingTipAnimation(loadingTipImage);

        if (newWordsSelect == "Word")
        {
            for (int i = 0; i < newWordOptionButtons.Count; i++)
            {
                newWordOptionButtons[i].GetComponent<NewWordOptionButton>().SetTexts();
            }
            newWordsButton.GetComponentInChildren<Text>().text = string.Format("{0}本({1})", GetNewWordSelectName(), newWords.Count);
        }
		
        if (newWordsSelect == "Symbol")
        {
            for (int i = 0; i < newSymbolOptionButtons.Count; i++)
            {
                newSymbolOptionButtons[i].GetComponent<NewWordOptionButton>().SetTexts();
            }
            newWordsButton.GetComponentInChildren<Text>().text = string.Format("{0}本({1})", GetNewWordSelectName(), newWordsSymbol.Count);
        }

        if (newWordsSelect == "Listening")
        {
            for (int i = 0; i < newListeningOptionButtons.Count; i++)
            {
                newListeningOptionButtons[i].GetComponent<NewWordOptionButton>().SetTexts();
            }
            newWordsButton.GetComponentInChildren<Text>().text = string.Format("{0}本({1})", GetNewWordSelectName(), newWordsListening.Count);
        }
		
        if (newWordsSelect == "Phrase")
        {
            for (int i = 0; i < newPhraseOptionButtons.Count; i++)
            {
                newPhraseOptionButtons[i].GetComponent<NewWordOptionButton>().SetTexts1();
            }
            newWordsButton.GetComponentInChildren<Text>().text = string.Format("{0}本({1})", GetNewWordSelectName(), newWordsPhrase.Count);
        }

        if (newWordsSelect == "Oral")
        {
            for (int i = 0; i < newOralOptionButtons.Count; i++)
            {
                newOralOptionButtons[i].GetComponent<NewWordOptionButton>().SetTexts1();
            }
            newWordsButton.GetComponentInChildren<Text>().text = string.Format("{0}本({1})", GetNewWordSelectName(), newWordsOral.Count);
        }

		Common.StopLoadingTipAnimation(loadingTipImage);
    }

    /// <summary>
    /// Discards the current family's buttons and load-more row, builds the first page from index 0
    /// and scrolls to the top. The four sibling methods below do the same for their own families.
    /// </summary>
    public void InitWordItemsImage()
    {
        ClearNewWordOptionButtons();
        int startIndex = 0;
        InstatiateWordOptionButtons(startIndex, Common.countNewWordsOptionButtons, true);
        SetScrollPosition(startIndex);
    }

    public void InitSymbolItemsImage()
    {
        ClearNewWordOptionButtons();
        int startIndex = 0;
        InstatiateSymbolOptionButtons(startIndex, Common.countNewWordsOptionButtons, true);
        SetScrollPosition(startIndex);
    }

    public void InitListeningItemsImage()
    {
        ClearNewWordOptionButtons();
        int startIndex = 0;
        InstatiateListeningOptionButtons(startIndex, Common.countNewWordsOptionButtons, true);
        SetScrollPosition(startIndex);
    }

    /// <summary>
    /// Phrases use the oral page size, just as orals do.
    /// </summary>
    public void InitPhraseItemsImage()
    {
        ClearNewWordOptionButtons();
        int startIndex = 0;
        InstatiatePhraseOptionButtons(startIndex, Common.countNewOralsOptionButtons, true);
        SetScrollPosition(startIndex);
    }

    public void InitOralItemsImage()
    {
        ClearNewWordOptionButtons();
        int startIndex = 0;
        InstatiateOralOptionButtons(startIndex, Common.countNewOralsOptionButtons, true);
        SetScrollPosition(startIndex);
    }
    
	/// <summary>
	/// Returns the source list for the current family's buttons. Word, symbol and listening follow
	/// the frequency toggle; phrase and oral have one list each; an unknown family gives null.
	/// </summary>
	private List<string> GetOptionWords()
	{
		if (newWordsSelect == "Word")
		{
			return isOptionWordsFrequent ? frequentWords : unfrequentWords;
		}
		
		if (newWordsSelect == "Symbol")
		{
			return isOptionWordsFrequent ? symbolFrequentWords : symbolUnfrequentWords;
		}
		
		if (newWordsSelect == "Listening")
		{
			return isOptionWordsFrequent ? listeningFrequentWords : listeningUnfrequentWords;
		}
		
		if (newWordsSelect == "Phrase")
		{
			return phraseWords;
		}
		
		if (newWordsSelect == "Oral")
		{
			return orals;
		}
		
		return null;
	}

	/// <summary>
	/// Appends up to count buttons from the current option list, starting at startIndex, in rows of
	/// Common.newWordOptionButtonCountByRow. It then replaces the load-more row and resizes the
	/// content. Row height is the scroll-view height / 7.6, so about seven and a half rows fit on
	/// screen. The list lookup runs before the stop check, so an empty option list throws at the
	/// first button.
	/// </summary>
	private void InstatiateWordOptionButtons(int startIndex, int count, bool visible)
	{
        float width = newWordsScrollView.GetComponent<RectTransform>().rect.width;
        float height = newWordsScrollView.GetComponent<RectTransform>().rect.height;

        widthButton = width;
        heightButton = height / 7.6f;

		float gapButton = 0f;
		
		float controlWidth = widthButton;
		float controlHeight = heightButton;
		float gap = gapButton;

		// Row offset of the page start, so that an appended page continues after the rows already
		// built instead of overlapping them.
		int indexPositionButton = startIndex / Common.newWordOptionButtonCountByRow;

        bool isInstatiateOver = false;
		string word;
        int j = 0;
        // j outlives the loop. After a full page it equals the number of rows built; after an
        // early break it is the index of the last row. Both values feed the load-more position and
        // the content height below.
        for (; j < count / Common.newWordOptionButtonCountByRow; j++)
        {
            for (int i = 0; i < Common.newWordOptionButtonCountByRow; i++)
            {
				GameObject go = Instantiate(newWordOptionButton) as GameObject;
				newWordOptionButtons.Add(go);
				go.transform.SetParent(newWordsItemImage.transform);
				go.SetActive(visible);

                NewWordOptionButton wordOptionButton = go.GetComponent<NewWordOptionButton>();
				wordOptionButton.gameManager = gameManager;
                wordOptionButton.newWords = newWords;
                wordOptionButton.newWordsSelect = newWordsSelect;
				
				// Position in the option list. For example, with 2 per row, startIndex 40, row 3
				// and column 1 give index 40 + 6 + 1 = 47, and the button shows order 48.
				int index = startIndex + Common.newWordOptionButtonCountByRow * j + i;
				word = GetOptionWords()[index];
				
				// Word buttons get the words records and a translation built from the phonetic and
				// translation columns.
				wordOptionButton.words = words;
				wordOptionButton.word = word;
				wordOptionButton.order = index + 1;
				wordOptionButton.translation = GetWordTranslation(word);
				wordOptionButton.SetTexts();
                
                RectTransform rectTransform = go.GetComponent<RectTransform>();
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, controlWidth * 1f);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,   controlHeight);
				rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, widthButton * gap + widthButton * i, widthButton);
				// gap is zero here, so each row sits exactly one row height further from the
				// bottom edge than the one before.
				rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (heightButton + gap) * (j + indexPositionButton), heightButton);
    
                // Stops as soon as every option has a button, which can happen mid-row or
                // mid-page.
                if (newWordOptionButtons.Count == GetOptionWords().Count)
                {
                    isInstatiateOver = true;
                    break;
                }
            }
    
            if (isInstatiateOver)
            {
                break;
            }
        }
    
        // The old load-more row is destroyed on every call, and a new one is created only while
        // options remain.
        if (moreWordButtonObject != null)
        {
            Destroy(moreWordButtonObject);
        }
    
        if (newWordOptionButtons.Count != GetOptionWords().Count)
        {
            moreWordButtonObject = Instantiate(moreButton) as GameObject;
			moreWordButtonObject.GetComponent<Button>().onClick.AddListener(() => OnMoreButtonClick(moreWordButtonObject));
            moreWordButtonObject.transform.SetParent(newWordsItemImage.transform);
			moreWordButtonObject.GetComponentInChildren<Text>().text = string.Format("点击加载更多{0}单词", isOptionWordsFrequent ? "高频" : "非高频");
			moreWordButtonObject.GetComponentInChildren<Text>().color = colorWordImage; //  # 4681F8FF
			Common.SetFontSizeByPixel(moreWordButtonObject, 50);

			controlWidth = widthButton;
            controlHeight = heightButton;
            RectTransform rectTransform = moreWordButtonObject.GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, controlWidth);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,   controlHeight);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, controlWidth);
			// Placed one row past the last row and lifted by a fifth of a row height.
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (heightButton + gap) * (j + indexPositionButton)  + heightButton / 5, controlHeight);
        }
        
        // Content height covers the rows through the load-more row plus the fifth-row lift, but is
        // never less than the viewport, so a short list still fills it. For example, heightButton
        // 100, j 20 and offset 0 give 2100 + 20 = 2120.
        float imageHeight = (heightButton + gap) * (j + indexPositionButton + 1) + heightButton / 5;
    
        float scrollHeight = newWordsScrollView.GetComponent<RectTransform>().rect.height;
        imageHeight = (imageHeight < scrollHeight) ? scrollHeight : imageHeight;
        newWordsItemImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, imageHeight);
	}

	/// <summary>
	/// Same paging as InstatiateWordOptionButtons, for the symbol view. Buttons receive
	/// newWordsSymbol and symbolWords, while their translation is still looked up in words.
	/// </summary>
	private void InstatiateSymbolOptionButtons(int startIndex, int count, bool visible)
	{
        float width = newSymbolsScrollView.GetComponent<RectTransform>().rect.width;
        float height = newSymbolsScrollView.GetComponent<RectTransform>().rect.height;

        widthButton = width;
        heightButton = height / 7.6f;

		float gapButton = 0f;
		
		float controlWidth = widthButton;
		float controlHeight = heightButton;
		float gap = gapButton;

		int indexPositionButton = startIndex / Common.newWordOptionButtonCountByRow;

        bool isInstatiateOver = false;
		string word;
        int j = 0;
        for (; j < count / Common.newWordOptionButtonCountByRow; j++)
        {
            for (int i = 0; i < Common.newWordOptionButtonCountByRow; i++)
            {
				GameObject go = Instantiate(newWordOptionButton) as GameObject;
				newSymbolOptionButtons.Add(go);
				go.transform.SetParent(newSymbolsItemImage.transform);
				go.SetActive(visible);

                NewWordOptionButton wordOptionButton = go.GetComponent<NewWordOptionButton>();
				wordOptionButton.gameManager = gameManager;
                wordOptionButton.newWords = newWordsSymbol;
                wordOptionButton.newWordsSelect = newWordsSelect;
				
				int index = startIndex + Common.newWordOptionButtonCountByRow * j + i;
				word = GetOptionWords()[index];

                wordOptionButton.words = symbolWords;
				wordOptionButton.word = word;
				wordOptionButton.order = index + 1;
				wordOptionButton.translation = GetWordTranslation(word);
				wordOptionButton.SetTexts();
				
                RectTransform rectTransform = go.GetComponent<RectTransform>();
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, controlWidth * 1f);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,   controlHeight);
				rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, widthButton * gap + widthButton * i, widthButton);
				rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (heightButton + gap) * (j + indexPositionButton), heightButton);
    
                if (newSymbolOptionButtons.Count == GetOptionWords().Count)
                {
                    isInstatiateOver = true;
                    break;
                }
            }
    
            if (isInstatiateOver)
            {
                break;
            }
        }
    
        if (moreSymbolButtonObject != null)
        {
            Destroy(moreSymbolButtonObject);
        }
        
        if (newSymbolOptionButtons.Count != GetOptionWords().Count)
        {
            moreSymbolButtonObject = Instantiate(moreButton) as GameObject;
			moreSymbolButtonObject.GetComponent<Button>().onClick.AddListener(() => OnMoreButtonClick(moreSymbolButtonObject));
            moreSymbolButtonObject.transform.SetParent(newSymbolsItemImage.transform);
			moreSymbolButtonObject.GetComponentInChildren<Text>().text = string.Format("点击加载更多{0}单词", isOptionWordsFrequent ? "高频" : "非高频");
			moreSymbolButtonObject.GetComponentInChildren<Text>().color = colorWordImage; //  # 4681F8FF
			Common.SetFontSizeByPixel(moreSymbolButtonObject, 50);

			controlWidth = widthButton;
            controlHeight = heightButton;
            RectTransform rectTransform = moreSymbolButtonObject.GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, controlWidth);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,   controlHeight);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, controlWidth);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (heightButton + gap) * (j + indexPositionButton) + heightButton / 5, controlHeight);
        }
        
        float imageHeight = (heightButton + gap) * (j + indexPositionButton + 1) + heightButton / 5;
        float scrollHeight = newSymbolsScrollView.GetComponent<RectTransform>().rect.height;
        imageHeight = (imageHeight < scrollHeight) ? scrollHeight : imageHeight;
        newSymbolsItemImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, imageHeight);
	}

	/// <summary>
	/// Same paging, for the listening view. Buttons receive newWordsListening, and both their
	/// record list and their translation come from words.
	/// </summary>
	private void InstatiateListeningOptionButtons(int startIndex, int count, bool visible)
	{
        float width = newListeningsScrollView.GetComponent<RectTransform>().rect.width;
        float height = newListeningsScrollView.GetComponent<RectTransform>().rect.height;

        widthButton = width;
        heightButton = height / 7.6f;

		float gapButton = 0f;
		
		float controlWidth = widthButton;
		float controlHeight = heightButton;
		float gap = gapButton;

		int indexPositionButton = startIndex / Common.newWordOptionButtonCountByRow;

        bool isInstatiateOver = false;
		string word;
        int j = 0;
        for (; j < count / Common.newWordOptionButtonCountByRow; j++)
        {
            for (int i = 0; i < Common.newWordOptionButtonCountByRow; i++)
            {
				GameObject go = Instantiate(newWordOptionButton) as GameObject;
				newListeningOptionButtons.Add(go);
				go.transform.SetParent(newListeningsItemImage.transform);
				go.SetActive(visible);

                NewWordOptionButton wordOptionButton = go.GetComponent<NewWordOptionButton>();
				wordOptionButton.gameManager = gameManager;
                wordOptionButton.newWords = newWordsListening;
                wordOptionButton.newWordsSelect = newWordsSelect;
				
				int index = startIndex + Common.newWordOptionButtonCountByRow * j + i;
				word = GetOptionWords()[index];

                wordOptionButton.words = words;
				wordOptionButton.word = word;
				wordOptionButton.order = index + 1;
				wordOptionButton.translation = GetWordTranslation(word);
				wordOptionButton.SetTexts();
				
                RectTransform rectTransform = go.GetComponent<RectTransform>();
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, controlWidth * 1f);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,   controlHeight);
				rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, widthButton * gap + widthButton * i, widthButton);
				rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (heightButton + gap) * (j + indexPositionButton), heightButton);
    
                if (newListeningOptionButtons.Count == GetOptionWords().Count)
                {
                    isInstatiateOver = true;
                    break;
                }
            }
    
            if (isInstatiateOver)
            {
                break;
            }
        }
    
        if (moreListeningButtonObject != null)
        {
            Destroy(moreListeningButtonObject);
        }
        
        if (newListeningOptionButtons.Count != GetOptionWords().Count)
        {
            moreListeningButtonObject = Instantiate(moreButton) as GameObject;
			moreListeningButtonObject.GetComponent<Button>().onClick.AddListener(() => OnMoreButtonClick(moreListeningButtonObject));
            moreListeningButtonObject.transform.SetParent(newListeningsItemImage.transform);
			moreListeningButtonObject.GetComponentInChildren<Text>().text = string.Format("点击加载更多{0}单词", isOptionWordsFrequent ? "高频" : "非高频");
			moreListeningButtonObject.GetComponentInChildren<Text>().color = colorWordImage; //  # 4681F8FF
			Common.SetFontSizeByPixel(moreListeningButtonObject, 50);

			controlWidth = widthButton;
            controlHeight = heightButton;
            RectTransform rectTransform = moreListeningButtonObject.GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, controlWidth);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,   controlHeight);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, controlWidth);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (heightButton + gap) * (j + indexPositionButton)  + heightButton / 5, controlHeight);
        }
        
        float imageHeight = (heightButton + gap) * (j + indexPositionButton + 1) + heightButton / 5;
        float scrollHeight = newListeningsScrollView.GetComponent<RectTransform>().rect.height;
        imageHeight = (imageHeight < scrollHeight) ? scrollHeight : imageHeight;
        newListeningsItemImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, imageHeight);
	}

    /// <summary>
    /// Phrase paging, one button per row, reading phraseWords directly and using
    /// GetPhraseTranslation. Example with 30 phrases and a page of 20: the first call builds rows 0
    /// to 19, ends with j at 20, places the load-more row at 20.2 rows and makes the content 21.2
    /// rows tall. The next call starts at 20, stops after the 30th button with j at 9, adds no
    /// load-more row and sets the content to 30.2 rows.
    /// </summary>
    private void InstatiatePhraseOptionButtons(int startIndex, int count, bool visible)
    {
        if (phraseWords.Count == 0)
        {
            return; // 当高级精选不存在词组时
        }

        float width = newPhrasesScrollView.GetComponent<RectTransform>().rect.width;
        float height = newPhrasesScrollView.GetComponent<RectTransform>().rect.height;

        widthButton = width;
        heightButton = height / 7.6f;

        float gapButton = 0f;

        float controlWidth = widthButton;
        float controlHeight = heightButton;
        float gap = gapButton;

        int countNewWordsOptionButtonPhraseCountByRow = 1;
        int indexPositionButton = startIndex / countNewWordsOptionButtonPhraseCountByRow;

        bool isInstatiateOver = false;

        string word;
        int j = 0;
        for (; j < count / countNewWordsOptionButtonPhraseCountByRow; j++)
        {
            for (int i = 0; i < countNewWordsOptionButtonPhraseCountByRow; i++)
            {
                GameObject go = Instantiate(newWordOptionButton) as GameObject;
                newPhraseOptionButtons.Add(go);
                go.transform.SetParent(newPhrasesItemImage.transform);
                go.SetActive(visible);

                NewWordOptionButton wordOptionButton = go.GetComponent<NewWordOptionButton>();
				wordOptionButton.gameManager = gameManager;
                wordOptionButton.newWords = newWordsPhrase;
                wordOptionButton.newWordsSelect = newWordsSelect;
				
                int index = startIndex + countNewWordsOptionButtonPhraseCountByRow * j + i;
				word = phraseWords[index];

                wordOptionButton.words = phrases;
				wordOptionButton.word = word;
				wordOptionButton.order = index + 1;
				wordOptionButton.translation = GetPhraseTranslation(word);
				// SetTexts1 is the label routine used for phrase and oral buttons.
				wordOptionButton.SetTexts1();
				
                RectTransform rectTransform = go.GetComponent<RectTransform>();
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, controlWidth * 1f);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,   controlHeight);
				rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, widthButton * gap + widthButton * i, widthButton);
				rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (heightButton + gap) * (j + indexPositionButton), heightButton);

                if (newPhraseOptionButtons.Count == GetOptionWords().Count)
                {
                    isInstatiateOver = true;
                    break;
                }
            }

            if (isInstatiateOver)
            {
                break;
            }
        }

        if (morePhraseButtonObject != null)
        {
            Destroy(morePhraseButtonObject);
        }
        // phraseWords is the same list GetOptionWords returns for Phrase, so both checks agree.
        if (newPhraseOptionButtons.Count != phraseWords.Count)
        {
            morePhraseButtonObject = Instantiate(moreButton) as GameObject;
            morePhraseButtonObject.GetComponent<Button>().onClick.AddListener(() => OnMoreButtonClick(morePhraseButtonObject));
            morePhraseButtonObject.transform.SetParent(newPhrasesItemImage.transform);
            morePhraseButtonObject.GetComponentInChildren<Text>().text = "点击加载更多短语";
			morePhraseButtonObject.GetComponentInChildren<Text>().color = colorWordImage; //  # 4681F8FF
			Common.SetFontSizeByPixel(morePhraseButtonObject, 50);

			controlWidth = widthButton;
            controlHeight = heightButton;
            RectTransform rectTransform = morePhraseButtonObject.GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, controlWidth);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,   controlHeight);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, controlWidth);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (heightButton + gap) * (j + indexPositionButton)  + heightButton / 5, controlHeight);
        }
        
        float imageHeight = (heightButton + gap) * (j + indexPositionButton + 1) + heightButton / 5;
        float scrollHeight = newPhrasesScrollView.GetComponent<RectTransform>().rect.height;
        imageHeight = (imageHeight < scrollHeight) ? scrollHeight : imageHeight;
        newPhrasesItemImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, imageHeight);
    }
	
	/// <summary>
	/// Scans words linearly for the first record whose word column matches. It returns the phonetic
	/// column, a newline and the translation with full-width commas and semicolons turned into
	/// ASCII ones, or null when nothing matches.
	/// </summary>
	private string GetWordTranslation(string word)
	{
		int indexOfWord = Common.indexOfWord;
		int indexOfPhonogram = Common.indexOfPhonogram;
		int indexOfTranslation = Common.indexOfTranslation;

        for (int i = 0; i < words.Count; i++)
        {
            string w = words[i][indexOfWord];
            if (w == word)
            {
				return words[i][indexOfPhonogram] + "\n" + words[i][indexOfTranslation].Replace("，", ",").Replace("；", ";");
            }
		}
		
		return null;
	}

	/// <summary>
	/// Scans phrases linearly and returns the first match's translation column, or null if none
	/// matches.
	/// </summary>
	private string GetPhraseTranslation(string phrase)
	{
		int indexOfPhrase = Common.indexOfPhrase;
		int indexOfTanslation = Common.indexOfPhraseTranslation;

        for (int i = 0; i < phrases.Count; i++)
        {
            string p = phrases[i][indexOfPhrase];
            if (p == phrase)
            {
                return phrases[i][indexOfTanslation];
            }
		}
		
		return null;
	}

	/// <summary>
	/// Oral paging, one button per row, with rows a tenth of the view height. Each button gets only
	/// the text before the first '|' of its record, with no record list or translation. Every row
	/// carries the extra fifth-of-a-row lift that the load-more row also uses.
	/// </summary>
	private void InstatiateOralOptionButtons(int startIndex, int count, bool visible)
    {
        float width = newOralsScrollView.GetComponent<RectTransform>().rect.width;
        float height = newOralsScrollView.GetComponent<RectTransform>().rect.height;

        widthButton = width;
        heightButton = height / 10f;

        float gapButton = 0f;

        float controlWidth = widthButton;
        float controlHeight = heightButton;
        float gap = gapButton;
        
        int countNewWordsOptionButtonOralCountByRow = 1;
        int indexPositionButton = startIndex / countNewWordsOptionButtonOralCountByRow;

        bool isInstatiateOver = false;

		string oral;
        int j = 0;
        for (; j < count / countNewWordsOptionButtonOralCountByRow; j++)
        {
            for (int i = 0; i < countNewWordsOptionButtonOralCountByRow; i++)
            {
                GameObject go = Instantiate(newWordOptionButton) as GameObject;
                newOralOptionButtons.Add(go);
                go.transform.SetParent(newOralsItemImage.transform);
                go.SetActive(visible);

                NewWordOptionButton wordOptionButton = go.GetComponent<NewWordOptionButton>();
				wordOptionButton.gameManager = gameManager;
                wordOptionButton.newWords = newWordsOral;
                wordOptionButton.newWordsSelect = newWordsSelect;
				
                int index = startIndex + countNewWordsOptionButtonOralCountByRow * j + i;
				// A record without '|' is shown whole, because Split then returns the record
				// itself as its only element.
				oral = orals[index].Split('|')[0];

				wordOptionButton.word = oral;
				wordOptionButton.order = index + 1;
				wordOptionButton.SetTexts1();
				
				RectTransform rectTransform = go.GetComponent<RectTransform>();
				rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, controlWidth * 1f);
				rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,   controlHeight);
				rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, gapButton * 1.5f + (widthButton + gapButton) * i, widthButton);
				rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (heightButton + gap) * (j + indexPositionButton) + heightButton / 5, heightButton);

                if (newOralOptionButtons.Count == GetOptionWords().Count)
                {
                    isInstatiateOver = true;
                    break;
                }
            }

            if (isInstatiateOver)
            {
                break;
            }
        }

        if (moreOralButtonObject != null)
        {
            Destroy(moreOralButtonObject);
        }
        if (newOralOptionButtons.Count != orals.Count)
        {
            moreOralButtonObject = Instantiate(moreButton) as GameObject;
            moreOralButtonObject.GetComponent<Button>().onClick.AddListener(() => OnMoreButtonClick(moreOralButtonObject));
            moreOralButtonObject.transform.SetParent(newOralsItemImage.transform);
            moreOralButtonObject.GetComponentInChildren<Text>().text = "点击加载更多口语";
			moreOralButtonObject.GetComponentInChildren<Text>().color = colorWordImage; //  # 4681F8FF
			Common.SetFontSizeByPixel(moreOralButtonObject, 50);

			controlWidth = widthButton;
            controlHeight = heightButton;
            RectTransform rectTransform = moreOralButtonObject.GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, controlWidth);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,   controlHeight);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, controlWidth);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (heightButton + gap) * (j + indexPositionButton)  + heightButton / 5, controlHeight);
        }
        
        float imageHeight = (heightButton + gap) * (j + indexPositionButton + 1) + heightButton / 5;
        float scrollHeight = newOralsScrollView.GetComponent<RectTransform>().rect.height;
        imageHeight = (imageHeight < scrollHeight) ? scrollHeight : imageHeight;
        newOralsItemImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, imageHeight);
    }
    
    /// <summary>
    /// Highlights the last button built so far. OnMoreButtonClick calls it before appending a page,
    /// so the mark lands on the final row of the previous page. The restore step copies the first
    /// button's color, which assumes the first button is not the marked one.
    /// </summary>
    private void MarkTheEndOptionButton()
    {
		List<GameObject> optionButtons = GetNewOptionButtons(newWordsSelect);
		
		// recover
        if (lastMarkedOptionButton != null)
        {
            lastMarkedOptionButton.GetComponent<Image>().color = optionButtons[0].GetComponent<Image>().color;
		}
		
		// mark
		MarkOptionButton(optionButtons.Count - 1);
        lastMarkedOptionButton = optionButtons[optionButtons.Count - 1];
    }
	
	/// <summary>
	/// Restores the previously marked button, then tints the button at index with colorMark. index
	/// must lie within the current family's button list.
	/// </summary>
	public void MarkOptionButton(int index)
    {
		List<GameObject> optionButtons = GetNewOptionButtons(newWordsSelect);

		// recover
		if (lastMarkedOptionButton != null)
        {
            lastMarkedOptionButton.GetComponent<Image>().color = optionButtons[0].GetComponent<Image>().color;
		}
		
		// mark
		optionButtons[index].GetComponent<Image>().color = colorMark; // #ffe6e6ff
        lastMarkedOptionButton = optionButtons[index];
    }

	/// <summary>
	/// Turns a button index into a scrollbar value measured against the current button count. With
	/// 40 buttons, index 0 gives 0.999999 and index 20 gives 0.499999. With no buttons the division
	/// is 0 by 0, and the result is NaN.
	/// </summary>
	public void SetScrollPosition(int index)
	{
		// 实际scroll滚动的倍数为着个公式结果的1.000001倍，超出部分，会滚动到底部
		float vertical = 0.999999f - (index * 1f / (GetNewOptionButtons(newWordsSelect).Count));
		// newWordsSelect is normally bare already; stripping again still finds the scroll view if
		// a suffixed value reaches here.
		string selectName = newWordsSelect.Replace("NewWords", string.Empty);

        GameObject scrollView = GetNewOptionScrollView(selectName);
        scrollView.GetComponent<ScrollRect>().verticalScrollbar.value = vertical;
	}
	
	/// <summary>
	/// The parameter hides the field of the same name, so the caller chooses which family to look
	/// up.
	/// </summary>
	private GameObject GetNewOptionScrollView(string newWordsSelect)
	{
		GameObject go = null;
		if (newWordsSelect == "Word")
		{
			go = newWordsScrollView;
		}
		
		if (newWordsSelect == "Symbol")
		{
			go = newSymbolsScrollView;
		}
		
		if (newWordsSelect == "Listening")
		{
			go = newListeningsScrollView;
		}

		if (newWordsSelect == "Phrase")
		{
			go = newPhrasesScrollView;
		}

		if (newWordsSelect == "Oral")
		{
			go = newOralsScrollView;
		}

		return go;
	}

	/// <summary>
	/// Public, so other components can reach a family's button list. An unknown name gives null,
	/// and callers here would then throw on Count.
	/// </summary>
	public List<GameObject> GetNewOptionButtons(string newWordsSelect)
	{
		List<GameObject> newOptionButtons = null;
		if (newWordsSelect == "Word")
		{
			newOptionButtons = newWordOptionButtons;
		}
		
		if (newWordsSelect == "Symbol")
		{
			newOptionButtons = newSymbolOptionButtons;
		}
		
		if (newWordsSelect == "Listening")
		{
			newOptionButtons = newListeningOptionButtons;
		}

		if (newWordsSelect == "Phrase")
		{
			newOptionButtons = newPhraseOptionButtons;
		}

		if (newWordsSelect == "Oral")
		{
			newOptionButtons = newOralOptionButtons;
		}

		return newOptionButtons;
	}
	
	/// <summary>
	/// Returns the current family's load-more clone, which may already be destroyed.
	/// </summary>
	private GameObject GetMoreButtonObject()
	{
		GameObject go = null;
		if (newWordsSelect == "Word")
		{
			go = moreWordButtonObject;
		}
		
		if (newWordsSelect == "Symbol")
		{
			go = moreSymbolButtonObject;
		}
		
		if (newWordsSelect == "Listening")
		{
			go = moreListeningButtonObject;
		}

		if (newWordsSelect == "Phrase")
		{
			go = morePhraseButtonObject;
		}

		if (newWordsSelect == "Oral")
		{
			go = moreOralButtonObject;
		}

		return go;
	}

    /// <summary>
    /// Handles the load-more row. After the click checks, it marks the current last row, appends
    /// the next page starting at the current button count and scrolls to that start index.
    /// </summary>
    private void OnMoreButtonClick(GameObject go)
    {
        if (!IsClickValid())
		{
			return;
		}

        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("NewWordsAdd_More");

		MarkTheEndOptionButton();
		string selectName = newWordsSelect.Replace("NewWords", string.Empty);
		
		List<GameObject> optionButtons = GetNewOptionButtons(selectName);

        // The count before appending is the index of the first new option; for example, it is 40
        // after two pages of 20.
        int index = optionButtons.Count;

		if (selectName == "Word")
		{
			InstatiateWordOptionButtons(index, Common.countNewWordsOptionButtons, true);
		}
		
		if (selectName == "Symbol")
		{
			InstatiateSymbolOptionButtons(index, Common.countNewWordsOptionButtons, true);
		}
		
		if (selectName == "Listening")
		{
			InstatiateListeningOptionButtons(index, Common.countNewWordsOptionButtons, true);
		}

		if (selectName == "Phrase")
		{
			InstatiatePhraseOptionButtons(index, Common.countNewOralsOptionButtons, true);
		}

		if (selectName == "Oral")
		{
			InstatiateOralOptionButtons(index, Common.countNewOralsOptionButtons, true);
		}
		
		SetScrollPosition(index);
    }

    /// <summary>
    /// Switches to the word tab. The click is ignored if a blocking panel is open, the word mode is
    /// negative or word is already selected. Otherwise it resets the frequency toggle, updates
    /// gameManager's scene and notebook type, stores the choice, refreshes the labels and rebuilds
    /// the first page. The symbol and listening handlers below follow the same steps with their own
    /// index and names.
    /// </summary>
    public void OnWordClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        if (gameManager.modeIndex < 0)
        {
            return;
        }

        if (newWordsSelect == "Word")
        {
            return;
        }
        
        newWordsSelect = "Word";
        isOptionWordsFrequent = true;

        // scene keeps the NewWords suffix: PlayInAnimation and Show strip it to recover the
        // family, and OnReturnClick tests scene by substring.
        gameManager.scene = "WordNewWords";

        Common.PlaySoundAudio("button_click");

        gameManager.newWordsType = newWordsSelect;

        newWordsScrollView.SetActive(true);
        newSymbolsScrollView.SetActive(false);
        newListeningsScrollView.SetActive(false);
        newPhrasesScrollView.SetActive(false);
        newOralsScrollView.SetActive(false);

        // Stores the tab under the NewWordsSelect key; this class never reads that key back.
        PlayerPrefs.SetString("NewWordsSelect", newWordsSelect);

        SetTexts();
        InitLayout();
    }

    public void OnSymbolClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        if (gameManager.modeSymbolIndex < 0)
        {
            return;
        }

        if (newWordsSelect == "Symbol")
        {
            return;
        }

		newWordsSelect = "Symbol";
        isOptionWordsFrequent = true;

        gameManager.scene = "SymbolNewWords";

        Common.PlaySoundAudio("button_click");

        gameManager.newWordsType = newWordsSelect;
        
		newWordsScrollView.SetActive(false);
		newSymbolsScrollView.SetActive(true);
        newListeningsScrollView.SetActive(false);
        newPhrasesScrollView.SetActive(false);
        newOralsScrollView.SetActive(false);

        PlayerPrefs.SetString("NewWordsSelect", newWordsSelect);

        SetTexts();
        InitLayout();
    }

    public void OnListeningClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        if (gameManager.modeListeningIndex < 0)
        {
            return;
        }

        if (newWordsSelect == "Listening")
        {
            return;
        }

        newWordsSelect = "Listening";
        isOptionWordsFrequent = true;

        gameManager.scene = "ListeningNewWords";

        Common.PlaySoundAudio("button_click");

        gameManager.newWordsType = newWordsSelect;

        newWordsScrollView.SetActive(false);
        newSymbolsScrollView.SetActive(false);
        newListeningsScrollView.SetActive(true);
        newPhrasesScrollView.SetActive(false);
        newOralsScrollView.SetActive(false);

        PlayerPrefs.SetString("NewWordsSelect", newWordsSelect);

        SetTexts();
        InitLayout();
    }

    /// <summary>
    /// Phrase tab. It is also refused for an index ending in 15 at term 4, where no graded phrases
    /// are loaded. It leaves the frequency toggle alone. When phrase buttons already exist it keeps
    /// them and only hides the frequency buttons, so returning to this tab shows the earlier pages
    /// and scroll position.
    /// </summary>
    public void OnPhraseClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        if (gameManager.modePhraseIndex < 0)
        {
            return;
        }

		if ((gameManager.modePhraseIndex % 100) == 15 && term == 4)
		{
			return;
		}
		
        if (newWordsSelect == "Phrase")
        {
            return;
        }

        newWordsSelect = "Phrase";

        gameManager.scene = "PhraseNewWords";

        Common.PlaySoundAudio("button_click");

        gameManager.newWordsType = newWordsSelect;

        newWordsScrollView.SetActive(false);
        newSymbolsScrollView.SetActive(false);
        newListeningsScrollView.SetActive(false);
        newPhrasesScrollView.SetActive(true);
        newOralsScrollView.SetActive(false);

        PlayerPrefs.SetString("NewWordsSelect", newWordsSelect);

        SetTexts();

		if (GetNewOptionButtons(newWordsSelect).Count > 0)
		{
			frequentButton.SetActive(false);
			unfrequentButton.SetActive(false);
			return;
		}
		
        InitLayout();
    }

    /// <summary>
    /// Oral tab. There is no mode check, and, as with phrase, existing buttons are reused instead
    /// of rebuilt.
    /// </summary>
    public void OnOralClick()
    {
        if (!IsClickValid())
        {
            return;
        }

		if (newWordsSelect == "Oral")
        {
            return;
        }

        newWordsSelect = "Oral";

        gameManager.scene = "OralNewWords";

        Common.PlaySoundAudio("button_click");

        gameManager.newWordsType = newWordsSelect;

        newWordsScrollView.SetActive(false);
        newSymbolsScrollView.SetActive(false);
        newListeningsScrollView.SetActive(false);
        newPhrasesScrollView.SetActive(false);
        newOralsScrollView.SetActive(true);

        PlayerPrefs.SetString("NewWordsSelect", newWordsSelect);

        SetTexts();
		
		if (GetNewOptionButtons(newWordsSelect).Count > 0)
		{
			frequentButton.SetActive(false);
			unfrequentButton.SetActive(false);
			return;
		}
		
        InitLayout();
    }

    /// <summary>
    /// Normalizes newWordsSelect to its bare name, colors the active tab and grays the rest. The
    /// search button is shown for every family except oral.
    /// </summary>
    private void SetNewWordsSelectButton()
    {
        newWordsSelect = newWordsSelect.Replace("NewWords", string.Empty);
        if (newWordsSelect == "Word")
        {
            wordButton.GetComponent<Image>().color = colorWordImage; //  # 4681F8FF
			symbolButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			listeningButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			phraseButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			oralButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			searchButton.SetActive(true);
        }

        if (newWordsSelect == "Symbol")
        {
            wordButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
            symbolButton.GetComponent<Image>().color = colorWordImage; //  # 4681F8FF
			listeningButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			phraseButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			oralButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			searchButton.SetActive(true);
        }

        if (newWordsSelect == "Listening")
        {
            wordButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			symbolButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			listeningButton.GetComponent<Image>().color = colorWordImage; //  # 4681F8FF
			phraseButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			oralButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			searchButton.SetActive(true);
        }

        if (newWordsSelect == "Phrase")
        {
            wordButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
            symbolButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			listeningButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			phraseButton.GetComponent<Image>().color = colorWordImage; //  # 4681F8FF
			oralButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			searchButton.SetActive(true);
		}

        if (newWordsSelect == "Oral")
        {
            wordButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			symbolButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			listeningButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			phraseButton.GetComponent<Image>().color = Common.colorGray; // #94929DFF
			oralButton.GetComponent<Image>().color = colorWordImage; //  # 4681F8FF
			searchButton.SetActive(false);
		}
    }

    /// <summary>
    /// The click sound plays before the no-change check. A real change rebuilds the first page for
    /// word, symbol or listening; nothing is rebuilt for phrase or oral.
    /// </summary>
    public void OnFrequentClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");
        
        if (isOptionWordsFrequent)
        {
            return;
        }

        isOptionWordsFrequent = true;

        SetFrequentSelectButton();

        if (newWordsSelect == "Word")
        {
            InitWordItemsImage();
        }

        if (newWordsSelect == "Symbol")
        {
            InitSymbolItemsImage();
        }

        if (newWordsSelect == "Listening")
        {
            InitListeningItemsImage();
        }
    }

    /// <summary>
    /// Mirror of OnFrequentClick for the unfrequent list.
    /// </summary>
    public void OnUnfrequentClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");
        
        if (!isOptionWordsFrequent)
        {
            return;
        }

        isOptionWordsFrequent = false;

        SetFrequentSelectButton();
        
        if (newWordsSelect == "Word")
        {
            InitWordItemsImage();
        }

        if (newWordsSelect == "Symbol")
        {
            InitSymbolItemsImage();
        }

        if (newWordsSelect == "Listening")
        {
            InitListeningItemsImage();
        }
    }

    /// <summary>
    /// The active choice gets white text and the other gets the gray colorSelect.
    /// </summary>
    private void SetFrequentSelectButton()
    {
        Color colorSelect = new Color(100f / 255, 100f / 255, 100f / 255, 1f); // #646464FF
        if (isOptionWordsFrequent)
        {
            frequentButton.GetComponentInChildren<Text>().color = Color.white;
            unfrequentButton.GetComponentInChildren<Text>().color = colorSelect;
        }
        else
        {
            frequentButton.GetComponentInChildren<Text>().color = colorSelect;
            unfrequentButton.GetComponentInChildren<Text>().color = Color.white;
        }
    }

    /// <summary>
    /// True while the letter panel is open. IsClickValid and OnReturnClick check it first and close
    /// the panel when it is set.
    /// </summary>
    public bool isSearchImageShowing;
    /// <summary>
    /// When the letter panel is open, IsClickValid has already closed it and returned false, so in
    /// practice this handler only opens the panel.
    /// </summary>
    public void OnSearchClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("NewWordsAdd_Search");

        if (!isSearchImageShowing)
        {
            ShowSearchLettersImage();
        }
        else
        {
            HideSearchLettersImage();
        }
    }

	/// <summary>
	/// Collects the distinct upper-cased first characters of the buttons built so far, not of the
	/// whole option list, skipping '(' and sorting the result. For example, apple, Bee, (a) and art
	/// give A and B. An empty word would throw at the [0] read.
	/// </summary>
	private List<char> GetFirstLetters()
	{
		List<char> firstLetters = new List<char>();
		List<GameObject> optionButtons = GetNewOptionButtons(newWordsSelect);
		for (int i = 0; i < optionButtons.Count; i++)
		{
			string word = optionButtons[i].GetComponent<NewWordOptionButton>().word;
			char firstLetter = word.ToUpper().ToCharArray()[0];
			if (firstLetter == '(')
			{
				continue;
			}
			
			if (!firstLetters.Contains(firstLetter))
			{
				firstLetters.Add(firstLetter);
			}
		}
		
		firstLetters.Sort();
		return firstLetters;
	}
	
	/// <summary>
	/// Lays out one button per letter, in rows of six to the right of the search button. Each
	/// square cell is a seventh of the width left after 1.2 search-button widths, and the gaps are
	/// an eighth of a cell. For a 1080-wide panel and a 100-wide search button, cells are 137.1,
	/// gaps 17.1, and six columns span 908.6 from an inset of 120. Nothing opens when no buttons
	/// exist yet.
	/// </summary>
	public void ShowSearchLettersImage()
    {
		// word first letters
		List<char> firstLetters = GetFirstLetters();
		if (firstLetters.Count == 0)
		{
			return;
		}
		
		// show image
        searchLettersImage.SetActive(true);
        isSearchImageShowing = true;

        GameObject go;
        
		float panelWidth = gameObject.GetComponent<RectTransform>().rect.width;
        float panelHeight = gameObject.GetComponent<RectTransform>().rect.height;
        float buttonWidth = searchButton.GetComponent<RectTransform>().rect.width;
        
        float otherWidth = (panelWidth - buttonWidth * 1.2f) / 7.0f;
        float gap = otherWidth / 8;

		float widthButton = otherWidth;
        float heightButton = otherWidth;

		float gapWidth = gap;
        float gapHeight = gap;
        // Counting rows with <= Count / 6 allows one extra row, which the inner break leaves empty
        // when the count is a multiple of six. For example, 13 letters fill rows of 6, 6 and 1,
        // while 12 fill two rows.
        for (int j = 0; j <= firstLetters.Count / 6; j++)
        {
            for (int i = 0; i < 6; i++)
            {
                if (j * 6 + i >= firstLetters.Count)
                {
                    break;
                }
                go = Instantiate(searchLetterButton) as GameObject;
                go.transform.SetParent(searchLettersImage.transform);

                searchLetterButtons.Add(go);

                SearchLetterButton searchWordButton = go.GetComponent<SearchLetterButton>();
				searchWordButton.gameManager = gameManager;
				searchWordButton.parent = "NewWordsAdd";
                searchWordButton.letter = firstLetters[j * 6 + i];
				searchWordButton.SetLetter();

				RectTransform rectTransform = go.GetComponent<RectTransform>();
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,   heightButton);
				rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, buttonWidth * 1.2f + (widthButton + gapWidth) * i, widthButton);
				rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (heightButton + gapHeight) * j + heightButton / 5, heightButton);
            }
        }

        RectTransform rect = searchLettersImage.GetComponent<RectTransform>();
        // Derives the number of rows from the list size: 13 buttons give dy 2, so three rows; 12
        // give dy 1, so two rows.
        int dy = (searchLetterButtons.Count - 1) / 6;
        float imageHeight = (heightButton + gapHeight) * (dy + 1) + heightButton / 5;
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, imageHeight);
		rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, gameObject.GetComponent<RectTransform>().rect.width); // 底图铺满屏幕
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, panelHeight - searchButton.transform.position.y -buttonWidth, imageHeight); // 放置在按钮下面
    }
    
    /// <summary>
    /// Besides hiding the panel, it empties the letter list so the next open starts from zero.
    /// </summary>
    public void HideSearchLettersImage()
    {
        searchLettersImage.SetActive(false);
        isSearchImageShowing = false;

        ClearSearchLetterButtons();
    }

    public void ClearSearchLetterButtons()
    {
        for (int i = 0; i < searchLetterButtons.Count; i++)
        {
            Destroy(searchLetterButtons[i]);
        }
        searchLetterButtons.Clear();
    }

    /// <summary>
    /// Opens the NewWords panel. It hands over the word records and frequency lists, phrases,
    /// orals, all five notebooks and the grade settings, then animates the panel in. The symbol and
    /// listening record lists are not passed.
    /// </summary>
    public void OnNewWordsClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");

		gameManager.GetComponent<Network>().SubmitClickStatToServer("NewWordsAdd_NewWords");

        NewWords newWordsPanel = gameManager.newWordsPanel.GetComponent<NewWords>();

        newWordsPanel.displayFrom = "NewWordsAdd";
        newWordsPanel.gameManager = gameManager;

        newWordsPanel.words = words;
        newWordsPanel.frequentWords = frequentWords;
        newWordsPanel.unfrequentWords = unfrequentWords;
		newWordsPanel.phrases = phrases;
        newWordsPanel.orals = orals;

        newWordsPanel.newWords = newWords;
        newWordsPanel.newWordsSymbol = newWordsSymbol;
		newWordsPanel.newWordsListening = newWordsListening;
        newWordsPanel.newWordsPhrase = newWordsPhrase;
        newWordsPanel.newWordsOral = newWordsOral;

        newWordsPanel.hasGrade = hasGrade;
        newWordsPanel.textbook = textbook;
        newWordsPanel.grade = grade;
        newWordsPanel.term = term;

        newWordsPanel.PlayInAnimation();
    }

    /// <summary>
    /// Starts the accent game over the symbol notebook. The empty check applies only when Symbol is
    /// selected. The mode is created on first use, given the notebook and asked for newWordsRemain.
    /// An empty remainder stops with a message before grouping and level choice.
    /// </summary>
    public void OnAccentNewWordGameClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");

        string newWordsSelect = this.newWordsSelect.Replace("NewWords", string.Empty);
        if (newWordsSelect == "Symbol" && newWordsSymbol.Count == 0)
        {
            string message = "生词本没有生词，请添加生词。";
            Common.ShowMessage(messageText, message, 0.6f, 3f);
            return;
        }

        gameManager.symbolType = "Accent";
        // Created from modeSymbolAccentIndex only once; later clicks reuse the mode and just
        // replace its notebook.
        if (gameManager.modeSymbolAccentNewWords == null)
        {
            gameManager.InitModeSymbolAccentNewWords(gameManager.modeSymbolAccentIndex);
        }
        
        gameManager.modeSymbolAccentNewWords.newWords = newWordsSymbol;
        gameManager.modeSymbolAccentNewWords.SetNewWordsRemain();
        if (gameManager.modeSymbolAccentNewWords.newWordsRemain.Count == 0)
        {
            string message = "生词音标没有重音符，请添加有重音符的生词。";
            Common.ShowMessage(messageText, message, 0.48f, 3f);
            return;
        }
        gameManager.modeSymbolAccentNewWords.RandomGroupNewWords();

        NewWordsChooseLevel(gameManager.modeSymbolAccentNewWords);
    }
    
    /// <summary>
    /// Starts the notebook game for the current family. An empty notebook stops with a message.
    /// Otherwise the family's mode on gameManager is created on first use, given the notebook and
    /// grouped at random before the level chooser opens. Symbol also checks newWordsRemain after
    /// SetNewWordsRemain, and oral opens the oral level chooser instead.
    /// </summary>
    public void OnNewWordGameClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        
        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("NewWordsAdd_NewWordsGame");

		string newWordsSelect = this.newWordsSelect.Replace("NewWords", string.Empty);
		if (newWordsSelect == "Word" && newWords.Count == 0)
		{
			string message = "生词本没有生词，请添加生词。";
			Common.ShowMessage(messageText, message, 0.6f, 3f);
			return;
		}

		if (newWordsSelect == "Listening" && newWordsListening.Count == 0)
		{
			string message = "生词本没有生词，请添加生词。";
			Common.ShowMessage(messageText, message, 0.6f, 3f);
			return;
		}

		if (newWordsSelect == "Symbol" && newWordsSymbol.Count == 0)
        {
            string message = "生词本没有生词，请添加生词。";
            Common.ShowMessage(messageText, message, 0.6f, 3f);
            return;
        }

        if (newWordsSelect == "Phrase" && newWordsPhrase.Count == 0)
        {
            string message = "生词本没有生词，请添加生词。";
            Common.ShowMessage(messageText, message, 0.6f, 3f);
            return;
        }

        if (newWordsSelect == "Oral" && newWordsOral.Count == 0)
        {
            string message = "生句本没有生词，请添加口语生句。";
            Common.ShowMessage(messageText, message, 0.6f, 3f);
            return;
        }

        if (newWordsSelect == "Word")
		{
            if (gameManager.modeNewWords == null)
            {
                gameManager.InitModeNewWords(gameManager.modeIndex);
            }
            gameManager.modeNewWords.newWords = newWords;
			gameManager.modeNewWords.RandomGroupNewWords();
			NewWordsChooseLevel(gameManager.modeNewWords);
			return;
		}
		
		if (newWordsSelect == "Symbol")
		{
            gameManager.symbolType = "Game";
            if (gameManager.modeSymbolGameNewWords == null)
            {
                gameManager.InitModeSymbolGameNewWords(gameManager.modeSymbolGameIndex);
            }
            gameManager.modeSymbolGameNewWords.newWords = newWordsSymbol;
            gameManager.modeSymbolGameNewWords.SetNewWordsRemain();
            if (gameManager.modeSymbolGameNewWords.newWordsRemain.Count == 0)
            {
                string message = "生词音标不能随机组合，请添加更多生词。";
                Common.ShowMessage(messageText, message, 0.6f, 3f);
                return;
            }
            gameManager.modeSymbolGameNewWords.RandomGroupNewWords();
            NewWordsChooseLevel(gameManager.modeSymbolGameNewWords);
			return;
		}
		
		if (newWordsSelect == "Listening")
		{
            if (gameManager.modeListeningNewWords == null)
            {
                gameManager.InitModeListeningNewWords(gameManager.modeListeningIndex);
            }
            gameManager.modeListeningNewWords.newWords = newWordsListening;
			gameManager.modeListeningNewWords.RandomGroupNewWords();
			NewWordsChooseLevel(gameManager.modeListeningNewWords);
			return;
		}

        if (newWordsSelect == "Phrase")
        {
            if (gameManager.modePhraseNewWords == null)
            {
                gameManager.InitModePhraseNewWords(gameManager.modePhraseIndex);
            }
            gameManager.modePhraseNewWords.newWords = newWordsPhrase;
            gameManager.modePhraseNewWords.RandomGroupNewWords();
            NewWordsChooseLevel(gameManager.modePhraseNewWords);
            return;
        }

        if (newWordsSelect == "Oral")
        {
            gameManager.scene = "OralNewWords";
            OralNewWords OralPanel = gameManager.oralNewWordsPanel.GetComponent<OralNewWords>();
            OralPanel.gameManager = gameManager;

            OralPanel.newOrals = newWordsOral;
            OralPanel.RandomGroupNewWords();

            gameManager.OralChooseLevel(OralPanel);
            return;
        }
    }

    /// <summary>
    /// Records the notebook type, activates the level chooser, hands it the mode with this panel as
    /// its origin, sets its header and animates it in.
    /// </summary>
    private void NewWordsChooseLevel(Mode mode)
    {
        gameManager.newWordsType = this.newWordsSelect;

        gameManager.newWordsLevelChoosePanel.SetActive(true);
        NewWordsLevelChoose newWordsLevelChoosePanel = gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>();
        newWordsLevelChoosePanel.gameManager = gameManager;
        newWordsLevelChoosePanel.displayFrom = "NewWordsAdd";
        newWordsLevelChoosePanel.newWordsSelect = this.newWordsSelect;
		newWordsLevelChoosePanel.mode = mode;
        newWordsLevelChoosePanel.SetLevelChooseHeaderText();
        newWordsLevelChoosePanel.PlayInAnimation();
    }
    
    /// <summary>
    /// Manual sync for the current notebook. Non-VIP users get the upgrade prompt; VIP users run
    /// the family's Sync method, which skips notebooks that have not changed.
    /// </summary>
    public void OnSyncClick()
    {
        if (!IsClickValid())
        {
            return;
        }

		gameManager.GetComponent<Network>().SubmitClickStatToServer("NewWordsAdd_Sync");

		if (!Common.IsVIP())
		{
			ShowVIPRegister();
			return;
		}
		
		string newWordsSelect = this.newWordsSelect;
		if (newWordsSelect == "Word")
		{
			SyncNewWords();
		}
		
		if (newWordsSelect == "Listening")
		{
			SyncNewWordsListening();
		}
		
		if (newWordsSelect == "Symbol")
		{
			SyncNewWordsSymbol();
		}

		if (newWordsSelect == "Phrase")
		{
			SyncNewWordsPhrase();
		}

		if (newWordsSelect == "Oral")
		{
			SyncNewWordsOral();
		}
	}

	/// <summary>
	/// Builds a message naming the stored user type and opens the registration prompt with this
	/// panel as its origin.
	/// </summary>
	private void ShowVIPRegister()
	{
        string type = PlayerPrefs.GetString("UserType");
        string message = "当前用户类型为" + Common.GetUserTypeName(type) + "用户，升级为会员用户可同步备份生词本和生句本至云服务器。";

		VIPTipRegister VIPTipRegisterPanel = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
		VIPTipRegisterPanel.gameManager = gameManager;
		VIPTipRegisterPanel.from = "NewWordsAdd";
        VIPTipRegisterPanel.displayFrom = "NewWordsAdd";
        VIPTipRegisterPanel.SetTexts(message, 0.165f);
        VIPTipRegisterPanel.PlayInAnimation();
	}

	/// <summary>
	/// Storage-key suffix for the word notebook. Ungraded it is the mode index alone; graded it is
	/// index, textbook, grade and term concatenated, so mode 0, textbook "T", grade 3 and term 1
	/// give "0T31". The three key methods below build the same shape from their own indices.
	/// </summary>
	private string GetWordKey()
	{
		string wordKey = string.Empty;
		if (hasGrade)
		{
			wordKey = gameManager.modeIndex + textbook + grade + term;
		}
		else
		{
			wordKey = gameManager.modeIndex + string.Empty;
		}
		
		return wordKey;
	}
	
	private string GetListeningKey()
	{
		string wordKey = string.Empty;
		if (hasGrade)
		{
			wordKey = gameManager.modeListeningIndex + textbook + grade + term;
		}
		else
		{
			wordKey = gameManager.modeListeningIndex + string.Empty;
		}
		
		return wordKey;
	}
	
	private string GetSymbolKey()
	{
		string wordKey = string.Empty;
		if (hasGrade)
		{
			wordKey = gameManager.modeSymbolGameIndex + textbook + grade + term;
		}
		else
		{
			wordKey = gameManager.modeSymbolGameIndex + string.Empty;
		}
		
		return wordKey;
	}
	
	private string GetPhraseKey()
	{
		string wordKey = string.Empty;
		if (hasGrade)
		{
			wordKey = gameManager.modePhraseIndex + textbook + grade + term;
		}
		else
		{
			wordKey = gameManager.modePhraseIndex + string.Empty;
		}
		
		return wordKey;
	}

	/// <summary>
	/// Saves and uploads the word notebook. It serializes the list, compares it with both the saved
	/// copy and the last synced copy, and returns early only when it matches both. Otherwise it
	/// writes the saved copy first, so non-VIP and offline users still get a local save, and then
	/// posts it for VIP users who have a network. Only the callback updates the synced copy.
	/// </summary>
	public void SyncNewWords()
	{	
		if (gameManager.modeIndex < 0)
        {
			return;
		}		
		newWordsString = Common.GetNewWordsString(newWords);
		string newWordsLocal = PlayerPrefs.GetString("NewWords" + GetWordKey());
		// Equal to the saved copy and to the last synced one means nothing has changed since the
		// last save and upload.
		if (newWordsString == newWordsLocal && newWordsString == PlayerPrefs.GetString("SyncedNewWords" + GetWordKey()))
		{
			return;
		}
		// Example: if the saved copy matches but the synced copy is older, this rewrites the same
		// saved value and the upload runs again.
		PlayerPrefs.SetString("NewWords" + GetWordKey(), newWordsString);	
		
		string type = PlayerPrefs.GetString("UserType");
		if (type != "VIP")
		{
			return;
		}
		
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3.0f);	
			return;
		}
		
		string userId = PlayerPrefs.GetString("UserId");
		string url = Common.GetNewWordsSyncUrl();

        // Graded and ungraded notebooks use different actions, and only the graded action adds the
        // textbook, grade and term fields.
        string action = hasGrade ? "syncgradenewwords" : "syncnewwords";

		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid", userId);
		form.AddField("degreeindex", gameManager.modeIndex.ToString());
		if (hasGrade)
		{
			form.AddField("textbook", textbook);
			form.AddField("grade", grade);
			form.AddField("term", term);
		}
		form.AddField("newwords", newWordsString);
		// The post is asynchronous; the callback reads newWordsString when the reply arrives.
		gameManager.GetComponent<Network>().PostFromWWW(url, form, SyncNewWordsCallback);
    }

    /// <summary>
    /// Only a reply of exactly "success" after trimming records the synced copy. Any other reply
    /// leaves it unchanged, so the next sync uploads again.
    /// </summary>
    private void SyncNewWordsCallback(WWW www)
    {
        string text = www.text.Trim();
        if (text == "success")
		{	
			PlayerPrefs.SetString("SyncedNewWords" + GetWordKey(), newWordsString);
			string message = "单词生词本已经成功同步备份至云服务器。";
		    Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3.0f);	
        }
    }
    
	/// <summary>
	/// Listening counterpart of SyncNewWords, keyed by GetListeningKey and sending
	/// modeListeningIndex.
	/// </summary>
	public void SyncNewWordsListening()
	{	
		if (gameManager.modeListeningIndex < 0)
        {
			return;
		}		
		newWordsListeningString = Common.GetNewWordsString(newWordsListening);
		string newWordsListeningLocal = PlayerPrefs.GetString("NewWordsListening" + GetListeningKey());
		if (newWordsListeningString == newWordsListeningLocal && newWordsListeningString == PlayerPrefs.GetString("SyncedNewWordsListening" + GetListeningKey()))
		{
			return;
		}
		PlayerPrefs.SetString("NewWordsListening" + GetListeningKey(), newWordsListeningString);	
		
		string type = PlayerPrefs.GetString("UserType");
		if (type != "VIP")
		{
			return;
		}
		
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3.0f);	
			return;
		}
		
		string userId = PlayerPrefs.GetString("UserId");
		string url = Common.GetNewWordsSyncUrl();
		
        string action = hasGrade ? "syncgradenewwordslistening" : "syncnewwordslistening";

		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid", userId);
		form.AddField("degreeindex", gameManager.modeListeningIndex.ToString());
		if (hasGrade)
		{
			form.AddField("textbook", textbook);
			form.AddField("grade", grade);
			form.AddField("term", term);
		}
		form.AddField("newwords", newWordsListeningString);
		gameManager.GetComponent<Network>().PostFromWWW(url, form, SyncNewWordsListeningCallback);
    }

    private void SyncNewWordsListeningCallback(WWW www)
    {
        string text = www.text.Trim();
        if (text == "success")
		{	
			PlayerPrefs.SetString("SyncedNewWordsListening" + GetListeningKey(), newWordsListeningString);
			string message = "听力生词本已经成功同步备份至云服务器。";
		    Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3.0f);	
        }
    }
    
	/// <summary>
	/// Symbol counterpart; its key and degreeindex come from modeSymbolGameIndex.
	/// </summary>
	public void SyncNewWordsSymbol()
	{	
		if (gameManager.modeSymbolIndex < 0)
        {
			return;
		}
		
		newWordsSymbolString = Common.GetNewWordsString(newWordsSymbol);
		string newWordsSymbolLocal = PlayerPrefs.GetString("NewWordsSymbol" + GetSymbolKey());
		if (newWordsSymbolString == newWordsSymbolLocal && newWordsSymbolString == PlayerPrefs.GetString("SyncedNewWordsSymbol" + GetSymbolKey()))
		{
			return;
		}
		PlayerPrefs.SetString("NewWordsSymbol" + GetSymbolKey(), newWordsSymbolString);	
		
		string type = PlayerPrefs.GetString("UserType");
		if (type != "VIP")
		{
			return;
		}
		
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3.0f);	
			return;
		}
		
		string userId = PlayerPrefs.GetString("UserId");
		string url = Common.GetNewWordsSyncUrl();
		
        string action = hasGrade ? "syncgradenewwordssymbol" : "syncnewwordssymbol";

		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid", userId);
		form.AddField("degreeindex", gameManager.modeSymbolGameIndex.ToString());
		if (hasGrade)
		{
			form.AddField("textbook", textbook);
			form.AddField("grade", grade);
			form.AddField("term", term);
		}
		form.AddField("newwords", newWordsSymbolString);
		gameManager.GetComponent<Network>().PostFromWWW(url, form, SyncNewWordsSymbolCallback);
    }

    private void SyncNewWordsSymbolCallback(WWW www)
    {
        string text = www.text.Trim();
        if (text == "success")
		{	
			PlayerPrefs.SetString("SyncedNewWordsSymbol" + GetSymbolKey(), newWordsSymbolString);
			string message = "音标生词本已经成功同步备份至云服务器。";
		    Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3.0f);	
        }
    }

	/// <summary>
	/// Phrase counterpart, keyed by GetPhraseKey and sending modePhraseIndex.
	/// </summary>
	public void SyncNewWordsPhrase()
	{	
		if (gameManager.modePhraseIndex < 0)
        {
			return;
		}
		
		newWordsPhraseString = Common.GetNewWordsString(newWordsPhrase);
		string newWordsPhraseLocal = PlayerPrefs.GetString("NewWordsPhrase" + GetPhraseKey());
		if (newWordsPhraseString == newWordsPhraseLocal && newWordsPhraseString == PlayerPrefs.GetString("SyncedNewWordsPhrase" + GetPhraseKey()))
		{
			return;
		}
		PlayerPrefs.SetString("NewWordsPhrase" + GetPhraseKey(), newWordsPhraseString);	
		
		string type = PlayerPrefs.GetString("UserType");
		if (type != "VIP")
		{
			return;
		}
		
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3.0f);	
			return;
		}
		
		string userId = PlayerPrefs.GetString("UserId");
		string url = Common.GetNewWordsSyncUrl();
		
        string action = hasGrade ? "syncgradenewwordsphrase" : "syncnewwordsphrase";

		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid", userId);
		form.AddField("degreeindex", gameManager.modePhraseIndex.ToString());
		if (hasGrade)
		{
			form.AddField("textbook", textbook);
			form.AddField("grade", grade);
			form.AddField("term", term);
		}
		form.AddField("newwords", newWordsPhraseString);
		gameManager.GetComponent<Network>().PostFromWWW(url, form, SyncNewWordsPhraseCallback);
    }

    private void SyncNewWordsPhraseCallback(WWW www)
    {
        string text = www.text.Trim();
        if (text == "success")
		{	
			PlayerPrefs.SetString("SyncedNewWordsPhrase" + GetPhraseKey(), newWordsPhraseString);
			string message = "短语生词本已经成功同步备份至云服务器。";
		    Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3.0f);	
        }
    }
    
	/// <summary>
	/// Oral counterpart. It uses fixed PlayerPrefs keys and sends no mode, grade or degree fields,
	/// since there is only one oral notebook.
	/// </summary>
	public void SyncNewWordsOral()
	{	
		newWordsOralString = Common.GetNewWordsString(newWordsOral);
		string newWordsOralLocal = PlayerPrefs.GetString("NewWordsOral");
		if (newWordsOralString == newWordsOralLocal && newWordsOralString == PlayerPrefs.GetString("SyncedNewWordsOral"))
		{
			return;
		}
		PlayerPrefs.SetString("NewWordsOral", newWordsOralString);	
		
		string type = PlayerPrefs.GetString("UserType");
		if (type != "VIP")
		{
			return;
		}
		
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3.0f);	
			return;
		}
		
		string userId = PlayerPrefs.GetString("UserId");
		string url = Common.GetNewWordsSyncUrl();
		string action = "syncnewwordsoral";
		
		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid", userId);
		form.AddField("newwords", newWordsOralString);
		gameManager.GetComponent<Network>().PostFromWWW(url, form, SyncNewWordsOralCallback);
    }

    private void SyncNewWordsOralCallback(WWW www)
    {
        string text = www.text.Trim();
        if (text == "success")
		{	
			PlayerPrefs.SetString("SyncedNewWordsOral", newWordsOralString);
			string message = "口语生句本已经成功同步备份至云服务器。";
		    Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3.0f);	
        }
    }
    
    // 清除vocabulary、phrase、oral数据，释放内存占用
    public void ClearContainers()
    {
        // The lists are static, so this empties them for every instance; the next open must reload
        // them through PlayScrollViewInAnimation.
        words.Clear();

		listeningWords.Clear();
        
        symbolWords.Clear();
        
        phrases.Clear();
        phraseWords.Clear();
        
        frequentWords.Clear();
        unfrequentWords.Clear();
        
        symbolFrequentWords.Clear();
        symbolUnfrequentWords.Clear();
        
		listeningFrequentWords.Clear();
        listeningUnfrequentWords.Clear();
        
        phraseWords.Clear();
        
        orals.Clear();
        
        ClearAllNewWordOptionButtons();
    }

    /// <summary>
    /// Destroys the current family's buttons and its load-more clone. Destroy takes effect at the
    /// end of the frame, but the list is emptied at once, so the next page starts at index 0.
    /// </summary>
    private void ClearNewWordOptionButtons()
    {
		List<GameObject> optionButtons = GetNewOptionButtons(newWordsSelect);
		for (int i = 0; i < optionButtons.Count; i++)
        {
            Destroy(optionButtons[i]);
		}
		optionButtons.Clear ();
		
		GameObject moreObject = GetMoreButtonObject();
        if (moreObject != null)
        {
            Destroy(moreObject);
        }
    }

    /// <summary>
    /// Destroys every family's buttons and load-more clones. The clone fields keep their
    /// references, which Unity's null comparison treats as null once destroyed.
    /// </summary>
    private void ClearAllNewWordOptionButtons()
    {
        for (int i = 0; i < newWordOptionButtons.Count; i++)
        {
            Destroy(newWordOptionButtons[i]);
        }
        newWordOptionButtons.Clear();
		
        for (int i = 0; i < newSymbolOptionButtons.Count; i++)
        {
            Destroy(newSymbolOptionButtons[i]);
        }
        newSymbolOptionButtons.Clear();

        for (int i = 0; i < newListeningOptionButtons.Count; i++)
        {
            Destroy(newListeningOptionButtons[i]);
        }
        newListeningOptionButtons.Clear();

        for (int i = 0; i < newPhraseOptionButtons.Count; i++)
        {
            Destroy(newPhraseOptionButtons[i]);
        }
        newPhraseOptionButtons.Clear();

        for (int i = 0; i < newOralOptionButtons.Count; i++)
        {
            Destroy(newOralOptionButtons[i]);
        }
        newOralOptionButtons.Clear();
		
        if (moreWordButtonObject != null)
        {
            Destroy(moreWordButtonObject);
        }
		
        if (moreSymbolButtonObject != null)
        {
            Destroy(moreSymbolButtonObject);
        }

        if (moreListeningButtonObject != null)
        {
            Destroy(moreListeningButtonObject);
        }

        if (morePhraseButtonObject != null)
        {
            Destroy(morePhraseButtonObject);
        }

        if (moreOralButtonObject != null)
        {
            Destroy(moreOralButtonObject);
        }
    }

    /// <summary>
    /// Back handling happens in stages. An open letter panel is closed first. Next, if the user has
    /// moved to a tab other than the one the screen came from, that tab is restored and the screen
    /// stays. Example: opened from Listening and now on phrase, scene is PhraseNewWords, so
    /// OnListeningClick runs; a second press finds ListeningNewWords and leaves.
    /// </summary>
    public void OnReturnClick()
    {
        if (!IsClickValid())
        {
            return;
        }

		if (isSearchImageShowing)
		{
			HideSearchLettersImage();
			return;
		}

		if (displayFrom == "Game" || displayFrom == "GameNewWords" || displayFrom == "Word" || displayFrom == "WordNewWords")
		{
			if (gameManager.scene.Contains("Word") == false)
			{
				OnWordClick();
				return;
			}
		}
		
		if (displayFrom == "Listening" || displayFrom == "ListeningNewWords")
		{
			if (gameManager.scene.Contains("Listening") == false)
			{
				OnListeningClick();
				return;
			}
		}
		
        if (displayFrom == "SymbolGame" || displayFrom == "SymbolGameNewWords")
        {
			if (gameManager.scene.Contains("Symbol") == false)
			{
				OnSymbolClick();
				return;
			}
        }
		
		if (displayFrom == "Phrase" || displayFrom == "PhraseNewWords")
        {
			if (gameManager.scene.Contains("Phrase") == false)
			{
				OnPhraseClick();
				return;
			}
        }
		
		if (displayFrom == "Oral" || displayFrom == "OralNewWords")
		{
			if (gameManager.scene.Contains("Oral") == false)
			{
				OnOralClick();
				return;
			}
		}
		
        string selectName = newWordsSelect.Replace("NewWords", string.Empty);

        // All five notebooks are synced on the way out; each one skips itself when unchanged or
        // when its mode index is negative.
        SyncNewWords();
        SyncNewWordsListening();
        SyncNewWordsSymbol();
        SyncNewWordsPhrase();
        SyncNewWordsOral();

       	// The pass panels' count labels are refreshed before the shared lists are cleared.
       	RefreshPassPanel ();
        ClearContainers();

        // Coming from the level chooser leads to the degree selection screen; any other origin
        // becomes the displayed screen again.
        if (displayFrom == "NewWordsLevelChoose")
        {
            gameManager.degreeSelectPanel.GetComponent<DegreeSelect>().Show();
        }
        else
        {
            gameManager.display = displayFrom;
        }

        // The slide to minus half the screen width mirrors the opening slide. Deactivation and the
        // origin panel's count refresh wait until it finishes.
        gameObject.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => {
            gameObject.SetActive(false);
            gameManager.AdjustRecordControlsPosition();
            
            if (gameManager.modeIndex >= 0)
            {
                if (displayFrom == "Game" || displayFrom == "GameNewWords")
                {
                    gameManager.gamePanel.GetComponent<Game>().SetNewWordCountText();
                }
            }

            if (gameManager.modeListeningIndex >= 0)
            {
                if (displayFrom == "SymbolGame" || displayFrom == "SymbolGameNewWords")
                {
                    gameManager.symbolGamePanel.GetComponent<SymbolGame>().SetNewWordCountText();
                }
            }

            if (gameManager.modeListeningIndex >= 0)
            {
                if (displayFrom == "Listening" || displayFrom == "ListeningNewWords")
                {
                    gameManager.listeningPanel.GetComponent<Listening>().SetNewWordCountText();
                }
            }

            if (gameManager.modePhraseIndex >= 0)
            {
                if (displayFrom == "Phrase" || displayFrom == "PhraseNewWords")
                {
                    gameManager.phrasePanel.GetComponent<Phrase>().SetNewPhraseCountText();
                }
            }

            // The banner ad returns for these origins unless the welcome screen is being displayed
            // by then.
            if (displayFrom == "Game"
            || displayFrom == "GameNewWords"
            || displayFrom == "Listening"
            || displayFrom == "ListeningNewWords"
            || displayFrom == "Phrase"
            || displayFrom == "PhraseNewWords"
            || displayFrom == "Oral"
            || displayFrom == "OralNewWords")
            {
                if (gameManager.display != "Welcome")
                {
                    gameManager.ShowBannerAd();
                }
            }
        });
    }

    /// <summary>
    /// Updates the word pass count only when that panel has a mode, and the oral pass count only
    /// while that panel is showing.
    /// </summary>
    private void RefreshPassPanel()
	{
		if (gameManager.wordPassPanel.GetComponent<WordPass>().mode != null)
		{
			gameManager.wordPassPanel.GetComponent<WordPass>().SetNewWordsCountText();
		}
		
		if (gameManager.oralPassPanel.GetComponent<OralPass>().isShowing)
		{
			gameManager.oralPassPanel.GetComponent<OralPass>().SetNewOralsCountText();
		}
	}

    /// <summary>
    /// Gate for every handler: it returns false while the message panel or a VIP prompt is showing.
    /// An open letter panel is closed and the click consumed, so any guarded button press first
    /// only dismisses that panel.
    /// </summary>
    public bool IsClickValid()
    {
        if (gameManager.messagePanel1.GetComponent<Message>().isShowing)
        {
            return false;
        }

        if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return false;
        }

        if (gameManager.vipTipRenewPanel.GetComponent<VIPTipRenew>().isShowing)
        {
            return false;
        }

        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return false;
        }

        return true;
    }
}
