/*
 * Runs a notes screen that lists the items the user has saved notes for, in tabs for words,
 * phrases, oral English and readings, plus one shared list for novels, jokes and other types.
 * PlayInAnimation slides the panel in. When the tween completes, ShowScrollView loads the text
 * resources into static lists and collects the items whose PlayerPrefs note value is non-empty and
 * not "norecord". InitLayout then builds the first page of buttons. Each Instatiate*Items call
 * appends up to Common.countNoteOptionButtons rows, and a "more" button at the bottom calls
 * OnMoreButtonClick to append the next page. The string noteType selects every list, scroll view
 * and label, and tab clicks only rebuild a tab whose button list is empty. OnReturnClick empties
 * all lists and slides the panel out.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class Notes : MonoBehaviour
{
	/// <summary>
	/// Supplies the mode indexes used in resource names and note keys (modeIndex, modePhraseIndex,
	/// modeReadingIndex), the reading level counts, the current display name and the banner ad
	/// control.
	/// </summary>
	public GameManager gameManager;

	public GameObject headerText;
	public GameObject returnButton;

	public GameObject wordScrollView;
	public GameObject phraseScrollView;
	public GameObject oralScrollView;
	public GameObject readingScrollView;
	public GameObject scrollView;

	public GameObject wordItemImage;
	public GameObject phraseItemImage;
	public GameObject oralItemImage;
	public GameObject novelItemImage;
	public GameObject readingItemImage;

	public GameObject noteWordOptionButton;
	public GameObject moreButton;

	public GameObject moreWordButtonObject;
	public GameObject morePhraseButtonObject;
	public GameObject moreOralButtonObject;
	public GameObject moreReadingButtonObject;
	public GameObject moreNovelButtonObject;

	public GameObject searchButton;
	public GameObject searchLetterButton;
	public GameObject searchLettersImage;

	public GameObject noteSelectPanel;
	public GameObject wordButton;
	public GameObject phraseButton;
	public GameObject oralButton;
	public GameObject readingButton;

	/// <summary>
	/// Scroll view positions taken by InitTransforms after the slide-in finishes, and read back by
	/// GetOriginPositionScrollView. They stay at zero until the first slide-in completes.
	/// </summary>
	private Vector2 positionWordScrollView;
	private Vector2 positionPhraseScrollView;
	private Vector2 positionOralScrollView;
	private Vector2 positionReadingScrollView;
	private Vector2 positionNovelScrollView;

	private List<Vector2> positions = new List<Vector2>();


	// Container for Word Option Button objects
    public List<GameObject> wordOptionButtons = new List<GameObject>();
	/// <summary>
	/// Buttons currently built for each type, in display order. Count is the start index of the
	/// next page and is compared with the matching note list to pick the label of the more button.
	/// optionButtons serves Novel, Joke and any other type not listed.
	/// </summary>
	public List<GameObject> phraseOptionButtons = new List<GameObject>();
	public List<GameObject> oralOptionButtons = new List<GameObject>();
	public List<GameObject> readingOptionButtons = new List<GameObject>();
	public List<GameObject> optionButtons = new List<GameObject>();

	/// <summary>
	/// Items with a saved note, each list sorted. Word and phrase lists hold the item text, the
	/// oral list holds zero-based positions in oralEnglishs, the reading list holds one-based level
	/// numbers, and optionsWithNote holds novel names or joke numbers as text.
	/// </summary>
	private List<string> wordsWithNote = new List<string>();
	private List<string> phrasesWithNote = new List<string>();
	private List<int> oralIndexessWithNote = new List<int>();
	private List<int> readingIndexsWithNote = new List<int>();
	private List<string> optionsWithNote = new List<string>();

	/// <summary>
	/// Compared against "Word", "Phrase", "Oral", "Reading", "Novel", "Joke", "Course",
	/// "ListeningExam" and "Listening". Any other value falls into the shared optionButtons,
	/// scrollView and optionsWithNote path.
	/// </summary>
	public string noteType;
	/// <summary>
	/// Written back to gameManager.display by OnReturnClick, so the caller must set it before
	/// showing this screen.
	/// </summary>
	public string displayFrom;

	/// <summary>
	/// When hasGrade is true, the word note key also contains textbook, grade and term. All five
	/// values are copied onto each word item button.
	/// </summary>
	public bool hasGrade;
	public string degree;
	public string textbook;
	public int grade;
	public int term;


	/// <summary>
	/// Set by ShowSearchLettersImage and cleared by HideSearchLettersImage. While it is true, the
	/// return button only closes the letter overlay.
	/// </summary>
	private bool isSearchImageShowing = false;
	private List<GameObject> searchLetterButtons = new List<GameObject>();

	/// <summary>
	/// Static, so the loaded data is shared by every Notes instance and outlives the object. The
	/// properties below create each list on first access, and ClearContainers empties them on
	/// return.
	/// </summary>
	private static List<string[]> m_Words;
	private static List<string[]> m_Phrases;
	private static List<string> m_WordNames;
	private static List<string> m_PhraseWords;
	private static List<string[]> m_Orals;
	private static List<string> m_OralEnglishs;
	private static List<string> m_Readings;

	// Use this for initialization
	void Start ()
	{
		// Sizes the return button from the screen width, using the shared width unit.
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Full word records, one string array per record. Created on first read so callers never see
	/// null.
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
	/// Names of words whose level field is above zero, in file order.
	/// </summary>
	public List<string> wordNames
	{
		get
		{
			if(m_WordNames == null)
			{
				m_WordNames = new List<string>();
			}
			return m_WordNames;
		}
	}

	/// <summary>
	/// Full phrase records, created on first read.
	/// </summary>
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
	/// Phrases whose level is above zero, sorted by InitPhraseWordContainers.
	/// </summary>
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
	/// <summary>
	/// Oral records split on '|'. Element 0 of each record is copied into oralEnglishs.
	/// </summary>
	public List<string[]> orals
	{
		get
		{
			if (m_Orals == null)
			{
				m_Orals = new List<string[]>();
			}
			return m_Orals;
		}
	}

	/// <summary>
	/// English text of each oral record. Position i matches orals[i] and the PlayerPrefs key
	/// "OralNote" + i.
	/// </summary>
	public virtual List<string> oralEnglishs
	{
		get
		{
			if (m_OralEnglishs == null)
			{
				m_OralEnglishs = new List<string>();
			}
			return m_OralEnglishs;
		}
	}
	/// <summary>
	/// Reading texts in file order. Level n is stored at position n - 1.
	/// </summary>
	public List<string> readings
	{
		get
		{
			if (m_Readings == null)
			{
				m_Readings = new List<string>();
			}
			return m_Readings;
		}
	}

	/// <summary>
	/// Loads "ProdWord" plus the degree name for modeIndex. Records are split on '#' and fields on
	/// '$'. Every record goes into words, but only those with level &gt; 0 go into wordNames. For
	/// example, a level field of "3" is kept and "0" is skipped. A missing resource gives a null
	/// TextAsset and a NullReferenceException on .text. A non-integer level makes int.Parse throw
	/// FormatException.
	/// </summary>
	private void InitWordContainers()
	{
		words.Clear();
		wordNames.Clear();

		TextAsset textAsset = Resources.Load("ProdWord" + Common.GetDegreeName(gameManager.modeIndex)) as TextAsset;
		string contents = textAsset.text;
		string[] lines = contents.Trim().Split('#');

		for (int i = 0; i < lines.Length; ++i)
		{
			string[] aWord = lines[i].Split('$');
			words.Add(aWord);
		}

		int indexWord = Common.indexOfWord;
		int indexLevel = Common.indexOfLevel;
		string word;
		int level;
		for (int i = 0; i < words.Count; ++ i)
		{
			word = words[i][indexWord];
			level = int.Parse(words[i][indexLevel]);
			if (level <= 0)
			{
				continue;
			}
			wordNames.Add(word);

		}
	}

	/// <summary>
	/// Same format as words, read from "ProdPhrase" plus the degree name for modePhraseIndex. Only
	/// phrases with level &gt; 0 are kept, then sorted.
	/// </summary>
	private void InitPhraseWordContainers()
	{
		phraseWords.Clear();
		phrases.Clear();

		TextAsset textAsset = Resources.Load("ProdPhrase" + Common.GetDegreeName(gameManager.modePhraseIndex)) as TextAsset;
		string contents = textAsset.text;
		string[] lines = contents.Trim().Split('#');

		for (int i = 0; i < lines.Length; ++i)
		{
			string[] aPhrase = lines[i].Split('$');
			phrases.Add(aPhrase);
		}

		int indexWord = Common.indexOfPhrase;
		int indexLevel = Common.indexOfPhraseLevel;
		string word;
		int level;
		for (int i = 0; i < phrases.Count; ++i)
		{
			word = phrases[i][indexWord];
			level = int.Parse(phrases[i][indexLevel]);
			if (level <= 0)
			{
				continue;
			}
			phraseWords.Add(word);

		}
		phraseWords.Sort ();
	}

	/// <summary>
	/// Reads one fixed resource whatever the mode. Records are split on '#' and fields on '|', and
	/// oralEnglishs is filled in step with orals so the two share indexes.
	/// </summary>
	private void InitOralContainers()
	{
		orals.Clear();
		oralEnglishs.Clear ();

		TextAsset textAsset = Resources.Load("ProdOralEnglish") as TextAsset;
		string contents = textAsset.text;
		string[] lines = contents.Trim().Split('#');

		for (int i = 0; i < lines.Length; ++i)
		{
			string[] aOral = lines[i].Split('|');
			orals.Add(aOral);
			oralEnglishs.Add (aOral[0]);
		}

	}

	/// <summary>
	/// Returns early and leaves readings as it was when modeReadingIndex % 100 is 10; for example
	/// 310, 210 and 110 all return. Otherwise entries are split on '|' and trimmed.
	/// </summary>
	public void InitReadingContainers()
	{
		if(gameManager.modeReadingIndex % 100 == 10)
		{
			return;
		}

		readings.Clear();

		TextAsset textAsset = Resources.Load("ProdReading" + Common.GetDegreeName(gameManager.modeReadingIndex)) as TextAsset;
		string contents = textAsset.text;
		string[] lines = contents.Trim().Split('|');

		for (int i = 0; i < lines.Length; ++i)
		{
			readings.Add(lines[i].Trim());
		}
	}

	/// <summary>
	/// Runs inside the slide-in OnComplete callback, so the stored positions are the final
	/// on-screen positions, not the off-screen start.
	/// </summary>
	private void InitTransforms()
	{
		positionWordScrollView = wordScrollView.transform.position;
		positionPhraseScrollView = phraseScrollView.transform.position;
		positionOralScrollView = oralScrollView.transform.position;
		positionReadingScrollView = readingScrollView.transform.position;
		positionNovelScrollView = scrollView.transform.position;
	}

	/// <summary>
	/// Sets the header and the four tab labels. The second argument of SetFontSize is a scale: 0.6
	/// for the header, 0.5 for the tabs.
	/// </summary>
	private void SetTexts()
	{
		headerText.GetComponent<Text>().text = GetHeaderText();
		Common.SetFontSize(headerText, 0.6f);

		wordButton.GetComponentInChildren<Text>().text = "单 词";
		Common.SetFontSize(wordButton, 0.5f);

		phraseButton.GetComponentInChildren<Text>().text = "短 语";
		Common.SetFontSize(phraseButton, 0.5f);

		oralButton.GetComponentInChildren<Text>().text = "口 语";
		Common.SetFontSize(oralButton, 0.5f);

		readingButton.GetComponentInChildren<Text>().text = "阅 读";
		Common.SetFontSize(readingButton, 0.5f);
	}

	/// <summary>
	/// Novel, Joke, Course and ListeningExam get fixed titles. Any other type joins the mode name
	/// for modeIndex with the type name, both with spaces removed. A common prefix is added in
	/// every case.
	/// </summary>
	private string GetHeaderText()
	{
		string modeName = string.Empty;
		if (noteType == "Novel")
		{
			modeName = "世界名著";
		}
		else if (noteType == "Joke")
		{
			modeName = "幽默笑话";
		}
		else if (noteType == "Course")
		{
			modeName = "课程";
		}
		else if (noteType == "ListeningExam")
		{
			modeName = "听力真题";
		}
		else
		{
			modeName = Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty) + Common.GetTypeName(noteType).Replace(" ", string.Empty);
		}
		modeName = "笔记-" + modeName;

		return modeName;
	}

	/// <summary>
	/// Splits the select panel into four equal columns anchored from the top-left. For example, a
	/// panel 800 wide gives 200 per button, and the third button (i = 2) is inset 400 from the
	/// left. Every button takes the full panel height.
	/// </summary>
	private void InitOptionButtonPositions()
	{
		// 'Word' related button are located in NoteSelectionPanel
		float width = noteSelectPanel.GetComponent<RectTransform>().rect.width;
		float height = noteSelectPanel.GetComponent<RectTransform>().rect.height;

		GameObject[] buttons = { wordButton, phraseButton, oralButton, readingButton};
		float widthUnit = width / buttons.Length;
		float heightUnit = height;
		for(int i = 0; i < buttons.Length; ++ i)
		{
			RectTransform rectTransform = buttons[i].GetComponent<RectTransform>();
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthUnit);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightUnit);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, i * widthUnit, widthUnit);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, heightUnit);
		}
	}

	/// <summary>
	/// Builds the sorted note lists from PlayerPrefs. GetString returns "" for a missing key, so an
	/// item counts only when its value is non-empty and not "norecord". Word keys use modeIndex %
	/// 100: with modeIndex 203, hasGrade false and word "cat", the key is "WordNote3cat". With
	/// hasGrade true, textbook, grade and term come before the word, e.g. "WordNote3" + "X" + 7 + 1
	/// + "cat" gives "WordNote3X71cat".
	/// </summary>
	private void InitContainersWithNotes()
	{
		wordsWithNote.Clear();
		string strNote;
		for (int i = 0; i < wordNames.Count;++i)
		{
			string word = wordNames [i];
			if (hasGrade)
			{
				strNote = PlayerPrefs.GetString("WordNote" + gameManager.modeIndex % 100 + textbook + grade + term + word);
			}
			else
			{
				strNote = PlayerPrefs.GetString("WordNote" + gameManager.modeIndex % 100 + word);
			}
			if (strNote != string.Empty && strNote != "norecord")
			{
				wordsWithNote.Add (word);
			}
		}
		wordsWithNote.Sort();

		phrasesWithNote.Clear();
		for (int i = 0; i < phraseWords.Count; ++ i)
		{
			string word = phraseWords [i];
			// Phrase keys use the whole modePhraseIndex, not the value modulo 100.
			strNote = PlayerPrefs.GetString ("PhraseNote" + gameManager.modePhraseIndex + phraseWords [i]);
			if (strNote != string.Empty && strNote != "norecord")
			{
				phrasesWithNote.Add (word);
			}
		}
		phrasesWithNote.Sort();

		oralIndexessWithNote.Clear ();
		for (int i = 0; i < oralEnglishs.Count; ++ i)
		{
			// Oral keys hold only the record position, so they do not depend on any mode.
			strNote = PlayerPrefs.GetString ("OralNote" + i);
			if (strNote != string.Empty && strNote != "norecord")
			{
				oralIndexessWithNote.Add (i);
			}
		}
		oralIndexessWithNote.Sort();

		// Mode 310 skips readings entirely, which leaves readingIndexsWithNote as it was.
		// OnReadingClick refuses the tab for the same mode.
		if (gameManager.modeReadingIndex != 310)
		{
			readingIndexsWithNote.Clear();
			// Throws KeyNotFoundException if the dictionary has no "CountLevel" entry for this
			// reading mode.
			int countLevel = gameManager.dictReadingingModeParams["CountLevel" + gameManager.modeReadingIndex];
			for (int i = 0; i < countLevel; ++i)
			{
				// Levels are one-based in the key. For mode 205, level 3 reads "ReadingNote2053".
				strNote = PlayerPrefs.GetString("ReadingNote" + gameManager.modeReadingIndex.ToString() + (i + 1).ToString());
				if (strNote != string.Empty && strNote != "norecord")
				{
					readingIndexsWithNote.Add(i + 1);
				}
			}
			readingIndexsWithNote.Sort();
		}
	}

	/// <summary>
	/// Entry point for showing the screen. Labels, tab layout and tab colours are set before the
	/// object is activated. The panel is placed half a screen to the left, so its centre is at
	/// -width/2, then tweened to width/2 over 0.3 s. Loading and list building wait for the tween's
	/// OnComplete. The search button is animated only for Word and Phrase.
	/// </summary>
	public void PlayInAnimation()
	{
		gameManager.HideBannerAd();
        SetTexts();
		InitOptionButtonPositions();

		SetNoteSelectButton();

        gameManager.display = "Notes";

		gameObject.SetActive(true);
        Vector2 endPos = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = endPos;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(()=> {
            InitTransforms();
            ShowScrollView();
            if (noteType == "Word" || noteType == "Phrase")
			{
				PlaySearchButtonInAnimation();
			}
        });
	}

	/// <summary>
	/// For the four tabbed types, all four data sets and note lists are loaded at once, so later
	/// tab clicks can build from memory. Other types only fill optionsWithNote. Any type that is
	/// neither Novel nor Joke leaves it empty, and its list shows only the more button.
	/// </summary>
	private void ShowScrollView()
	{
		if (noteType == "Word" || noteType == "Phrase" || noteType == "Oral" || noteType == "Reading")
		{
			InitWordContainers();
			InitPhraseWordContainers();
			InitOralContainers();
			InitReadingContainers();
			InitContainersWithNotes();
			
			InitLayout();
		}
		else
		{
			optionsWithNote.Clear();
			string strNote;
			if(noteType == "Novel")
			{				
				List<string> novelNames = Common.GetNovelNames();
				for (int i = 0; i < novelNames.Count; ++i)
				{
				// Novel note keys are "NovelNote" plus the novel name from Common.GetNovelNames.
				strNote = PlayerPrefs.GetString("NovelNote" + novelNames [i]);
					if (strNote != string.Empty && strNote != "norecord")
					{
						optionsWithNote.Add (novelNames [i]);
					}
				}

				optionsWithNote.Sort();
			}
			if(noteType == "Joke")
			{
				
				// Joke numbers run from 1 up to, but not including, Common.countLevelJoke. They
				// are stored as text, so the sort compares characters and puts "10" before "2".
				for (int i = 1; i < Common.countLevelJoke; ++i)
				{
					strNote = PlayerPrefs.GetString("JokeNote" +  i);
					if (strNote != string.Empty && strNote != "norecord")
					{
						optionsWithNote.Add (i.ToString());
					}
				}
				
				optionsWithNote.Sort();
			}

			InitLayout();
		}
	}

	/// <summary>
	/// Activates only the scroll view for noteType and builds its first page. Any type outside the
	/// four tabbed ones uses the shared scrollView.
	/// </summary>
	private void InitLayout()
	{
		if (noteType == "Word")
		{
			wordScrollView.SetActive(true);
			phraseScrollView.SetActive(false);
			oralScrollView.SetActive (false);
			readingScrollView.SetActive(false);
			scrollView.SetActive(false);
			InitWordItemsImage();
		}
		else if(noteType == "Phrase")
		{
			wordScrollView.SetActive(false);
			phraseScrollView.SetActive(true);
			oralScrollView.SetActive (false);
			readingScrollView.SetActive(false);
			scrollView.SetActive(false);
			InitPhraseItemsImage();
		}
		else if(noteType == "Oral")
		{
			wordScrollView.SetActive(false);
			phraseScrollView.SetActive(false);
			oralScrollView.SetActive (true);
			readingScrollView.SetActive(false);
			scrollView.SetActive(false);
			InitOralItemsImage();
		}
		else if(noteType == "Reading")
		{
			wordScrollView.SetActive(false);
			phraseScrollView.SetActive(false);
			oralScrollView.SetActive (false);
			readingScrollView.SetActive(true);
			scrollView.SetActive(false);
			InitReadingItemsImage();
		}
		else
		{
			wordScrollView.SetActive(false);
			phraseScrollView.SetActive(false);
			oralScrollView.SetActive (false);
			readingScrollView.SetActive(false);
			scrollView.SetActive(true);
			InitItemsImage();
		}
	}

	/// <summary>
	/// Destroys any existing word buttons and the more button, builds the page from index 0 and
	/// scrolls to the top.
	/// </summary>
	private void InitWordItemsImage()
	{
		ClearWordOptionButtons();

		int start = 0;
		InstatiateWordItems(start);

		SetScrollPosition(start);
	}

	/// <summary>
	/// Appends up to Common.countNoteOptionButtons rows from index start, stopping at the end of
	/// wordsWithNote. Rows are wordItemImage's width by width / 3.9. Each row's top inset is
	/// itemHeight * i with the absolute index, so a new page continues below the earlier ones.
	/// </summary>
	private void InstatiateWordItems(int start)
    {
		int interval = start;
        float width = wordItemImage.GetComponent<RectTransform>().rect.width;

        float itemWidth = width;
        float itemHeight = width / 3.9f;
        int i = start;
        // After the loop, i is one past the last row built, which equals the total number of rows.
        // The more button and content height below depend on it.
        for (; i < start + Common.countNoteOptionButtons; ++i)
        {
            if(i > wordsWithNote.Count - 1)
            {
                break;
            }
			interval++;

			string word = wordsWithNote[i];

			GameObject goWordOptionButton = Instantiate(noteWordOptionButton);
			wordOptionButtons.Add(goWordOptionButton);

			goWordOptionButton.transform.SetParent(wordItemImage.transform);
			goWordOptionButton.SetActive(true);

			NoteWordItemButton noteWordItemButton = goWordOptionButton.GetComponent<NoteWordItemButton>();
			noteWordItemButton.gameManager = gameManager;
			noteWordItemButton.words = words;
			noteWordItemButton.noteType = noteType;
			noteWordItemButton.hasGrade = hasGrade;
			noteWordItemButton.degree = degree;
			noteWordItemButton.textbook = textbook;
			noteWordItemButton.grade = grade;
			noteWordItemButton.term = term;

			noteWordItemButton.order = i + 1;
			noteWordItemButton.word = word;
			// Gives "phonogram#translation" from the full word records, or null if the word is not
			// found.
			noteWordItemButton.translation = GetWordTranslation(word);
			noteWordItemButton.SetTexts();
			noteWordItemButton.SetImageColor();


			RectTransform rectTransform = goWordOptionButton.GetComponent<RectTransform>();
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemWidth);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemHeight);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, itemWidth);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemHeight * i, itemHeight);
		}

		// Only one more button exists at a time. The old one is destroyed and a new one is placed
		// below the latest row.
		if(moreWordButtonObject != null)
		{
			Destroy(moreWordButtonObject);
		}

		moreWordButtonObject = Instantiate(moreButton);
		moreWordButtonObject.GetComponent<Button>().onClick.AddListener(()=>OnMoreButtonClick(moreWordButtonObject));
		moreWordButtonObject.transform.SetParent(wordItemImage.transform);
		// When every noted word has a button, the label says there are no more notes; otherwise it
		// offers to load more. With no notes both counts are 0 and the first label is shown.
		string strMore = wordOptionButtons.Count == wordsWithNote.Count ? "没有更多笔记了" : "点击加载更多笔记";
		moreWordButtonObject.GetComponentInChildren<Text>().text = strMore;
		Common.SetFontSizeByPixel(moreWordButtonObject, 53);

		RectTransform rectTransformMore = moreWordButtonObject.GetComponent<RectTransform>();
		rectTransformMore.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemWidth);
		rectTransformMore.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemHeight * 0.6f);
		rectTransformMore.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
		// Worked example: width 390 gives itemHeight 100. With a page size of 10 and 25 notes, the
		// first call builds rows 0–9, puts the more button at top 1000 and makes the content 1060
		// high.
		rectTransformMore.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemHeight * i, itemHeight * 0.6f);

		float wordItemHeight = itemHeight * (i + 0.6f);
		float scrollViewHeight = wordScrollView.GetComponent<RectTransform>().rect.height;
		// The content is never shorter than the scroll view, so a short list still fills the
		// viewport.
		wordItemHeight = wordItemHeight < scrollViewHeight ? scrollViewHeight : wordItemHeight;
		wordItemImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, wordItemHeight);
	}

	/// <summary>
	/// Rebuilds the phrase list from index 0 and scrolls to the top.
	/// </summary>
	private void InitPhraseItemsImage()
	{
		ClearPhraseOptionButtons();

		int start = 0;
		InstatiatePhraseItems(start);

		SetScrollPosition(start);
	}

	/// <summary>
	/// Same paging scheme as InstatiateWordItems, but rows are width / 3.5 high. Buttons get the
	/// phrase translation and do not receive the grade fields.
	/// </summary>
	private void InstatiatePhraseItems(int start)
	{
		int interval = start;
		float width = phraseItemImage.GetComponent<RectTransform>().rect.width;

		float itemWidth = width;
		float itemHeight = width / 3.5f;
		int i = start;
		for (; i < start + Common.countNoteOptionButtons; ++i)
		{
			if (i > phrasesWithNote.Count - 1)
			{
				break;
			}
			interval++;

			string word = phrasesWithNote[i];
			
			GameObject goWordOptionButton = Instantiate(noteWordOptionButton);
			phraseOptionButtons.Add(goWordOptionButton);
			
			goWordOptionButton.transform.SetParent(phraseItemImage.transform);
			goWordOptionButton.SetActive(true);
			
			NoteWordItemButton noteWordItemButton = goWordOptionButton.GetComponent<NoteWordItemButton>();
			noteWordItemButton.gameManager = gameManager;
			noteWordItemButton.words = words;
			noteWordItemButton.noteType = noteType;

			noteWordItemButton.order = i + 1;
			noteWordItemButton.word = word;
			noteWordItemButton.translation = GetPhraseTranslation(word);

			noteWordItemButton.SetTexts();
			noteWordItemButton.SetImageColor();
			
			
			RectTransform rectTransform = goWordOptionButton.GetComponent<RectTransform>();
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemWidth);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemHeight);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, itemWidth);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemHeight * i, itemHeight);
		}
		
		if(morePhraseButtonObject != null)
		{
			Destroy(morePhraseButtonObject);
		}

		morePhraseButtonObject = Instantiate(moreButton);
		// The click handler works from noteType and the current button count, so any GameObject
		// passed here does not change which list is extended.
		morePhraseButtonObject.GetComponent<Button>().onClick.AddListener(()=>OnMoreButtonClick(moreWordButtonObject));
		morePhraseButtonObject.transform.SetParent(phraseItemImage.transform);
		string strMore = phraseOptionButtons.Count == phrasesWithNote.Count ? "没有更多笔记了" : "点击加载更多笔记";
		morePhraseButtonObject.GetComponentInChildren<Text>().text = strMore;
		Common.SetFontSizeByPixel(morePhraseButtonObject, 53);
		
		RectTransform rectTransformMore = morePhraseButtonObject.GetComponent<RectTransform>();
		rectTransformMore.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemWidth);
		rectTransformMore.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemHeight * 0.6f);
		rectTransformMore.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
		rectTransformMore.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemHeight * i, itemHeight * 0.6f);

		float wordItemHeight = itemHeight * (i + 0.6f);
		float scrollViewHeight = phraseScrollView.GetComponent<RectTransform>().rect.height;
		wordItemHeight = wordItemHeight < scrollViewHeight ? scrollViewHeight : wordItemHeight;
		phraseItemImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, wordItemHeight);
	}

	/// <summary>
	/// Rebuilds the oral list from index 0 and scrolls to the top.
	/// </summary>
	private void InitOralItemsImage()
	{
		ClearOralOptionButtons();
		
		int start = 0;
		InstatiateOralItems(start);
		
		SetScrollPosition(start);
	}
	
	/// <summary>
	/// Same paging scheme, with rows width / 3.5 high.
	/// </summary>
	private void InstatiateOralItems(int start)
	{
		int interval = start;
		float width = oralItemImage.GetComponent<RectTransform>().rect.width;
		
		float itemWidth = width;
		float itemHeight = width / 3.5f;
		int i = start;
		for (; i < start + Common.countNoteOptionButtons; ++i)
		{
			if (i > oralIndexessWithNote.Count - 1)
			{
				break;
			}
			interval++;

			// Stored indexes point into oralEnglishs. The button shows that text and also gets the
			// index itself through oralIndex.
			string word = oralEnglishs[oralIndexessWithNote[i]];
			
			GameObject goWordOptionButton = Instantiate(noteWordOptionButton);
			oralOptionButtons.Add(goWordOptionButton);
			
			goWordOptionButton.transform.SetParent(oralItemImage.transform);
			goWordOptionButton.SetActive(true);
			
			NoteWordItemButton noteWordItemButton = goWordOptionButton.GetComponent<NoteWordItemButton>();
			noteWordItemButton.gameManager = gameManager;
			noteWordItemButton.words = words;
			noteWordItemButton.noteType = noteType;
			
			noteWordItemButton.order = i + 1;
			noteWordItemButton.word = word;
			noteWordItemButton.oralIndex = oralIndexessWithNote [i];

			noteWordItemButton.SetTexts();
			noteWordItemButton.SetImageColor();
			
			
			RectTransform rectTransform = goWordOptionButton.GetComponent<RectTransform>();
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemWidth);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemHeight);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, itemWidth);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemHeight * i, itemHeight);
		}
		
		if(moreOralButtonObject != null)
		{
			Destroy(moreOralButtonObject);
		}
		
		moreOralButtonObject = Instantiate(moreButton);
		moreOralButtonObject.GetComponent<Button>().onClick.AddListener(()=>OnMoreButtonClick(moreOralButtonObject));
		moreOralButtonObject.transform.SetParent(oralItemImage.transform);
		string strMore = oralOptionButtons.Count == oralIndexessWithNote.Count ? "没有更多笔记了" : "点击加载更多笔记";
		moreOralButtonObject.GetComponentInChildren<Text>().text = strMore;
		Common.SetFontSizeByPixel(moreOralButtonObject, 53);
		
		RectTransform rectTransformMore = moreOralButtonObject.GetComponent<RectTransform>();
		rectTransformMore.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemWidth);
		rectTransformMore.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemHeight * 0.6f);
		rectTransformMore.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
		rectTransformMore.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemHeight * i, itemHeight * 0.6f);

		float wordItemHeight = itemHeight * (i + 0.6f );
		float scrollViewHeight = oralScrollView.GetComponent<RectTransform>().rect.height;
		wordItemHeight = wordItemHeight < scrollViewHeight ? scrollViewHeight : wordItemHeight;
		oralItemImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, wordItemHeight);
	}

	/// <summary>
	/// Rebuilds the reading list from index 0 and scrolls to the top.
	/// </summary>
	private void InitReadingItemsImage()
	{
		ClearReadingOptionButtons();
		
		int start = 0;
		InstatiateReadingItems(start);
		
		SetScrollPosition(start);
	}
	
	/// <summary>
	/// Same paging scheme, with rows width / 3 high and a more button half a row high.
	/// </summary>
	private void InstatiateReadingItems(int start)
	{
		int interval = start;
		float width = readingItemImage.GetComponent<RectTransform>().rect.width;
		
		float itemWidth = width;
		float itemHeight = width / 3f;
		int i = start;
		for (; i < start + Common.countNoteOptionButtons; ++i)
		{
			if(i > readingIndexsWithNote.Count - 1)
			{
				break;
			}
			interval++;

			int indexWithNote = readingIndexsWithNote[i];
			
			GameObject goWordOptionButton = Instantiate(noteWordOptionButton);
			readingOptionButtons.Add(goWordOptionButton);
			
			goWordOptionButton.transform.SetParent(readingItemImage.transform);
			goWordOptionButton.SetActive(true);
			
			NoteWordItemButton noteWordItemButton = goWordOptionButton.GetComponent<NoteWordItemButton>();
			noteWordItemButton.gameManager = gameManager;
			noteWordItemButton.words = words;
			noteWordItemButton.noteType = noteType;
			
			noteWordItemButton.order = i + 1;
			// Levels are one-based, so level 3 shows readings[2].
			noteWordItemButton.word = readings[indexWithNote - 1];
			
			noteWordItemButton.SetTexts();
			noteWordItemButton.SetImageColor();
			
			
			RectTransform rectTransform = goWordOptionButton.GetComponent<RectTransform>();
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemWidth);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemHeight);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, itemWidth);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemHeight * i, itemHeight);
		}
		
		if(moreReadingButtonObject != null)
		{
			Destroy(moreReadingButtonObject);
		}
		
		moreReadingButtonObject = Instantiate(moreButton);
		moreReadingButtonObject.GetComponent<Button>().onClick.AddListener(()=>OnMoreButtonClick(moreReadingButtonObject));
		moreReadingButtonObject.transform.SetParent(readingItemImage.transform);
		string strMore = readingOptionButtons.Count == readingIndexsWithNote.Count ? "没有更多笔记了" : "点击加载更多笔记";
		moreReadingButtonObject.GetComponentInChildren<Text>().text = strMore;
		Common.SetFontSizeByPixel(moreReadingButtonObject, 53);
		
		RectTransform rectTransformMore = moreReadingButtonObject.GetComponent<RectTransform>();
		rectTransformMore.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemWidth);
		rectTransformMore.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemHeight * 0.5f);
		rectTransformMore.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
		rectTransformMore.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemHeight * i, itemHeight * 0.5f);

		float wordItemHeight = itemHeight * (i + 0.5f);
		float scrollViewHeight = readingScrollView.GetComponent<RectTransform>().rect.height;
		wordItemHeight = wordItemHeight < scrollViewHeight ? scrollViewHeight : wordItemHeight;
		readingItemImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, wordItemHeight);
	}
	
	/// <summary>
	/// Rebuilds the shared novel/joke/other list from index 0 and scrolls to the top.
	/// </summary>
	private void InitItemsImage()
	{
		ClearOptionButtons();

		int start = 0;
		InstatiateItems(start);

		SetScrollPosition(start);
	}

	/// <summary>
	/// Same paging scheme for optionsWithNote, with rows width / 3 high. Each button's word is the
	/// novel name or joke number.
	/// </summary>
	private void InstatiateItems(int start)
	{
		int interval = start;
		float width = novelItemImage.GetComponent<RectTransform>().rect.width;

		float itemWidth = width;
		float itemHeight = width / 3;
		int i = start;
		for (; i < start + Common.countNoteOptionButtons; ++i)
		{
			if (i > optionsWithNote.Count - 1)
			{
				break;
			}
			interval++;
			
			GameObject goOptionButton = Instantiate(noteWordOptionButton);
			optionButtons.Add (goOptionButton);
			
			goOptionButton.transform.SetParent(novelItemImage.transform);
			goOptionButton.SetActive(true);
			
			NoteWordItemButton noteWordItemButton = goOptionButton.GetComponent<NoteWordItemButton>();
			noteWordItemButton.gameManager = gameManager;
			noteWordItemButton.words = words;
			noteWordItemButton.noteType = noteType;

			noteWordItemButton.order = i + 1;
			noteWordItemButton.word = optionsWithNote[i];
			noteWordItemButton.SetTexts();
			noteWordItemButton.SetImageColor();
			
			RectTransform rectTransform = goOptionButton.GetComponent<RectTransform>();
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemWidth);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemHeight);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, itemWidth);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemHeight * i, itemHeight);
		}
		
		if(moreNovelButtonObject != null)
		{
			Destroy(moreNovelButtonObject);
		}
		
		moreNovelButtonObject = Instantiate(moreButton);
		moreNovelButtonObject.GetComponent<Button>().onClick.AddListener(()=>OnMoreButtonClick(moreNovelButtonObject));
		moreNovelButtonObject.transform.SetParent(novelItemImage.transform);
		string strMore = optionButtons.Count == optionsWithNote.Count ? "没有更多笔记了" : "点击加载更多笔记";
		moreNovelButtonObject.GetComponentInChildren<Text>().text = strMore;
		Common.SetFontSizeByPixel(moreNovelButtonObject, 53);
		
		RectTransform rectTransformMore = moreNovelButtonObject.GetComponent<RectTransform>();
		rectTransformMore.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemWidth);
		rectTransformMore.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemHeight * 0.5f);
		rectTransformMore.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
		rectTransformMore.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemHeight * i, itemHeight * 0.5f);

		float wordItemHeight = itemHeight * (i + 0.5f);
		float scrollViewHeight = scrollView.GetComponent<RectTransform>().rect.height;
		wordItemHeight = wordItemHeight < scrollViewHeight ? scrollViewHeight : wordItemHeight;
		novelItemImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, wordItemHeight);
	}

	/// <summary>
	/// The number of buttons already built is the start of the next page. After appending, the view
	/// scrolls so that row is at the top.
	/// </summary>
	private void OnMoreButtonClick(GameObject go)
	{
		int currentCount = 0;
		if (noteType == "Word")
		{
			currentCount = wordOptionButtons.Count;
			InstatiateWordItems(currentCount);
		}
		else if (noteType == "Phrase")
		{
			currentCount = phraseOptionButtons.Count;
			InstatiatePhraseItems(currentCount);
		}
		else if (noteType == "Oral")
		{
			currentCount = oralOptionButtons.Count;
			InstatiateOralItems(currentCount);
		}
		else if (noteType == "Reading")
		{
			currentCount = readingOptionButtons.Count;
			InstatiateReadingItems(currentCount);
		}
		else
		{
			currentCount = optionButtons.Count;
			InstatiateItems(currentCount);
		}

		SetScrollPosition(currentCount);
	}

	/// <summary>
	/// Maps a row index to a vertical scrollbar value, where 1 is the top of a bottom-to-top
	/// scrollbar. The count is read after the new page is added. For example, index 10 of 20
	/// buttons gives 0.499999, and index 0 gives 0.999999. With no buttons the float division is
	/// 0/0, which is NaN, and that is the value assigned.
	/// </summary>
	public void SetScrollPosition(int index)
	{
		float scrollPosition = 0.999999f - (float)index / (float)GetOptionButtons().Count;
		GetScrollView().GetComponent<ScrollRect>().verticalScrollbar.value = scrollPosition;
	}
    
	/// <summary>
	/// Returns the live list for noteType, not a copy. Any type other than the four tabbed ones
	/// maps to optionButtons.
	/// </summary>
	public List<GameObject> GetOptionButtons()
	{
		if(noteType == "Word")
		{
			return wordOptionButtons;
		}
		else if(noteType == "Phrase")
		{
			return phraseOptionButtons;
		}
		else if(noteType == "Oral")
		{
			return oralOptionButtons;
		}
		else if(noteType == "Reading")
		{
			return readingOptionButtons;
		}
		else
		{
			return optionButtons;
		}
	}

    /// <summary>
    /// Re-runs SetTexts on the first button in the current tab whose word matches. It does nothing
    /// if none matches.
    /// </summary>
    public void RefreshOptionButton(string word)
    {
        List<GameObject> buttons = GetOptionButtons();

        for (int i = 0; i < buttons.Count; ++i)
        {
            if (buttons[i].GetComponent<NoteWordItemButton>().word == word)
            {
                buttons[i].GetComponent<NoteWordItemButton>().SetTexts();
                return;
            }
        }
    }

	/// <summary>
	/// "Listening" shares the word position. Types with no stored position, such as Joke, get (0,
	/// 0).
	/// </summary>
	private Vector2 GetOriginPositionScrollView()
	{
		if (noteType == "Word")
		{
			return positionWordScrollView;
		}
        else if (noteType == "Listening")
		{
			return positionWordScrollView;
		}
		else if (noteType == "Phrase")
		{
			return positionPhraseScrollView;
		}
		else if(noteType == "Oral")
		{
			return positionOralScrollView;
		}
		else if(noteType == "Reading")
		{
			return positionReadingScrollView;
		}
		else if(noteType == "Novel")
		{
			return positionNovelScrollView;
		}

		return new Vector2(0, 0);
	}

	/// <summary>
	/// Every type except the four tabbed ones uses scrollView, matching InitLayout.
	/// </summary>
	private GameObject GetScrollView()
	{
		if (noteType == "Word")
		{
			return wordScrollView;
		}
		else if (noteType == "Phrase")
		{
			return phraseScrollView;
		}
		else if(noteType == "Oral")
		{
			return oralScrollView;
		}
		else if(noteType == "Reading")
		{
			return readingScrollView;
		}
		
		return scrollView;
	}

	/// <summary>
	/// Searches every word record, including level-0 ones, and returns "phonogram#translation" for
	/// the first match, or null.
	/// </summary>
	private string GetWordTranslation(string word)
	{
		int indexWord = Common.indexOfWord;
		int indexPhonogram = Common.indexOfPhonogram;
		int indexTranslation = Common.indexOfTranslation;

		for (int i = 0; i < words.Count; ++ i)
		{
			string item = words[i][indexWord];
			if (item == word)
			{
				return words[i][indexPhonogram] + "#" + words[i][indexTranslation];
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the translation field of the first phrase record that matches, or null.
	/// </summary>
	private string GetPhraseTranslation(string phrase)
	{
		int indexWord = Common.indexOfPhrase;
		int indexTranslation = Common.indexOfPhraseTranslation;
		
		for (int i = 0; i < phrases.Count; ++ i)
		{
			string item = phrases[i][indexWord];
			if (item == phrase)
			{
				return phrases[i][indexTranslation];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Does nothing if Word is already shown. SetNoteSelectButton reactivates the word scroll view.
	/// If word buttons already exist, the earlier pages and scroll position are kept. Otherwise the
	/// first page is built from data loaded by ShowScrollView.
	/// </summary>
	public void OnWordClick()
	{
		if(noteType == "Word")
		{
			return;
		}
		
		noteType = "Word";
		
		Common.PlaySoundAudio("button_click");
		SetTexts();
		SetNoteSelectButton();
		PlaySearchButtonInAnimation();

		if(wordOptionButtons.Count > 0)
		{
			return;
		}
		
		InitLayout();
	}

	/// <summary>
	/// Same as OnWordClick for phrases, including the search button animation.
	/// </summary>
	public void OnPhraseClick()
	{
		if(noteType == "Phrase")
		{
			return;
		}
		
		noteType = "Phrase";
		
		Common.PlaySoundAudio("button_click");

		SetTexts();
		SetNoteSelectButton();
		PlaySearchButtonInAnimation();

		if(phraseOptionButtons.Count > 0)
		{
			return;
		}
		
		InitLayout();
	}

	/// <summary>
	/// No search button animation here, because SetNoteSelectButton hides the search button for
	/// Oral.
	/// </summary>
	public void OnOralClick()
	{
		if(noteType == "Oral")
		{
			return;
		}
		
		noteType = "Oral";
		
		Common.PlaySoundAudio("button_click");

		SetTexts();
		SetNoteSelectButton();

		if(oralOptionButtons.Count > 0)
		{
			return;
		}
		
		InitLayout();
	}

	public void OnReadingClick()
	{
		if(noteType == "Reading")
		{
			return;
		}
		// Mode 310 has no reading notes collected, so the tab does not switch.
		if(gameManager.modeReadingIndex == 310)
		{
			return;
		}

		noteType = "Reading";

		Common.PlaySoundAudio("button_click");
		SetTexts();
		SetNoteSelectButton();

		if(readingOptionButtons.Count > 0)
		{
			return;
		}
		
		InitLayout();
	}

	/// <summary>
	/// SetNoteSelectButton has no Novel branch. The shared scrollView is activated only through
	/// InitLayout, which runs only while optionButtons is empty.
	/// </summary>
	public void OnNovelClick()
	{
		if(noteType == "Novel")
		{
			return;
		}

		noteType = "Novel";

		Common.PlaySoundAudio("button_click");
		SetTexts();
		SetNoteSelectButton();

		if(optionButtons.Count > 0)
		{
			return;
		}

		InitLayout();
	}

	/// <summary>
	/// Highlights the active tab and greys the rest, and shows only that tab's scroll view. The
	/// checks are separate ifs, and a type outside the four changes nothing. Oral and Reading also
	/// hide the search button.
	/// </summary>
	private void SetNoteSelectButton()
	{
		if(noteType == "Word")
		{
			wordButton.GetComponent<Image>().color = Common.colorWordImage;
			phraseButton.GetComponent<Image>().color = Common.colorGray;
			oralButton.GetComponent<Image>().color = Common.colorGray;
			readingButton.GetComponent<Image>().color = Common.colorGray;

			wordScrollView.SetActive(true);
			phraseScrollView.SetActive(false);
			oralScrollView.SetActive (false);
			readingScrollView.SetActive(false);
			scrollView.SetActive(false);
		}
		if(noteType == "Phrase")
		{
			wordButton.GetComponent<Image>().color = Common.colorGray;
			phraseButton.GetComponent<Image>().color = Common.colorWordImage;
			oralButton.GetComponent<Image>().color = Common.colorGray;
			readingButton.GetComponent<Image>().color = Common.colorGray;
			
			wordScrollView.SetActive(false);
			phraseScrollView.SetActive(true);
			oralScrollView.SetActive (false);
			readingScrollView.SetActive(false);
			scrollView.SetActive(false);
		}
		if(noteType == "Oral")
		{
			wordButton.GetComponent<Image>().color = Common.colorGray;
			phraseButton.GetComponent<Image>().color = Common.colorGray;
			oralButton.GetComponent<Image>().color = Common.colorWordImage;
			readingButton.GetComponent<Image>().color = Common.colorGray;
			
			wordScrollView.SetActive(false);
			phraseScrollView.SetActive(false);
			oralScrollView.SetActive (true);
			readingScrollView.SetActive(false);
			scrollView.SetActive(false);

			searchButton.SetActive(false);
		}
		if(noteType == "Reading")
		{
			wordButton.GetComponent<Image>().color = Common.colorGray;
			phraseButton.GetComponent<Image>().color = Common.colorGray;
			oralButton.GetComponent<Image>().color = Common.colorGray;
			readingButton.GetComponent<Image>().color = Common.colorWordImage;
			
			wordScrollView.SetActive(false);
			phraseScrollView.SetActive(false);
			oralScrollView.SetActive (false);
			readingScrollView.SetActive(true);
			scrollView.SetActive(false);
			
			searchButton.SetActive(false);
		}
	}

	/// <summary>
	/// Reads the button's current position as the target, moves it to the mirrored x (-x) and
	/// tweens it back over 0.5 s.
	/// </summary>
	private void PlaySearchButtonInAnimation()
	{
		searchButton.SetActive(true);
		
		Vector2 endPosition = searchButton.transform.position;
		
		searchButton.transform.position = new Vector2(-endPosition.x, endPosition.y);;
		searchButton.GetComponent<RectTransform>().DOMove(endPosition, 0.5f);
		
	}

	/// <summary>
	/// Returns the noted item list for Word or Phrase, or null for any other type.
	/// </summary>
	private List<string> GetOptionsWithNotes()
	{
		if (noteType == "Word")
		{
			return wordsWithNote;
		}
		else if(noteType == "Phrase")
		{
			return phrasesWithNote;
		}

		return null;
	}

	/// <summary>
	/// Toggles the letter overlay using isSearchImageShowing.
	/// </summary>
	public void OnSearchClick()
	{
		if(!isSearchImageShowing)
		{
			ShowSearchLettersImage();
		}
		else
		{
			HideSearchLettersImage();
		}
	}

	/// <summary>
	/// Letters come only from buttons already built, so items on pages not yet loaded add no
	/// letters. The result is upper-cased, without duplicates and sorted. An empty word would throw
	/// IndexOutOfRangeException at [0].
	/// </summary>
	private List<char> GetFirstLetters()
	{
		List<char> firstLetters = new List<char>();
		List<GameObject> optionButtons = GetOptionButtons();

		for (int i = 0; i < optionButtons.Count; ++i)
		{
			string aWord = optionButtons[i].GetComponent<NoteWordItemButton>().word;
			char firsetLetter = aWord.ToUpper().ToCharArray()[0];
			if(!firstLetters.Contains(firsetLetter))
			{
				firstLetters.Add(firsetLetter);
			}
		}
		firstLetters.Sort();

		return firstLetters;
	}

	/// <summary>
	/// Lays out one button per first letter, six per row, to the right of the search button. If
	/// there are no letters the overlay is not shown and the flag stays false.
	/// </summary>
	public void ShowSearchLettersImage()
	{
		List<char> firstLetters = GetFirstLetters();
		if(firstLetters.Count == 0)
		{
			return;
		}

		searchLettersImage.SetActive(true);
		isSearchImageShowing = true;

		float parentWidth = gameObject.GetComponent<RectTransform>().rect.width;
		float parentHeight = gameObject.GetComponent<RectTransform>().rect.height;
		float searchButtonWidth = searchButton.GetComponent<RectTransform>().rect.width;
		
		// Button size is a seventh of the width left after 1.2 search-button widths, and the gaps
		// are an eighth of that. For example, width 1080 and search button 100 give (1080 - 120) /
		// 7 ≈ 137.1, with gaps ≈ 17.1.
		float searchLetterButtonWidth = (parentWidth - searchButtonWidth * 1.2f) / 7;
		float searchLetterButtonHeight = searchLetterButtonWidth;
		
		float hIntervel = searchLetterButtonHeight / 8;
		float wIntervel = searchLetterButtonWidth / 8;

		// Runs count / 6 + 1 rows. The inner break stops at the last letter, so 12 letters make
		// rows 0 and 1 and row 2 builds nothing.
		for (int i = 0; i <= firstLetters.Count / 6; ++ i)
		{
			for (int j = 0; j < 6; ++ j)
			{
				if(i * 6 + j >= firstLetters.Count)
				{
					break;
				}
				
				GameObject goSearchLetterButton = Instantiate(searchLetterButton);
				goSearchLetterButton.transform.SetParent(searchLettersImage.transform);
				searchLetterButtons.Add(goSearchLetterButton);
				
				SearchLetterButton button = goSearchLetterButton.GetComponent<SearchLetterButton>();
				button.gameManager = gameManager;
				button.parent = "Notes";
				button.letter = firstLetters[i * 6 + j];
				button.SetLetter();
				
				RectTransform rectTransformWordImageButton = goSearchLetterButton.GetComponent<RectTransform>();
				rectTransformWordImageButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, searchLetterButtonWidth);
				rectTransformWordImageButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, searchLetterButtonHeight);
				rectTransformWordImageButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, searchButtonWidth * 1.2f + (searchLetterButtonWidth + wIntervel) * j, searchLetterButtonWidth);
				rectTransformWordImageButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, (hIntervel + searchLetterButtonHeight) * i + searchLetterButtonHeight/5, searchLetterButtonHeight);
			}
		}

		RectTransform rectTransformWordImage = searchLettersImage.GetComponent<RectTransform>();
		// With 7 letters, lastRow is 1, so the overlay is two rows of button plus gap high, plus a
		// fifth of a button as top padding.
		int lastRow = (searchLetterButtons.Count - 1) / 6;
		float imageHeight = (searchLetterButtonHeight + hIntervel) * (lastRow+1) + searchLetterButtonHeight/5;
		rectTransformWordImage.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, imageHeight);
		rectTransformWordImage.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, gameObject.GetComponent<RectTransform>().rect.width);
		// The top inset comes from the search button's screen y and its width, so the overlay
		// lines up with the search button wherever that button sits.
		rectTransformWordImage.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, parentHeight - searchButton.transform.position.y - searchButtonWidth, imageHeight);

	}

	/// <summary>
	/// Destroys the letter buttons so the next Show rebuilds them from the buttons present at that
	/// time.
	/// </summary>
	public void HideSearchLettersImage()
	{
		searchLettersImage.SetActive(false);
		isSearchImageShowing = false;
		ClearSearchLetterButtons();
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the list is cleared at once to stop later
	/// code from reading the dying objects.
	/// </summary>
	public void ClearSearchLetterButtons()
	{
		for (int i = 0; i < searchLetterButtons.Count; ++i)
		{
			Destroy(searchLetterButtons[i]);
		}
		searchLetterButtons.Clear();
	}

	/// <summary>
	/// Empties the static data and the note lists and destroys every tab's buttons, so the next
	/// PlayInAnimation reloads everything. The oral index list is not cleared here;
	/// InitContainersWithNotes clears it before refilling.
	/// </summary>
	private void ClearContainers()
	{
		words.Clear();
		phrases.Clear();
		wordNames.Clear();
	    phraseWords.Clear();
		orals.Clear();
		oralEnglishs.Clear();
		readings.Clear();
		wordsWithNote.Clear();
		phrasesWithNote.Clear();
		readingIndexsWithNote.Clear();
		optionsWithNote.Clear();

		ClearWordOptionButtons();
		ClearPhraseOptionButtons();
		ClearOralOptionButtons();
		ClearReadingOptionButtons();
		ClearOptionButtons();
	}

	/// <summary>
	/// Clears the list right away so its Count is 0 for the next build. The more button field keeps
	/// the destroyed object, and Unity's overloaded null check treats it as null afterwards.
	/// </summary>
	private void ClearWordOptionButtons()
	{
		for (int i = 0; i < wordOptionButtons.Count; ++i)
		{
			Destroy(wordOptionButtons[i]);
		}
		wordOptionButtons.Clear();
		
		if(moreWordButtonObject != null)
		{
			Destroy(moreWordButtonObject);
		}
	}

	private void ClearPhraseOptionButtons()
	{
		for (int i = 0; i < phraseOptionButtons.Count; ++i)
		{
			Destroy(phraseOptionButtons[i]);
		}
		phraseOptionButtons.Clear();
		
		if(morePhraseButtonObject != null)
		{
			Destroy(morePhraseButtonObject);
		}
	}

	private void ClearOralOptionButtons()
	{
		for (int i = 0; i < oralOptionButtons.Count; ++i)
		{
			Destroy(oralOptionButtons[i]);
		}
		oralOptionButtons.Clear();
		
		if(moreOralButtonObject != null)
		{
			Destroy(moreOralButtonObject);
		}
	}
	private void ClearReadingOptionButtons()
	{
		for (int i = 0; i < readingOptionButtons.Count; ++i)
		{
			Destroy(readingOptionButtons[i]);
		}
		readingOptionButtons.Clear();
		
		if(moreReadingButtonObject != null)
		{
			Destroy(moreReadingButtonObject);
		}
	}
	private void ClearOptionButtons()
	{
		for (int i = 0; i < optionButtons.Count; ++i)
		{
			Destroy(optionButtons[i]);
		}
		optionButtons.Clear();

		if(moreNovelButtonObject != null)
		{
			Destroy(moreNovelButtonObject);
		}
	}

	/// <summary>
	/// The first press only closes an open letter overlay. Otherwise all data and buttons are
	/// cleared, gameManager.display goes back to displayFrom, and the panel slides half a screen
	/// left over 0.3 s. It is deactivated, and the banner ad hidden, only when that tween
	/// completes.
	/// </summary>
	public void OnReturnClick()
	{
		if(isSearchImageShowing)
		{
			HideSearchLettersImage();
			return;
		}
		
		ClearContainers();

		gameManager.display = displayFrom;

		gameObject.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(()=> {
			gameObject.SetActive(false);
            gameManager.HideBannerAd();
		});
	}
}
