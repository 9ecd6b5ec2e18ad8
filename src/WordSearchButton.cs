/*
 * Sizes its label's font to 90% of the button's width at start. A click opens the word search
 * panel and fades the label out, or, when gameManager reports the panel is showing, hides the
 * panel and fades the label back in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class WordSearchButton : MonoBehaviour {
	public GameManager gameManager;

	void Start () {
		var width = gameObject.GetComponent<RectTransform> ().rect.width;
		// A button 60 wide gets a font size of 54, truncated to an integer.
		int fontSize = (int)(width * 0.9f);
		var text = gameObject.GetComponentInChildren<Text> ();
		text.fontSize = fontSize;
	}

	void Update () {
	}

	public void OnClick () {
		Common.PlaySoundAudio ("button_click");
		var wordSearchPanel = gameManager.wordSearchPanel.GetComponent<WordSearchPanel> ();
		if (!gameManager.isWordSearchShowing) {
			gameObject.GetComponentInChildren<Text> ().DOFade (0, 0.3f);
			wordSearchPanel.PlayInAnimation ();
		} else {
			gameObject.GetComponentInChildren<Text> ().DOFade (1, 0.3f);
			wordSearchPanel.OnHideClick ();
		}
	}
}
