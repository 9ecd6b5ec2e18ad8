/*
 * Drives a Unity panel that lists the words containing one phonetic symbol, highlights that symbol
 * in red inside each transcription, and loads the words in batches behind a "more" button.
 * PlayInAnimation (slide in) and Show (no slide) fill the header and layout, then
 * InstatiateWordItems appends item buttons to wordItems; each click on the more button appends the
 * next batch from wordItems.Count. A first-letter grid built from the loaded items can be toggled
 * over the list, and while it is open, isSearchImageShowing makes several click handlers close it
 * and do nothing else. The bottom buttons start one of three new-word games from the shared
 * mode.newWords list. OnReturnClick uploads a changed new-words list, destroys the created
 * buttons, slides out and restores gameManager.display from displayFrom.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// Reads its word data from mode: wordNames gives the display order, dictSymbols maps a word to
/// comma-separated character positions of the symbol, and newWords is the new-words book passed on
/// to games and item buttons.
/// </summary>
public class SymbolWords : MonoBehaviour
{
	public GameManager gameManager;
	public Mode mode;
	public GameObject headerPanel;
	public GameObject headerText;
	public GameObject returnButton;
	public GameObject bottomPanel;
	public GameObject scrollView;
	public GameObject itemsPanel;
	public GameObject newWordsBookButton;
	public GameObject symbolGameButton;
	public GameObject wordGameButton;
	public GameObject listeningGameButton;
	public GameObject symbolWordItemButton;
	public GameObject moreButton;
	public GameObject moreButtonObject;
	public GameObject lastMarkedButton;
	public GameObject loadingTipImage;
	public GameObject syncButton;
	public GameObject searchButton;
	public GameObject searchLetterButton;
	public GameObject searchLettersImage;
	public GameObject messageText;

	/// <summary>
	/// MarkPhonogram sizes each highlighted span from the text before the first '/' in this value.
	/// </summary>
	public string symbol;
	/// <summary>
	/// Created item buttons in display order; Count doubles as the start index of the next batch
	/// and is compared with dictSymbols.Count to detect the last batch.
	/// </summary>
	public List<GameObject> wordItems = new List<GameObject>();

	/// <summary>
	/// Display name written back to gameManager.display when the slide-out finishes.
	/// </summary>
	public string displayFrom;
	/// <summary>
	/// One of "Word", "Listening" or "Symbol"; EnterNewWordsGame branches on it.
	/// </summary>
	public string newWordsSelect;
	/// <summary>
	/// Serialized new-words list last compared with and stored in PlayerPrefs by SyncNewWords.
	/// </summary>
	public string newWordsString;

	/// <summary>
	/// While true, the game, book and return clicks only hide the letter grid.
	/// </summary>
	public bool isSearchImageShowing;
	public List<GameObject> searchLetterButtons = new List<GameObject>();

	/// <summary>
	/// Used for the more button's text; the header and bottom panels take Common.colorWordImage
	/// instead.
	/// </summary>
	Color colorWordImage = new Color(70f / 255f, 129f / 255f, 248f / 255f, 255f/255f);
	/// <summary>
	/// Pale background given to the item marked by MarkOptionButton.
	/// </summary>
	Color colorMark = new Color(255f / 255f, 230f / 255f, 230f / 255f, 255f/255f);

	void Start()
	{
		// Sizes the return button as a fixed fraction of the screen width.
		Common.SetControlSize (returnButton, Screen.width / Common.widthReturnButtonUnit);
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// The header combines textbook and mode name in one of three ways chosen by modeIndex % 100:
	/// 15 drops "新概念" from the name and appends the NCE part for term, 1 appends the high-grade
	/// part for term - 1, and any other value appends grade and term names. For example, modeIndex
	/// 215 takes the first branch.
	/// </summary>
	void SetTexts()
	{
		string modeName = Common.GetModeName (mode.modeIndex).Replace (" ", string.Empty);
		if (mode.hasGrade) 
		{
			if (mode.modeIndex % 100 == 15) 
			{
				modeName = Common.GetTextBookName (mode.textbook) + modeName.Replace("新概念", "") + Common.GetNCEGradePartName(mode.term);
			} 
			else if (mode.modeIndex % 100 == 1) 
			{
				modeName = Common.GetTextBookName (mode.textbook) + modeName + Common.GetHighGradePartName(mode.textbook, mode.term-1);
			} 
			else 
			{
				modeName = Common.GetTextBookName (mode.textbook) + modeName + Common.GetGradeName (mode.grade) + Common.GetTermName (mode.term);
			}	
			// Hyphens in the built name become line breaks, so the header can span several lines.
			modeName = modeName.Replace ("-", "\r\n");
		}

		string value = modeName;
		// The second line shows the symbol and the number of entries in dictSymbols.
		value = value + "单词\n包含音标" + mode.symbol + "(" + mode.dictSymbols.Count + ")";
		headerText.GetComponent<Text> ().text = value;
		Common.SetFontSizeByPixel (headerText, 55);

		wordGameButton.GetComponentInChildren<Text> ().text = "生词单词闯关";
		Common.SetFontSizeByPixel(wordGameButton, 53);

		listeningGameButton.GetComponentInChildren<Text> ().text = "生词听力闯关";
		Common.SetFontSizeByPixel(listeningGameButton, 53);

		symbolGameButton.GetComponentInChildren<Text> ().text = "生词音标闯关";
		Common.SetFontSizeByPixel(symbolGameButton, 53);

		syncButton.GetComponentInChildren<Text> ().text = "同步备份生词本至云服务器";
		Common.SetFontSizeByPixel(syncButton, 48);

		SetNewWordsBookButtonText ();
	}

	/// <summary>
	/// Lays out the three game buttons in one row with equal gaps. Example: panel width 1050 gives
	/// width 300 and edgeLeft (1050 - 900) / 4 = 37.5, so left insets are 37.5, 375 and 712.5.
	/// Height is 90% of the panel, centred with 5% margins.
	/// </summary>
	void SetBottomButtonsPosition()
	{
		GameObject[] buttons = {symbolGameButton, wordGameButton, listeningGameButton};
		float panelWidth = bottomPanel.GetComponent<RectTransform> ().rect.width;
		float panelHeight = bottomPanel.GetComponent<RectTransform> ().rect.height;
		float width = panelWidth / 3.5f;
		float height = panelHeight * 0.9f;
		float edgeLeft = (panelWidth - (width * 3)) / 4;
		float edgeBottom = (panelHeight - height) / 2;

		for (int i = 0; i < buttons.Length; i++)
		{
			var rect = buttons[i].GetComponent<RectTransform>();
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, width);
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, height);
			rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgeLeft + (edgeLeft + width) * i, width);
			rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, edgeBottom, height);
		}
	}

	/// <summary>
	/// Public so the count can be refreshed after the book changes elsewhere.
	/// </summary>
	public void SetNewWordsBookButtonText()
	{
		newWordsBookButton.GetComponentInChildren<Text>().text = "生词本(" + mode.newWords.Count + ")";
		Common.SetFontSizeByPixel(newWordsBookButton, 50);
	}

	/// <summary>
	/// NightMode 1 selects night colours and half-alpha controls; any other value, including the
	/// default 0 for an unset key, selects day colours and full alpha.
	/// </summary>
	public void SetControlsColor()
	{
		int nightMode = PlayerPrefs.GetInt("NightMode");
		if (nightMode == 1) 
		{
			gameObject.GetComponent<Image> ().color = Common.colorNight;
			headerPanel.GetComponent<Image> ().color = Common.colorNight;
			bottomPanel.GetComponent<Image> ().color = Common.colorNight;
			syncButton.GetComponent<Image> ().color = Common.colorNight;

			Common.ResetAlpha (returnButton, 0.5f);
			Common.ResetAlpha (searchButton, 0.5f);
			Common.ResetTextAlpha (syncButton.GetComponentInChildren<Text> (), 0.5f);
			Common.ResetTextAlpha (newWordsBookButton.GetComponentInChildren<Text> (), 0.5f);
			Common.ResetTextAlpha (wordGameButton.GetComponentInChildren<Text> (), 0.5f);
			Common.ResetTextAlpha (listeningGameButton.GetComponentInChildren<Text> (), 0.5f);
			Common.ResetTextAlpha (symbolGameButton.GetComponentInChildren<Text> (), 0.5f);

			Common.ResetTextAlpha (headerText.GetComponent<Text> (), 0.5f);
		} 
		else 
		{
			gameObject.GetComponent<Image> ().color = Common.colorReadingBG;
			headerPanel.GetComponent<Image> ().color = Common.colorWordImage;
			bottomPanel.GetComponent<Image> ().color = Common.colorWordImage;
			syncButton.GetComponent<Image> ().color = Color.white;

			Common.ResetAlpha (returnButton, 1f);
			Common.ResetAlpha (syncButton, 1f);
			Common.ResetAlpha (searchButton, 1f);

			Common.ResetTextAlpha (syncButton.GetComponentInChildren<Text> (), 1f);
			Common.ResetTextAlpha (newWordsBookButton.GetComponentInChildren<Text> (), 1f);
			Common.ResetTextAlpha (wordGameButton.GetComponentInChildren<Text> (), 1f);
			Common.ResetTextAlpha (listeningGameButton.GetComponentInChildren<Text> (), 1f);
			Common.ResetTextAlpha (symbolGameButton.GetComponentInChildren<Text> (), 1f);

			Common.ResetTextAlpha (headerText.GetComponent<Text> (), 1f);
		}
	}

	/// <summary>
	/// Texts, layout and colours are set before the panel becomes active. Then it starts one screen
	/// to the left and slides to the centre in 0.3 s. Hiding the previous selectors and building
	/// the first batch wait for OnComplete, so the old panels stay visible under the slide.
	/// </summary>
	public void PlayInAnimation()
	{
		SetTexts ();
		SetBottomButtonsPosition ();
		SetControlsColor ();

		gameManager.FadeOutRecorder ();

		gameManager.display = "SymbolWords";
		gameManager.HideBannerAd ();
		gameObject.SetActive (true);
		searchButton.SetActive (false);
		var panelStartPos = new Vector2 (-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = panelStartPos;
		gameObject.GetComponent<RectTransform> ().DOMoveX (Screen.width / 2, 0.3f).OnComplete(() => 
			{
				PlaySearchButtonInAnimation();
				gameManager.symbolDetailSelectPanel.SetActive(false);
				gameManager.textbookSelectPanel.SetActive(false);
				InstatiateWordItems (0, Common.countSymbolWordButtons);
				Common.ResetScrollPosition (scrollView);
			});
	}

	/// <summary>
	/// Puts the panel at the centre without a slide. Existing items are kept unless refresh is
	/// true. Layout and colours are not recomputed here.
	/// </summary>
	public void Show(bool refresh)
	{
		SetTexts ();

		gameManager.FadeOutRecorder ();
		PlaySearchButtonInAnimation ();

		gameManager.display = "SymbolWords";
		gameManager.HideBannerAd ();
		gameObject.SetActive (true);
		searchButton.SetActive (false);
		gameManager.symbolDetailSelectPanel.SetActive(false);
		var panelStartPos = new Vector2 (Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = panelStartPos;
		if (refresh) 
		{
			InstatiateWordItems (0, Common.countSymbolWordButtons);
		}
	}

	/// <summary>
	/// Appends up to countSymbolWordButtons items taken from wordNames, starting at startIndex,
	/// without removing existing ones. order counts every item placed so far: with startIndex 20
	/// and a batch of 20, the new rows get orders 21 to 40. A word whose GetWordDetail is null is
	/// skipped without taking an order, so rows stay contiguous.
	/// </summary>
	void InstatiateWordItems(int startIndex, int count)
	{
		// An empty word list returns before the loading tip starts and before any more button is
		// created.
		if (mode.wordNames.Count == 0) 
		{
			return;
		}

		Common.PlayLoadingTipAnimation (loadingTipImage);
		var dict = mode.dictSymbols;
		float width = gameObject.GetComponent<RectTransform> ().rect.width;
		float newWidth = (width);
		// newHeight is the row pitch; the final size of each item and of the more button comes
		// from the SetInsetAndSizeFromParentEdge calls, which set height to newHeight.
		float newHeight = width / 5.6f;

		int index = Common.indexOfWord;
		int symbolIndex = Common.indexOfPhonogram;
		int translationIndex = Common.indexOfTranslation;
		int levelIndex = Common.indexOfLevel;
		int frequentIndex = Common.indexOfFrequent;

		int order = startIndex;
		for (int i = 0; i < Common.countSymbolWordButtons && i + startIndex < mode.wordNames.Count; i++) 
		{
			string word = mode.wordNames[i+startIndex];
			string symbolPositions = mode.dictSymbols[word];
			string[] details = mode.GetWordDetail (word);
			if (details == null) 
			{
				continue;
			}

			order++;

			// The displayed word is the one from the detail record, not the wordNames key.
			word = details [index];

			// int.Parse throws if the frequency column is not an integer.
			int frequent = int.Parse(details[frequentIndex]);
			string phonogram = details [symbolIndex];
			string translation = details [translationIndex];
		
			GameObject button = Instantiate (symbolWordItemButton);
			wordItems.Add (button);
			button.transform.SetParent (itemsPanel.transform);
			button.SetActive (true);

			SymbolWordItemButton sbutton = button.GetComponent<SymbolWordItemButton> ();
			sbutton.gameManager = gameManager;
			sbutton.words = mode.words;
			sbutton.newWords = mode.newWords;
			// Highlighting runs before the '|' split because the stored positions index the raw
			// transcription.
			MarkPhonogram (ref phonogram, symbolPositions, symbol);

			// '|' separates the British and American transcriptions. One part gets only the 英
			// label and two parts get both labels. With three or more parts the string is left
			// unlabelled.
			string[] ss = phonogram.Split ('|');
			if (ss.Length == 1) 
			{
				phonogram = "英 " + ss [0];
			} 
			else if (ss.Length == 2) 
			{
				phonogram = "英 " + ss [0] + "  美 " + ss[1];
			}
			sbutton.word = word + "\n" + phonogram + "\n" + translation;
			sbutton.frequent = frequent;
			sbutton.order = order;
			sbutton.SetTexts ();
			sbutton.SetImageColor ();
			sbutton.SetNewWordImage();

			var rt = button.GetComponent<RectTransform> ();
			rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, newWidth);
			rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, newWidth / 2);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, newWidth);
			// Row order 1 sits at inset 0 from the panel's bottom edge, and each later row is one
			// newHeight further in.
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, newHeight*(order-1), newHeight);

			// Stops as soon as every entry of dictSymbols has an item.
			if (wordItems.Count == mode.dictSymbols.Count) 
			{
				break;
			}
		}

		// Destroys the old more button so that only one exists, placed after the newest row.
		if (moreButtonObject != null) 
		{
			Destroy (moreButtonObject);
		}
		moreButtonObject = Instantiate (moreButton);
		moreButtonObject.GetComponent<Button> ().onClick.AddListener (() => {OnMoreButtonClick (moreButtonObject);});
		moreButtonObject.transform.SetParent (itemsPanel.transform);
		moreButtonObject.GetComponentInChildren<Text> ().text = string.Format("点击加载更多单词");
		moreButtonObject.GetComponentInChildren<Text> ().color = colorWordImage;
		Common.SetFontSizeByPixel (moreButtonObject, 50);

		var rt2 = moreButtonObject.GetComponent<RectTransform> ();
		rt2.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, newWidth);
		rt2.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, newHeight);
		rt2.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, newWidth);
		// Sits one row beyond the last item (inset newHeight * order).
		rt2.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, newHeight*(order), newHeight);
		// When every word is loaded, the label switches to the no-more-words text; the button
		// stays in place.
		if (wordItems.Count == mode.dictSymbols.Count) 
		{
			moreButtonObject.GetComponentInChildren<Text> ().text = string.Format("没有更多单词了");
		}

		// Height covers all item rows plus the more button's row: order 40 gives 41 rows.
		float panelHeight = newHeight * (order+1);
		float scrollHeight = scrollView.GetComponent<RectTransform> ().rect.height;
		itemsPanel.GetComponent<RectTransform> ().SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, panelHeight);

		Common.ResetScrollPosition (scrollView);
		Common.StopLoadingTipAnimation (loadingTipImage);
	}

	/// <summary>
	/// Returns without sound once wordItems matches wordNames in count. Otherwise it marks the
	/// current last item, appends the next batch from wordItems.Count, and scrolls so that batch
	/// starts in view.
	/// </summary>
	void OnMoreButtonClick(GameObject go)
	{
		if (wordItems.Count == mode.wordNames.Count) 
		{
			return;
		}

		Common.PlaySoundAudio ("button_click");
		MarkTheEndOptionButton ();

		int startIndex = wordItems.Count;
		InstatiateWordItems (startIndex, Common.countSymbolWordButtons);
		SetScrollPosition (startIndex);
	}

	/// <summary>
	/// Marks the current last item, so it stays highlighted as the boundary after the new batch
	/// loads. wordItems must not be empty, since index Count - 1 is used.
	/// </summary>
	void MarkTheEndOptionButton()
	{
		if (lastMarkedButton != null) 
		{
			lastMarkedButton.GetComponent<Image> ().color = wordItems [0].GetComponent<Image> ().color;
		}
		MarkOptionButton (wordItems.Count - 1);
		lastMarkedButton = wordItems [wordItems.Count - 1];
	}

	/// <summary>
	/// The previously marked item gets back the colour of the first item before index is painted
	/// colorMark; index must lie within wordItems.
	/// </summary>
	public void MarkOptionButton(int index)
	{
		if (lastMarkedButton != null) 
		{
			lastMarkedButton.GetComponent<Image> ().color = wordItems [0].GetComponent<Image> ().color;
		}
		wordItems [index].GetComponent<Image> ().color = colorMark;
		lastMarkedButton = wordItems [index];
	}

	/// <summary>
	/// positions are sorted and then walked from last to first, so insertions at later positions
	/// never shift earlier ones. At each position the closing tag is inserted first, at pos +
	/// offset, so that index is still measured in the unmarked text. Example: offset 2, phonogram
	/// "xabc", position 1 gives "xab&lt;/color&gt;c" then
	/// "x&lt;color=#ee1111&gt;ab&lt;/color&gt;c". An empty or non-numeric position makes int.Parse
	/// throw.
	/// </summary>
	void MarkPhonogram(ref string phonogram, string positionsString, string symbol)
	{
		int offset = symbol.Split ('/') [0].Length - 2;
		string[] strings = positionsString.Split (',');
		List<int> positions = new List<int> ();
		for (int i = 0; i < strings.Length; i++) 
		{
			positions.Add (int.Parse (strings [i]));
		}
		positions.Sort ();

		for (int i = positions.Count - 1; i >= 0; i--) 
		{
			int pos = positions [i];
			phonogram = phonogram.Insert (pos + offset, "</color>");
			phonogram = phonogram.Insert (pos, "<color=#ee1111>");
		}
	}

	public void SetScrollPosition(int index)
	{
		// A ScrollRect's vertical scrollbar reads 1 at the top, so index / Count is subtracted
		// from just under 1. Example: index 20 with 40 items gives about 0.5.
		float bottom = 0.999999f - (float)index * 1f / wordItems.Count;
		scrollView.GetComponent<ScrollRect>().verticalScrollbar.value = bottom;
	}
		
	string GetSymbolKey()
	{
		// Example: modeIndex 215 gives "515".
		return (mode.modeIndex % 100 + 500).ToString ();
	}

	/// <summary>
	/// Users who are not VIP get the upgrade prompt instead of a sync.
	/// </summary>
	public void OnSyncClick()
	{
		if (!Common.IsVIP()) 
		{
			ShowVIPRegister ();
			return;
		}				

		SyncNewWords ();
	}

	/// <summary>
	/// from and displayFrom tell the prompt to come back to this panel.
	/// </summary>
	void ShowVIPRegister()
	{
		var userType = PlayerPrefs.GetString("UserType");
		var content = "当前用户类型为" + Common.GetUserTypeName (userType) + "用户，升级为会员用户可同步备份生词本至云服务器。";
		VIPTipRegister vipTip = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister> ();
		vipTip.gameManager = gameManager;
		vipTip.from = "SymbolWords";
		vipTip.displayFrom = "SymbolWords";
		vipTip.SetTexts (content, 0.165f);
		vipTip.PlayInAnimation ();
	}

	void SyncNewWordsSymbolCallback(WWW www)
	{
		// A message appears only when the trimmed reply is exactly "success"; any other reply is
		// silent.
		string results = www.text.Trim ();
		if (results == "success")
		{
			var s = "音标生词本已经成功同步备份至云服务器。";
			Common.ShowMessage (gameManager.messageText, s, Color.red, 50, 3);
		}
	}

	public void OnNewWordsBookClick()
	{
		if (isSearchImageShowing) 
		{
			HideSearchLettersImage ();
			return;
		}

		Common.PlaySoundAudio ("button_click");
		var pb = gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords> ();
		pb.displayFrom = "SymbolWords";
		pb.gameManager = gameManager;
		pb.newWords = mode.newWords;
		// Derives the reading type from the scene name, e.g. "SymbolNewWords" becomes "Symbol".
		pb.readingType = gameManager.scene.Replace ("NewWords",string.Empty);
		pb.PlayInAnimation ();
	}

	public void OnWordGameClick()
	{
		if (isSearchImageShowing) 
		{
			HideSearchLettersImage ();
			return;
		}

		Common.PlaySoundAudio ("button_click");

		// With an empty book, a message is shown and the game is not entered; the other two game
		// handlers share this check.
		if (mode.newWords.Count == 0) 
		{
			string s = "生词本没有生词，请添加生词。";
			Common.ShowMessage (messageText, s, 0.6f, 3f);
			return;
		}
			
		gameManager.scene = "SymbolNewWords";
		newWordsSelect = "Word";
		EnterNewWordsGame ();
	}

	public void OnListeningGameClick()
	{
		if (isSearchImageShowing) 
		{
			HideSearchLettersImage ();
			return;
		}

		Common.PlaySoundAudio ("button_click");

		if (mode.newWords.Count == 0) 
		{
			string s = "生词本没有生词，请添加生词。";
			Common.ShowMessage (messageText, s, 0.6f, 3f);
			return;
		}

		gameManager.scene = "SymbolNewWords";
		newWordsSelect = "Listening";
		EnterNewWordsGame ();
	}

	public void OnSymbolGameClick()
	{
		if (isSearchImageShowing) 
		{
			HideSearchLettersImage ();
			return;
		}

		Common.PlaySoundAudio ("button_click");

		if (mode.newWords.Count == 0) 
		{
			string s = "生词本没有生词，请添加生词。";
			Common.ShowMessage (messageText, s, 0.6f, 3f);
			return;
		}

		gameManager.scene = "SymbolNewWords";
		newWordsSelect = "Symbol";
		EnterNewWordsGame ();
	}

	/// <summary>
	/// Resets all three new-word game modes so none keeps state from an earlier run, then builds
	/// only the selected one. That mode receives this mode's newWords reference, regroups it at
	/// random and opens the level chooser.
	/// </summary>
	void EnterNewWordsGame()
	{
		gameManager.newWordsType = newWordsSelect;
		if (gameManager.modeNewWords != null) 
		{
			gameManager.modeNewWords.ClearOnReturn ();
		}
		if (gameManager.modeListeningNewWords != null) 
		{
			gameManager.modeListeningNewWords.ClearOnReturn ();
		}
		if (gameManager.modeSymbolGameNewWords != null) 
		{
			gameManager.modeSymbolGameNewWords.ClearOnReturn ();
		}

		if (newWordsSelect == "Word") 
		{
			gameManager.InitModeNewWords (gameManager.modeIndex);
			gameManager.modeNewWords.newWords = mode.newWords;
			gameManager.modeNewWords.RandomGroupNewWords ();
			NewWordsChooseLevel (gameManager.modeNewWords);
		} 
		else if (newWordsSelect == "Listening") 
		{
			gameManager.InitModeListeningNewWords (gameManager.modeListeningIndex);
			gameManager.modeListeningNewWords.newWords = mode.newWords;
			gameManager.modeListeningNewWords.RandomGroupNewWords ();
			NewWordsChooseLevel (gameManager.modeListeningNewWords);
		} 
		else if (newWordsSelect == "Symbol") 
		{
			gameManager.InitModeSymbolGameNewWords (gameManager.modeSymbolGameIndex);
			gameManager.modeSymbolGameNewWords.newWords = mode.newWords;
			gameManager.modeSymbolGameNewWords.RandomGroupNewWords ();
			NewWordsChooseLevel (gameManager.modeSymbolGameNewWords);
		}
	}

	/// <summary>
	/// The parameter hides the mode field; the chooser receives the game mode, not this panel's
	/// mode.
	/// </summary>
	void NewWordsChooseLevel(Mode mode)
	{
		gameManager.newWordsType = newWordsSelect;
		gameManager.newWordsLevelChoosePanel.SetActive(true);
		var pb = gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose> ();
		pb.gameManager = gameManager;
		pb.displayFrom = "SymbolWords";
		pb.newWordsSelect = newWordsSelect;
		pb.mode = mode;
		pb.PlayInAnimation ();
	}

	void PlaySearchButtonInAnimation()
	{
		// Mirrors the button to the opposite x, then slides it back over 0.5 s. This assumes its
		// current position is the resting one when called.
		var pos = searchButton.transform.position;
		searchButton.transform.position = new Vector2 (-pos.x, pos.y);
		searchButton.SetActive (true);
		searchButton.GetComponent<RectTransform> ().DOMoveX (pos.x, 0.5f);
	}

	public void OnSearchClick()
	{
		if (!isSearchImageShowing) 
		{
			ShowSearchLettersImage ();
		} 
		else 
		{
			HideSearchLettersImage ();
		}
	}

	/// <summary>
	/// Collects the distinct upper-cased first characters of the loaded items' text, skipping '(',
	/// then sorts them. Only loaded batches count, and an empty word text would throw on index 0.
	/// </summary>
	List<char> GetFirstLetters()
	{
		List<char> chars = new List<char> ();
		for (int i = 0; i < wordItems.Count; i++) 
		{
			string word = wordItems [i].GetComponent<SymbolWordItemButton> ().word;
			char c = word.ToUpper().ToCharArray()[0];
			if (c == '(') 
			{
				continue;
			}
			if(!chars.Contains(c))
			{
				chars.Add(c);
			}
		}
		chars.Sort ();
		return chars;
	}

	/// <summary>
	/// Builds a grid of six letters per row. Width is (panel width - 1.2 * search button width) /
	/// 7, and the gap is one eighth of that. Example: 13 letters fill rows of 6, 6 and 1. With
	/// exactly 12, the outer loop's third pass breaks at once.
	/// </summary>
	public void ShowSearchLettersImage()
	{
		List<char> chars = GetFirstLetters ();
		if (chars.Count == 0) 
		{
			return;
		}

		searchLettersImage.SetActive (true);
		isSearchImageShowing = true;
		GameObject go;
		RectTransform rt;

		float height = gameObject.GetComponent<RectTransform> ().rect.height;
		float returnButtonLeft = searchButton.GetComponent<RectTransform> ().rect.width;
		float lettersImageWidth = (gameObject.GetComponent<RectTransform> ().rect.width - returnButtonLeft* 1.2f) / 7;
		float lettersImageRowSpace = lettersImageWidth / 8;
		float lettersImagecolumnSpace = lettersImageRowSpace;
		float lettersImagebuttonHeight = lettersImageWidth;

		for (int i = 0; i <= chars.Count / 6; i++) 
		{
			for (int j = 0; j < 6; j++)
			{
				if (i * 6 + j >= chars.Count) 
				{
					break;
				}
				go = Instantiate (searchLetterButton);
				go.transform.SetParent(searchLettersImage.transform);
				searchLetterButtons.Add(go);

				SearchLetterButton comp = go.GetComponent<SearchLetterButton> ();
				comp.gameManager = gameManager;
				comp.parent = "SymbolWords";
				comp.letter = chars [i * 6 + j];
				comp.SetLetter ();

				rt = go.GetComponent<RectTransform> ();
				rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, lettersImageWidth);
				rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, lettersImagebuttonHeight);
				rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, returnButtonLeft*1.2f + (lettersImageWidth+lettersImageRowSpace)*j, lettersImageWidth);
				rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (lettersImagecolumnSpace+lettersImagebuttonHeight)*i + lettersImagebuttonHeight/5, lettersImagebuttonHeight);
			}
		}
		rt = searchLettersImage.GetComponent<RectTransform> ();
		// Index of the last row: 13 buttons give 12 / 6 = 2, so the image is sized for 3 rows plus
		// a fifth-row margin.
		int letterCountMax = (searchLetterButtons.Count - 1) / 6;
		float imageHeight = (lettersImagebuttonHeight + lettersImagecolumnSpace) * (letterCountMax+1) + lettersImagebuttonHeight / 5;
		rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, imageHeight);
		rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0.0f, gameObject.GetComponent<RectTransform> ().rect.width);
		// Places the image's bottom inset from the panel height minus the search button's y
		// position and width.
		rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, height - searchButton.transform.position.y - returnButtonLeft, imageHeight);
	}

	/// <summary>
	/// Buttons are destroyed so the next show rebuilds them from the items loaded by then.
	/// </summary>
	public void HideSearchLettersImage()
	{
		searchLettersImage.SetActive (false);
		isSearchImageShowing = false;
		ClearSearchLetterButtons ();
	}

	public void ClearSearchLetterButtons()
	{
		for (int i = 0; i < searchLetterButtons.Count; i++) 
		{
			Destroy (searchLetterButtons [i]);
		}
		searchLetterButtons.Clear ();
	}

	/// <summary>
	/// Updates each item's new-word marker and the book count; unlike SetNewWordsBookButtonText,
	/// the font size is not reset.
	/// </summary>
	public void Refresh()
	{
		for (int i = 0; i < wordItems.Count; i++) 
		{
			wordItems [i].GetComponent<SymbolWordItemButton> ().SetNewWordImage ();			
		}
		newWordsBookButton.GetComponentInChildren<Text>().text = string.Format ("生词本({0})", mode.newWords.Count);
	}

	void ClearWordItems()
	{
		for (int i = 0; i < wordItems.Count; i++) 
		{
			Destroy (wordItems [i]);
		}
		wordItems.Clear ();
	}

	/// <summary>
	/// Returns early for non-VIP users, for a negative modeSymbolIndex, and when the serialized
	/// list equals the stored one. The new string is stored before the reachability check, so after
	/// an offline attempt a later call with the same list returns at the comparison.
	/// </summary>
	public void SyncNewWords ()
	{
		if (!Common.IsVIP()) 
		{
			return;
		}					

		if (gameManager.modeSymbolIndex < 0) 
		{
			return;
		}

		newWordsString = Common.GetNewWordsString (mode.newWords);
		string oldNewWords = PlayerPrefs.GetString (mode.GetKey ());
		if (newWordsString == oldNewWords) 
		{
			return;				
		}
		else 
		{
			PlayerPrefs.SetString (mode.GetKey (), newWordsString);
		}

		if (Application.internetReachability == NetworkReachability.NotReachable) 
		{
			string s = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage (gameManager.messageText, s, Color.red, 50, 3);
			return;
		}

		var url = Common.GetNewWordsSyncUrl ();
		var userId = PlayerPrefs.GetString ("UserId");
		var action = "syncnewwordssymbol";
		WWWForm form = new WWWForm ();

		form.AddField ("action", action);
		form.AddField ("userid", userId);
		form.AddField ("degreeindex", gameManager.modeSymbolIndex);
		form.AddField ("newwords", newWordsString);
		// Posts action, user id, symbol index and the list; the reply is handled by
		// SyncNewWordsCallback.
		gameManager.GetComponent<Network> ().PostFromWWW (url, form, SyncNewWordsCallback);
	}

	void SyncNewWordsCallback(WWW www)
	{
		// As with the symbol callback, only an exact trimmed "success" shows the confirmation.
		string results = www.text.Trim ();
		if (results == "success")
		{
			var s = "生词本已经成功同步备份至云服务器。";
			Common.ShowMessage (gameManager.messageText, s, Color.red, 50, 3);
		}
	}

	/// <summary>
	/// Destroys every item and the more button, so the next InstatiateWordItems starts from an
	/// empty list.
	/// </summary>
	public void ClearButtons()
	{
		ClearWordItems ();
		if (moreButtonObject != null) 
		{
			Destroy (moreButtonObject);
		}
	}

	/// <summary>
	/// An open letter grid is only closed. Otherwise the list is synced and the buttons destroyed
	/// before the slide-out. The textbook or symbol selector is reactivated by hasGrade, and
	/// display and deactivation change only when the 0.3 s slide completes.
	/// </summary>
	public void OnReturnClick()
	{		
		if (isSearchImageShowing) 
		{
			HideSearchLettersImage ();
			return;
		}

		SyncNewWords ();
		ClearButtons ();
		ClearSearchLetterButtons ();
		gameManager.AdjustRecordControlsPosition ();
		if (mode.hasGrade) 
		{
			gameManager.textbookSelectPanel.SetActive (true);
		} 
		else 
		{
			gameManager.symbolDetailSelectPanel.SetActive(true);
		}
		gameObject.transform.GetComponent<RectTransform> ().DOMoveX (-Screen.width / 2, 0.3f).OnComplete(() => 
			{
				gameManager.display = displayFrom;
				gameObject.SetActive(false);
			});
	}
}
