/*
 * Shows a full dictionary entry for one word on a panel that slides in from the left and slides
 * back out when the user returns. It loads the word's record from a text resource chosen by the
 * word's first letters, then turns it into Unity rich text: grey labels, blue section headings,
 * and a highlight on every whole-word occurrence of the word's forms. GetFormattedDetail drives
 * this through GetChanges, InitDictChangesPosition and MarkChangesEnglish, which share
 * dictChangesPosition and sbDetail and must run in that order. Callers set word, displayFrom and
 * isFromSearch (plus detail for search results) before PlayInAnimation. OnReturnClick clears that
 * state and refreshes whichever panel opened this one.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WordDetail : MonoBehaviour {
	/// <summary>
	/// Supplies the display state, audio, ads, recorder and the other panels; it must be assigned
	/// before any show, click or return method runs.
	/// </summary>
	public GameManager gameManager;

	/// <summary>
	/// Edited in place by the new-word button; membership picks the button's sprite and Count is
	/// shown as the badge number.
	/// </summary>
	public List<string> newWords = new List<string> ();
	/// <summary>
	/// Cache of the non-blank '#'-separated records from the current word's detail file. It is
	/// filled once per shown word and cleared in OnReturnClick, so the next word loads its own
	/// file.
	/// </summary>
	public List<string> wordDetails = new List<string>();

	public GameObject headerPanel;
	public GameObject headerButton;
	public GameObject returnButton;
	public GameObject scrollView;
	public GameObject wordDetailText;
	public GameObject bottomPanel;
	public GameObject dictYoudaoButton;
	public GameObject dictJinshanButton;
	public GameObject dictBingButton;
	public GameObject dictCambridgeButton;
	public GameObject dictOxfordButton;
	public GameObject soundButton;
	public GameObject spellButton;
	public GameObject noteButton;
	public GameObject newWordButton;
	public GameObject newWordsCountText;

	/// <summary>
	/// Name of the panel that opened this one; OnReturnClick restores gameManager.display to it and
	/// uses it to choose which panel to refresh.
	/// </summary>
	public string displayFrom;
	public string word = string.Empty;
	public string detail = string.Empty;
	/// <summary>
	/// Phonetic and inflection labels; in the formatted text each label plus a full-width colon is
	/// moved to its own line and greyed.
	/// </summary>
	private List<string> changes1 = new List<string> {"音标", "第三人称单数", "第三人称复数", "现在分词", "过去分词", "过去式", "原级", "比较级", "最高级"};
	private List<string> titles = new List<string> {"中文释义：", "同义词：", "反义词", "相关词组：", "相关例句：", "英英释义："};
	/// <summary>
	/// Part-of-speech labels; they are greyed only where they start a line, because the search
	/// string includes the preceding line break.
	/// </summary>
	private List<string> proporties = new List<string> {"及物/不及物动词", "及物动词", "不及物动词", "名词", "形容词", "动词", "代词", "冠词", "连词", "数词", "副词", "介词", "感叹词"};
	private Regex regex = new Regex(@"\r\n\d{1,2}\.");
	/// <summary>
	/// A token counts as a word form only if it is made up entirely of ASCII letters.
	/// </summary>
	private Regex regexWord = new Regex(@"^[A-Za-z]+$");

	public List<int> positionsChanges = new List<int>();
	/// <summary>
	/// Maps a start index in the meaning text to the length of the form matched there; the first
	/// form recorded at an index wins.
	/// </summary>
	public Dictionary<int, int> dictChangesPosition = new Dictionary<int, int>();
	private StringBuilder sbDetail = new StringBuilder();
	/// <summary>
	/// When true, the entry text comes from the detail field instead of a resource file, and the
	/// note and new-word controls stay hidden.
	/// </summary>
	public bool isFromSearch = false;

	void Start () {
		SetControlSize();
	}

	void Update () {}

	private List<string[]> m_Words;
	/// <summary>
	/// Lazily loads the ProdWords resource into records split on '#', each split into fields on
	/// '$'; the list is handed to Note and Common.GetPhonogram.
	/// </summary>
	public List<string[]> words
	{
		get 
		{
			if (m_Words == null) {
				m_Words = new List<string[]>();

				TextAsset textAsset = (TextAsset)Resources.Load("ProdWords");
				string allWords = textAsset.text;
				string[] lines = allWords.Trim().Split(new char[] { '#'});
				int index = Common.indexOfWord;
				for (int i = 0; i < lines.Length; i++) {
					string[] aWord = lines[i].Split (new char[] { '$' });
					// Going through the property here is safe because m_Words is already assigned,
					// so the getter just returns the same list.
					words.Add (aWord);
				}
			}

			return m_Words;
		}
		set 
		{
			m_Words = value;
		}
	}

	/// <summary>
	/// Builds a new array on every access; its order fixes the buttons' left-to-right layout:
	/// Youdao, Jinshan, Bing, Oxford, Cambridge.
	/// </summary>
	private GameObject[] dictButtons
	{
		get {
			return new GameObject[] {
				dictYoudaoButton,
				dictJinshanButton,
				dictBingButton,
				dictOxfordButton,
				dictCambridgeButton,
			};
		}
	}

	/// <summary>
	/// Returns at once if the cache is already filled. If the resource is missing, the cache stays
	/// empty, GetWordDetail returns null and the text area is left blank.
	/// </summary>
	void InitWordDetails()
	{
		if (wordDetails.Count > 0) {
			return;
		}

		// The detail file is chosen by the first two letters of the word in lower case, for
		// example "ab" for "About". A one-letter word uses its single letter.
		TextAsset wordDetailsTextAsset = (TextAsset)Resources.Load ("WordDetails/"+word.Substring(0, System.Math.Min(2, word.Length)).ToLower());
		if (wordDetailsTextAsset == null) {
			return;
		}
		string[] lines = wordDetailsTextAsset.text.Trim ().Split (new char[] { '#' });
		for (int i = 0; i < lines.Length; i++) {
			string wordDetail = lines[i].Trim();
			if (wordDetail.Length == 0) {
				continue;
			}

			wordDetails.Add (wordDetail);
		}
	}
		
	/// <summary>
	/// Search results return their preset text. Otherwise each record is expected to hold a '$';
	/// its key is the text before the first '$', compared case-sensitively with word. Returns null
	/// when no record matches.
	/// </summary>
	string GetWordDetail()
	{
		if (isFromSearch == true) {
			return detail;
		}

		for (int i = 0; i < wordDetails.Count; i++) {
			string wordDetail = wordDetails [i].Trim ();
			string tmp = wordDetail.Substring(0, wordDetail.IndexOf("$"));
			if (tmp == word) {
				return wordDetail;
			}
		}

		return null;
	}

	void SetHeaderTexts()
	{
		headerButton.GetComponentInChildren<Text>().text = word;
		Common.SetFontSize(headerButton, 0.7f);
	}

	/// <summary>
	/// Places the five dictionary buttons as squares evenly spaced across the bottom panel.
	/// Example: a 1000x200 panel gives side 110, space (1000-550)/6 = 75 and top inset 45, so the
	/// left insets are 75, 260, 445, 630 and 815.
	/// </summary>
	void InitDictButtonsPosition()
	{
		float panelHeight = bottomPanel.GetComponent<RectTransform>().rect.height;
		float panelWidth = bottomPanel.GetComponent<RectTransform>().rect.width;
		float height = panelHeight * 0.55f;
		float width = height;
		float space = (panelWidth - width * dictButtons.Length) / (dictButtons.Length + 1);
		float outer = (panelHeight - height) / 2;

		RectTransform rectTransform;
		foreach (GameObject button in dictButtons) {
			int i = System.Array.IndexOf(dictButtons,button);
			rectTransform = button.GetComponent<RectTransform>();
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, space + i * (width + space), width);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, outer, height);
		}
	}

	/// <summary>
	/// Builds the displayed rich text. The record must contain "中文释义", because the text is split at
	/// its first occurrence: the header, phonetic and inflections go before it, and the meanings go
	/// after it.
	/// </summary>
	string GetFormattedDetail()
	{
		string wordDetail = GetWordDetail ();
		if (wordDetail == null) {
			return string.Empty;
		}

		if (wordDetail.Contains ("$")) {
			wordDetail= wordDetail.Substring (wordDetail.IndexOf ("$") + 1);
		}

		// The record itself starts with the phonetic text, so the header and the "音标：" label are
		// added in front of it here.
		wordDetail = "<color=#0000ffff>" + word + ":</color>\r\n音标：" + wordDetail;

		int pos = wordDetail.IndexOf ("中文释义");
		string detail1 = wordDetail.Substring (0, pos).Trim ();
		string detail2 = wordDetail.Substring (pos).Trim ();

		List<string> changes = GetChanges (detail1);

		// Match positions are taken from the meaning text before any tags are inserted, so the
		// indices still point at the plain text when MarkChangesEnglish uses them.
		InitDictChangesPosition (detail2, changes);
		sbDetail.Remove(0, sbDetail.Length);
		sbDetail.Append (detail2);
		MarkChangesEnglish (ref sbDetail);

		// Label colouring comes only after this join, so the inserted tags cannot shift the
		// highlight positions computed earlier.
		wordDetail = detail1 + "\r\n" + sbDetail.ToString ();

		for (int i = 0; i < changes1.Count; i++) {
			string str = changes1[i] + "：";
			wordDetail = wordDetail.Replace (str, "\r\n<color=#666666cc>"+str+"</color>");
		}

		for (int i = 0; i < proporties.Count; i++) {
			string str = "\r\n" + proporties[i] + "：";
			wordDetail = wordDetail.Replace (str, "<color=#666666cc>"+str+"</color>");
		}

		for (int i = 0; i < titles.Count; i++) {
			string str = titles[i];
			// The text is trimmed after each replacement, so a leading break added by an earlier
			// label does not survive at the start.
			wordDetail = wordDetail.Replace (str, "<color=#0000ffff>"+str+"</color>").Trim();
		}

		// Collapses doubled breaks, then doubles every break, so lines end up separated by exactly
		// one blank line. Example: "a\r\n\r\nb\r\nc" becomes "a\r\nb\r\nc" and then
		// "a\r\n\r\nb\r\n\r\nc".
		wordDetail = wordDetail.Replace ("\r\n\r\n", "\r\n").Replace ("\r\n", "\r\n\r\n");
		string color = Common.GetEnglishColor ();
		// The trailing breaks leave empty space below the last line of the scroll view.
		wordDetail = "<color=#" + color + ">" + wordDetail + "\r\n\r\n\r\n</color>";

		return wordDetail;
	}

	/// <summary>
	/// Collects the word plus each space-separated token of the header part that, with ';' removed,
	/// is all letters, without duplicates. Sorting and then reversing puts longer forms ahead of
	/// their prefixes, so "go, goes, gone" becomes "gone, goes, go".
	/// </summary>
	List<string> GetChanges(string detail)
	{
		List<string> changes = new List<string> ();
		changes.Add (word);
		string[] arr = detail.Split (new char[] { ' ' });
		for (int i = 0; i < arr.Length; i++) {
			string tmp = arr [i].Trim ();
			tmp = tmp.Replace (";", string.Empty);
			if (regexWord.IsMatch (tmp) && !changes.Contains (tmp)) {
				changes.Add (tmp);
			}
		}

		changes.Sort ();
		changes.Reverse ();

		return changes;
	}

	/// <summary>
	/// Each form is used as a regex pattern, which matches literally because it contains only
	/// letters. A match touching another letter is dropped, so only whole words count. The
	/// preceding-letter test runs only when start &gt; 1, and the following-letter test only when
	/// the match ends before the last character.
	/// </summary>
	void InitDictChangesPosition(string detail, List<string> changes)
	{
		dictChangesPosition.Clear ();

		for (int i = 0; i < changes.Count; i++) {
			string change = changes[i];
			Regex regex = new Regex (change);
			MatchCollection matches = regex.Matches (detail);
			for (int j = 0; j < matches.Count; j++) {
				int start = matches [j].Index;
				int length = matches [j].Length;
				if (start > 1 && Common.IsLetter(detail[start - 1])) {
					continue;
				}
				if (start + length < detail.Length - 1 && Common.IsLetter(detail[start + length])) {
					continue;
				}
				if (!dictChangesPosition.ContainsKey (start)) {
					dictChangesPosition.Add (start, length);
				}
			}
		}
	}

	/// <summary>
	/// Wraps each recorded span in a colour tag, red or its night variant depending on NightMode.
	/// Spans are handled from the highest position down, closing tag first, so each insertion
	/// leaves the lower indices still to be used unchanged.
	/// </summary>
	void MarkChangesEnglish(ref StringBuilder sbDetail)
	{
		positionsChanges.Clear ();
		foreach (KeyValuePair<int, int> positionChange in dictChangesPosition) {
			positionsChanges.Add (positionChange.Key);
		}
		positionsChanges.Sort();

		int designMode = PlayerPrefs.GetInt ("NightMode");
		string _colorString = designMode == 1 ? Common.redColorStringNight : Common.redColorString;
		string colorString = "<color=" + _colorString + ">";
		for (int i = positionsChanges.Count - 1; i >= 0; i--) {
			int position = positionsChanges [i];
			int length = dictChangesPosition [position];

			sbDetail.Insert (position + length, "</color>");
			sbDetail.Insert (position, colorString);
		}
	}

	/// <summary>
	/// Nine buttons share the panel width, so each is sized to one ninth of it; the return button
	/// is sized from the screen width instead.
	/// </summary>
	void SetControlSize()
	{
		float width = this.gameObject.GetComponent<RectTransform>().rect.width;
		float unitSize = width / 9;

		GameObject[] arr = {
			dictYoudaoButton,
			dictJinshanButton,
			dictBingButton,
			dictCambridgeButton,
			dictOxfordButton,
			soundButton,
			spellButton,
			noteButton,
			newWordButton,
		};
		for (int i = 0; i < arr.Length; i++) {
			Common.SetControlSize (arr[i], unitSize);
		}

		Common.SetControlSize (returnButton, Screen.width / Common.widthReturnButtonUnit);
	}


	/// <summary>
	/// Refreshes the header and layout, hides the floating controls, then slides the panel to the
	/// screen centre over 0.3 s. The entry is loaded and formatted only after the slide ends.
	/// </summary>
	public void PlayInAnimation()
	{
		SetHeaderTexts ();
		InitDictButtonsPosition ();

		gameManager.HideBannerAd ();
		gameManager.display = "WordDetail";
		this.gameObject.SetActive (true);

		soundButton.SetActive(false);
		spellButton.SetActive(false);
		noteButton.SetActive(false);
		newWordButton.SetActive(false);
		newWordsCountText.SetActive(false);

		SetControlsColor ();

		// Centring the panel half a screen width left of the screen's left edge starts it out of
		// view for a panel as wide as the screen.
		Vector2 anchoredPosition = new Vector2 (-Screen.width / 2, Screen.height / 2);
		this.gameObject.transform.position = anchoredPosition;
		RectTransform rectTransform = this.gameObject.GetComponent<RectTransform> ();

		rectTransform.DOMoveX (Screen.width / 2, 0.3f)
			.OnComplete (() => {
				InitWordDetails();
				gameManager.AdjustRecordControlsPosition();
				PlayFloatingButtonsInAnimation();

				wordDetailText.GetComponent<Text>().text = GetFormattedDetail();
				Common.SetFontSizeByPixel(wordDetailText, 50);
				Common.ResetScrollPosition(scrollView);
			});
	}

	/// <summary>
	/// Every fade is inserted at time 0, so the buttons fade in together over 0.3 s. For search
	/// results, the note and new-word buttons are hidden and the count badge is never shown.
	/// Otherwise the badge appears when the new-word fade completes.
	/// </summary>
	public void PlayFloatingButtonsInAnimation()
	{
		SetFloatingButtons ();

		Sequence floatSequence = DOTween.Sequence ();
			
		Common.ResetAlpha (soundButton, 0);
		Tweener fadeIn = soundButton.GetComponent<Image> ().DOFade (1, 0.3f).SetEase (Ease.InQuint);
		floatSequence.Insert(0, fadeIn);

		Common.ResetAlpha (spellButton, 0);
		fadeIn = spellButton.GetComponent<Image>().DOFade(1, 0.3f).SetEase(Ease.InQuint);
		floatSequence.Insert(0, fadeIn);

		if (isFromSearch == true) {
			newWordButton.SetActive (false);
			noteButton.SetActive (false);
			return;
		}
		Common.ResetAlpha (noteButton, 0);
		fadeIn = noteButton.GetComponent<Image>().DOFade(1, 0.3f).SetEase(Ease.InQuint);
		floatSequence.Insert(0, fadeIn);

		Common.ResetAlpha (newWordButton, 0);
		fadeIn = newWordButton.GetComponent<Image>().DOFade(1, 0.3f).SetEase(Ease.InQuint)
			.OnComplete (() => {
				SetNewWordCountText();
			});
		floatSequence.Insert(0, fadeIn);
	}

	/// <summary>
	/// Checks that come later override earlier ones, so a scene name that contains both "Word" and
	/// "Symbol" uses modeSymbolIndex.
	/// </summary>
	public void SetFloatingButtons()
	{
		soundButton.SetActive(true);
		spellButton.SetActive(true);
		noteButton.SetActive(true);

		int designModeIndex = 0;
		if (gameManager.scene.Contains ("Word")) {
			designModeIndex = gameManager.modeIndex;
		}
		if (gameManager.scene.Contains ("Listening")) {
			designModeIndex = gameManager.modeListeningIndex;
		}
		if (gameManager.scene.Contains ("Symbol")) {
			designModeIndex = gameManager.modeSymbolIndex;
		}

		// The key uses the mode index modulo 100; for example, index 105 and "apple" give
		// "WordNote5apple". An empty value or "norecord" means there is no note, so the "note2"
		// sprite is shown.
		string note = PlayerPrefs.GetString("WordNote" + designModeIndex % 100 + word);
		string spriteName = string.Empty;
		if (note != string.Empty && note != "norecord") {
			spriteName = "note";
		} else {
			spriteName = "note2";
		}
		noteButton.GetComponent<Image>().sprite = Resources.Load (spriteName, typeof(Sprite)) as Sprite;

		newWordButton.SetActive(true);
		if (newWords.Contains(word) == true) {
			spriteName = "newword";
		} else {
			spriteName = "newword2";
		}
		newWordButton.GetComponent<Image>().sprite = Resources.Load(spriteName, typeof(Sprite)) as Sprite;
	}

	/// <summary>
	/// Shows the number of entries in newWords as the badge text, except for search results.
	/// </summary>
	public void SetNewWordCountText()
	{
		if (isFromSearch == true) {
			newWordsCountText.SetActive (false);
			return;
		}

		newWordsCountText.SetActive (true);
		newWordsCountText.GetComponent<Text> ().text = newWords.Count.ToString();

		Common.SetFontSize (newWordsCountText, 0.8f);
	}

	/// <summary>
	/// A NightMode value of 1 selects the night palette and dims the return, sound and dictionary
	/// buttons. Any other value uses the day colours at full opacity.
	/// </summary>
	public void SetControlsColor()
	{
		int designMode = PlayerPrefs.GetInt ("NightMode");
		if (designMode == 1) {
			this.gameObject.GetComponent<Image>().color = Common.colorNight;
			headerPanel.GetComponent<Image>().color = Common.colorNight;
			bottomPanel.GetComponent<Image>().color = Common.colorNight;
			scrollView.GetComponent<Image>().color = Common.colorNight;

			returnButton.GetComponent<Image>().sprite = Resources.Load("narrow_white", typeof(Sprite)) as Sprite;
			Common.ResetAlpha(returnButton, 0.5f);
			Common.ResetAlpha(soundButton, 0.3f);

			headerButton.GetComponentInChildren<Text>().color = Common.colorTextWhite;
			foreach (GameObject button in dictButtons) {
				Common.ResetAlpha(button, 0.6f);
			}
		} else {
			this.gameObject.GetComponent<Image>().color = Common.colorReadingBG;
			headerPanel.GetComponent<Image>().color = Common.colorWordImage;
			bottomPanel.GetComponent<Image>().color = new Color (192f/255, 219f/255, 187f/255);
			scrollView.GetComponent<Image>().color = Common.colorReadingBG;

			returnButton.GetComponent<Image>().sprite = Resources.Load("narrow_white", typeof(Sprite)) as Sprite;
			Common.ResetAlpha(returnButton, 1f);
			Common.ResetAlpha(soundButton, 1f);

			headerButton.GetComponentInChildren<Text>().color = Color.white;
			foreach (GameObject button in dictButtons) {
				Common.ResetAlpha(button, 1f);
			}
		}
	}

	public void OnHeaderButtonClick()
	{
		gameManager.PlayWordAudio (word, 0f, true);
	}

	public void OnSoundClick()
	{
		gameManager.PlayWordAudio (word, 0f, true);
	}

	/// <summary>
	/// Reports the click, toggles the word's membership in newWords, swaps the sprite and shows a
	/// two-second message saying the word was removed from or added to the new-word book.
	/// </summary>
	public void OnNewWordClick()
	{
		//点击生词记录用户操作
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("WordDetail_NewWord");

		if (newWords.Contains (word) == true) {
			newWords.Remove (word);
			newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;

			string message = word + "已移出生词本";
			Common.ShowMessage(gameManager.messageText, message, Color.blue, 50, 2.0f);
		} else {
			newWords.Add (word);
			newWordButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;

			string message = word + "已加入生词本";
			Common.ShowMessage(gameManager.messageText, message, Color.blue, 50, 2.0f);
		}

		SetNewWordCountText ();
	}

	/// <summary>
	/// noteType is set from exact scene names; a scene not listed leaves whatever noteType the Note
	/// panel already had. This panel is hidden once the note panel has taken over.
	/// </summary>
	public void OnNoteClick()
	{
		if (isFromSearch == true) {
			return;
		}

		Note note = gameManager.notePanel.GetComponent<Note>();
		note.gameManager = gameManager;
		note.option = word;

		if (gameManager.scene == "Word" || gameManager.scene == "WordNewWords" || gameManager.scene == "Listening" ||  gameManager.scene == "ListeningNewWords"
			|| gameManager.scene == "Reading" || gameManager.scene == "Novel" || gameManager.scene == "Course" || gameManager.scene == "ListeningExam" || gameManager.scene == "ListeningExercise") {
			note.noteType = "Word";
		}
		if (gameManager.scene == "Phrase" || gameManager.scene == "PhraseNewWords") {
			note.noteType = "Phrase";
		}
		if (gameManager.scene == "Oral" || gameManager.scene == "OralNewWords") {
			note.noteType = "Oral";
		}

		if (isFromSearch == true) {
			note.noteType = "Word";
		}

		note.isFromSearch = isFromSearch;
		note.words = words;
		note.displayFrom = "WordDetail";
		note.PlayInAnimation();

		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the spell panel for the current word on top of this one. isWord is true only when the
	/// SpellType preference is exactly "Word".
	/// </summary>
	public void OnSpellClick()
	{
		Spell spell = gameManager.spellPanel.GetComponent<Spell> ();
		spell.gameManager = gameManager;
		spell.word = word;
		spell.phonogram = Common.GetPhonogram(word, words);
		string spellType = PlayerPrefs.GetString ("SpellType");
		if (spellType == "Word") {
			spell.isWord = true;
		} else {
			spell.isWord = false;
		}

		spell.PlayInAnimation ();
	}

	/// <summary>
	/// Clears the word, the cached records and the highlight state first, so the next word shown
	/// starts fresh. gameManager.display is restored before the slide-out begins.
	/// </summary>
	public void OnReturnClick()
	{
		word = string.Empty;
		detail = string.Empty;
		wordDetailText.GetComponent<Text>().text = string.Empty;
		dictChangesPosition.Clear ();
		positionsChanges.Clear ();
		sbDetail.Remove (0, sbDetail.Length);
		wordDetails.Clear ();

		gameManager.display = displayFrom;
		RectTransform rectTransform = this.gameObject.transform.GetComponent<RectTransform> ();
		rectTransform.DOMoveX (-Screen.width / 2, 0.3f).OnComplete (() => {
			gameManager.AdjustRecordControlsPosition();
			this.gameObject.SetActive(false);
			// Fades out the recorder for the reading-style displays, whatever displayFrom is.
			if (gameManager.display == "Reading" ||
				gameManager.display == "NovelReading" ||
				gameManager.display == "ReadingNewWords" || 
				gameManager.display == "Course" || 
				gameManager.display == "ListeningExam" || 
				gameManager.display == "ListeningExercise" ||
				gameManager.display == "SymbolWords") {
				gameManager.FadeOutRecorder();
			}
			// The cases that return skip the WordPass refresh at the end. The Game, Listening and
			// Symbol cases update their own icons and then fall through to it, as does any
			// displayFrom not listed here.
			if (displayFrom == "NewWordsAdd") {
				gameManager.FadeOutRecorder();
				gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>().Refresh();
				return;
			}
			if (displayFrom == "NewWords") {
				gameManager.FadeOutRecorder();
				gameManager.newWordsPanel.GetComponent<NewWords>().Refresh();
				return;
			}
			if (displayFrom == "Game" || displayFrom == "GameNewWords") {
				Game game = gameManager.gamePanel.GetComponent<Game>();
				game.SetNewWordImage();
				game.SetNoteImage();
				game.SetNewWordCountText();
			}
			if (displayFrom == "Listening" || displayFrom == "ListeningNewWords") {
				Listening listening = gameManager.listeningPanel.GetComponent<Listening>();
				listening.SetNewWordImage();
				listening.SetNoteImage();
				listening.SetNewWordCountText();
			}
			if (displayFrom == "SymbolGame" || displayFrom == "SymbolGameNewWords") {
				SymbolGame symbolGame = gameManager.symbolGamePanel.GetComponent<SymbolGame>();
				symbolGame.SetNewWordImage();
				symbolGame.SetNoteImage();
				symbolGame.SetNewWordCountText();
			}
			if (displayFrom == "SymbolAccent" || displayFrom == "SymbolAccentNewWords") {
				SymbolAccent symbolAccent = gameManager.symbolAccentPanel.GetComponent<SymbolAccent>();
				symbolAccent.SetNewWordImage();
				symbolAccent.SetNoteImage();
				symbolAccent.SetNewWordCountText();
			}
			if (displayFrom == "Reading") {
				gameManager.FadeOutRecorder();
				gameManager.readingPanel.GetComponent<Reading>().Refresh();
				return;
			}
			if (displayFrom == "NovelReading") {
				gameManager.FadeOutRecorder();
				gameManager.novelReadingPanel.GetComponent<NovelReading>().Refresh();
				return;
			}
			if (displayFrom == "SymbolWords") {
				gameManager.FadeOutRecorder();
				gameManager.symbolWordsPanel.GetComponent<SymbolWords>().Refresh();
				return;
			}
			gameManager.wordPassPanel.GetComponent<WordPass>().gameManager = this.gameManager;
			gameManager.wordPassPanel.GetComponent<WordPass>().RefreshPassedWordButton();
		});
	}

	/// <summary>
	/// Each dictionary handler plays the click sound, asks Common.GetDictURL for that dictionary's
	/// address for the word and opens it in a web view.
	/// </summary>
	public void OnDictYoudaoClick()
	{
		Common.PlaySoundAudio ("button_click");
		string url = Common.GetDictURL ("youdao", word);
		Common.OpenWebView (url);
	}

	public void OnDictJinshanClick()
	{
		Common.PlaySoundAudio ("button_click");
		string url = Common.GetDictURL ("jinshan", word);
		Common.OpenWebView(url);
	}


	public void OnDictBingClick()
	{
		Common.PlaySoundAudio ("button_click");
		string url = Common.GetDictURL ("bing", word);
		Common.OpenWebView(url);
	}

	public void OnDictCambridgeClick()
	{
		Common.PlaySoundAudio ("button_click");
		string url = Common.GetDictURL ("cambridge", word);
		Common.OpenWebView(url);
	}

	public void OnDictOxfordClick()
	{
		Common.PlaySoundAudio ("button_click");
		string url = Common.GetDictURL ("oxford", word);
		Common.OpenWebView(url);
	}
}
