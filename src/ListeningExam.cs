/*
 * Runs one listening-exam screen: it loads a paper's transcript, questions, answer letters and
 * optional sentence timings from Resources, plays the paper's audio from the bundle, a local file
 * or a download, and shows four tabs for transcript, quiz, vocabulary and notes. PlayInAnimation
 * is the entry point, and it resets state through InitParams, which has to run ClearContainers,
 * then the text parsing, then the word lists, because each step reads what the one before it
 * built. Update polls download progress, the exam slider, the sentence highlight and end-of-track
 * handling, and updateValid and isDownloading gate that polling. Quiz progress, notes and the
 * new-word list are kept in PlayerPrefs under keys built from display, degree and paperIndex, and
 * OnReturnClick saves, syncs and tears everything down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ListeningExam : MonoBehaviour
{
	public GameManager gameManager;
	public GameObject headerText;
	public GameObject returnButton;
	public GameObject optionPanel;
	public GameObject englishButton;
	public GameObject questionsButton;
	public GameObject newWordsButton;
	public GameObject noteButton;
	public GameObject englishScrollView;
	public GameObject englishText;
	public GameObject questionsScrollView;
	public GameObject questionsText;
	public GameObject answerOptionButton;
	public GameObject newWordsScrollView;
	public GameObject newWordsImage;
	public GameObject newWordsBottomPanel;
	public GameObject newWordsBookButton;
	public GameObject symbolGameButton;
	public GameObject wordGameButton;
	public GameObject listeningGameButton;
	public GameObject questionScrollView;
	public GameObject questionText;
	public GameObject answerOptionsPanel;
	public GameObject newScoreText;
	public GameObject scoreText;
	public GameObject coinImage;
	public GameObject completedImage;
	public GameObject questionsCompletedImage;
	public GameObject noteScrollView;
	public GameObject noteText;
	public GameObject noteInputPanel;
	public GameObject noteInputField;
	public GameObject allNoteButton;
	public GameObject noteSyncButton;
	public GameObject noteEditButton;
	public GameObject examSlider;
	public GameObject settingsButton;
	public GameObject recorderButton;
	public GameObject recorderImage;
	public GameObject recordPlayButton;
	public GameObject playPanel;
	public GameObject playButton;
	public GameObject lastSentenceButton;
	public GameObject lastExamButton;
	public GameObject nextSentenceButton;
	public GameObject nextExamButton;
	public GameObject downloadProgressSlider;
	public GameObject downloadProgressText;
	public GameObject searchButton;
	public GameObject searchLetterButton;
	public GameObject searchLettersImage;
	public GameObject listeningExamWordItemButton;
	/// <summary>
	/// Transcript after InitExamTexts has normalized its punctuation. Every character index in
	/// positions and dictNewWordsPosition points into this exact string, so editing it after
	/// parsing moves every highlight.
	/// </summary>
	public string textOfEnglish;
	/// <summary>
	/// Question block followed by the answer marker and a line of answer letters. InitQuestions
	/// reads the part before the marker and InitAnswers reads the part after it.
	/// </summary>
	public string textOfQuestions;
	/// <summary>
	/// Comma-separated "position-seconds" pairs such as "0-0,35-4.6", which InitContainers parses
	/// into positions and seconds.
	/// </summary>
	public string textOfHighlights;
	/// <summary>
	/// OnReturnClick sets gameManager.display back to this value when the screen closes.
	/// </summary>
	public string displayFrom;
	/// <summary>
	/// Selected tab. It is one of "English", "Questions", "NewWords" or "Note", and the tab
	/// handlers, SetOptionButtons and SetScrollViewsVisibility compare against these exact strings.
	/// </summary>
	public string option;
	/// <summary>
	/// Exam level string. It is part of every resource name, download name and PlayerPrefs key
	/// built in this class, and medal type and lock rules are chosen from it.
	/// </summary>
	public string degree;
	/// <summary>
	/// Moved by one on each previous or next exam step. This class never reads it.
	/// </summary>
	public int order;
	/// <summary>
	/// Index into Common.GetListeningExamPapers(degree). The step methods skip entries whose name
	/// is empty.
	/// </summary>
	public int paperIndex;
	public bool isRealExam;
	public bool isHighlighted;
	/// <summary>
	/// Start character index of each timed sentence, kept parallel to seconds. Sentence i runs from
	/// positions[i] up to positions[i + 1], so the last entry only closes the sentence before it.
	/// </summary>
	public List<int> positions = new List<int>();
	/// <summary>
	/// Start time of each sentence in whole seconds, truncated from the parsed float. For example,
	/// 4.6 becomes 4.
	/// </summary>
	public List<int> seconds = new List<int>();
	private float percent;
	/// <summary>
	/// Clip length floored to whole seconds, set lazily by UpdateExamSlider. Zero means the length
	/// is not yet known, and seeking, sentence stepping and end-of-track detection all return early
	/// until it is set.
	/// </summary>
	private float totalTime;
	/// <summary>
	/// Gates the per-frame audio updates. It is set true once audio starts or resumes and false on
	/// pause, stop, exam change and exit.
	/// </summary>
	public bool updateValid;
    private Regex regex = new Regex(@"\[[^\]]*\]");
    private Regex regexWord = new Regex(@" [A-Za-z]+ ");
    private StringBuilder sbEnglishText = new StringBuilder();
    private string display = "ListeningExam";
	private Dictionary<int, float> dict = new Dictionary<int, float>();
    /// <summary>
    /// Option buttons held as rows of up to two, built by AddAnswerOptionButtons. The same outer
    /// list object is handed to each AnswerOptionButton, so ClearAnswerOptionButtons empties their
    /// view as well.
    /// </summary>
    private List<List<GameObject>> answerOptionButtons = new List<List<GameObject>>();
    /// <summary>
    /// Resting screen position of each option button, in the same row and column shape as
    /// answerOptionButtons. It is the fly-in target and the point a shake returns to.
    /// </summary>
    public List<List<Vector2>> positionsAnswerOptionButton = new List<List<Vector2>>();
    /// <summary>
    /// A line break followed by one or two digits marks the start of a numbered question.
    /// </summary>
    private Regex regexQuestion = new Regex(@"\n\d{1,2}");
    private List<string> questions = new List<string>();
    /// <summary>
    /// Maps a zero-based question index to its correct option letter.
    /// </summary>
    private Dictionary<int, string> dictAnswers = new Dictionary<int, string>();
    /// <summary>
    /// Option lines of the current question after normalizing, for example "B. cat". The first
    /// character is the option letter that the buttons and the answer check compare.
    /// </summary>
    private List<string> answerOptionsCurrentIndex = new List<string>();
    /// <summary>
    /// Index of the sentence currently highlighted, or -1 before any has been. Sentence stepping
    /// moves relative to it.
    /// </summary>
    private int currentHeightlightIndex;
    /// <summary>
    /// Frame counter that limits slider refreshes to every 100th Update.
    /// </summary>
    private int countSliderUpdate;
    /// <summary>
    /// Frame counter that limits highlight refreshes to every 10th Update.
    /// </summary>
    private int countTextUpdate;
    private bool isDownloading;
    /// <summary>
    /// Records whether the course audio was playing at the moment the member prompt was shown.
    /// </summary>
    public bool isPlayingOnVIPRegisterPops;
    private WWW wwwDownload;
    /// <summary>
    /// Counts how often the Note tab has been opened since InitParams. The stored note is loaded
    /// only on the first opening.
    /// </summary>
    private int countInNote;
    /// <summary>
    /// True after OnNoteEditClick, so the next end-edit replaces the note instead of appending to
    /// it.
    /// </summary>
    private bool isNoteInEdit;
    /// <summary>
    /// Set when a note sync request is sent and cleared by each further edit, so that SyncNote on
    /// return only sends unsynced edits.
    /// </summary>
    private bool isNoteSynced;
    private bool isNoteEdited;
    public List<int> positionsNewWords = new List<int>();
    /// <summary>
    /// Maps each new-word occurrence's start index in textOfEnglish to its length. The key check in
    /// InitDictNewWordsPosition keeps one entry per start.
    /// </summary>
    public Dictionary<int, int> dictNewWordsPosition = new Dictionary<int, int>();
    /// <summary>
    /// Screen positions of the two question views taken in PlayInAnimation. The shake recenters the
    /// single-question view on this y.
    /// </summary>
    private Vector2 positionQuestionScrollView;
    private Vector2 positionQuestionsScrolllView;
    private string currentQuestion;
    private int currentQuestionIndex;
    /// <summary>
    /// Score read on return. It is compared with scoreIn to decide whether achievements are
    /// submitted.
    /// </summary>
    private int scoreOut;
    private int scoreIn;
    /// <summary>
    /// Stops a second correct-answer fly animation from starting while one is in flight.
    /// </summary>
    private bool isOptionButtonAnimating;
    private bool isNewScoreAnimationPlaying;
    /// <summary>
    /// Set when the right option is chosen, so later clicks on the same question are ignored until
    /// EnterQuestionIndex clears it.
    /// </summary>
    private bool isCurrentIndexCompleted;
    public List<GameObject> wordItems = new List<GameObject>();
    public bool isSearchImageShowing;
    public List<GameObject> searchLetterButtons = new List<GameObject>();
    private string newWordsString;
    /// <summary>
    /// Time the screen opened. It is sent with the play-time statistic on return.
    /// </summary>
    public DateTime startTime;
    /// <summary>
    /// Static caches, so every instance shares them. The properties below create each one on first
    /// use, and ClearContainers empties them or resets them to null.
    /// </summary>
    private static List<string[]> m_Words; 
    private static List<string> m_WordNames;
    private static List<string> m_WordsCurrentCourse;
    private static List<string> m_NewWords;
    private static Dictionary<string, string> m_DictOriginWords;

    // Use this for initialization
    private void Start()
    {
        // Sizes the return button as a fraction of the screen width, using the shared unit from
        // Common.
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    protected void Update()
    {
        // All four steps run every frame, but each one returns at once unless its own flag or
        // counter allows work.
        UpdateDownloadProgess();
        UpdateExamSlider();
        UpdateExamTextInTime();
        UpdateOnPlayEnd();
    }

    public GameObject[] uIControls
    {
        // A new array is built on each read, so loops over it rebuild the array once per
        // iteration.
        get { return new[] { returnButton, headerText, playPanel, coinImage, scoreText, newWordsBookButton, completedImage, settingsButton }; }
    }

    private GameObject[] buttons
    {
        get { return new[] { englishButton, questionsButton, newWordsButton, noteButton }; }
    }

    /// <summary>
    /// Each entry is one dictionary record split on '$'. wordNames holds the headword of each
    /// record at the same index.
    /// </summary>
    public List<string[]> words { get { if (m_Words == null) m_Words = new List<string[]>(); return m_Words; } }
    public List<string> wordNames { get { if (m_WordNames == null) m_WordNames = new List<string>(); return m_WordNames; } }
    public List<string> wordsCurrentCourse
    {
        get { if (m_WordsCurrentCourse == null) m_WordsCurrentCourse = new List<string>(); return m_WordsCurrentCourse; }
    }

    public Dictionary<string, string> dictOriginWords
    {
        get
        {
            // Built once from the OriginWords resource. The entries are '|'-separated
            // "form-origin" pairs, for example "went-go" gives key "went" and value "go". Each
            // non-blank entry must contain '-'.
            if (m_DictOriginWords == null)
            {
                m_DictOriginWords = new Dictionary<string, string>();
                string content = ((TextAsset)Resources.Load("OriginWords/OriginWordsCourse")).text;
                string[] words = content.Trim().Split('|');
                for (int i = 0; i < words.Length; i++)
                {
                    if (words[i].Trim() == string.Empty) continue;
                    string key = words[i].Split('-')[0].Trim();
                    string value = words[i].Split('-')[1].Trim();
                    // A pair is kept only when its origin is in gameManager.wordsTotal, so
                    // gameManager must be assigned before the first read. The first pair for a key
                    // wins. Reading the property inside its own getter does not recurse, because
                    // m_DictOriginWords is already assigned at this point.
                    if (gameManager.wordsTotal.Contains(value) && !dictOriginWords.ContainsKey(key))
                        dictOriginWords.Add(key, value);
                }
            }
            return m_DictOriginWords;
        }
        set { m_DictOriginWords = value; }
    }

    public List<string> newWords
    {
        get
        {
            // Loaded lazily from the PlayerPrefs string written by SaveNewWords or SyncNewWords.
            // Blank segments are skipped, and the list is sorted so later reads and saves see a
            // stable order.
            if (m_NewWords == null)
            {
                m_NewWords = new List<string>();
                string content = PlayerPrefs.GetString("NewWordsListeningExam");
                if (content != string.Empty)
                {
                    string[] words = content.Split('|');
                    for (int i = 0; i < words.Length; i++)
                    {
                        if (words[i] == string.Empty) continue;
                        m_NewWords.Add(words[i]);
                    }
                }
                m_NewWords.Sort();
            }
            return m_NewWords;
        }
        set { m_NewWords = value; }
    }

    public void SaveNewWords()
    {
        // Joins the sorted list with '|' and no trailing separator, for example ["apple", "cat"]
        // becomes "apple|cat", which the newWords getter splits back.
        StringBuilder content = new StringBuilder();
        newWords.Sort();
        for (int i = 0; i < newWords.Count; i++)
        {
            content.Append(newWords[i]);
            if (i < newWords.Count - 1) content.Append('|');
        }
        PlayerPrefs.SetString("NewWordsListeningExam", content.ToString());
    }

    public void InitWordContainers()
    {
        // The static lists are cleared first, so calling this again reloads the dictionary instead
        // of appending duplicates.
        words.Clear();
        wordNames.Clear();
        string content = ((TextAsset)Resources.Load("ProdWords")).text;
        // ProdWords records are separated by '#' and their fields by '$'. Common.indexOfWord
        // selects the headword field.
        string[] ws = content.Trim().Split('#');
        int indexWord = Common.indexOfWord;
        for (int i = 0; i < ws.Length; i++)
        {
            string[] arr = ws[i].Split('$');
            words.Add(arr);
            string name = arr[indexWord];
            wordNames.Add(name);
        }
    }

    /// <summary>
    /// Looks a word up in the dictionary records. An inflected form is first mapped to its origin
    /// through dictOriginWords, then the records are scanned linearly. It returns null when no
    /// headword matches.
    /// </summary>
    public string[] GetWordDetail(string word)
    {
        string value = word;
        if (dictOriginWords.ContainsKey(word)) value = dictOriginWords[word];
        int indexWord = Common.indexOfWord;
        for (int i = 0; i < words.Count; i++)
        {
            string[] arr = words[i];
            if (value == arr[indexWord]) return arr;
        }
        return null;
    }

    public void InitWordsCurrentCourse()
    {
        wordsCurrentCourse.Clear();
        // Collects this paper's vocabulary from textOfEnglish. It drops tokens shorter than three
        // letters, "section" forms and Common.wordsExcluded entries, then keeps a token that is a
        // headword, its lowercase form if that is one, or the token itself when its origin is a
        // headword.
        MatchCollection matches = Common.regexWord.Matches(textOfEnglish);
        string w;
        string value = string.Empty;
        for (int i = 0; i < matches.Count; i++)
        {
            w = matches[i].Value.Trim();
            if (w.Length < 3) continue;
            if (w == "section" || w == "Section" || w == "sections") continue;
            if (Common.wordsExcluded.Contains(w)) continue;
            if (wordsCurrentCourse.Contains(w)) continue;
            // A token that is itself a headword is added as written. Otherwise the lowercase form
            // is tried, so "The" at a sentence start can still add "the".
            if (wordNames.Contains(w)) wordsCurrentCourse.Add(w);
            else if (wordNames.Contains(w.ToLower()) && !wordsCurrentCourse.Contains(w.ToLower()))
                wordsCurrentCourse.Add(w.ToLower());
            else
            {
                // Neither form is a headword, so the origin map is tried with the token, then its
                // lowercase form. For example, if "running" maps to "run" and "run" is a headword,
                // the original token is added, not "run".
                value = string.Empty;
                if (dictOriginWords.ContainsKey(w))
                    value = dictOriginWords[w];
                else if (dictOriginWords.ContainsKey(w.ToLower()))
                    value = dictOriginWords[w.ToLower()];
                if (wordNames.Contains(value) && !wordsCurrentCourse.Contains(w)) wordsCurrentCourse.Add(w);
            }
        }
        // Sorted so that the word items and the search letters come out alphabetically.
        wordsCurrentCourse.Sort();
    }

    /// <summary>
    /// 计算当前课程文本生词的位置（可能包含单词的原型）
    /// </summary>
    private void InitDictNewWordsPosition()
    {
        // Marks every occurrence of each new word in any of its forms. A match next to another
        // letter is skipped, so "cat" inside "catalog" is not coloured. The first form that claims
        // a start index keeps it.
        dictNewWordsPosition.Clear();
        Regex regex;
        MatchCollection matches;
        List<string> allWords = GetAllNewWords();
        for (int i = 0; i < allWords.Count; i++)
        {
            string word = allWords[i];
            // Each form is used directly as a regular expression pattern.
            regex = new Regex(word);
            matches = regex.Matches(textOfEnglish);
            for (int j = 0; j < matches.Count; j++)
            {
                int index = matches[j].Index;
                int length = matches[j].Length;
                // The preceding-letter test runs only when index > 1, and the following-letter
                // test only when the match ends before the last character.
                if (index > 1 && Common.IsLetter(textOfEnglish[index - 1])) continue;
                if (index + length < textOfEnglish.Length - 1 && Common.IsLetter(textOfEnglish[index + length])) continue;
                if (!dictNewWordsPosition.ContainsKey(index)) dictNewWordsPosition.Add(index, length);
            }
        }
    }

    /// <summary>
    /// 获取所有原型、大小写变换的生词
    /// </summary>
    private List<string> GetAllNewWords()
    {
        // Expands each new word into itself, every inflected form that maps to it, its capitalized
        // form, and inflected forms mapping to that. For example, "go" with
        // {"went":"go","goes":"go"} yields "go", "went", "goes" and "Go".
        List<string> result = new List<string>();
        for (int i = 0; i < newWords.Count; i++)
        {
            string word = newWords[i];
            if (!result.Contains(word)) result.Add(word);
            foreach (KeyValuePair<string, string> entry in dictOriginWords)
                if (entry.Value == word && !result.Contains(entry.Key)) result.Add(entry.Key);
            word = Common.GetWordUpperFirstLetter(word);
            if (!result.Contains(word)) result.Add(word);
            foreach (KeyValuePair<string, string> entry in dictOriginWords)
                if (entry.Value == word && !result.Contains(entry.Key)) result.Add(entry.Key);
        }
        // Sorted and then reversed, so the forms are searched in descending order.
        result.Sort();
        result.Reverse();
        return result;
    }

    private void SetTexts()
    {
        // The header is this paper's entry in the degree's paper list. Names of ten or more
        // characters get the smaller font factor.
        string header = Common.GetListeningExamPapers(degree)[paperIndex];
        headerText.GetComponent<Text>().text = header;
        float fontSize = header.Length >= 10 ? 0.5f : 0.63f;
        Common.SetFontSize(headerText, fontSize);
        englishButton.GetComponentInChildren<Text>().text = "原文";
        Common.SetFontSizeByPixel(englishButton, 55);
        questionsButton.GetComponentInChildren<Text>().text = "答题";
        Common.SetFontSizeByPixel(questionsButton, 55);
        newWordsButton.GetComponentInChildren<Text>().text = "单词";
        Common.SetFontSizeByPixel(newWordsButton, 55);
        wordGameButton.GetComponentInChildren<Text>().text = "生词单词闯关";
        Common.SetFontSizeByPixel(wordGameButton, 53);
        listeningGameButton.GetComponentInChildren<Text>().text = "生词听力闯关";
        Common.SetFontSizeByPixel(listeningGameButton, 53);
        symbolGameButton.GetComponentInChildren<Text>().text = "生词音标闯关";
        Common.SetFontSizeByPixel(symbolGameButton, 53);
        Common.SetFontSize(listeningGameButton, 0.410f);
        noteButton.GetComponentInChildren<Text>().text = "笔记";
        Common.SetFontSizeByPixel(noteButton, 55);
        allNoteButton.GetComponentInChildren<Text>().text = "全部笔记";
        Common.SetFontSizeByPixel(allNoteButton, 53);
        noteSyncButton.GetComponentInChildren<Text>().text = "同步笔记";
        Common.SetFontSizeByPixel(noteSyncButton, 53);
        noteEditButton.GetComponentInChildren<Text>().text = "编辑笔记";
        Common.SetFontSizeByPixel(noteEditButton, 53);
        noteText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSizeByPixel(noteText, 53);
        noteInputField.GetComponent<InputField>().text = string.Empty;
        Common.SetInputFieldFontSize(noteInputField, 0.2f);
        downloadProgressText.GetComponent<Text>().text = "下载进度：0%";
        Common.SetFontSize(downloadProgressText, 0.6f);
        // Reads questions, so it only reflects the current paper after InitParams has parsed it.
        ShowComopletedImage();
        SetNewWordsBookButtonText();
    }

    public void SetNewWordsBookButtonText()
    {
        // The label includes the current count of the new-word list.
        newWordsBookButton.GetComponentInChildren<Text>().text = "生词本(" + newWords.Count + ")";
        Common.SetFontSizeByPixel(newWordsBookButton, 50);
    }

    /// <summary>
    /// Each header starts mirrored above the screen at Screen.height * 2 − y and tweens back down.
    /// For example, with height 1920 and y 1800, it starts at 2040.
    /// </summary>
    public void PlayHeadersInAnimation()
    {
        SetTexts();
        GameObject[] headers = { returnButton, headerText, scoreText };
        for (int i = 0; i < headers.Length; i++)
        {
            headers[i].SetActive(true);
            Vector2 position = headers[i].transform.position;
            headers[i].transform.position = new Vector2(position.x, Screen.height*2 - position.y);
            headers[i].GetComponent<RectTransform>().DOMoveY(position.y, Common.durationGameControlsInAnimation);
        }
    }

    private void InitContainers()
    {
        // Both lists are cleared first, so re-parsing does not append to an earlier paper's
        // timings.
        positions.Clear();
        seconds.Clear();
        string[] highlights = textOfHighlights.Split(',');
        for (int i = 0; i < highlights.Length; i++)
        {
            int pos = int.Parse(highlights[i].Split('-')[0]);
            // InvariantCulture makes "4.6" parse with a decimal point regardless of the device
            // locale. The int cast then truncates it to 4.
            float sec = float.Parse(highlights[i].Split('-')[1], System.Globalization.CultureInfo.InvariantCulture);
            positions.Add(pos);
            seconds.Add((int)sec);
        }
    }

    public void InitExamTexts()
    {
        
        // Loads the paper text. For example, degree "L4" and paperIndex 3 read
        // "ListeningExamText/ListeningExamL43". The text must split on '^' into at least two
        // parts.
        string content = ((TextAsset)Resources.Load("ListeningExamText/" + display + degree + paperIndex)).text;
        string[] texts = content.Trim().Split('^');
        // Full-width colons are turned into ASCII colons. The question part also drops ideographic
        // spaces and turns full-width full stops into ASCII ones, which keeps the question regexes
        // and the ". " option format working.
        textOfEnglish = texts[0].Replace("：", ":").Trim();
        textOfQuestions = texts[1].Replace("　", string.Empty).Replace("：", ":").Replace("．", ".").Trim();
        // Only the three-part form strips the "==" markers. A blank third part means there are no
        // sentence timings, while a filled one turns highlighting on and fills positions and
        // seconds.
        if (texts.Length == 3)
        {
            if (texts[2].Trim() == string.Empty)
            {
                textOfEnglish = textOfEnglish.Replace("==", string.Empty);
                return;
            }
            isHighlighted = true;
            textOfEnglish = textOfEnglish.Replace("==", string.Empty);
            textOfHighlights = texts[2].Trim();
            InitContainers();
        }
    }

    private void InitQuestions()
    {
        // A non-empty question text must contain the answer marker, because the substring below
        // runs up to it.
        if (textOfQuestions == string.Empty) return;
        questions.Clear();
        // The "\r\n" prefix gives the first question a leading line break, so regexQuestion
        // matches it like the others. For example, "1. Why…\nA…\n2. Who…" yields two questions,
        // each running from its number to the next number.
        string question = "\r\n" + textOfQuestions.Substring(0, textOfQuestions.IndexOf("答案"));
        MatchCollection matches = regexQuestion.Matches(question);
        string q = string.Empty;
        for (int i = 0; i < matches.Count; i++)
        {
            if (i < matches.Count - 1)
                q =question.Substring(matches[i].Index, matches[i + 1].Index - matches[i].Index).Trim();
            else q = question.Substring(matches[i].Index).Trim();
            questions.Add(q);
        }
    }

    private void InitAnswers()
    {
        if (textOfQuestions == string.Empty) return;
        dictAnswers.Clear();
        // Takes the first line after the marker line as one letter per question. For example,
        // "ACBD" gives {0:"A", 1:"C", 2:"B", 3:"D"}.
        string answers = textOfQuestions.Substring(textOfQuestions.IndexOf("答案")).Trim();
        char[] chars = answers.Split('\n')[1].Trim().ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            dictAnswers.Add(i, chars[i].ToString());
        }
    }

    /// <summary>
    /// Resets all per-paper state and parses the current paper. ClearContainers must run first, and
    /// the parse order matters: the texts come before the answers, the dictionary before the course
    /// vocabulary, and the vocabulary before the new-word positions.
    /// </summary>
    private void InitParams()
    {
        ClearContainers();
        dict.Add(textOfEnglish.IndexOf("\r\nSection") + 2, 0);
        updateValid = false;
        isDownloading = false;
        option = "English";
        countInNote = 0;
        totalTime = 0;
        countSliderUpdate = 0;
        // A value of -1 means no sentence is highlighted yet, so the first sentence step starts
        // from before index 0.
        currentHeightlightIndex = -1;
        // The previous paper's audio is rewound and paused, so nothing keeps playing while the
        // next paper loads.
        gameManager.audioCourse.GetComponent<AudioSource>().time = 0;
        gameManager.audioCourse.GetComponent<AudioSource>().Pause();
        examSlider.GetComponent<Slider>().value = 0;
        englishText.GetComponent<Text>().text = string.Empty;
        recorderButton.SetActive(false);
        recorderImage.SetActive(false);
        recordPlayButton.SetActive(false);
        isNoteEdited = false;
        isNoteInEdit = false;
        InitExamTexts();
        InitQuestions();
        InitAnswers();
        InitWordContainers();
        InitWordsCurrentCourse();
        InitDictNewWordsPosition();
    }

    /// <summary>
    /// Splits the option panel into four equal tabs. For example, a width of 1080 gives 270-wide
    /// tabs at insets 0, 270, 540 and 810.
    /// </summary>
    public void InitOptionButtonPositions()
    {
        float width = optionPanel.GetComponent<RectTransform>().rect.width;
        float height = optionPanel.GetComponent<RectTransform>().rect.height;
        float widthButton = width/buttons.Length;
        float heightButton = height;
        for (int i = 0; i < buttons.Length; i++)
        {
            GameObject button = buttons[i];
            button.SetActive(true);
            RectTransform rect = button.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, i*widthButton, widthButton);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, heightButton);
        }
    }

    /// <summary>
    /// Lays out the five audio buttons as squares. The play button is 0.65 of the panel height and
    /// the others are 0.55, so with a height of 200 they are 130 and 110, and with a width of 1000
    /// the padding is (1000 − 570) / 6 ≈ 71.7.
    /// </summary>
    private void InitAudioControlButtonSize()
    {
        GameObject[] buttons = { lastExamButton, lastSentenceButton, playButton, nextSentenceButton, nextExamButton };
        float heightPanel = playPanel.GetComponent<RectTransform>().rect.height;
        float widthPanel = playPanel.GetComponent<RectTransform>().rect.width;
        float heightSlider = examSlider.GetComponent<RectTransform>().rect.height;
        float width, height;
        float sumWidth = 0;
        const float ratioPlay = 0.65f;
        const float ratioOther = 0.55f;
        for (int i = 0; i < buttons.Length; i++)
        {
            if (i == 2)
            {
                width = heightPanel*ratioPlay;
                height = width;
            }
            else
            {
                width = heightPanel*ratioOther;
                height = width;
            }
            sumWidth += height;
            RectTransform rect = buttons[i].GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        }
        float padding = (widthPanel - sumWidth)/(buttons.Length + 1);
        float space = padding;
        // Reads back the small button's side after resizing, so the offsets below use the size
        // that was actually set.
        width = buttons[0].GetComponent<RectTransform>().rect.height;
        // Raises the small buttons so their centres sit near the play button's centre. With a side
        // of 110, yButton = (0.65 / 0.55 − 1) × 110 / 2 + 11 ≈ 21, while the play button sits at
        // 13.
        float yButton = (ratioPlay/ratioOther - 1)*width/2 + width/10;
        for (int i = 0; i < buttons.Length; i++)
        {
            height = buttons[i].GetComponent<RectTransform>().rect.width;
            width = buttons[i].GetComponent<RectTransform>().rect.height;
            RectTransform rect = buttons[i].GetComponent<RectTransform>();

            if (i < 2)
            {
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, padding + (padding + height)*i, height);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, yButton, width);
            }
            else if (i == 2)
            {
                // The play button is centred on the panel. With the numbers above, 500 − 65 = 435,
                // which matches two paddings and two small buttons.
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, widthPanel/2 - height/2, height);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, width/10, width);
            }
            else
            {
                // The right-hand buttons follow the two left buttons and the play button, whose
                // width is recovered as height × 0.65 / 0.55. With the numbers above, button 3
                // starts at about 636.7.
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,
                    padding + (padding + height)*2 + (padding + height*ratioPlay/ratioOther) + (padding + height)*(i - 3),
                    height);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, yButton, width);
            }
        }
    }

    private void SetScoreText()
    {
        // Shows the stored total score. PlayerPrefs returns 0 when no score is saved yet.
        int score = PlayerPrefs.GetInt("Score");
        scoreText.GetComponent<Text>().text = score.ToString();
        Common.SetFontSize(scoreText, 0.7f);
    }

    private void PlayCoinAnimation()
    {
        coinImage.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
    }

    private void HideUIControls()
    {
        for (int i = 0; i < uIControls.Length; i++) uIControls[i].SetActive(false);
    }

    private void SetOptionButtons()
    {
        int isNightMode = PlayerPrefs.GetInt("NightMode");
        // In night mode the selected and unselected colours are both Common.colorNight.
        Color colorSelected = isNightMode == 1
            ? Common.colorNight
            : Common.colorTextPink;
        Color colorUnselected = isNightMode == 1
            ? Common.colorNight
            : Common.colorGray;
        if (option == "English")
        {
            englishButton.GetComponent<Image>().color = colorSelected;
            questionsButton.GetComponent<Image>().color = colorUnselected;
            newWordsButton.GetComponent<Image>().color = colorUnselected;
            noteButton.GetComponent<Image>().color = colorUnselected;
        }
        if (option == "Questions")
        {
            englishButton.GetComponent<Image>().color = colorUnselected;
            questionsButton.GetComponent<Image>().color = colorSelected;
            newWordsButton.GetComponent<Image>().color = colorUnselected;
            noteButton.GetComponent<Image>().color = colorUnselected;
        }
        if (option == "NewWords")
        {
            englishButton.GetComponent<Image>().color = colorUnselected;
            questionsButton.GetComponent<Image>().color = colorUnselected;
            newWordsButton.GetComponent<Image>().color = colorSelected;
            noteButton.GetComponent<Image>().color = colorUnselected;
        }
        if (option == "Note")
        {
            englishButton.GetComponent<Image>().color = colorUnselected;
            questionsButton.GetComponent<Image>().color = colorUnselected;
            newWordsButton.GetComponent<Image>().color = colorUnselected;
            noteButton.GetComponent<Image>().color = colorSelected;
        }
    }

    /// <summary>
    /// Shows only the current tab's views. The Questions branch shows the single-question view,
    /// while OnQuestionsClick may swap in the full-list view afterwards.
    /// </summary>
    private void SetScrollViewsVisibility()
    {
        if (option == "English")
        {
            englishScrollView.SetActive(true);
            questionScrollView.SetActive(false);
            questionsScrollView.SetActive(false);
            answerOptionsPanel.SetActive(false);
            newWordsScrollView.SetActive(false);
            newWordsBottomPanel.SetActive(false);
            noteScrollView.SetActive(false);
            noteInputPanel.SetActive(false);
        }
        if (option == "Questions")
        {
            englishScrollView.SetActive(false);
            questionScrollView.SetActive(true);
            answerOptionsPanel.SetActive(true);
            questionsScrollView.SetActive(false);
            newWordsScrollView.SetActive(false);
            newWordsBottomPanel.SetActive(false);
            noteScrollView.SetActive(false);
            noteInputPanel.SetActive(false);
        }
        if (option == "NewWords")
        {
            englishScrollView.SetActive(false);
            questionScrollView.SetActive(false);
            answerOptionsPanel.SetActive(false);
            questionsScrollView.SetActive(false);
            newWordsScrollView.SetActive(true);
            newWordsBottomPanel.SetActive(true);
            noteScrollView.SetActive(false);
            noteInputPanel.SetActive(false);
        }
        if (option == "Note")
        {
            englishScrollView.SetActive(false);
            questionScrollView.SetActive(false);
            answerOptionsPanel.SetActive(false);
            questionsScrollView.SetActive(false);
            newWordsScrollView.SetActive(false);
            newWordsBottomPanel.SetActive(false);
            noteScrollView.SetActive(true);
            noteInputPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Stops background music for the screen's lifetime and records it as "Off" on gameManager. It
    /// does nothing if the music is already off.
    /// </summary>
    private void StopBackgroundMusic()
    {
        if (gameManager.backgroundMusic == "Off") return;
        gameManager.backgroundMusic = "Off";
        gameManager.audioBackground.GetComponent<AudioSource>().Stop();
        gameManager.audioBackground.SetActive(false);
    }

    /// <summary>
    /// Sets the flag back to "On" unless the player's stored preference is "Off". Playback itself
    /// is not restarted here.
    /// </summary>
    private void RestoreBackgroundMusic()
    {
        string isBackgroundMusicPlay = PlayerPrefs.GetString("BackgroundMusic");
        if (isBackgroundMusicPlay == "Off") return;
        gameManager.backgroundMusic = "On";
    }

    /// <summary>
    /// Applies the night or day palette to every control from the NightMode preference. It ends by
    /// recolouring the tabs and word items, so it must be called after option changes for the
    /// selected tab to show.
    /// </summary>
    public void SetControlsColor()
    {
        int isNightMode = PlayerPrefs.GetInt("NightMode");
        if (isNightMode == 1)
        {
            gameObject.GetComponent<Image>().color = Common.colorNight;
            englishScrollView.GetComponent<Image>().color = Common.colorNight;
            questionsScrollView.GetComponent<Image>().color = Common.colorNight;
            questionScrollView.GetComponent<Image>().color = Common.colorNight;
            answerOptionsPanel.GetComponent<Image>().color = Common.colorNight;
            newWordsScrollView.GetComponent<Image>().color = Common.colorNight;
            newWordsBottomPanel.GetComponent<Image>().color = Common.colorNight;
            noteScrollView.GetComponent<Image>().color = Common.colorNight;
            playPanel.GetComponent<Image>().color = Common.colorNight;
            returnButton.GetComponent<Image>().sprite = Resources.Load("narrow_white", typeof(Sprite)) as Sprite;
            Common.ResetAlpha(returnButton, 0.5f);
            Common.ResetAlpha(settingsButton, 0.5f);
            headerText.GetComponent<Text>().color = Common.colorTextWhite;
            scoreText.GetComponent<Text>().color = Common.colorTextWhite;
            englishText.GetComponent<Text>().color = Common.colorTextWhite;
            questionsText.GetComponent<Text>().color = Common.colorTextWhite;
            questionText.GetComponent<Text>().color = Common.colorTextWhite;
            noteText.GetComponent<Text>().color = Common.colorTextWhite;
            downloadProgressText.GetComponent<Text>().color = Common.colorTextWhite;
            Common.ResetTextAlpha(headerText.GetComponent<Text>(), 0.7f);
            Common.ResetTextAlpha(englishText.GetComponent<Text>(), 0.7f);
            settingsButton.GetComponent<Image>().sprite = Resources.Load("menu1", typeof(Sprite)) as Sprite;
            downloadProgressSlider.GetComponentInChildren<Image>().color = Common.colorTextWhite;
            downloadProgressSlider.GetComponent<Slider>().fillRect.GetComponentInChildren<Image>().color = Color.green;
            examSlider.GetComponentInChildren<Image>().color = Common.colorTextWhite;
            examSlider.GetComponent<Slider>().fillRect.GetComponentInChildren<Image>().color = Color.green;
            recorderButton.GetComponentInChildren<Text>().color = Common.colorTextWhite;
            recordPlayButton.GetComponentInChildren<Text>().color = Common.colorTextWhite;
            recorderImage.GetComponent<Image>().sprite = Resources.Load("recorder2", typeof(Sprite)) as Sprite;
            Common.ResetTextAlpha(englishButton.GetComponentInChildren<Text>(), 0.5f);
			Common.ResetTextAlpha(questionsButton.GetComponentInChildren<Text>(), 0.5f);
			Common.ResetTextAlpha(newWordsButton.GetComponentInChildren<Text>(), 0.5f);
			Common.ResetTextAlpha(noteButton.GetComponentInChildren<Text>(), 0.5f);
			Common.ResetTextAlpha(recorderButton.GetComponentInChildren<Text>(), 0.7f);
			Common.ResetTextAlpha(recordPlayButton.GetComponentInChildren<Text>(), 0.7f);
            Common.ResetAlpha(recorderImage, 0.7f);
            Common.ResetAlpha(playButton, 0.5f);
            Common.ResetAlpha(lastExamButton, 0.5f);
            Common.ResetAlpha(nextExamButton, 0.5f);
            Common.ResetAlpha(lastSentenceButton, 0.5f);
            Common.ResetAlpha(nextSentenceButton, 0.5f);
            noteInputField.GetComponent<Image>().color = Common.colorNight;
            noteInputField.GetComponent<InputField>().placeholder.GetComponentInChildren<Text>().color = Common.colorTextWhite;
            noteInputField.GetComponent<InputField>().textComponent.GetComponent<Text>().color = Common.colorTextWhite;
            allNoteButton.GetComponent<Image>().color = Common.colorNight;
            noteSyncButton.GetComponent<Image>().color = Common.colorNight;
            noteEditButton.GetComponent<Image>().color = Common.colorNight;
			newWordsBookButton.GetComponentInChildren<Text>().color = Common.colorTextWhite;
			wordGameButton.GetComponentInChildren<Text>().color = Common.colorTextWhite;
			listeningGameButton.GetComponentInChildren<Text>().color = Common.colorTextWhite;
			symbolGameButton.GetComponentInChildren<Text>().color = Common.colorTextWhite;
			Common.ResetTextAlpha(allNoteButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(noteSyncButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(noteEditButton.GetComponentInChildren<Text>(), 0.5f);
        }
        else
        {
            gameObject.GetComponent<Image>().color = Common.colorReadingBG;
            englishScrollView.GetComponent<Image>().color = Common.colorReadingBG;
            questionsScrollView.GetComponent<Image>().color = Common.colorReadingBG;
            noteScrollView.GetComponent<Image>().color = Common.colorReadingBG;
            questionScrollView.GetComponent<Image>().color = Common.colorReadingBG;
            answerOptionsPanel.GetComponent<Image>().color = Common.colorReadingBG;
            newWordsScrollView.GetComponent<Image>().color = Common.colorReadingBG;
            newWordsBottomPanel.GetComponent<Image>().color = Common.colorReadingBG;
            playPanel.GetComponent<Image>().color = Common.colorReadingBG;
            returnButton.GetComponent<Image>().sprite = Resources.Load("narrow_pink", typeof(Sprite)) as Sprite;
            Common.ResetAlpha(returnButton, 1);
            Common.ResetAlpha(settingsButton, 1);
            headerText.GetComponent<Text>().color = Common.colorTextPink;
            scoreText.GetComponent<Text>().color = Common.colorTextPink;
            englishText.GetComponent<Text>().color = Common.colorDefaultText;
            questionsText.GetComponent<Text>().color = Common.colorTextPink;
            questionText.GetComponent<Text>().color = Common.colorTextPink;
            noteText.GetComponent<Text>().color = Common.colorTextPink;
            downloadProgressText.GetComponent<Text>().color = Common.colorTextPink;
            Common.ResetTextAlpha(headerText.GetComponent<Text>(), 1);
            Common.ResetTextAlpha(englishText.GetComponent<Text>(), 0.76f);
            settingsButton.GetComponent<Image>().sprite = Resources.Load("menu2", typeof(Sprite)) as Sprite;
            downloadProgressSlider.GetComponentInChildren<Image>().color = Common.colorTextPink;
            downloadProgressSlider.GetComponent<Slider>().fillRect.GetComponentInChildren<Image>().color = Common.colorPartYellow;
            examSlider.GetComponentInChildren<Image>().color = Common.colorTextPink;
            examSlider.GetComponent<Slider>().fillRect.GetComponentInChildren<Image>().color = Common.colorPartYellow;
            recorderButton.GetComponentInChildren<Text>().color = Common.colorTextPink;
            recordPlayButton.GetComponentInChildren<Text>().color = Common.colorTextPink;
            recorderImage.GetComponent<Image>().sprite = Resources.Load("recorder1", typeof(Sprite)) as Sprite;
            Common.ResetTextAlpha(englishButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(questionsButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(newWordsButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(noteButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(recorderButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(recordPlayButton.GetComponentInChildren<Text>(), 1);
            Common.ResetAlpha(recorderImage, 1);
            Common.ResetAlpha(playButton, 1);
            Common.ResetAlpha(lastExamButton, 1);
            Common.ResetAlpha(nextExamButton, 1);
            Common.ResetAlpha(lastSentenceButton, 1);
            Common.ResetAlpha(nextSentenceButton, 1);
            noteInputField.GetComponent<Image>().color = Color.white;
            noteInputField.GetComponent<InputField>().placeholder.GetComponentInChildren<Text>().color = Common.colorTextBlack;
            noteInputField.GetComponent<InputField>().textComponent.GetComponent<Text>().color = Common.colorTextBlack;
            allNoteButton.GetComponent<Image>().color = Common.colorTextPink;
            noteSyncButton.GetComponent<Image>().color = Common.colorTextPink;
            noteEditButton.GetComponent<Image>().color = Common.colorTextPink;
			newWordsBookButton.GetComponentInChildren<Text>().color = Common.colorTextPink;
			wordGameButton.GetComponentInChildren<Text>().color = Common.colorTextPink;
			listeningGameButton.GetComponentInChildren<Text>().color = Common.colorTextPink;
			symbolGameButton.GetComponentInChildren<Text>().color = Common.colorTextPink;
            Common.ResetTextAlpha(allNoteButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(noteSyncButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(noteEditButton.GetComponentInChildren<Text>(), 1);
        }
        SetOptionButtons();
        SetWordItemsColor();
    }

    private void SetWordItemsColor()
    {
        for (int i = 0; i < wordItems.Count; i++)
        {
            // Each word item applies its own colour rule.
            wordItems[i].GetComponent<ListeningExamWordItemButton>().SetImageColor();
        }
    }

    /// <summary>
    /// Shows the completed badge when the stored progress for this paper has reached the number of
    /// parsed questions. The local named paperIndex holds that stored count. A paper with no parsed
    /// questions never shows the badge.
    /// </summary>
    private void ShowComopletedImage()
    {
        if (questions.Count == 0)
        {
            completedImage.SetActive(false);
            return;
        }
        int paperIndex = PlayerPrefs.GetInt(GetKey());
        if (paperIndex >= questions.Count)
            completedImage.SetActive(true);
        else
            completedImage.SetActive(false);
    }

    /// <summary>
    /// Key of this paper's quiz progress, for example "ListeningExamL42". It holds how many
    /// questions have been answered correctly.
    /// </summary>
    private string GetKey()
    {
        return display + degree + paperIndex;
    }

    /// <summary>
    /// Three buttons, each width / 3.5 wide, with equal gaps. For example, a width of 700 gives
    /// 200-wide buttons with 25 px gaps at insets 25, 250 and 475.
    /// </summary>
    private void SetNewWordsBottomButtonsPosition()
    {
        GameObject[] buttons = { symbolGameButton, wordGameButton, listeningGameButton };
        float width = newWordsBottomPanel.GetComponent<RectTransform>().rect.width;
        float height = newWordsBottomPanel.GetComponent<RectTransform>().rect.height;
        float widthButton = width / 3.5f;
        float heightButton = height * 0.9f;
        float padding = (width - widthButton * 3) / 4;
        float yButton = (height - heightButton) / 2;
        for (int i = 0; i < buttons.Length; i++)
        {
            RectTransform rect = buttons[i].GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, padding + (padding + widthButton) * i, widthButton);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, yButton, heightButton);
        }
    }

    public void PlayInAnimation()
    {
        // Score and start time are captured on entry, so OnReturnClick can tell whether the score
        // changed and how long the screen was open.
        startTime = DateTime.Now;
        scoreIn = PlayerPrefs.GetInt("Score");
        gameManager.display = display;
        StopBackgroundMusic();
        // −1 is SleepTimeout.NeverSleep, which keeps the screen on while listening.
        Screen.sleepTimeout = -1;
        HideUIControls();
        InitOptionButtonPositions();
        SetNewWordsBottomButtonsPosition();
        // Parsing runs before colouring and layout, because SetControlsColor and later steps read
        // state that InitParams resets.
        InitParams();
        SetControlsColor();
        InitAudioControlButtonSize();
        settingsButton.SetActive(false);
        downloadProgressText.SetActive(false);
        downloadProgressSlider.SetActive(false);
        SetScrollViewsVisibility();
        gameManager.HideBannerAd();
        gameManager.SetRecorderAlpha();
        gameManager.AdjustRecordControlsPosition();
        gameObject.SetActive(true);
        // Captured after the panel is activated. The shake animation later recentres the question
        // view on this y.
        positionQuestionScrollView = questionScrollView.transform.position;
        positionQuestionsScrolllView = questionsScrollView.transform.position;
        Vector2 position = new Vector2(-Screen.width/2, Screen.height/2);
        gameObject.transform.position = position;
        // The panel slides in from off-screen left. Only after it arrives are the texts, score,
        // headers and transcript animated in.
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width/2, 0.3f)
            .OnComplete(() =>
            {
                SetTexts();
                SetScoreText();
                PlayHeadersInAnimation();
                PlayScrollViewInAnimation();
            });
    }

    /// <summary>
    /// Slides the audio bar up from just below the screen so that its centre ends at half its
    /// height.
    /// </summary>
    public void PlayPlayPanelInAnimation()
    {
        playPanel.SetActive(true);
        float height = playPanel.GetComponent<RectTransform>().rect.height;
        Vector2 positionOut = new Vector2(Screen.width/2, -height/2);
        Vector2 positionIn = new Vector2(Screen.width/2, height/2);
        playPanel.transform.position = positionOut;
        playPanel.GetComponent<RectTransform>().DOMove(positionIn, Common.durationGameControlsInAnimation);
    }

    public void PlayRecordButtonsInAnimation()
    {
    }

    public void PlaySettingsButtonInAnimation()
    {
        // Sizes the button to a ninth of the screen width, then pops it from scale 0 to 1 with an
        // overshoot.
        Common.SetControlSize(settingsButton, Screen.width/9f);
        settingsButton.SetActive(true);
        settingsButton.transform.localScale = new Vector2(0, 0);
        settingsButton.GetComponent<RectTransform>()
                        .DOScale(1, 0.8f)
                        .SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Slides the transcript view to the centre, then chooses an audio source in its completion
    /// callback.
    /// </summary>
    private void PlayScrollViewInAnimation()
    {
        Vector2 positionIn = new Vector2(Screen.width/2, englishScrollView.transform.position.y);
        Vector2 positionOut = new Vector2(positionIn.x, -Screen.height/2);
        englishScrollView.GetComponent<RectTransform>()
            .DOMove(positionIn, 0.3f)
            .SetEase(Ease.OutSine)
            .OnComplete(() =>
            {
                PlayPlayPanelInAnimation();
                PlayRecordButtonsInAnimation();
                PlaySettingsButtonInAnimation();
                // Papers below the stored lock index (treated as 1 when unset) play bundled audio,
                // except for TEM8, which always uses a file or a download.
                int examIndex = PlayerPrefs.GetInt("CourseLockedFrom");
                if (examIndex == 0) examIndex = 1;
                if (degree != "TEM8" && paperIndex <= examIndex - 1)
                {
                    updateValid = true;
                    SetExamText();
                    Common.ResetScrollPosition(englishScrollView);
                    PlayCourseAudio();
                    return;
                }
                string name = display + degree + paperIndex;
                string path = Common.GetAudioLocalPath(name);
                // For L6 on two listed app version names, the cached file is deleted once. The
                // "Deleted" flag then stops the delete from repeating, and GetFromWWWCoroutine
                // sets the same flag after a fresh download.
                int deleted = PlayerPrefs.GetInt(name + "Deleted");
                string versionName = Common.GetVersionName();
                if (degree == "L6")
                {
                    if (versionName == "8.5" || versionName == "8.6")
                    {
                        if (deleted == 0)
                        {
                            PlayerPrefs.SetInt(name + "Deleted", 1);
                            File.Delete(path);
                        }
                    }
                }

                // A cached file plays at once. Otherwise the progress bar is shown and the network
                // state decides the path: with no network a message is shown, on a mobile
                // connection the download prompt panel opens, and on a local-area network the
                // download starts directly.
                if (File.Exists(path))
                {
                    updateValid = true;
                    SetExamText();
                    Common.ResetScrollPosition(englishScrollView);
                    PlayCourseAudioFromLocal(name);
                }
                else
                {
                    downloadProgressText.SetActive(true);
                    downloadProgressSlider.SetActive(true);
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        string message = "无法连接到网络，下载音频失败，\n请检查网络连接。";
                        Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 4f);
                    }
                    else if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
                    {
                        TipDownload tip = gameManager.tipDownloadPanel.GetComponent<TipDownload>();
                        tip.gameManager = gameManager;
                        tip.Show();
                    }
                    else DownloadCourseAudio();
                }
            });
    }

    /// <summary>
    /// Runs when the download completes. It hides the progress bar, renders the transcript and
    /// plays the downloaded clip.
    /// </summary>
    private void PlayAfterDownload(WWW www)
    {
        updateValid = true;
        downloadProgressText.SetActive(false);
        downloadProgressSlider.SetActive(false);
        SetExamText();
        Common.ResetScrollPosition(englishScrollView);
        PlayCourseAudioFromWWW(www);
    }

    public void PlayCourseAudioFromLocal(string name)
    {
        playButton.GetComponent<Image>().sprite = Resources.Load("pausecourse", typeof(Sprite)) as Sprite;
        string url = "file:///" + Common.GetAudioLocalPath(name);
        gameManager.GetComponent<Network>().GetFromWWW(url, PlayCourseAudioFromWWW);
    }

    /// <summary>
    /// Plays a WWW result as an MPEG clip. An empty body returns early, and any exception is
    /// swallowed, so no audio plays and the screen shows no error.
    /// </summary>
    private void PlayCourseAudioFromWWW(WWW www)
    {
        try
        {
            if (www.bytes.Length == 0) return;
            gameManager.audioCourse.SetActive(true);
            AudioSource audio = gameManager.audioCourse.GetComponent<AudioSource>();
            audio.volume = 1f;
            AudioClip clip = www.GetAudioClip(false, false, AudioType.MPEG);
            audio.clip = clip;
            audio.PlayDelayed(0f);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Public entry used from outside this class. It downloads the current paper.
    /// </summary>
    public void DownloadCourseAudio()
    {
        DownloadCourseAudio(paperIndex);
    }
    
    private void DownloadCourseAudio(int index)
    {
        // isDownloading makes UpdateDownloadProgess poll and blocks tab switches, play and exam
        // stepping until the coroutine clears it.
        isDownloading = true;
        StartCoroutine(GetFromWWWCoroutine(index, PlayAfterDownload));
    }

    private IEnumerator GetFromWWWCoroutine(int index, Action<WWW> callback)
    {
        string examName = display + degree + paperIndex;
        // The download name is the lowercased form of the same name used for the local file, for
        // example "listeningexaml43".
        string url = Common.GetListeningExamUrl(examName.ToLower());
        wwwDownload = new WWW(url);
        yield return wwwDownload;
        isDownloading = false;
        // The callback plays the clip before SaveAudio and Dispose run, because Dispose releases
        // the data the clip is built from.
        if (callback != null) callback(wwwDownload);
        string paperName = display + degree + paperIndex;
        // Marks the fresh file so that the one-time L6 delete in PlayScrollViewInAnimation skips
        // it.
        PlayerPrefs.SetInt(paperName + "Deleted", 1);
        gameManager.SaveAudio(wwwDownload, examName);
        wwwDownload.Dispose();
        wwwDownload = null;
    }

    /// <summary>
    /// Renders the whole transcript with new words coloured and no sentence highlight. It then
    /// applies the reading font and size from preferences to both text views, defaulting to
    /// Common.fonts[0] and Common.fontSizes[1].
    /// </summary>
    public void SetExamText()
    {
        sbEnglishText.Remove(0, sbEnglishText.Length);
        sbEnglishText.Append(textOfEnglish);
        int isNightMode = PlayerPrefs.GetInt("NightMode");
        // Both colours are 8-digit RGBA hex, so the opening tag is 17 characters in either mode,
        // which MarkNewWordsEnglish relies on.
        string color = isNightMode == 1
            ? "00ff00ff"
            : "ffca00ff";
        string colorString = "<color=#" + color + ">";
        MarkNewWordsEnglish(ref sbEnglishText, colorString);
        englishText.GetComponent<Text>().text = sbEnglishText.ToString();
        string readingFont = PlayerPrefs.GetString("ReadingFont");
        if (readingFont == string.Empty) readingFont = Common.fonts[0];
        string fontSize = PlayerPrefs.GetString("FontSize");
        if (fontSize == string.Empty) fontSize = Common.fontSizes[1];
        int pixel = Common.GetEnglishFontSize(readingFont, fontSize);
        Common.SetFontSizeByPixel(questionsText, pixel);
        questionsText.GetComponent<Text>().font = Common.GetFontText(readingFont).GetComponent<Text>().font;
        Common.SetFontSizeByPixel(englishText, pixel);
        englishText.GetComponent<Text>().font = Common.GetFontText(readingFont).GetComponent<Text>().font;
    }

    private void PlayCourseAudio()
    {
        Screen.sleepTimeout = -1;
        playButton.GetComponent<Image>().sprite = Resources.Load("pausecourse", typeof(Sprite)) as Sprite;
        // Bundled audio is found by resource path, for example
        // "ListeningExamAudio/ListeningExamL41".
        string name = "ListeningExamAudio/" + display + degree + paperIndex;
        Common.PlayCourseAudio(name);
    }

    private void UpdateDownloadProgess()
    {
        if (!isDownloading) return;
        float progress = wwwDownload.progress;
        // WWW progress runs from 0 to 1. For example, 0.456 is shown as 46%.
        downloadProgressText.GetComponent<Text>().text = "下载进度：" + Mathf.Round(progress*100) + "%";
        downloadProgressSlider.GetComponent<Slider>().value = progress;
    }

    /// <summary>
    /// Every 100th frame it moves the slider to time / totalTime. For example, a 183.7 s clip gives
    /// totalTime 183, and at 91.5 s the slider is at 0.5.
    /// </summary>
    private void UpdateExamSlider()
    {
        if (!updateValid) return;
        countSliderUpdate++;
        if (countSliderUpdate < 100) return;
        countSliderUpdate = 0;
        float second = gameManager.audioCourse.GetComponent<AudioSource>().time;
        // The length is taken once, when a clip is present. It stays 0 until audio has loaded, and
        // the other handlers wait for that.
        if (totalTime == 0 && gameManager.audioCourse.GetComponent<AudioSource>().clip != null)
        {
           totalTime = Mathf.Floor(gameManager.audioCourse.GetComponent<AudioSource>().clip.length);
        }
        percent = second/totalTime;
        examSlider.GetComponent<Slider>().value = percent;
    }

    /// <summary>
    /// Once playback reaches the floored length, the CourseAudioPlayMode setting decides what
    /// happens: 0 (also used when the key is unset) stops, 1 rewinds and loops, and any other value
    /// moves to the next paper, but only if that paper's audio is already cached.
    /// </summary>
    private void UpdateOnPlayEnd()
    {
        if (!updateValid) return;
        if (totalTime == 0) return;
        if (gameManager.audioCourse.GetComponent<AudioSource>().time >= totalTime)
        {
            int playMode = PlayerPrefs.HasKey("CourseAudioPlayMode")
                ? PlayerPrefs.GetInt("CourseAudioPlayMode")
                : 0;
            if (playMode == 0)
            {
                StopAudio();
                return;
            }
            if (playMode == 1)
            {
                updateValid = true;
                gameManager.audioCourse.GetComponent<AudioSource>().time = 0;
                examSlider.GetComponent<Slider>().value = 0;
            }
            else
            {
                if (!IsNextExamHasAudio())
                {
                    StopAudio();
                    return;
                }
                OnNextExamClick();
            }
        }
    }

    /// <summary>
    /// Checks only for a cached file for paperIndex + 1. Bundled audio does not count.
    /// </summary>
    private bool IsNextExamHasAudio()
    {
        int examIndex = paperIndex + 1;
        string name = display + degree + examIndex;
        string path = Common.GetAudioLocalPath(name);
        if (File.Exists(path)) return true;
        return false;
    }

    private void ShowHighlightInfo()
    {
        if (Common.IsAndroid() || Common.IsIPhone()) return;
        int maxKey = Common.GetMaxKeyFromDict(dict);
        dict.Add(maxKey + 1, dict[maxKey] + 2);
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<int, float> entry in dict) sb.Append(entry.Key + "-" + entry.Value + ",");
        sb = sb.Remove(sb.Length - 1, 1);
        englishText.GetComponent<Text>().text = textOfEnglish + "\n\n" + sb.ToString();
    }

    /// <summary>
    /// Refreshes the sentence highlight every 10th frame while audio runs. It is skipped for papers
    /// without timings and while the recorder's playback is running.
    /// </summary>
    private void UpdateExamTextInTime()
    {
        if (positions.Count == 0) return;
        if (!updateValid) return;
        countTextUpdate++;
        if (countTextUpdate < 10) return;
        countTextUpdate = 0;
        if (gameManager.audioRecorder.GetComponent<AudioSource>().isPlaying) return;
        UpdateExamText();
    }

    private void UpdateExamText()
    {
        float second = gameManager.audioCourse.GetComponent<AudioSource>().time;
        // The index from Common.GetIndexInSequence is stepped back by one to get the current
        // sentence. A negative result leaves the text as it is.
        int index = Common.GetIndexInSequence((int)second, seconds);
        --index;
        if (index < 0) return;
        currentHeightlightIndex = index;
        string text = GetHighlightedText(index);
        englishText.GetComponent<Text>().text = text;
    }
    
    /// <summary>
    /// Builds the transcript with sentence index wrapped in the highlight colour and new words
    /// wrapped in their own colour. It needs positions[index + 1], so index must be below
    /// positions.Count − 1.
    /// </summary>
    public string GetHighlightedText(int index)
    {
        int isNightMode = PlayerPrefs.GetInt("NightMode");
        string color = isNightMode == 1
            ? "00ff00ff"
            : "ffca00ff";
        string colorString = "<color=#" + color + ">";
        int start = positions[index];
        int end = positions[index + 1];
        int length = end - start;
        sbEnglishText.Remove(0, sbEnglishText.Length);
        sbEnglishText.Append(textOfEnglish);
        // The sentence tags are inserted only when the sentence ends before the last character of
        // the text.
        if (start + length <= textOfEnglish.Length - 1)
        {
            sbEnglishText.Insert(start + length, "</color>")
                .Insert(start, colorString);
        }
        // The new-word pass runs after the sentence tags are in place, so it shifts its insert
        // points past them.
        MarkNewWordsEnglish(ref sbEnglishText, start, length, colorString);
        return sbEnglishText.ToString();
    }

    /// <summary>
    /// 包含单词原型、大小写变换的生词位置标记
    /// </summary>
    private void MarkNewWordsEnglish(ref StringBuilder sb, int position, int length, string colorString)
    {
        positionsNewWords.Clear();
        foreach (KeyValuePair<int, int> entry in dictNewWordsPosition) positionsNewWords.Add(entry.Key);
        positionsNewWords.Sort();
        int isNightMode = PlayerPrefs.GetInt("NightMode");
        string color = isNightMode == 1 ? Common.redColorStringNight : Common.redColorString;
        string colorNewWords = "<color=" + color + ">";
        // Inserts from the highest start downward, so tags added later in the text never move the
        // indices still to be used.
        for (int i = positionsNewWords.Count - 1; i >= 0; i--)
        {
            int start = positionsNewWords[i];
            int l = dictNewWordsPosition[start];
            int length2;
            // Shifts each insert point by the sentence tags already in the builder. With a
            // 17-character opening tag and the sentence at 100–150: a word at 160 shifts by 25, a
            // word at 120 by 17, and a word at 40 by 0.
            if (start >= position + length)
                length2 = colorString.Length + "</color>".Length;
            else if (start >= position && start < position + length)
                length2 = colorString.Length;
            else length2 = 0;
            sb.Insert(start + l + length2, "</color>").Insert(start + length2, colorNewWords);
        }
    }

    /// <summary>
    /// 包含单词原型、大小写变换的生词位置标记
    /// </summary>
    private void MarkNewWordsEnglish(ref StringBuilder sb, string colorString)
    {
        // Same colouring as above for the plain transcript, where no sentence tags exist, so no
        // shifting is needed.
        positionsNewWords.Clear();
        foreach (KeyValuePair<int, int> entry in dictNewWordsPosition) positionsNewWords.Add(entry.Key);
        positionsNewWords.Sort();
        int isNightMode = PlayerPrefs.GetInt("NightMode");
        string color = isNightMode == 1 ? Common.redColorStringNight : Common.redColorString;
        string colorNewWords = "<color=" + color + ">";
        // Walks from the last position back to the first, so each insert leaves the earlier
        // positions valid.
        for (int i = positionsNewWords.Count - 1; i >= 0; i--)
        {
            int start = positionsNewWords[i];
            int l = dictNewWordsPosition[start];
            sb.Insert(start + l, "</color>").Insert(start, colorNewWords);
        }
    }

    /// <summary>
    /// Seeks to totalTime × slider value. For example, 0.25 of a 200 s clip is 50 s. It does
    /// nothing before the length is known.
    /// </summary>
    public void OnExamSliderValueChanged()
    {
        if (totalTime == 0) return;
        float value = examSlider.GetComponent<Slider>().value;
        float second = totalTime*value;
        gameManager.audioCourse.GetComponent<AudioSource>().time = second;
    }

    /// <summary>
    /// Switches back to the transcript tab. It restores the audio bar and settings button, rebuilds
    /// the new-word positions so words added in the vocabulary tab are coloured, and renders either
    /// the plain or the highlighted text.
    /// </summary>
    public void OnEnglishClick()
    {
        Common.PlaySoundAudio("button_click");
        // Pressing the tab that is already active only plays the click sound.
        if (option == "English") return;
        option = "English";
        SetControlsColor();
        SetScrollViewsVisibility();
        scoreText.SetActive(true);
        coinImage.SetActive(false);
        newWordsBookButton.SetActive(false);
        playPanel.SetActive(true);
        searchButton.SetActive(false);
        PlaySettingsButtonInAnimation();
        gameManager.AdjustRecordControlsPosition();
        ShowComopletedImage();
        InitDictNewWordsPosition();
        if (positions.Count == 0)
            SetExamText();
        else
            UpdateExamText();
    }

    /// <summary>
    /// Switches to the vocabulary tab. Playing audio is paused through OnPlayClick, so the play
    /// icon stays in step. The word list is built only when no items exist yet.
    /// </summary>
    public void OnNewWordsClick()
    {
        Common.PlaySoundAudio("button_click");
        if (isDownloading) return;
        if (option == "NewWords") return;
        option = "NewWords";
        SetControlsColor();
        SetScrollViewsVisibility();
        playPanel.SetActive(false);
        settingsButton.SetActive(false);
        scoreText.SetActive(false);
        coinImage.SetActive(false);
        newWordsBookButton.SetActive(true);
        gameManager.FadeOutRecorder();
        PlaySearchButtonInAnimation();
        if (gameManager.audioCourse.GetComponent<AudioSource>().isPlaying)
        {
            OnPlayClick();
        }
        if (wordItems.Count == 0) PlayNewWordsScrollViewInAnimation();
    }

    private void PlayNewWordsScrollViewInAnimation()
    {
        // The view starts mirrored below the screen and slides to the centre. The word items are
        // created only after it arrives.
        Vector2 positionIn = newWordsScrollView.transform.position;
        Vector2 positionInNew = new Vector2(Screen.width/2, positionIn.y);
        Vector2 positionOut = new Vector2(Screen.width/2, -positionIn.y);
        newWordsScrollView.transform.position = positionOut;
        newWordsScrollView.GetComponent<RectTransform>()
            .DOMove(positionInNew, 0.3f).SetEase(Ease.OutSine).OnComplete(() =>
            {
                InstatiateWordItems();
            });
    }

    private void PlaySearchButtonInAnimation()
    {
        searchButton.SetActive(true);
        // The search button starts at the mirrored x position, off the left edge, and slides back
        // to where it was placed.
        Vector2 positionIn = (Vector2) searchButton.transform.position;
        searchButton.transform.position = new Vector2(-positionIn.x, positionIn.y);
        searchButton.GetComponent<RectTransform>().DOMoveX(positionIn.x, 0.5f);
    }

    /// <summary>
    /// Updates each item's new-word marker and the book label after the new-word list changes
    /// elsewhere.
    /// </summary>
    public void Refresh()
    {
        for (int i = 0; i < wordItems.Count; i++)
        {
            wordItems[i].GetComponent<ListeningExamWordItemButton>().SetNewWordImage();
        }
        newWordsBookButton.GetComponentInChildren<Text>().text = string.Format("生词本({0})", newWords.Count);
    }

    /// <summary>
    /// Builds one item per course word that has a dictionary record, stacked top to bottom. Words
    /// without a record are skipped and do not take a slot.
    /// </summary>
    private void InstatiateWordItems()
    {
        ClearWordItems();
        List<string> wordsCurrentCourse = this.wordsCurrentCourse;
        GameObject wordItem;
        RectTransform rect;
        float heightButton = newWordsImage.GetComponent<RectTransform>().rect.width;
        float widthButton = heightButton;
        // Each row is width / 6.3 tall. For example, a width of 630 gives 100 px rows, and 12
        // items make the content 1200 px tall.
        float paddingVertical = heightButton/6.3f;
        int indexWord = Common.indexOfWord;
        int indexPhonogram = Common.indexOfPhonogram;
        int indexTranslation = Common.indexOfTranslation;
        int indexLevel = Common.indexOfLevel;
        int index = 0;
        for (int i = 0; i < wordsCurrentCourse.Count; i++)
        {
            string word = wordsCurrentCourse[i];
            string phonogram = string.Empty;
            string translation = string.Empty;
            string[] arr = GetWordDetail(word);
            if (arr == null) continue;
            index++;
            word = arr[indexWord];
            phonogram = arr[indexPhonogram];
            translation = arr[indexTranslation];
            wordItem = Instantiate(listeningExamWordItemButton);
            wordItems.Add(wordItem);
            wordItem.transform.SetParent(newWordsImage.transform);
            wordItem.SetActive(true);
            ListeningExamWordItemButton itemButton = wordItem.GetComponent<ListeningExamWordItemButton>();
            itemButton.gameManager = gameManager;
            // Items receive the same list object as newWords, so toggling a word in an item
            // changes this screen's list directly.
            itemButton.newWords = newWords;
            itemButton.words = words;
            itemButton.word = word + "\n" + phonogram + " " + translation;
            itemButton.order = index;
            itemButton.SetTexts();
            itemButton.SetImageColor();
            itemButton.SetNewWordImage();
            rect = wordItem.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, widthButton/2);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, widthButton);
            // The top inset also sets the row height to paddingVertical, replacing the width / 2
            // height set just above.
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, paddingVertical*(index-1), paddingVertical);
        }
        float heightNewWordsImage = paddingVertical*index;
        float heightNewWordsScrollView = newWordsScrollView.GetComponent<RectTransform>().rect.height;
        newWordsImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightNewWordsImage);
        Common.ResetScrollPosition(newWordsScrollView);
    }

    /// <summary>
    /// Scrolls so that item index is near the top, where a scrollbar value of 1 is the top. For
    /// example, index 5 of 20 gives 0.749999.
    /// </summary>
    public void SetNewWordsScrollPosition(int index)
    {
        float ratio = 0.999999f - index/(float) wordItems.Count;
        newWordsScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = ratio;
    }

    public void OnNewWordsBookClick()
    {
        // While the letter overlay is open, a tap on this button only closes the overlay. The same
        // rule applies to the three game buttons.
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }
        Common.PlaySoundAudio("button_click");
        ReadingNewWords readingNewWord = gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords>();
        readingNewWord.displayFrom = "ListeningExam";
        readingNewWord.gameManager = gameManager;
        readingNewWord.newWords = newWords;
        readingNewWord.readingType = "ListeningExam";
        readingNewWord.PlayInAnimation();
    }

    /// <summary>
    /// Starts the new-word spelling game. An empty list shows a message instead. The mode index 999
    /// is passed on to the mode initializer.
    /// </summary>
    public void OnWordGameClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }
        Common.PlaySoundAudio("button_click");
        if (newWords.Count == 0)
        {
            string message = "生词本没有生词，请添加生词。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }
        gameManager.scene = "ListeningExamNewWords";
        gameManager.newWordsType = "Word";
        gameManager.modeIndex = 999;
        EnterNewWordsGame();
    }

    /// <summary>
    /// Starts the listening game with the same checks and setup as the word game.
    /// </summary>
    public void OnListeningGameClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }
        Common.PlaySoundAudio("button_click");
        if (newWords.Count == 0)
        {
            string message = "生词本没有生词，请添加生词。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }
        gameManager.scene = "ListeningExamNewWords";
        gameManager.newWordsType = "Listening";
        gameManager.modeListeningIndex = 999;
        EnterNewWordsGame();
    }

    /// <summary>
    /// Starts the phonetic-symbol game with the same checks and setup as the word game.
    /// </summary>
    public void OnSymbolGameClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }
        Common.PlaySoundAudio("button_click");
        if (newWords.Count == 0)
        {
            string message = "生词本没有生词，请添加生词。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }
        gameManager.scene = "ListeningExamNewWords";
        gameManager.newWordsType = "Symbol";
        gameManager.modeSymbolGameIndex = 999;
        EnterNewWordsGame();
    }

    private void EnterNewWordsGame()
    {
        // Every existing game mode is cleared first, so leftover state from another game type does
        // not carry over.
        if (gameManager.modeNewWords != null) gameManager.modeNewWords.ClearOnReturn();
        if (gameManager.modeListeningNewWords != null) gameManager.modeListeningNewWords.ClearOnReturn();
        if (gameManager.modeSymbolGameNewWords != null) gameManager.modeSymbolGameNewWords.ClearOnReturn();
        if (gameManager.newWordsType == "Word")
        {
            if (gameManager.modeNewWords == null) gameManager.InitModeNewWords(gameManager.modeIndex);
            // Modes are created on first use and given this screen's newWords list itself, then
            // shuffled into groups before level selection opens.
            gameManager.modeNewWords.newWords = newWords;
            gameManager.modeNewWords.RandomGroupNewWords();
            NewWordsChooseLevel(gameManager.modeNewWords);
        }
        else if (gameManager.newWordsType == "Listening")
        {
            if (gameManager.modeListeningNewWords == null) gameManager.InitModeListeningNewWords(gameManager.modeListeningIndex);
            gameManager.modeListeningNewWords.newWords = newWords;
            gameManager.modeListeningNewWords.RandomGroupNewWords();
            NewWordsChooseLevel(gameManager.modeListeningNewWords);
        }
        else if (gameManager.newWordsType == "Symbol")
        {
            gameManager.symbolType = "Game";
            if (gameManager.modeSymbolGameNewWords == null) gameManager.InitModeSymbolGameNewWords(gameManager.modeSymbolGameIndex);
            gameManager.modeSymbolGameNewWords.words = words;
            gameManager.modeSymbolGameNewWords.newWords = newWords;
            gameManager.modeSymbolGameNewWords.SetNewWordsRemain();
            // The symbol game stops with a message when its remaining-word set is empty after
            // SetNewWordsRemain.
            if (gameManager.modeSymbolGameNewWords.newWordsRemain.Count == 0)
            {
                string message = "生词音标不能随机组合，请添加更多生词。";
                Common.ShowMessage(gameManager.messageText, message, 0.6f, 3f);
                return;
            }
            gameManager.modeSymbolGameNewWords.RandomGroupNewWords();
            NewWordsChooseLevel(gameManager.modeSymbolGameNewWords);
        }
    }

    /// <summary>
    /// Opens the level picker for the chosen mode, with this screen recorded as the caller.
    /// </summary>
    private void NewWordsChooseLevel(Mode mode)
    {
        gameManager.newWordsLevelChoosePanel.SetActive(true);
        NewWordsLevelChoose levelChoose = gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>();
        levelChoose.gameManager = gameManager;
        levelChoose.displayFrom = "ListeningExam";
        levelChoose.newWordsSelect = gameManager.newWordsType;
        levelChoose.mode = mode;
        levelChoose.SetLevelChooseHeaderText();
        levelChoose.PlayInAnimation();
    }

    public void OnSearchClick()
    {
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
    /// Collects the distinct uppercase first letters of the course words in sorted order. Words
    /// starting with '(' are skipped.
    /// </summary>
    private List<char> GetFirstLetters()
    {
        List<char> results = new List<char>();
        List<string> arr = wordsCurrentCourse;
        for (int i = 0; i < arr.Count; i++)
        {
            string word = arr[i];
            char letter = word.ToUpper().ToCharArray()[0];
            if (letter == '(') continue;
            if (!results.Contains(letter)) results.Add(letter);
        }
        results.Sort();
        return results;
    }

    /// <summary>
    /// Lays out one button per letter, six to a row, to the right of the search button. The overlay
    /// height is fitted to the number of rows. The button list must be empty on entry, which
    /// HideSearchLettersImage ensures.
    /// </summary>
    public void ShowSearchLettersImage()
    {
        List<char> letters = GetFirstLetters();
        if (letters.Count == 0) return;
        searchLettersImage.SetActive(true);
        isSearchImageShowing = true;
        GameObject searchLetterButtonAdd;
        RectTransform rect;
        float widthNewWordItem = gameObject.GetComponent<RectTransform>().rect.width;
        float heightNewWordItem = gameObject.GetComponent<RectTransform>().rect.height;
        float heightButton = searchButton.GetComponent<RectTransform>().rect.width;
        // Seven button widths fit across after reserving 1.2 search-button widths at the left. Six
        // of them are used for buttons and the rest goes to the gaps of width / 8.
        float widthButton = (widthNewWordItem - heightButton * 1.2f)/7;
        float paddingLeft = widthButton / 8;
        float paddingTop = paddingLeft;
        float heightHeader = widthButton;
        // Rows run from 0 to count / 6 inclusive, and the break stops at the last letter. For
        // example, 14 letters give rows of 6, 6 and 2.
        for (int i = 0; i <= letters.Count / 6; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                if (i * 6 + j >= letters.Count) break;
                searchLetterButtonAdd = Instantiate(this.searchLetterButton);
                searchLetterButtonAdd.transform.SetParent(searchLettersImage.transform);
                searchLetterButtons.Add(searchLetterButtonAdd);
                SearchLetterButton searchLetterButton = searchLetterButtonAdd.GetComponent<SearchLetterButton>();
                searchLetterButton.gameManager = gameManager;
                searchLetterButton.parent = "ListeningExam";
                searchLetterButton.letter = letters[i * 6 + j];
                searchLetterButton.SetLetter();
                rect = searchLetterButtonAdd.GetComponent<RectTransform>();
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightHeader);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,
                    heightButton * 1.2f + (widthButton + paddingLeft) * j, widthButton);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,
                    (paddingTop + heightHeader) * i + heightHeader / 5, heightHeader);
            }
        }
        rect = searchLettersImage.GetComponent<RectTransform>();
        // (count − 1) / 6 is the last row index. For example, 14 buttons give 2, so three rows of
        // height are reserved.
        int rows = (searchLetterButtons.Count - 1)/6;
        float height = (heightHeader + paddingTop) * (rows + 1) + heightHeader / 5;
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 
            gameObject.GetComponent<RectTransform>().rect.width);
        // The overlay's top edge is placed at the bottom edge of the search button.
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightNewWordItem - searchButton.transform.position.y - heightButton, height);
    }

    public void HideSearchLettersImage()
    {
        // Closing the overlay also sends a click statistic to the server.
        gameManager.GetComponent<Network>().SubmitClickStatToServer("NovelReading_ListeningGame");
        searchLettersImage.SetActive(false);
        isSearchImageShowing = false;
        ClearSearchLetterButtons();
    }

    private void ClearSearchLetterButtons()
    {
        for (int i = 0; i < searchLetterButtons.Count; i++)
        {
            Destroy(searchLetterButtons[i]);
        }
        searchLetterButtons.Clear();
    }

    public void ClearWordItems()
    {
        for (int i = 0; i < wordItems.Count; i++)
        {
            Destroy(wordItems[i]);
        }
        wordItems.Clear();
    }

    /// <summary>
    /// Member-only cloud backup of the new-word list. It returns early when the list matches both
    /// the local copy and the last copy the server accepted.
    /// </summary>
    public void SyncNewWords()
    {
        if (!Common.IsVIP()) return;
        newWordsString = Common.GetNewWordsString(newWords);
        string newWordsLocal = PlayerPrefs.GetString("NewWordsListeningExam");
        if (newWordsString == newWordsLocal && newWordsString == PlayerPrefs.GetString("SyncedNewWordsListeningExam")) return;
        // The local copy is written before the network check, so the list is kept even when the
        // upload cannot start.
        PlayerPrefs.SetString("NewWordsListeningExam", newWordsString);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }
        string url = Common.GetNewWordsSyncUrl();
        string action = "syncnewwordslisteningexam";
        WWWForm form = new WWWForm();
        form.AddField("action", action);
        string userId = PlayerPrefs.GetString("UserId");
        form.AddField("userid", userId);
        form.AddField("newwords", newWordsString);
        gameManager.GetComponent<Network>().PostFromWWW(url, form, SyncNewWordsCallback);
    }

    /// <summary>
    /// Only a "success" reply records the synced copy. Any other reply leaves it unset, so the next
    /// call tries again.
    /// </summary>
    private void SyncNewWordsCallback(WWW www)
    {
        string result = www.text.Trim();
        if (result == "success")
        {
            PlayerPrefs.SetString("SyncedNewWordsListeningExam", newWordsString);
            string message = "生词本已经成功同步备份至云服务器。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
        }
    }

    /// <summary>
    /// Opens the quiz tab. A paper without parsed questions shows the raw question text. Stored
    /// progress at or past the question count shows the answered review. Otherwise the quiz resumes
    /// at the stored question.
    /// </summary>
    public void OnQuestionsClick()
    {
        Common.PlaySoundAudio("button_click");
        if (isDownloading) return;
        if (option == "Questions") return;
        option = "Questions";
        SetControlsColor();
        SetScrollViewsVisibility();
        playPanel.SetActive(true);
        settingsButton.SetActive(false);
        searchButton.SetActive(false);
        gameManager.AdjustRecordControlsPosition();
        if (questions.Count == 0)
        {
            ShowSectionCQuestions();
            return;
        }
        int index = PlayerPrefs.GetInt(GetKey());
        if (index >= questions.Count)
        {
            ShowCompletedQuestions();
        }
        else
        {
            currentQuestionIndex = index;
            EnterQuestionIndex();
        }
    }

    /// <summary>
    /// Shows one question. InitAnswerOptions must run before the question text is formatted and
    /// before the buttons are added, because both read answerOptionsCurrentIndex.
    /// </summary>
    private void EnterQuestionIndex()
    {
        isCurrentIndexCompleted = false;
        questionText.SetActive(false);
        currentQuestion = questions[currentQuestionIndex];
        Common.ResetScrollPosition(questionScrollView);
        InitAnswerOptions();
        string answer = dictAnswers[currentQuestionIndex];
        questionText.GetComponent<Text>().text = GetFormattedQuestionText(currentQuestion);
        Common.SetFontSizeByPixel(questionText, Common.readingFontSize);
        AddAnswerOptionButtons();
        PlayQuestionScrollViewInAnimation();
    }

    /// <summary>
    /// Shows every question with its correct option coloured in red, sized from the reading font
    /// preferences, and shows the completed badge.
    /// </summary>
    private void ShowCompletedQuestions()
    {
        questionScrollView.SetActive(false);
        answerOptionsPanel.SetActive(false);
        questionsScrollView.SetActive(true);
        questionsCompletedImage.SetActive(true);
        string questionsString = GetQuestionsText();
        questionsText.GetComponent<Text>().text = questionsString;
        string readingFont = PlayerPrefs.GetString("ReadingFont");
        if (readingFont == string.Empty) readingFont = Common.fonts[0];
        string fontSize = PlayerPrefs.GetString("FontSize");
        if (fontSize == string.Empty) fontSize = Common.fontSizes[1];
        int pixel = Common.GetEnglishFontSize(readingFont, fontSize);
        Common.SetFontSizeByPixel(questionsText, pixel);
    }

    private void ShowSectionCQuestions()
    {
        questionScrollView.SetActive(false);
        answerOptionsPanel.SetActive(false);
        questionsScrollView.SetActive(true);
        questionsCompletedImage.SetActive(false);
        // Fills the raw text only when the view is empty. ClearControls empties it on exam change,
        // so it is refilled there.
        if (questionsText.GetComponent<Text>().text == string.Empty)
        {
            string s = textOfQuestions == string.Empty ? "\r\n（无）" : textOfQuestions;
            questionsText.GetComponent<Text>().text = s;
            Common.SetFontSizeByPixel(questionsText, Common.readingFontSize);
            Common.ResetScrollPosition(questionsScrollView);
        }
    }

    /// <summary>
    /// 根据每个题目的固定位置倒推整个屏幕中按钮的位置
    /// </summary>
    public void AddAnswerOptionButtons()
    {
        // Places the options in two columns. The number of rows is the option count divided by
        // two, rounded up, so 4 options give 2 rows and 3 options also give 2. Each button is
        // panel width / 3.5 wide and panel height / 4 tall.
        ClearAnswerOptionButtons();
        int count = answerOptionsCurrentIndex.Count;
        int cols = 2;
        int rows = count/cols + 1;
        if (count%cols == 0) rows = count/cols;
        positionsAnswerOptionButton.Clear();
        float widthPanel = answerOptionsPanel.GetComponent<RectTransform>().rect.width;
        float heightPanel = answerOptionsPanel.GetComponent<RectTransform>().rect.height;
        float widthButton = widthPanel/3.5f;
        float heightButton = heightPanel/4;
        // paddingVertical spaces the columns and paddingHorizontal the rows, each as equal gaps
        // around the buttons.
        float paddingVertical = (widthPanel - widthButton*cols)/(cols + 1);
        float paddingHorizontal = (heightPanel - heightButton*rows)/(rows + 1);
        for (int i = 0; i < rows; i++)
        {
            GameObject button;
            RectTransform rect;
            List<GameObject> buttons = new List<GameObject>();
            List<Vector2> positions = new List<Vector2>();
            for (int j = 0; j < cols; j++)
            {
                int index = i*cols + j;
                if (index + 1 > count) continue;
                button = Instantiate(answerOptionButton);
                button.SetActive(false);
                // Clicks are routed to OnButtonClick. The buttons start inactive until the fly-in
                // activates them.
                EventTriggerListener.Get(button.gameObject).onClick = OnButtonClick;
                button.transform.SetParent(answerOptionsPanel.transform, false);
                button.GetComponent<AnswerOptionButton>().gameManager = gameManager;
                button.GetComponent<AnswerOptionButton>().buttons = answerOptionButtons;
                // The option letter is the first character of the normalized line, for example "B"
                // from "B. cat".
                button.GetComponent<AnswerOptionButton>().option = answerOptionsCurrentIndex[index].Substring(0, 1);
                button.GetComponent<AnswerOptionButton>().row = i;
                button.GetComponent<AnswerOptionButton>().col = j;
                button.GetComponent<AnswerOptionButton>().SetImage();
                button.GetComponent<AnswerOptionButton>().SetText();
                buttons.Add(button);
                rect = button.GetComponent<RectTransform>();
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, paddingVertical + (widthButton + paddingVertical)*j,
                    widthButton);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,
                    paddingHorizontal + (heightButton + paddingHorizontal)*i, heightButton);
                // The resting position is read after layout. The fly-in and the shake both return
                // the button to it.
                positions.Add(button.transform.position);
            }
            answerOptionButtons.Add(buttons);
            positionsAnswerOptionButton.Add(positions);
        }
    }

    /// <summary>
    /// Each button starts at its mirrored y below the screen and tweens home over 0.5 s. Row i
    /// starts at i × 0.25 s, so the rows arrive one after another.
    /// </summary>
    public void PlayAnswerOptionButtonsInAnimation()
    {
        float height = Screen.height/3;
        float heightButton = answerOptionButtons[0][0].GetComponent<RectTransform>().rect.height;
        for (int i = 0; i < answerOptionButtons.Count; i++)
        {
            List<GameObject> buttons = answerOptionButtons[i];
            for (int j = 0; j < buttons.Count; j++)
            {
                buttons[j].transform.position = new Vector2(positionsAnswerOptionButton[i][j].x,
                    -positionsAnswerOptionButton[i][j].y);
            }
        }
        Sequence sequence = DOTween.Sequence();
        for (int i = 0; i < answerOptionButtons.Count; i++)
        {
            List<GameObject> buttons = answerOptionButtons[i];
            for (int j = 0; j < buttons.Count; j++)
            {
                buttons[j].SetActive(true);
                Tweener tweener = buttons[j].GetComponent<RectTransform>().DOMove(positionsAnswerOptionButton[i][j], 0.5f);
                tweener.SetEase(Ease.OutQuart);
                sequence.Insert(i*0.25f, tweener);
            }
        }
    }

    public void PlayQuestionScrollViewInAnimation()
    {
        questionText.SetActive(true);
        Common.ResetTextAlpha(questionText.GetComponent<Text>(), 1);
        PlayAnswerOptionButtonsInAnimation();
    }

    /// <summary>
    /// Splits the current question at each line break followed by a letter from A to F and
    /// normalizes each option. For example, "\nb)cat" becomes "B. cat": the letter is uppercased, a
    /// half- or full-width ')' after it becomes '.', and a space is added after it.
    /// </summary>
    private void InitAnswerOptions()
    {
        answerOptionsCurrentIndex.Clear();
        Regex regex = new Regex(@"\n[A-F]");
        MatchCollection matches = regex.Matches(currentQuestion);
        string q = string.Empty;
        for (int i = 0; i < matches.Count; i++)
        {
            if (i < matches.Count - 1)
                q = currentQuestion.Substring(matches[i].Index, matches[i + 1].Index - matches[i].Index).Trim();
            else q = currentQuestion.Substring(matches[i].Index).Trim();
            // Each option needs at least three characters, because the checks read positions 1 and
            // 2.
            q = q.Substring(0, 1).ToUpper() + q.Substring(1);
            if (q.Substring(1, 1) == ")" || q.Substring(1, 1) == "）") q = q.Remove(1, 1).Insert(1, ".");
            if (q.Substring(2, 1) != " ") q = q.Insert(2, " ");
            answerOptionsCurrentIndex.Add(q);
        }
    }

    /// <summary>
    /// 逐行文本（选项除外）
    /// </summary>
    public string GetFormattedQuestionText(string question)
    {
        // Builds the display text for one question: its number, the stem lines from the first
        // capital letter up to option A, then the normalized options, all wrapped in the English
        // text colour.
        string q = question.Substring(0, question.IndexOf("\nA"));
        Regex regex = new Regex("[A-Z]");
        Match match = regex.Match(q);
        // Starting at the first capital letter drops the leading number. Each remaining line break
        // becomes a blank line plus a tab.
        q = q.Substring(match.Index).Trim().Replace("\n", "\n\n\t");
        regex = new Regex(@"\d{1,2}");
        // The number is the first run of one or two digits in the question, for example "12" from
        // "12. What…".
        match = regex.Match(question);
        string order = match.Value;
        string result = "\n第 " + order + " 题：\n\n\t" + q;
        for (int i = 0; i < answerOptionsCurrentIndex.Count; i++)
        {
            result = result + "\n\n\t" + answerOptionsCurrentIndex[i];
        }
        string color = Common.GetEnglishColor();
        return "<color=#" + color + ">" + result + "</color>";
    }

    /// <summary>
    /// 逐行文本（选项除外）
    /// </summary>
    private string GetFormattedQuestionText(string question, string answer)
    {
        // Review variant of the formatter. It re-parses the options from the question itself, so
        // it does not depend on the current question's state.
        string q = question.Substring(0, question.IndexOf("\nA"));
        Regex regex = new Regex("[A-Z]");
        Match match = regex.Match(q);
        q = q.Substring(match.Index).Trim().Replace("\n", "\n\n\t");
        regex = new Regex(@"\d{1,2}");
        match = regex.Match(question);
        string order = match.Value;
        q = "第 " + order + " 题：\n\n\t" + q;
        regex = new Regex(@"\n[A-F]");
        MatchCollection matches = regex.Matches(question);
        StringBuilder builder = new StringBuilder();
        builder.Append(q + "\n\n");
        string ans = string.Empty;
        for (int i = 0; i < matches.Count; i++)
        {
            if (i < matches.Count - 1)
                ans = question.Substring(matches[i].Index, matches[i + 1].Index - matches[i].Index).Trim();
            else ans = question.Substring(matches[i].Index).Trim();
            ans = ans.Substring(0, 1).ToUpper() + ans.Substring(1);
            if (ans.Substring(1, 1) == ")" || ans.Substring(1, 1) == "）") ans = ans.Remove(1, 1).Insert(1, ".");
            if (ans.Substring(2, 1) != " ") ans = ans.Insert(2, " ");
            // The option whose letter equals the stored answer is wrapped in red.
            if (ans.Substring(0, 1) == answer) ans = "<color=#ff0000ff>" + ans + "</color>";
            builder.Append("\t" + ans + "\n\n");
        }
        return builder.ToString().Trim();
    }

    /// <summary>
    /// Handles an option tap. A wrong choice shakes the button and may apply a penalty. A right
    /// choice locks the question, fades the button, optionally flies it onto the question, then
    /// hands off to FadeOutSelectedButton, which advances.
    /// </summary>
    private void OnButtonClick(GameObject go)
    {
        // After a correct answer, further taps are ignored until the next question is entered.
        if (isCurrentIndexCompleted) return;
        Common.PlaySoundAudio("word_select");
        go.GetComponent<AnswerOptionButton>().SwitchSelect();
        string optionSelected = go.GetComponent<AnswerOptionButton>().option;
        if (!IsOptionSelectedCorrect(optionSelected))
        {
            ShakeSelectedButton(go);
            PlayNewScoreAnimationOnWrongSelect(go);
            return;
        }
        // The question is locked before the fade starts, so quick extra taps cannot trigger a
        // second advance.
        isCurrentIndexCompleted = true;
        float duration = 0.5f;
        go.GetComponentInChildren<Text>().color = Common.colorPartYellow;
        go.GetComponent<Image>().DOFade(0, duration).OnComplete(() =>
        {
            int isFastMode = PlayerPrefs.GetInt("FastMode");
            // Fast mode skips the fly and highlight and fades the button at once.
            if (isFastMode == 1)
            {
                FadeOutSelectedButton(go);
                return;
            }
            go.transform.localScale = go.transform.localScale*1.5f;
            // Only one fly animation runs at a time. A second correct-path click returns here and
            // does not reach FadeOutSelectedButton.
            if (isOptionButtonAnimating) return;
            isOptionButtonAnimating = true;
            go.GetComponent<RectTransform>().DOMove(questionScrollView.transform.position, 0.5f).OnComplete(() =>
            {
                isOptionButtonAnimating = false;
                string question = GetFormattedQuestionText(currentQuestion);
                string replaceString = GetCorrctAnswer(optionSelected);
                // The chosen option's line in the question text is recoloured to mark the right
                // answer.
                question = question.Replace(replaceString, "<color=#ffc700ff>" + replaceString + "</color>");
                questionText.GetComponent<Text>().text = question;
                FadeOutSelectedButton(go);
            });
        });
    }

    private bool IsOptionSelectedCorrect(string optionSelected)
    {
        string correctOption = dictAnswers[currentQuestionIndex];
        if (correctOption == optionSelected) return true;
        return false;
    }

    /// <summary>
    /// Fades the chosen button's label, plays effects, awards score on a first answer and fades the
    /// other options. When the question text has faded, it saves progress and shows the next
    /// question or the review.
    /// </summary>
    private void FadeOutSelectedButton(GameObject go)
    {
        int isFastMode = PlayerPrefs.GetInt("FastMode");
        float duration = isFastMode == 1 ? 0.25f : 0.5f;
        go.GetComponentInChildren<Text>().DOFade(0, duration).OnComplete(() =>
        {
            go.SetActive(false);
            if (isFastMode == 0)
            {
                const string wavName = "word_explosion1";
                int range = 20;
                PlayPentagramAnimation(go, range, wavName, null);
                PlayLetterAnimation(go, null);
            }
            // Checked before progress is saved below, so it still sees the question as unanswered
            // on the first pass through a paper.
            if (FirstAccessLevelIndex())
            {
                PlayNewScoreAnimation(go);
            }
            FadeOutAnswerOptionButtons(go);
            questionText.GetComponent<Text>().DOFade(0, 1.5f).OnComplete(() =>
            {
                questionText.GetComponent<Text>().text = string.Empty;
                currentQuestionIndex++;
                // The saved value is the number of answered questions. ShowComopletedImage and
                // OnQuestionsClick read it back to show the badge or resume the quiz.
                PlayerPrefs.SetInt(GetKey(), currentQuestionIndex);
                if (currentQuestionIndex < questions.Count)
                    EnterQuestionIndex();
                else
                {
                    ClearAnswerOptionButtons();
                    PlayCompletedQuestionInAnimation();
                }
            });
        });
    }

    private void PlayCompletedQuestionInAnimation()
    {
        questionScrollView.SetActive(false);
        answerOptionsPanel.SetActive(false);
        questionsScrollView.SetActive(true);
        string questionsString = GetQuestionsText();
        questionsText.GetComponent<Text>().text = questionsString;
        string readingFont = PlayerPrefs.GetString("ReadingFont");
        if (readingFont == string.Empty) readingFont = Common.fonts[0];
        string fontSize = PlayerPrefs.GetString("FontSize");
        if (fontSize == string.Empty) fontSize = Common.fontSizes[1];
        int pixel = Common.GetEnglishFontSize(readingFont, fontSize);
        Common.SetFontSizeByPixel(questionsText, pixel);
        questionsScrollView.SetActive(true);
        Common.ResetScrollPosition(questionsScrollView);
    }

    /// <summary>
    /// Joins every question in the review format, separated by blank lines, inside one colour tag.
    /// </summary>
    private string GetQuestionsText()
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < questions.Count; i++)
        {
            string q = questions[i];
            string ans = dictAnswers[i];
            q = GetFormattedQuestionText(q, ans);
            builder.Append(q + "\n\n");
        }
        string result = builder.ToString().Trim();
        string color = Common.GetEnglishColor();
        result = "\n<color=#" + color + ">" + result + "</color>";
        return result;
    }

    /// <summary>
    /// Awards a medal when the count of completed papers reaches exactly half of the paper list
    /// (integer division, so 9 papers gives 4) or all of it. It also increments that medal's stored
    /// count. It only applies when the current question is a first answer.
    /// </summary>
    public void PlayMedalAnimation()
    {
        if (!FirstAccessLevelIndex()) return;
        List<int> completedLevels = GetCompletedLevels();
        string[] examPapers = Common.GetListeningExamPapers(degree);
        if (completedLevels.Count == examPapers.Length/2 || completedLevels.Count == examPapers.Length)
        {
            Medal medal = gameManager.medalPanel.GetComponent<Medal>();
            medal.gameManager = gameManager;
            string medalType = GetMedalType();
            medal.medalType = medalType;
            medal.medalMessage = GetMedalMessage(completedLevels.Count, examPapers.Length);
            medal.PlayInAnimation();
            int medalCount = PlayerPrefs.GetInt(medalType);
            PlayerPrefs.SetInt(medalType, medalCount + 1);
        }
    }

    /// <summary>
    /// Junior and High give Copper, L4 gives Silver and L6 gives Gold. Any other degree gives an
    /// empty string.
    /// </summary>
    private string GetMedalType()
    {
        string medalType = string.Empty;
        if (degree == "Junior") medalType = "Copper";
        if (degree == "High") medalType = "Copper";
        if (degree == "L4") medalType = "Silver";
        if (degree == "L6") medalType = "Gold";
        return medalType;
    }

    private string GetDegreeName()
    {
        string name = string.Empty;
        switch (degree)
        {
            case "Junior":
                name = "中考听力真题";
                break;
            case "High":
                name = "高考听力真题";
                break;
            case "L4":
                name = "四级听力真题";
                break;
            case "L6":
                name = "六级听力真题";
                break;
        }
        return name;
    }

    /// <summary>
    /// Picks the half-way message or the all-done message from the two counts. When both conditions
    /// hold, the all-done message overwrites the other.
    /// </summary>
    public string GetMedalMessage(int countCompletedLevels, int countLevel)
    {
        string medalType = GetMedalType();
        string degreeName = GetDegreeName();
        string medalName = Common.GetMedalName(medalType);
        string message = string.Empty;
        if (countCompletedLevels == countLevel/2)
        {
            message = string.Format("已完成一半{0}关卡，恭喜您获得{1}勋章一枚！", degreeName, medalName);
        }
        if (countCompletedLevels == countLevel)
        {
            message = string.Format("已完成全部{0}关卡，恭喜您获得{1}勋章一枚！", degreeName, medalName);
        }
        return message;
    }

    /// <summary>
    /// Returns the 1-based numbers of papers whose stored progress is at least the number of papers
    /// minus one.
    /// </summary>
    private List<int> GetCompletedLevels()
    {
        string[] examPapers = Common.GetListeningExamPapers(degree);
        List<int> results = new List<int>();
        for (int i = 0; i < examPapers.Length; i++)
        {
            int index = PlayerPrefs.GetInt("ListeningExam" + degree + i);
            if (index >= examPapers.Length - 1) results.Add(i + 1);
        }
        return results;
    }

    /// <summary>
    /// Shows a "+score" label at the button and sends it to the score display. The score is
    /// committed through gameManager.UpdateScore only when the animation ends. A second call while
    /// one is running is ignored.
    /// </summary>
    public void PlayNewScoreAnimation(GameObject selectedButton)
    {
        if (isNewScoreAnimationPlaying) return;
        isNewScoreAnimationPlaying = true;
        Vector2 scaleIn = new Vector2(1, 1)*5;
        Vector2 scaleOut = scaleIn;
        scaleOut = scaleIn;
        int newScore = Common.GetListeningExamNewScore(degree);
        GameObject newScoreText = Instantiate(this.newScoreText);
        newScoreText.transform.SetParent(gameObject.transform);
        newScoreText.GetComponent<Text>().color = Common.colorPartYellow;
        newScoreText.transform.position = selectedButton.transform.position;
        newScoreText.transform.localScale = scaleOut;
        newScoreText.GetComponent<Text>().text = "+ " + newScore;
        Common.SetFontSize(newScoreText, 0.8f);
        Vector2 positionStart = scoreText.transform.position;
        Sequence sequence = DOTween.Sequence();
        // The label moves and scales from 5 to 1 over 2 s, then shrinks to 0 in 0.7 s starting at
        // 2 s, so the whole animation lasts 2.7 s.
        Tweener tweener = newScoreText.GetComponent<RectTransform>().DOMove(positionStart, 2f).SetEase(Ease.OutQuart);
        sequence.Insert(0, tweener);
        tweener = newScoreText.GetComponent<RectTransform>().DOScale(1, 2f).SetEase(Ease.OutQuart);
        sequence.Insert(0, tweener);
        tweener = newScoreText.GetComponent<RectTransform>().DOScale(0, 0.7f);
        sequence.Insert(2, tweener);
        // The score text's lastScore and score bracket the update, so its own animation counts
        // from the old value to the new one.
        sequence.OnComplete(() =>
        {
            isNewScoreAnimationPlaying = false;
            ScoreText scoreText = this.scoreText.GetComponent<ScoreText>();
            scoreText.lastScore = PlayerPrefs.GetInt("Score");
            gameManager.UpdateScore(newScore, false);
            scoreText.score = PlayerPrefs.GetInt("Score");
            scoreText.PlayScoreAnimation();
            Destroy(newScoreText);
        });
    }

    /// <summary>
    /// Applies a wrong-answer penalty once per button, and only when the question is a first
    /// answer. The wrongSelected flag is set before the amount is computed, so the count includes
    /// this button.
    /// </summary>
    public void PlayNewScoreAnimationOnWrongSelect(GameObject selectedButton)
    {
        if (!FirstAccessLevelIndex()) return;
        if (selectedButton.GetComponent<AnswerOptionButton>().wrongSelected) return;
        selectedButton.GetComponent<AnswerOptionButton>().wrongSelected = true;
        Vector2 scaleIn = new Vector2(1, 1) * 5;
        Vector2 scaleOut = scaleIn;
        int newScore = GetNewScoreOnWrongSelect();
        GameObject newScoreText = Instantiate(this.newScoreText);
        newScoreText.transform.SetParent(gameObject.transform);
        newScoreText.GetComponent<Text>().color = Common.colorPartYellow;
        newScoreText.transform.position = selectedButton.transform.position;
        newScoreText.transform.localScale = scaleOut;
        newScoreText.GetComponent<Text>().text = "- " + Mathf.Abs(newScore);
        Common.SetFontSize(newScoreText, 0.8f);
        Vector2 positionStart = scoreText.transform.position;
        Sequence sequence = DOTween.Sequence();
        Tweener tweener = newScoreText.GetComponent<RectTransform>().DOMove(positionStart, 2f).SetEase(Ease.InOutSine);
        sequence.Insert(0, tweener);
        tweener = newScoreText.GetComponent<RectTransform>().DOScale(1, 2f).SetEase(Ease.InOutSine);
        sequence.Insert(0, tweener);
        tweener = newScoreText.GetComponent<RectTransform>().DOScale(0, 0.7f);
        sequence.Insert(2, tweener);
        sequence.OnComplete(() =>
        {
            ScoreText scoreText = this.scoreText.GetComponent<ScoreText>();
            scoreText.lastScore = PlayerPrefs.GetInt("Score");
            gameManager.UpdateScore(newScore, false);
            scoreText.score = PlayerPrefs.GetInt("Score");
            scoreText.PlayScoreAnimation();
            Destroy(newScoreText);
        });
    }

    /// <summary>
    /// The penalty starts from the degree's base amount and adds −50 for each earlier wrong button
    /// on this question. For example, a third wrong pick gives base − 100.
    /// </summary>
    private int GetNewScoreOnWrongSelect()
    {
        int result = Common.GetListeningExamNewScoreOnWrongSelect(degree);
        const int price = -50;
        int count = 0;
        for (int i = 0; i < answerOptionButtons.Count; i++)
        {
            List<GameObject> arr = answerOptionButtons[i];
            for (int j = 0; j < arr.Count; j++)
            {
                if (arr[j].GetComponent<AnswerOptionButton>().wrongSelected) count ++;
            }
        }
        return result + price*(count - 1);
    }

    /// <summary>
    /// True while the current question index is at or past the stored progress, meaning this
    /// question has not been answered correctly before. Score, penalties and medals only apply
    /// then.
    /// </summary>
    public bool FirstAccessLevelIndex()
    {
        int index = PlayerPrefs.GetInt(GetKey());
        if (currentQuestionIndex >= index) return true;
        return false;
    }

    /// <summary>
    /// Fades every option except the chosen one. The fade takes 0.5 s in fast mode and 1 s
    /// otherwise.
    /// </summary>
    private void FadeOutAnswerOptionButtons(GameObject go)
    {
        int isFastMode = PlayerPrefs.GetInt("FastMode");
        float duration = isFastMode == 1 ? 0.5f : 1f;
        for (int i = 0; i < answerOptionButtons.Count; i++)
        {
            List<GameObject> arr = answerOptionButtons[i];
            for (int j = 0; j < arr.Count; j++)
            {
                GameObject button = arr[j];
                if (button == go) continue;
                button.GetComponent<Image>().DOFade(0, duration);
                button.GetComponentInChildren<Text>().DOFade(0, duration);
            }
        }
    }

    /// <summary>
    /// Returns the normalized option line that starts with the given letter, or null if none does.
    /// </summary>
    private string GetCorrctAnswer(string answer)
    {
        for (int i = 0; i < answerOptionsCurrentIndex.Count; i++)
        {
            if (answerOptionsCurrentIndex[i].Substring(0, 1) == answer)
                return answerOptionsCurrentIndex[i];
        }
        return null;
    }

    /// <summary>
    /// Shakes only when the tap left the button selected, as read after SwitchSelect toggled it.
    /// </summary>
    public void ShakeSelectedButton(GameObject go)
    {
        if (!go.GetComponent<AnswerOptionButton>().selected) return;
        StartCoroutine(ShakeOnWordIncorrectInTime(go));
    }

    /// <summary>
    /// After 0.25 s, the question view and the button each move side to side seven times, 0.1 s per
    /// move. Both are then put back at their recorded resting positions.
    /// </summary>
    private IEnumerator ShakeOnWordIncorrectInTime(GameObject go)
    {
        yield return new WaitForSeconds(0.25f);
        List<GameObject> objsToShake = new List<GameObject> { questionScrollView, go };
        List<Vector2> positionOrigins = new List<Vector2>();
        Sequence sequence = DOTween.Sequence();
        for (int i = 0; i < objsToShake.Count; i++)
        {
            objsToShake[i].SetActive(true);
            // The question view moves width / 20 to each side and the button width / 10, so the
            // smaller button moves proportionally further.
            float ratio = i == 0 ? 20 : 10;
            GameObject obj = objsToShake[i];
            float widthObj = obj.GetComponent<RectTransform>().rect.width;
            Vector2 position;
            if (i == 0)
            {
                position = new Vector2(Screen.width /2, positionQuestionScrollView.y);
            }
            else
            {
                position = positionsAnswerOptionButton[go.GetComponent<AnswerOptionButton>().row][go.GetComponent<AnswerOptionButton>().col];
            }
            positionOrigins.Add(position);
            Vector2 positionLeft = new Vector2(position.x - widthObj/ratio, position.y);
            Vector2 positionRight = new Vector2(position.x + widthObj/ratio, position.y);
            obj.transform.position = positionLeft;
            float duration = 0.1f;
            for (int j = 0; j <= 6; j++)
            {
                Vector2 positionTo = j%2 == 0 ? positionRight : positionLeft;
                Tweener tweener =
                    obj.GetComponent<RectTransform>().DOMove(positionTo, duration);
                sequence.Insert(j*duration, tweener);
            }
        }
        sequence.OnComplete(() =>
        {
            for (int j = 0; j < objsToShake.Count; j++)
            {
                objsToShake[j].transform.position = positionOrigins[j];
            }
        });
    }

    /// <summary>
    /// Spawns 2 × starCount + 1 stars at the button. With 20 that is 41 stars, shot to offsets from
    /// −20 to 20 times a fifth of the screen width. Only the last star gets the callback.
    /// </summary>
    private void PlayPentagramAnimation(GameObject go, int starCount, string audio, TweenCallback callback)
    {
        if (gameManager.display == "Reading" || gameManager.display == "ListeningExam")
        {
            Common.PlaySoundAudio(audio);
        }
        GameObject pentagramImage = gameManager.gamePanel.GetComponent<Game>().pentagramImage;
        Vector2 position = go.transform.position;
        float moveLength = Screen.width/5;
        // The sound plays only when the game manager is on the Reading or ListeningExam display.
        for (int i = -starCount; i < starCount + 1; i++)
        {
            GameObject newPentagram = Instantiate(pentagramImage);
            newPentagram.transform.SetParent(gameObject.transform);
            newPentagram.SetActive(false);
            newPentagram.transform.position = position;
            TweenCallback tweenCallback = i == starCount ? callback : null;
            newPentagram.GetComponent<Pentagram>().Shoot(moveLength*i, tweenCallback);
        }
    }

    /// <summary>
    /// Shoots one letter object per character of the button label. The offsets are centred on the
    /// middle character in steps of a fifth of the screen width.
    /// </summary>
    private void PlayLetterAnimation(GameObject go, TweenCallback callback)
    {
        GameObject letterText = gameManager.gamePanel.GetComponent<Game>().letterText;
        string text = go.GetComponentInChildren<Text>().text;
        for (int i = 0; i < text.Length; i++)
        {
            GameObject newLetter = Instantiate(letterText);
            newLetter.transform.SetParent(gameObject.transform);
            newLetter.GetComponent<Text>().text = text[i].ToString();
            Common.SetFontSize(newLetter, 0.8f);
            float width = go.GetComponent<RectTransform>().rect.width/text.Length;
            newLetter.transform.position = go.transform.position;
            float moveLength = Screen.width/5;
            newLetter.GetComponent<LetterText>().Shoot(moveLength*(i - text.Length/2), callback);
        }
    }

    /// <summary>
    /// Opens the notes tab. It pauses playing audio through OnPlayClick and hides the score and
    /// audio controls.
    /// </summary>
    public void OnNoteClick()
    {
        Common.PlaySoundAudio("button_click");
        if (isDownloading) return;
        if (option == "Note") return;
        option = "Note";
        countInNote++;
        SetControlsColor();
        SetScrollViewsVisibility();
        playPanel.SetActive(false);
        settingsButton.SetActive(false);
        searchButton.SetActive(false);
        scoreText.SetActive(false);
        coinImage.SetActive(false);
        newWordsBookButton.SetActive(false);
        gameManager.FadeOutRecorder();
        if (gameManager.audioCourse.GetComponent<AudioSource>().isPlaying)
        {
            OnPlayClick();
        }
        // The stored note is loaded only the first time the tab opens for this paper. Afterwards
        // the on-screen text is kept, including unsaved appends.
        if (countInNote == 1) SetNoteText();
    }

    /// <summary>
    /// Shows the stored note for this paper. The value "norecord" is shown as empty.
    /// </summary>
    public void SetNoteText()
    {
        string content = PlayerPrefs.GetString(GetNoteKey());
        if (content != "norecord") 
        {
            noteText.GetComponent<Text>().text = content;
        }
        else noteText.GetComponent<Text>().text = string.Empty;
        Common.ResetScrollPosition(noteScrollView);
    }

    private void PauseAudio()
    {
        // −2 is SleepTimeout.SystemSetting, which returns screen dimming to the device setting
        // while audio is paused.
        Screen.sleepTimeout = -2;
        updateValid = false;
        gameManager.audioCourse.GetComponent<AudioSource>().Pause();
    }

    private void UnPauseAudio()
    {
        Screen.sleepTimeout = -1;
        updateValid = true;
        gameManager.audioCourse.GetComponent<AudioSource>().UnPause();
    }

    private void StopAudio()
    {
        // Rewinds to the start, pauses, resets the slider and shows the play icon, leaving the
        // clip loaded for the next play.
        Screen.sleepTimeout = -2;
        updateValid = false;
        gameManager.audioCourse.GetComponent<AudioSource>().time = 0;
        gameManager.audioCourse.GetComponent<AudioSource>().Pause();
        examSlider.GetComponent<Slider>().value = 0;
        playButton.GetComponent<Image>().sprite = Resources.Load("playcourse", typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// Toggles pause and resume and swaps the icon to match. Resuming from time 0 also scrolls the
    /// transcript back to the top.
    /// </summary>
    public void OnPlayClick()
    {
        if (isDownloading) return;
        if (gameManager.audioCourse.GetComponent<AudioSource>().isPlaying)
        {
            PauseAudio();
            playButton.GetComponent<Image>().sprite = Resources.Load("playcourse", typeof(Sprite)) as Sprite;
        }
        else
        {
            UnPauseAudio();
            if (gameManager.audioCourse.GetComponent<AudioSource>().time == 0)
                Common.ResetScrollPosition(englishScrollView);
            playButton.GetComponent<Image>().sprite = Resources.Load("pausecourse", typeof(Sprite)) as Sprite;
        }
    }

    private void MarkHighlight()
    {
        string s = "==";
        float second = gameManager.audioCourse.GetComponent<AudioSource>().time;
        if (second == 0) return;
        List<int> keys = new List<int>(dict.Keys);
        for (int i = keys.Count - 1; i >= 0; i--)
        {
            if (dict[keys[i]] > second) dict.Remove(keys[i]);
        }
        int maxKey = Common.GetMaxKeyFromDict(dict);
        int diffMarkers = (dict.Count - 1)*s.Length;
        int indexOfMarker = textOfEnglish.IndexOf(s, maxKey + diffMarkers);
        dict.Add(indexOfMarker - diffMarkers, second);
    }

    /// <summary>
    /// Steps back by a number of sentences when timings exist, or by a number of seconds otherwise.
    /// Unset preferences fall back to the first entry of Common's step tables. The result is
    /// clamped to the clip. For example, with time steps of 5, 30 s goes to 25 s.
    /// </summary>
    public void OnLastSentenceClick()
    {
        if (isDownloading) return;
        if (totalTime == 0) return;
        float second = 0;
        if (IsSentenceSteps())
        {
            int steps = PlayerPrefs.GetInt("CourseSentenceSteps");
            if (steps == 0) steps = Common.courseSentenceSteps[0];
            currentHeightlightIndex -= steps;
            if (currentHeightlightIndex < 0) return;
            second = seconds[currentHeightlightIndex];
        }
        else
        {
            int steps = PlayerPrefs.GetInt("CourseTimeSteps");
            if (steps == 0) steps = Common.courseTimeSteps[0];
            float time = gameManager.audioCourse.GetComponent<AudioSource>().time;
            second = time - steps;
        }
        // Clamped to the range 0 to the clip length before seeking, and the slider is updated to
        // match.
        if (second < 0) second = 0;
        if (second > gameManager.audioCourse.GetComponent<AudioSource>().clip.length)
            second = gameManager.audioCourse.GetComponent<AudioSource>().clip.length;
        gameManager.audioCourse.GetComponent<AudioSource>().time = second;
        percent = second/totalTime;
        examSlider.GetComponent<Slider>().value = percent;
    }

    /// <summary>
    /// Steps forward like OnLastSentenceClick. A sentence step that reaches the last timing index
    /// is ignored, because that entry only closes the sentence before it.
    /// </summary>
    public void OnNextSentenceClick()
    {
        if (isDownloading) return;
        if (totalTime == 0) return;
        float second = 0;
        if (IsSentenceSteps())
        {
            int steps = PlayerPrefs.GetInt("CourseSentenceSteps");
            if (steps == 0) steps = Common.courseSentenceSteps[0];
            currentHeightlightIndex += steps;
            if (currentHeightlightIndex >= seconds.Count - 1) return;
            second = seconds[currentHeightlightIndex];
        }
        else
        {
            int steps = PlayerPrefs.GetInt("CourseTimeSteps");
            if (steps == 0) steps = Common.courseTimeSteps[0];
            float time = gameManager.audioCourse.GetComponent<AudioSource>().time;
            second = time + steps;
        }
        if (second < 0) second = 0;
        if (second > gameManager.audioCourse.GetComponent<AudioSource>().clip.length)
            second = gameManager.audioCourse.GetComponent<AudioSource>().clip.length;
        gameManager.audioCourse.GetComponent<AudioSource>().time = second;
        percent = second/totalTime;
        examSlider.GetComponent<Slider>().value = percent;
    }

    /// <summary>
    /// Sentence stepping is used whenever the paper has timings.
    /// </summary>
    private bool IsSentenceSteps()
    {
        return positions.Count != 0;
    }

    /// <summary>
    /// Moves to the previous paper with a non-empty name and rebuilds the screen. Controls and word
    /// items are cleared afterwards, so each tab rebuilds its content for the new paper.
    /// </summary>
    public void OnLastExamClick()
    {
        if (isDownloading) return;
        if (paperIndex == 0) return;
        string[] examPapers = Common.GetListeningExamPapers(degree);
        SetBackwardPaperIndex(examPapers);
        order--;
        InitParams();
        SetControlsColor();
        SetScrollViewsVisibility();
        SetTexts();
        PlayScrollViewInAnimation();
        ClearControls();
        ClearWordItems();
    }

    public void OnNextExamClick()
    {
        if (isDownloading) return;
        int examLockedFrom = PlayerPrefs.GetInt("CourseLockedFrom");
        if (examLockedFrom == 0) examLockedFrom = 1;
        // Non-members at or past the lock index get the member prompt instead. Playing audio is
        // paused first, and that state is remembered in isPlayingOnVIPRegisterPops.
        if (!Common.IsVIP() && paperIndex >= examLockedFrom - 1)
        {
            isPlayingOnVIPRegisterPops = gameManager.audioCourse.GetComponent<AudioSource>().isPlaying;
            if (isPlayingOnVIPRegisterPops) OnPlayClick();
            string userType = PlayerPrefs.GetString("UserType");
            string description = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有课程。";
            ShowVIPRegister(description);
            return;
        }
        string[] examPapers = Common.GetListeningExamPapers(degree);
        // At the last paper nothing happens.
        if (paperIndex == examPapers.Length - 1) return;
        SetForwardPaperIndex(examPapers);
        order++;
        InitParams();
        SetControlsColor();
        SetScrollViewsVisibility();
        SetTexts();
        PlayScrollViewInAnimation();
        ClearControls();
        ClearWordItems();
    }
    
    /// <summary>
    /// Advances until a paper with a non-empty name or the last index is reached. For example,
    /// ["A", "", "C"] from 0 lands on 2.
    /// </summary>
    private void SetForwardPaperIndex(string[] examPapers)
    {
        while (true)
        {
            if (paperIndex == examPapers.Length - 1) break;
            paperIndex++;
            string name = examPapers[paperIndex];
            if (name != string.Empty) break;
        }
    }

    /// <summary>
    /// Mirror of SetForwardPaperIndex, walking toward index 0.
    /// </summary>
    private void SetBackwardPaperIndex(string[] examPapers)
    {
        while (true)
        {
            if (paperIndex == 0) break;
            paperIndex--;
            string name = examPapers[paperIndex];
            if (name != string.Empty) break;
        }
    }

    /// <summary>
    /// Commits the input field. In edit mode the note is replaced by the field's text. Otherwise
    /// the text is appended on a new line. Either way it is saved under GetNoteKey and flagged as
    /// edited and unsynced.
    /// </summary>
    public void OnNoteInputFieldEndEdit()
    {
        isNoteSynced = false;
        isNoteEdited = true;
        if (isNoteInEdit)
        {
            isNoteInEdit = false;
            string text = noteInputField.GetComponent<InputField>().text;
            noteText.GetComponent<Text>().text = text;
            noteInputField.GetComponent<InputField>().text = string.Empty;
            PlayerPrefs.SetString(GetNoteKey(), text);
            return;
        }
        string content = noteInputField.GetComponent<InputField>().text;
        noteInputField.GetComponent<InputField>().text = string.Empty;
        string noteContent = noteText.GetComponent<Text>().text;
        if (noteContent == string.Empty) noteContent = content;
        else noteContent = noteContent + "\n" + content;
        noteText.GetComponent<Text>().text = noteContent;
        PlayerPrefs.SetString(GetNoteKey(), noteContent);
    }

    /// <summary>
    /// Loads the current note into the input field, so the next end-edit replaces it instead of
    /// appending.
    /// </summary>
    public void OnNoteEditClick()
    {
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Course_NoteEdit");
        isNoteInEdit = true;
        string note = noteText.GetComponent<Text>().text;
        noteInputField.GetComponent<InputField>().text = note;
    }

    public void OnAllNoteClick()
    {
    }

    /// <summary>
    /// Sends the note to the server on request. Non-members get the prompt, and it returns when
    /// there is no user id, no note or no network. The reply is shown in red.
    /// </summary>
    public void OnSyncClick()
    {
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Course_Sync");
        if (!Common.IsVIP())
        {
            isPlayingOnVIPRegisterPops = gameManager.audioCourse.GetComponent<AudioSource>().isPlaying;
            string userType = PlayerPrefs.GetString("UserType");
            string description = "当前用户类型为" + Common.GetUserTypeName(userType) +
                                "用户，升级为会员用户可同步课程笔记至云服务器。";
            ShowVIPRegister(description);
            return;
        }
        string userId = PlayerPrefs.GetString("UserId");
        if (userId == string.Empty) return;
        string content = PlayerPrefs.GetString(GetNoteKey());
        if (content == "norecord")
        {
            string message = "尚未输入笔记。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = "无法连接到网络，同步笔记失败，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }
        // Marked synced before the reply arrives, so SyncNote on return does not send it again.
        isNoteSynced = true;
        content = Common.GetFormattedParamInUrl(content);
        string url = Common.GetCourseNoteSyncUrl(userId, degree, content);
        gameManager.GetComponent<Network>().GetFromWWW(url, "Red", SyncNote);
    }

    /// <summary>
    /// Runs on exit. It sends the note only when it was edited and not yet synced since the last
    /// edit.
    /// </summary>
    private void SyncNote()
    {
        string userId = PlayerPrefs.GetString("UserId");
        if (userId == string.Empty) return;
        string content = PlayerPrefs.GetString(GetNoteKey());
        if (content == "norecord") return;
        if (!isNoteEdited) return;
        if (isNoteSynced) return;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = "无法连接到网络，同步笔记失败，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.white, 50, 3f);
            return;
        }
        isNoteSynced = true;
        content = Common.GetFormattedParamInUrl(content);
        string url = Common.GetCourseNoteSyncUrl(userId, degree, content);
        gameManager.GetComponent<Network>().GetFromWWW(url, "Red", SyncNote);
    }

    /// <summary>
    /// Reply handler for both sync paths. A "success" reply shows a message in the colour passed
    /// through with the request.
    /// </summary>
    private void SyncNote(WWW www, string color)
    {
        string result = www.text.Trim();
        if (result == "success")
        {
            string message = "同步课程笔记成功！";
            if (color == "Red") Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            if (color == "White") Common.ShowMessage(gameManager.messageText, message, Color.white, 50, 3f);
        }
    }

    /// <summary>
    /// Ignored while the member prompt is showing. Otherwise it opens the settings panel and tells
    /// it whether sentence stepping applies.
    /// </summary>
    public void OnSettingsClick()
    {
        if (!IsClickValid()) return;
        Common.PlaySoundAudio("button_click");
        CourseSettings courseSettings = gameManager.courseSettingsPanel.GetComponent<CourseSettings>();
        courseSettings.gameManager = gameManager;
        courseSettings.displayFrom = display;
        courseSettings.isSentenceStep = IsSentenceSteps();
        courseSettings.Show();
    }

    private void ShowVIPRegister(string description)
    {
        VIPTipRegister tipRegister = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        tipRegister.gameManager = gameManager;
        tipRegister.from = display;
        tipRegister.displayFrom = display;
        tipRegister.SetTexts(description, 0.186f);
        tipRegister.PlayInAnimation();
    }

    /// <summary>
    /// Note key per paper, for example "ListeningExamNoteL42".
    /// </summary>
    private string GetNoteKey()
    {
        return display + "Note" + degree + paperIndex;
    }

    /// <summary>
    /// Handles back in layers: first the letter overlay closes, then the settings panel hides, then
    /// the notes tab saves its trimmed text and returns to the transcript, and any other tab
    /// returns to the transcript. Only from the transcript tab does the screen close.
    /// </summary>
    public void OnReturnClick()
    {
        if (!IsClickValid()) return;
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }
        CourseSettings courseSettings = gameManager.courseSettingsPanel.GetComponent<CourseSettings>();
        if (courseSettings.isShowing)
        {
            courseSettings.Hide();
            return;
        }
        if (option == "Note")
        {
            string noteContent = noteText.GetComponent<Text>().text.Trim();
            PlayerPrefs.SetString(GetNoteKey(), noteContent);
            OnEnglishClick();
            return;
        }

        if (option != "English")
        {
            OnEnglishClick();
            return;
        }
        // Full exit. It restores the music flag and the sleep setting and stops the Update work
        // before the per-paper state is cleared below.
        RestoreBackgroundMusic();
        Screen.sleepTimeout = -2;
        updateValid = false;
        // SyncNewWords writes and posts the list only for members, and only when it changed or the
        // server has not yet taken it.
        // SaveNewWords then stores the sorted list for everyone.
        SyncNewWords();
        SaveNewWords();
        // Runs after SaveNewWords and before ClearContainers, while the note and the sync flags
        // still belong to this paper.
        SyncNote();
        ClearControls();
        ClearContainers();
        ClearAnswerOptionButtons();
        ClearContainers();
        ClearWordItems();
        englishText.GetComponent<Text>().text = string.Empty;
        questionsText.GetComponent<Text>().text = string.Empty;
        questionText.GetComponent<Text>().text = string.Empty;
        gameManager.audioCourse.GetComponent<AudioSource>().Stop();
        gameManager.audioCourse.SetActive(false);
        gameManager.display = displayFrom;
        gameManager.SetRecorderAlpha();
        gameManager.AdjustRecordControlsPosition();
        // Achievements are submitted only when the score differs from the value taken on entry.
        scoreOut = PlayerPrefs.GetInt("Score");
        if (scoreIn != scoreOut)
        {
            gameManager.GetComponent<Network>().SubmitListeningExamAchievementToServer();
        }
        gameManager.GetComponent<Network>().SubmitPlayTimeStatToServer(startTime, "ListeningExam", degree);
        gameObject.transform.GetComponent<RectTransform>()
            .DOMoveX(-Screen.width/2, 0.3f)
            .OnComplete(() => { gameObject.SetActive(false); });
    }
    
    /// <summary>
    /// Empties every per-paper list and dictionary. It also nulls dictOriginWords and newWords, so
    /// their next read reloads them from the resource and PlayerPrefs. Changes to newWords
    /// therefore have to be saved before this runs.
    /// </summary>
    protected void ClearContainers()
    {
        seconds.Clear();
        positions.Clear();
        questions.Clear();
        dictAnswers.Clear();
        answerOptionsCurrentIndex.Clear();
        dict.Clear();
        positionsAnswerOptionButton.Clear();
        sbEnglishText.Remove(0, sbEnglishText.Length);
        words.Clear();
        wordNames.Clear();
        wordsCurrentCourse.Clear();
        positionsNewWords.Clear();
        dictNewWordsPosition.Clear();
        dictOriginWords.Clear();
        dictOriginWords = null;
        newWords.Clear();
        newWords = null;
    }

    /// <summary>
    /// Destroys every option button and empties both the rows and the outer list that the buttons
    /// share.
    /// </summary>
    protected void ClearAnswerOptionButtons()
    {
        for (int i = 0; i < answerOptionButtons.Count; i++)
        {
            List<GameObject> arr = answerOptionButtons[i];
            for (int j = 0; j < arr.Count; j++)
                Destroy(arr[j]);
            arr.Clear();
        }
        answerOptionButtons.Clear();
    }

    /// <summary>
    /// Empties the note, transcript and question texts, so ShowSectionCQuestions and the tabs
    /// refill them for the next paper.
    /// </summary>
    private void ClearControls()
    {
        noteText.GetComponent<Text>().text = string.Empty;
        noteInputField.GetComponent<InputField>().text = string.Empty;
        englishText.GetComponent<Text>().text = string.Empty;
        questionText.GetComponent<Text>().text = string.Empty;
        questionsText.GetComponent<Text>().text = string.Empty;
    }

    /// <summary>
    /// Blocks return and settings clicks while the member prompt panel is showing.
    /// </summary>
    private bool IsClickValid()
    {
        if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing) return false;
        return true;
    }
}
