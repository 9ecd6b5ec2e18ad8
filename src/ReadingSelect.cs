/*
 * Shows the reading hub with three entries (novels, reading exams and jokes) and routes each tap
 * to the matching screen through the shared GameManager. PlayInAnimation and Show both fill the
 * texts, record "ReadingSelect" in gameManager.display, activate and size the buttons, and then
 * either slide the panel in or place it at once. The click handlers set gameManager.scene, hide
 * the panel named by displayFrom, report a click statistic and hand control to the next panel. The
 * caller must set displayFrom before the player acts, because OnButtonClick and OnReturnClick both
 * depend on it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ReadingSelect : MonoBehaviour {
	public GameManager gameManager;
	public GameObject headerText;
	public GameObject returnButton;
	public GameObject novelButton;
	public GameObject novelTitleButton;
	public GameObject readingButton;
	public GameObject readingTitleButton;
	public GameObject jokeButton;
	public GameObject jokeTitleButton;
	/// <summary>
	/// Name of the screen that opened this panel. OnButtonClick uses it to pick a panel to hide,
	/// and OnReturnClick writes it back into gameManager.display.
	/// </summary>
	public string displayFrom;

	// Use this for initialization
	void Start () {
		// The return button's size follows the screen width, divided by a shared unit from Common.
		Common.SetControlSize (returnButton, Screen.width / Common.widthReturnButtonUnit);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Runs on every show, so the header and the three title labels always have their text and font
	/// scale before the panel becomes visible.
	/// </summary>
	void SetTexts () {
		headerText.GetComponent<Text> ().text = "阅  读";
		Common.SetFontSize (headerText, 0.8f);

		novelTitleButton.GetComponentInChildren<Text> ().text = "世界名著双语阅读";
		Common.SetFontSize (novelTitleButton, 0.5f);

		readingTitleButton.GetComponentInChildren<Text> ().text = "阅读理解真题闯关";
		Common.SetFontSize (readingTitleButton, 0.5f);

		jokeTitleButton.GetComponentInChildren<Text> ().text = "看笑话学英语";
		Common.SetFontSize (jokeTitleButton, 0.5f);
	}

	public void PlayInAnimation () {
		SetTexts ();
		gameManager.display = "ReadingSelect";
		gameObject.SetActive (true);
		novelButton.SetActive (true);
		jokeButton.SetActive (true);
		jokeTitleButton.SetActive (true);
		readingButton.SetActive (true);
		novelTitleButton.SetActive (true);
		readingTitleButton.SetActive (true);

		// Screen.width / 2 is integer division, while the other two buttons use a float divisor,
		// so a 1080-wide screen passes 540 for reading and 432 for joke and novel.
		Common.SetControlSize (readingButton, Screen.width / 2);
		Common.SetControlSize (jokeButton, Screen.width / 2.5f);
		Common.SetControlSize (novelButton, Screen.width / 2.5f);

		// The panel starts one screen width left of its resting place and slides to the centre.
		// For a width of 1080 it starts at x = -540 and moves to x = 540 in 0.3 s.
		var beginPosition = new Vector2 (-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = beginPosition;
		gameObject.GetComponent<RectTransform> ().DOMoveX (Screen.width / 2, 0.3f).OnComplete (() => {
		});
	}

	/// <summary>
	/// Does the same setup as PlayInAnimation but puts the panel at the screen centre at once, with
	/// no slide.
	/// </summary>
	public void Show () {
		SetTexts ();
		gameManager.display = "ReadingSelect";
		gameObject.SetActive (true);
		novelButton.SetActive (true);
		readingButton.SetActive (true);
		jokeButton.SetActive (true);
		jokeTitleButton.SetActive (true);
		novelTitleButton.SetActive (true);
		readingTitleButton.SetActive (true);

		Common.SetControlSize (readingButton, Screen.width / 2);
		Common.SetControlSize (jokeButton, Screen.width / 2.5f);
		Common.SetControlSize (novelButton, Screen.width / 2.5f);

		var beginPosition = new Vector2 (Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = beginPosition;
	}

	/// <summary>
	/// Chains the button entrance. The reading button spins 360° on Y and grows from half size to
	/// full over 0.6 s. When it finishes, its title fades in and the novel button is activated. The
	/// novel tweens are inserted at 0.6 s, so they start as the reading tweens end.
	/// </summary>
	void PlayButtonsInAnmation () {
		var seq = DOTween.Sequence ();

		var time = 0.6f;
		var smallSize = new Vector2 (0.5f, 0.5f);
		var originalSize = new Vector2 (1.0f, 1.0f);

		// reading 按钮
		readingButton.SetActive (true);
		var sequence = readingButton.GetComponent<RectTransform> ().DORotate (new Vector3 (0, 360, 0), time, RotateMode.LocalAxisAdd).SetEase (Ease.OutSine);
		seq.Insert (0.0f, sequence);
		readingButton.transform.localScale = smallSize;
		sequence = readingButton.GetComponent<RectTransform> ().DOScale (originalSize, time).SetEase (Ease.OutBack).OnComplete (() => {
			FadeInTitleButtonText (readingTitleButton);
			novelButton.SetActive (true);
		});
		seq.Insert (0.0f, sequence);
		// novel 按钮
		sequence = novelButton.GetComponent<RectTransform> ().DORotate (new Vector3 (0, 360, 0), time, RotateMode.LocalAxisAdd).SetEase (Ease.OutSine);
		seq.Insert (time, sequence);
		novelButton.transform.localScale = smallSize;
		sequence = novelButton.GetComponent<RectTransform> ().DOScale (originalSize, time).SetEase (Ease.OutBack).OnComplete (() => {
			FadeInTitleButtonText (novelTitleButton);
		});
		seq.Insert (time, sequence);
	}

	void FadeInTitleButtonText (GameObject obj) {
		obj.SetActive (true);
		// The alpha is reset to 0 first, so the 0.3 s fade always starts from fully transparent,
		// even if the label was visible before.
		Common.ResetTextAlpha (obj.GetComponentInChildren<Text> (), 0.0f);
		obj.GetComponentInChildren<Text> ().DOFade (1.0f, 0.3f);
	}

	public void OnJokeClick () {
		Common.PlaySoundAudio ("button_click");
		gameManager.scene = "Joke";
		OnButtonClick ();
		gameObject.SetActive (false);
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("ReadingSelect_Joke");
		gameManager.InitModeJoke ();
		gameManager.ReadingChooseLevel (gameManager.modeReading);
	}

	public void OnReadingClick () {
		Common.PlaySoundAudio ("button_click");
		gameManager.scene = "Reading";
		OnButtonClick ();
		gameObject.SetActive (false);
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("ReadingSelect_Exam");

		var degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect> ();
		degreeSelect.gameManager = gameManager;
		gameManager.isNewWordsFromWelcome = false;
		degreeSelect.displayFrom = "ReadingSelect";
		degreeSelect.Show ();
	}

	public void OnNovelClick () {
		Common.PlaySoundAudio ("button_click");
		gameManager.scene = "Novel";
		OnButtonClick ();
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("ReadingSelect_Novel");
		var novelSelect = gameManager.novelSelectPanel.GetComponent<NovelSelect> ();
		novelSelect.gameManager = gameManager;
		gameManager.isNewWordsFromWelcome = false;
		novelSelect.displayFrom = "ReadingSelect";
		novelSelect.Show ();
	}

	/// <summary>
	/// Hides the panel that opened this one when it is Game, Listening, Phrase or Oral. Any other
	/// displayFrom value, such as "Welcome", leaves every panel as it is.
	/// </summary>
	void OnButtonClick () {
		if (displayFrom == "Game") {
			gameManager.gamePanel.SetActive (false);
		}
		if (displayFrom == "Listening") {
			gameManager.listeningPanel.SetActive (false);
		}
		if (displayFrom == "Phrase") {
			gameManager.phrasePanel.SetActive (false);
		}
		if (displayFrom == "Oral") {
			gameManager.oralPanel.SetActive (false);
		}
	}

	public void OnReturnClick () {
		// display is restored at once, before the 0.3 s slide-out finishes.
		gameManager.display = displayFrom;
		// After sliding off to the left, the completion step repositions the record controls (only
		// when returning to Welcome), hides the banner ad, deactivates the panel and then shows an
		// interstitial ad.
		gameObject.GetComponent<RectTransform> ().DOMoveX (-Screen.width / 2, 0.3f).OnComplete (() => {
			if (displayFrom == "Welcome") {
				gameManager.AdjustRecordControlsPosition ();
			}
			gameManager.HideBannerAd ();
			gameObject.SetActive (false);
			gameManager.ShowInterstitialAd ();
		});
	}
}
