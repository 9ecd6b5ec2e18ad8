/*
 * Shows the level-complete panel. PlayInAnimation fills the title and tip text and rebuilds one
 * row per word or phrase of the current level, each row sharing mode.newWords. It may play an end
 * sound, then slides the panel up from below the game panel and starts the medal animation when it
 * lands. A dictionary picker fans six controls out from the first control's recorded position and
 * collapses them again. The chosen dictionary is saved in PlayerPrefs and pushed to every row. The
 * next button fades the panel out, destroys the rows and moves the mode to the next level; the
 * other buttons open the ranking, new-words and share flows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class WordPass : MonoBehaviour {
	public GameManager gameManager;
	public Mode mode;
	public GameObject scrollView;
	public GameObject passWordsTitleText;
	public GameObject tipText;
	public GameObject passedWordButton;
	public GameObject passedPhraseButton;
	public GameObject passedWordPanel;
	public GameObject dictButton;
	public GameObject dictYoudaoButton;
	public GameObject dictJinshanButton;
	public GameObject dictHaiciButton;
	public GameObject dictBingButton;
	public GameObject dictCambridge;
	public GameObject dictOxfordButton;
	public GameObject nextButton;
	public GameObject rankingButton;
	public GameObject passImage;
	public GameObject shareButton;
	public GameObject newWordsAddButton;
	public GameObject newWordsCountText;
	public bool isShowing;
	public bool dictsOut;

	/// <summary>
	/// On-screen positions of dictControls by index, filled once by InitDictPositions; Show and
	/// Hide index into it, so it must be filled before they run.
	/// </summary>
	List<Vector2> positions = new List<Vector2> ();
	/// <summary>
	/// The rows currently built; the word and phrase builders, the refresh, the dictionary push and
	/// the destroy step all act on this list.
	/// </summary>
	List<GameObject> passedWordButtons = new List<GameObject> ();

	/// <summary>
	/// Blocks repeated taps on the next button until its fade-out finishes.
	/// </summary>
	bool nextClicked;

	void Start () {
		SetControlSize ();
	}

	void Update () {
	}

	/// <summary>
	/// A new array is built on each access. Its order sets each control's fan-out index: index 0 is
	/// the toggle button and the last is dictCambridge.
	/// </summary>
	public GameObject[] dictControls {
		get {
			var dicts = new GameObject[] {
				dictButton, dictYoudaoButton, dictJinshanButton, dictBingButton, dictOxfordButton, dictCambridge
			};
			return dicts;
		}
	}

	public void InitDictPositions () {
		// Positions are captured from the first layout only; later calls keep those first values.
		if (positions.Count != 0) {
			return;
		}

		for (int i = 0; i < dictControls.Length; i++) {
			positions.Add (dictControls [i].transform.position);
		}
	}

	void InitDictsVisibility () {
		for (int i = 0; i < dictControls.Length; i++) {
			dictControls [i].SetActive (false);
		}
		// Only the toggle control starts visible; PlayInAnimation then turns it off as well.
		dictControls [0].SetActive (true);
	}

	public void Show () {
		gameObject.SetActive (true);
		isShowing = true;
	}

	public void Hide () {
		gameObject.SetActive (false);
		isShowing = false;
	}

	/// <summary>
	/// The pass image takes 70% of the panel width at a 4:1 ratio, and the ranking button is a
	/// square 70% of that height. A 1000-wide panel gives a 700×175 image and a 122.5 square
	/// button.
	/// </summary>
	void SetControlSize () {
		var width = gameObject.GetComponent<RectTransform> ().rect.width;
		var passImageWidth = width * 0.7f;
		var passImageHeight = passImageWidth / 4;
		var passImageLeft = (width - passImageWidth) / 2;
		var passImageRectTransform = passImage.GetComponent<RectTransform> ();
		passImageRectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, passImageWidth);
		passImageRectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, passImageHeight);

		var rankingButtonRectTransform = rankingButton.GetComponent<RectTransform> ();
		rankingButtonRectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, passImageHeight * 0.7f);
		rankingButtonRectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, passImageHeight * 0.7f);
	}

	/// <summary>
	/// Builds the text and rows before capturing dictionary positions, then resets the picker's
	/// visibility.
	/// </summary>
	public void PlayInAnimation () {
		SetText ();
		SetButtonText ();
		if (IsPhrase ()) {
			SetPhraseButtons ();
		} else {
			SetWordButtons ();
		}
		InitDictPositions ();
		InitDictsVisibility ();

		// The end sound plays only in these game displays, and only when the background music
		// setting is the string "Off".
		if (gameManager.display == "Game" ||	
			gameManager.display == "Listening" ||
			gameManager.display == "Phrase" ||
			gameManager.display == "SymbolGame" ||
			gameManager.display == "SymbolAccent" ||
			gameManager.display == "GameNewWords" ||
			gameManager.display == "ListeningNewWords" ||
			gameManager.display == "PhraseNewWords" ||
			gameManager.display == "SymbolGameNewWords" ||
			gameManager.display == "SymbolAccentNewWords") {
			var backgroundMusic = PlayerPrefs.GetString ("BackgroundMusic");
			if (backgroundMusic == "Off") {
				Common.PlaySoundAudio ("word_over");
			}
		}

		isShowing = true;
		gameObject.SetActive (true);
		dictButton.SetActive (false);
		scrollView.SetActive (true);
		var gameWidth = gameManager.gamePanel.GetComponent<RectTransform> ().rect.width;
		var gameHeight = gameManager.gamePanel.GetComponent<RectTransform> ().rect.height;
		var wordsPanelHeight = gameManager.wordPassPanel.GetComponent<RectTransform> ().rect.height;
		// A value of 1 scrolls the list back to the top for each showing.
		scrollView.GetComponent<ScrollRect> ().verticalScrollbar.value = 1;
		// The panel starts half its own height below the bottom edge and moves to the centre of
		// the game panel in 0.42 s; the medal animation waits for it to land.
		Vector3 passedPosition = new Vector3 (gameWidth / 2, -wordsPanelHeight / 2, 0);
		Vector3 activePosition = new Vector3 (gameWidth / 2, gameHeight / 2.0f, 0);
		gameObject.transform.position = passedPosition;

		var tween = gameObject.transform.DOMove (activePosition, 0.42f);
		tween.OnComplete (delegate {
			mode.PlayMedalAnimation ();
		});
	}

	void SetText () {
		var wordNames = mode.wordNamesCurrentLevel;
		var modeName = Common.GetModeName (mode.modeIndex).Replace (" ", string.Empty);
		var str = string.Format ("本关记忆{0}个{1}{2}", wordNames.Count, modeName, GetTypeName ());
		passWordsTitleText.GetComponent<Text> ().text = str;
		// Titles longer than 10 characters get the smaller size, 59 instead of 68.
		int wordsPanelTitleFontSize = str.Length > 10 ? 59 : 68;
		Common.SetFontSizeByPixel (passWordsTitleText.gameObject, wordsPanelTitleFontSize);

		// Random.Range with int bounds excludes the upper bound, so this picks any valid tip
		// index.
		int tipIndex = Random.Range (0, Common.GetTipString ().Length);
		str = 	"小贴士：" + Common.GetTipString () [tipIndex];
		tipText.GetComponent<Text> ().text = str;
		float percent = str.Length > 50 ? 0.21f : 0.22f;
		Common.SetFontSize (tipText, percent);
		SetNewWordsCountText ();
	}

	/// <summary>
	/// Later checks override earlier ones; a scene that matches none of them gives an empty type
	/// name.
	/// </summary>
	string GetTypeName () {
		var type = string.Empty;
		if (gameManager.scene == "Word" || gameManager.scene == "Listening"){
			type = "单词";
		}
		if (gameManager.scene == "Phrase"){
			type = "短语";
		}
		if (gameManager.scene == "Symbol" && gameManager.symbolType == "Game") {
			type = "单词的音标";
		}
		if (gameManager.scene == "Symbol" && gameManager.symbolType == "Accent") {
			type = "单词的重音";
		}
		return type;
	}

	public void SetNewWordsCountText () {
		newWordsCountText.GetComponent<Text> ().text = mode.newWords.Count.ToString();
		Common.SetFontSizeByPixel (newWordsCountText, 53);
	}

	bool IsPhrase () {
		// Decided by the runtime class name of mode, not by the scene.
		return mode.GetType().Name.Contains("Phrase");
	}

	public void SetWordButtons () {
		var wordNames = mode.wordNamesCurrentLevel;
		var scrollViewHeight = scrollView.GetComponent<RectTransform> ().rect.height;
		var scrollViewWidth = scrollView.GetComponent<RectTransform> ().rect.width;
		float passedWordButtonWidth = scrollViewWidth;
		// Rows are sized so that three words, or two phrases, fill the visible height; each row
		// spans the full width and sits at height×i from the top.
		int rows = IsPhrase () ? 2 : 3;
		float passedWordButtonHeight = scrollViewHeight / rows;

		// The old rows are cleared first, so repeated calls don't stack rows.
		DestroyPassedWordButtons ();

		for (int i = 0; i < wordNames.Count; i++) {
			var word = wordNames [i];
			var wordButton = Instantiate (passedWordButton);
			passedWordButtons.Add (wordButton);
			wordButton.transform.SetParent (passedWordPanel.transform);
			wordButton.SetActive (true);

			var wordButtonScripts = wordButton.GetComponent<PassedWord> ();
			wordButtonScripts.gameManager = gameManager;
			wordButtonScripts.mode = mode;
			// The rows get the mode's list itself, so a toggle in any row changes mode.newWords.
			wordButtonScripts.newWords = mode.newWords;
			wordButtonScripts.index = i;
			wordButtonScripts.word = word;
			wordButtonScripts.SetImageColor ();
			wordButtonScripts.SetNewWordImage ();
			wordButtonScripts.SetNoteImage ();
			wordButtonScripts.SetButtonText (true);
			wordButtonScripts.SetFrequentImageVisibility();
			wordButtonScripts.ResetDict (PlayerPrefs.GetString ("Dict"));

			// In the reading new-words scene the rows have no add toggle.
			if (gameManager.scene == "ReadingNewWords") {
				wordButtonScripts.newWordAddButton.SetActive (false);
			}

			var wordButtonRectTransform = wordButton.GetComponent<RectTransform> ();
			wordButtonRectTransform.SetSizeWithCurrentAnchors (
				RectTransform.Axis.Horizontal,
				passedWordButtonWidth
			);
			wordButtonRectTransform.SetSizeWithCurrentAnchors (
				RectTransform.Axis.Vertical,
				passedWordButtonHeight
			);
			wordButtonRectTransform.SetInsetAndSizeFromParentEdge (
				RectTransform.Edge.Left, 
				0, 
				passedWordButtonWidth
			);
			wordButtonRectTransform.SetInsetAndSizeFromParentEdge (
				RectTransform.Edge.Top,
				passedWordButtonHeight * i,
				passedWordButtonHeight
			);
		}

		// The content is at least as tall as the view. With a view 600 high and three rows per
		// view, 5 words give 1000 and 2 words give 400, raised to 600.
		var passedPanelHeight = passedWordButtonHeight * wordNames.Count;
		passedPanelHeight = passedPanelHeight < scrollViewHeight ? scrollViewHeight : passedPanelHeight;
		passedWordPanel.GetComponent<RectTransform> ().SetSizeWithCurrentAnchors (
			RectTransform.Axis.Vertical,
			passedPanelHeight
		);
	}

	/// <summary>
	/// The component is chosen by scene; any scene not named here leaves the rows unchanged.
	/// </summary>
	public void RefreshPassedWordButton () {
		if (gameManager.scene == "Word" || gameManager.scene == "Listening" || gameManager.scene == "Symbol") {
			for (int i = 0; i < passedWordButtons.Count; i++) {
				passedWordButtons [i].GetComponent<PassedWord> ().SetNoteImage ();
				passedWordButtons [i].GetComponent<PassedWord> ().SetNewWordImage ();
			}
		}
		if (gameManager.scene == "Phrase") {
			for (int i = 0; i < passedWordButtons.Count; i++) {
				passedWordButtons [i].GetComponent<PassedPhrase> ().SetNoteImage ();
				passedWordButtons [i].GetComponent<PassedPhrase> ().SetNewWordImage ();
			}
		}
	}

	/// <summary>
	/// Same layout as SetWordButtons, but it uses the phrase prefab and component, assigns
	/// newPhrases and sets no frequency marker.
	/// </summary>
	public void SetPhraseButtons () {
		var wordNames = mode.wordNamesCurrentLevel;
		var scrollViewHeight = scrollView.GetComponent<RectTransform> ().rect.height;
		var scrollViewWidth = scrollView.GetComponent<RectTransform> ().rect.width;
		float passedWordButtonWidth = scrollViewWidth;
		int rows = IsPhrase () ? 2 : 3;
		float passedWordButtonHeight = scrollViewHeight / rows;

		DestroyPassedWordButtons ();

		for (int i = 0; i < wordNames.Count; i++) {
			var word = wordNames [i];
			var wordButton = Instantiate (passedPhraseButton);
			passedWordButtons.Add (wordButton);
			wordButton.transform.SetParent (passedWordPanel.transform);
			wordButton.SetActive (true);

			var wordButtonScripts = wordButton.GetComponent<PassedPhrase> ();
			wordButtonScripts.gameManager = gameManager;
			wordButtonScripts.newPhrases = mode.newWords;
			wordButtonScripts.mode = mode;
			wordButtonScripts.index = i;
			wordButtonScripts.word = word;
			wordButtonScripts.SetImageColor ();
			wordButtonScripts.SetNewWordImage ();
			wordButtonScripts.SetNoteImage ();
			wordButtonScripts.SetButtonText (true);
			wordButtonScripts.ResetDict (PlayerPrefs.GetString ("Dict"));

			var wordButtonRectTransform = wordButton.GetComponent<RectTransform> ();
			wordButtonRectTransform.SetSizeWithCurrentAnchors (
				RectTransform.Axis.Horizontal,
				passedWordButtonWidth
			);
			wordButtonRectTransform.SetSizeWithCurrentAnchors (
				RectTransform.Axis.Vertical,
				passedWordButtonHeight
			);
			wordButtonRectTransform.SetInsetAndSizeFromParentEdge (
				RectTransform.Edge.Left, 
				0, 
				passedWordButtonWidth
			);
			wordButtonRectTransform.SetInsetAndSizeFromParentEdge (
				RectTransform.Edge.Top,
				passedWordButtonHeight * i,
				passedWordButtonHeight
			);
		}

		var passedPanelHeight = passedWordButtonHeight * wordNames.Count;
		passedPanelHeight = passedPanelHeight < scrollViewHeight ? scrollViewHeight : passedPanelHeight;
		passedWordPanel.GetComponent<RectTransform> ().SetSizeWithCurrentAnchors (
			RectTransform.Axis.Vertical,
			passedPanelHeight
		);
	}

	void SetButtonText () {
		// The next button reads as the finish label when currentLevel is one past countLevel.
		var nextText = mode.currentLevel - 1 == mode.countLevel ? "完  成" : "下一关";
		nextButton.GetComponentInChildren<Text>().text = nextText;
		Common.SetFontSizeByPixel (nextButton, 70);

		newWordsAddButton.GetComponentInChildren<Text>().text = "生词本";
		Common.SetFontSizeByPixel (newWordsAddButton, 55);

		shareButton.GetComponentInChildren<Text>().text = "分  享";
		Common.SetFontSizeByPixel (shareButton, 55);
	}

	public void OnNextClick () {
		if (nextClicked)
			return;

		nextClicked = true;
		Common.PlaySoundAudio ("button_click");
		scrollView.SetActive (false);

		// On completion the alpha is reset to 1 so the panel is visible next time, the rows are
		// destroyed and only then does the mode enter the next level.
		var tween = Common.PlayPanelFadeOutAnimation (gameObject);
		tween.OnComplete (delegate {
			nextClicked = false;
			gameObject.SetActive (false);
			isShowing = false;
			Common.ResetPanelAlpha (gameObject, 1f);
			DestroyPassedWordButtons ();
			mode.EnterNextLevel();
		});

	}

	string GetDisplayFrom () {
		return mode.display;
	}

	public void OnRankingClick () {
		Common.PlaySoundAudio ("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("WordPass_Ranking");

		var userId = PlayerPrefs.GetString ("UserId");
		var panel = gameManager.rankingPanel.GetComponent<Ranking> ();
		panel.gameManager = gameManager;
		panel.displayFrom = GetDisplayFrom ();
		panel.PlayInAnimation ();
	}

	public void OnNewWordsAddClick () {
		Common.PlaySoundAudio ("button_click");
		isShowing = false;
		// The scene is matched by substring. These scenes open the reading new-words panel, with
		// the "NewWords" suffix stripped from the reading type; all other scenes open the
		// NewWordsAdd panel with the mode's textbook, grade and term.
		if (gameManager.scene.Contains ("Reading") ||
			gameManager.scene.Contains ("Novel") ||
			gameManager.scene.Contains ("Course") ||
			gameManager.scene.Contains ("ListeningExam") ||
			gameManager.scene.Contains ("ListeningExercise")) {
			var panel = gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords> ();
			panel.displayFrom = mode.display;
			panel.gameManager = gameManager;
			panel.newWords = mode.newWords;
			panel.readingType = gameManager.scene.Replace ("NewWords", string.Empty);
			panel.PlayInAnimation ();
		} else {
			gameManager.GetComponent<Network> ().SubmitClickStatToServer ("WordPass_NewWordsAdd");

			var panel = gameManager.newWordsAddPanel.GetComponent <NewWordsAdd> ();
			panel.gameManager = gameManager;
			panel.displayFrom = GetDisplayFrom();
			panel.newWordsSelect = gameManager.scene;
			panel.hasGrade = mode.hasGrade;
			panel.textbook = mode.textbook;
			panel.grade = mode.grade;
			panel.term = mode.term;
			panel.PlayInAnimation();
		}
	}

	public void OnShareClick () {
		Common.PlaySoundAudio ("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("WordPass_Share");

		// The stored score is passed only to the iPhone share; Android and the editor share a
		// screenshot instead.
		var score = PlayerPrefs.GetInt ("Score");
		if (Common.IsAndroid () || Common.IsEditor ()) {
			gameManager.ShareScreenshot (true);
		}
		if (Common.IsIPhone ()) {
			IOSBridge.Share (score);
		}
	}
		
	/// <summary>
	/// GetComponentInChildren also matches the row's own Image, so each row fades its first Image
	/// found.
	/// </summary>
	void FadeOutPassedWordButtons () {
		for (int i = 0; i < passedWordButtons.Count; i++) {
			passedWordButtons [i].GetComponentInChildren<Image> ().DOFade (0f, 0.3f);
		}
	}

	public void DestroyPassedWordButtons () {
		for (int i = 0; i < passedWordButtons.Count; i++) {
			Destroy (passedWordButtons [i]);
		} 
		passedWordButtons.Clear ();
	}

	/// <summary>
	/// Saving the choice to "Dict" makes rows built later read it at creation, and the loop updates
	/// the rows that already exist.
	/// </summary>
	void ResetDict (string dict) {
		PlayerPrefs.SetString ("Dict", dict);

		GameObject wordButton;
		for (int i = 0; i < passedWordButtons.Count; i++) {
			wordButton = passedWordButtons [i];
			if (IsPhrase ()) {
				wordButton.GetComponent<PassedPhrase> ().ResetDict (dict);
			} else {
				wordButton.GetComponent<PassedWord> ().ResetDict(dict);
			}
		}
	}

	public void OnDictYoudaoClick () {
		ResetDict ("youdao");
		HideDictControls ();
	}

	public void OnDictJinshanClick () {
		ResetDict ("jinshan");
		HideDictControls ();
	}

	public void OnDictHaiciClick () {
		ResetDict ("haici");
		HideDictControls ();
	}

	public void OnDictBingClick () {
		ResetDict ("bing");
		HideDictControls ();
	}

	public void OnDictOxfordClick () {
		ResetDict ("oxford");
		HideDictControls ();
	}

	public void OnDictCambridgeClick () {
		ResetDict ("cambridge");
		HideDictControls ();
	}

	/// <summary>
	/// Toggles the picker: it opens when closed and closes when open.
	/// </summary>
	public void OnDictClick () {
		Common.PlaySoundAudio ("button_click");
		if (!dictsOut) {
			ShowDictControls ();
		} else {
			HideDictControls ();
		}
	}

	public void ShowDictControls () {
		if (dictsOut) {
			return;
		}
		dictsOut = true;

		GameObject dict;
		var sourcePosition = positions [0];
		Vector2 destPosition;
		float durationUnit = 0.1f;
		float duration;

		// Restores the last control's alpha, because the hide step fades it to transparent.
		Common.ResetAlpha (dictControls [dictControls.Length - 1], 1f);
		shareButton.GetComponent<Image> ().DOFade (0, 0.5f);
		for (int i = 1; i < dictControls.Length; i++) {
			dict = dictControls [i];
			dict.SetActive (true);
			// Each control starts at the toggle's position and moves out to its recorded spot.
			dict.transform.position = sourcePosition;

			destPosition = positions [i];
			if (i == 1) {
				duration = durationUnit;
			} else {
				// Time scales with horizontal distance against index 1's, so the controls move at
				// about the same speed. With the source at x=900, index 1 at 800 and index 3 at
				// 600, index 3 takes 0.1×300/100 = 0.3 s.
				duration = durationUnit * (sourcePosition.x - destPosition.x) / (sourcePosition.x - positions [1].x);
			}
			var tween = dict.GetComponent<RectTransform> ().DOMove (destPosition, duration);
			tween.OnComplete (delegate {
				Common.ResetAlpha (dictControls [dictControls.Length - 1], 1f);
			});
		}
	}

	/// <summary>
	/// Clears the flag at once so the picker can reopen while the staggered hide is still running.
	/// </summary>
	public void HideDictControls () {
		if (!dictsOut) {
			return;
		}
		dictsOut = false;

		shareButton.GetComponent<Image> ().DOFade (1, 0.5f);

		StartCoroutine (HideDictControlsInTime ());
	}

	IEnumerator HideDictControlsInTime () {
		var durationUnit = 0.07f;
		var maxDuration = 0.7f;
		var endPosition = positions [0];
		// Steps from the last control down to index 1, 0.07 s apart. Only the last control slides
		// back to the toggle's position over 0.7 s and then fades; the others are simply
		// deactivated in turn.
		for (int i = dictControls.Length - 1; i >= 1;i--) {
			var dict = dictControls [i];
			var startPosition = positions [i];
			if (i == (dictControls.Length - 1)) {
				var tween = dict.GetComponent<RectTransform> ().DOMove (positions [0], maxDuration);
				tween.OnComplete (delegate {
					dictControls [dictControls.Length - 1].GetComponent<Image> ().DOFade (0, 0.4f);
				});
			} else {
				dict.SetActive (false);
			}

			yield return new WaitForSeconds (durationUnit);
		} 

	}
}
