/*
 * A row button in a course word list: it shows an order number and a word, colors itself for day
 * or night mode, and lets the learner mark the word as new. Only the text before the first newline
 * in word is used for audio, the new-word list, the detail panel and dictionary lookups. The
 * newWords list object is passed to the word detail panel it opens, so both work on the same list.
 * Marking or unmarking flies a temporary copy of the word between this row and the course panel's
 * new-words book button. The button's count label is updated when the flight ends.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class CourseWordItemButton : MonoBehaviour {
	public GameManager gameManager;
	/// <summary>
	/// Handed unchanged to the word detail panel on click.
	/// </summary>
	public List<string[]> words;
	public List<string> newWords;
	public GameObject orderText;
	public GameObject wordText;
	public GameObject newWordsAddButton;
	public GameObject dictButton;
	public GameObject animatingWordText;
	/// <summary>
	/// Shown as the row number; in day mode its parity also picks the row background.
	/// </summary>
	public int order;
	public string word;
	public string selectedDict;

	/// <summary>
	/// Tracks whether the add button shows the marked sprite. SetNewWordImage sets it and
	/// OnNewWordAddClick flips it.
	/// </summary>
	private bool isNewWord = false;

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<Button> ().onClick.AddListener (() => OnClick (gameObject));

		SetNewWordsAddButton ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetTexts () {
		orderText.GetComponent<Text> ().text = order.ToString ();
		Common.SetFontSizeByPixel (orderText, 40);
		wordText.GetComponent<Text> ().text = word;
		Common.SetFontSizeByPixel (wordText, 40);
	}

	/// <summary>
	/// Makes the add button a square half the row's height; for example, a 120-unit row gives a 60
	/// by 60 button.
	/// </summary>
	void SetNewWordsAddButton () {
		float height = gameObject.GetComponent<RectTransform> ().rect.height;
		float imageHeight = height / 2f;
		float imageWidth = imageHeight;

		RectTransform buttonRectTransform = newWordsAddButton.GetComponent<RectTransform> ();
		buttonRectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, imageWidth);
		buttonRectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, imageHeight);
	}

	public void SetImageColor () {
		int nightMode = PlayerPrefs.GetInt ("NightMode");
		if (nightMode == 1) {
			gameObject.GetComponent<Image> ().color = Common.colorNight;
			orderText.GetComponent<Text> ().color = Common.colorTextWhite;
			wordText.GetComponent<Text> ().color = Common.colorTextWhite;

			Common.ResetAlpha (newWordsAddButton, 0.5f);
		} else {
			orderText.GetComponent<Text> ().color = Common.colorTextBlack;
			wordText.GetComponent<Text> ().color = Common.colorTextBlack;

			Common.ResetAlpha (newWordsAddButton, 1.0f);

			// In day mode, odd rows are white and even rows a fixed tinted color, striping the
			// list. Night mode uses one color for every row.
			if (order % 2 == 1) {
				gameObject.GetComponent<Image> ().color = new Color (1f, 1f, 1f);
			} else {
				gameObject.GetComponent<Image> ().color = new Color (0.89411765f, 0.9647059f, 0.972549f);
			}
		}
	}

	public void SetNewWordImage () {
		// Checks only the first line of word against the list and sets isNewWord to match, keeping
		// the sprite and flag in agreement.
		if (newWords.Contains (word.Split ('\n') [0])) {
			newWordsAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword", typeof(Sprite)) as Sprite;
			isNewWord = true;
		} else {
			newWordsAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword1", typeof(Sprite)) as Sprite;
			isNewWord = false;
		}
	}

	/// <summary>
	/// Stores the dictionary key and shows the sprite whose resource name is "dict" plus that key.
	/// </summary>
	public void ResetDict (string dict) {
		selectedDict = dict;
		dictButton.GetComponent<Image> ().sprite = Resources.Load ("dict" + dict, typeof(Sprite)) as Sprite;
	}

	void OnClick (GameObject go) {
		// Audio plays with its flag fixed to true before the search image check, so a click that
		// only closes the search image still plays the word.
		gameManager.PlayWordAudio (word.Split ('\n') [0], 0, true);

		Course coursePanel = gameManager.coursePanel.GetComponent<Course> ();

		// While the search letters image is showing, a click only closes it and the detail panel
		// is not opened.
		if (coursePanel.isSearchImageShowing) {
			coursePanel.HideSearchLettersImage ();
			return;
		}

		WordDetail wordDetailPanel = gameManager.wordDetailPanel.GetComponent<WordDetail> ();
		// All fields are assigned before PlayInAnimation is called.
		wordDetailPanel.gameManager = gameManager;
		wordDetailPanel.newWords = newWords;
		wordDetailPanel.isFromSearch = false;
		wordDetailPanel.displayFrom = "Course";
		wordDetailPanel.words = words;
		wordDetailPanel.word = word.Split ('\n') [0];
		wordDetailPanel.PlayInAnimation ();
	}

	public void OnNewWordAddClick () {
		Course coursePanel = gameManager.coursePanel.GetComponent<Course> ();

		// Here the search image check comes first, so closing it plays no audio. Otherwise audio
		// follows the Sound preference.
		if (coursePanel.isSearchImageShowing) {
			coursePanel.HideSearchLettersImage ();
			return;
		}

		string selectedWord = word.Split ('\n') [0];

		bool soundOn = PlayerPrefs.GetInt ("Sound") == 1 ? true : false;
		gameManager.PlayWordAudio (selectedWord, 0, soundOn);

		// Toggling flips isNewWord, edits the shared list and swaps the sprite immediately, before
		// the animation runs.
		if (isNewWord) {
			isNewWord = false;
			newWords.Remove (selectedWord);

			newWordsAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword1", typeof(Sprite)) as Sprite;
			PlayDeselectedWordAnimation ();
		} else {
			isNewWord = true;
			// The Contains check keeps the word from being added to the list twice.
			if (!newWords.Contains (selectedWord)) {
				newWords.Add (selectedWord);
			}

			newWordsAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword", typeof(Sprite)) as Sprite;

			PlaySelectedWordAnimation ();
		}
	}

	void PlaySelectedWordAnimation () {
		GameObject instant = (GameObject)Instantiate (animatingWordText);
		instant.GetComponent<Text> ().text = word.Split ('\n') [0];
		instant.GetComponent<Text> ().color = Color.black;
		if (PlayerPrefs.GetInt ("NightMode") == 1) {
			instant.GetComponent<Text> ().color = Common.colorTextWhite;
		}

		instant.SetActive (true);
		instant.transform.SetParent (gameManager.coursePanel.GetComponent<RectTransform> ());
		instant.transform.position = gameObject.transform.position;

		// The flying copy starts at three times normal scale.
		Vector2 targetScale = new Vector2 (1, 1) * 3;
		instant.transform.localScale = targetScale;

		Common.SetFontSize (instant, 0.5f);
		GameObject newWordsBookButton = gameManager.coursePanel.GetComponent<Course> ().newWordsBookButton;
		Vector2 targetPos = newWordsBookButton.transform.position;
		// Flight time is the vertical gap as a fraction of screen height; for example, a button
		// 900 pixels above the row on an 1800-pixel screen gives 0.5 seconds.
		float distance = (newWordsBookButton.transform.position.y - gameObject.transform.position.y) / Screen.height;
		// On arrival the book label shows the new count, then the copy shrinks to nothing over one
		// second and is destroyed.
		instant.GetComponent<RectTransform> ().DOMove (targetPos, distance, false).OnComplete (() => {
			newWordsBookButton.GetComponentInChildren<Text>().text = string.Format ("生词本({0})", newWords.Count);
			instant.GetComponent<RectTransform> ().DOScale (0, 1).OnComplete (() => Destroy (instant));
		});
	}

	void PlayDeselectedWordAnimation () {
		GameObject instant = (GameObject)Instantiate (animatingWordText);
		instant.GetComponent<Text> ().text = word.Split ('\n') [0];
		instant.GetComponent<Text> ().color = Color.black;
		if (PlayerPrefs.GetInt ("NightMode") == 1) {
			instant.GetComponent<Text> ().color = Common.colorTextWhite;
		}

		instant.SetActive (true);
		instant.transform.SetParent (gameManager.coursePanel.GetComponent<RectTransform> ());
		GameObject newWordsBookButton = gameManager.coursePanel.GetComponent<Course> ().newWordsBookButton;
		// The reverse flight starts at the book button and ends on this row, using the same
		// duration formula.
		instant.transform.position = newWordsBookButton.transform.position;

		Vector2 targetScale = new Vector2 (1, 1) * 3;
		instant.transform.localScale = targetScale;

		Common.SetFontSize (instant, 0.5f);

		Vector2 targetPos = gameObject.transform.position;
		float distance = (newWordsBookButton.transform.position.y - targetPos.y) / Screen.height;
		// On arrival the count is updated and the copy is destroyed at once, without shrinking.
		instant.GetComponent<RectTransform> ().DOMove (targetPos, distance, false).OnComplete (() => {
			newWordsBookButton.GetComponentInChildren<Text>().text = string.Format ("生词本({0})", newWords.Count);
			Destroy (instant);
		});
	}

	public void OnDictClick () {
		// Builds the URL from the dictionary chosen by ResetDict and the first line of the word.
		string url = Common.GetDictURL (selectedDict, word.Split ('\n') [0]);

		Common.OpenWebView (url);
	}
}
