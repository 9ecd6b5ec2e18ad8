/*
 * Runs a course reading screen. It loads a course's text and timestamp index from Resources, then
 * plays the course audio from one of three sources: bundled audio, a cached file on disk, or a
 * download. While the audio plays, it highlights the sentence being heard and marks the learner's
 * new words in a second colour. Four tabs switch between the text, a list of dictionary words
 * found in the course, saved "new sentences" and a note kept per course type. PlayInAnimation must
 * run first, because its InitParams fills positions, seconds, textOfCourse and the word lists that
 * nearly every other method reads. Update then polls download progress, the slider, the highlight,
 * the end of the track and the stop point of a replayed new sentence. On return, new words, new
 * sentences and the note are saved to PlayerPrefs and may be posted to a server.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using DG.Tweening;

/// <summary>
/// Screen controller whose GameObject slides in from the left in PlayInAnimation and out again in
/// OnReturnClick, then is deactivated.
/// </summary>
public class Course : MonoBehaviour {

	/// <summary>
	/// Supplies the audio sources, shared panels, message text and word totals; it must be assigned
	/// before PlayInAnimation or any word list getter runs.
	/// </summary>
	public GameManager gameManager;
	public GameObject headerText;
	public GameObject returnButton;
	public GameObject optionPanel;
	public GameObject englishButton;
	public GameObject newWordsButton;
	public GameObject newSentencesButton;
	public GameObject symbolGameButton;
	public GameObject wordGameButton;
	public GameObject listeningGameButton;
	public GameObject noteButton;
	public GameObject englishScrollView;
	public GameObject newWordsScrollView;
	public GameObject newSentencesScrollView;
	public GameObject newWordsImage;
	public GameObject newSentencesImage;
	public GameObject newWordsBottomPanel;
	public GameObject newWordsBookButton;
	public GameObject courseText;
	public GameObject noteScrollView;
	public GameObject noteText;
	public GameObject noteInputPanel;
	public GameObject noteInputField;
	public GameObject allNoteButton;
	public GameObject noteSyncButton;
	public GameObject noteEditButton;
	public GameObject courseSlider;
	public GameObject settingsButton;
	public GameObject newSentenceAddButton;
	public GameObject recorderButton;
	public GameObject recorderImage;
	public GameObject recordPlayButton;
	public GameObject playPanel;
	public GameObject playButton;
	public GameObject lastSentenceButton;
	public GameObject lastCourseButton;
	public GameObject nextSentenceButton;
	public GameObject nextCourseButton;
	public GameObject downloadProgressSlider;
	public GameObject downloadProgressText;
	public GameObject searchButton;
	public GameObject searchLetterButton;
	public GameObject searchLettersImage;
	public GameObject courseWordItemButton;
	public GameObject animatingSentence;
	public GameObject newSentenceItemImage;
	
	/// <summary>
	/// Character offsets into textOfCourse where each timed segment starts, parallel to seconds.
	/// The last entry only marks where the previous segment ends, so valid segment indexes run from
	/// 0 to Count - 2.
	/// </summary>
	public List<int> positions = new List<int>();
	/// <summary>
	/// Start time in whole seconds of each segment, at the same index as positions.
	/// </summary>
	public List<int> seconds = new List<int>();
	/// <summary>
	/// Scratch list, rebuilt on every highlight, of the new-word offsets in ascending order.
	/// </summary>
	public List<int> positionsNewWords = new List<int>();
	/// <summary>
	/// Maps each whole-word occurrence of a new word in textOfCourse, keyed by its character
	/// offset, to the match length.
	/// </summary>
	public Dictionary<int, int> dictNewWordsPosition = new Dictionary<int, int>();
	/// <summary>
	/// Segment indexes saved as new sentences for the current course. The list is shared by
	/// reference with the sentence items and is written back to PlayerPrefs by SyncNewSentences.
	/// </summary>
	public List<int> newSentenceIndexes = new List<int>();
	/// <summary>
	/// Course body that follows the '^' in the course resource; all offsets in positions and
	/// dictNewWordsPosition index into this string.
	/// </summary>
	public string textOfCourse;
	/// <summary>
	/// Text before the '^', filled only by InitCourseTexts.
	/// </summary>
	public string textOfQuestions;
	/// <summary>
	/// Display name handed back to gameManager.display when the screen is left.
	/// </summary>
	public string displayFrom;
	/// <summary>
	/// Active tab, one of "English", "NewWords", "NewSentences" or "Note"; it controls tab colours
	/// and whether UpdateOnNewSentencePlay acts.
	/// </summary>
	public string option;
	/// <summary>
	/// Prefix for resource names, PlayerPrefs keys, course names and the course list from
	/// Common.GetCourses.
	/// </summary>
	public string courseType;
	/// <summary>
	/// Zero-based course number; the header shows it plus one.
	/// </summary>
	public int courseIndex;
	private Regex regex = new Regex(@"\[[^\]]*\]");
	/// <summary>
	/// Reused builder for the highlighted text, so each highlight refresh does not allocate a new
	/// one.
	/// </summary>
	private StringBuilder sbCourseText = new StringBuilder();
	/// <summary>
	/// Segment whose replay is being watched; playback pauses once the audio time passes
	/// seconds[this + 1].
	/// </summary>
	public int currentNewSentenceIndexPlaying;
	/// <summary>
	/// Audio time saved when entering the new-sentences tab and restored when returning to the text
	/// tab.
	/// </summary>
	public float savedAudioCourseTime;
	public float percent;
	/// <summary>
	/// Clip length rounded down to whole seconds. A value of 0 means it is not known yet, and the
	/// slider, the sentence-step buttons and the end-of-track check then do nothing.
	/// </summary>
	public float totalTime;
	/// <summary>
	/// Name this screen writes to gameManager.display and passes to panels it opens, so they know
	/// where to return.
	/// </summary>
	private string display = "Course";
	private Regex regexWord = new Regex(" [A-Za-z]+ ");
	public List<GameObject> wordItems = new List<GameObject>();
	public List<GameObject> searchLetterButtons = new List<GameObject>();
	public List<GameObject> newSentenceItems = new List<GameObject>();
	/// <summary>
	/// True while playback should drive the slider, highlight and end-of-track checks; pausing or
	/// stopping clears it.
	/// </summary>
	public bool updateValid;
	/// <summary>
	/// Index of the highlighted segment, or -1 when none; the sentence-step and add-sentence
	/// buttons start from it.
	/// </summary>
	private int currentHeightlightIndex;
	/// <summary>
	/// Frame counter so the slider is refreshed only every 100th frame.
	/// </summary>
	private int countSliderUpdate;
	/// <summary>
	/// Frame counter so the highlight is refreshed only every 10th frame.
	/// </summary>
	private int countTextUpdate;
	/// <summary>
	/// True from the start of an audio download until the request finishes; most tab and playback
	/// handlers return early while it is set.
	/// </summary>
	public bool isDownloading;
	/// <summary>
	/// Records whether audio was playing when a VIP prompt opened.
	/// </summary>
	public bool isPlayingOnVIPRegisterPops;
	/// <summary>
	/// Request for the download in progress, read each frame for its progress; it is null outside a
	/// download.
	/// </summary>
	private WWW wwwDownload;
	/// <summary>
	/// Counts entries into the note tab since the last InitParams, so the stored note is loaded
	/// only on the first entry.
	/// </summary>
	private int countInNote;
	/// <summary>
	/// True after the edit button was pressed, so the next end-of-edit replaces the whole note
	/// instead of appending a line.
	/// </summary>
	private bool isNoteInEdit;
	/// <summary>
	/// Set once the note has been sent, so SyncNote does not send it again.
	/// </summary>
	private bool isNoteSynced;
	/// <summary>
	/// Set when the note input is committed, so SyncNote only uploads a note that changed on this
	/// screen.
	/// </summary>
	private bool isNoteEdited;
	/// <summary>
	/// True while the letter picker for the word list is open; several buttons then close it
	/// instead of doing their own action.
	/// </summary>
	public bool isSearchImageShowing;
	/// <summary>
	/// Last serialised new-word string, kept so SyncNewWordsCallback can mark exactly that string
	/// as synced.
	/// </summary>
	private string newWordsString;
	
	/// <summary>
	/// Sizes the return button relative to the screen width once, when the component starts.
	/// </summary>
	void Start() {
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
	}
	
	/// <summary>
	/// Each frame runs the download progress, slider, highlight, end-of-track and new-sentence stop
	/// checks in turn; each check returns early when its own condition is not met.
	/// </summary>
	protected void Update() {
		UpdateDownloadProgess();
		UpdateCourseSlider();
		UpdateCourseTextInTime();
		UpdateOnPlayEnd();
		UpdateOnNewSentencePlay();
	}
	
	/// <summary>
	/// Static, so the loaded word table is shared by every Course instance and outlives a single
	/// visit until ClearContainers empties it.
	/// </summary>
	private static List<string[]> m_Words;
	/// <summary>
	/// Each entry is one record from the ProdWords resource, split into its '$'-separated fields.
	/// </summary>
	public List<string[]> words {
		get {
			if (m_Words == null) {
				m_Words = new List<string[]>();
			}
			return m_Words;
		}
	}
	
	/// <summary>
	/// Word column of each record in words, kept at the same index for fast Contains checks.
	/// </summary>
	private static List<string> m_WordNames;
	public List<string> wordNames {
		get {
			if (m_WordNames == null) {
				m_WordNames = new List<string>();
			}
			return m_WordNames;
		}
	}
	
	/// <summary>
	/// Sorted list of distinct dictionary words found in the current course text, as built by
	/// InitWordsCurrentCourse.
	/// </summary>
	private static List<string> m_WordsCurrentCourse;
	public List<string> wordsCurrentCourse {
		get {
			if (m_WordsCurrentCourse == null) {
				m_WordsCurrentCourse = new List<string>();
			}
			return m_WordsCurrentCourse;
		}
	}
	
	/// <summary>
	/// Maps a form of a word found in text to the dictionary word it belongs to, loaded lazily and
	/// kept static until ClearContainers sets it to null.
	/// </summary>
	private static Dictionary<string, string> m_DictOriginWords;
	public Dictionary<string, string> dictOriginWords {
		get {
			if (m_DictOriginWords == null) {
				m_DictOriginWords = new Dictionary<string, string>();
				string content = ((TextAsset)Resources.Load("OriginWords/OriginWordsCourse")).text;
				// The resource holds entries separated by '|', each written as key-value with a
				// '-' between. Every non-blank entry must contain a '-', or reading index 1
				// throws.
				string[] lines = content.Trim().Split('|');
				for (int i = 0; i < lines.Length; i++) {
					if (lines[i].Trim() == string.Empty) {
						continue;
					}
					string key = lines[i].Split('-')[0].Trim();
					string value = lines[i].Split('-')[1].Trim();
					// An entry is kept only if its target is in gameManager.wordsTotal and the key
					// is not already present, so the first entry for a key wins.
					if (gameManager.wordsTotal.Contains(value) && !dictOriginWords.ContainsKey(key)) {
						dictOriginWords.Add(key, value);
					}
				}
			}
			return m_DictOriginWords;
		}
		// Setting null, as ClearContainers does, makes the next read reload the resource.
		set {
			m_DictOriginWords = value;
		}
	}
	
	/// <summary>
	/// Learner's new-word book, shared static and handed by reference to word items, the new-words
	/// panel and the game modes, so their edits show here.
	/// </summary>
	private static List<string> m_NewWords;
	public List<string> newWords {
		get {
			if (m_NewWords == null) {
				m_NewWords = new List<string>();
				// Stored as a '|'-joined string under "NewWordsCourse"; empty pieces from leading,
				// trailing or doubled separators are skipped.
				string newWordsString = PlayerPrefs.GetString("NewWordsCourse");
				if (newWordsString != string.Empty) {
					string[] items = newWordsString.Split('|');
					for (int i = 0; i < items.Length; i++) {
						if (items[i] == string.Empty) {
							continue;
						}
						m_NewWords.Add(items[i]);
					}
				}
				m_NewWords.Sort();
			}
			return m_NewWords;
		}
		set {
			m_NewWords = value;
		}
	}
	
	/// <summary>
	/// Builds a new array on each access; its order gives the left-to-right order of the tabs.
	/// </summary>
	GameObject[] optionButtons {
		get {
			return new GameObject[] {
				englishButton,
				newWordsButton,
				newSentencesButton,
				noteButton
			};
		}
	}
	
	/// <summary>
	/// Reloads the whole word table; it runs on every course change because InitParams calls it.
	/// </summary>
	public void InitWordContainers() {
		words.Clear();
		wordNames.Clear();
		string content = ((TextAsset)Resources.Load("ProdWords")).text;
		// Records are split on '#' and fields on '$'. Every record is added, even one without the
		// word field, so words[i] and wordNames[i] always refer to the same record.
		string[] lines = content.Trim().Split(new char[] {'#'});
		int indexOfWord = Common.indexOfWord;
		for (int i = 0; i < lines.Length; i++) {
			string[] items = lines[i].Split(new char[] {'$'});
			words.Add(items);
			string wordName = items[indexOfWord];
			wordNames.Add(wordName);
		}
	}
	
	/// <summary>
	/// Resolves a form through dictOriginWords to its dictionary word, then returns the first
	/// record whose word column matches exactly, or null if none does.
	/// </summary>
	public string[] GetWordDetail(string word) {
		string originWord = word;
		if (dictOriginWords.ContainsKey(word)) {
			originWord = dictOriginWords[word];
		}
		int indexOfWord = Common.indexOfWord;
		for (int i = 0; i < words.Count; i++) {
			string[] items = words[i];
			if (originWord == items[indexOfWord]) {
				return items;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Collects the distinct course words that can be looked up in the dictionary, in sorted order.
	/// </summary>
	public void InitWordsCurrentCourse() {
		wordsCurrentCourse.Clear();
		MatchCollection mc = Common.regexWord.Matches(textOfCourse);
		string wordInCourse, originWord = string.Empty;
		for (int i = 0; i < mc.Count; i++) {
			wordInCourse = ((Capture)mc[i]).Value.Trim();
			// Words shorter than three letters are ignored.
			if (wordInCourse.Length < 3) {
				continue;
			}
			if (wordInCourse == "section" || wordInCourse == "Section" || wordInCourse == "sections") {
				continue;
			}
			if (Common.wordsExcluded.Contains(wordInCourse)) {
				continue;
			}
			if (wordsCurrentCourse.Contains(wordInCourse)) {
				continue;
			}
			if (wordNames.Contains(wordInCourse)) {
				wordsCurrentCourse.Add(wordInCourse);
			} else if (wordNames.Contains(wordInCourse.ToLower()) && !wordsCurrentCourse.Contains(wordInCourse.ToLower())) {
				wordsCurrentCourse.Add(wordInCourse.ToLower());
			} else {
				// Reset on each pass so a mapping found for an earlier word cannot carry over.
				originWord = string.Empty;
				if (dictOriginWords.ContainsKey(wordInCourse)) {
					originWord = dictOriginWords[wordInCourse];
				} else if (dictOriginWords.ContainsKey(wordInCourse.ToLower())) {
					originWord = dictOriginWords[wordInCourse.ToLower()];
				}
				// The form as it appears in the text is stored, not its dictionary word;
				// GetWordDetail resolves it again when the list items are built.
				if (wordNames.Contains(originWord) && !wordsCurrentCourse.Contains(wordInCourse)) {
					wordsCurrentCourse.Add(wordInCourse);
				}
			}
		}
		wordsCurrentCourse.Sort();
	}
	
	/// <summary>
	/// Records where each new word and its variants occur as whole words, so MarkNewWordsEnglish
	/// can colour them.
	/// </summary>
	private void InitDictNewWordsPosition() {
		dictNewWordsPosition.Clear();
		List<string> allNewWords = GetAllNewWords();
		for (int i = 0; i < allNewWords.Count; i++) {
			string wordName = allNewWords[i];
			// Each variant is used directly as the regex pattern.
			Regex reg = new Regex(wordName);
			MatchCollection matches = reg.Matches(textOfCourse);
			for (int j = 0; j < matches.Count; j++) {
				int index = ((Capture)matches[j]).Index;
				int length = ((Capture)matches[j]).Length;
				// A match with a letter just before it is part of a longer word and is skipped;
				// this check only runs for matches that start after the second character.
				if (index > 1 && Common.IsLetter(textOfCourse[index - 1])) {
					continue;
				}
				// A match with a letter just after it is skipped; this check only runs when the
				// match ends before the last character of the text.
				if (index + length < textOfCourse.Length - 1 && Common.IsLetter(textOfCourse[index + length])) {
					continue;
				}
				// The first variant to claim an offset keeps it, and variants come in descending
				// order from GetAllNewWords.
				if (!dictNewWordsPosition.ContainsKey(index)) {
					dictNewWordsPosition.Add(index, length);
				}
			}
		}
	}
	
	/// <summary>
	/// Expands each new word into itself, every dictOriginWords key that maps to it, the form
	/// returned by Common.GetWordUpperFirstLetter and every key that maps to that form. The result
	/// is deduplicated and sorted in descending order.
	/// </summary>
	private List<string> GetAllNewWords() {
		List<string> words = new List<string>();
		for (int i = 0; i < newWords.Count; i++) {
			string word = newWords[i];
			if (!words.Contains(word)) {
				words.Add(word);
			}
			// Scans the whole dictionary for each new word, so the cost grows with new words times
			// dictionary size.
			foreach (KeyValuePair<string, string> pair in dictOriginWords) {
				if (pair.Value == word && !words.Contains(pair.Key)) {
					words.Add(pair.Key);
				}
			}
			word = Common.GetWordUpperFirstLetter(word);
			if (!words.Contains(word)) {
				words.Add(word);
			}
			foreach (KeyValuePair<string, string> pair in dictOriginWords) {
				if (pair.Value == word && !words.Contains(pair.Key)) {
					words.Add(pair.Key);
				}
			}
		}
		// Sorting then reversing gives descending order, which puts a longer word such as
		// "running" ahead of its prefix "run".
		words.Sort();
		words.Reverse();
		return words;
	}
	
	/// <summary>
	/// Reads this course's saved segment indexes from "NewSentences" plus the course name. An empty
	/// value yields no indexes, and a non-numeric piece makes int.Parse throw.
	/// </summary>
	private void InitNewSentenceIndexes() {
		newSentenceIndexes.Clear();
		string indexesString = PlayerPrefs.GetString("NewSentences" + GetCourseName(courseIndex));
		string[] arr = indexesString.Split('|');
		for (int i = 0; i < arr.Length; i++) {
			if (arr[i] == string.Empty) {
				continue;
			}
			newSentenceIndexes.Add(int.Parse(arr[i]));
		}
	}
	
	/// <summary>
	/// Sets the Chinese labels and pixel font sizes. It also empties the note text and input, which
	/// SetNoteText refills on the first entry to the note tab.
	/// </summary>
	private void SetTexts() {
		headerText.GetComponent<Text>().text = GetHeaderText();
		Common.SetFontSize(headerText, 0.63f);
		englishButton.GetComponentInChildren<Text>().text = "原文";
		Common.SetFontSizeByPixel(englishButton, 55);
		newWordsButton.GetComponentInChildren<Text>().text = "单词";
		Common.SetFontSizeByPixel(newWordsButton, 55);
		newSentencesButton.GetComponentInChildren<Text>().text = "生句";
		Common.SetFontSizeByPixel(newSentencesButton, 55);
		noteButton.GetComponentInChildren<Text>().text = "笔记";
		Common.SetFontSizeByPixel(noteButton, 55);
		wordGameButton.GetComponentInChildren<Text>().text = "生词单词闯关";
		Common.SetFontSizeByPixel(wordGameButton, 53);
		listeningGameButton.GetComponentInChildren<Text>().text = "生词听力闯关";
		Common.SetFontSizeByPixel(listeningGameButton, 53);
		symbolGameButton.GetComponentInChildren<Text>().text = "生词音标闯关";
		Common.SetFontSizeByPixel(symbolGameButton, 53);
		Common.SetFontSize(listeningGameButton, 0.41f);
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
		SetNewWordsBookButtonText();
	}
	
	/// <summary>
	/// Label shows the current size of the shared newWords list.
	/// </summary>
	public void SetNewWordsBookButtonText() {
		newWordsBookButton.GetComponentInChildren<Text>().text = "生词本(" + newWords.Count + ")";
		Common.SetFontSizeByPixel(newWordsBookButton, 53);
	}
	
	/// <summary>
	/// For the two course types named in the switch, a title from Common.GetCourses is appended
	/// after the course number; other types show only the number.
	/// </summary>
	private string GetHeaderText() {
		string text = string.Empty;
		switch (courseType) {
		case "Oral8000":
		case "OralTravel":
			text = "课程" + (courseIndex + 1) + " " + Common.GetCourses(courseType)[courseIndex];
			break;
		default:
			text = "课程" + (courseIndex + 1);
			break;
		}
		return text;
	}
	
	/// <summary>
	/// Parses a course resource of the form "pos-sec,pos-sec,...^body". For example,
	/// "0-0,120-7,260-15^..." gives positions [0,120,260] and seconds [0,7,15]: segment 1 starts at
	/// character 120 and 7 seconds in.
	/// </summary>
	private void InitContainers() {
		positions.Clear();
		seconds.Clear();
		string content = ((TextAsset)Resources.Load("CourseText/" + courseType + courseIndex)).text;
		// Everything before the first '^' is the timestamp index; the trimmed text after it
		// becomes textOfCourse, so the offsets count from the trimmed body.
		string textOfIndex = content.Trim().Substring(0, content.IndexOf('^')).Trim();
		textOfCourse = content.Substring(content.IndexOf("^") + 1).Trim();
		string[] items = textOfIndex.Split(',');
		for (int i = 0; i < items.Length; i++) {
			// Every comma-separated item must be two integers joined by '-', or int.Parse or the
			// index access throws.
			int position = int.Parse(items[i].Split('-')[0]);
			int second = int.Parse(items[i].Split('-')[1]);
			positions.Add(position);
			seconds.Add(second);
		}
	}
	
	/// <summary>
	/// Splits the same resource on '^' into questions and body text. It does not parse timestamps
	/// or touch positions and seconds.
	/// </summary>
	public void InitCourseTexts() {
		string content = ((TextAsset)Resources.Load("CourseText/" + courseType + courseIndex)).text;
		string[] originText = content.Trim().Split(new char[] {'^'});
		textOfQuestions = originText[0].Trim();
		textOfCourse = originText[1].Trim();
	}
	
	/// <summary>
	/// Resets playback and UI state, then rebuilds all per-course data; it runs on first entry and
	/// on every course change.
	/// </summary>
	private void InitParams() {
		updateValid = false;
		isDownloading = false;
		totalTime = 0f;
		countSliderUpdate = 0;
		currentHeightlightIndex = -1;
		// Rewinds and stops the shared course audio so a previous course does not keep playing
		// under the new text.
		gameManager.audioCourse.GetComponent<AudioSource>().time = 0f;
		gameManager.audioCourse.GetComponent<AudioSource>().Stop();
		courseSlider.GetComponent<Slider>().value = 0;
		courseText.GetComponent<Text>().text = string.Empty;
		recorderButton.SetActive(false);
		recorderImage.SetActive(false);
		recordPlayButton.SetActive(false);
		isNoteEdited = false;
		isNoteInEdit = false;
		countInNote = 0;
		ClearWordItems();
		// Order matters here. InitContainers sets textOfCourse, which the word scans need, and
		// InitWordContainers fills wordNames before InitWordsCurrentCourse filters against it.
		InitContainers();
		InitWordContainers();
		InitWordsCurrentCourse();
		InitDictNewWordsPosition();
		InitNewSentenceIndexes();
	}
	
	/// <summary>
	/// Splits the option panel width evenly among the four tabs at full panel height. For example,
	/// a width of 1080 gives tabs 270 wide at x = 0, 270, 540 and 810.
	/// </summary>
	public void InitOptionButtonPositions() {
		float dw = optionPanel.GetComponent<RectTransform>().rect.width;
		float dh = optionPanel.GetComponent<RectTransform>().rect.height;
		float optionButtonWidth = dw / optionButtons.Length;
		float optionButtonHeight = dh;
		for (int i = 0; i < optionButtons.Length; i++) {
			GameObject button = optionButtons[i];
			button.SetActive(true);
			RectTransform rt = button.GetComponent<RectTransform>();
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, optionButtonWidth);
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, optionButtonHeight);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, i * optionButtonWidth, optionButtonWidth);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, optionButtonHeight);
		}
	}
	
	/// <summary>
	/// Lays out the five playback buttons in a row. The centre play button is 0.65 of the panel
	/// height and the others are 0.55, with equal gaps between them.
	/// </summary>
	private void InitAudioControlButtonSize() {
		GameObject[] buttons = new GameObject[] {lastCourseButton, lastSentenceButton, playButton, nextSentenceButton, nextCourseButton};
		float height = playPanel.GetComponent<RectTransform>().rect.height;
		float spaceWidth = playPanel.GetComponent<RectTransform>().rect.width;
		float sliderHeight = courseSlider.GetComponent<RectTransform>().rect.height;
		float width, height1, widthSpaceNeeded = 0;
		float ratio1 = 0.65f;
		float ratio2 = 0.55f;
		for (int i = 0; i < buttons.Length; i++) {
			if (i == 2) {
				width = height * ratio1;
				height1 = width;
			} else {
				width = height * ratio2;
				height1 = width;
			}
			widthSpaceNeeded += height1;
			RectTransform rt = buttons[i].GetComponent<RectTransform>();
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height1);
		}
		// Example with a panel 200 high and 1080 wide: play is 130, the others 110, together 570,
		// so each of the six gaps is (1080 - 570) / 6 = 85.
		float space = (spaceWidth - widthSpaceNeeded) / (buttons.Length + 1);
		float space1 = space;
		width = buttons[0].GetComponent<RectTransform>().rect.height;
		// Lifts the smaller buttons so their centres roughly match the play button's. With side
		// buttons 110 high, top = (0.65/0.55 - 1) * 55 + 11, about 21, giving a centre near 76,
		// against 13 + 65 = 78 for play.
		float top = (ratio1 / ratio2 - 1) * width / 2 + width / 10;
		for (int i = 0; i < buttons.Length; i++) {
			// The size was set square in the first loop, so reading width into height1 and height
			// into width gives the same numbers.
			height1 = buttons[i].GetComponent<RectTransform>().rect.width;
			width = buttons[i].GetComponent<RectTransform>().rect.height;
			RectTransform rt = buttons[i].GetComponent<RectTransform>();
			if (i < 2) {
				rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, space + (space + height1) * i, height1);
				rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, top, width);
			} else if (i == 2) {
				// Play is centred on the panel: 540 - 65 = 475 in the example.
				rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, spaceWidth / 2 - height1 / 2, height1);
				rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, width / 10, width);
			} else {
				// Buttons after play skip two side slots plus one slot as wide as play. With the
				// example numbers, button 3 sits at 85 + 390 + 215 = 690 and button 4 at 885.
				rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, space + (space + height1) * 2 + (space + height1 * ratio1 / ratio2) + (space + height1) * (i - 3), height1);
				rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, top, width);
			}
		}
	}
	
	/// <summary>
	/// Colours the tab backgrounds to mark the active one. In night mode both colours are
	/// Common.colorNight, so the backgrounds look the same; an unknown option changes nothing.
	/// </summary>
	private void SetOptionButtons() {
		int nightMode = PlayerPrefs.GetInt("NightMode");
		Color activeColor = (nightMode == 1) ? Common.colorNight : Common.colorTextPink;
		Color inactiveColor =  (nightMode == 1) ? Common.colorNight : Common.colorGray;
		if (option == "English") {
			englishButton.GetComponent<Image>().color = activeColor;
			newWordsButton.GetComponent<Image>().color = inactiveColor;
			newSentencesButton.GetComponent<Image>().color = inactiveColor;
			noteButton.GetComponent<Image>().color = inactiveColor;
		}
		if (option == "NewWords") {
			englishButton.GetComponent<Image>().color = inactiveColor;
			newWordsButton.GetComponent<Image>().color = activeColor;
			newSentencesButton.GetComponent<Image>().color = inactiveColor;
			noteButton.GetComponent<Image>().color = inactiveColor;
		}
		if (option == "NewSentences") {
			englishButton.GetComponent<Image>().color = inactiveColor;
			newWordsButton.GetComponent<Image>().color = inactiveColor;
			newSentencesButton.GetComponent<Image>().color = activeColor;
			noteButton.GetComponent<Image>().color = inactiveColor;
		}
		if (option == "Note") {
			englishButton.GetComponent<Image>().color = inactiveColor;
			newWordsButton.GetComponent<Image>().color = inactiveColor;
			newSentencesButton.GetComponent<Image>().color = inactiveColor;
			noteButton.GetComponent<Image>().color = activeColor;
		}
	}
	
	/// <summary>
	/// Turns background music off in gameManager's state only, without touching the stored
	/// preference, so RestoreBackgroundMusic can bring it back.
	/// </summary>
	private void StopBackgroundMusic() {
		if (gameManager.backgroundMusic == "Off") {
			return;
		}
		gameManager.backgroundMusic = "Off";
		gameManager.audioBackground.GetComponent<AudioSource>().Stop();
		gameManager.audioBackground.SetActive(false);
	}
	
	/// <summary>
	/// Sets the in-memory flag back to "On" unless the saved preference is "Off"; it does not
	/// restart the background audio source itself.
	/// </summary>
	private void RestoreBackgroundMusic() {
		string backgroundMusic = PlayerPrefs.GetString("BackgroundMusic");
		if (backgroundMusic == "Off") {
			return;
		}
		gameManager.backgroundMusic = "On";
	}
	
	/// <summary>
	/// Applies the night or day theme to every control of this screen and is rerun on each tab
	/// switch. It ends by recolouring the tabs and the word items, so both follow the current
	/// theme.
	/// </summary>
	public void SetControlsColor() {
		int nightMode = PlayerPrefs.GetInt("NightMode");
		if (nightMode == 1) {
			gameObject.GetComponent<Image>().color = Common.colorNight;
			englishScrollView.GetComponent<Image>().color = Common.colorNight;
			newWordsScrollView.GetComponent<Image>().color = Common.colorNight;
			newSentencesScrollView.GetComponent<Image>().color = Common.colorNight;
			newWordsBottomPanel.GetComponent<Image>().color = Common.colorNight;
			noteScrollView.GetComponent<Image>().color = Common.colorNight;
			playPanel.GetComponent<Image>().color = Common.colorNight;
			returnButton.GetComponent<Image>().sprite = Resources.Load("narrow_white", typeof(Sprite)) as Sprite;
			Common.ResetAlpha(returnButton, 0.5f);
			Common.ResetAlpha(settingsButton, 0.5f);
			Common.ResetAlpha(newSentenceAddButton, 0.5f);
			headerText.GetComponent<Text>().color = Common.colorTextWhite;
			courseText.GetComponent<Text>().color = Common.colorTextWhite;
			noteText.GetComponent<Text>().color = Common.colorTextWhite;
			downloadProgressText.GetComponent<Text>().color = Common.colorTextWhite;
			Common.ResetTextAlpha(headerText.GetComponent<Text>(), 0.7f);
			Common.ResetTextAlpha(courseText.GetComponent<Text>(), 0.7f);
			settingsButton.GetComponent<Image>().sprite = Resources.Load("menu1", typeof(Sprite)) as Sprite;
			newSentenceAddButton.GetComponent<Image>().sprite = Resources.Load("newword4", typeof(Sprite)) as Sprite;
			downloadProgressSlider.GetComponentInChildren<Image>().color = Common.colorTextWhite;
			downloadProgressSlider.GetComponent<Slider>().fillRect.GetComponentInChildren<Image>().color = Color.green;
			courseSlider.GetComponentInChildren<Image>().color = Common.colorTextWhite;
			courseSlider.GetComponent<Slider>().fillRect.GetComponentInChildren<Image>().color = Color.green;
			recorderButton.GetComponentInChildren<Text>().color = Common.colorTextWhite;
			recordPlayButton.GetComponentInChildren<Text>().color = Common.colorTextWhite;
			recorderImage.GetComponent<Image>().sprite = Resources.Load("recorder2", typeof(Sprite)) as Sprite;
			Common.ResetTextAlpha(englishButton.GetComponentInChildren<Text>(), 0.5f);
			Common.ResetTextAlpha(newWordsButton.GetComponentInChildren<Text>(), 0.5f);
			Common.ResetTextAlpha(newSentencesButton.GetComponentInChildren<Text>(), 0.5f);
			Common.ResetTextAlpha(noteButton.GetComponentInChildren<Text>(), 0.5f);
			Common.ResetTextAlpha(recorderButton.GetComponentInChildren<Text>(), 0.7f);
			Common.ResetTextAlpha(recordPlayButton.GetComponentInChildren<Text>(), 0.7f);
			Common.ResetAlpha(recorderImage, 0.7f);
			Common.ResetAlpha(playButton, 0.5f);
			Common.ResetAlpha(lastCourseButton, 0.5f);
			Common.ResetAlpha(nextCourseButton, 0.5f);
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
		} else {
			gameObject.GetComponent<Image>().color = Common.colorReadingBG;
			englishScrollView.GetComponent<Image>().color = Common.colorReadingBG;
			newWordsScrollView.GetComponent<Image>().color = Common.colorReadingBG;
			newSentencesScrollView.GetComponent<Image>().color = Common.colorReadingBG;
			newWordsBottomPanel.GetComponent<Image>().color = Common.colorReadingBG;
			noteScrollView.GetComponent<Image>().color = Common.colorReadingBG;
			playPanel.GetComponent<Image>().color = Common.colorReadingBG;
			returnButton.GetComponent<Image>().sprite = Resources.Load("narrow_pink", typeof(Sprite)) as Sprite;
			Common.ResetAlpha(returnButton, 1f);
			Common.ResetAlpha(settingsButton, 1f);
			Common.ResetAlpha(newSentenceAddButton, 1f);
			headerText.GetComponent<Text>().color = Common.colorTextPink;
			courseText.GetComponent<Text>().color = Common.colorDefaultText;
			noteText.GetComponent<Text>().color = Common.colorTextPink;
			downloadProgressText.GetComponent<Text>().color = Common.colorTextPink;
			Common.ResetTextAlpha(headerText.GetComponent<Text>(), 1f);
			Common.ResetTextAlpha(courseText.GetComponent<Text>(), 0.76f);
			settingsButton.GetComponent<Image>().sprite = Resources.Load("menu2", typeof(Sprite)) as Sprite;
			newSentenceAddButton.GetComponent<Image>().sprite = Resources.Load("newword3", typeof(Sprite)) as Sprite;
			downloadProgressSlider.GetComponentInChildren<Image>().color = Common.colorTextPink;
			downloadProgressSlider.GetComponent<Slider>().fillRect.GetComponentInChildren<Image>().color = Common.colorPartYellow;
			courseSlider.GetComponentInChildren<Image>().color = Common.colorTextPink;
			courseSlider.GetComponent<Slider>().fillRect.GetComponentInChildren<Image>().color = Common.colorPartYellow;
			recorderButton.GetComponentInChildren<Text>().color = Common.colorTextPink;
			recordPlayButton.GetComponentInChildren<Text>().color = Common.colorTextPink;
			recorderImage.GetComponent<Image>().sprite = Resources.Load("recorder1", typeof(Sprite)) as Sprite;
			Common.ResetTextAlpha(englishButton.GetComponentInChildren<Text>(), 1f);
			Common.ResetTextAlpha(newWordsButton.GetComponentInChildren<Text>(), 1f);
			Common.ResetTextAlpha(newSentencesButton.GetComponentInChildren<Text>(), 1f);
			Common.ResetTextAlpha(noteButton.GetComponentInChildren<Text>(), 1f);
			Common.ResetTextAlpha(recorderButton.GetComponentInChildren<Text>(), 1f);
			Common.ResetTextAlpha(recordPlayButton.GetComponentInChildren<Text>(), 1f);
			Common.ResetAlpha(recorderImage, 1f);
			Common.ResetAlpha(playButton, 1f);
			Common.ResetAlpha(lastCourseButton, 1f);
			Common.ResetAlpha(nextCourseButton, 1f);
			Common.ResetAlpha(lastSentenceButton, 1f);
			Common.ResetAlpha(nextSentenceButton, 1f);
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
			Common.ResetTextAlpha(allNoteButton.GetComponentInChildren<Text>(), 0.5f);
			Common.ResetTextAlpha(noteSyncButton.GetComponentInChildren<Text>(), 1f);
			Common.ResetTextAlpha(noteEditButton.GetComponentInChildren<Text>(), 1f);
		}
		SetOptionButtons();
		SetWordItemsColor();
	}
	
	/// <summary>
	/// Each word item recolours itself through its own SetImageColor.
	/// </summary>
	private void SetWordItemsColor() {
		for (int i = 0; i < wordItems.Count; i++) {
			wordItems[i].GetComponent<CourseWordItemButton>().SetImageColor();
		}
	}
	
	/// <summary>
	/// Places the three game buttons, each width / 3.5 wide and 90% of the panel height, with four
	/// equal gaps. For example, a width of 1050 gives buttons 300 wide with gaps of 37.5, at x =
	/// 37.5, 375 and 712.5.
	/// </summary>
	private void SetNewWordsBottomButtonsPosition() {
		GameObject[] buttons = new GameObject[] {symbolGameButton, wordGameButton, listeningGameButton};
		float dw = newWordsBottomPanel.GetComponent<RectTransform>().rect.width;
		float dh = newWordsBottomPanel.GetComponent<RectTransform>().rect.height;
		float buttonWidth = dw / 3.5f;
		float buttonHeight = dh * 0.9f;
		float space = (dw - buttonWidth * 3) / 4;
		float top = (dh - buttonHeight) / 2;
		for (int i = 0; i < buttons.Length; i++) {
			RectTransform rt = buttons[i].GetComponent<RectTransform>();
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (space + buttonWidth) * i + space, buttonWidth);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, top, buttonHeight);
		}
	}

	/// <summary>
	/// Entry point for showing a course. It resets to the text tab, silences background music,
	/// rebuilds the data and layout, and slides the panel in from off-screen left over 0.3 seconds;
	/// PlayScrollViewInAnimation then picks the audio source.
	/// </summary>
	public void PlayInAnimation() {
		gameManager.display = display;
		option = "English";
		countInNote = 0;
		StopBackgroundMusic();
		playPanel.SetActive(false);
		InitParams();
		SetTexts();
		InitOptionButtonPositions();
		SetNewWordsBottomButtonsPosition();
		SetControlsColor();
		InitAudioControlButtonSize();
		settingsButton.SetActive(false);
		newSentenceAddButton.SetActive(false);
		downloadProgressText.SetActive(false);
		downloadProgressSlider.SetActive(false);
		englishScrollView.SetActive(true);
		newWordsScrollView.SetActive(false);
		newSentencesScrollView.SetActive(false);
		newWordsBottomPanel.SetActive(false);
		noteScrollView.SetActive(false);
		noteInputPanel.SetActive(false);
		gameManager.HideBannerAd();
		gameManager.SetRecorderAlpha();
		gameManager.AdjustRecordControlsPosition();
		gameObject.SetActive(true);
		// The panel starts centred half a screen to the left of the screen and moves to the
		// screen's centre x.
		Vector2 endPosition = new Vector2(-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = endPosition;
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {
			PlayScrollViewInAnimation();
		});
	}
	
	/// <summary>
	/// Moves the play panel up from a quarter screen below its resting position.
	/// </summary>
	public void PlayPlayPanelInAnimation() {
		playPanel.SetActive(true);
		Vector2 endPosition = (Vector2)playPanel.transform.position;
		playPanel.transform.position = new Vector2(endPosition.x, endPosition.y - Screen.height / 4);
		playPanel.GetComponent<RectTransform>().DOMoveY(endPosition.y, Common.durationGameControlsInAnimation);
	}
	
	/// <summary>
	/// Pops both floating buttons in from scale 0 with an overshoot ease; the settings button
	/// starts 0.3 seconds after the add button.
	/// </summary>
	public void PlayFloatingButtonsInAnimation() {
		Common.SetControlSize(newSentenceAddButton, Screen.width / 9f);
		Common.SetControlSize(settingsButton, Screen.width / 9f);
		Sequence buttonSequence = DOTween.Sequence();
		newSentenceAddButton.SetActive(true);
		newSentenceAddButton.transform.localScale = new Vector2(0, 0);
		Tweener tween1 = newSentenceAddButton.GetComponent<RectTransform>().DOScale(1f, 0.8f).SetEase(Ease.OutBack);
		buttonSequence.Insert(0f, tween1);
		settingsButton.SetActive(true);
		settingsButton.transform.localScale = new Vector2(0, 0);
		Tweener tween2 = settingsButton.GetComponent<RectTransform>().DOScale(1f, 0.8f).SetEase(Ease.OutBack);
		buttonSequence.Insert(0.3f, tween2);
	}
	
	/// <summary>
	/// Slides the text view into place, then starts audio. It is also reused by the previous- and
	/// next-course buttons to reload the same panel.
	/// </summary>
	private void PlayScrollViewInAnimation() {
		Vector2 endPosition = new Vector2(Screen.width / 2, englishScrollView.transform.position.y);
		Vector2 startPosition = new Vector2(endPosition.x, -Screen.height / 2);
		englishScrollView.GetComponent<RectTransform>().DOMove(endPosition, 0.3f).SetEase(Ease.OutSine).OnComplete(() => {
			PlayPlayPanelInAnimation();
			PlayFloatingButtonsInAnimation();
			// An unset value of 0 is treated as 1, so by default only course 0 uses bundled audio.
			// With a value of 5, courses 0 to 4 are bundled.
			int courseLockedFrom = PlayerPrefs.GetInt("CourseLockedFrom");
			if (courseLockedFrom == 0) {
				courseLockedFrom = 1;
			}
			if (courseIndex <= courseLockedFrom - 1) {
				updateValid = true;
				SetCourseText();
				Common.ResetScrollPosition(englishScrollView);
				PlayCourseAudio();
				return;
			}
			string courseName = GetCourseName(courseIndex);
			string audioLocalPath = Common.GetAudioLocalPath(courseName);
			// A cached file from an earlier download is played before any network use.
			if (File.Exists(audioLocalPath)) {
				updateValid = true;
				SetCourseText();
				Common.ResetScrollPosition(englishScrollView);
				PlayCourseAudioFromLocal(courseName);
				return;
			}
			
			// From here the text stays unset and updateValid stays false until PlayAfterDownload
			// runs.
			downloadProgressText.SetActive(true);
			downloadProgressSlider.SetActive(true);
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				string description = "无法连接到网络，下载音频失败，\n请检查网络连接。";
				Common.ShowMessage(gameManager.messageText, description, Color.red, 50, 4);
			} else if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork) {
				TipDownload tip = gameManager.tipDownloadPanel.GetComponent<TipDownload>(); 
				tip.gameManager = gameManager;
				tip.Show();
			} else {
				DownloadCourseAudio();
			}
		});
	}
	
	/// <summary>
	/// Joins type and index, so "Oral8000" with index 3 gives "Oral80003". The result keys
	/// PlayerPrefs entries, the local audio path and, lower-cased, the download URL.
	/// </summary>
	private string GetCourseName(int index) {
		return courseType + index;
	}
	
	/// <summary>
	/// Called by the download coroutine once the request finishes; it hides the progress controls,
	/// shows the text and plays the response.
	/// </summary>
	private void PlayAfterDownload(WWW www) {
		updateValid = true;
		downloadProgressText.SetActive(false);
		downloadProgressSlider.SetActive(false);
		SetCourseText();
		Common.ResetScrollPosition(englishScrollView);
		PlayCourseAudioFromWWW(www);
	}
	
	/// <summary>
	/// Loads the cached file through Network.GetFromWWW using a file URL and plays it in the
	/// callback.
	/// </summary>
	public void PlayCourseAudioFromLocal(string name) {
		playButton.GetComponent<Image>().sprite = Resources.Load("pausecourse", typeof(Sprite)) as Sprite;
		string url = "file:///" + Common.GetAudioLocalPath(name);
		gameManager.GetComponent<Network>().GetFromWWW(url, PlayCourseAudioFromWWW);
	}
	
	/// <summary>
	/// An empty response returns without playing. The data is decoded as MPEG, and any exception is
	/// caught so a failed decode leaves the audio silent without a message.
	/// </summary>
	private void PlayCourseAudioFromWWW(WWW www) {
		try {
			if (www.bytes.Length == 0) {
				return;
			}
			gameManager.audioCourse.SetActive(true);
			AudioSource audioSource = gameManager.audioCourse.GetComponent<AudioSource>();
			audioSource.volume = 1f;
			AudioClip audioClip = www.GetAudioClip(false, false, AudioType.MPEG);
			audioSource.clip = audioClip;
			audioSource.PlayDelayed(0f);
		} catch (Exception) {
		}
	}
	
	public void DownloadCourseAudio() {
		DownloadCourseAudio(courseIndex);
	}
	
	/// <summary>
	/// isDownloading is set before the coroutine starts, so the handlers that check it are blocked
	/// from the first frame.
	/// </summary>
	private void DownloadCourseAudio(int index) {
		isDownloading = true;
		StartCoroutine(GetFromWWWCoroutine(index, PlayAfterDownload));
	}
	
	/// <summary>
	/// Downloads the course audio and keeps wwwDownload set while UpdateDownloadProgess reads its
	/// progress.
	/// </summary>
	private IEnumerator GetFromWWWCoroutine(int index, Action<WWW> callback) {
		string courseName = GetCourseName(index);
		string url = Common.GetCourseUrl(courseName.ToLower());
		wwwDownload = new WWW(url);
		yield return wwwDownload;
		isDownloading = false;
		if (callback != null) {
			// The callback plays the audio before gameManager.SaveAudio receives the same request.
			// Both must run before Dispose releases it.
			callback(wwwDownload);
		}
		gameManager.SaveAudio(wwwDownload, courseName);
		wwwDownload.Dispose();
		wwwDownload = null;
	}
	
	/// <summary>
	/// Shows the plain course text in the chosen reading font and size, falling back to
	/// Common.fonts[0] and Common.fontSizes[1] when no preference is stored. Highlight markup is
	/// added later by UpdateCourseText.
	/// </summary>
	public void SetCourseText() {
		courseText.GetComponent<Text>().text = textOfCourse;
		string font = PlayerPrefs.GetString("ReadingFont");
		if (font == string.Empty) {
			font = Common.fonts[0];
		}
		string size = PlayerPrefs.GetString("FontSize");
		if (size == string.Empty) {
			size = Common.fontSizes[1];
		}
		int fontSize = Common.GetEnglishFontSize(font, size);
		Common.SetFontSizeByPixel(courseText, fontSize);
		courseText.GetComponent<Text>().font = Common.GetFontText(font).GetComponent<Text>().font;
	}
	
	private void PlayCourseAudio() {
		// Keeps the screen awake during playback; PauseAudio and StopAudio restore the system
		// setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		playButton.GetComponent<Image>().sprite = Resources.Load("pausecourse", typeof(Sprite)) as Sprite;
		string audioFileName = "CourseAudio/" + courseType + courseIndex;
		Common.PlayCourseAudio(audioFileName);
	}
	
	/// <summary>
	/// Progress runs from 0 to 1 and is shown as a rounded percent, so 0.456 shows as 46%.
	/// </summary>
	private void UpdateDownloadProgess() {
		if (!isDownloading) {
			return;
		}
		float progress = wwwDownload.progress;
		downloadProgressText.GetComponent<Text>().text = "下载进度：" + (Mathf.Round(progress * 100)) + "%";
		downloadProgressSlider.GetComponent<Slider>().value = progress;
	}
	
	/// <summary>
	/// Every 100th frame while playback is active, moves the slider to the fraction of the clip
	/// played.
	/// </summary>
	private void UpdateCourseSlider() {
		if (!updateValid) {
			return;
		}
		countSliderUpdate++;
		if (countSliderUpdate < 100) {
			return;
		}
		countSliderUpdate = 0;
		float time = gameManager.audioCourse.GetComponent<AudioSource>().time;
		// Clip length is rounded down, so a clip of 183.7 seconds gives a totalTime of 183.
		if (totalTime == 0 && gameManager.audioCourse.GetComponent<AudioSource>().clip != null) {
			totalTime = Mathf.Floor(gameManager.audioCourse.GetComponent<AudioSource>().clip.length);
		}
		percent = time / totalTime;
		courseSlider.GetComponent<Slider>().value = percent;
	}
	
	/// <summary>
	/// Once the audio time reaches the rounded-down length, applies the stored play mode. Mode 0,
	/// also used when the key is missing, stops and rewinds. Mode 1 jumps back to 0 and keeps
	/// going. Any other value advances to the next course if its audio is cached, and stops
	/// otherwise.
	/// </summary>
	private void UpdateOnPlayEnd() {
		if (!updateValid) {
			return;
		}
		if (totalTime == 0) {
			return;
		}
		if (gameManager.audioCourse.GetComponent<AudioSource>().time >= totalTime) {
			int playMode = PlayerPrefs.HasKey("CourseAudioPlayMode") ? PlayerPrefs.GetInt("CourseAudioPlayMode") : 0;
			switch (playMode) {
				case 0:
					StopAudio();
					break;
				case 1:
					updateValid = true;
					gameManager.audioCourse.GetComponent<AudioSource>().time = 0;
					courseSlider.GetComponent<Slider>().value = 0;
					break;
				default:
					if (!IsNextCourseHasAudio()) {
						StopAudio();
						break;
					}
					OnNextCourseClick();
					break;
			}
		}
	}
	
	/// <summary>
	/// In the new-sentences tab, pauses a replayed sentence once the time passes the next segment's
	/// start. For example, with currentNewSentenceIndexPlaying at 4 and seconds[5] = 37, playback
	/// pauses just after 37 seconds.
	/// </summary>
	private void UpdateOnNewSentencePlay() {
		if (option != "NewSentences") {
			return;
		}
		if (!gameManager.audioCourse.GetComponent<AudioSource>().isPlaying) {
			return;
		}
		// Needs currentNewSentenceIndexPlaying + 1 to be a valid index into seconds.
		float endTime = seconds[currentNewSentenceIndexPlaying + 1];
		if (gameManager.audioCourse.GetComponent<AudioSource>().time > endTime) {
			PauseAudio();
			playButton.GetComponent<Image>().sprite = Resources.Load("playcourse", typeof(Sprite)) as Sprite;
		}
	}
	
	/// <summary>
	/// Checks only for a cached audio file for the next course, not bundled audio or the lock
	/// state.
	/// </summary>
	private bool IsNextCourseHasAudio() {
		int i = courseIndex + 1;
		string name = GetCourseName(i);
		string audioLocalPath = Common.GetAudioLocalPath(name);
		if (File.Exists(audioLocalPath)) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Refreshes the highlight every 10th frame, skipping it while the recorder's own audio is
	/// playing.
	/// </summary>
	private void UpdateCourseTextInTime() {
		if (!updateValid) {
			return;
		}
		countTextUpdate++;
		if (countTextUpdate < 10) {
			return;
		}
		countTextUpdate = 0;
		if (gameManager.audioRecorder.GetComponent<AudioSource>().isPlaying) {
			return;
		}
		UpdateCourseText();
	}
	
	/// <summary>
	/// Finds the current segment from the audio time in seconds. The index from
	/// Common.GetIndexInSequence minus one is used; a negative result leaves the text and highlight
	/// index unchanged.
	/// </summary>
	private void UpdateCourseText() {
		float time = gameManager.audioCourse.GetComponent<AudioSource>().time;
		int index = Common.GetIndexInSequence((int) time, seconds) - 1;
		if (index < 0) {
			 return;
		}
		currentHeightlightIndex = index;
		string content = GetHighlightedText(index);
		courseText.GetComponent<Text>().text = content;
	}
	
	/// <summary>
	/// Wraps the segment in a rich-text colour tag, one colour for night mode and one for day. The
	/// closing tag goes in at the end first, so inserting the opening tag at the start does not
	/// shift it. For example, position 10 and length 20 put "&lt;/color&gt;" at 30, then the
	/// opening tag at 10.
	/// </summary>
	public string GetHighlightedText(int index) {
		int nightMode = PlayerPrefs.GetInt("NightMode");
		string colorHex = (nightMode == 1) ? "00ff00ff" : "ffca00ff";
		string colorString = "<color=#" + colorHex + ">";
		int position = positions[index];
		int nextPosition = GetNextPosition(index);
		int length = nextPosition - position;
		sbCourseText.Remove(0, sbCourseText.Length);
		sbCourseText.Append(textOfCourse)
					.Insert(position + length, "</color>")
					.Insert(position, colorString);
		MarkNewWordsEnglish(ref sbCourseText, position, length, colorString);
		string content = sbCourseText.ToString();
		return content;
	}
	
	/// <summary>
	/// Wraps each new-word occurrence in a second colour tag after the highlight tags are already
	/// in the text. Its offsets refer to the raw text, so each is shifted by the tags inserted
	/// before it.
	/// </summary>
	private void MarkNewWordsEnglish(ref StringBuilder sb, int position, int length, string colorString) {
		positionsNewWords.Clear();
		foreach (KeyValuePair<int, int> item in dictNewWordsPosition) {
			positionsNewWords.Add(item.Key);
		}
		positionsNewWords.Sort();
		int nightMode = PlayerPrefs.GetInt("NightMode");
		string colorHex = (nightMode == 1) ? Common.redColorStringNight : Common.redColorString;
		string colorString1 = "<color=" + colorHex + ">";
		// Goes from the last offset to the first, so each insertion only moves text after offsets
		// still to be processed.
		for (int i = positionsNewWords.Count - 1; i >= 0; i--) {
			int i1 = positionsNewWords[i];
			int l = dictNewWordsPosition[i1];
			int padding;
			// A word after the highlighted segment is shifted by both highlight tags. The opening
			// tag "<color=#" + 8 hex digits + ">" is 17 characters and "</color>" is 8, so a word
			// at 50 after a segment spanning 10 to 30 is tagged starting at 75.
			if (i1 >= position + length) {
				padding = colorString.Length + "</color>".Length; 
			} else if (i1 >= position && i1 < position + length) {
				// A word inside the segment is shifted only by the opening tag; a word before the
				// segment needs no shift.
				padding = colorString.Length;
			} else {
				padding = 0;
			}
			sb.Insert(i1 + l + padding, "</color>")
			  .Insert(i1 + padding, colorString1);
		}
	}
	
	/// <summary>
	/// Returns where segment index ends, normally at the next timed position. For
	/// "ListeningVOASlow" it ends at the first newline after its start if that comes earlier: with
	/// a start of 100, a next position of 400 and a newline at 250, it returns 250.
	/// </summary>
	private int GetNextPosition(int index) {
		int nextPosition = positions[index + 1];
		if (courseType != "ListeningVOASlow") {
			return nextPosition;
		}
		int position = positions[index];
		int newLinePosition = textOfCourse.IndexOf("\n", position + 1);
		if (newLinePosition < 0 || newLinePosition > nextPosition) {
			return positions[index + 1];
		}
		return newLinePosition;
	}
	
	/// <summary>
	/// Seeks to the slider's fraction of totalTime, doing nothing while the length is unknown. For
	/// example, 0.5 of 180 seeks to 90 seconds.
	/// </summary>
	public void OnCourseSliderValueChanged() {
		if (totalTime == 0) {
			return;
		}
		float percent = courseSlider.GetComponent<Slider>().value;
		float time = totalTime * percent;
		gameManager.audioCourse.GetComponent<AudioSource>().time = time;
	}
	
	/// <summary>
	/// Returns to the text tab. Coming from new sentences, it restores the saved time and rebuilds
	/// the new-word offsets, since the word book may have changed. Audio still playing is paused
	/// through OnPlayClick, which also resets the play icon.
	/// </summary>
	public void OnEnglishClick() {
		Common.PlaySoundAudio("button_click");
		if (option == "English") {
			return;
		}
		if (option == "NewSentences") {
			gameManager.audioCourse.GetComponent<AudioSource>().time = savedAudioCourseTime;
		}
		option = "English";
		SetControlsColor();
		englishScrollView.SetActive(true);
		newWordsScrollView.SetActive(false);
		newSentencesScrollView.SetActive(false);
		newWordsBottomPanel.SetActive(false);
		noteScrollView.SetActive(false);
		noteInputPanel.SetActive(false);
		playPanel.SetActive(true);
		searchButton.SetActive(false);
		PlayFloatingButtonsInAnimation();
		gameManager.AdjustRecordControlsPosition();
		InitDictNewWordsPosition();
		UpdateCourseText();
		if (gameManager.audioCourse.GetComponent<AudioSource>().isPlaying) {
			OnPlayClick();
		}
	}
	
	/// <summary>
	/// Opens the word list and pauses any playing audio. The list is built only when wordItems is
	/// empty, which InitParams ensures after each course change.
	/// </summary>
	public void OnNewWordsClick() {
		Common.PlaySoundAudio("button_click");
		if (isDownloading) {
			return;
		}
		if (option == "NewWords") {
			return;
		}
		option = "NewWords";
		SetControlsColor();
		englishScrollView.SetActive(false);
		newWordsScrollView.SetActive(true);
		newSentencesScrollView.SetActive(false);
		newWordsBottomPanel.SetActive(true);
		noteScrollView.SetActive(false);
		noteInputPanel.SetActive(false);
		playPanel.SetActive(false);
		settingsButton.SetActive(false);
		newSentenceAddButton.SetActive(false);
		gameManager.FadeOutRecorder();
		PlaySearchButtonInAnimation();
		if (gameManager.audioCourse.GetComponent<AudioSource>().isPlaying) {
			OnPlayClick();
		}
		if (wordItems.Count == 0) {
			PlayNewWordsScrollViewInAnimation();
		}
	}
	
	/// <summary>
	/// Starts the view at the mirror of its y position and moves it to its resting y at the centre
	/// x; the word items are built once the move finishes.
	/// </summary>
	private void PlayNewWordsScrollViewInAnimation() {
		Vector2 endPosition = (Vector2)newWordsScrollView.transform.position;
		Vector2 midPosition = new Vector2(Screen.width / 2, endPosition.y);
		Vector2 startPosition = new Vector2(Screen.width / 2, -endPosition.y);
		newWordsScrollView.transform.position = startPosition;
		newWordsScrollView.GetComponent<RectTransform>().DOMove(midPosition, 0.3f).SetEase(Ease.OutSine).OnComplete(() => {
			InstatiateWordItems();
		});
	}
	
	/// <summary>
	/// Opens the saved-sentences list, pausing audio and remembering its time for OnEnglishClick.
	/// totalTime is filled here as well, because the sentence replay stop depends on it.
	/// </summary>
	public void OnNewSentencesClick() {
		Common.PlaySoundAudio("button_click");
		if (isDownloading) {
			return;
		}
		if (totalTime == 0 && gameManager.audioCourse.GetComponent<AudioSource>().clip != null) {
			totalTime = Mathf.Floor(gameManager.audioCourse.GetComponent<AudioSource>().clip.length);
		}
		if (option == "NewSentences") {
			return;
		}
		option = "NewSentences";
		savedAudioCourseTime = gameManager.audioCourse.GetComponent<AudioSource>().time;
		SetControlsColor();
		englishScrollView.SetActive(false);
		newWordsScrollView.SetActive(false);
		newSentencesScrollView.SetActive(true);
		newWordsBottomPanel.SetActive(false);
		noteScrollView.SetActive(false);
		noteInputPanel.SetActive(false);
		playPanel.SetActive(false);
		settingsButton.SetActive(false);
		newSentenceAddButton.SetActive(false);
		gameManager.FadeOutRecorder();
		searchButton.SetActive(false);
		if (gameManager.audioCourse.GetComponent<AudioSource>().isPlaying) {
			OnPlayClick();
		}
		PlayNewSentencesScrollViewInAnimation();
	}
	
	/// <summary>
	/// Same slide-in as the word list, after which the sentence items are rebuilt on every entry.
	/// </summary>
	private void PlayNewSentencesScrollViewInAnimation() {
		Vector2 endPosition = (Vector2)newSentencesScrollView.transform.position;
		Vector2 midPosition = new Vector2(Screen.width / 2, endPosition.y);
		Vector2 startPosition = new Vector2(Screen.width / 2, -endPosition.y);
		newSentencesScrollView.transform.position = startPosition;
		newSentencesScrollView.GetComponent<RectTransform>().DOMove(midPosition, 0.3f).SetEase(Ease.OutSine).OnComplete(() => {
			InstatiateSentenceItems();
		});
	}
	
	/// <summary>
	/// Slides the search button in from the mirror of its x position.
	/// </summary>
	private void PlaySearchButtonInAnimation() {
		searchButton.SetActive(true);
		Vector2 endPosition = (Vector2) searchButton.transform.position;
		searchButton.transform.position = new Vector2(-endPosition.x, endPosition.y);
		searchButton.GetComponent<RectTransform>().DOMoveX(endPosition.x, 0.5f);
	}
	
	/// <summary>
	/// Re-syncs each word item's new-word marker and the word book count after the shared newWords
	/// list changed.
	/// </summary>
	public void Refresh() {
		for (int i = 0; i < wordItems.Count; i++) {
			wordItems[i].GetComponent<CourseWordItemButton>().SetNewWordImage();
		}
		newWordsBookButton.GetComponentInChildren<Text>().text = string.Format("生词本({0})", newWords.Count);
	}
	
	/// <summary>
	/// Builds one list item for each course word that GetWordDetail can resolve; words it cannot
	/// resolve are skipped without leaving a gap.
	/// </summary>
	private void InstatiateWordItems() {
		ClearWordItems();
		List<string> allWords = wordsCurrentCourse;
		float width = newWordsImage.GetComponent<RectTransform>().rect.width;
		float height = width;
		// Rows are width / 6.3 apart, so a 900-wide list places rows about 142.9 apart.
		float wordItemHeight = width / 6.3f;
		int indexOfWord = Common.indexOfWord;
		int indexOfPhonogram = Common.indexOfPhonogram;
		int indexOfTranslation = Common.indexOfTranslation;
		int indexOfLevel = Common.indexOfLevel;
		int count = 0;
		for (int i = 0; i < allWords.Count; i++) {
			string wordString = allWords[i];
			string phonogram = string.Empty;
			string translation = string.Empty;
			string[] wordDetail = GetWordDetail(wordString);
			if (wordDetail == null) {
				continue;
			}
			count++;
			// The item shows the resolved dictionary word, which may differ from the form found in
			// the text.
			wordString = wordDetail[indexOfWord];
			phonogram = wordDetail[indexOfPhonogram];
			translation = wordDetail[indexOfTranslation];
			GameObject button = Instantiate(courseWordItemButton);
			wordItems.Add(button);
			button.transform.SetParent(newWordsImage.transform);
			button.SetActive(true);
			CourseWordItemButton courseWordItem = button.GetComponent<CourseWordItemButton>();
			courseWordItem.gameManager = gameManager;
			// Items get the shared newWords and words lists themselves, so marking a word changes
			// the book that SyncNewWords later saves.
			courseWordItem.newWords = newWords;
			courseWordItem.words = words;
			courseWordItem.word = wordString + "\n" + phonogram + " " + translation;
			courseWordItem.order = count;
			courseWordItem.SetTexts();
			courseWordItem.SetImageColor();
			courseWordItem.SetNewWordImage();
			RectTransform rt = button.GetComponent<RectTransform>();
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			// The height set here is replaced by the inset call below, which sizes each row to
			// wordItemHeight.
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, width / 2);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, wordItemHeight * (count - 1), wordItemHeight);
		}
		float containerHeight = wordItemHeight * count;
		float scrollViewHeight = newWordsScrollView.GetComponent<RectTransform>().rect.height;
		// The content height is rows times row height, so the scroll range fits the items exactly.
		newWordsImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, containerHeight);
		Common.ResetScrollPosition(newWordsScrollView);
	}
	
	/// <summary>
	/// Builds one item per saved segment index, in saved order, with rows width / 4.3 apart. Items
	/// share newSentenceIndexes itself, so any change they make is what SyncNewSentences later
	/// saves.
	/// </summary>
	private void InstatiateSentenceItems() {
		List<string> allWords = GetAllNewWords();		
		ClearSentenceItems();
		float width = newSentencesImage.GetComponent<RectTransform>().rect.width;
		float height = width;
		float sentenceItemHeight = width / 4.3f;
		int count = 0;
		for (int i = 0; i < newSentenceIndexes.Count; i++) {
			count++;
			int index = newSentenceIndexes[i];
			// Collapses blank lines inside the sentence so the row shows it compactly.
			string sentence = GetSentence(index).Replace("\r\n\r\n", "\r\n").Replace("\n\n", "\n");
			GameObject button = Instantiate(newSentenceItemImage);
			newSentenceItems.Add(button);
			button.transform.SetParent(newSentencesImage.transform);
			button.SetActive(true);
			NewSentenceItemImage newSentenceItem = button.GetComponent<NewSentenceItemImage>();
			newSentenceItem.gameManager = gameManager;
			newSentenceItem.newSentenceIndexes = newSentenceIndexes;
			newSentenceItem.allNewWords = allWords;
			newSentenceItem.order = count;
			newSentenceItem.index = index;
			newSentenceItem.sentence = sentence;
			newSentenceItem.SetImageColor();
			newSentenceItem.SetTexts();
			RectTransform rt = button.GetComponent<RectTransform>();
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, sentenceItemHeight);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, sentenceItemHeight * (count - 1), sentenceItemHeight);
		}
		float containerHeight = sentenceItemHeight * count;
		float scrollViewHeight = newSentencesScrollView.GetComponent<RectTransform>().rect.height;
		// The content is never shorter than the viewport, so a short list still fills the view.
		containerHeight = containerHeight < scrollViewHeight ? scrollViewHeight : containerHeight;
		newSentencesImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, containerHeight);
		Common.ResetScrollPosition(newSentencesScrollView);
	}
	
	/// <summary>
	/// Maps a row index to a vertical scrollbar value, where 1 is the top. Index 10 of 40 items
	/// gives 0.999999 - 0.25 = 0.749999.
	/// </summary>
	public void SetNewWordsScrollPosition(int index) {
		float position = 0.999999f - (float)index / wordItems.Count;
		newWordsScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = position;
	}
	
	/// <summary>
	/// While the letter picker is open, this tap only closes it; otherwise it opens the word book
	/// panel with the shared newWords list.
	/// </summary>
	public void OnNewWordsBookClick() {
		if (isSearchImageShowing) {
			HideSearchLettersImage();
			return;
		}
		Common.PlaySoundAudio("button_click");
		ReadingNewWords readingNewWordsPanel = gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords>();
		readingNewWordsPanel.displayFrom = "Course";
		readingNewWordsPanel.gameManager = gameManager;
		readingNewWordsPanel.newWords = newWords;
		readingNewWordsPanel.readingType = "Course";
		readingNewWordsPanel.PlayInAnimation();
	}
	
	/// <summary>
	/// Needs at least one new word. It selects the word game with mode index 999 and hands over to
	/// EnterNewWordsGame.
	/// </summary>
	public void OnWordGameClick() {
		if (isSearchImageShowing) {
			HideSearchLettersImage();
			return;
		}
		Common.PlaySoundAudio("button_click");
		if (newWords.Count == 0) {
			string description = "生词本没有生词，请添加生词。";
			Common.ShowMessage(gameManager.messageText, description, Color.red, 50, 3);
			return;
		}
		gameManager.scene = "CourseNewWords";
		gameManager.newWordsType = "Word";
		gameManager.modeIndex = 999;
		EnterNewWordsGame();
	}
	
	/// <summary>
	/// Same flow as the word game but for the listening game, using modeListeningIndex.
	/// </summary>
	public void OnListeningGameClick() {
		if (isSearchImageShowing) {
			HideSearchLettersImage();
			return;
		}
		Common.PlaySoundAudio("button_click");
		if (newWords.Count == 0) {
			string description = "生词本没有生词，请添加生词。";
			Common.ShowMessage(gameManager.messageText, description, Color.red, 50, 3);
			return;
		}
		gameManager.scene = "CourseNewWords";
		gameManager.newWordsType = "Listening";
		gameManager.modeListeningIndex = 999;
		EnterNewWordsGame();
	}
	
	/// <summary>
	/// Same flow for the phonetic-symbol game, using modeSymbolGameIndex.
	/// </summary>
	public void OnSymbolGameClick() {
		if (isSearchImageShowing) {
			HideSearchLettersImage();
			return;
		}
		Common.PlaySoundAudio("button_click");
		if (newWords.Count == 0) {
			string description = "生词本没有生词，请添加生词。";
			Common.ShowMessage(gameManager.messageText, description, Color.red, 50, 3);
			return;
		}
		gameManager.scene = "CourseNewWords";
		gameManager.newWordsType = "Symbol";
		gameManager.modeSymbolGameIndex = 999;
		EnterNewWordsGame();
	}
	
	/// <summary>
	/// Clears the state of all three game modes, creates the chosen one if it does not exist yet,
	/// gives it the shared newWords, groups the words at random and opens the level chooser.
	/// </summary>
	private void EnterNewWordsGame() {
		if (gameManager.modeNewWords != null) {
			gameManager.modeNewWords.ClearOnReturn();
		}
		if (gameManager.modeListeningNewWords != null) {
			gameManager.modeListeningNewWords.ClearOnReturn();
		}
		if (gameManager.modeSymbolGameNewWords != null) {
			gameManager.modeSymbolGameNewWords.ClearOnReturn();
		}
		if (gameManager.newWordsType == "Word") {
			if (gameManager.modeNewWords == null) {
				gameManager.InitModeNewWords(gameManager.modeIndex);
			}
			gameManager.modeNewWords.newWords = newWords;
			gameManager.modeNewWords.RandomGroupNewWords();
			NewWordsChooseLevel(gameManager.modeNewWords);
			return;
		}
		if (gameManager.newWordsType == "Listening") {
			if (gameManager.modeListeningNewWords == null) {
				gameManager.InitModeListeningNewWords(gameManager.modeListeningIndex);
			}
			gameManager.modeListeningNewWords.newWords = newWords;
			gameManager.modeListeningNewWords.RandomGroupNewWords();
			NewWordsChooseLevel(gameManager.modeListeningNewWords);
			return;
		}
		if (gameManager.newWordsType == "Symbol") {
			gameManager.symbolType = "Game";
			if (gameManager.modeSymbolGameNewWords == null) {
				gameManager.InitModeSymbolGameNewWords(gameManager.modeSymbolGameIndex);
			}
			gameManager.modeSymbolGameNewWords.words = words;
			gameManager.modeSymbolGameNewWords.newWords = newWords;
			// The symbol game also checks newWordsRemain after SetNewWordsRemain and stops with a
			// message when it is empty.
			gameManager.modeSymbolGameNewWords.SetNewWordsRemain();
			if (gameManager.modeSymbolGameNewWords.newWordsRemain.Count == 0) {
				string description = "生词音标不能随机组合，请添加更多生词。";
				Common.ShowMessage(gameManager.messageText, description, 0.6f, 3f);
				return;
			}
			gameManager.modeSymbolGameNewWords.RandomGroupNewWords();
			NewWordsChooseLevel(gameManager.modeSymbolGameNewWords);
			return;
		}
	}
	
	/// <summary>
	/// Configures the shared level-choose panel for the chosen mode and plays its entry animation.
	/// </summary>
	private void NewWordsChooseLevel(Mode mode) {
		gameManager.newWordsLevelChoosePanel.SetActive(true);
		NewWordsLevelChoose newWordsLevelChoosePanel = gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>();
		newWordsLevelChoosePanel.gameManager = gameManager;
		newWordsLevelChoosePanel.displayFrom = "Course";
		newWordsLevelChoosePanel.newWordsSelect = gameManager.newWordsType;
		newWordsLevelChoosePanel.mode = mode;
		newWordsLevelChoosePanel.SetLevelChooseHeaderText();
		newWordsLevelChoosePanel.PlayInAnimation();
	}
	
	/// <summary>
	/// Toggles the letter picker.
	/// </summary>
	public void OnSearchClick() {
		if (!isSearchImageShowing) {
			ShowSearchLettersImage();
		} else {
			HideSearchLettersImage();
		}
	}
	
	/// <summary>
	/// Collects the distinct upper-cased first letters of the course words in sorted order,
	/// skipping words that start with '('.
	/// </summary>
	private List<char> GetFirstLetters() {
		List<char> letterList = new List<char>();
		List<string> allWords = wordsCurrentCourse;
		for (int i = 0; i < allWords.Count; i++) {
			string word = allWords[i];
			char letter = word.ToUpper().ToCharArray()[0];
			if (letter == '(') {
				continue;
			}
			if (!letterList.Contains(letter)) {
				letterList.Add(letter);
			}
		}
		letterList.Sort();
		return letterList;
	}
	
	/// <summary>
	/// Lays out one button per first letter in rows of six, next to the search button. It does
	/// nothing when there are no letters.
	/// </summary>
	public void ShowSearchLettersImage() {
		List<char> letterList = GetFirstLetters();
		if (letterList.Count == 0) {
			return;
		}
		searchLettersImage.SetActive(true);
		isSearchImageShowing = true;
		GameObject obj;
		RectTransform rt;
		float w = gameObject.GetComponent<RectTransform>().rect.width;
		float h = gameObject.GetComponent<RectTransform>().rect.height;
		float searchButtonWidth = searchButton.GetComponent<RectTransform>().rect.width;
		// Buttons are a seventh of the width left after 1.2 search-button widths, and the gap
		// between them is an eighth of a button width.
		float searchLetterButtonWidth = (w - searchButtonWidth * 1.2f) / 7;
		float searchLetterButtonSpace = searchLetterButtonWidth / 8;
		float spaceTop = searchLetterButtonSpace;
		float searchLetterButtonHeight = searchLetterButtonWidth;
		// The outer loop can run one row too many, and the inner break ends it. With 13 letters
		// the rows hold 6, 6 and 1; with 12, a third pass adds nothing.
		for (int j = 0; j <= letterList.Count / 6; j++) {
			for (int i = 0; i < 6; i++) {
				if (j * 6 + i >= letterList.Count) {
					break;
				}
				obj = Instantiate(searchLetterButton);
				obj.transform.SetParent(searchLettersImage.transform);
				searchLetterButtons.Add(obj);
				SearchLetterButton button = obj.GetComponent<SearchLetterButton>();
				button.gameManager = gameManager;
				button.parent = "Course";
				button.letter = letterList[j * 6 + i];
				button.SetLetter();
				rt = obj.GetComponent<RectTransform>();
				rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, searchLetterButtonWidth);
				rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, searchLetterButtonHeight);
				rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, searchButtonWidth * 1.2f + (searchLetterButtonWidth + searchLetterButtonSpace) * i, searchLetterButtonWidth);
				rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, (spaceTop + searchLetterButtonHeight) * j + searchLetterButtonHeight / 5, searchLetterButtonHeight);
			}
		}
		rt = searchLettersImage.GetComponent<RectTransform>();
		// The row count comes from the number of buttons: 13 buttons give (13 - 1) / 6 = 2, that
		// is three rows, and 12 give two rows.
		int searchLetterRows = (searchLetterButtons.Count - 1) / 6;
		float searchLettersHeight = (searchLetterButtonHeight + spaceTop) * (searchLetterRows + 1) + searchLetterButtonHeight / 5;
		rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, searchLettersHeight);
		rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, gameObject.GetComponent<RectTransform>().rect.width);
		// Places the panel's top just below the search button.
		rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, h - searchButton.transform.position.y - searchButtonWidth, searchLettersHeight);
	}
	
	/// <summary>
	/// Closes the picker and destroys its buttons, so the next ShowSearchLettersImage starts from
	/// an empty list.
	/// </summary>
	public void HideSearchLettersImage() {
		searchLettersImage.SetActive(false);
		isSearchImageShowing = false;
		ClearSearchLetterButtons();
	}
	
	private void ClearSearchLetterButtons() {
		for (int i = 0; i < searchLetterButtons.Count; i++) {
			Destroy(searchLetterButtons[i]);
		}
		searchLetterButtons.Clear();
	}
	
	/// <summary>
	/// Destroys the word list items and empties the list, so OnNewWordsClick rebuilds them on its
	/// next entry.
	/// </summary>
	public void ClearWordItems() {
		for (int i = 0; i < wordItems.Count; i++) {
			Destroy(wordItems[i]);
		}
		wordItems.Clear();
	}
	
	/// <summary>
	/// Destroys the sentence list items before each rebuild.
	/// </summary>
	public void ClearSentenceItems() {
		for (int i = 0; i < newSentenceItems.Count; i++) {
			Destroy(newSentenceItems[i]);
		}
		newSentenceItems.Clear();
	}
	
	/// <summary>
	/// The book is first written to preferences when it has changed, so the local copy is kept for
	/// everyone, even when the network is unavailable. Only members sync, and the server is
	/// contacted until it has taken the saved string.
	/// </summary>
	public void SyncNewWords() {
		newWordsString = Common.GetNewWordsString(newWords);
		string newWordsStringSaved = PlayerPrefs.GetString("NewWordsCourse");
		// Returns only when the current book matches both the saved and the last synced string. A
		// change that never reached the server is sent again on the next call.
		if (newWordsString == newWordsStringSaved && newWordsString == PlayerPrefs.GetString("SyncedNewWordsCourse")) {
			return;
		}
		// The local copy is written before the VIP check, so the book is saved even when it is not
		// uploaded.
		PlayerPrefs.SetString("NewWordsCourse", newWordsString);
		if (!Common.IsVIP()) {
			return;
		}
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			string description = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, description, Color.red, 50, 3);
			return;
		}
		string url = Common.GetNewWordsSyncUrl();
		string userId = PlayerPrefs.GetString("UserId");
		string action = "syncnewwordscourse";
		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid", userId);
		form.AddField("newwords", newWordsString);
		// The request result comes back asynchronously in SyncNewWordsCallback.
		gameManager.GetComponent<Network>().PostFromWWW(url, form, SyncNewWordsCallback);
	}
	
	/// <summary>
	/// Only a reply of exactly "success" after trimming marks the string from the latest
	/// SyncNewWords call as synced; any other reply leaves it to be sent again.
	/// </summary>
	private void SyncNewWordsCallback(WWW www) {
		string result = www.text.Trim();
		if (result == "success") {
			PlayerPrefs.SetString("SyncedNewWordsCourse", newWordsString);
			string description = "生词本已经成功同步备份至云服务器。";
			Common.ShowMessage(gameManager.messageText, description, Color.red, 50, 3);
		}
	}
	
	/// <summary>
	/// Saves and, for VIP users, uploads this course's saved sentences under keys suffixed with the
	/// course name. It follows the same skip, save and post steps as SyncNewWords.
	/// </summary>
	private void SyncNewSentences() {
		string newSentencesString = Common.GetNewSentencesString(newSentenceIndexes);
		// The course name is taken before the previous- and next-course handlers change
		// courseIndex, so the sentences are saved under the course they belong to.
		string course = GetCourseName(courseIndex);
		string newSentencesStringSaved = PlayerPrefs.GetString("NewSentences" + course);
		if (newSentencesString == newSentencesStringSaved && newSentencesString == PlayerPrefs.GetString("SyncedNewSentences" + course)) {
			return;
		}
		PlayerPrefs.SetString("NewSentences" + course, newSentencesString);
		if (!Common.IsVIP()) {
			return;
		}
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			string description = "无法连接到网络，同步生句失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, description, Color.red, 50, 3);
			return;
		}
		string url = Common.GetNewSentencesSyncUrl();
		string userId = PlayerPrefs.GetString("UserId");
		string action = "syncnewsentences";
		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid", userId);
		form.AddField("course", course);
		form.AddField("newsentences", newSentencesString);
		// The lambda captures the course and string that were sent, so the callback marks exactly
		// those as synced even if the course changes before the reply.
		gameManager.GetComponent<Network>().PostFromWWW(url, form, www => SyncNewSentencesCallback(www, course, newSentencesString));
	}
	
	private void SyncNewSentencesCallback(WWW www, string course, string newSentencesString) {
		string result = www.text.Trim();
		if (result == "success") {
			PlayerPrefs.SetString("SyncedNewSentences" + course, newSentencesString);
			string description = "生句已经成功同步备份至云服务器。";
			Common.ShowMessage(gameManager.messageText, description, Color.red, 50, 3);
		}
	}

	/// <summary>
	/// Opens the note tab and pauses any playing audio; the stored note is loaded only on the first
	/// entry since the last InitParams.
	/// </summary>
	public void OnNoteClick() {
		Common.PlaySoundAudio("button_click");
		if (isDownloading) {
			return;
		}
		if (option == "Note") {
			return;
		}
		option = "Note";
		countInNote++;
		SetControlsColor();
		englishScrollView.SetActive(false);
		newWordsScrollView.SetActive(false);
		newSentencesScrollView.SetActive(false);
		newWordsBottomPanel.SetActive(false);
		playPanel.SetActive(false);
		noteScrollView.SetActive(true);
		noteInputPanel.SetActive(true);
		settingsButton.SetActive(false);
		newSentenceAddButton.SetActive(false);
		searchButton.SetActive(false);
		gameManager.FadeOutRecorder();
		if (gameManager.audioCourse.GetComponent<AudioSource>().isPlaying) {
			OnPlayClick();
		}
		if (countInNote == 1) {
			SetNoteText();
		}
	}
	
	/// <summary>
	/// The note key depends only on courseType, so every course of one type shares a single note. A
	/// stored value of "norecord" is shown as empty.
	/// </summary>
	public void SetNoteText() {
		string note = PlayerPrefs.GetString("CourseNote" + courseType);
		if (note != "norecord") {
			noteText.GetComponent<Text>().text = note;
		} else {
			noteText.GetComponent<Text>().text = string.Empty;
		}
		Common.ResetScrollPosition(noteScrollView);
	}
	
	/// <summary>
	/// Toggles pause and resume and swaps the play icon. Resuming at time 0 also scrolls the text
	/// back to the top.
	/// </summary>
	public void OnPlayClick() {
		if (isDownloading) {
			return;
		}
		if (gameManager.audioCourse.GetComponent<AudioSource>().isPlaying) {
			PauseAudio();
			playButton.GetComponent<Image>().sprite = Resources.Load("playcourse", typeof(Sprite)) as Sprite;
		} else {
			UnPauseAudio();
			if (gameManager.audioCourse.GetComponent<AudioSource>().time == 0) {
				Common.ResetScrollPosition(englishScrollView);
			}
			playButton.GetComponent<Image>().sprite = Resources.Load("pausecourse", typeof(Sprite)) as Sprite;
		}
	}
	
	/// <summary>
	/// Clearing updateValid stops the slider, highlight and end-of-track checks while paused.
	/// </summary>
	private void PauseAudio() {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		updateValid = false;
		gameManager.audioCourse.GetComponent<AudioSource>().Pause();
	}
	
	/// <summary>
	/// Sets updateValid again so the per-frame checks resume with playback.
	/// </summary>
	private void UnPauseAudio() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		updateValid = true;
		gameManager.audioCourse.GetComponent<AudioSource>().UnPause();
	}
	
	/// <summary>
	/// Rewinds to 0 and pauses, with the slider and icon reset to match.
	/// </summary>
	private void StopAudio() {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		updateValid = false;
		gameManager.audioCourse.GetComponent<AudioSource>().time = 0;
		gameManager.audioCourse.GetComponent<AudioSource>().Pause();
		courseSlider.GetComponent<Slider>().value = 0;
		playButton.GetComponent<Image>().sprite = Resources.Load("playcourse", typeof(Sprite)) as Sprite;
	}
	
	/// <summary>
	/// Seeks back by the stored sentence step, or Common.courseSentenceSteps[0] when unset. From
	/// index 5 with a step of 2, it seeks to seconds[3]. If the index drops below 0, nothing is
	/// seeked and the next UpdateCourseText resets it.
	/// </summary>
	public void OnLastSentenceClick() {
		if (isDownloading) {
			return;
		}
		if (totalTime == 0) {
			return;
		}
		float time = 0;
		int steps = PlayerPrefs.GetInt("CourseSentenceSteps");
		if (steps == 0) {
			steps = Common.courseSentenceSteps[0];
		}
		currentHeightlightIndex = currentHeightlightIndex - steps;
		if (currentHeightlightIndex < 0) {
			return;
		}
		time = seconds[currentHeightlightIndex];
		gameManager.audioCourse.GetComponent<AudioSource>().time = time;
		percent = time / totalTime;
		courseSlider.GetComponent<Slider>().value = percent;
	}
	
	/// <summary>
	/// Seeks forward by the sentence step. Indexes from seconds.Count - 1 on are rejected, because
	/// the last timestamp only marks the end of the final segment.
	/// </summary>
	public void OnNextSentenceClick() {
		if (isDownloading) {
			return;
		}
		if (totalTime == 0) {
			return;
		}
		float time = 0;
		int steps = PlayerPrefs.GetInt("CourseSentenceSteps");
		if (steps == 0) {
			steps = Common.courseSentenceSteps[0];
		}
		currentHeightlightIndex = currentHeightlightIndex + steps;
		if (currentHeightlightIndex >= seconds.Count - 1) {
			return;
		}
		time = seconds[currentHeightlightIndex];
		gameManager.audioCourse.GetComponent<AudioSource>().time = time;
		percent = time / totalTime;
		courseSlider.GetComponent<Slider>().value = percent;
	}
	
	/// <summary>
	/// Saves the current course's sentences before courseIndex changes, since their keys are built
	/// from it, then reloads the previous course.
	/// </summary>
	public void OnLastCourseClick() {
		if (isDownloading) {
			return;
		}
		if (courseIndex == 0) {
			return;
		}
		SyncNewSentences();
		courseIndex--;
		InitParams();
		SetTexts();
		PlayScrollViewInAnimation();
	}
	
	/// <summary>
	/// Loads the next course unless it is locked. A non-VIP user already at or past the last
	/// unlocked index gets the VIP prompt, with playback paused first and its state recorded.
	/// Nothing happens on the last course in the type's list.
	/// </summary>
	public void OnNextCourseClick() {
		if (isDownloading) {
			return;
		}
		int courseLockedFrom = PlayerPrefs.GetInt("CourseLockedFrom");
		if (courseLockedFrom == 0) {
			courseLockedFrom = 1;
		}
		if (!Common.IsVIP() && courseIndex >= courseLockedFrom - 1) {
			isPlayingOnVIPRegisterPops = gameManager.audioCourse.GetComponent<AudioSource>().isPlaying;
			if (isPlayingOnVIPRegisterPops) {
				OnPlayClick();
			}
			string userType = PlayerPrefs.GetString("UserType");
			string description = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，" +
									"升级为会员用户可解锁所有课程。";
			ShowVIPRegister(description);
			return;
		} 
		string[] courses = Common.GetCourses(courseType);
		if (courseIndex == courses.Length - 1) {
			return;
		}
		SyncNewSentences();
		courseIndex++;
		InitParams();
		SetTexts();
		PlayScrollViewInAnimation();
	}
	
	/// <summary>
	/// Commits the input field to the note and saves it immediately, marking it edited and unsynced
	/// so SyncNote uploads it on return. In edit mode the field replaces the whole note; otherwise
	/// its text is appended as a new line.
	/// </summary>
	public void OnNoteInputFieldEndEdit() {
		isNoteSynced = false;
		isNoteEdited = true;
		if (isNoteInEdit) {
			isNoteInEdit = false;
			string text = noteInputField.GetComponent<InputField>().text;
			noteText.GetComponent<Text>().text = text;
			noteInputField.GetComponent<InputField>().text = string.Empty;
			PlayerPrefs.SetString("CourseNote" + courseType, text);
			return;
		}
		string newLine = noteInputField.GetComponent<InputField>().text;
		noteInputField.GetComponent<InputField>().text = string.Empty;
		string note = noteText.GetComponent<Text>().text;
		if (note == string.Empty) {
			note = newLine;
		} else {
			note = note + "\n" + newLine;
		}
		noteText.GetComponent<Text>().text = note;
		PlayerPrefs.SetString("CourseNote" + courseType, note);
	}
	
	/// <summary>
	/// Copies the note into the input field and switches to replace mode, so the next commit
	/// overwrites the note instead of appending.
	/// </summary>
	public void OnNoteEditClick() {
		gameManager.GetComponent<Network>().SubmitClickStatToServer("Course_NoteEdit");
		isNoteInEdit = true;
		string text = noteText.GetComponent<Text>().text;
		noteInputField.GetComponent<InputField>().text = text;
	}
	
	public void OnAllNoteClick() {

	}
	
	/// <summary>
	/// Manual note upload, open only to VIP users with a stored user id and a stored note. The note
	/// is encoded by Common.GetFormattedParamInUrl and sent as part of a GET URL.
	/// </summary>
	public void OnSyncClick() {
		gameManager.GetComponent<Network>().SubmitClickStatToServer("Course_Sync");
		if (!Common.IsVIP()) {
			isPlayingOnVIPRegisterPops = gameManager.audioCourse.GetComponent<AudioSource>().isPlaying;
			string userType = PlayerPrefs.GetString("UserType");
			string description = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，" +
									"升级为会员用户可同步课程笔记至云服务器。";
			ShowVIPRegister(description);
			return;
		}
		string userId = PlayerPrefs.GetString("UserId");
		if (userId == string.Empty) {
			return;
		}
		string note = PlayerPrefs.GetString("CourseNote" + courseType);
		if (note == "norecord") {
			string description = "尚未输入笔记。";
			Common.ShowMessage(gameManager.messageText, description, Color.red, 50, 3);
			return;
		} 
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			string description = "无法连接到网络，同步笔记失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, description, Color.red, 50, 3);
			return;
		}
		isNoteSynced = true;
		note = Common.GetFormattedParamInUrl(note);
		string url = Common.GetCourseNoteSyncUrl(userId, courseType, note);
		gameManager.GetComponent<Network>().GetFromWWW(url, "Red", SyncNote);
	}
	
 	/// <summary>
 	/// Automatic note upload when the screen is left. It runs only when the note was edited here
 	/// and not yet sent, a user id exists and a note is stored; unlike OnSyncClick, it has no VIP
 	/// check.
 	/// </summary>
 	private void SyncNote() {
		string userId = PlayerPrefs.GetString("UserId");
		if (userId == string.Empty) {
			return;
		}
		string note = PlayerPrefs.GetString("CourseNote" + courseType);
		if (note == "norecord") {
			return;
		}
		if (!isNoteEdited) {
			return;
		}
		if (isNoteSynced) {
			return;
		}
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			string description = "无法连接到网络，同步笔记失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, description, Color.white, 50, 3);
			return;
		}
		isNoteSynced = true;
		note = Common.GetFormattedParamInUrl(note);
		string url = Common.GetCourseNoteSyncUrl(userId, courseType, note);
		gameManager.GetComponent<Network>().GetFromWWW(url, "Red", SyncNote);
	}
 	
	/// <summary>
	/// Shows the success message in the colour the request was started with, "Red" or "White"; any
	/// other reply shows nothing.
	/// </summary>
	private void SyncNote(WWW www, string color) {
		string result = www.text.Trim();
		if (result == "success") {
			string description = "同步课程笔记成功！";
			if (color == "Red") {
				Common.ShowMessage(gameManager.messageText, description, Color.red, 50, 3);
			} 
			if (color == "White") {
				Common.ShowMessage(gameManager.messageText, description, Color.white, 50, 3);
			}			
		}
	}
	
	/// <summary>
	/// Returns the trimmed text of segment index, from its start to GetNextPosition's end.
	/// </summary>
	private string GetSentence(int index) {
		int position = positions[index];
		int nextPosition = GetNextPosition(index);
		return textOfCourse.Substring(position, nextPosition - position).Trim();
	}

	/// <summary>
	/// Saves the highlighted segment as a new sentence if it contains a Latin letter and is not
	/// already saved. It only adds to the in-memory list; SyncNewSentences persists it later.
	/// </summary>
	public void OnNewSentenceAddClick() {
		if (!IsClickValid()) {
			return;
		}
		Common.PlaySoundAudio("button_click");
		// Rejects the end-marker index and the "nothing highlighted" value of -1.
		if (currentHeightlightIndex < 0 || currentHeightlightIndex >= positions.Count - 1) {
			return;
		}
		string sentence = GetSentence(currentHeightlightIndex);
		Regex regex = new Regex("[a-zA-Z]+");
		if (!regex.IsMatch(sentence)) {
			return;
		}
		if (newSentenceIndexes.Contains(currentHeightlightIndex)) {
			return;
		}
		newSentenceIndexes.Add(currentHeightlightIndex);
		GameObject obj = Instantiate(animatingSentence);
		obj.GetComponent<Text>().text = sentence;
		int nightMode = PlayerPrefs.GetInt("NightMode");
		Color colorSentence = (nightMode == 1) ? Common.colorTextGreen : Common.colorTextPink;
		obj.GetComponent<Text>().color = colorSentence;
		obj.SetActive(true);
		obj.transform.SetParent(gameObject.GetComponent<RectTransform>());
		obj.transform.position = newSentencesScrollView.transform.position;
		Vector2 endScale = new Vector2(1.5f, 1.5f);
		obj.transform.localScale = endScale;
		Common.SetFontSize(obj, 0.8f);
		Vector2 endPosition = (Vector2)newSentencesButton.transform.position;
		float duration = 0.8f;
		// A copy of the sentence flies from the sentence view's position to the new-sentences tab
		// over 0.8 seconds, then shrinks to nothing and is destroyed.
		obj.GetComponent<RectTransform>().DOMove(endPosition, duration).OnComplete(() => {
			obj.GetComponent<RectTransform>().DOScale(0f, 0.5f).OnComplete(() => {
				Destroy(obj);
			});
		});
	}
	
	/// <summary>
	/// Opens the settings panel, allowing sentence-step options only when the course has
	/// timestamps.
	/// </summary>
	public void OnSettingsClick() {
		if (!IsClickValid()) {
			return;
		}
		Common.PlaySoundAudio("button_click");
		CourseSettings courseSettingsPanel = gameManager.courseSettingsPanel.GetComponent<CourseSettings>();
		courseSettingsPanel.gameManager = gameManager;
		courseSettingsPanel.displayFrom = display;
		courseSettingsPanel.isSentenceStep = IsSentenceSteps();
		courseSettingsPanel.Show();
	}
	
	private bool IsSentenceSteps() {
		return !(positions.Count == 0);
	}
	
	/// <summary>
	/// Opens the VIP registration panel with the given text, recording this screen as the place to
	/// return to.
	/// </summary>
	private void ShowVIPRegister(string description) {
		VIPTipRegister vipTipRegister = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
		vipTipRegister.gameManager = gameManager;
		vipTipRegister.from = display;
		vipTipRegister.displayFrom = display;
		vipTipRegister.SetTexts(description, 0.186f);
		vipTipRegister.PlayInAnimation();
	}
	
	/// <summary>
	/// Back button with layered behaviour: it closes the settings panel, then the letter picker,
	/// then leaves a non-text tab, saving the trimmed note when leaving the note tab. Only from the
	/// text tab does it actually leave the screen.
	/// </summary>
	public void OnReturnClick() {
		if (!IsClickValid()) {
			return;
		}
		CourseSettings courseSettingsPanel = gameManager.courseSettingsPanel.GetComponent<CourseSettings>();
		if (courseSettingsPanel.isShowing) {
			courseSettingsPanel.Hide();
			return;
		}
		if (isSearchImageShowing) {
			HideSearchLettersImage();
			return;
		}
		if (option == "Note") {
			string note = noteText.GetComponent<Text>().text.Trim();
			PlayerPrefs.SetString("CourseNote" + courseType, note);
			OnEnglishClick();
			return;
		}
		if (option != "English") {
			OnEnglishClick();
			return;
		}
		RestoreBackgroundMusic();
	    // Syncing runs before ClearContainers, because clearing sets newWords to null and its next
	    // read reloads from PlayerPrefs, which SyncNewWords has just written.
	    SyncNote();
		SyncNewWords();
		SyncNewSentences();
		ClearContainers();
		ClearWordItems();
		courseText.GetComponent<Text>().text = string.Empty;
        gameManager.SetRecorderAlpha();
		StopAudio();
		gameManager.display = displayFrom;
		gameManager.AdjustRecordControlsPosition();
		// Slides the panel off to the left and deactivates it when the move completes.
		gameObject.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => {
			gameObject.SetActive(false);
		});
	}
	
	/// <summary>
	/// Empties every per-course list, including the static word tables. Nulling dictOriginWords and
	/// newWords makes their next read reload from the resource and from PlayerPrefs.
	/// </summary>
	protected void ClearContainers() {
		seconds.Clear();
		positions.Clear();
		sbCourseText.Remove(0, sbCourseText.Length);
		words.Clear();
		wordNames.Clear();
		wordsCurrentCourse.Clear();
		positionsNewWords.Clear();
		dictNewWordsPosition.Clear();
		dictOriginWords.Clear();
		dictOriginWords = null;
		newWords.Clear();
		newWords = null;
		newSentenceIndexes.Clear();
	}
	
	/// <summary>
	/// Clicks are ignored while the VIP registration panel is showing.
	/// </summary>
	private bool IsClickValid() {
		if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing) {
			return false;
		}
		return true;
	}
}
