/*
 * Runs the reading-settings dialog for font, font size and night mode, all stored in PlayerPrefs
 * under "ReadingFont", "FontSize" and "NightMode". Show rebuilds every control from the stored
 * values, activates the dialog and darkens the background; Hide reverses both steps. Each change
 * handler first saves the new value and reports a click statistic. It then tells the screen named
 * by displayFrom (NovelReading, Reading or GrammarDetail) to redraw, so the change appears while
 * the dialog is still open. The defaults are the first font, the second font size and night mode
 * off.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ReadingSettings : MonoBehaviour {
	public GameManager gameManager;
	public GameObject closeButton;
	public GameObject fontSelectTitle;
	public GameObject fontSizeSelectTitle;
	public GameObject fontDropdown;
	public GameObject fontSizeDropdown;
	public GameObject nightToggle;
	public GameObject restoreButton;
	/// <summary>
	/// Set to true by Show and to false by Hide, so other code can ask whether the dialog is open.
	/// </summary>
	public bool isShowing;
	public string displayFrom;
	/// <summary>
	/// Pixel size applied to every dropdown label and caption.
	/// </summary>
	private int fontSize = 45;

	// Use this for initialization
	void Start () {
		// The close button is sized to one ninth of the dialog's own width, not the screen's.
		Common.SetControlSize (closeButton, gameObject.GetComponent<RectTransform>().rect.width / 9);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void SetText () {
		fontSelectTitle.GetComponent<Text> ().text = "字体选择：";
		Common.SetFontSize (fontSelectTitle, 0.6f);
		fontSizeSelectTitle.GetComponent<Text> ().text = "字体大小：";
		Common.SetFontSize (fontSizeSelectTitle, 0.6f);
		restoreButton.GetComponentInChildren<Text> ().text = "恢复默认";
		Common.SetFontSize (restoreButton, 0.45f);

		Common.SetFontSize (nightToggle, 0.5f);
	}

	/// <summary>
	/// Rebuilds the font list from Common.fonts on every Show. ClearOptions runs first, so
	/// reopening the dialog does not add duplicate entries.
	/// </summary>
	void SetFontDropDown () {
		var texts = fontDropdown.GetComponentsInChildren<Text> ();
		foreach (var text in texts) {
			Common.SetFontSizeByPixel (text.gameObject, fontSize);
		}

		var dropDown = fontDropdown.GetComponent<Dropdown> ();
		dropDown.ClearOptions ();
		dropDown.captionText.fontSize = fontSize;

		for (var i = 0; i < Common.fonts.Count; i++) {
			var optionData = new Dropdown.OptionData ();
			optionData.text = Common.fonts [i];
			dropDown.options.Add (optionData);
		}

		var selectedFont = PlayerPrefs.GetString ("ReadingFont");
		// With no stored choice, GetString returns an empty string and the first font in the list
		// is shown.
		if (selectedFont == string.Empty) {
			selectedFont = Common.fonts [0];
		}
		dropDown.value = Common.fonts.IndexOf (selectedFont);
		dropDown.captionText.text = selectedFont;
	}

	/// <summary>
	/// Same steps as SetFontDropDown but over Common.fontSizes. Here selectedFont holds a size
	/// string, and the default is the list's second entry.
	/// </summary>
	void SetFontSizeDropDown () {
		var texts = fontSizeDropdown.GetComponentsInChildren<Text> ();
		foreach (var text in texts) {
			Common.SetFontSizeByPixel (text.gameObject, fontSize);
		}

		var dropDown = fontSizeDropdown.GetComponent<Dropdown> ();
		dropDown.ClearOptions ();
		dropDown.captionText.fontSize = fontSize;

		for (var i = 0; i < Common.fontSizes.Count; i++) {
			var optionData = new Dropdown.OptionData ();
			optionData.text = Common.fontSizes [i];
			dropDown.options.Add (optionData);
		}

		var selectedFont = PlayerPrefs.GetString ("FontSize");
		if (selectedFont == string.Empty) {
			selectedFont = Common.fontSizes [1];
		}
		dropDown.value = Common.fontSizes.IndexOf (selectedFont);
		dropDown.captionText.text = selectedFont;
	}

	void SetNightToggleButton () {
		// GetInt returns 0 when the key is missing, so only a stored value of 1 turns the toggle
		// on.
		var mode = PlayerPrefs.GetInt ("NightMode");
		if (mode == 1) {
			nightToggle.GetComponent<Toggle> ().isOn = true;
		} else {
			nightToggle.GetComponent<Toggle> ().isOn = false;
		}
	}

	void SetControls () {
		SetText ();
		SetFontDropDown ();
		SetFontSizeDropDown ();
		SetNightToggleButton ();
	}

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

	public void OnFontDropdownValueChanged () {
		var idx = fontDropdown.GetComponent<Dropdown> ().value;
		var font = fontDropdown.GetComponent<Dropdown> ().options [idx].text;
		PlayerPrefs.SetString ("ReadingFont", font);
		// Spaces are removed from the font name in the statistic key; for example, a font named "A
		// B" reports "ReadingSettings_Font_AB".
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("ReadingSettings_Font_" + font.Replace (" ", string.Empty));

		if (displayFrom == "NovelReading") {
			gameManager.novelReadingPanel.GetComponent<NovelReading> ().EnterSection ();
		}
		if (displayFrom == "Reading") {
			gameManager.readingPanel.GetComponent<Reading> ().SetEnglishText ();
		}
		if (displayFrom == "GrammarDetail") {
			gameManager.grammarDetailPanel.GetComponent<GrammarDetail> ().SetDetailText ();
		}
	}

	public void OnFontSizeDropdownValueChanged () {
		var idx = fontSizeDropdown.GetComponent<Dropdown> ().value;
		// The stored value is read from Common.fontSizes by index. This matches the option text
		// because the options were built from that same list in order. The statistic reports the
		// index, for example "ReadingSettings_FontSize_2".
		PlayerPrefs.SetString ("FontSize", Common.fontSizes [idx]);
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("ReadingSettings_FontSize_" + idx);

		if (displayFrom == "NovelReading") {
			gameManager.novelReadingPanel.GetComponent<NovelReading> ().EnterSection ();
		}
		if (displayFrom == "Reading") {
			gameManager.readingPanel.GetComponent<Reading> ().SetEnglishText ();
		}
		if (displayFrom == "GrammarDetail") {
			gameManager.grammarDetailPanel.GetComponent<GrammarDetail> ().SetDetailText ();
		}
	}

	public void OnNightToggleValueChanged () {
		if (nightToggle.GetComponent<Toggle> ().isOn) {
			PlayerPrefs.SetInt ("NightMode", 1);
			gameManager.GetComponent<Network> ().SubmitClickStatToServer ("ReadingSettins_NightOn");
		} else {
			PlayerPrefs.SetInt ("NightMode", 0);
			gameManager.GetComponent<Network> ().SubmitClickStatToServer ("ReadingSettins_NightOff");
		}

		// Night mode also changes the recorder's alpha. For the Reading screen it triggers a full
		// InitLayout, where the font handlers only call SetEnglishText.
		gameManager.SetRecorderAlpha ();
		if (displayFrom == "NovelReading") {
			gameManager.novelReadingPanel.GetComponent<NovelReading> ().EnterSection ();
		}
		if (displayFrom == "Reading") {
			gameManager.readingPanel.GetComponent<Reading> ().InitLayout ();
		}
		if (displayFrom == "GrammarDetail") {
			gameManager.grammarDetailPanel.GetComponent<GrammarDetail> ().SetDetailText ();
		}
	}

	/// <summary>
	/// Writes the three defaults, then calls SetControls so the dropdowns and toggle show them
	/// before the open screen redraws. No statistic is sent here.
	/// </summary>
	public void OnRestoreClick () {
		PlayerPrefs.SetString ("ReadingFont", Common.fonts [0]);
		PlayerPrefs.SetString ("FontSize", Common.fontSizes [1]);
		PlayerPrefs.SetInt ("NightMode", 0);

		SetControls ();
		if (displayFrom == "NovelReading") {
			gameManager.novelReadingPanel.GetComponent<NovelReading> ().EnterSection ();
		}
		if (displayFrom == "Reading") {
			gameManager.readingPanel.GetComponent<Reading> ().SetEnglishText ();
		}
		if (displayFrom == "GrammarDetail") {
			gameManager.grammarDetailPanel.GetComponent<GrammarDetail> ().SetDetailText ();
		}
	}

	public void OnCloseClick () {
		Hide ();
	}
}
