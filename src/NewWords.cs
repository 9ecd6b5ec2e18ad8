/*
 * Shows the saved unknown entries for one of five categories (word, symbol, listening, phrase,
 * oral) and lets the user page through them, quiz on them, back them up and search them by first
 * letter. PlayInAnimation reads the category from PlayerPrefs, lays out the buttons and slides the
 * panel in. When the slide ends, PlayScrollViewInAnimation filters the master lists (words,
 * phrases, orals) against the matching saved list, builds sorted display strings and instantiates
 * the first page of item buttons plus a "more" button. The string newWordsSelect is shared state
 * that nearly every method branches on, and most click handlers first pass through IsClickValid.
 * Sync methods serialize a saved list, store it in PlayerPrefs, post it through the Network
 * component, and record it as synced only when the server answers "success".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Scene-wired Unity component; the public GameObject fields are expected to be assigned in the
/// editor, and gameManager supplies the mode indices, other panels and the Network component used
/// below.
/// </summary>
public class NewWords : MonoBehaviour {
	public GameManager gameManager;
	public GameObject headerText;
	public GameObject returnButton;
	public GameObject loadingTipImage;
	public GameObject itemsPanel;
	public GameObject scrollView;
	/// <summary>
	/// Only the controls returned by dictControls take part in the show and hide animations further
	/// down.
	/// </summary>
	public GameObject dictButton, dictYoudaoButton, dictJinshanButton, dictHaiciButton, dictBingButton, dictCambridge, dictOxfordButton;
	public GameObject moreButton, moreButtonObj;
	public GameObject newWordItemButton, newOralItemButton;
	public GameObject bottomPanel, newWordsAddButton, newWordsGameButton;
	public GameObject symbolBottomPanel, symbolNewWordsAddButton, accentNewWordsGameButton, symbolNewWordsGameButton;
	public GameObject syncButton;
	public GameObject newWordsCountText;
	public GameObject searchButton, searchLetterButton, searchLettersImage;
	public GameObject messageText;
	public GameObject recorderButton, recorderImage, recordPlayButton;

	/// <summary>
	/// Recorded by InitTransforms once the panel has finished sliding in.
	/// </summary>
	private Vector2 positionScrollView;

	/// <summary>
	/// Value written back to gameManager.display when the panel is closed by OnReturnClick.
	/// </summary>
	public string displayFrom;
	/// <summary>
	/// When true, headers, PlayerPrefs keys and server actions include textbook, grade and term;
	/// when false they use only a mode index.
	/// </summary>
	public bool hasGrade;
	public string textbook;
	public int grade;
	public int term;

	/// <summary>
	/// Master rows are string arrays read at the column indices held in Common (indexOfWord,
	/// indexOfPhonogram and so on), and the word-item buttons also receive this list.
	/// </summary>
	public List<string[]> words;
	/// <summary>
	/// Not read anywhere in this class; filled or read by other components if at all.
	/// </summary>
	public List<string> frequentWords;
	public List<string> unfrequentWords;
	/// <summary>
	/// Each row is read at Common.indexOfPhrase for the text and Common.indexOfPhraseTranslation
	/// for its translation.
	/// </summary>
	public List<string[]> phrases;
	/// <summary>
	/// Each entry has the form "text|translation"; InitFormattedNewOralsContainers splits it on the
	/// first '|'.
	/// </summary>
	public List<string> orals;

	/// <summary>
	/// Saved lists, one per category. They act as filters over the master lists and are handed as
	/// the same List instances (reference assignment) to item buttons and game modes, so changes
	/// made there are seen here.
	/// </summary>
	public List<string> newWords;
	public List<string> newWordsSymbol;
	public List<string> newWordsListening;
	public List<string> newWordsPhrase;
	public List<string> newWordsOral;

	/// <summary>
	/// Display caches rebuilt from scratch each time the panel opens; word-type entries end with
	/// "|" plus the frequency so the instantiate methods can recover it.
	/// </summary>
	List<string> formattedNewWords = new List<string> ();
	List<string> formattedNewSymbolWords = new List<string> ();
	List<string> formattedNewListeningWords = new List<string> ();
	List<string> formattedNewPhrases = new List<string> ();
	List<string> formattedNewOrals = new List<string> ();

	/// <summary>
	/// newWordItems holds items for Word, Symbol and Listening, and newOralItems for Phrase and
	/// Oral; their Count is the index where the next page starts.
	/// </summary>
	List<GameObject> newWordItems = new List<GameObject> ();
	List<GameObject> newOralItems = new List<GameObject> ();
	public List<GameObject> searchLetterButtons = new List<GameObject> ();

	/// <summary>
	/// Resting positions of dictControls, index for index, captured once by InitDictPositions.
	/// </summary>
	List<Vector2> positions = new List<Vector2> ();
	/// <summary>
	/// True while the dictionary choices are shown; toggled by ShowDictControls and
	/// HideDictControls.
	/// </summary>
	private bool dictsOut = false;

	Color colorWordImage = new Color (70F / 255, 129F / 255, 248F / 255, 255F / 255);

	/// <summary>
	/// One of "Word", "Symbol", "Listening", "Phrase" or "Oral" after PlayInAnimation strips the
	/// "NewWords" prefix; any other value matches none of the branches below.
	/// </summary>
	public string newWordsSelect;

	/// <summary>
	/// The serialized list last sent by each Sync method, kept in a field so its callback can store
	/// the same string under the "Synced" key.
	/// </summary>
	string newWordsString;
	string newWordsSymbolString;
	string newWordsListeningString;
	string newWordsPhraseString;
	string newWordsOralString;

	/// <summary>
	/// True while the first-letter grid is open; IsClickValid uses it to turn the next click into a
	/// close.
	/// </summary>
	public bool isSearchImageShowing = false;

	/// <summary>
	/// True from the start of PlayInAnimation until the scroll view has been filled; the game and
	/// return handlers ignore clicks while it is set.
	/// </summary>
	bool isPlayInAnimation = false;

	//Called by Unity
	void Start() {
		// Sizes the return button relative to the screen width using the shared unit in Common.
		Common.SetControlSize (returnButton, Screen.width / Common.widthReturnButtonUnit);
	}
	void Update () {
	}

	/// <summary>
	/// Builds a new array on every access. Index 0 is the main dictionary button and serves as the
	/// origin of the fan-out, and the last element is the one faded out on hide, so this order must
	/// stay in step with positions.
	/// </summary>
	public GameObject[] dictControls {
		get {
			return new GameObject[] {dictButton,dictYoudaoButton,dictJinshanButton,dictBingButton,dictOxfordButton,dictCambridge};
		}
	}

	void InitDictPositions() {
		// Positions are captured only on the first open; once the buttons have been moved by the
		// animations, reading them again would record the wrong resting points.
		if (positions.Count != 0) {
			return;
		}
		for (int i = 0; i < dictControls.Length ; i++) {
			positions.Add (dictControls [i].transform.position);
		}
	}
	void InitDictsVisibility() {
		// Hides every control in dictControls, including the main button at index 0.
		for (int i = 0; i < dictControls.Length ; i++) {
			dictControls [i].SetActive (false);
		}
	}
	void InitTransforms() {
		// Called after the slide-in finishes so the stored position is the on-screen one.
		positionScrollView = scrollView.transform.position;
	}
	/// <summary>
	/// Rebuilds formattedNewWords from the master words list, keeping only rows whose word is in
	/// newWords, so output order follows the master list until the final sort.
	/// </summary>
	void InitFormattedNewWordContainers() {
		formattedNewWords.Clear ();
		string[] word;
		string wordString, phonogram, translation;
		int frequent;

		int indexWord = Common.indexOfWord;
		int indexTranslation = Common.indexOfTranslation;
		int indexPhonogram = Common.indexOfPhonogram;
		int indexFrequent = Common.indexOfFrequent ;

		for (int i = 0; i < words.Count; i++) {
			word = words[i];
			wordString = word[indexWord];
			// Contains is a linear scan of the saved list for each master row.
			if (!newWords.Contains(wordString)) {
				continue;
			}
			phonogram = word[indexPhonogram];
			// The phonogram's '|' is turned into a space because '|' is the separator the
			// instantiate methods split on to read the frequency.
			phonogram = phonogram.Replace("|", " ");

			// Full-width comma and semicolon in the translation become ASCII. Example: word "cat",
			// phonogram "a|b", translation "x，y", frequency "3" gives "cat\na b x,y|3".
			translation = word[indexTranslation].Replace ("，", ",").Replace ("；", ";");
			// int.Parse throws if the frequency column is not an integer.
			frequent = int.Parse(word[indexFrequent]);
			formattedNewWords.Add (wordString + "\n" + phonogram + " " + translation + "|" + frequent); 
		}
		// Sorting uses the default string comparer, and each entry starts with the word, so the
		// list comes out ordered by word.
		formattedNewWords.Sort();
	}
	/// <summary>
	/// Same filtering as InitFormattedNewWordContainers but against newWordsSymbol, and the
	/// translation is kept as stored, without punctuation normalization.
	/// </summary>
	void InitFormattedNewSymbolWordContainers() {
		formattedNewSymbolWords.Clear ();
		string[] word;
		string wordString, phonogram, translation;
		int frequent;

		int indexWord = Common.indexOfWord;
		int indexTranslation = Common.indexOfTranslation;
		int indexPhonogram = Common.indexOfPhonogram;
		int indexFrequent = Common.indexOfFrequent ;

		for (int i = 0; i < words.Count; i++) {
			word = words[i];
			wordString = word[indexWord];
			if (!newWordsSymbol.Contains(wordString)) {
				continue;
			}
			phonogram = word[indexPhonogram];

			phonogram = phonogram.Replace("|", " ");

			translation = word[indexTranslation];
			frequent = int.Parse(word[indexFrequent]);
			formattedNewSymbolWords.Add (wordString + "\n" + phonogram + " " + translation + "|" + frequent); 
		}
		formattedNewSymbolWords.Sort();
	}
	/// <summary>
	/// Same filtering against newWordsListening; the translation is kept as stored.
	/// </summary>
	void InitFormattedNewListeningWordContainers() {
		formattedNewListeningWords.Clear ();
		string[] word;
		string wordString, phonogram, translation;
		int frequent;

		int indexWord = Common.indexOfWord;
		int indexTranslation = Common.indexOfTranslation;
		int indexPhonogram = Common.indexOfPhonogram;
		int indexFrequent = Common.indexOfFrequent ;

		for (int i = 0; i < words.Count; i++) {
			word = words[i];
			wordString = word[indexWord];
			if (!newWordsListening.Contains(wordString)) {
				continue;
			}
			phonogram = word[indexPhonogram];

			phonogram = phonogram.Replace("|", " ");

			translation = word[indexTranslation];
			frequent = int.Parse(word[indexFrequent]);
			formattedNewListeningWords.Add (wordString + "\n" + phonogram + " " + translation + "|" + frequent); 
		}
		formattedNewListeningWords.Sort();
	}
	/// <summary>
	/// Builds "phrase\ntranslation" strings for phrases present in newWordsPhrase; there is no
	/// frequency suffix, so phrase items take the whole string.
	/// </summary>
	void InitFormattedNewPhraseContainers() {
		formattedNewPhrases.Clear ();
		string[] phraseItem;
		string phraseString, translation;

		int indexPhrase = Common.indexOfPhrase;
		int indexPhraseTranslation = Common.indexOfPhraseTranslation;

		for (int i = 0; i < phrases.Count; i++) {
			phraseItem = phrases[i];
			phraseString = phraseItem[indexPhrase];
			if (!newWordsPhrase.Contains(phraseString)) {
				continue;
			}
			translation = phraseItem[indexPhraseTranslation];
			// Phrases whose text appears in newWordsPhrase but in no master row produce no entry.
			formattedNewPhrases.Add (phraseString + "\n" + translation); 
		}
		formattedNewPhrases.Sort();
	}
	/// <summary>
	/// Splits each "text|translation" entry on '|'; an entry without '|' makes the [1] index throw.
	/// </summary>
	void InitFormattedNewOralsContainers() {
		formattedNewOrals.Clear ();
		string oral, translation;
		for (int i = 0; i < orals.Count; i++) {
			oral = orals[i].Split(new char[]{'|'})[0];
			if (!newWordsOral.Contains(oral)) {
				continue;
			}
			translation = orals[i].Split(new char[]{'|'})[1];
			// Unlike the other builders there is no Sort here, so oral items keep the master
			// list's order.
			formattedNewOrals.Add (oral + "\n" + translation); 
		}
	}

	/// <summary>
	/// Spreads the three symbol buttons evenly: each is 1/3.5 of the panel width with four equal
	/// gaps. Example: panel width 700 gives buttons 200 wide, gaps of 25, and left insets 25, 250
	/// and 475.
	/// </summary>
	void SetSymbolBottomButtonsPosition() {
		GameObject[] buttons = new GameObject[3];
		buttons[0] = symbolNewWordsAddButton;
		buttons[1] = accentNewWordsGameButton;
		buttons[2] = symbolNewWordsGameButton;

		float buttonsPanelWidth = symbolBottomPanel.GetComponent<RectTransform>().rect.width;
		float buttonsPanelHeight = symbolBottomPanel.GetComponent<RectTransform>().rect.height;

		float buttonRectWidth = buttonsPanelWidth / 3.5F;

		// Buttons take 90% of the panel height and are centered vertically, with 5% of the height
		// above and below.
		float buttonRectHeight = buttonsPanelHeight * 0.9F;
		float bufferWidth = (buttonsPanelWidth - buttonRectWidth * 3) / 4;
		float topBufferHeight = (buttonsPanelHeight - buttonRectHeight) / 2;

		RectTransform rectButton;
		for (int i = 0 ; i < buttons.Length ; i++) {
			rectButton = buttons[i].GetComponent<RectTransform> () ;
			rectButton.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, buttonRectWidth);
			rectButton.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, buttonRectHeight);
			//左边距
			rectButton.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 
				bufferWidth + (bufferWidth + buttonRectWidth) * i , buttonRectWidth);
			//下边距
			rectButton.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, topBufferHeight , buttonRectHeight);
		}
	}
	/// <summary>
	/// Two buttons, each a third of the panel width, with three equal gaps. Example: width 600
	/// gives buttons 200 wide, gaps of about 66.7, and left insets about 66.7 and 333.3.
	/// </summary>
	void SetBottomButtonsPosition() {
		GameObject[] buttons = new GameObject[2];
		buttons[0] = newWordsAddButton;
		buttons[1] = newWordsGameButton;

		float buttonsPanelWidth = bottomPanel.GetComponent<RectTransform>().rect.width;
		float buttonsPanelHeight = bottomPanel.GetComponent<RectTransform>().rect.height;

		float buttonRectWidth = buttonsPanelWidth / 3;

		float buttonRectHeight = buttonsPanelHeight * 0.9F;
		float bufferWidth = (buttonsPanelWidth - buttonRectWidth * 2) / 3;
		float topBufferHeight = (buttonsPanelHeight - buttonRectHeight) / 2;

		RectTransform rectButton;
		for (int i = 0 ; i < buttons.Length ; i++) {
			rectButton = buttons[i].GetComponent<RectTransform> () ;
			rectButton.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, buttonRectWidth);
			rectButton.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, buttonRectHeight);
			//左边距
			rectButton.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 
				bufferWidth + (bufferWidth + buttonRectWidth) * i , buttonRectWidth );
			//下边距
			rectButton.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, topBufferHeight , buttonRectHeight);
		}
	}
	/// <summary>
	/// Sets all label texts and font sizes; called each time the panel opens so labels follow the
	/// current category.
	/// </summary>
	void SetTexts() {
		string header = GetHeaderText();
		headerText.GetComponent<Text>().text = header;
		// Longer headers get a smaller font scale: 0.5 up to 10 characters, 0.43 for 11 to 18, and
		// 0.38 beyond that.
		float fontSizeHeader = header.Length > 10 ? (header.Length > 18 ? 0.38F:0.43F) : 0.5F;
		Common.SetFontSize(headerText, fontSizeHeader);

		// The add, game and sync labels insert the category noun from GetNewWordSelectName, which
		// differs only for Oral.
		newWordsAddButton.GetComponentInChildren<Text> ().text = "添加" + GetNewWordSelectName();
		Common.SetFontSize (newWordsAddButton, 0.5F);

		newWordsGameButton.GetComponentInChildren<Text> ().text = GetNewWordSelectName() + "闯关";
		Common.SetFontSize (newWordsGameButton, 0.5F);

		syncButton.GetComponentInChildren<Text> ().text = "同步备份" + GetNewWordSelectName() + "本至云服务器";
		Common.SetFontSize (syncButton, 0.5F);
		//symbol
		symbolNewWordsAddButton.GetComponentInChildren<Text> ().text = "添加生词";
		Common.SetFontSizeByPixel (symbolNewWordsAddButton, 53);

		accentNewWordsGameButton.GetComponentInChildren<Text> ().text = "重音生词闯关";
		Common.SetFontSizeByPixel (accentNewWordsGameButton, 53);

		symbolNewWordsGameButton.GetComponentInChildren<Text> ().text = "音标生词闯关";
		Common.SetFontSizeByPixel (symbolNewWordsGameButton, 53);
	}
	/// <summary>
	/// Builds the header from the category and the active mode; for any unrecognized category it
	/// returns the empty string it starts with.
	/// </summary>
	string GetHeaderText() {
		string header = string.Empty ;
		if (newWordsSelect == "Word") {
			if (hasGrade ) {
				// Mode index 15 uses the part name from Common.GetNCEGradePartName(term) instead
				// of textbook, grade and term names.
				if (gameManager.modeIndex == 15) {
					header = "单词生词\r\n新概念英语" + Common.GetNCEGradePartName(term);
				} else {
					header = "单词生词\r\n" + Common.GetModeName (gameManager.modeIndex).Replace (" ", string.Empty) + Common.GetTextBookName (textbook) + Common.GetGradeName (grade) + Common.GetTermName (term);
				}
			} else {
				header = "单词生词-" + Common.GetModeName (gameManager.modeIndex).Replace (" ", string.Empty);
			}

			// This check runs after the branch above and replaces its result: graded mode 1 uses
			// the high-grade part name for term - 1 and returns at once.
			if (hasGrade && gameManager.modeIndex == 1) {
				header = "单词生词\r\n" + Common.GetModeName (gameManager.modeIndex).Replace (" ", string.Empty) + Common.GetTextBookName (textbook) + Common.GetHighGradePartName(textbook, term - 1);
				return header;
			}
		}
		if (newWordsSelect == "Symbol") {
			if (hasGrade ) {
				if (gameManager.modeIndex == 15) {
					header = "单词生词\r\n新概念英语" + Common.GetNCEGradePartName(term);
				} else {
					header = "单词生词\r\n" + Common.GetModeName (gameManager.modeIndex).Replace (" ", string.Empty) + Common.GetTextBookName (textbook) + Common.GetGradeName (grade) + Common.GetTermName (term);
				}
			} else {
				// The ungraded symbol header names the mode from modeSymbolGameIndex, while the
				// graded branches use modeIndex.
				header = "音标生词-" + Common.GetModeName (gameManager.modeSymbolGameIndex).Replace (" ", string.Empty);
			}

			if (hasGrade && gameManager.modeIndex == 1) {
				header = "单词生词\r\n" + Common.GetModeName (gameManager.modeIndex).Replace (" ", string.Empty) + Common.GetTextBookName (textbook) + Common.GetHighGradePartName(textbook, term - 1);
				return header;
			}
		}

		if (newWordsSelect == "Listening") {
			if (hasGrade ) {
				if (gameManager.modeIndex == 15) {
					header = "听力生词\r\n新概念英语" + Common.GetNCEGradePartName(term);
				} else {
					header = "听力生词\r\n" + Common.GetModeName (gameManager.modeIndex).Replace (" ", string.Empty) + Common.GetTextBookName (textbook) + Common.GetGradeName (grade) + Common.GetTermName (term);
				}
			} else {
				header = "听力生词-" + Common.GetModeName (gameManager.modeIndex).Replace (" ", string.Empty);
			}

			// For Listening the override is keyed on modeIndex 101 but the name comes from
			// modeListeningIndex.
			if (hasGrade && gameManager.modeIndex == 101) {
				header = "听力生词\r\n" + Common.GetModeName (gameManager.modeListeningIndex).Replace (" ", string.Empty) + Common.GetTextBookName (textbook) + Common.GetHighGradePartName(textbook, term - 1);
				return header;
			}
		}


		// Phrase and Oral headers ignore hasGrade.
		if (newWordsSelect == "Phrase") {
			header = "短语生词-" + Common.GetModeName (gameManager.modePhraseIndex).Replace (" ", string.Empty);
		}
		if (newWordsSelect == "Oral") {
			header = "口语生句";
		}

		return header;
	}
	/// <summary>
	/// Returns the noun used in labels: one for Oral and one shared by the other four categories.
	/// </summary>
	string GetNewWordSelectName() {
		return newWordsSelect == "Oral" ? "生句" : "生词";
	}
	//End

	public void PlayInAnimation() {
		isPlayInAnimation = true;
		// PlayerPrefs holds values such as "NewWordsWord"; stripping the prefix leaves the bare
		// category name the rest of the class compares against.
		newWordsSelect = PlayerPrefs.GetString ("NewWordsSelect").Replace ("NewWords", string.Empty);
		Common.PlayLoadingTipAnimation(loadingTipImage);

		gameManager.HideBannerAd ();
		SetBottomButtonsPosition();
		SetSymbolBottomButtonsPosition();
		SetTexts();
		InitDictPositions();
		// Runs after InitDictPositions so the resting positions are read before anything is hidden
		// or moved.
		InitDictsVisibility();

		gameManager.display = "NewWords";
		gameObject.SetActive(true);

		recorderButton.SetActive(false);
		recordPlayButton.SetActive(false);
		recorderImage.SetActive(false);

		// Starts the panel half a screen width to the left of the origin, i.e. one full width left
		// of its centered x of Screen.width / 2, which it slides to over 0.3 seconds.
		Vector2 fromPosition = new Vector2 (-Screen.width / 2, Screen.height / 2) ;
		gameObject.transform.position = fromPosition;

		// The follow-up steps run in the tween's completion callback, so the scroll view and list
		// are built only once the panel is in place.
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3F).OnComplete (() => {
			InitTransforms();
			PlayScrollViewInAnimation();
			gameManager.FadeOutRecorder();
		});
	}
	/// <summary>
	/// Moves the scroll view to the horizontal center at its current height, then in the completion
	/// callback fills the list for the current category starting at index 0.
	/// </summary>
	void PlayScrollViewInAnimation() {
		Vector2 toPosition = new Vector2 (Screen.width / 2, scrollView.transform.position.y) ;
		Vector2 fromPosition = new Vector2 (toPosition.x, -Screen.height / 2 ) ;

		scrollView.GetComponent<RectTransform> ().DOMove(toPosition, Common.durationScrollViewIn).SetEase(Ease.OutQuad).OnComplete (() => {
			SetNewWordsCountText();
			int start = 0;
			if (newWordsSelect == "Word") {
				InitFormattedNewWordContainers();
				InstatiateWordItems (start);
				SetScrollPosition(start);
				bottomPanel.SetActive(true);
				symbolBottomPanel.SetActive(false);
			}
			if (newWordsSelect == "Symbol") {
				InitFormattedNewSymbolWordContainers();
				InstatiateSymbolItems (start);
				SetScrollPosition(start);
				// For Symbol, the graded case uses the general two-button panel; the ungraded case
				// shows the three-button symbol panel with the accent and symbol game buttons.
				if (hasGrade) {
					bottomPanel.SetActive(true);
					symbolBottomPanel.SetActive(false);
				} else {
					bottomPanel.SetActive(false);
					symbolBottomPanel.SetActive(true);
				}

			}
			if (newWordsSelect == "Listening") {
				InitFormattedNewListeningWordContainers();
				InstatiateListeningItems (start);
				SetScrollPosition(start);
				bottomPanel.SetActive(true);
				symbolBottomPanel.SetActive(false);
			}
			if (newWordsSelect == "Phrase") {
				InitFormattedNewPhraseContainers();
				InstatiatePhraseItems (start);
				SetScrollPosition(start);
				bottomPanel.SetActive(true);
				symbolBottomPanel.SetActive(false);
			}
			if (newWordsSelect == "Oral") {
				InitFormattedNewOralsContainers();
				InstatiateOralItems (start);
				SetScrollPosition(start);
				bottomPanel.SetActive(true);
				symbolBottomPanel.SetActive(false);
			}

			// First-letter search is offered only for Word, Listening and Symbol.
			if (newWordsSelect == "Word" || newWordsSelect == "Listening" || newWordsSelect == "Symbol") {
				searchButton.SetActive(true);
			} else {
				searchButton.SetActive(false);
			}

			Common.StopLoadingTipAnimation(loadingTipImage);

			// Clearing this flag re-enables the game and return buttons.
			isPlayInAnimation = false;
		});
	}
	/// <summary>
	/// Shows the size of the saved list, not of the formatted list, so saved entries with no master
	/// row are still counted.
	/// </summary>
	public void SetNewWordsCountText() {
		if (newWordsSelect == "Word") {
			newWordsCountText.GetComponent<Text> ().text = "单词生词总数：\n" + newWords.Count;
		}
		if (newWordsSelect == "Symbol") {
			newWordsCountText.GetComponent<Text> ().text = "音标生词总数：\n" + newWordsSymbol.Count;
		}
		if (newWordsSelect == "Listening") {
			newWordsCountText.GetComponent<Text> ().text = "听力生词总数：\n" + newWordsListening.Count;
		}
		if (newWordsSelect == "Phrase") {
			newWordsCountText.GetComponent<Text> ().text = "短语生词总数：\n" + newWordsPhrase.Count;
		}
		if (newWordsSelect == "Oral") {
			newWordsCountText.GetComponent<Text> ().text = "口语生句总数：\n" + newWordsOral.Count;
		}
		Common.SetFontSizeByPixel (newWordsCountText, 50);
	}

	/// <summary>
	/// Returns the live item list for a category; Word, Listening and Symbol share newWordItems,
	/// while Phrase and Oral share newOralItems. An unknown category gives null, and callers that
	/// read Count would then throw.
	/// </summary>
	public List<GameObject> GetNewOptionButtons(string newWordsSelect) {
		List<GameObject> newOptButtons = null;
		if (newWordsSelect == "Word") {
			newOptButtons = newWordItems;
		}
		if (newWordsSelect == "Listening") {
			newOptButtons = newWordItems;
		}
		if (newWordsSelect == "Symbol") {
			newOptButtons = newWordItems;
		}
		if (newWordsSelect == "Phrase") {
			newOptButtons = newOralItems;
		}
		if (newWordsSelect == "Oral") {
			newOptButtons = newOralItems;
		}
		return newOptButtons;
	}

	//Instantiate
	void InstatiateWordItems(int start) {
		// order is 1-based within the whole list: with start 20, the first item of the new page
		// gets order 21.
		int index = start;
		RectTransform rect;
		float panelWidth = itemsPanel.GetComponent<RectTransform> ().rect.width;
		//宽高与scrollView对应
		float rectWidth = panelWidth;
		// Row pitch is a seventh of the panel width. Example: width 700 gives rows 100 high, so
		// item 5 sits 500 above the panel's bottom edge.
		float rectHeight = panelWidth / 7;

		int indexWord = Common.indexOfWord;
		int indexFrequent = Common.indexOfFrequent;

		int counts = Common.IsVIP() ? Common.countMyWordsItems : 20;
		int i;
		for (i = start; i < start + counts ; i++) {
			// Stops at the end of the list; after the loop, i is the index just past the last item
			// created, or start if none were.
			if (i > formattedNewWords.Count - 1) {
				break;
			}
			index ++;
			// Splits on the first '|' only at index 0 and 1, which works because the phonogram's
			// '|' was replaced earlier; the word text keeps its "\n" and translation part.
			string word = formattedNewWords[i].Split(new char[]{'|'})[0];
			int frequent = int.Parse(formattedNewWords[i].Split(new char[]{'|'})[1]);
			GameObject newItem = Instantiate(newWordItemButton) as GameObject;
			newWordItems.Add (newItem);
			newItem.transform.SetParent(itemsPanel.transform);
			newItem.SetActive(true);
			NewWordItem newItemStruct = newItem.GetComponent<NewWordItem>();
			newItemStruct.gameManager = gameManager;
			// The item receives the same master and saved list instances, so changes it makes are
			// seen by this panel.
			newItemStruct.words = words;
			newItemStruct.newWords = newWords;
			newItemStruct.newWordsSelect = newWordsSelect;
			newItemStruct.word = word;
			newItemStruct.frequent = frequent;
			newItemStruct.order = index;
			newItemStruct.SetTexts();
			newItemStruct.SetImageColor();

			rect = newItem.GetComponent<RectTransform>() ;
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, rectWidth);
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, rectWidth / 2);
			rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 
				0, rectWidth  );
			rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, 
				rectHeight * i, rectHeight );
		}

		// Only one "more" button exists at a time; it is recreated below the newest page.
		if (moreButtonObj != null) {
			Destroy (moreButtonObj);
		}
		moreButtonObj = Instantiate(moreButton) as GameObject;
		// The delegate reads the moreButtonObj field when clicked, so it refers to whichever
		// button is current.
		moreButtonObj.GetComponent<Button> ().onClick.AddListener (delegate() {OnMoreButtonClick(moreButtonObj);});
		moreButtonObj.transform.SetParent(itemsPanel.transform);
		// When every formatted entry has an item, the button text reports that nothing is left;
		// otherwise it offers to load more.
		string moreButtonText = newWordItems.Count == formattedNewWords.Count ? "没有更多生词了" : "点击加载更多生词" + GetNewWordSelectName();
		moreButtonObj.GetComponentInChildren<Text>().text = moreButtonText;
		Common.SetFontSizeByPixel (moreButtonObj, 50);

		rect = moreButtonObj.GetComponent<RectTransform>() ;
		rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, rectWidth);
		rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, rectHeight);
		rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 
			0, panelWidth  );
		rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, 
			rectHeight * i, rectHeight );

		//设置行距
		float itemsPanelHeight = rectHeight * (i + 1);

		float viewHeight = scrollView.GetComponent<RectTransform>().rect.height;
		// The panel is never shorter than the scroll view's visible height.
		itemsPanelHeight = itemsPanelHeight < viewHeight ? viewHeight : itemsPanelHeight;

		itemsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, itemsPanelHeight); 
	}
	/// <summary>
	/// Same paging and layout as InstatiateWordItems, but over formattedNewSymbolWords, with
	/// newWordsSymbol passed to each item as its saved list.
	/// </summary>
	void InstatiateSymbolItems(int start) {
		int index = start;
		RectTransform rect;
		float panelWidth = itemsPanel.GetComponent<RectTransform> ().rect.width;
		//宽高与scrollView对应
		float rectWidth = panelWidth;
		float rectHeight = panelWidth / 7;

		int indexWord = Common.indexOfWord;
		int indexFrequent = Common.indexOfFrequent;

		int counts = Common.IsVIP() ? Common.countMyWordsItems : 20;
		int i;
		for (i = start; i < start + counts ; i++) {
			if (i > formattedNewSymbolWords.Count - 1) {
				break;
			}
			index ++;
			string word = formattedNewSymbolWords[i].Split(new char[]{'|'})[0];
			int frequent = int.Parse(formattedNewSymbolWords[i].Split(new char[]{'|'})[1]);
			GameObject newItem = Instantiate(newWordItemButton) as GameObject;
			newWordItems.Add (newItem);
			newItem.transform.SetParent(itemsPanel.transform);
			newItem.SetActive(true);
			NewWordItem newItemStruct = newItem.GetComponent<NewWordItem>();
			newItemStruct.gameManager = gameManager;
			newItemStruct.newWords = newWordsSymbol;
			newItemStruct.words = words;
			newItemStruct.newWordsSelect = newWordsSelect;
			newItemStruct.word = word;
			newItemStruct.frequent = frequent;
			newItemStruct.order = index;
			newItemStruct.SetTexts();
			newItemStruct.SetImageColor();

			rect = newItem.GetComponent<RectTransform>() ;
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, rectWidth);
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, rectWidth / 2);
			rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 
				0, rectWidth  );
			rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, 
				rectHeight * i, rectHeight );
		}

		if (moreButtonObj != null) {
			Destroy (moreButtonObj);
		}
		moreButtonObj = Instantiate(moreButton) as GameObject;
		moreButtonObj.GetComponent<Button> ().onClick.AddListener (delegate() {OnMoreButtonClick(moreButtonObj);});
		moreButtonObj.transform.SetParent(itemsPanel.transform);
		string moreButtonText = newWordItems.Count == formattedNewSymbolWords.Count ? "没有更多生词了" : "点击加载更多生词" + GetNewWordSelectName();
		moreButtonObj.GetComponentInChildren<Text>().text = moreButtonText;
		Common.SetFontSizeByPixel (moreButtonObj, 50);

		rect = moreButtonObj.GetComponent<RectTransform>() ;
		rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, rectWidth);
		rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, rectHeight);
		rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 
			0, panelWidth  );
		rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, 
			rectHeight * i, rectHeight );

		//设置行距
		float itemsPanelHeight = rectHeight * (i + 1);

		float viewHeight = scrollView.GetComponent<RectTransform>().rect.height;
		itemsPanelHeight = itemsPanelHeight < viewHeight ? viewHeight : itemsPanelHeight;

		itemsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, itemsPanelHeight); 
	}
	/// <summary>
	/// Same paging and layout as InstatiateWordItems, but over formattedNewListeningWords, with
	/// newWordsListening passed as the saved list.
	/// </summary>
	void InstatiateListeningItems(int start) {
		int index = start;
		RectTransform rect;
		float panelWidth = itemsPanel.GetComponent<RectTransform> ().rect.width;
		//宽高与scrollView对应
		float rectWidth = panelWidth;
		float rectHeight = panelWidth / 7;

		int indexWord = Common.indexOfWord;
		int indexFrequent = Common.indexOfFrequent;

		int counts = Common.IsVIP() ? Common.countMyWordsItems : 20;
		int i;
		for (i = start; i < start + counts ; i++) {
			if (i > formattedNewListeningWords.Count - 1) {
				break;
			}
			index ++;
			string word = formattedNewListeningWords[i].Split(new char[]{'|'})[0];
			int frequent = int.Parse(formattedNewListeningWords[i].Split(new char[]{'|'})[1]);
			GameObject newItem = Instantiate(newWordItemButton) as GameObject;
			newWordItems.Add (newItem);
			newItem.transform.SetParent(itemsPanel.transform);
			newItem.SetActive(true);
			NewWordItem newItemStruct = newItem.GetComponent<NewWordItem>();
			newItemStruct.gameManager = gameManager;
			newItemStruct.newWords = newWordsListening;
			newItemStruct.words = words;
			newItemStruct.newWordsSelect = newWordsSelect;
			newItemStruct.word = word;
			newItemStruct.frequent = frequent;
			newItemStruct.order = index;
			newItemStruct.SetTexts();
			newItemStruct.SetImageColor();

			rect = newItem.GetComponent<RectTransform>() ;
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, rectWidth);
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, rectWidth / 2);
			rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 
				0, rectWidth  );
			rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, 
				rectHeight * i, rectHeight );
		}

		if (moreButtonObj != null) {
			Destroy (moreButtonObj);
		}
		moreButtonObj = Instantiate(moreButton) as GameObject;
		moreButtonObj.GetComponent<Button> ().onClick.AddListener (delegate() {OnMoreButtonClick(moreButtonObj);});
		moreButtonObj.transform.SetParent(itemsPanel.transform);
		string moreButtonText = newWordItems.Count == formattedNewListeningWords.Count ? "没有更多生词了" : "点击加载更多生词" + GetNewWordSelectName();
		moreButtonObj.GetComponentInChildren<Text>().text = moreButtonText;
		Common.SetFontSizeByPixel (moreButtonObj, 50);

		rect = moreButtonObj.GetComponent<RectTransform>() ;
		rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, rectWidth);
		rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, rectHeight);
		rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 
			0, panelWidth  );
		rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, 
			rectHeight * i, rectHeight );


		//设置行距
		float itemsPanelHeight = rectHeight * (i + 1);

		float viewHeight = scrollView.GetComponent<RectTransform>().rect.height;
		itemsPanelHeight = itemsPanelHeight < viewHeight ? viewHeight : itemsPanelHeight;

		itemsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, itemsPanelHeight); 
	}
	/// <summary>
	/// Pages phrase items from formattedNewPhrases into newOralItems using the oral-item prefab,
	/// with taller rows of a 4.5th of the panel width.
	/// </summary>
	void InstatiatePhraseItems(int start) {
		int index = start;
		RectTransform rect;
		float panelWidth = itemsPanel.GetComponent<RectTransform> ().rect.width;
		//宽高与scrollView对应
		float rectWidth = panelWidth;
		float rectHeight = panelWidth / 4.5F; 

		int counts = Common.IsVIP() ? Common.countMyWordsItems : 20;
		int i;
		for (i = start; i < start + counts ; i++) {
			if (i > formattedNewPhrases.Count - 1) {
				break;
			}
			index ++;
			// The whole "phrase\ntranslation" string is passed on as the item's text, since phrase
			// entries have no '|' suffix.
			string phraseString = formattedNewPhrases[i];
			GameObject newItem = Instantiate(newOralItemButton) as GameObject;
			newOralItems.Add (newItem);
			newItem.transform.SetParent(itemsPanel.transform);
			newItem.SetActive(true);
			NewOralItemButton newItemStruct = newItem.GetComponent<NewOralItemButton>();
			newItemStruct.gameManager = gameManager;
			newItemStruct.newOptions = newWordsPhrase;
			// The category is set literally instead of from newWordsSelect, so the item always
			// treats its entry as a phrase.
			newItemStruct.newWordsSelect = "Phrase";
			newItemStruct.order = index;
			newItemStruct.oral = phraseString;
			newItemStruct.SetImageColor();
			newItemStruct.SetTexts();


			rect = newItem.GetComponent<RectTransform>() ;
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, rectWidth);
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, rectWidth / 2);
			rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 
				0, rectWidth  );
			rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, 
				rectHeight * i, rectHeight );
		}

		if (moreButtonObj != null) {
			Destroy (moreButtonObj);
		}
		moreButtonObj = Instantiate(moreButton) as GameObject;
		moreButtonObj.GetComponent<Button> ().onClick.AddListener (delegate() {OnMoreButtonClick(moreButtonObj);});
		moreButtonObj.transform.SetParent(itemsPanel.transform);
		string moreButtonText = newOralItems.Count == formattedNewPhrases.Count ? "没有更多生词了" : "点击加载更多生词";
		moreButtonObj.GetComponentInChildren<Text>().text = moreButtonText;
		Common.SetFontSizeByPixel (moreButtonObj, 50);

		rect = moreButtonObj.GetComponent<RectTransform>() ;
		rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, rectWidth);
		rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, rectHeight);
		rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 
			0, panelWidth  );
		rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, 
			rectHeight * i, rectHeight );

		//设置行距
		float itemsPanelHeight = rectHeight * (i + 1);

		float viewHeight = scrollView.GetComponent<RectTransform>().rect.height;
		itemsPanelHeight = itemsPanelHeight < viewHeight ? viewHeight : itemsPanelHeight;

		itemsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, itemsPanelHeight); 
	}
	/// <summary>
	/// Pages oral items from formattedNewOrals using the same layout as InstatiatePhraseItems, with
	/// newWordsOral as the saved list.
	/// </summary>
	void InstatiateOralItems(int start) {
		int index = start;
		RectTransform rect;
		float panelWidth = itemsPanel.GetComponent<RectTransform> ().rect.width;
		//宽高与scrollView对应
		float rectWidth = panelWidth;
		float rectHeight = panelWidth / 4.5F; 

		int counts = Common.IsVIP() ? Common.countMyWordsItems : 20;
		int i;
		for (i = start; i < start + counts ; i++) {
			if (i > formattedNewOrals.Count - 1) {
				break;
			}
			index ++;
			string oral = formattedNewOrals[i];
			GameObject newItem = Instantiate(newOralItemButton) as GameObject;
			newOralItems.Add (newItem);
			newItem.transform.SetParent(itemsPanel.transform);
			newItem.SetActive(true);
			NewOralItemButton newItemStruct = newItem.GetComponent<NewOralItemButton>();
			newItemStruct.gameManager = gameManager;
			newItemStruct.newOptions = newWordsOral;
			newItemStruct.newWordsSelect = "Oral";
			newItemStruct.order = index;
			newItemStruct.oral = oral;
			newItemStruct.SetImageColor();
			newItemStruct.SetTexts();


			rect = newItem.GetComponent<RectTransform>() ;
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, rectWidth);
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, rectWidth / 2);
			rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 
				0, rectWidth  );
			rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, 
				rectHeight * i, rectHeight );
		}

		if (moreButtonObj != null) {
			Destroy (moreButtonObj);
		}
		moreButtonObj = Instantiate(moreButton) as GameObject;
		moreButtonObj.GetComponent<Button> ().onClick.AddListener (delegate() {OnMoreButtonClick(moreButtonObj);});
		moreButtonObj.transform.SetParent(itemsPanel.transform);
		string moreButtonText = newOralItems.Count == formattedNewOrals.Count ? "没有更多生句了" : "点击加载更多生句";
		moreButtonObj.GetComponentInChildren<Text>().text = moreButtonText;
		Common.SetFontSizeByPixel (moreButtonObj, 50);

		rect = moreButtonObj.GetComponent<RectTransform>() ;
		rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, rectWidth);
		rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, rectHeight);
		rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 
			0, panelWidth  );
		rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, 
			rectHeight * i, rectHeight );

		//设置行距
		float itemsPanelHeight = rectHeight * (i + 1);

		float viewHeight = scrollView.GetComponent<RectTransform>().rect.height;
		itemsPanelHeight = itemsPanelHeight < viewHeight ? viewHeight : itemsPanelHeight;

		itemsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, itemsPanelHeight); 
	}
	/// <summary>
	/// Asks each word-type item to update its controls and refreshes the count; phrase and oral
	/// items are not touched here.
	/// </summary>
	public void Refresh() {
		for (int i = 0; i < newWordItems.Count ; i++) {
			newWordItems[i].GetComponent<NewWordItem>().SetControls();
		}
		SetNewWordsCountText();
	}
	/// <summary>
	/// Loads the next page once the selected list has rows left to show. Non-VIP users get
	/// the upgrade prompt instead of a second page.
	/// </summary>
	void OnMoreButtonClick(GameObject go) {
		// A click that only closes the search grid or meets an open dialog stops here, before any
		// statistic is sent.
		if (!IsClickValid()) {
			return;
		}
		gameManager.GetComponent<Network>().SubmitClickStatToServer("NewWords_More");
		// Picks the formatted list for the current category; any unrecognized value falls back to
		// formattedNewWords.
		List<string> formattedItems = newWordsSelect == "Symbol" ? formattedNewSymbolWords : newWordsSelect == "Listening" ? formattedNewListeningWords
			: newWordsSelect == "Phrase" ? formattedNewPhrases : newWordsSelect == "Oral" ? formattedNewOrals : formattedNewWords;
		// When every entry is already shown, the click does nothing, and the upgrade prompt is not
		// shown either.
		if (GetNewOptionButtons(newWordsSelect).Count == formattedItems.Count) {
			return;
		}
		if (!Common.IsVIP()) {
			ShowVIPRegister();
			return;
		}
		// The next page begins at the current item count. Example: 20 items shown means the new
		// page starts at index 20 and its first order is 21.
		int index = 0;
		if (newWordsSelect == "Word") {
			index = newWordItems.Count;
			InstatiateWordItems (index);
		}
		if (newWordsSelect == "Symbol") {
			index = newWordItems.Count;
			InstatiateSymbolItems (index);
		}
		if (newWordsSelect == "Listening") {
			index = newWordItems.Count;
			InstatiateListeningItems (index);
		}
		if (newWordsSelect == "Phrase") {
			index = newOralItems.Count;
			InstatiatePhraseItems (index);
		}
		if (newWordsSelect == "Oral") {
			index = newOralItems.Count;
			InstatiateOralItems (index);
		}
		// Called after the new items exist, so the ratio uses the new count. Example: 20 old items
		// and 40 now gives about 1 - 0.5, scrolling to where the new page begins.
		SetScrollPosition(index);
	}
	/// <summary>
	/// Opens the upgrade panel with a message naming the stored user type, and tells that panel it
	/// was opened from this one.
	/// </summary>
	void ShowVIPRegister() {
		string userType = PlayerPrefs.GetString("UserType");
		string message = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可任意添加生词生句。";

		VIPTipRegister script = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
		script.gameManager = gameManager;
		script.from = "NewWords";
		script.displayFrom = "NewWords";
		script.SetTexts (message, 0.2F);
		script.PlayInAnimation();
	}

	/// <summary>
	/// Converts an item index into a vertical scrollbar value, with 1 meaning top. Example: index 0
	/// gives just under 1, and index 10 of 40 gives about 0.75. With no items the value is just
	/// under 1.
	/// </summary>
	public void SetScrollPosition(int index) {
		int itemsCount = GetNewOptionButtons(newWordsSelect).Count;
		float pos = 1 - 0.000001F - (itemsCount == 0 ? 0 : index / (float)itemsCount);
		scrollView.GetComponent<ScrollRect>().verticalScrollbar.value = pos;
	}

	/// <summary>
	/// Destroys all item buttons of both kinds and the "more" button, and empties both lists so the
	/// next page numbering starts at 0.
	/// </summary>
	public void ClearContainers() {
		DestroyNewWordItems();
		DestroyNewOralItems();
	}

	void DestroyNewWordItems() {
		for (int i = 0 ; i < newWordItems.Count ; i++) {
			// Unity's Destroy removes the objects at the end of the frame; the list is cleared
			// right away so counts drop to 0 immediately.
			Destroy(newWordItems[i]);
		}
		newWordItems.Clear();
		if (moreButtonObj != null) {
			Destroy (moreButtonObj);
		}
	}
	void DestroyNewOralItems() {
		for (int i = 0 ; i < newOralItems.Count ; i++) {
			Destroy(newOralItems[i]);
		}
		newOralItems.Clear();
	}

	/// <summary>
	/// Toggles the first-letter grid.
	/// </summary>
	public void OnSearchClick() {
		if (!isSearchImageShowing) {
			ShowSearchLettersImage();
		} else {
			HideSearchLettersImage();
		}
	}
	/// <summary>
	/// Returns the saved list for the current category, or null for an unknown one, which would
	/// make GetFirstLetters throw.
	/// </summary>
	List<string> GetNewWords() {
		if (newWordsSelect == "Word") {
			return newWords;
		}
		if (newWordsSelect == "Symbol") {
			return newWordsSymbol;
		}
		if (newWordsSelect == "Listening") {
			return newWordsListening;
		}
		if (newWordsSelect == "Phrase") {
			return newWordsPhrase;
		}
		if (newWordsSelect == "Oral") {
			return newWordsOral;
		}
		return null;
	}
	/// <summary>
	/// Collects the distinct upper-cased first characters of the saved entries and sorts them. An
	/// empty entry would make the [0] index throw.
	/// </summary>
	List<char> GetFirstLetters() {
		List<char> firstLetters = new List<char>();
		List<string> newWords = GetNewWords();
		for (int i = 0 ; i < newWords.Count ; i++) {
			string wordOrOralString = newWords[i];
			char firstLetter = wordOrOralString.ToUpper().ToCharArray()[0];
			if (!firstLetters.Contains (firstLetter)) {
				firstLetters.Add(firstLetter);
			}
		}
		firstLetters.Sort ();
		return firstLetters;
	}
	/// <summary>
	/// Builds a grid of letter buttons, six per row, to the right of the search button. If there
	/// are no saved entries, nothing is shown and the flag stays false.
	/// </summary>
	public void ShowSearchLettersImage() {
		List<char> firstLetters = GetFirstLetters ();
		if (firstLetters.Count == 0) {
			return  ;
		}
		searchLettersImage.SetActive(true);
		isSearchImageShowing = true;

		GameObject searchLetterButtonObj;
		RectTransform rect;

		float panelWidth = gameObject.GetComponent<RectTransform> ().rect.width;
		float panelHeight = gameObject.GetComponent<RectTransform> ().rect.height;
		float searchButtonWidth = searchButton.GetComponent<RectTransform> ().rect.width;

		//每行6个
		float rectWidth = (panelWidth - searchButtonWidth * 1.2F) / 7F;
		float leftRightBufferWidth = rectWidth / 8;
		float topBottomBufferHeight = leftRightBufferWidth;
		float rectHeight = rectWidth;

		// The outer loop runs count / 6 + 1 times and the inner break stops at the last letter.
		// With 12 letters the third pass breaks at once, so only two rows are filled.
		for (int i = 0 ; i <= firstLetters.Count / 6 ; i++) {
			for (int j = 0 ; j < 6 ; j++) {
				if (i * 6 + j >= firstLetters.Count) {
					break;
				}
				searchLetterButtonObj = Instantiate(searchLetterButton) as GameObject;
				searchLetterButtonObj.transform.SetParent(searchLettersImage.transform);
				// Buttons are kept in searchLetterButtons so HideSearchLettersImage can destroy
				// them; the height below relies on that list holding only this grid's buttons.
				searchLetterButtons.Add(searchLetterButtonObj);
				SearchLetterButton script = searchLetterButtonObj.GetComponent<SearchLetterButton>();
				script.gameManager = gameManager;
				// Each letter button is given the string "NewWords" as its parent name and the
				// shared gameManager.
				script.parent = "NewWords";
				script.letter = firstLetters[i * 6 + j];
				script.SetLetter();

				rect = searchLetterButtonObj.GetComponent<RectTransform>() ;
				rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, rectWidth);
				rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, rectHeight);
				rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 
					searchButtonWidth * 1.2F + (rectWidth + leftRightBufferWidth) * j, rectWidth);
				rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, 
					(rectHeight + topBottomBufferHeight) * i + rectHeight / 5, rectHeight);


			}
		}

		rect = searchLettersImage.GetComponent<RectTransform> ();
		// Row count comes from the last button index. Example: 13 letters give maxIndex 2, so
		// three rows plus a fifth of a row for the bottom margin.
		int maxIndex = (searchLetterButtons.Count - 1) / 6;
		float height = (rectHeight + topBottomBufferHeight) * (maxIndex + 1) + rectHeight / 5;
		rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, height);
		rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 
			0, gameObject.GetComponent<RectTransform> ().rect.width);
		// The bottom inset is derived from the search button's world y and its width, so the
		// grid's position follows that button.
		rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, panelHeight - searchButton.transform.position.y - searchButtonWidth, height);
	}
	/// <summary>
	/// Hides the grid, clears the flag and destroys its buttons so the next open rebuilds them from
	/// the current saved list.
	/// </summary>
	public void HideSearchLettersImage() {
		searchLettersImage.SetActive(false);
		isSearchImageShowing = false;

		ClearSearchLetterButtons();
	}
	public void ClearSearchLetterButtons() {
		for (int i = 0 ; i < searchLetterButtons.Count ; i++) {
			Destroy(searchLetterButtons[i]);
		}
		searchLetterButtons.Clear();
	}

	/// <summary>
	/// Leaves for the add screen: this panel is deactivated, all items are destroyed, and the add
	/// panel is refreshed.
	/// </summary>
	public void OnNewWordsAddClick() {
		if (!IsClickValid()) {
			return;
		}
		Common.PlaySoundAudio("button_click");
		gameManager.GetComponent<Network>().SubmitClickStatToServer("NewWords_NewWordsAdd");
		gameObject.SetActive(false);

		DestroyNewWordItems();
		DestroyNewOralItems();

		NewWordsAdd script = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
		script.Refresh();
	}

	/// <summary>
	/// Starts the accent quiz on the saved symbol list; the accent mode object is created on first
	/// use.
	/// </summary>
	public void OnAccentNewWordGameClick() {
		if (!IsClickValid()) {
			return;
		}
		Common.PlaySoundAudio("button_click");
		// newWordsSelect has already had the prefix removed in PlayInAnimation, so this Replace
		// normally leaves it unchanged.
		string newWordsSelectName = newWordsSelect.Replace("NewWords",string.Empty);

		// The empty-list check applies only when the current category is Symbol.
		if (newWordsSelectName == "Symbol" && newWordsSymbol.Count == 0) {
			string message = "生词本没有生词，请添加生词。";
			Common.ShowMessage(messageText , message, 0.6F, 3);
			return ;
		}
		gameManager.symbolType = "Accent";
		if (gameManager.modeSymbolAccentNewWords == null) {
			gameManager.InitModeSymbolAccentNewWords(gameManager.modeSymbolAccentIndex);
		}
		// The saved list is assigned before SetNewWordsRemain is called, and the quiz stops if
		// newWordsRemain comes back empty.
		gameManager.modeSymbolAccentNewWords.newWords = newWordsSymbol;
		gameManager.modeSymbolAccentNewWords.SetNewWordsRemain();
		if (gameManager.modeSymbolAccentNewWords.newWordsRemain.Count == 0) {
			string message = "生词音标没有重音符，请添加有重音符的生词。";
			Common.ShowMessage(messageText , message, 0.48F, 3);
			return ;
		}
		// Groups are drawn only after the remaining-words check has passed.
		gameManager.modeSymbolAccentNewWords.RandomGroupNewWords();
		NewWordsChooseLevel(gameManager.modeSymbolAccentNewWords);
	}
	/// <summary>
	/// Starts the quiz for the current category; each category first refuses an empty saved list
	/// with an on-screen message.
	/// </summary>
	public void OnNewWordGameClick() {
		if (!IsClickValid()) {
			return;
		}

		// Blocked while the list is still being built after the slide-in.
		if (isPlayInAnimation) {
			return;
		}

		Common.PlaySoundAudio("button_click");
		gameManager.GetComponent<Network>().SubmitClickStatToServer("NewWords_NewWordsGame");
		if (newWordsSelect == "Word" && newWords.Count == 0) {
			string message = "生词本没有生词，请添加生词。";
			Common.ShowMessage(messageText , message, 0.6F, 3);
			return ;
		}
		if (newWordsSelect == "Symbol" && newWordsSymbol.Count == 0) {
			string message = "生词本没有生词，请添加生词。";
			Common.ShowMessage(messageText , message, 0.6F, 3);
			return ;
		}
		if (newWordsSelect == "Listening" && newWordsListening.Count == 0) {
			string message = "生词本没有生词，请添加生词。";
			Common.ShowMessage(messageText , message, 0.6F, 3);
			return ;
		}
		if (newWordsSelect == "Phrase" && newWordsPhrase.Count == 0) {
			string message = "生词本没有生词，请添加生词。";
			Common.ShowMessage(messageText , message, 0.6F, 3);
			return ;
		}
		if (newWordsSelect == "Oral" && newWordsOral.Count == 0) {
			string message = "生句本没有生词，请添加口语生句。";
			Common.ShowMessage(messageText , message, 0.6F, 3);
			return ;
		}
		// Word, Listening and Phrase all follow the same steps: hand over the saved list, draw
		// random groups, then open level choice. Each branch returns so at most one category runs.
		if (newWordsSelect == "Word") {
			gameManager.modeNewWords.newWords = newWords;
			gameManager.modeNewWords.RandomGroupNewWords();
			NewWordsChooseLevel(gameManager.modeNewWords);
			return ;
		}
		if (newWordsSelect == "Symbol") {
			// Symbol mode is created on first use and may reject the list through newWordsRemain
			// before any groups are drawn.
			gameManager.symbolType = "Game";
			if (gameManager.modeSymbolGameNewWords == null) {
				gameManager.InitModeSymbolGameNewWords(gameManager.modeSymbolGameIndex);
			}
			gameManager.modeSymbolGameNewWords.newWords = newWordsSymbol;
			gameManager.modeSymbolGameNewWords.SetNewWordsRemain();
			if (gameManager.modeSymbolGameNewWords.newWordsRemain.Count == 0) {
				string message = "生词音标不能随机组合，请添加更多生词。";
				Common.ShowMessage(messageText , message, 0.6F, 3);
				return ;
			}
			gameManager.modeSymbolGameNewWords.RandomGroupNewWords();
			NewWordsChooseLevel(gameManager.modeSymbolGameNewWords);
			return ;
		}
		if (newWordsSelect == "Listening") {
			gameManager.modeListeningNewWords.newWords = newWordsListening;
			gameManager.modeListeningNewWords.RandomGroupNewWords();
			NewWordsChooseLevel(gameManager.modeListeningNewWords);
			return ;
		}
		if (newWordsSelect == "Phrase") {
			gameManager.modePhraseNewWords.newWords = newWordsPhrase;
			gameManager.modePhraseNewWords.RandomGroupNewWords();
			NewWordsChooseLevel(gameManager.modePhraseNewWords );
			return ;
		}
		// Oral uses its own panel and gameManager.OralChooseLevel instead of NewWordsChooseLevel.
		if (newWordsSelect == "Oral") {
			gameManager.scene = "OralNewWords";
			OralNewWords script = gameManager.oralNewWordsPanel.GetComponent<OralNewWords>();
			script.gameManager = gameManager;
			script.newOrals = newWordsOral;
			script.RandomGroupNewWords();
			gameManager.OralChooseLevel(script);
			return ;
		}
	}
	/// <summary>
	/// Records the category on gameManager and configures the shared level-choice panel with the
	/// mode to play. displayFrom "NewWords" tells that panel where it was opened from.
	/// </summary>
	void NewWordsChooseLevel(Mode mode) {
		gameManager.newWordsType = newWordsSelect;
		gameManager.newWordsLevelChoosePanel.SetActive(true);

		NewWordsLevelChoose script = gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>();
		script.gameManager = gameManager;
		script.displayFrom = "NewWords";
		script.newWordsSelect = newWordsSelect;
		script.mode = mode;
		script.SetLevelChooseHeaderText();
		script.PlayInAnimation();
	}
	/// <summary>
	/// Checks VIP status through Common.IsVIP here, and each Sync method checks the stored
	/// "UserType" again before doing anything.
	/// </summary>
	public void OnSyncClick() {
		if (!IsClickValid()) {
			return;
		}
		
		if (!Common.IsVIP()) {
			ShowVIPRegister();
			return;
		}

		if (newWordsSelect == "Word") {
			SyncNewWords();
		}
		if (newWordsSelect == "Symbol") {
			SyncNewWordsSymbol();
		}
		if (newWordsSelect == "Listening") {
			SyncNewWordsListening();
		}
		if (newWordsSelect == "Phrase") {
			SyncNewWordsPhrase();
		}
		if (newWordsSelect == "Oral") {
			SyncNewWordsOral();
		}
	}

	/// <summary>
	/// Builds the suffix for the word PlayerPrefs keys so each book or mode keeps its own stored
	/// list. Example: degree name "X", textbook "T", grade 3, term 2 give "XT32"; ungraded mode 7
	/// gives "7".
	/// </summary>
	string GetWordKey() {
		string wordKey = string.Empty;
		if (hasGrade) {
			wordKey = Common.GetDegreeName (gameManager.modeIndex) + textbook + grade + term;
		} else {
			wordKey = gameManager.modeIndex.ToString();
		}
		return wordKey;
	}
	/// <summary>
	/// Same as GetWordKey but based on modeListeningIndex.
	/// </summary>
	string GetListeningKey() {
		string wordKey = string.Empty;
		if (hasGrade) {
			wordKey = Common.GetDegreeName (gameManager.modeListeningIndex) + textbook + grade + term;
		} else {
			wordKey = gameManager.modeListeningIndex.ToString();
		}
		return wordKey;
	}
	/// <summary>
	/// Same as GetWordKey but based on modeSymbolIndex.
	/// </summary>
	string GetSymbolKey() {
		string wordKey = string.Empty;
		if (hasGrade) {
			wordKey = Common.GetDegreeName (gameManager.modeSymbolIndex) + textbook + grade + term;
		} else {
			wordKey = gameManager.modeSymbolIndex.ToString();
		}
		return wordKey;
	}
	/// <summary>
	/// Skips the upload when the serialized list equals the stored copy and the last synced one.
	/// Otherwise the stored copy is updated first, so an offline attempt still keeps the local
	/// backup, and the next call uploads the list until the server takes it.
	/// </summary>
	public void SyncNewWords() {
		// Only a stored user type of exactly "VIP" proceeds.
		string userType = PlayerPrefs.GetString("UserType");
		if (userType != "VIP") {
			return;
		}

		// A negative mode index means there is no mode to key the stored list on, so nothing is
		// saved or sent.
		if (gameManager.modeIndex < 0) {
			return;
		}
		newWordsString = Common.GetNewWordsString(newWords);
		string localNewWordsString = PlayerPrefs.GetString("NewWords" + GetWordKey());
		if (newWordsString == localNewWordsString && newWordsString == PlayerPrefs.GetString("SyncedNewWords" + GetWordKey())) {
			return;
		}
		PlayerPrefs.SetString("NewWords" + GetWordKey(), newWordsString);
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText , message, Color.red, 50, 3);
			return ;
		}
		string userid = PlayerPrefs.GetString("UserId");
		string url = Common.GetNewWordsSyncUrl();
		string action = "syncnewwords";
		// Graded books use a different server action and add textbook, grade and term fields to
		// the form.
		if (hasGrade) {
			action = "syncgradenewwords";
		}

		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid" , userid);
		form.AddField("degreeindex" , gameManager.modeIndex.ToString());
		if (hasGrade) {
			form.AddField("textbook" , textbook);
			form.AddField("grade" , grade);
			form.AddField("term" , term);
		}
		form.AddField("newwords" , newWordsString);
		// The request is asynchronous; SyncNewWordsCallback runs when it finishes.
		gameManager.GetComponent<Network>().PostFromWWW (url ,form, SyncNewWordsCallback);
	}
	/// <summary>
	/// Records the upload as synced only when the trimmed reply is exactly "success"; any other
	/// reply leaves the Synced key unchanged, so the next sync sends the list again.
	/// </summary>
	void SyncNewWordsCallback(WWW www) {
		//www在Script中已经做处理
		//"success"
		string returnMessage = www.text.Trim();
		if (returnMessage == "success") {
			// Stores the string currently in newWordsString under the Synced key, so the
			// early-return check in SyncNewWords matches next time.
			PlayerPrefs.SetString("SyncedNewWords" + GetWordKey(), newWordsString);
			string message = "单词生词本已经成功同步备份至云服务器。";
			Common.ShowMessage(gameManager.messageText , message, Color.red, 50, 3);
		}
	}
	/// <summary>
	/// Listening counterpart of SyncNewWords: same guards and skip rule, keyed by GetListeningKey
	/// and sent with the listening actions and modeListeningIndex.
	/// </summary>
	public void SyncNewWordsListening() {
		string userType = PlayerPrefs.GetString("UserType");
		if (userType != "VIP") {
			return;
		}

		if (gameManager.modeListeningIndex < 0) {
			return;
		}
		newWordsListeningString = Common.GetNewWordsString(newWordsListening);
		string localNewWordsString = PlayerPrefs.GetString("NewWordsListening" + GetListeningKey());
		if (newWordsListeningString == localNewWordsString && newWordsListeningString == PlayerPrefs.GetString("SyncedNewWordsListening" + GetListeningKey())) {
			return;
		}
		PlayerPrefs.SetString("NewWordsListening" + GetListeningKey(), newWordsListeningString);
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText , message, Color.red, 50, 3);
			return ;
		}
		string userid = PlayerPrefs.GetString("UserId");
		string url = Common.GetNewWordsSyncUrl();
		string action = "syncnewwordslistening";
		if (hasGrade) {
			action = "syncgradenewwordslistening";
		}

		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid" , userid);
		form.AddField("degreeindex" , gameManager.modeListeningIndex.ToString());
		if (hasGrade) {
			form.AddField("textbook" , textbook);
			form.AddField("grade" , grade);
			form.AddField("term" , term);
		}
		form.AddField("newwords" , newWordsListeningString);
		gameManager.GetComponent<Network>().PostFromWWW (url ,form, SyncNewWordsListeningCallback);
	}
	/// <summary>
	/// Marks the listening list synced on a "success" reply.
	/// </summary>
	void SyncNewWordsListeningCallback(WWW www) {
		//www在Script中已经做处理
		//"success"
		string returnMessage = www.text.Trim();
		if (returnMessage == "success") {
			PlayerPrefs.SetString("SyncedNewWordsListening" + GetListeningKey(), newWordsListeningString);
			string message = "听力生词本已经成功同步备份至云服务器。";
			Common.ShowMessage(gameManager.messageText , message, Color.red, 50, 3);
		}
	}

	/// <summary>
	/// Symbol counterpart of SyncNewWords. The guard and the uploaded degree index use
	/// modeSymbolGameIndex, while the PlayerPrefs keys come from GetSymbolKey.
	/// </summary>
	public void SyncNewWordsSymbol() {
		string userType = PlayerPrefs.GetString("UserType");
		if (userType != "VIP") {
			return;
		}

		if (gameManager.modeSymbolGameIndex < 0) {
			return;
		}
		newWordsSymbolString = Common.GetNewWordsString(newWordsSymbol);
		string localNewWordsSymbolString = PlayerPrefs.GetString("NewWordsSymbol" + GetSymbolKey());
		if (newWordsSymbolString == localNewWordsSymbolString && newWordsSymbolString == PlayerPrefs.GetString("SyncedNewWordsSymbol" + GetSymbolKey())) {
			return ;
		}
		PlayerPrefs.SetString("NewWordsSymbol" + GetSymbolKey(), newWordsSymbolString);
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText , message, Color.red, 50, 3);
			return ;
		}
		string userid = PlayerPrefs.GetString("UserId");
		string url = Common.GetNewWordsSyncUrl();
		string action = "syncnewwordssymbol";
		if (hasGrade) {
			action = "syncgradenewwordssymbol";
		}
		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid" , userid);
		form.AddField("degreeindex" , gameManager.modeSymbolGameIndex.ToString());
		if (hasGrade) {
			form.AddField("textbook" , textbook);
			form.AddField("grade" , grade);
			form.AddField("term" , term);
		}
		form.AddField("newwords" , newWordsSymbolString);
		gameManager.GetComponent<Network>().PostFromWWW(url, form, SyncNewWordsSymbolCallback);
	}
	/// <summary>
	/// Marks the symbol list synced on a "success" reply.
	/// </summary>
	void SyncNewWordsSymbolCallback(WWW www) {
		//www在Script中已经做处理
		//"success"
		string returnMessage = www.text.Trim();
		if (returnMessage == "success") {
			PlayerPrefs.SetString("SyncedNewWordsSymbol" + GetSymbolKey(), newWordsSymbolString);
			string message = "音标生词本已经成功同步备份至云服务器。";
			Common.ShowMessage(gameManager.messageText , message, Color.red, 50, 3);
		}
	}

	/// <summary>
	/// Phrase sync keys its stored copy on modePhraseIndex alone and never sends graded fields.
	/// </summary>
	public void SyncNewWordsPhrase() {
		string userType = PlayerPrefs.GetString("UserType");
		if (userType != "VIP") {
			return;
		}

		if (gameManager.modePhraseIndex < 0) {
			return;
		}
		newWordsPhraseString = Common.GetNewWordsString(newWordsPhrase);
		string localNewWordsSymbolString = PlayerPrefs.GetString("NewWordsPhrase" + gameManager.modePhraseIndex);
		// Here the skip depends only on the stored copy; there is no Synced key, so a list equal
		// to its stored copy is not uploaded again.
		if (newWordsPhraseString == localNewWordsSymbolString) {
			return ;
		}
		PlayerPrefs.SetString("NewWordsPhrase" + gameManager.modePhraseIndex, newWordsPhraseString);
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3);
			return ;
		}
		string userid = PlayerPrefs.GetString("UserId");
		string url = Common.GetNewWordsSyncUrl();
		string action = "syncnewwordsphrase";
		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid" , userid);
		form.AddField("degreeindex" , gameManager.modePhraseIndex.ToString());
		form.AddField("newwords" , newWordsPhraseString);
		gameManager.GetComponent<Network>().PostFromWWW(url, form, SyncNewWordsPhraseCallback);
	}
	/// <summary>
	/// On a "success" reply only a message is shown; no Synced key is written for phrases.
	/// </summary>
	void SyncNewWordsPhraseCallback(WWW www) {
		//www在Script中已经做处理
		//"success"
		string returnMessage = www.text.Trim();
		if (returnMessage == "success") {
			string message = "短语生词本已经成功同步备份至云服务器。";
			Common.ShowMessage(gameManager.messageText , message, Color.red, 50, 3);
		}
	}
	/// <summary>
	/// Oral sync uses one global pair of keys, "NewWordsOral" and "SyncedNewWordsOral", with no
	/// mode or grade in the key and no mode-index guard.
	/// </summary>
	public void SyncNewWordsOral() {
		string userType = PlayerPrefs.GetString("UserType");
		if (userType != "VIP") {
			return;
		}

		newWordsOralString = Common.GetNewWordsString(newWordsOral);
		string localNewWordsOralString = PlayerPrefs.GetString("NewWordsOral");
		if (newWordsOralString == localNewWordsOralString && newWordsOralString == PlayerPrefs.GetString("SyncedNewWordsOral")) {
			return;
		}
		PlayerPrefs.SetString("NewWordsOral",newWordsOralString);
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3);
			return ;
		}
		string userid = PlayerPrefs.GetString("UserId");
		string url = Common.GetNewWordsSyncUrl();
		string action = "syncnewwordsoral";
		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid" , userid);
		// The list goes in a field named "newwordsoral" instead of the "newwords" field used by
		// the other categories.
		form.AddField("newwordsoral" , newWordsOralString);
		gameManager.GetComponent<Network>().PostFromWWW(url, form, SyncNewWordsOralCallback);
	}
	/// <summary>
	/// Marks the oral list synced on a "success" reply.
	/// </summary>
	void SyncNewWordsOralCallback(WWW www) {
		//www在Script中已经做处理
		//"success"
		string returnMessage = www.text.Trim();
		if (returnMessage == "success") {
			PlayerPrefs.SetString("SyncedNewWordsOral", newWordsOralString);
			string message = "口语生句本已经成功同步备份至云服务器。";
			Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3);
		}
	}

	/// <summary>
	/// Shows text on the shared message panel with the VIP-register option turned off.
	/// </summary>
	void ShowMessage(string message) {
		Message messageScript = gameManager.messagePanel1.GetComponent<Message>();
		messageScript.gameManager = gameManager;
		messageScript.message = message;
		messageScript.isVIPRegister = false;
		messageScript.Show(50F);
	}

	/// <summary>
	/// Shared gate for click handlers: it refuses while either dialog panel is showing, and when
	/// the letter grid is open it closes the grid and swallows the click.
	/// </summary>
	public bool IsClickValid() {
		if (gameManager.messagePanel1.GetComponent<Message>().isShowing) {
			return false;
		}
		if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing) {
			return false;
		}
		if (isSearchImageShowing) {
			HideSearchLettersImage();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Closes the panel: blocked while the list is being built, then items are destroyed before the
	/// slide-out starts.
	/// </summary>
	public void OnReturnClick() {
		if (isPlayInAnimation) {
			return;
		}

		if (!IsClickValid()) {
			return;
		}
		if (isSearchImageShowing) {
			HideSearchLettersImage();
			return ;
		}
		ClearContainers();
		if (moreButtonObj != null) {
			Destroy (moreButtonObj);
		}

		// Slides to the off-screen left position over 0.3 seconds; only then are the previous
		// display restored, the panel deactivated and the add panel refreshed.
		gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3F).OnComplete (() => {
			gameManager.display = displayFrom;
			gameObject.SetActive(false);

			NewWordsAdd script = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
			script.Refresh();
		});
	}

	//Dict Settings
	void ResetDict(string dict) {
		PlayerPrefs.SetString("Dict", dict);
	}
	/// <summary>
	/// Each dictionary handler stores its own key and folds the choices back in.
	/// </summary>
	public void OnDictYoudaoClick() {
		if (!IsClickValid()) {
			return ;
		}
		ResetDict("youdao");
		HideDictControls();
	}
	public void OnDictJinshanClick() {
		if (!IsClickValid()) {
			return ;
		}
		ResetDict("jinshan");
		HideDictControls();
	}
	public void OnDictHaiciClick() {
		if (!IsClickValid()) {
			return ;
		}
		ResetDict("haici");
		HideDictControls();
	}
	public void OnDictBingClick() {
		if (!IsClickValid()) {
			return ;
		}
		ResetDict("bing");
		HideDictControls();
	}
	public void OnDictOxfordClick() {
		if (!IsClickValid()) {
			return ;
		}
		ResetDict("oxford");
		HideDictControls();
	}
	public void OnDictCambridgeClick() {
		if (!IsClickValid()) {
			return ;
		}
		ResetDict("cambridge");
		HideDictControls();
	}

	/// <summary>
	/// Toggles the dictionary choices, depending on dictsOut.
	/// </summary>
	public void OnDictClick() {
		if (!IsClickValid()) {
			return ;
		}
		Common.PlaySoundAudio("button_click");
		if (!dictsOut) {
			ShowDictControls();
		} else {
			HideDictControls();
		}
	}
	/// <summary>
	/// Fans out controls 1 and up from the main button's position to their recorded positions.
	/// Setting dictsOut first makes a repeated call return at once.
	/// </summary>
	public void ShowDictControls() {
		if (dictsOut) {
			return ;
		}
		dictsOut = true;
		
		GameObject dict;
		Vector2 startPosition = positions[0], endPosition;
		float moveDuration = 0.1F, duration = 0;
		//会在移动到最顶上时消失
		Common.ResetAlpha(dictControls[dictControls.Length - 1], 1);
		for (int i = 1; i < dictControls.Length ; i++) {
			dict = dictControls[i];
			dict.SetActive(true);
			// Each control starts the animation on top of the main button.
			dict.transform.position = startPosition ; 
			endPosition = positions[i];
			if (i == 1) {
				duration = moveDuration;
			} else {
				// Duration scales with vertical distance so all controls move at the same speed.
				// Example: y values 100, 200 and 400 for indices 0, 1 and 3 give 0.1 * 300 / 100 =
				// 0.3 seconds for index 3.
				duration = moveDuration * (endPosition.y - startPosition.y) / (positions[1].y - startPosition.y);
			}
			dict.GetComponent<RectTransform>().DOMove(endPosition, duration).OnComplete (() => {
				Common.ResetAlpha(dictControls[dictControls.Length - 1], 1);
			});
		}
	}
	/// <summary>
	/// Clears dictsOut right away and runs the staggered hide as a coroutine.
	/// </summary>
	public void HideDictControls() {
		if (!dictsOut) {
			return ;
		}
		dictsOut = false;
		StartCoroutine(HideDictControlsInTime());
	}
	/// <summary>
	/// Walks from the last control down to index 1, one step every 0.07 seconds, so six controls
	/// take five steps, about 0.35 seconds.
	/// </summary>
	IEnumerator HideDictControlsInTime() {
		float durationUnit = 0.07F;
		float maxDuration = 0.7F;

		Vector2 endPosition = positions[0];

		for (int i = dictControls.Length - 1 ; i >= 1 ; i--) {
			GameObject dict = dictControls[i];
			Vector2 startPosition = positions[i];
			if (i == dictControls.Length - 1) {
				// Only the last control slides back, over 0.7 seconds, and then fades out over 0.4
				// seconds while staying active; the others are simply deactivated at their step.
				dict.GetComponent<RectTransform>().DOMove(positions[0], maxDuration).OnComplete (() => {
					dictControls[dictControls.Length - 1].GetComponent<Image>().DOFade(0, 0.4F);
				});
			} else {
				dict.SetActive(false);
			}
			yield return new WaitForSeconds(durationUnit);
		}
	}
}
