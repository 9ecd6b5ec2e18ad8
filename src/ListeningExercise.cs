/*
 * Drives a Unity listening-practice screen: it loads a text resource split on '^' into a question
 * block, an English transcript and optional sentence timings, and plays the matching course audio
 * from a bundled resource, a cached file or a download. PlayInAnimation is the entry point; it
 * resets state through InitParams, then slides the screen in, and the tween callbacks go on to
 * PlayScrollViewInAnimation, which picks the audio source. Each frame, Update polls download
 * progress, moves the slider, highlights the current sentence and handles the end of playback, all
 * gated by updateValid. The Questions tab runs a multiple-choice quiz whose progress is stored in
 * PlayerPrefs and whose answers change the score through DOTween animations. The Note tab keeps a
 * per-paper note in PlayerPrefs that can be synced to a server.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Text;
using System.IO;
using System;

public partial class ListeningExercise : MonoBehaviour {
	public GameManager gameManager;
	public GameObject headerText;
	public GameObject returnButton;
	public GameObject optionPanel;
	public GameObject englishButton;
	public GameObject questionsButton;
	public GameObject noteButton;
	public GameObject englishScrollView;
	public GameObject englishText;
	public GameObject questionsScrollView;
	public GameObject questionsText;
	public GameObject answerOptionButton;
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
	public GameObject exerciseSlider;
	public GameObject settingsButton;
	public GameObject recorderButton;
	public GameObject recorderImage;
	public GameObject recordPlayButton;
	public GameObject playPanel;
	public GameObject playButton;
	public GameObject lastSentenceButton;
	public GameObject lastExerciseButton;
	public GameObject nextSentenceButton;
	public GameObject nextExerciseButton;
	public GameObject downloadProgressSlider;
	public GameObject downloadProgressText;

	/// <summary>
	/// Transcript shown in englishText. Character offsets in positions and in the keys of dict
	/// refer to this string, so its "==" markers must be present or stripped to match the offsets
	/// in use.
	/// </summary>
	public string textOfEnglish;
	/// <summary>
	/// First '^' section of the resource: numbered questions, then a line containing "答案", then one
	/// answer line per question. InitQuestions and InitAnswers split it at that marker.
	/// </summary>
	public string textOfQuestions;
	/// <summary>
	/// Third '^' section: comma-separated "offset-seconds" pairs, parsed by InitContainers.
	/// </summary>
	public string textOfHighlights;

	/// <summary>
	/// Written to gameManager.display and used as the prefix of the PlayerPrefs keys in GetKey,
	/// GetNoteKey and GetCompletedLevels and of the audio names. Changing it changes every stored
	/// key.
	/// </summary>
	private string display = "ListeningExercise";
	public string displayFrom;
	public string option;
	public string degree;
	/// <summary>
	/// Number shown before the paper name in the header. The exercise buttons move it by one, even
	/// when empty papers are skipped.
	/// </summary>
	public int order;
	/// <summary>
	/// Index into Common.GetListeningExercisePapers(degree). Empty entries in that array are
	/// skipped when moving between exercises.
	/// </summary>
	public int paperIndex;

	/// <summary>
	/// positions and seconds are parallel lists: entry i holds the character offset and the whole
	/// second at which sentence i starts.
	/// </summary>
	public List<int> positions = new List<int> ();
	public List<int> seconds = new List<int> ();
	public bool isHighlighted = false;
	/// <summary>
	/// Matches a bracketed run such as "[x]", from an opening bracket up to the first closing one.
	/// </summary>
	private Regex regex = new Regex (@"\[[^\]]*\]");
	private float percent;
	/// <summary>
	/// Whole seconds of the loaded clip. It stays 0 until UpdateExerciseSlider reads the clip, and
	/// while it is 0, seeking, end detection and sentence jumps do nothing.
	/// </summary>
	private float totalTime;
	/// <summary>
	/// Cleared and refilled by GetHighlightedText on each highlight refresh.
	/// </summary>
	private StringBuilder sbEnglishText = new StringBuilder ();
	/// <summary>
	/// True while course audio is meant to be running. It gates the per-frame slider, highlight and
	/// end-of-play checks in Update.
	/// </summary>
	public bool updateValid = false;
	/// <summary>
	/// Sentence currently highlighted. -1 means none yet; the sentence buttons step from this
	/// value.
	/// </summary>
	private int currentHeightlightIndex = -1;
	/// <summary>
	/// Frame counters that throttle Update work: the slider refreshes every 100th frame and the
	/// highlight every 10th.
	/// </summary>
	private int countSliderUpdate;
	private int countTextUpdate;
	/// <summary>
	/// True from DownloadCourseAudio until the download request finishes. Tab switches, playback
	/// and navigation ignore clicks while it is set.
	/// </summary>
	private bool isDownloading;
	/// <summary>
	/// Records whether course audio was playing when the membership prompt opened.
	/// </summary>
	public bool isPlayingOnVIPRegisterPops;
	/// <summary>
	/// Maps a character offset in the marker-free transcript to the second at which MarkHighlight
	/// recorded it. InitParams seeds it with {6: 0}.
	/// </summary>
	private Dictionary<int, float> dict = new Dictionary<int, float> ();
	/// <summary>
	/// Rows of up to two answer buttons. This same list object is handed to every button in
	/// AddAnswerOptionButtons.
	/// </summary>
	private List<List<GameObject>> answerOptionButtons = new List<List<GameObject>>();
	/// <summary>
	/// Resting world positions of the answer buttons, in the same row and column shape as
	/// answerOptionButtons. The entrance and shake animations return buttons to these.
	/// </summary>
	public List<List<Vector2>> positionsAnswerOptionButton = new List<List<Vector2>> ();
	private WWW wwwDownload;
	/// <summary>
	/// Number of times the Note tab has been entered since InitParams. The saved note is loaded
	/// from PlayerPrefs only on the first entry.
	/// </summary>
	private int countInNote = 0;
	/// <summary>
	/// True after OnNoteEditClick. The next end-edit then replaces the note instead of appending to
	/// it.
	/// </summary>
	private bool isNoteInEdit = false;
	private bool isNoteSynced = false;
	private bool isNoteEdited = false;
	/// <summary>
	/// Captured in PlayInAnimation. The y of the single-question view is used as the shake origin.
	/// </summary>
	private Vector2 positionQuestionScrollView;
	private Vector2 positionQuestionsScrolllView;
	private string currentQuestion;
	/// <summary>
	/// A line break followed by one or two digits marks the start of a question, so the first
	/// question must also come after a line break.
	/// </summary>
	private Regex regexQuestion = new Regex (@"\n\d{1,2}");
	private List<string> questions = new List<string> ();
	private List<string> answers = new List<string> ();
	/// <summary>
	/// Option lines of the current question, normalized to the form "A. text".
	/// </summary>
	private List<string> answerOptionsCurrentIndex = new List<string> ();
	private int currentQuestionIndex;
	/// <summary>
	/// Score on entering and on leaving the screen. OnReturnClick compares them before submitting
	/// achievements.
	/// </summary>
	private int scoreOut;
	private int scoreIn;
	private bool isOptionButtonAnimating;
	private bool isNewScoreAnimationPlaying;
	private bool isCurrentIndexCompleted;
	/// <summary>
	/// Set in PlayInAnimation and sent with the play-time statistic on leaving.
	/// </summary>
	public DateTime startTime;

	void Start () {
		Common.SetControlSize (returnButton, Screen.width / Common.widthReturnButtonUnit);
	}
	
	/// <summary>
	/// The order matters only loosely: each step checks its own flag. UpdateOnPlayEnd runs last, so
	/// it sees the totalTime that UpdateExerciseSlider may have just set.
	/// </summary>
	protected void Update () {
		UpdateDownloadProgess ();
		UpdateExerciseSlider ();
		UpdateExerciseText ();
		UpdateOnPlayEnd ();
	}

	/// <summary>
	/// Builds a new array on every access. These are the controls HideUIControls turns off before
	/// the screen slides in.
	/// </summary>
	public GameObject[] uIControls {
		get {
			return new GameObject[] { returnButton, headerText, playPanel, coinImage, scoreText, completedImage, settingsButton };
		}
	}

	/// <summary>
	/// The three tab buttons. Their array order sets their left-to-right order in
	/// InitOptionButtonPositions.
	/// </summary>
	private GameObject[] buttons {
		get {
			return new GameObject[] { englishButton, questionsButton, noteButton };
		}
	}

	/// <summary>
	/// Fills the header with order and paper name and sets the tab, note and progress labels. It
	/// ends with ShowComopletedImage, which reads questions, so it gives the right badge only after
	/// InitQuestions has run.
	/// </summary>
	private void SetTexts() {
		string str = order.ToString() + "." + Common.GetListeningExercisePapers(degree)[paperIndex];
		headerText.GetComponent<Text> ().text = str;
		// Long headers get a smaller font. For example, "3.Unit" has 6 characters and gets 0.63,
		// while a 10-character header gets 0.5.
		float fontSizeHeaderText = str.Length >= 10 ? 0.5f : 0.63f;
		Common.SetFontSize (headerText, fontSizeHeaderText);
		englishButton.GetComponentInChildren<Text> ().text = "原文";
		Common.SetFontSize (englishButton, 0.5f);
		questionsButton.GetComponentInChildren<Text> ().text = "答题";
		Common.SetFontSize (questionsButton, 0.5f);
		noteButton.GetComponentInChildren<Text> ().text = "笔记";
		Common.SetFontSize (noteButton, 0.5f);
		allNoteButton.GetComponentInChildren<Text> ().text = "全部笔记";
		Common.SetFontSize (allNoteButton, 0.42f);
		noteSyncButton.GetComponentInChildren<Text> ().text = "同步笔记";
		Common.SetFontSize (noteSyncButton, 0.42f);
		noteEditButton.GetComponentInChildren<Text> ().text = "编辑笔记";
		Common.SetFontSize (noteEditButton, 0.42f);
		noteText.GetComponent<Text> ().text = string.Empty;
		Common.SetFontSizeByPixel (noteText, 53);
		noteInputField.GetComponent<InputField> ().text = string.Empty;
		Common.SetInputFieldFontSize (noteInputField, 0.2f);
		downloadProgressText.GetComponent<Text>().text = "下载进度：0%";
		Common.SetFontSize (downloadProgressText, 0.6f);
		ShowComopletedImage ();
	}

	/// <summary>
	/// Places each header control at Screen.height * 2 - y, which is above the screen for any y
	/// below the screen height, then tweens it back down to y.
	/// </summary>
	public void PlayHeadersInAnimation() {
		SetTexts ();
		GameObject[] gameObjects = new GameObject[] { returnButton, headerText, scoreText };
		foreach (GameObject go in gameObjects) {
			go.SetActive (true);
			Vector2 position = go.transform.position;
			go.transform.position = new Vector2 (position.x, (Screen.height * 2 - position.y));
			go.GetComponent<RectTransform> ().DOMoveY (position.y, Common.durationGameControlsInAnimation);
		}
	}

	/// <summary>
	/// Parses textOfHighlights into positions and seconds. For example, "12-3.5,40-7.25" gives
	/// positions [12, 40] and seconds [3, 7], because the seconds are truncated to ints. Each entry
	/// must have the form "offset-seconds"; int.Parse and float.Parse throw on any other shape.
	/// </summary>
	private void InitContainers() {
		positions.Clear ();
		seconds.Clear ();
		string[] arrayHighlights = textOfHighlights.Split (new char[] {','});
		for (int i = 0; i < arrayHighlights.Length; i++) {
			int position = int.Parse (arrayHighlights [i].Split (new char[] { '-' }) [0]);
			// The invariant culture keeps '.' as the decimal separator whatever the device locale.
			float second = float.Parse (arrayHighlights [i].Split (new char[] { '-' }) [1], System.Globalization.CultureInfo.InvariantCulture);
			positions.Add (position);
			seconds.Add ((int)second);
		}
	}

	/// <summary>
	/// Loads "ListeningExerciseText/Listening" + degree + paperIndex and splits it on '^'. Section
	/// 0 holds the questions and answers, 1 the transcript and an optional 2 the timings. With no
	/// third section, positions stays empty from ClearContainers, which turns off sentence
	/// highlighting in UpdateExerciseText.
	/// </summary>
	public void InitExerciseTexts() {
		string strText = ((TextAsset)Resources.Load("ListeningExerciseText/Listening" + degree + paperIndex)).text;
		string[] arrayText = strText.Trim().Split(new char[] { '^' });
		textOfQuestions = arrayText[0].Trim();
		textOfEnglish = arrayText[1].Trim();
		if (arrayText.Length == 3) {
			if (arrayText[2].Trim() == string.Empty) return;
			isHighlighted = true;
			// When timings exist, the "==" sentence markers are removed so the offsets in the
			// timings match the shown text.
			textOfEnglish = textOfEnglish.Replace("==", string.Empty);
			textOfHighlights = arrayText[2].Trim();
			InitContainers();
		}
	}

	/// <summary>
	/// Keeps the text before the "答案" marker and cuts it at each regexQuestion match. For example,
	/// "\n1 Why...\nA. x\n2 Where..." yields two questions, each starting at its number. IndexOf
	/// returns -1 when the marker is missing, and Substring then throws.
	/// </summary>
	private void InitQuestions() {
		questions.Clear ();
		string text = textOfQuestions.Substring(0, textOfQuestions.IndexOf("答案"));
		MatchCollection matches = regexQuestion.Matches(text);
		string question = string.Empty;
		for (int i = 0; i < matches.Count; i++) {
			if (i < matches.Count - 1) {
				question = text.Substring(matches[i].Index, matches[i + 1].Index - matches[i].Index).Trim();
			} else {
				question = text.Substring(matches[i].Index).Trim();
			}
			questions.Add(question);
		}
	}

	/// <summary>
	/// Takes the text from the marker on and skips its first line, the marker line itself. Each
	/// remaining non-blank line keeps the part between its first and second period, so "1. the
	/// park" gives "the park". IsOptionSelectedCorrect splits option lines on '.' the same way, so
	/// both sides compare the same piece of text.
	/// </summary>
	private void InitAnswers() {
		answers.Clear ();
		string text = textOfQuestions.Substring(textOfQuestions.IndexOf("答案")).Trim();
		string[] array = text.Split(new char[] { '\n' });
		for (int i = 1; i < array.Length; i++) {
			if (array[i].Trim().Length == 0) continue;
			answers.Add(array[i].Trim().Split(new char[] { '.' })[1].Trim());
		}
    }

	/// <summary>
	/// Resets per-exercise state. ClearContainers runs before dict is seeded, and the audio is
	/// rewound and paused. The text loaders come last, in this order, because InitQuestions and
	/// InitAnswers read textOfQuestions, which InitExerciseTexts sets.
	/// </summary>
	private void InitParams() {
		ClearContainers ();
		dict.Add (6, 0f);
		updateValid = false;
		isDownloading = false;
		option = "English";
		countInNote = 0;
		totalTime = 0;
		countSliderUpdate = 0;
		currentHeightlightIndex = -1;
		gameManager.audioCourse.GetComponent<AudioSource> ().time = 0f;
		gameManager.audioCourse.GetComponent<AudioSource> ().Pause ();
		exerciseSlider.GetComponent<Slider> ().value = 0f;
		englishText.GetComponent<Text> ().text = string.Empty;
		recorderButton.SetActive (false);
		recorderImage.SetActive (false);
		recordPlayButton.SetActive (false);
		isNoteEdited = false;
		isNoteInEdit = false;
		InitExerciseTexts ();
		InitQuestions ();
		InitAnswers ();
	}

	/// <summary>
	/// Splits optionPanel into equal columns, one per tab, each as tall as the panel. For example,
	/// a 900-wide panel gives three 300-wide buttons at left insets 0, 300 and 600.
	/// </summary>
	public void InitOptionButtonPositions() {
		float panelWidth = optionPanel.GetComponent<RectTransform>().rect.width;
		float panelHeight = optionPanel.GetComponent<RectTransform>().rect.height;
		float widthButton = panelWidth / buttons.Length;
		float heightButton = panelHeight;
		for (int i = 0; i < buttons.Length; i++) {
			GameObject btn = buttons [i];
			btn.SetActive (true);
			RectTransform rectBtn = btn.GetComponent<RectTransform>();
			rectBtn.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, widthButton);
			rectBtn.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, heightButton);
			rectBtn.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, widthButton * i, widthButton);
			rectBtn.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, 0, heightButton);
		}
	}

	/// <summary>
	/// Sizes the five playback buttons as squares, the play button at 0.65 of the panel height and
	/// the others at 0.55, then spaces them with equal gaps. With a 200-high, 1000-wide panel: the
	/// small buttons are 110, the play button 130, the total 570 and each of the six gaps (1000 -
	/// 570) / 6 ≈ 71.7.
	/// </summary>
	private void InitAudioControlButtonSize() {
		GameObject[] buttons = new GameObject[] { lastExerciseButton, lastSentenceButton, playButton, nextSentenceButton, nextExerciseButton };
		float heightPanel = playPanel.GetComponent<RectTransform>().rect.height;
		float widthPanel = playPanel.GetComponent<RectTransform>().rect.width;
		float heightSlider = exerciseSlider.GetComponent<RectTransform>().rect.height;

		float width, height;
		float totalWidth = 0;
		float ratioPlay = 0.65f;
		float ratio = 0.55f;
		for (int i = 0; i < buttons.Length; i++) {
			if (i == 2) {
				width = heightPanel * ratioPlay;
				height = width;
			} else {
				width = heightPanel * ratio;
				height = width;
			}
			totalWidth += height;
			RectTransform rect = buttons[i].GetComponent<RectTransform>();
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, width);
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, height);
        }

		// widthGap sits before, between and after the five buttons. The second loop reads the
		// sizes back from the rects, which works because every button is square.
		float widthGap = (widthPanel - totalWidth) / (buttons.Length + 1);
		float widthLeft = widthGap;
		width = buttons[0].GetComponent<RectTransform>().rect.height;
		// Raises the small buttons so their centres sit near the play button's. With small buttons
		// of 110, bottom = (0.65 / 0.55 - 1) * 55 + 11 ≈ 21, giving a centre at 76, against 13 +
		// 65 = 78 for the play button.
		float bottom = (ratioPlay / ratio - 1) * width / 2 + width / 10;
		for (int i = 0; i < buttons.Length; i++)
		{
			height = buttons[i].GetComponent<RectTransform>().rect.width;
            width = buttons[i].GetComponent<RectTransform>().rect.height;
			RectTransform rect = buttons[i].GetComponent<RectTransform>();
			if (i < 2)
			{
				rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, widthLeft + (widthLeft + height) * i, height);
				rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, bottom, width);
			}
			else if (i == 2) {
				// The play button is centred exactly on the panel, so with the numbers above its
				// left inset is 500 - 65 = 435.
				rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, widthPanel / 2 - height / 2, height);
				rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, width / 10, width);
			}
			else
			{
				// Skips past the two left buttons and the play button, whose width is the small
				// size times 0.65 / 0.55. With the numbers above, the fourth button starts at 71.7
				// + 363.3 + 71.7 + 130 ≈ 636.7, which is the play button's right edge, 565, plus
				// one gap.
				rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, widthLeft + (widthLeft + height) * 2 + (widthLeft + height * (ratioPlay/ratio)) + (widthLeft + height) * (i - 3), height);
				rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, bottom, width);
			}
		}
	}

	private void SetScoreText() {
        int score = PlayerPrefs.GetInt("Score");
		scoreText.GetComponent<Text> ().text = score.ToString ();
		Common.SetFontSize (scoreText, 0.7f);
	}

	/// <summary>
	/// Spins the coin about its y axis forever, one full turn per durationGameControlsInAnimation,
	/// with linear easing.
	/// </summary>
	private void PlayCoinAnimation() {
		coinImage.GetComponent<RectTransform> ().DORotate (new Vector3(0f, 360f, 0f), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase (Ease.Linear).SetLoops (-1);
	}

	private void HideUIControls() {
		for (int i = 0; i < uIControls.Length; i++) {
			uIControls[i].SetActive (false);
		}
	}

	/// <summary>
	/// Colours the selected tab (chosen by option) and greys the other two. In night mode both
	/// colours are colorNight, so there the colour does not mark the selection.
	/// </summary>
	private void SetOptionButtons() {
		int nightMode = PlayerPrefs.GetInt ("NightMode");
		Color color = (nightMode == 1) ? Common.colorNight : Common.colorTextPink;
		Color grayColor = (nightMode == 1) ? Common.colorNight : Common.colorGray;
		if (option == "English") {
			englishButton.GetComponent<Image> ().color = color;
			questionsButton.GetComponent<Image> ().color = grayColor;
			noteButton.GetComponent<Image> ().color = grayColor;
		}
		if (option == "Questions") {
			englishButton.GetComponent<Image> ().color = grayColor;
			questionsButton.GetComponent<Image> ().color = color;
			noteButton.GetComponent<Image> ().color = grayColor;
		}
		if (option == "Note") {
			englishButton.GetComponent<Image> ().color = grayColor;
			questionsButton.GetComponent<Image> ().color = grayColor;
			noteButton.GetComponent<Image> ().color = color;
		}
	}

	/// <summary>
	/// Shows only the views for the current option. A value other than "English", "Questions" or
	/// "Note" leaves visibility as it was. The Questions branch shows the single-question view;
	/// OnQuestionsClick may then swap it for the review list.
	/// </summary>
	private void SetScrollViewsVisibility() {
		if (option == "English") {
			englishScrollView.SetActive (true);
			questionScrollView.SetActive (false);
			questionsScrollView.SetActive (false);
			answerOptionsPanel.SetActive (false);
			noteScrollView.SetActive (false);
			noteInputPanel.SetActive (false);
		}
		if (option == "Questions") {
			englishScrollView.SetActive (false);
			questionScrollView.SetActive (true);
			answerOptionsPanel.SetActive (true);
			questionsScrollView.SetActive (false);
			noteScrollView.SetActive (false);
			noteInputPanel.SetActive (false);
		}
		if (option == "Note") {
			englishScrollView.SetActive (false);
			questionScrollView.SetActive (false);
			answerOptionsPanel.SetActive (false);
			questionsScrollView.SetActive (false);
			noteScrollView.SetActive (true);
			noteInputPanel.SetActive (true);
		}
	}

	/// <summary>
	/// Marks background music off in gameManager and stops its source. It returns at once when the
	/// flag is already "Off".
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
	/// Uses the saved "BackgroundMusic" preference rather than gameManager's flag, because
	/// StopBackgroundMusic overwrote that flag on entry. It only sets the flag to "On" and does not
	/// start any audio here.
	/// </summary>
	private void RestoreBackgroundMusic() {
        string backgroundMusic = PlayerPrefs.GetString("BackgroundMusic");
		if (backgroundMusic == "Off") {
			return;
		}
		gameManager.backgroundMusic = "On";
    }

	/// <summary>
	/// Applies the night or light palette to every panel, text and button according to the
	/// "NightMode" preference (1 means night). It calls SetOptionButtons last so the tab colours
	/// are set on top of the general button colours.
	/// </summary>
	public void SetControlsColor() {
		int nightMode = PlayerPrefs.GetInt ("NightMode");
		if (nightMode == 1) { // Night Mode
			gameObject.GetComponent<Image> ().color = Common.colorNight;
			englishScrollView.GetComponent<Image> ().color = Common.colorNight;
			questionsScrollView.GetComponent<Image> ().color = Common.colorNight;
			questionScrollView.GetComponent<Image> ().color = Common.colorNight;
			answerOptionsPanel.GetComponent<Image> ().color = Common.colorNight;
			noteScrollView.GetComponent<Image> ().color = Common.colorNight;
			playPanel.GetComponent<Image> ().color = Common.colorNight;
			returnButton.GetComponent<Image> ().sprite = Resources.Load("narrow_white", typeof(Sprite)) as Sprite;
			Common.ResetAlpha (returnButton, 0.5f);
			Common.ResetAlpha (settingsButton, 0.5f);
			headerText.GetComponent<Text> ().color = Common.colorTextWhite;
			scoreText.GetComponent<Text> ().color = Common.colorTextWhite;
			englishText.GetComponent<Text> ().color = Common.colorTextWhite;
			questionsText.GetComponent<Text> ().color = Common.colorTextWhite;
			questionText.GetComponent<Text> ().color = Common.colorTextWhite;
			noteText.GetComponent<Text> ().color = Common.colorTextWhite;
			downloadProgressText.GetComponent<Text> ().color = Common.colorTextWhite;
			Common.ResetTextAlpha (headerText.GetComponent<Text> (), 0.7f);
			Common.ResetTextAlpha (englishText.GetComponent<Text> (), 0.7f);
			settingsButton.GetComponent<Image>().sprite = Resources.Load("menu1", typeof(Sprite)) as Sprite;
			downloadProgressSlider.GetComponentInChildren<Image>().color = Common.colorTextWhite;
			downloadProgressSlider.GetComponent<Slider>().fillRect.GetComponentInChildren<Image>().color = Color.green;
			exerciseSlider.GetComponentInChildren<Image>().color = Common.colorTextWhite;
			exerciseSlider.GetComponent<Slider>().fillRect.GetComponentInChildren<Image>().color = Color.green;
			recorderButton.GetComponentInChildren<Text>().color = Common.colorTextWhite;
			recordPlayButton.GetComponentInChildren<Text>().color = Common.colorTextWhite;
			recorderImage.GetComponent<Image>().sprite = Resources.Load("recorder2", typeof(Sprite)) as Sprite;
			Common.ResetTextAlpha (englishButton.GetComponentInChildren<Text> (), 0.5f);
			Common.ResetTextAlpha (questionsButton.GetComponentInChildren<Text> (), 0.5f);
			Common.ResetTextAlpha (noteButton.GetComponentInChildren<Text> (), 0.5f);
			Common.ResetTextAlpha(recorderButton.GetComponentInChildren<Text>(), 0.7f);
			Common.ResetTextAlpha(recordPlayButton.GetComponentInChildren<Text>(), 0.7f);
			Common.ResetAlpha(recorderImage, 0.7f);
			Common.ResetAlpha(playButton, 0.5f);
			Common.ResetAlpha(lastExerciseButton, 0.5f);
			Common.ResetAlpha(nextExerciseButton, 0.5f);
			Common.ResetAlpha(lastSentenceButton, 0.5f);
			Common.ResetAlpha(nextSentenceButton, 0.5f);
			noteInputField.GetComponent<Image> ().color = Common.colorNight;
			noteInputField.GetComponent<InputField>().placeholder.GetComponentInChildren<Text> ().color = Common.colorTextWhite;
			noteInputField.GetComponent<InputField>().textComponent.GetComponent<Text> ().color = Common.colorTextWhite;
			allNoteButton.GetComponent<Image>().color = Common.colorNight;
			noteSyncButton.GetComponent<Image>().color = Common.colorNight;
			noteEditButton.GetComponent<Image> ().color = Common.colorNight;
			Common.ResetTextAlpha (allNoteButton.GetComponentInChildren<Text>(), 0.5f);
			Common.ResetTextAlpha (noteSyncButton.GetComponentInChildren<Text>(), 0.5f);
			Common.ResetTextAlpha (noteEditButton.GetComponentInChildren<Text>(), 0.5f);
		} else { // Light Mode
			gameObject.GetComponent<Image> ().color = Common.colorReadingBG;
			englishScrollView.GetComponent<Image> ().color = Common.colorReadingBG;
			questionsScrollView.GetComponent<Image> ().color = Common.colorReadingBG;
			noteScrollView.GetComponent<Image> ().color = Common.colorReadingBG;
			questionScrollView.GetComponent<Image> ().color = Common.colorReadingBG;
			answerOptionsPanel.GetComponent<Image> ().color = Common.colorReadingBG;
			playPanel.GetComponent<Image> ().color = Common.colorReadingBG;
			returnButton.GetComponent<Image> ().sprite = Resources.Load("narrow_pink", typeof(Sprite)) as Sprite;
			Common.ResetAlpha (returnButton, 1f);
			Common.ResetAlpha (settingsButton, 1f);
			headerText.GetComponent<Text> ().color = Common.colorTextPink;
			scoreText.GetComponent<Text> ().color = Common.colorTextPink;
			englishText.GetComponent<Text> ().color = Common.colorDefaultText;
			questionsText.GetComponent<Text> ().color = Common.colorTextPink;
			questionText.GetComponent<Text> ().color = Common.colorTextPink;
			noteText.GetComponent<Text> ().color = Common.colorTextPink;
			downloadProgressText.GetComponent<Text> ().color = Common.colorTextPink;
			Common.ResetTextAlpha (headerText.GetComponent<Text> (), 1f);
			Common.ResetTextAlpha (englishText.GetComponent<Text> (), 0.76f);
			settingsButton.GetComponent<Image>().sprite = Resources.Load("menu2", typeof(Sprite)) as Sprite;
			downloadProgressSlider.GetComponentInChildren<Image>().color = Common.colorTextPink;
			downloadProgressSlider.GetComponent<Slider>().fillRect.GetComponentInChildren<Image>().color = Common.colorPartYellow;
			exerciseSlider.GetComponentInChildren<Image>().color = Common.colorTextPink;
			exerciseSlider.GetComponent<Slider>().fillRect.GetComponentInChildren<Image>().color = Common.colorPartYellow;
			recorderButton.GetComponentInChildren<Text>().color = Common.colorTextPink;
			recordPlayButton.GetComponentInChildren<Text>().color = Common.colorTextPink;
			recorderImage.GetComponent<Image>().sprite = Resources.Load("recorder1", typeof(Sprite)) as Sprite;
			Common.ResetTextAlpha (englishButton.GetComponentInChildren<Text> (), 1f);
			Common.ResetTextAlpha (questionsButton.GetComponentInChildren<Text> (), 1f);
			Common.ResetTextAlpha (noteButton.GetComponentInChildren<Text> (), 1f);
			Common.ResetTextAlpha(recorderButton.GetComponentInChildren<Text>(), 1f);
			Common.ResetTextAlpha(recordPlayButton.GetComponentInChildren<Text>(), 1f);
			Common.ResetAlpha(recorderImage, 1f);
			Common.ResetAlpha(playButton, 1f);
			Common.ResetAlpha(lastExerciseButton, 1f);
			Common.ResetAlpha(nextExerciseButton, 1f);
			Common.ResetAlpha(lastSentenceButton, 1f);
			Common.ResetAlpha(nextSentenceButton, 1f);
			noteInputField.GetComponent<Image> ().color = Color.white;
			noteInputField.GetComponent<InputField>().placeholder.GetComponentInChildren<Text> ().color = Common.colorTextBlack;
			noteInputField.GetComponent<InputField>().textComponent.GetComponent<Text> ().color = Common.colorTextBlack; ;
			allNoteButton.GetComponent<Image>().color = Common.colorTextPink;
			noteSyncButton.GetComponent<Image>().color = Common.colorTextPink;
			noteEditButton.GetComponent<Image> ().color = Common.colorTextPink;
			Common.ResetTextAlpha (allNoteButton.GetComponentInChildren<Text>(), 0.5f);
			Common.ResetTextAlpha (noteSyncButton.GetComponentInChildren<Text>(), 1f);
			Common.ResetTextAlpha (noteEditButton.GetComponentInChildren<Text>(), 1f);
		}
		SetOptionButtons ();
	}

	/// <summary>
	/// GetKey's value is the number of questions already answered correctly for this paper. The
	/// badge shows once that reaches questions.Count, which also happens when a paper has no
	/// questions, since 0 &gt;= 0.
	/// </summary>
	private void ShowComopletedImage() {
		int countCompleted = PlayerPrefs.GetInt(GetKey());
		if (countCompleted >= questions.Count) {
			completedImage.SetActive(true);
		} else {
			completedImage.SetActive(false);
		}
	}

	/// <summary>
	/// For example, degree "Junior" and paperIndex 4 give "ListeningExerciseJunior4".
	/// </summary>
	private string GetKey() {
		return display + degree + paperIndex.ToString();
	}

	/// <summary>
	/// Entry point of the screen. It records the start time and score, claims gameManager.display,
	/// lays out and resets the controls, then slides the panel in from the left. The headers and
	/// the audio choice follow in the tween callback.
	/// </summary>
	public void PlayInAnimation() {
		startTime = DateTime.Now;
		scoreIn = PlayerPrefs.GetInt ("Score");
		gameManager.display = display;
		StopBackgroundMusic ();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		HideUIControls ();
		InitOptionButtonPositions ();
		InitAudioControlButtonSize ();
		// InitParams must come before SetControlsColor and SetScrollViewsVisibility because it
		// resets option to "English", which those two read.
		InitParams ();
		SetControlsColor ();
		settingsButton.SetActive (false);
		downloadProgressText.SetActive (false);
		downloadProgressSlider.SetActive (false);
		SetScrollViewsVisibility ();
		gameManager.HideBannerAd();
		gameManager.SetRecorderAlpha();
		gameManager.AdjustRecordControlsPosition ();
		gameObject.SetActive (true);
		// Captured only after the panel is activated, for later use as shake origins.
		positionQuestionScrollView = questionScrollView.transform.position;
		positionQuestionsScrolllView = questionsScrollView.transform.position;

		Vector2 startPosition = new Vector2 (-Screen.width/2, Screen.height/2);
	    gameObject.transform.position = startPosition;
	    gameObject.GetComponent<RectTransform> ().DOMoveX (Screen.width / 2, 0.3f).OnComplete (() => {
			SetTexts ();
			SetScoreText ();
			PlayHeadersInAnimation ();
			PlayScrollViewInAnimation();
		});
	}

	/// <summary>
	/// Starts the play panel just below the screen and moves it up until its bottom edge meets the
	/// screen bottom, with its centre at half its height.
	/// </summary>
	public void PlayPlayPanelInAnimation() {
		playPanel.SetActive (true);
		float heightPlayPanel = playPanel.GetComponent<RectTransform> ().rect.height;
		Vector2 startPosition = new Vector2 (Screen.width / 2, - heightPlayPanel / 2);
		Vector2 endPosition = new Vector2 (Screen.width / 2, heightPlayPanel / 2);
		playPanel.transform.position = startPosition;
		playPanel.GetComponent<RectTransform> ().DOMove(endPosition, Common.durationGameControlsInAnimation);
	}

	public void PlayRecordButtonsInAnimation() {
	}

	/// <summary>
	/// Pops the settings button in from zero scale with an overshooting ease.
	/// </summary>
	public void PlaySettingsButtonInAnimation() {
		Common.SetControlSize (settingsButton, Screen.width / 9f);
		settingsButton.SetActive (true);
		settingsButton.transform.localScale = new Vector2 (0f, 0f);
		settingsButton.GetComponent<RectTransform> ().DOScale (1f, 0.8f).SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Moves the transcript view to the horizontal centre, then picks the audio source in the
	/// callback. Papers below CourseLockedFrom use a bundled resource; others use a cached file or
	/// are downloaded. For example, with CourseLockedFrom 3, papers 0 to 2 are bundled.
	/// </summary>
	private void PlayScrollViewInAnimation() {
		Vector2 pos1 = new Vector2 ((int)Screen.width / 2, englishScrollView.transform.position.y);
		Vector2 pos2 = new Vector2 (pos1.x, -Screen.height / 2);
		englishScrollView.GetComponent<RectTransform> ().DOMove (pos1, 0.3f).SetEase(Ease.OutSine).OnComplete (() => {
			PlayPlayPanelInAnimation();
			PlayRecordButtonsInAnimation();
			PlaySettingsButtonInAnimation();
			int courseLockedFrom = PlayerPrefs.GetInt("CourseLockedFrom");
			// A stored value of 0 (the PlayerPrefs default) is treated as 1, so at least paper 0
			// counts as bundled.
			if (courseLockedFrom == 0) {
				courseLockedFrom = 1;
			}
			if (paperIndex <= courseLockedFrom - 1) {
				updateValid = true;
				SetExerciseText ();
				Common.ResetScrollPosition (englishScrollView);
				PlayCourseAudio ();
			} else {
				string name = display + degree + paperIndex;
				// For example, "ListeningExercise" + "Junior" + 4 becomes "ListeningJunior4", the
				// name used for cached audio.
				name = name.Replace ("Exercise", string.Empty);
				string pathLocal = Common.GetAudioLocalPath (name);
				if (File.Exists (pathLocal)) {
					updateValid = true;
					SetExerciseText ();
					Common.ResetScrollPosition (englishScrollView);
					PlayCourseAudioFromLocal (name);
				} else {
					downloadProgressText.SetActive (true);
					downloadProgressSlider.SetActive (true);
					// With no network, the progress bar stays visible and a message shows for 4
					// seconds. On mobile data the download waits for the TipDownload prompt; only
					// other connections start it at once.
					if (Application.internetReachability == NetworkReachability.NotReachable) {
						string message = "无法连接到网络，下载音频失败，\n请检查网络连接。";
						Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 4.0f);
					} else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
						TipDownload tipDownload = gameManager.tipDownloadPanel.GetComponent<TipDownload>();
						tipDownload.gameManager = gameManager;
						tipDownload.Show ();
					} else {
						DownloadCourseAudio ();
					}
				}
			}
		});
	}


	/// <summary>
	/// Callback for the download coroutine. It hides the progress UI, enables the per-frame updates
	/// and plays from the downloaded data.
	/// </summary>
	private void PlayAfterDownload(WWW www) {
		updateValid = true;
		downloadProgressText.SetActive (false);
		downloadProgressSlider.SetActive (false);
		SetExerciseText ();
		Common.ResetScrollPosition (englishScrollView);
		PlayCourseAudioFromWWW (www);
	}

	public void PlayCourseAudioFromLocal(string name) {
		playButton.GetComponent<Image> ().sprite = Resources.Load("pausecourse", typeof(Sprite)) as Sprite;
		string url = "file:///" + Common.GetAudioLocalPath(name);
		gameManager.GetComponent<Network> ().GetFromWWW (url, PlayCourseAudioFromWWW);
	}

	/// <summary>
	/// Decodes the response as MPEG into the shared course AudioSource and starts it at full
	/// volume. An empty response returns early, and any exception is caught with nothing done,
	/// leaving the source as it was.
	/// </summary>
	private void PlayCourseAudioFromWWW(WWW www) {
		try {
			if (www.bytes.Length == 0) return;
			gameManager.audioCourse.SetActive (true);
			AudioSource audioSource = gameManager.audioCourse.GetComponent<AudioSource> ();
			audioSource.volume = 1;
			AudioClip audio = www.GetAudioClip(false, false, AudioType.MPEG);
			audioSource.clip = audio;
			audioSource.PlayDelayed(0);
		} catch (Exception) {
		}
    }

	public void DownloadCourseAudio() {
		DownloadCourseAudio (paperIndex);
	}

	/// <summary>
	/// isDownloading is set before the coroutine starts, so Update shows progress from the next
	/// frame.
	/// </summary>
	private void DownloadCourseAudio(int index) {
		isDownloading = true;
		StartCoroutine (GetFromWWWCoroutine(index, PlayAfterDownload));
    }

	/// <summary>
	/// Builds the download name from the current paperIndex field, lower-cased, so
	/// "ListeningJunior4" is requested as "listeningjunior4". The callback runs before
	/// gameManager.SaveAudio, and the request is disposed and the field cleared after both.
	/// </summary>
	IEnumerator GetFromWWWCoroutine(int index, Action<WWW> callback = null)
	{
		string exerciseName = display + degree + paperIndex;
		exerciseName = exerciseName.Replace ("Exercise", string.Empty);
		string url = Common.GetListeningExerciseUrl(exerciseName.ToLower ());
		wwwDownload = new WWW (url);
		yield return wwwDownload;
		isDownloading = false;
		if (callback != null) {
			callback (wwwDownload);
		}
		gameManager.SaveAudio (wwwDownload, exerciseName);
		wwwDownload.Dispose ();
		wwwDownload = null;
    }

	/// <summary>
	/// Shows the full transcript and applies the reading font and size from preferences, falling
	/// back to Common.fonts[0] and Common.fontSizes[1] when they are unset. The review list gets
	/// the same font and size.
	/// </summary>
	public void SetExerciseText() {
		englishText.GetComponent<Text> ().text = textOfEnglish;
		string readingFont = PlayerPrefs.GetString("ReadingFont");
		if (readingFont == string.Empty) {
			readingFont = Common.fonts[0];
		}
		string fontSize = PlayerPrefs.GetString("FontSize");
		if (fontSize == string.Empty) {
			fontSize = Common.fontSizes[1];
		}
		int size = Common.GetEnglishFontSize(readingFont, fontSize);
		Common.SetFontSizeByPixel(questionsText, size);
		questionsText.GetComponent<Text> ().font = Common.GetFontText(readingFont).GetComponent<Text> ().font;
		Common.SetFontSizeByPixel(englishText, size);
		englishText.GetComponent<Text> ().font = Common.GetFontText(readingFont).GetComponent<Text> ().font;
    }

	/// <summary>
	/// Plays a bundled clip by resource name and keeps the screen awake during playback.
	/// </summary>
	private void PlayCourseAudio() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		playButton.GetComponent<Image> ().sprite = Resources.Load("pausecourse", typeof(Sprite)) as Sprite;
		string nameAudio = "ListeningExerciseAudio/Listening" + degree + paperIndex;
		Common.PlayCourseAudio (nameAudio);
    }

	/// <summary>
	/// Mirrors the request's 0–1 progress into the label and slider. For example, 0.437 shows "44%"
	/// after Mathf.Round(43.7).
	/// </summary>
	private void UpdateDownloadProgess() {
		if (!isDownloading)
			return;
		float progress = wwwDownload.progress;
		downloadProgressText.GetComponent<Text>().text = "下载进度：" + Mathf.Round(progress * 100) + "%";
		downloadProgressSlider.GetComponent<Slider>().value = progress;
	}

	/// <summary>
	/// Refreshes every 100th frame. totalTime is taken once, as the clip length rounded down, so a
	/// 187.6-second clip gives 187; the slider is then time / totalTime.
	/// </summary>
	private void UpdateExerciseSlider() {
		if (!updateValid)
			return;
		countSliderUpdate++;
		if (countSliderUpdate < 100)
			return;
		countSliderUpdate = 0;
		float timeNow = gameManager.audioCourse.GetComponent<AudioSource> ().time;
		if (totalTime == 0 && gameManager.audioCourse.GetComponent<AudioSource> ().clip != null) {
			totalTime = Mathf.Floor(gameManager.audioCourse.GetComponent<AudioSource> ().clip.length);
		}
		percent = timeNow / totalTime;
		exerciseSlider.GetComponent<Slider>().value = percent;
    }

	/// <summary>
	/// Runs every frame once totalTime is known. Since totalTime is rounded down, the end fires up
	/// to a second before the clip finishes. Mode 0 stops and rewinds, mode 1 rewinds and keeps
	/// playing, and any other mode goes to the next exercise when its audio is cached, otherwise it
	/// stops.
	/// </summary>
	private void UpdateOnPlayEnd() {
		if (!updateValid)
			return;
		if (totalTime == 0) {
			return;
		}
		if (gameManager.audioCourse.GetComponent<AudioSource> ().time >= totalTime) {
			int courseAudioPlayMode = PlayerPrefs.HasKey ("CourseAudioPlayMode") ? PlayerPrefs.GetInt ("CourseAudioPlayMode") : 0;
			if (courseAudioPlayMode == 0) {
				StopAudio ();
			} else if (courseAudioPlayMode == 1) {
				updateValid = true;
				gameManager.audioCourse.GetComponent<AudioSource> ().time = 0f;
				exerciseSlider.GetComponent<Slider>().value = 0f;
			} else {
				bool isNextExerciseHasAudio = IsNextExerciseHasAudio();
				if (!isNextExerciseHasAudio) {
					StopAudio ();
				} else {
					OnNextExerciseClick ();
				}
			}
		}
	}

	/// <summary>
	/// Checks only the local cache of the next non-empty paper. On the last paper,
	/// GetForwardPaperIndex returns the current index, so this checks the current paper's file.
	/// </summary>
	private bool IsNextExerciseHasAudio() {
		string[] papers = Common.GetListeningExercisePapers(degree);
		int index = GetForwardPaperIndex (paperIndex, papers);
		string name = display + degree + index;
		name = name.Replace("Exercise", string.Empty);
		string pathLocal = Common.GetAudioLocalPath (name);
		if (File.Exists (pathLocal)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// On platforms other than Android and iPhone, adds an entry two seconds after the entry under
	/// Common.GetMaxKeyFromDict's key and prints dict below the transcript in the same
	/// "offset-seconds," format the timings section uses. For example, from {6: 0} with key 6
	/// returned, it adds 7 at 2 and prints "6-0,7-2".
	/// </summary>
	private void ShowHighlightInfo() {
		if (Common.IsAndroid () || Common.IsIPhone ()) {
			return;
		}
		int count = Common.GetMaxKeyFromDict(dict);
        dict.Add(count + 1, dict[count] + 2f);
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<int, float> keyValuePair in dict)
        {
			sb.Append(keyValuePair.Key + "-" + keyValuePair.Value + ",");
        }
        // Drops the trailing comma left by the loop.
        sb = sb.Remove(sb.Length - 1, 1);
		englishText.GetComponent<Text> ().text = textOfEnglish + "\n\n" + sb.ToString();
	}

	/// <summary>
	/// Every 10th frame, while recorder playback is not running, finds the sentence for the current
	/// whole second and redraws the transcript with it coloured. A result below zero from the
	/// lookup leaves the text unchanged.
	/// </summary>
	private void UpdateExerciseText() {
		if (positions.Count == 0)
			return;
		if (!updateValid)
			return;
		countTextUpdate++;
		if (countTextUpdate < 10)
			return;
		countTextUpdate = 0;
		if (gameManager.audioRecorder.GetComponent<AudioSource> ().isPlaying) {
			return;
		}
		float timeNow = gameManager.audioCourse.GetComponent<AudioSource> ().time;
		// Common.GetIndexInSequence's result minus one is used as the sentence index into seconds
		// and positions.
		int index = Common.GetIndexInSequence ((int)timeNow, seconds) - 1;
		if (index < 0) {
			return;
		}
		currentHeightlightIndex = index;
		string text = GetHighlightedText (index);
		englishText.GetComponent<Text> ().text = text;
	}

	/// <summary>
	/// Wraps the text from positions[index] up to positions[index + 1] in a rich-text colour tag,
	/// green in night mode and amber otherwise, so index + 1 must be a valid entry. For example,
	/// positions [0, 25] and index 0 colour the first 25 characters.
	/// </summary>
	public string GetHighlightedText(int index) {
		int nightMode = PlayerPrefs.GetInt ("NightMode");
		string color = (nightMode == 1) ? "00ff00ff" : "ffca00ff";
		string left = "<color=#" + color + ">";
		int pos1 = positions[index] ;
		int pos2 = positions[index + 1] ;
		int length = pos2 - pos1;
		sbEnglishText.Remove(0, sbEnglishText.Length);
		string textNew = string.Empty;
		// When the span reaches the last character or beyond, the plain transcript is returned.
		if (pos1 + length <= textOfEnglish.Length - 1) {
			// The closing tag is inserted first, at the higher offset, so inserting the opening
			// tag does not shift where it goes.
			sbEnglishText.Append(textOfEnglish).Insert(pos1 + length, "</color>").Insert(pos1, left);
			textNew = sbEnglishText.ToString();
        } else {
			textNew = textOfEnglish;
		}
		return textNew;
    }

	/// <summary>
	/// Seeks to the slider's fraction of totalTime. For example, 0.5 of 180 seconds seeks to 90. It
	/// is ignored until totalTime is known.
	/// </summary>
	public void OnExerciseSliderValueChanged() {
		if (totalTime == 0) {
			return;
		}
		float percent = exerciseSlider.GetComponent<Slider>().value;
		float timeNew = (totalTime * percent);
		gameManager.audioCourse.GetComponent<AudioSource> ().time = timeNew;
	}

    /// <summary>
    /// The click sound plays even when the tab is already selected. Returning to the transcript
    /// also restores the play panel and settings button that the other tabs hid.
    /// </summary>
    public void OnEnglishClick() {
		Common.PlaySoundAudio ("button_click");
		if (option == "English")
			return;
		option = "English";
		SetControlsColor ();
		SetScrollViewsVisibility ();
		playPanel.SetActive (true);
		PlaySettingsButtonInAnimation ();
		gameManager.AdjustRecordControlsPosition ();
		ShowComopletedImage ();
	}

	/// <summary>
	/// Resumes the quiz at the stored count of correct answers, or shows the full review when all
	/// are done. Clicks are ignored during a download.
	/// </summary>
	public void OnQuestionsClick() {
		Common.PlaySoundAudio ("button_click");
		if (isDownloading)
			return;
		if (option == "Questions")
			return;
		option = "Questions";
		SetControlsColor ();
		SetScrollViewsVisibility ();
		playPanel.SetActive (true);
		settingsButton.SetActive (false);
		gameManager.AdjustRecordControlsPosition ();
		int countCompleted = PlayerPrefs.GetInt (GetKey());
		if (countCompleted >= questions.Count) {
			ShowCompletedQuestions ();
		} else {
			currentQuestionIndex = countCompleted;
			EnterQuestionIndex();
		}
	}

	/// <summary>
	/// Sets up one question. InitAnswerOptions must run before the formatting and button creation
	/// because both read answerOptionsCurrentIndex.
	/// </summary>
	private void EnterQuestionIndex() {
		isCurrentIndexCompleted = false;
		questionText.SetActive (false);
		currentQuestion = questions [currentQuestionIndex];
		Common.ResetScrollPosition (questionScrollView);
		InitAnswerOptions ();
		string answer = answers [currentQuestionIndex];
		questionText.GetComponent<Text> ().text = GetFormattedQuestionText (currentQuestion);
		Common.SetFontSizeByPixel (questionText, Common.readingFontSize);
		AddAnswerOptionButtons ();
		PlayQuestionScrollViewInAnimation ();
	}

	private void ShowCompletedQuestions() {
		questionScrollView.SetActive (false);
		answerOptionsPanel.SetActive (false);
		questionsScrollView.SetActive (true);
		string text = GetQuestionsText ();
		questionsText.GetComponent<Text> ().text = text;
		Common.SetFontSizeByPixel (questionsText, Common.readingFontSize);
	}

	/// <summary>
	/// Lays out one button per option in two columns, with rows = ceil(count / 2); for example, 3
	/// options give 2 rows with one button in the second. Buttons are panelWidth / 3.5 wide and
	/// panelHeight / 4 high with equal gaps. With a 700x400 panel and 2 rows: 200x100 buttons,
	/// horizontal gap (700 - 400) / 3 = 100, vertical gap (400 - 200) / 3 ≈ 66.7.
	/// </summary>
	public void AddAnswerOptionButtons() {
		ClearAnswerOptionButtons ();
		int count = answerOptionsCurrentIndex.Count;
		int colCount = 2;
		int rowCount = count / colCount + 1;
		if (count % colCount == 0) {
			rowCount = count / colCount;
		}
		positionsAnswerOptionButton.Clear ();
		float panelWidth = answerOptionsPanel.GetComponent<RectTransform>().rect.width;
		float panelHeight = answerOptionsPanel.GetComponent<RectTransform>().rect.height;
		float buttonWidth = panelWidth / 3.5f;
		float buttonHeight = panelHeight / 4;
		float widthGap = (panelWidth - buttonWidth * colCount) / (colCount + 1);
		float heightGap = (panelHeight - buttonHeight * rowCount) / (rowCount + 1);
		for (int i = 0; i < rowCount; i++) {
			List<GameObject> list = new List<GameObject> ();
			List<Vector2> positionList = new List<Vector2>();
            for (int j = 0; j < colCount; j++) {
				int index = i * colCount + j;
				if (index + 1 > count) continue;
				// Each instance starts hidden until PlayAnswerOptionButtonsInAnimation. The option
				// letter is the first character of the normalized option line.
				GameObject obj = Instantiate (answerOptionButton);
				obj.SetActive (false);
				EventTriggerListener.Get(obj.gameObject).onClick = OnButtonClick;
                obj.transform.SetParent(answerOptionsPanel.transform, false);
				obj.GetComponent<AnswerOptionButton> ().gameManager = gameManager;
				obj.GetComponent<AnswerOptionButton> ().buttons = answerOptionButtons;
				obj.GetComponent<AnswerOptionButton> ().option = answerOptionsCurrentIndex [index].Substring (0, 1);
				obj.GetComponent<AnswerOptionButton> ().row = i;
				obj.GetComponent<AnswerOptionButton> ().col = j;
				obj.GetComponent<AnswerOptionButton> ().SetImage ();
				obj.GetComponent<AnswerOptionButton> ().SetText ();
				list.Add (obj);
				RectTransform rect = obj.GetComponent<RectTransform>();
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
				rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, widthGap + (buttonWidth + widthGap) * j, buttonWidth);
				rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightGap + (buttonHeight + heightGap) * i, buttonHeight);
				// The world position is read right after layout. This is the resting point the
				// entrance and shake tweens return to.
				positionList.Add (obj.transform.position);
			}
			answerOptionButtons.Add (list);
			positionsAnswerOptionButton.Add (positionList);
        }
	}

	/// <summary>
	/// Moves every button to the mirror of its resting y (below the screen when that y is
	/// positive), then tweens them back with rows starting 0.25 s apart. It reads
	/// answerOptionButtons[0][0], so at least one button must exist.
	/// </summary>
	public void PlayAnswerOptionButtonsInAnimation() {
		float heightScreen = Screen.height / 3;
		float height = answerOptionButtons[0][0].GetComponent<RectTransform> ().rect.height;
		for (int i = 0; i < answerOptionButtons.Count; i++) {
			List<GameObject> list = answerOptionButtons [i];
			for (int j = 0; j < list.Count; j++) {
				list [j].transform.position = new Vector2 (positionsAnswerOptionButton[i][j].x, -positionsAnswerOptionButton[i][j].y);
			}
		}
		Sequence sequence = DOTween.Sequence ();
		for (int i = 0; i < answerOptionButtons.Count; i++) {
			List<GameObject> list = answerOptionButtons [i];
			for (int j = 0; j < list.Count; j++) {
				list [j].SetActive (true);
				var tween = list[j].GetComponent<RectTransform> ().DOMove (positionsAnswerOptionButton[i][j], 0.5f).SetEase (Ease.OutQuart);
				sequence.Insert (i * 0.25f , tween);
			}
		}
	}

	public void PlayQuestionScrollViewInAnimation() {
		questionText.SetActive (true);
		Common.ResetTextAlpha(questionText.GetComponent<Text>(), 1f);
		PlayAnswerOptionButtonsInAnimation ();
	}

	/// <summary>
	/// Cuts the current question at each line break followed by a letter from A to F and a period.
	/// Each option is normalized so it starts with a capital and has a space after the period; for
	/// example, "a.the park" becomes "a. the park" and then "A. the park". Each option must be at
	/// least three characters long for the Substring check.
	/// </summary>
	private void InitAnswerOptions() {
		answerOptionsCurrentIndex.Clear ();
		Regex regex = new Regex (@"\n[A-F]\.");
		MatchCollection matches = regex.Matches(currentQuestion);
		string answerOption = string.Empty;
		for (int i = 0; i < matches.Count; i++) {
			if (i < matches.Count - 1) {
				answerOption = currentQuestion.Substring(matches [i].Index, matches [i + 1].Index - matches [i].Index).Trim();
			} else {
				answerOption = currentQuestion.Substring(matches [i].Index).Trim();
			}
			answerOption = answerOption.Substring (0, 1).ToUpper () + answerOption.Substring (1);
			if (answerOption.Substring (2, 1) != " ") {
				answerOption = answerOption.Insert (2, " ");
			}
			answerOptionsCurrentIndex.Add (answerOption);
		}
	}

	/// <summary>
	/// Keeps the stem before "\nA.", drops everything before its first capital letter (such as the
	/// question number), turns line breaks into blank lines with a tab, and adds a 1-based heading
	/// plus the normalized options. The whole result is wrapped in the English text colour. A
	/// missing "\nA." makes IndexOf return -1 and Substring throw.
	/// </summary>
	public string GetFormattedQuestionText(string question) {
		string text = question.Substring (0, question.IndexOf ("\nA."));
		Regex regex = new Regex (@"[A-Z]");
		Match match = regex.Match (text);
		text = text.Substring (match.Index).Trim().Replace("\n", "\n\n\t");
		string strText = "\n第 " + (currentQuestionIndex + 1) + " 题：\n\n\t" + text;
		for (int i = 0; i < answerOptionsCurrentIndex.Count; i++) {
			strText += "\n\n\t" + answerOptionsCurrentIndex[i];
		}
		string englishColor = Common.GetEnglishColor ();
		strText = "<color=#" + englishColor + ">" + strText + "</color>";
		return strText;
    }

	/// <summary>
	/// Review form of a question: it builds and normalizes the options the same way as
	/// InitAnswerOptions, and colours red the option whose text after the period equals the stored
	/// answer.
	/// </summary>
	private string GetFormattedQuestionText(int index, string question, string answer) {
		string text = question.Substring (0, question.IndexOf ("\nA."));
		Regex regex = new Regex (@"[A-Z]");
		Match match = regex.Match (text);
		text = text.Substring (match.Index).Trim().Replace("\n", "\n\n\t");
		text = "第 " + (index + 1) + " 题：\n\n\t" + text;
		regex = new Regex (@"\n[A-F]\.");
		MatchCollection matches = regex.Matches(question);
		StringBuilder sb = new StringBuilder ();
		sb.Append (text + "\n\n");
		string answerOption = string.Empty;
		for (int i = 0; i < matches.Count; i++) {
			if (i < matches.Count - 1) {
				answerOption = question.Substring(matches [i].Index, matches [i + 1].Index - matches [i].Index).Trim();
			} else {
				answerOption = question.Substring(matches [i].Index).Trim();
			}
			answerOption = answerOption.Substring (0, 1).ToUpper () + answerOption.Substring (1);
			if (answerOption.Substring (2, 1) != " ") {
				answerOption = answerOption.Insert (2, " ");
			}
			if (answerOption.Split (new char[] { '.' }) [1].Trim () == answer) {
				answerOption = "<color=#ff0000ff>" + answerOption + "</color>";
			}
			sb.Append ("\t" + answerOption + "\n\n");
		}
		return sb.ToString ().Trim();
    }

	/// <summary>
	/// After a correct answer, further clicks on this question are ignored. A wrong pick toggles
	/// the button, shakes it and applies the penalty. A correct pick fades the button's image, then
	/// either fades it out (fast mode) or enlarges it, flies it to the question view and marks the
	/// chosen option in the question text before fading.
	/// </summary>
	private void OnButtonClick(GameObject go) {
		if (isCurrentIndexCompleted) {
			return;
		}
		Common.PlaySoundAudio ("word_select");
		go.GetComponent<AnswerOptionButton> ().SwitchSelect ();
		string optionSelected = go.GetComponent<AnswerOptionButton> ().option;
		if (!IsOptionSelectedCorrect (optionSelected)) {
			ShakeSelectedButton (go);
			PlayNewScoreAnimationOnWrongSelect (go);
		} else {
			isCurrentIndexCompleted = true;
			float duration = 0.5f;
			go.GetComponentInChildren<Text>().color = Common.colorPartYellow;
			go.GetComponent<Image>().DOFade(0f, duration).OnComplete(() => {
				int fastMode = PlayerPrefs.GetInt("FastMode");
				if (fastMode == 1) {
					FadeOutSelectedButton(go);
				} else {
					go.transform.localScale = go.transform.localScale * 1.5f;
					// Only one fly-to-question tween runs at a time; a second correct click that
					// arrives during it gets the enlargement but no move.
					if (isOptionButtonAnimating) {
						return;
					}
					isOptionButtonAnimating = true;
					go.GetComponent<RectTransform>().DOMove(questionScrollView.transform.position, 0.5f).OnComplete(() => {
						isOptionButtonAnimating = false;
						string strQuestion = GetFormattedQuestionText(currentQuestion);
						string strAnswer = GetCorrctAnswer(optionSelected);
						// The text from GetCorrctAnswer is the full normalized option line, so
						// Replace colours that line inside the formatted question.
						strQuestion = strQuestion.Replace(strAnswer, "<color=#ffc700ff>" + strAnswer + "</color>");
						questionText.GetComponent<Text>().text = strQuestion;
						FadeOutSelectedButton(go);
					});
				}
			});
		}
	}

	/// <summary>
	/// Finds the option whose text after the period equals the stored answer and compares its
	/// letter with the selection. For example, answer "the park" with options "A. the bank" and "B.
	/// the park" makes "B" correct. If no option matches, optionCorrect stays empty and no letter
	/// matches it.
	/// </summary>
	private bool IsOptionSelectedCorrect(string optionSelected) {
		string answer = answers[currentQuestionIndex];
		string optionCorrect = string.Empty;
		for (int i = 0; i < answerOptionsCurrentIndex.Count; i++) {
			string[] array = answerOptionsCurrentIndex[i].Split(new char[] { '.' });
			if (array [1].Trim () == answer) {
				optionCorrect = array [0].ToUpper ().Trim ();
				break;
			}
		}
		if (optionCorrect == optionSelected) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fades the button text, hides it, plays the burst and letter effects outside fast mode,
	/// awards points on a first-time answer and fades the other options. Then the question text
	/// fades over 1.5 s before the next question. FirstAccessLevelIndex runs before the index is
	/// advanced and saved, so it compares the answered question with the old stored count.
	/// </summary>
	private void FadeOutSelectedButton(GameObject go) {
		int fastMode = PlayerPrefs.GetInt("FastMode");
		float duration = fastMode == 1 ? 0.25f : 0.5f;
		go.GetComponentInChildren<Text>().DOFade(0f, duration).OnComplete(() => {
			go.SetActive(false);
			if (fastMode == 0) {
				string audio = "word_explosion1";
				PlayPentagramAnimation(go, 20, audio, null);
				PlayLetterAnimation(go, null);
			}
			if (FirstAccessLevelIndex()) {
				PlayNewScoreAnimation(go);
			}
			FadeOutAnswerOptionButtons(go);
			questionText.GetComponent<Text>().DOFade(0f, 1.5f).OnComplete(() => {
				questionText.GetComponent<Text>().text = string.Empty;
				currentQuestionIndex++;
				// Progress is saved as the count of questions answered, which is the index of the
				// next question.
				PlayerPrefs.SetInt (GetKey(), currentQuestionIndex);
				if (currentQuestionIndex < questions.Count) {
					EnterQuestionIndex();
				} else {
					ClearAnswerOptionButtons();
					PlayCompletedQuestionInAnimation();
				}
			});
		});
	}

	/// <summary>
	/// Swaps to the review list of all questions with their answers marked, using the reading font
	/// size from preferences, and scrolls it to the top.
	/// </summary>
	private void PlayCompletedQuestionInAnimation() {
		questionScrollView.SetActive (false);
		answerOptionsPanel.SetActive (false);
		questionsScrollView.SetActive (true);
		string text = GetQuestionsText ();
		questionsText.GetComponent<Text> ().text = text;
		string readingFont = PlayerPrefs.GetString("ReadingFont");
		if (readingFont == string.Empty) {
			readingFont = Common.fonts[0];
		}
		string fontSize = PlayerPrefs.GetString("FontSize");
		if (fontSize == string.Empty) {
			fontSize = Common.fontSizes[1];
		}
		int size = Common.GetEnglishFontSize(readingFont, fontSize);
		Common.SetFontSizeByPixel(questionsText, size);
		questionsScrollView.SetActive (true);
		Common.ResetScrollPosition (questionsScrollView);
	}

	/// <summary>
	/// Joins each question's review form with blank lines and wraps the whole list in one colour
	/// tag in the English text colour.
	/// </summary>
	private string GetQuestionsText() {
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < questions.Count; i++) {
			string question = questions[i];
			string answer = answers[i];
			question = GetFormattedQuestionText(i, question, answer);
			sb.Append (question + "\n\n");
		}
		string text = sb.ToString ().Trim();
		string englishColor = Common.GetEnglishColor ();
		text = "\n<color=#" + englishColor + ">" + text + "</color>";
		return text;
	}

    /// <summary>
    /// Acts only on a first-time answer. A medal is given when exactly 3 papers count as completed
    /// or when every non-empty paper does, and each award increments the PlayerPrefs counter named
    /// after the medal type.
    /// </summary>
    public void PlayMedalAnimation() {
		if (!FirstAccessLevelIndex()) {
			return;
		}
		List<int> completedLevels = GetCompletedLevels();
		string[] papers = Common.GetListeningExercisePapers(degree);
		int totalLevels = 0;
		for (int i = 0; i < papers.Length; i++) {
			if (papers[i] == string.Empty) {
				continue;
			}
			totalLevels++;
		}
		// totalLevels counts only non-empty papers, while GetMedalMessage below receives
		// papers.Length, which includes empty entries.
		if (completedLevels.Count == 3 || completedLevels.Count == totalLevels) {
			Medal medal = gameManager.medalPanel.GetComponent<Medal> ();
			medal.gameManager = gameManager;
			string medalType = GetMedalType ();
			medal.medalType = medalType;
			medal.medalMessage = GetMedalMessage (completedLevels.Count, papers.Length);
			medal.PlayInAnimation ();
			int countMedal = PlayerPrefs.GetInt(medalType);
			PlayerPrefs.SetInt (medalType, ++countMedal);
		}
	}

	/// <summary>
	/// Maps "Junior", "Middle" and "Senior" to "Copper", "Silver" and "Gold". Any other degree
	/// gives an empty string.
	/// </summary>
	private string GetMedalType() {
		string medalType = string.Empty;
		if (degree == "Junior") {
			medalType = "Copper";
		}
		if (degree == "Middle") {
			medalType = "Silver";
		}
		if (degree == "Senior") {
			medalType = "Gold";
		}
		return medalType;
	}

	private string GetDegreeName() {
		string name = string.Empty;
		switch (degree) {
		case "Junior":
			name = "初级听力";
			break;
		case "Middle":
			name = "中级听力";
			break;
		case "Senior":
			name = "高级听力";
			break;
		}
		return name;
	}
		
	/// <summary>
	/// Chooses the half-way or the all-done text. Half uses integer division, so with 7 levels 3
	/// completed counts as half. When neither matches, the message is empty; when both match, as
	/// with countLevel 0 and 0 completed, the all-done text wins.
	/// </summary>
	public string GetMedalMessage(int countCompletedLevels, int countLevel) {
		string medalType = GetMedalType ();
		string degreeName = GetDegreeName ();
		string medalName = Common.GetMedalName (medalType);
		string message = string.Empty;
		if (countCompletedLevels == countLevel / 2) {
			message = string.Format("已完成一半{0}关卡，恭喜您获得{1}勋章一枚！", degreeName, medalName);
		} 
		if (countCompletedLevels == countLevel) {
			message = string.Format("已完成全部{0}关卡，恭喜您获得{1}勋章一枚！", degreeName, medalName);
		}
		return message;
	}

	/// <summary>
	/// Returns 1-based numbers of papers whose stored answered count is at least papers.Length - 1.
	/// For example, with 6 papers, paper i needs a stored count of 5 or more.
	/// </summary>
	private List<int> GetCompletedLevels() {
		string[] papers = Common.GetListeningExercisePapers(degree);
		List<int> completedLevels = new List<int>();
		for (int i = 0; i < papers.Length; i++) {
			string key = display + degree + i;
			int value = PlayerPrefs.GetInt(key);
			if (value >= papers.Length - 1) {
				completedLevels.Add(i + 1);
			}
		}
		return completedLevels;
	}

	/// <summary>
	/// Floats "+ score" from the chosen button to the score label, scaling from 5 to 1 over 2 s and
	/// then shrinking away in 0.7 s. On completion it applies the score through gameManager,
	/// animates the counter from the old score to the new one and destroys the label. The flag lets
	/// only one reward run at a time.
	/// </summary>
	public void PlayNewScoreAnimation(GameObject selectedButton) {
		if (isNewScoreAnimationPlaying) {
			return;
		}
		isNewScoreAnimationPlaying = true;
		Vector2 newSizeDelta = new Vector2 (1.0f, 1.0f) * 5;
		Vector2 endPosition;
        Vector2 newSizeDeltaNormal = newSizeDelta;
		newSizeDeltaNormal = newSizeDelta;
        Sequence q = DOTween.Sequence();
		int newScore = Common.GetListeningExerciseNewScore(degree);
		GameObject newScoreText = Instantiate (this.newScoreText);
		newScoreText.transform.SetParent (gameObject.transform);
		newScoreText.GetComponent<Text> ().color = Common.colorPartYellow;
		newScoreText.transform.position = selectedButton.transform.position;
		newScoreText.transform.localScale = newSizeDelta;
		newScoreText.GetComponent<Text> ().text = "+ " + newScore.ToString ();
		Common.SetFontSize (newScoreText, 0.8f);
		endPosition = this.scoreText.transform.position;
		Tweener tween1 = newScoreText.GetComponent<RectTransform> ().DOMove (endPosition, 2.0f).SetEase (Ease.InOutSine);
		q.Insert(0.0f, tween1);
		tween1 = newScoreText.GetComponent<RectTransform> ().DOScale (1.0f, 2.0f).SetEase (Ease.InOutSine);
		q.Insert(0.0f, tween1);
		tween1 = newScoreText.GetComponent<RectTransform> ().DOScale (0.0f, 0.7f);
		q.Insert(2.0f, tween1);
        q.OnComplete(() => {
			isNewScoreAnimationPlaying = false;
			ScoreText scoreText = this.scoreText.GetComponent<ScoreText> ();
			scoreText.lastScore = PlayerPrefs.GetInt ("Score");
			gameManager.UpdateScore (newScore, false);
			scoreText.score = PlayerPrefs.GetInt ("Score");
			scoreText.PlayScoreAnimation ();
			Destroy (newScoreText);
        });
	}

	/// <summary>
	/// Penalty counterpart of PlayNewScoreAnimation. It runs only on a first-time answer and once
	/// per button, using the button's wrongSelected flag. The flag is set before
	/// GetNewScoreOnWrongSelect runs, so that count includes this button.
	/// </summary>
	public void PlayNewScoreAnimationOnWrongSelect(GameObject selectedButton) {
		if (!FirstAccessLevelIndex()) {
			return;
		}
		if (selectedButton.GetComponent<AnswerOptionButton>().wrongSelected) {
			return;
		}
		selectedButton.GetComponent<AnswerOptionButton>().wrongSelected = true;
		Vector2 newSizeDelta = new Vector2 (1.0f, 1.0f) * 5;
		Vector2 endPosition;
        Sequence q = DOTween.Sequence();
		int newScore = GetNewScoreOnWrongSelect();
		GameObject newScoreText = Instantiate (this.newScoreText);
		newScoreText.transform.SetParent (gameObject.transform);
		newScoreText.GetComponent<Text> ().color = Common.colorPartYellow;
		newScoreText.transform.position = selectedButton.transform.position;
		newScoreText.transform.localScale = newSizeDelta;
		Tweener tween1;
		// The score change is meant to be negative, so the label shows "- " with its absolute
		// value.
		newScoreText.GetComponent<Text> ().text = "- " + Mathf.Abs(newScore).ToString ();
		Common.SetFontSize (newScoreText, 0.8f);
		endPosition = this.scoreText.transform.position;
		tween1 = newScoreText.GetComponent<RectTransform> ().DOMove (endPosition, 2.0f).SetEase (Ease.InOutSine);
		q.Insert(0.0f, tween1);
		tween1 = newScoreText.GetComponent<RectTransform> ().DOScale (1.0f, 2.0f).SetEase (Ease.InOutSine);
		q.Insert(0.0f, tween1);
		tween1 = newScoreText.GetComponent<RectTransform> ().DOScale (0.0f, 0.7f);
		q.Insert(2.0f, tween1);
        q.OnComplete(() => {
			ScoreText scoreText = this.scoreText.GetComponent<ScoreText> ();
			scoreText.lastScore = PlayerPrefs.GetInt ("Score");
			gameManager.UpdateScore (newScore, false);
			scoreText.score = PlayerPrefs.GetInt ("Score");
			scoreText.PlayScoreAnimation ();
			Destroy (newScoreText);
        });
	}

	/// <summary>
	/// Adds -50 for each wrong button beyond the first. For example, with a base of -100, the
	/// second wrong pick costs -100 + -50 * 1 = -150.
	/// </summary>
	private int GetNewScoreOnWrongSelect() {
		int newScoreOnWrongSelect = Common.GetListeningExerciseNewScoreOnWrongSelect(degree);
		int minus = -50;
		int countWrongSelected = 0;
		for (int i = 0; i < answerOptionButtons.Count; i++) {
			List<GameObject> list = answerOptionButtons [i];
			for (int j = 0; j < list.Count; j++) {
				if (list [j].GetComponent<AnswerOptionButton>().wrongSelected) {
					countWrongSelected++;
				}
			}
		}
		return newScoreOnWrongSelect + minus * (countWrongSelected - 1);
	}

	/// <summary>
	/// True while the current question has not yet been counted in the stored progress, which gates
	/// rewards, penalties and medals.
	/// </summary>
	public bool FirstAccessLevelIndex() {
		int countCompleted = PlayerPrefs.GetInt(GetKey());
		if (currentQuestionIndex >= countCompleted) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fades the image and text of every option except the chosen one, in half the time in fast
	/// mode.
	/// </summary>
	private void FadeOutAnswerOptionButtons(GameObject go) {
		int fastMode = PlayerPrefs.GetInt("FastMode");
		float duration = fastMode == 1 ? 0.5f :1f;
		for (int i = 0; i < answerOptionButtons.Count; i++) {
			List<GameObject> list = answerOptionButtons [i];
			for (int j = 0; j < list.Count; j++) {
				GameObject button = list[j];
				if (button == go) continue;
				button.GetComponent<Image>().DOFade(0f, duration);
				button.GetComponentInChildren<Text>().DOFade(0f, duration);
            }
		}
	}

	/// <summary>
	/// Returns the full option line whose letter equals the given one, or null when none does.
	/// </summary>
	private string GetCorrctAnswer(string answer) {
		for (int i = 0; i < answerOptionsCurrentIndex.Count; i++) {
			if (answerOptionsCurrentIndex[i].Substring(0, 1) == answer) {
				return answerOptionsCurrentIndex[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Shakes only when the toggle left the button selected.
	/// </summary>
	public void ShakeSelectedButton(GameObject go) {
		if (!go.GetComponent<AnswerOptionButton>().selected) return;
		StartCoroutine (ShakeOnWordIncorrectInTime (go));
	}

	/// <summary>
	/// After 0.25 s, shakes the question view by a twentieth of its width and the button by a tenth
	/// of its own. Each gets 7 moves of 0.1 s, alternating right and left from a start on the left.
	/// When the sequence ends, both are put back at their recorded origins, not wherever the last
	/// tween left them.
	/// </summary>
	IEnumerator ShakeOnWordIncorrectInTime(GameObject go) {
		yield return new WaitForSeconds(0.25f);
		List<GameObject> objsToShake = new List<GameObject>();
		objsToShake.Add(questionScrollView);
		objsToShake.Add(go);
		List<Vector2> positionOrigins = new List<Vector2>();
		Sequence sequence = DOTween.Sequence();
		for (int k = 0; k < objsToShake.Count; k++) {
			objsToShake[k].SetActive(true);
			float shakeRatio = k == 0 ? 20 : 10;
			GameObject obj = objsToShake[k];
			float widthObj = obj.GetComponent<RectTransform>().rect.width;
			Vector2 position;
			if (k == 0) {
                position = new Vector2 (Screen.width / 2, positionQuestionScrollView.y);
			} else {
				position = positionsAnswerOptionButton[go.GetComponent<AnswerOptionButton>().row][go.GetComponent<AnswerOptionButton>().col];
			}
			positionOrigins.Add(position);
			Vector2 positionLeft = new Vector2(position.x - widthObj / shakeRatio, position.y);
			Vector2 positionRight = new Vector2(position.x + widthObj / shakeRatio, position.y);
			obj.transform.position = positionLeft;
			float duration = 0.1f;
			for (int i = 0; i <= 6; i++) {
				Vector2 positionTo = i % 2 == 0 ? positionRight : positionLeft;
				Tweener tweener = obj.GetComponent<RectTransform>().DOMove(positionTo, duration);
				sequence.Insert(i * duration, tweener);
			}
		}
		sequence.OnComplete(() => {
			for (int k = 0; k < objsToShake.Count; k++) {
				objsToShake[k].transform.position = positionOrigins[k];
			}
		});
	}

    /// <summary>
    /// Spawns 2 * starCount + 1 stars at the button, shot with horizontal offsets from -starCount
    /// to starCount screen-fifths; for example, 20 gives 41 stars. Only the last star gets the
    /// callback, and the sound plays only while this screen owns gameManager.display.
    /// </summary>
    private void PlayPentagramAnimation(GameObject go, int starCount, string audio, TweenCallback callback)
    {
		if (gameManager.display == "ListeningExercise") {
			Common.PlaySoundAudio (audio);
		}
		GameObject pentagram = gameManager.gamePanel.GetComponent<Game>().pentagramImage;
		Vector2 position = go.transform.position;
		float gap = Screen.width / 5;
		for (int i = -starCount; i < starCount + 1; i++) {
			GameObject ptg = Instantiate(pentagram);
			ptg.transform.SetParent(gameObject.transform);
			ptg.SetActive(false);
			ptg.transform.position = position;
			TweenCallback callback2 = (i == starCount) ? callback : null;
			ptg.GetComponent<Pentagram>().Shoot(gap * i, callback2);
		}
	}

	/// <summary>
	/// Spawns one text object per character of the button label and shoots them with offsets
	/// centred on the middle character. For example, a 7-character label uses offsets -3 to 3
	/// screen-fifths.
	/// </summary>
	private void PlayLetterAnimation(GameObject go, TweenCallback callback)
	{
		GameObject letterText = gameManager.gamePanel.GetComponent<Game>().letterText;
		string text = go.GetComponentInChildren<Text>().text;
		for (int i = 0; i < text.Length; i++) {
			GameObject lt = Instantiate(letterText);
			lt.transform.SetParent(gameObject.transform);
			lt.GetComponent<Text>().text = text[i].ToString();
			Common.SetFontSize(lt, 0.8f);
			float width =  go.GetComponent<RectTransform>().rect.width / text.Length; ;
			lt.transform.position = go.transform.position;
			float gap = Screen.width / 5;
			lt.GetComponent<LetterText>().Shoot(gap * (i - text.Length / 2), callback);
		}
	}

    /// <summary>
    /// Entering the Note tab hides playback and pauses course audio through OnPlayClick's toggle.
    /// The saved note is loaded only on the first entry, so later returns keep any unsaved text in
    /// noteText.
    /// </summary>
    public void OnNoteClick() {
		Common.PlaySoundAudio ("button_click");
		if (isDownloading)
			return;
		if (option == "Note")
			return;
		option = "Note";
		countInNote++;
		SetControlsColor ();
		SetScrollViewsVisibility ();
		playPanel.SetActive (false);
		settingsButton.SetActive (false);
		gameManager.FadeOutRecorder();
		if (gameManager.audioCourse.GetComponent<AudioSource> ().isPlaying) {
			OnPlayClick ();
		}
		if (countInNote == 1) {
			SetNoteText ();
		}
	}

	/// <summary>
	/// A stored value of "norecord" is shown as an empty note.
	/// </summary>
	public void SetNoteText() {
        string text = PlayerPrefs.GetString(GetNoteKey());
		if (text != "norecord") {
			noteText.GetComponent<Text> ().text = text;
		} else {
			noteText.GetComponent<Text> ().text = string.Empty;
		}
		Common.ResetScrollPosition (noteScrollView);
	}

	/// <summary>
	/// Stopping the per-frame updates with the audio keeps the slider and highlight from moving
	/// while paused.
	/// </summary>
	private void PauseAudio() {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		updateValid = false;
		gameManager.audioCourse.GetComponent<AudioSource> ().Pause ();
	}

	private void UnPauseAudio() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		updateValid = true;
		gameManager.audioCourse.GetComponent<AudioSource> ().UnPause ();
	}

	/// <summary>
	/// Rewinds to the start, pauses and resets the slider and play icon. The clip stays loaded, so
	/// play resumes from zero.
	/// </summary>
	private void StopAudio() {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
        updateValid = false;
        gameManager.audioCourse.GetComponent<AudioSource>().time = 0f;
        gameManager.audioCourse.GetComponent<AudioSource>().Pause();
        exerciseSlider.GetComponent<Slider>().value = 0;
		playButton.GetComponent<Image> ().sprite = Resources.Load("playcourse", typeof(Sprite)) as Sprite;
    }

	/// <summary>
	/// Toggles playback by the source's isPlaying state and updates the icon. Starting from time 0
	/// also scrolls the transcript to the top.
	/// </summary>
	public void OnPlayClick() {
		if (isDownloading) {
			return;
		}
		if (gameManager.audioCourse.GetComponent<AudioSource> ().isPlaying) {
            PauseAudio();
			playButton.GetComponent<Image> ().sprite = Resources.Load("playcourse", typeof(Sprite)) as Sprite;
        } else {
			UnPauseAudio();
			if (gameManager.audioCourse.GetComponent<AudioSource> ().time == 0) {
				Common.ResetScrollPosition (englishScrollView);
            }
			playButton.GetComponent<Image> ().sprite = Resources.Load("pausecourse", typeof(Sprite)) as Sprite;
        }
	}

	/// <summary>
	/// Records the current second for the next "==" marker in textOfEnglish. Entries later than now
	/// are dropped first, so marking again after rewinding replaces them. Searches start past the
	/// last recorded offset plus the length of markers already recorded, and the key stored is the
	/// offset with those markers removed. For example, from {6: 0}, a marker found at 40 adds (40,
	/// t); a next marker at 85 is stored as 83.
	/// </summary>
	private void MarkHighlight() {
		string strHighlight = "==";
		float timeNow = gameManager.audioCourse.GetComponent<AudioSource> ().time;
		if (timeNow == 0) {
			return;
		}
		List<int> keys = new List<int>(dict.Keys);
		for (int i = keys.Count - 1; i >= 0; i--) {
			if (dict[keys[i]] > timeNow) {
				dict.Remove(keys[i]);
			}
		}
		int timeMax = Common.GetMaxKeyFromDict(dict);
		int lengthOld = (dict.Count - 1) * strHighlight.Length;
		int index = textOfEnglish.IndexOf (strHighlight, timeMax + lengthOld);
		dict.Add(index - lengthOld, timeNow);
    }

	/// <summary>
	/// Steps back by the "CourseSentenceSteps" preference, defaulting to
	/// Common.courseSentenceSteps[0], and seeks to that sentence's start. The index is changed
	/// before the bounds check, so an out-of-range step leaves it moved until UpdateExerciseText
	/// next sets it.
	/// </summary>
	public void OnLastSentenceClick() {
		if (isDownloading) {
			return;
		}
		if (totalTime == 0) {
			return;
		}
		float timeNew = 0;
        int courseSentenceSteps = PlayerPrefs.GetInt("CourseSentenceSteps");
		if (courseSentenceSteps == 0) {
			courseSentenceSteps = Common.courseSentenceSteps[0];
		}
		currentHeightlightIndex -= courseSentenceSteps;
		if (currentHeightlightIndex < 0) {
			return;
		}
		timeNew = seconds[currentHeightlightIndex];
		gameManager.audioCourse.GetComponent<AudioSource> ().time = timeNew;
		percent = timeNew / totalTime;
		exerciseSlider.GetComponent<Slider>().value = percent;
    }

	/// <summary>
	/// Forward counterpart of OnLastSentenceClick. The last entry of seconds is excluded because it
	/// has no following offset to end a highlight.
	/// </summary>
	public void OnNextSentenceClick() {
		if (isDownloading) {
			return;
		}
		if (totalTime == 0) {
			return;
		}
		float timeNew = 0;
        int courseSentenceSteps = PlayerPrefs.GetInt("CourseSentenceSteps");
		if (courseSentenceSteps == 0) {
			courseSentenceSteps = Common.courseSentenceSteps[0];
		}
		currentHeightlightIndex += courseSentenceSteps;
		if (currentHeightlightIndex >= seconds.Count - 1) {
			return;
		}
		timeNew = seconds[currentHeightlightIndex];
		gameManager.audioCourse.GetComponent<AudioSource> ().time = timeNew;
		percent = timeNew / totalTime;
		exerciseSlider.GetComponent<Slider>().value = percent;
	}

    /// <summary>
    /// Moves to the previous non-empty paper and rebuilds the screen the same way as entering it,
    /// ending with PlayScrollViewInAnimation, which chooses and starts the new audio. order drops
    /// by one even when empty papers were skipped.
    /// </summary>
    public void OnLastExerciseClick() {
		if (isDownloading)
			return;
		if (paperIndex == 0)
			return;
		string[] papers = Common.GetListeningExercisePapers(degree);
		SetBackwardPaperIndex(papers);
		order--;
		ClearControls ();
		InitParams ();
		SetControlsColor ();
		SetScrollViewsVisibility ();
		SetTexts ();
		PlayScrollViewInAnimation ();
	}

    /// <summary>
    /// Non-members cannot move past the last bundled paper: playing audio is paused, the fact that
    /// it was playing is recorded, and the membership prompt opens. Otherwise it moves to the next
    /// non-empty paper unless this is the last index, and rebuilds the screen as
    /// OnLastExerciseClick does.
    /// </summary>
    public void OnNextExerciseClick() {
		if (isDownloading)
			return;
		int courseLockedFrom = PlayerPrefs.GetInt("CourseLockedFrom");
		if (courseLockedFrom == 0) {
			courseLockedFrom = 1;
		}
		if (!Common.IsVIP() && paperIndex >= courseLockedFrom - 1) {
			isPlayingOnVIPRegisterPops = gameManager.audioCourse.GetComponent<AudioSource> ().isPlaying;
			if (isPlayingOnVIPRegisterPops) {
				OnPlayClick ();
			}
			string userType = PlayerPrefs.GetString("UserType");
			string message = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有课程。";
			ShowVIPRegister(message);
			return;
		}
		string[] papers = Common.GetListeningExercisePapers(degree);
		if (paperIndex == papers.Length - 1)
            return;
		SetForwardPaperIndex(papers);
		order++;
		ClearControls ();
		InitParams ();
		SetControlsColor ();
		SetScrollViewsVisibility ();
		SetTexts ();
		PlayScrollViewInAnimation ();
	}

	/// <summary>
	/// Returns the next index with a non-empty paper name, or the last index when none follows. For
	/// example, ["A", "", "C"] from 0 gives 2.
	/// </summary>
	private int GetForwardPaperIndex(int index, string[] papers)
	{
		while (true)
		{
			if (index == papers.Length - 1) return index;
			index++;
			string paper = papers[index];
			if (paper != string.Empty) {
				return index;
			}
		}
	}
	
	/// <summary>
	/// Same walk as GetForwardPaperIndex but applied to paperIndex itself.
	/// </summary>
	private void SetForwardPaperIndex(string[] papers)
	{
		while (true)
		{
			if (paperIndex == papers.Length - 1) break;
			paperIndex++;
			string paper = papers[paperIndex];
			if (paper != string.Empty) {
				break;
			}
		}
	}

    /// <summary>
    /// Walks paperIndex back to the previous non-empty paper and stops at 0 even when that entry is
    /// empty.
    /// </summary>
    private void SetBackwardPaperIndex(string[] papers)
    {
        while (true)
        {
            if (paperIndex == 0) break;
            paperIndex--;
            string paper = papers[paperIndex];
            if (paper != string.Empty)
            {
                break;
            }
        }
    }

	/// <summary>
	/// Commits the input field to the note and saves it under GetNoteKey. In edit mode the field
	/// replaces the note; otherwise it is appended as a new line. Either way the note is marked
	/// edited and not yet synced, for SyncNote on leaving.
	/// </summary>
	public void OnNoteInputFieldEndEdit() {
		isNoteSynced = false;
		isNoteEdited = true;
		if (isNoteInEdit) {
			isNoteInEdit = false;
			string text = noteInputField.GetComponent<InputField> ().text;
			noteText.GetComponent<Text> ().text = text;
			noteInputField.GetComponent<InputField> ().text = string.Empty;
			PlayerPrefs.SetString (GetNoteKey (), text);
		} else {
			string text = noteInputField.GetComponent<InputField> ().text;
			noteInputField.GetComponent<InputField> ().text = string.Empty;
			string textOld = noteText.GetComponent<Text> ().text;
			if (textOld == string.Empty) {
				textOld = text;
			} else {
				textOld += "\n" + text;
			}
			noteText.GetComponent<Text> ().text = textOld;
			PlayerPrefs.SetString (GetNoteKey (), textOld);
		}
	}

	/// <summary>
	/// Puts the current note into the input field, so the next end-edit replaces the note rather
	/// than appending.
	/// </summary>
	public void OnNoteEditClick() {
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("Course_NoteEdit");
		isNoteInEdit = true;
		string text = noteText.GetComponent<Text> ().text;
		noteInputField.GetComponent<InputField> ().text = text;
	}

	/// <summary>
	/// Membership-only sync. It needs a stored UserId, a saved note that is not "norecord", and a
	/// network. The note is prepared by Common.GetFormattedParamInUrl before being placed in the
	/// URL, and the reply goes to SyncNote(WWW, string) with "Red" as the message colour.
	/// </summary>
	public void OnSyncClick() {
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("Course_Sync");
		if (!Common.IsVIP ()) {
			isPlayingOnVIPRegisterPops = gameManager.audioCourse.GetComponent<AudioSource> ().isPlaying;
			string userType = PlayerPrefs.GetString("UserType");
			string message = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可同步课程笔记至云服务器。";
			ShowVIPRegister (message);
			return;
		}
		string userId = PlayerPrefs.GetString("UserId");
		if (userId == string.Empty) return;
		string text = PlayerPrefs.GetString(GetNoteKey());
		if (text == "norecord") {
			string message = "尚未输入笔记。";
			Common.ShowMessage (gameManager.messageText, message, Color.red, 50, 3.0f);
			return;
		}
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			string message = "无法连接到网络，同步笔记失败，\n请检查网络连接。";
			Common.ShowMessage (gameManager.messageText, message, Color.red, 50, 3.0f);
            return;
        }
		isNoteSynced = true;
		text = Common.GetFormattedParamInUrl (text);
		string url = Common.GetCourseNoteSyncUrl(userId, degree, text);
		gameManager.GetComponent<Network> ().GetFromWWW (url, "Red", SyncNote);
	}

	/// <summary>
	/// Sync run when leaving the screen. It sends only a note edited and not yet synced in this
	/// visit, and sets isNoteSynced before sending so it is not sent twice.
	/// </summary>
	private void SyncNote() {
		string userId = PlayerPrefs.GetString("UserId");
		if (userId == string.Empty) return;
		string text = PlayerPrefs.GetString(GetNoteKey());
		if (text == "norecord")
			return;
		if (!isNoteEdited) {
			return;
		}
		if (isNoteSynced) {
			return;
		}
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			string message = "无法连接到网络，同步笔记失败，\n请检查网络连接。";
			Common.ShowMessage (gameManager.messageText, message, Color.white, 50, 3.0f);
            return;
        }
		isNoteSynced = true;
		text = Common.GetFormattedParamInUrl (text);
		string url = Common.GetCourseNoteSyncUrl(userId, degree, text);
		gameManager.GetComponent<Network> ().GetFromWWW (url, "Red", SyncNote);
	}

	/// <summary>
	/// Shows the success message only when the reply body is exactly "success", in the colour named
	/// by color. Any other reply shows nothing.
	/// </summary>
	private void SyncNote(WWW www, string color) {
		string strText = www.text.Trim ();
		if (strText == "success") {
			string message = "同步课程笔记成功！";
			if (color == "Red") {
				Common.ShowMessage (gameManager.messageText, message, Color.red, 50, 3.0f);
			}
			if (color == "White") {
				Common.ShowMessage (gameManager.messageText, message, Color.white, 50, 3.0f);
			}
		}
	}

    /// <summary>
    /// Ignored while the membership prompt is open. It tells the settings panel which screen opened
    /// it.
    /// </summary>
    public void OnSettingsClick() {
		if (!IsClickValid ())
			return;
		Common.PlaySoundAudio ("button_click");
		CourseSettings courseSettingsPanel = gameManager.courseSettingsPanel.GetComponent<CourseSettings>();
        courseSettingsPanel.gameManager = gameManager;
		courseSettingsPanel.displayFrom = display;
		courseSettingsPanel.Show ();
    }

	/// <summary>
	/// Opens the membership prompt with this screen as both its source and the display to return
	/// to.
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
	/// For example, degree "Junior" and paperIndex 4 give "ListeningExerciseNoteJunior4".
	/// </summary>
	private string GetNoteKey() {
		return display + "Note" + degree + paperIndex;
	}

	/// <summary>
	/// Back works in layers: it closes the settings panel; from Note it saves the trimmed note and
	/// returns to the transcript; from Questions it returns to the transcript. Only from the
	/// transcript does it leave: it restores the music flag, syncs the note, clears everything,
	/// stops the audio, hands display back, submits the achievement when the score changed and the
	/// play time, then slides out and deactivates.
	/// </summary>
	public void OnReturnClick () {
		if (!IsClickValid ())
			return;
		CourseSettings courseSettingsPanel = gameManager.courseSettingsPanel.GetComponent<CourseSettings>();
        if (courseSettingsPanel.isShowing) {
            courseSettingsPanel.Hide();
        }
		else if (option == "Note") {
			string textNote = noteText.GetComponent<Text> ().text.Trim ();
			PlayerPrefs.SetString (GetNoteKey (), textNote);
			OnEnglishClick();
        }
		else if (option != "English") {
			OnEnglishClick();
		} else {
			RestoreBackgroundMusic ();
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			updateValid = false;
			SyncNote ();
			ClearControls ();
			ClearContainers ();
			ClearAnswerOptionButtons();
			englishText.GetComponent<Text> ().text = string.Empty;
			questionsText.GetComponent<Text> ().text = string.Empty;
			questionText.GetComponent<Text> ().text = string.Empty;
			gameManager.audioCourse.GetComponent<AudioSource> ().Stop ();
			gameManager.audioCourse.SetActive(false);
			gameManager.display = displayFrom;
			gameManager.SetRecorderAlpha();
			gameManager.AdjustRecordControlsPosition ();
			scoreOut = PlayerPrefs.GetInt ("Score");
			if (scoreIn != scoreOut) {
				gameManager.GetComponent<Network> ().SubmitListeningExerciseAchievementToServer ();
			}
			gameManager.GetComponent<Network> ().SubmitPlayTimeStatToServer(startTime, "ListeningExercise", degree);
			gameObject.GetComponent<RectTransform> ().DOMoveX (-Screen.width/2, 0.3f).OnComplete (() => {
				gameObject.SetActive(false);
			});
		}
    }

	/// <summary>
	/// Empties every per-exercise list and dict. InitParams re-seeds dict right after calling this.
	/// </summary>
	protected void ClearContainers() {
		seconds.Clear();
		positions.Clear();
		questions.Clear ();
		answers.Clear ();
		answerOptionsCurrentIndex.Clear ();
		dict.Clear ();
		positionsAnswerOptionButton.Clear ();
		sbEnglishText.Remove (0, sbEnglishText.Length);
	}

	private void ClearControls() {
		noteText.GetComponent<Text> ().text = string.Empty;
		noteInputField.GetComponent<InputField> ().text = string.Empty;
		englishText.GetComponent<Text> ().text = string.Empty;
		questionText.GetComponent<Text> ().text = string.Empty;
		questionsText.GetComponent<Text> ().text = string.Empty;
    }

	/// <summary>
	/// Destroys every answer button, then clears the row lists in place. The buttons hold a
	/// reference to this same outer list, which is also emptied.
	/// </summary>
	protected void ClearAnswerOptionButtons() {
		for (int i = 0; i < answerOptionButtons.Count; i++) {
			List<GameObject> list = answerOptionButtons[i];
			for (int j = 0; j < list.Count; j++) {
				Destroy (list [j]);
			}
			list.Clear ();
		}
		answerOptionButtons.Clear();
	}

	/// <summary>
	/// Clicks are refused while the membership prompt is showing.
	/// </summary>
	private bool IsClickValid() {
		if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing) {
			return false;
		}
		return true;
	}
}
