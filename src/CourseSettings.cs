/*
 * Settings panel for course playback and reading. Show rebuilds every control from PlayerPrefs,
 * makes the panel visible and darkens the game background; Hide undoes all three. Each control's
 * change handler writes its own PlayerPrefs key. The font, font size, night mode and restore
 * handlers also tell the panel named by displayFrom to redraw. The six Set...Dropdown methods
 * share one pattern: resize their texts, refill options from a list in Common, read the saved
 * value with a fallback, then select its index and write the caption. Saved values are the list
 * entries themselves, except play mode, which is saved as an index.
 */
using UnityEngine;
using UnityEngine.UI;

public class CourseSettings : MonoBehaviour {
	public GameManager gameManager;
	public GameObject closeButton;
	public GameObject recordTimeText;
	public GameObject recordTimeDropdown;
	public GameObject stepsText;
	public GameObject stepsDropdown;
	public GameObject timeStepsDropdown;
	public GameObject fontSelectText;
	public GameObject fontSizeSelectText;
	public GameObject fontDropdown;
	public GameObject fontSizeDropdown;
	public GameObject playModeSelectText;
	public GameObject playModeDropdown;
	public GameObject nightToggle;
	public GameObject volumnText;
	public GameObject volumnSlider;
	public GameObject restoreButton;
	/// <summary>
	/// True between Show and Hide.
	/// </summary>
	public bool isShowing = false;
	/// <summary>
	/// Names the panel that opened the settings. Only the exact strings "Course", "ListeningExam"
	/// and "ListeningExercise" trigger a redraw; any other value only saves preferences.
	/// </summary>
	public string displayFrom;
	/// <summary>
	/// Chooses which step dropdown SetControls leaves active: the sentence-count steps when true,
	/// the seconds-based steps when false.
	/// </summary>
	public bool isSentenceStep;

	/// <summary>
	/// Pixel font size applied to every dropdown's texts and to its caption.
	/// </summary>
	private int fontSize = 45;


	// Use this for initialization
	void Start () {
		// Sizes the close button from one ninth of the panel's width; for example, a 900-unit-wide
		// panel gives 100.
		Common.SetControlSize (closeButton, gameObject.GetComponent<RectTransform>().rect.width / 9f);
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Writes the fixed labels and scales their fonts through Common.SetFontSize by a factor: 0.6
	/// for labels, 0.45 for the restore button and 0.5 for the night toggle.
	/// </summary>
	void SetText () {
		recordTimeText.GetComponent<Text> ().text = "录音时间";
		Common.SetFontSize (recordTimeText, 0.6f);
		stepsText.GetComponent<Text> ().text = "快进快退";
		Common.SetFontSize (stepsText, 0.6f);
		fontSelectText.GetComponent<Text> ().text = "字体选择：";
		Common.SetFontSize (fontSelectText, 0.6f);
		fontSizeSelectText.GetComponent<Text> ().text = "字体大小：";
		Common.SetFontSize (fontSizeSelectText, 0.6f);
		playModeSelectText.GetComponent<Text> ().text = "播放规则：";
		Common.SetFontSize (playModeSelectText, 0.6f);
		volumnText.GetComponent<Text> ().text = "音量调节";
		Common.SetFontSize (volumnText, 0.6f);
		restoreButton.GetComponentInChildren<Text> ().text = "恢复默认";
		Common.SetFontSize (restoreButton, 0.45f);
		Common.SetFontSize (nightToggle, 0.5f);
	}

	void SetRecordTimeDropdown () {
		// Font sizes are set on every active Text under the dropdown before its options are
		// rebuilt.
		foreach (Text text in recordTimeDropdown.GetComponentsInChildren<Text>()) {
			Common.SetFontSizeByPixel (text.gameObject, fontSize);
		}

		Dropdown dropdown = recordTimeDropdown.GetComponent<Dropdown> ();
		// Options are cleared and re-added on each Show, so the list always follows
		// Common.recordTimes. Each label is the number of seconds followed by a unit suffix.
		dropdown.ClearOptions ();
		dropdown.captionText.fontSize = fontSize;
		for (int i = 0; i < Common.recordTimes.Count; i++) {
			Dropdown.OptionData data = new Dropdown.OptionData ();
			data.text = Common.recordTimes [i].ToString () + "秒";
			dropdown.options.Add (data);
		}

		// GetInt returns 0 for a missing key, so 0 means never saved and the second list entry
		// becomes the default. For example, with a list of 5, 10, 20 and nothing saved, 10 is
		// selected at index 1.
		int selectedRecordTime = PlayerPrefs.GetInt ("CourseRecordTime");
		if (selectedRecordTime == 0) {
			selectedRecordTime = Common.recordTimes [1];
		}
		// The value is the saved number's index in the list. The caption is written directly, so
		// it shows the saved choice with its suffix after the options were rebuilt.
		dropdown.value = Common.recordTimes.IndexOf (selectedRecordTime);
		dropdown.captionText.text = selectedRecordTime.ToString () + "秒";
	}

	void SetStepsDropdown () {
		foreach (Text text in stepsDropdown.GetComponentsInChildren<Text>()) {
			Common.SetFontSizeByPixel (text.gameObject, fontSize);
		}

		Dropdown dropdown = stepsDropdown.GetComponent<Dropdown> ();
		dropdown.ClearOptions ();
		dropdown.captionText.fontSize = fontSize;
		for (int i = 0; i < Common.courseSentenceSteps.Count; i++) {
			Dropdown.OptionData data = new Dropdown.OptionData ();
			data.text = Common.courseSentenceSteps [i].ToString () + "句";
			dropdown.options.Add (data);
		}

		// Same scheme as record time, but the fallback is the first entry of
		// Common.courseSentenceSteps.
		int courseSteps = PlayerPrefs.GetInt ("CourseSentenceSteps");
		if (courseSteps == 0) {
			courseSteps = Common.courseSentenceSteps[0];
		}
		dropdown.value = Common.courseSentenceSteps.IndexOf (courseSteps);
		dropdown.captionText.text = courseSteps.ToString () + "句";
	}

	void SetTimeStepsDropdown () {
		foreach (Text text in timeStepsDropdown.GetComponentsInChildren<Text>()) {
			Common.SetFontSizeByPixel (text.gameObject, fontSize);
		}

		Dropdown dropdown = timeStepsDropdown.GetComponent<Dropdown> ();
		dropdown.ClearOptions ();
		dropdown.captionText.fontSize = fontSize;
		for (int i = 0; i < Common.courseTimeSteps.Count; i++) {
			Dropdown.OptionData data = new Dropdown.OptionData ();
			data.text = Common.courseTimeSteps [i].ToString () + "秒";
			dropdown.options.Add (data);
		}

		// Reuses the courseSteps name for a seconds value read from its own key; a missing key
		// falls back to the first entry.
		int courseSteps = PlayerPrefs.GetInt ("CourseTimeSteps");
		if (courseSteps == 0) {
			courseSteps = Common.courseTimeSteps[0];
		}
		dropdown.value = Common.courseTimeSteps.IndexOf (courseSteps);
		dropdown.captionText.text = courseSteps.ToString () + "秒";
	}

	void SetFontDropdown () {
		foreach (Text text in fontDropdown.GetComponentsInChildren<Text>()) {
			Common.SetFontSizeByPixel (text.gameObject, fontSize);
		}

		Dropdown dropdown = fontDropdown.GetComponent<Dropdown> ();
		dropdown.ClearOptions ();
		dropdown.captionText.fontSize = fontSize;
		for (int i = 0; i < Common.fonts.Count; i++) {
			Dropdown.OptionData data = new Dropdown.OptionData ();
			data.text = Common.fonts[i];
			dropdown.options.Add (data);
		}

		// Fonts are saved by name. GetString gives an empty string for a missing key, which
		// selects the first font.
		string selectedFont = PlayerPrefs.GetString ("ReadingFont");
		if (selectedFont == string.Empty) {
			selectedFont = Common.fonts[0];
		}
		dropdown.value = Common.fonts.IndexOf (selectedFont);
		dropdown.captionText.text = selectedFont;
	}

	void SetFontSizeDropdown () {
		foreach (Text text in fontSizeDropdown.GetComponentsInChildren<Text>()) {
			Common.SetFontSizeByPixel (text.gameObject, fontSize);
		}

		Dropdown dropdown = fontSizeDropdown.GetComponent<Dropdown> ();
		dropdown.ClearOptions ();
		dropdown.captionText.fontSize = fontSize;
		for (int i = 0; i < Common.fontSizes.Count; i++) {
			Dropdown.OptionData data = new Dropdown.OptionData ();
			data.text = Common.fontSizes[i];
			dropdown.options.Add (data);
		}

		// Font size is saved as its option text and defaults to the second entry of
		// Common.fontSizes.
		string selectedFontSize = PlayerPrefs.GetString ("FontSize");
		if (selectedFontSize == string.Empty) {
			selectedFontSize = Common.fontSizes[1];
		}
		dropdown.value = Common.fontSizes.IndexOf (selectedFontSize);
		dropdown.captionText.text = selectedFontSize;
	}

	void SetPlayModeDropdown () {
		foreach (Text text in playModeDropdown.GetComponentsInChildren<Text>()) {
			Common.SetFontSizeByPixel (text.gameObject, fontSize);
		}

		Dropdown dropdown = playModeDropdown.GetComponent<Dropdown> ();
		dropdown.ClearOptions ();
		dropdown.captionText.fontSize = fontSize;
		for (int i = 0; i < Common.playModes.Count; i++) {
			Dropdown.OptionData data = new Dropdown.OptionData ();
			data.text = Common.playModes[i];
			dropdown.options.Add (data);
		}
			
		// Play mode is saved as an index, so HasKey is needed to tell a missing key from a real
		// choice of 0. The index is used directly for both the value and the caption.
		int selectedPlayMode = PlayerPrefs.HasKey ("CourseAudioPlayMode") ? PlayerPrefs.GetInt ("CourseAudioPlayMode") : 0;
		dropdown.value = selectedPlayMode;
		dropdown.captionText.text = Common.playModes[selectedPlayMode];
	}

	void SetVolumnSlider () {
		// A missing key reads as 0, so 0 is taken as unset and the slider shows 0.8, the same
		// value OnRestoreClick writes.
		float volumn = PlayerPrefs.GetFloat ("CourseVolumn");
		if (volumn == 0) {
			volumn = 0.8f;
		}

		volumnSlider.GetComponent<Slider> ().value = volumn;
	}

	void SetNightToggleButton () {
		// Only a stored 1 turns the toggle on; a missing key or any other value leaves it off.
		int nightMode = PlayerPrefs.GetInt ("NightMode");
		if (nightMode == 1) {
			nightToggle.GetComponent<Toggle> ().isOn = true;
		} else {
			nightToggle.GetComponent<Toggle> ().isOn = false;
		}
	}

	/// <summary>
	/// Refills every control from PlayerPrefs. Both step dropdowns are filled, even though only one
	/// stays active.
	/// </summary>
	void SetControls () {
		SetText ();

		SetRecordTimeDropdown ();
		SetStepsDropdown ();
		SetTimeStepsDropdown ();
		SetFontDropdown ();
		SetFontSizeDropdown ();
		SetPlayModeDropdown ();

		SetNightToggleButton ();
		SetVolumnSlider ();

		if (isSentenceStep) {
			stepsDropdown.SetActive (true);
			timeStepsDropdown.SetActive (false);
		} else {
			stepsDropdown.SetActive (false);
			timeStepsDropdown.SetActive (true);
		}
	}

	/// <summary>
	/// Controls are rebuilt before the panel becomes active, so it never appears with old values.
	/// Set isSentenceStep before calling, since SetControls reads it here.
	/// </summary>
	public void Show () {
		SetControls ();

		isShowing = true;
		gameObject.SetActive (true);
		gameManager.DarkenBackground ();
	}

	public void Hide () {
		isShowing = false;
		gameObject.SetActive (false);
		gameManager.BrightenBackground ();
	}

	public void OnRecordTimeDowndownValueChanged () {
		// The dropdown index maps back into Common.recordTimes. This holds because
		// SetRecordTimeDropdown built the options from that same list in the same order.
		int index = recordTimeDropdown.GetComponent<Dropdown> ().value;
		int selectedRecordTime = Common.recordTimes [index];

		PlayerPrefs.SetInt ("CourseRecordTime", selectedRecordTime);
	}

	public void OnStepsDowndownValueChanged () {
		int index = stepsDropdown.GetComponent<Dropdown> ().value;
		int selectedSteps = Common.courseSentenceSteps [index];

		PlayerPrefs.SetInt ("CourseSentenceSteps", selectedSteps);
	}

	public void OnTimeStepsDowndownValueChanged () {
		int index = timeStepsDropdown.GetComponent<Dropdown> ().value;
		int selectedSteps = Common.courseTimeSteps [index];

		PlayerPrefs.SetInt ("CourseTimeSteps", selectedSteps);
	}
		
	public void OnFontDropdownValueChanged () {
		int index = fontDropdown.GetComponent<Dropdown> ().value;
		// The font name is taken from the option text, which equals the Common.fonts entry at that
		// index.
		string selectedFont = fontDropdown.GetComponent<Dropdown> ().options [index].text;

		PlayerPrefs.SetString ("ReadingFont", selectedFont);

		// Spaces are removed from the font name before it becomes part of the click statistic key.
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("CourseSettings_Font_" + selectedFont.Replace(" ", string.Empty));

		// For a font change, only the course and listening exam panels are redrawn.
		if (displayFrom == "Course") {
			gameManager.coursePanel.GetComponent<Course> ().SetCourseText ();
		}

		if (displayFrom == "ListeningExam") {
			gameManager.listeningExamPanel.GetComponent<ListeningExam> ().SetExamText ();
		}
	}

	public void OnFontSizeDropdownValueChanged () {
		int index = fontSizeDropdown.GetComponent<Dropdown> ().value;

		// Stores the Common.fontSizes entry, while the statistic reports the index.
		PlayerPrefs.SetString ("FontSize", Common.fontSizes[index]);

		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("CourseSettings_FontSize_" + index);

		if (displayFrom == "Course") {
			gameManager.coursePanel.GetComponent<Course> ().SetCourseText ();
		}

		if (displayFrom == "ListeningExam") {
			gameManager.listeningExamPanel.GetComponent<ListeningExam> ().SetExamText ();
		}

		if (displayFrom == "ListeningExercise") {
			gameManager.listeningExercisePanel.GetComponent<ListeningExercise> ().SetExerciseText ();
		}
	}

	public void OnPlayModeDropdownValueChanged () {
		int index = playModeDropdown.GetComponent<Dropdown> ().value;
		// Saved as the index, matching how SetPlayModeDropdown reads it back.
		PlayerPrefs.SetInt ("CourseAudioPlayMode", index);

		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("CourseSettings_PlayMode_" + index);
	}

	public void OnNightToggleValueChanged () {
		if (nightToggle.GetComponent<Toggle> ().isOn) {
			PlayerPrefs.SetInt ("NightMode", 1);
			gameManager.GetComponent<Network> ().SubmitClickStatToServer ("CourseSettings_NightOn");
		} else {
			PlayerPrefs.SetInt ("NightMode", 0);
			gameManager.GetComponent<Network> ().SubmitClickStatToServer ("CourseSettings_NightOff");
		}

		// The recorder alpha is updated on every toggle, whichever panel opened the settings. The
		// source panel then recolors its controls before redrawing its text.
		gameManager.SetRecorderAlpha ();

		if (displayFrom == "Course") {
			gameManager.coursePanel.GetComponent<Course> ().SetControlsColor ();
			gameManager.coursePanel.GetComponent<Course> ().SetCourseText ();
		}

		if (displayFrom == "ListeningExam") {
			gameManager.listeningExamPanel.GetComponent<ListeningExam> ().SetControlsColor ();
			gameManager.listeningExamPanel.GetComponent<ListeningExam> ().SetExamText ();
		}

		if (displayFrom == "ListeningExercise") {
			gameManager.listeningExercisePanel.GetComponent<ListeningExercise> ().SetControlsColor ();
			gameManager.listeningExercisePanel.GetComponent<ListeningExercise> ().SetExerciseText ();
		}
	}

	public void OnVolumnSliderValueChanged () {
		float volumn = volumnSlider.GetComponent<Slider> ().value;
		PlayerPrefs.SetFloat ("CourseVolumn", volumn);

		// The new level is saved and also applied at once to the course audio source.
		gameManager.audioCourse.GetComponent<AudioSource> ().volume = volumn;
	}

	/// <summary>
	/// Writes a default for every key the panel owns, rebuilds the controls from them, then
	/// refreshes the source panel the same way a night mode change does.
	/// </summary>
	public void OnRestoreClick () {
		PlayerPrefs.SetInt ("CourseRecordTime", 10);
		PlayerPrefs.SetInt ("CourseTimeSteps", Common.courseTimeSteps[0]);
		PlayerPrefs.SetInt ("CourseSentenceSteps", Common.courseSentenceSteps[0]);
		PlayerPrefs.SetString ("ReadingFont", Common.fonts[0]);
		PlayerPrefs.SetString ("FontSize", Common.fontSizes[1]);
		PlayerPrefs.SetInt ("CourseAudioPlayMode", 0);
		PlayerPrefs.SetInt ("NightMode", 0);
		PlayerPrefs.SetFloat ("CourseVolumn", 0.8f);

		SetControls ();

		if (displayFrom == "Course") {
			gameManager.coursePanel.GetComponent<Course> ().SetControlsColor ();
			gameManager.coursePanel.GetComponent<Course> ().SetCourseText ();
		}

		if (displayFrom == "ListeningExam") {
			gameManager.listeningExamPanel.GetComponent<ListeningExam> ().SetControlsColor ();
			gameManager.listeningExamPanel.GetComponent<ListeningExam> ().SetExamText ();
		}

		if (displayFrom == "ListeningExercise") {
			gameManager.listeningExercisePanel.GetComponent<ListeningExercise> ().SetControlsColor ();
			gameManager.listeningExercisePanel.GetComponent<ListeningExercise> ().SetExerciseText ();
		}
	}

	public void OnCloseClick () {
		Hide ();
	}
}
