using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary> 
/// This script controls the actions on setting page
/// </summary>
public class Settings1 : MonoBehaviour {
	// Game manager object used to manipulate ui elements
	public GameManager gameManager;
	// Header text object
	public GameObject headerText;
	// Return button object
	public GameObject returnButton;
	// Fast mode button object
	public GameObject fastModeButton;
	// Set sound button object
	public GameObject soundButton;
	// Help button(about us)
	public GameObject helpButton;
	// Background "music" buttons
	public GameObject backgroundMusicButton;
	// Feedback button
	public GameObject feedbackButton;
	// Display from which panel
	public string displayFrom;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Set texts of the setting panel
	/// </summary>
	void SetTexts() {
		// Header text
		headerText.GetComponent<Text>().text = "设  置";
		Common.SetFontSize(headerText, 0.8f);
		// closeAd is read here but never used by this method.
		int closeAd = PlayerPrefs.GetInt("CloseAd");
		// Fast mode button
		int fastMode = PlayerPrefs.GetInt("FastMode");
		fastModeButton.GetComponentInChildren<Text>().text = fastMode == 0 ? "快速模式：关" : "快速模式：开";
		Common.SetFontSize(fastModeButton, 0.6f);
		// Sound button
		int sound = PlayerPrefs.GetInt("Sound");
		soundButton.GetComponentInChildren<Text>().text = sound == 0 ? "声音：关" : "声音：开";
		Common.SetFontSize(soundButton, 0.6f);
		// Help button
		helpButton.GetComponentInChildren<Text>().text = "关于我们";
		Common.SetFontSize(helpButton, 0.6f);
		// Background "music" button
		int backgroundMusicAvailable = PlayerPrefs.GetInt("BackgroundMusicAvailable");
		// The same button shows music settings when the stored flag is 1 and a rating prompt for
		// any other value, including a missing key read as 0.
		backgroundMusicButton.GetComponentInChildren<Text>().text = (backgroundMusicAvailable == 1) ? "背景音乐" : "给个好评";
		Common.SetFontSize(backgroundMusicButton, 0.6f);
		// Feedback button
		feedbackButton.GetComponentInChildren<Text>().text = "意见反馈(留言板)";
		Common.SetFontSize(feedbackButton, 0.51f);
	}

	void SetHeightLineImage() {
		Image[] childImages = gameObject.GetComponentsInChildren<Image>();
		for (int i = 0; i < childImages.Length; ++i) {
			// Only images named exactly "LineImage" are resized; every other child image keeps its
			// size.
			if (childImages[i].name != "LineImage") continue;
			// Scale is the header height over 60, e.g. a 90 pixel header gives lines 1.5 units
			// tall.
			float height = headerText.GetComponent<RectTransform>().rect.height;
			float scale = height / 60;
			RectTransform rt = childImages[i].GetComponent<RectTransform>();
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, scale);
		}
	}

	/// <summary>
	/// Play the in animation to display this panel
	/// </summary>
	public void PlayInAnimation() {
		SetTexts();
		// Sizing the line images from the header's rect height needs SetTexts to have set the
		// header font size first.
		SetHeightLineImage();
		gameManager.HideBannerAd();
		gameManager.display = "Settings1";
		gameObject.SetActive(true);
		Vector2 startPosition = new Vector2(-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = startPosition;
		// Start is half a screen width off the left edge, so the panel's centre slides to the
		// screen centre in 0.3 seconds.
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {
			
		});
	}

	/// <summary>
	/// Response to speed mode click event
	/// </summary>
	public void OnFastModeClick() {
		if (!IsClickValid()) return;
		Common.PlaySoundAudio("button_click");

		int fastMode = PlayerPrefs.GetInt("FastMode");
		// A missing key reads as 0, so fast mode counts as off until first switched on.
		if (fastMode == 0) {
			PlayerPrefs.SetInt("FastMode", 1);
			fastModeButton.GetComponentInChildren<Text>().text = "快速模式：开";
			// The statistic is sent after the new value is saved, so the saved setting does not
			// depend on the network call.
			gameManager.GetComponent<Network>().SubmitClickStatToServer("Settings_FastModeOn");
		}
		else {
			PlayerPrefs.SetInt("FastMode", 0);
			fastModeButton.GetComponentInChildren<Text>().text = "快速模式：关";
			gameManager.GetComponent<Network>().SubmitClickStatToServer("Settings_FastModeOff");
		}
	}

	/// <summary>
	/// Response to sound click event
	/// </summary>
	public void OnSoundClick() {
		if (!IsClickValid()) return;
		Common.PlaySoundAudio("button_click");

		int sound = PlayerPrefs.GetInt("Sound");
		// Any stored value other than 0 counts as on, and a click then writes 0.
		if (sound == 0) {
			PlayerPrefs.SetInt("Sound", 1);
			soundButton.GetComponentInChildren<Text>().text = "声音：开";
			gameManager.GetComponent<Network>().SubmitClickStatToServer("Settings_SoundOn");
		}
		else {
			PlayerPrefs.SetInt("Sound", 0);
			soundButton.GetComponentInChildren<Text>().text = "声音：关";
			gameManager.GetComponent<Network>().SubmitClickStatToServer("Settings_SoundOff");
		}
	}

	/// <summary>
	/// Response to background music clicks
	/// </summary>
	public void OnBackgroundMusicClick() {
		if (!IsClickValid()) return;
		Common.PlaySoundAudio("button_click");

		int backgroundMusicAvailable = PlayerPrefs.GetInt("BackgroundMusicAvailable");
		if (backgroundMusicAvailable == 1) {			// background music is available
			// Play the slide in animation to the music settings panel
			MusicSettings script = gameManager.musicSettingsPanel.GetComponent<MusicSettings>();
			script.gameManager = gameManager;
			// displayFrom tells the opened panel to return to this one when it closes.
			script.displayFrom = "Settings1";
			script.PlayInAnimation();
		}
		else {		// background music is not available
			// OnRateClick repeats the click check and plays the click sound a second time.
			OnRateClick();
		}
	}

	/// <summary>
	/// Response to rate us click event
	/// </summary>
	public void OnRateClick() {
		if (!IsClickValid()) return;
		Common.PlaySoundAudio("button_click");
		gameManager.GetComponent<Network>().SubmitClickStatToServer("Settings_Rate");
		Common.Rate();
	}

	/// <summary>
	/// Response to help(about us) click event
	/// </summary>
	public void OnHelpClick() {
		// This button plays no click sound, unlike the toggle buttons.
		if (!IsClickValid()) return;
		// Play the slide in animation to display the about panel
		About script = gameManager.aboutPanel.GetComponent<About>();
		script.gameManager = gameManager;
		script.displayFrom = "Settings1";
		script.PlayInAnimation();
	}

	/// <summary>
	/// Response to return button click event
	/// </summary>
	public void OnReturnClick() {
		if (!IsClickValid()) return;

		// Play the slide out animation to hide this panel
		gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => {
			// Deactivating in the tween callback keeps the panel visible until it has fully left
			// the screen.
			gameObject.SetActive(false);
			gameManager.display = displayFrom;
			// The banner ad stays hidden when returning to the welcome screen and comes back for
			// every other caller panel.
			if (gameManager.display != "Welcome") {
				gameManager.ShowBannerAd();
			}
		});
	}

	public void OnFeedbackClick() {
		if (!IsClickValid()) return;
		// Play the slide in animation to display the feedback panel
		Feedback script = gameManager.feedbackPanel.GetComponent<Feedback>();
		script.gameManager = gameManager;
		script.displayFrom = "Settings1";
		script.PlayInAnimation();
	}

	/// <summary>
	/// Determine whether the clicks of the buttons is valid
	/// The clicks is not valid if vip tip register panel is displaying
	/// </summary>
	bool IsClickValid() {
		// While the VIP register tip is showing, every button on this panel is ignored.
		if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing) return false;
		return true;
	}
}
