/*
 * Shows one row of a reading passage's word list: its order number, the word, and a marker when
 * frequent is 1. It also lets the player open the word's details, look it up in a dictionary, or
 * toggle it in the shared new-words list. The word string may hold several lines, and only the
 * text before the first newline is used for audio, lookups and list membership. newWords is a
 * reference to a list shared with whoever filled this row and is passed on to WordDetail, so
 * additions and removals here show up in every holder of that list. Adding or removing a word
 * plays a flying-label animation between the row and the Reading panel's new-words book button,
 * which then shows the new count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class ReadingWordItem : MonoBehaviour {
	public GameManager gameManager;
	/// <summary>
	/// Passed on to WordDetail unchanged when the row is clicked.
	/// </summary>
	public List<string[]> words;
	public List<string> newWords;
	public GameObject orderText;
	public GameObject wordText;
	public GameObject frequentText;
	public GameObject newWordsAddButton;
	public GameObject dictButton;
	public GameObject animatingWordText;
	public int order;
	public int frequent;
	public string word;
	public string selectedDict;
	public string completedSelect;
	/// <summary>
	/// Tracks the button state, and OnNewWordAddClick decides by this flag, not by looking in
	/// newWords. SetNewWordImage must run first to sync it with the list.
	/// </summary>
	private bool isNewWord;

	// Use this for initialization
	void Start () {
		// The click handler is attached in code rather than in the Inspector.
		gameObject.GetComponent<Button> ().onClick.AddListener (() => {
			OnClick (gameObject);
		});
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
		if (frequent == 1) {
			frequentText.SetActive (true);
		} else {
			frequentText.SetActive (false);
		}
		Common.SetFontSizeByPixel (frequentText, 32);
	}

	/// <summary>
	/// Makes the add button a square half the row's height; for example, a 120-high row gives a 60
	/// × 60 button.
	/// </summary>
	void SetNewWordsAddButton () {
		var height = gameObject.GetComponent<RectTransform>().rect.height;
		var width = height / 2;
		var space = width;
		var rect = newWordsAddButton.GetComponent<RectTransform> ();
		rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, space);
		rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, width);
	}

	/// <summary>
	/// In night mode the row gets the night colour, white text and a half-transparent add button.
	/// Otherwise rows alternate by order: odd rows are white and even rows get a pale blue-green
	/// tint (order 3 is white, order 4 is tinted). The frequent marker's colour is never changed
	/// here.
	/// </summary>
	public void SetImageColor () {
		var mode = PlayerPrefs.GetInt ("NightMode");
		if (mode == 1) {
			gameObject.GetComponent<Image> ().color = Common.colorNight;
			orderText.GetComponent<Text> ().color = Common.colorTextWhite;
			wordText.GetComponent<Text> ().color = Common.colorTextWhite;
			Common.ResetAlpha (newWordsAddButton, 0.5f);
		} else {
			orderText.GetComponent<Text> ().color = Common.colorTextBlack;
			wordText.GetComponent<Text> ().color = Common.colorTextBlack;
			Common.ResetAlpha (newWordsAddButton, 1.0f);

			if (order % 2 == 1) {
				gameObject.GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f);
			} else {
				gameObject.GetComponent<Image> ().color = new Color(228.0f/255.0f, 246.0f/255.0f, 248.0f/255.0f);
			}
		}
	}

	public void SetNewWordImage () {
		if (newWords.Contains(word.Split('\n')[0])) {
			newWordsAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword", typeof(Sprite)) as Sprite;
			isNewWord = true;
		} else {
			newWordsAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword1", typeof(Sprite)) as Sprite;
			isNewWord = false;
		}
	}

	public void ResetDict (string dict) {
		selectedDict = dict;
		dictButton.GetComponent<Image> ().sprite = Resources.Load ("dict" + dict, typeof(Sprite)) as Sprite;
	}

	private void OnClick (GameObject go) {
		// The word is always spoken on click, even when the click only closes the search overlay
		// below.
		gameManager.PlayWordAudio (word.Split('\n')[0], 0f, true);

		var reading = gameManager.readingPanel.GetComponent<Reading>();
		// While the search-letters image is open, the first click only hides it and does not open
		// the word details.
		if (reading.isSearchImageShowing) {
			reading.HideSearchLettersImage();
			return;
		}
		var wordDetail = gameManager.wordDetailPanel.GetComponent<WordDetail> ();
		wordDetail.gameManager = gameManager;

		wordDetail.newWords = newWords;
		wordDetail.isFromSearch = false;
		wordDetail.displayFrom = "Reading";
		wordDetail.words = words;
		wordDetail.word = word.Split('\n')[0];
		wordDetail.PlayInAnimation ();
	}

	/// <summary>
	/// Unlike OnClick, audio plays only when the "Sound" preference is 1. The add path checks for
	/// duplicates before adding, and the remove path deletes the first match.
	/// </summary>
	public void OnNewWordAddClick () {
		var selecteWord = word.Split('\n')[0];
		var sound = PlayerPrefs.GetInt ("Sound") == 1 ? true : false;
		gameManager.PlayWordAudio (selecteWord, 0f, sound);
		if (isNewWord) {
			isNewWord = false;
			newWords.Remove (selecteWord);
			newWordsAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword1", typeof(Sprite)) as Sprite;
			PlayDeselectedWordAnimation();
		} else {
			isNewWord = true;
			if (!newWords.Contains (selecteWord)) {
				newWords.Add (selecteWord);
			}
			newWordsAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword", typeof(Sprite)) as Sprite;
			PlaySelectedWordAnimation();
		}

		// The search overlay is hidden after a toggle, but unlike OnClick the toggle still takes
		// effect.
		var reading = gameManager.readingPanel.GetComponent<Reading>();
		if (reading.isSearchImageShowing) {
			reading.HideSearchLettersImage();
		}
	}

	/// <summary>
	/// A copy of the template label starts over this row at three times its scale and flies to the
	/// new-words book button. The flight lasts the vertical distance divided by the screen height:
	/// a row at y = 400, a button at y = 1600 and a 1920-high screen give 0.625 s. On arrival the
	/// button label shows the new count, then the copy shrinks to nothing over 1 s and is
	/// destroyed.
	/// </summary>
	void PlaySelectedWordAnimation () {
		var wordAnime = Instantiate (animatingWordText) as GameObject;
		var text = wordAnime.GetComponent<Text> ();
		text.text = word.Split ('\n') [0];
		text.color = Color.black;
		if (PlayerPrefs.GetInt ("NightMode") == 1) {
			text.color = Common.colorTextWhite;
		}
		wordAnime.SetActive (true);
		wordAnime.transform.SetParent (gameManager.readingPanel.GetComponent<RectTransform> ());
		wordAnime.transform.position = gameObject.transform.position;
		var initScale = new Vector2 (1.0f, 1.0f) * 3;
		wordAnime.transform.localScale = initScale;
		Common.SetFontSize (wordAnime, 0.5f);

		var imagePos = gameManager.readingPanel.GetComponent<Reading> ().newWordsBookButton;
		var pos = (Vector2)imagePos.transform.position;

		var time = (imagePos.transform.position.y - gameObject.transform.position.y) / Screen.height;
		wordAnime.GetComponent<RectTransform> ().DOMove (pos, time).OnComplete (() => {
			var newWordsBookButton = gameManager.readingPanel.GetComponent<Reading>().newWordsBookButton;
			newWordsBookButton.GetComponentInChildren<Text>().text = string.Format("生词本({0})", newWords.Count);
			wordAnime.GetComponent<RectTransform> ().DOScale (0, 1.0f).OnComplete (() => {
				Destroy (wordAnime);
			});
		});
	}

	/// <summary>
	/// Reverses the add animation. The copy starts at the book button, flies back to this row with
	/// the same timing formula, updates the count on arrival and is destroyed without shrinking.
	/// </summary>
	void PlayDeselectedWordAnimation () {
		var wordAnime = Instantiate (animatingWordText) as GameObject;
		var text = wordAnime.GetComponent<Text> ();
		text.text = word.Split ('\n') [0];
		text.color = Color.black;
		if (PlayerPrefs.GetInt ("NightMode") == 1) {
			text.color = Common.colorTextWhite;
		}
		wordAnime.SetActive (true);
		wordAnime.transform.SetParent (gameManager.readingPanel.GetComponent<RectTransform>());
		var imagePos = gameManager.readingPanel.GetComponent<Reading>().newWordsBookButton;
		wordAnime.transform.position = imagePos.transform.position;
		var initScale = new Vector2(1.0f, 1.0f) * 3;
		wordAnime.transform.localScale = initScale;
		Common.SetFontSize(wordAnime, 0.5f);

		var position = (Vector2)gameObject.transform.position;
		var time = (imagePos.transform.position.y - position.y) / Screen.height;
		wordAnime.GetComponent<RectTransform>().DOMove(position, time).OnComplete(()=>{
			var newWordsBookButton = gameManager.readingPanel.GetComponent<Reading>().newWordsBookButton;
			newWordsBookButton.GetComponentInChildren<Text>().text = string.Format("生词本({0})", newWords.Count);
			Destroy(wordAnime);
		});
	}

	// 在词典中查询
	public void OnDictClick () {
		// The lookup address comes from the dictionary chosen by ResetDict and the first line of
		// the word.
		var url = Common.GetDictURL (selectedDict, word.Split ('\n') [0]);
		Common.OpenWebView (url);
	}
}
