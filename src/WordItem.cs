/*
 * A list row for one word. It shows the row number, the word, a frequency marker and a light or
 * dark background, and it has a toggle that adds the word to or removes it from a new-words list.
 * That list is a reference the caller assigns, so a toggle changes the caller's list directly.
 * Every click handler first asks the MyWords panel whether clicks are accepted, and does nothing
 * if not. Toggling flies a copy of the word's text between this row and the MyWords panel's
 * new-words button, then writes the list's new count onto that button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class WordItem : MonoBehaviour {
	public GameManager gameManager;
	public List<string> newWords;
	public GameObject orderText;
	public GameObject wordText;
	public GameObject frequentText;
	public GameObject newWordsAddButton;
	public GameObject animatingWordText;
	public int order;
	public int frequent;
	public string word;
	public string selectedDict;
	public string completedSelect;

	/// <summary>
	/// Set only by SetNewWordImage and the toggle, and false until one of them runs, so
	/// SetNewWordImage must be called after newWords and word are assigned for the first toggle to
	/// take the right branch.
	/// </summary>
	bool isNewWord;

	/// <summary>
	/// Needs a Button component on this same object; the row click plays the word's audio through
	/// OnClick.
	/// </summary>
	void Start () {
		gameObject.GetComponent<Button>().onClick.AddListener (delegate {
			OnClick (gameObject);
		});
	}

	void Update () {
	}

	public void SetTexts () {
		orderText.GetComponent<Text> ().text = order.ToString ();
		Common.SetFontSizeByPixel (orderText, 40);

		wordText.GetComponent<Text> ().text = word;
		Common.SetFontSizeByPixel (wordText, 40);

		// Only the value 1 shows the marker; zero or any other value hides it.
		if (frequent == 1) {
			frequentText.SetActive (true);
		} else {
			frequentText.SetActive (false);
		}
		Common.SetFontSizeByPixel (frequentText, 32);
	}

	public void SetImageColor () {
		// Odd orders get white and even orders a pale blue, so with order starting at 1 the rows
		// alternate from white.
		if (order % 2 == 1) {
			gameObject.GetComponent<Image> ().color = new Color (255 / 255f, 255 / 255f, 255 / 255f);
		} else {
			gameObject.GetComponent<Image> ().color = new Color (228 / 255f, 246 / 255f, 248 / 255f);
		}
	}

	public void SetNewWordImage () {
		// Only the text before the first newline is the key, the same key used for add, remove,
		// audio and the dictionary lookup.
		if (newWords.Contains (word.Split ('\n') [0])) {
			newWordsAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword", typeof(Sprite)) as Sprite;
			isNewWord = true;
		} else {
			newWordsAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword1", typeof(Sprite)) as Sprite;
			isNewWord = false;
		}
	}

	public void ResetDict (string dict) {
		selectedDict = dict;
	}

	void OnClick (GameObject go) {
		if (!gameManager.myWordsPanel.GetComponent<MyWords> ().IsClickValid ()) {
			return;
		}

		gameManager.PlayWordAudio (word.Split ('\n') [0], 0f, true);
	}

	public void OnNewWordAddClick () {
		if (!gameManager.myWordsPanel.GetComponent<MyWords> ().IsClickValid ()) {
			return;
		}

		var word = this.word.Split ('\n') [0];
		var newWords = this.newWords;

		// A stored value of 1 plays sound; any other value, including 0 when the key was never
		// set, plays silently. OnClick always passes true.
		var playSound = PlayerPrefs.GetInt("Sound") == 1 ? true : false;
		gameManager.PlayWordAudio (word, 0f, playSound);

		// The branch follows isNewWord, not the list. Add skips the word if the list already holds
		// it, so the list gets no duplicates.
		if (isNewWord) {
			isNewWord = false;
			newWords.Remove (word);
			newWordsAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword1", typeof(Sprite)) as Sprite;
			PlayDeselectedWordAnimation ();
		} else {
			isNewWord = true;
			if (!newWords.Contains (word)) {
				newWords.Add (word);
			}
			newWordsAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword", typeof(Sprite)) as Sprite;
			PlaySelectedWordAnimation ();
		}
	}

	void PlaySelectedWordAnimation () {
		var text = Instantiate (animatingWordText);
		text.GetComponent<Text> ().text = word.Split ('\n') [0];
		text.GetComponent<Text> ().color = Color.black;
		text.SetActive (true);
		text.transform.SetParent (gameManager.myWordsPanel.GetComponent<RectTransform> ());
		text.transform.position = gameObject.transform.position;
		text.transform.localScale = new Vector2 (1f, 1f) * 3;
		Common.SetFontSize (text, 0.5f);

		var button = gameManager.myWordsPanel.GetComponent<MyWords> ().newWordsAddButton;
		var buttonPosition = (Vector2)button.transform.position;
		// Seconds equal the vertical distance as a share of screen height: a row at y=900, the
		// button at y=100 and a 1600-pixel screen give (900-100)/1600 = 0.5 s.
		var durationFactor = (gameObject.transform.position.y - buttonPosition.y) / Screen.height;
		var tween = text.GetComponent<RectTransform> ().DOMove (buttonPosition, durationFactor);
		// The count on the button changes only when the flight lands, and the copy then shrinks to
		// zero over 1 s before it is destroyed.
		tween.OnComplete(delegate {
			button.GetComponentInChildren<Text>().text = string.Format("生词本({0})", newWords.Count);
			var scaleTween = text.GetComponent<RectTransform>().DOScale(0, 1);
			scaleTween.OnComplete(delegate { Destroy(text); });
		});
	}

	/// <summary>
	/// This is the reverse flight, from the MyWords button to this row. The copy is destroyed as
	/// soon as it arrives, with no shrink.
	/// </summary>
	void PlayDeselectedWordAnimation () {
		var text = Instantiate (animatingWordText);
		text.GetComponent<Text> ().text = word.Split ('\n') [0];
		text.GetComponent<Text> ().color = Color.black;
		text.SetActive (true);
		text.transform.SetParent (gameManager.myWordsPanel.GetComponent<RectTransform> ());
		var button = gameManager.myWordsPanel.GetComponent<MyWords> ().newWordsAddButton;
		var buttonPosition = button.transform.position;
		text.transform.position = buttonPosition;
		text.transform.localScale = new Vector2 (1f, 1f) * 3;
		Common.SetFontSize (text, 0.5f);

		var position = (Vector2)gameObject.transform.position;
		var durationFactor = (position.y - buttonPosition.y) / Screen.height;
		var tween = text.GetComponent<RectTransform>().DOMove(position, durationFactor);
		tween.OnComplete(delegate { 
			button.GetComponentInChildren<Text>().text = string.Format("生词本({0})", newWords.Count);
			Destroy(text);
		});
	}

	public void OnDictClick () {
		if (!gameManager.myWordsPanel.GetComponent<MyWords>().IsClickValid()) {
			return;
		}

		// Uses the dictionary last set by ResetDict, which may be null if ResetDict was never
		// called.
		var url = Common.GetDictURL (selectedDict, word.Split ('\n') [0]);
		Common.OpenWebView (url);
	}
}
