/*
 * Shows the grammar menu panel. It stacks five mode buttons vertically, sets every label and dims
 * three buttons to half alpha. Then it either slides the panel in from the left (PlayInAnimation)
 * or shows it in place (Show). OnReturnClick slides it back out and hands gameManager.display back
 * to displayFrom, and the down image toggles with the scroll position.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;

public class GrammarSelect : MonoBehaviour
{
	public GameManager gameManager;
	public GameObject headerText;
	public GameObject returnButton;
	public GameObject scrollView;
	public GameObject buttonsPanel;
	public GameObject grammarLearningButton;
	public GameObject grammarGameButton;
	public GameObject synonymButton;
	public GameObject antonymButton;
	public GameObject wordClassifyButton;
	public GameObject irregularPluralsButton;
	public GameObject irregularComparativeButton;
	public GameObject downImage;
	/// <summary>
	/// A new array on each access. Its order sets the stacking from top to bottom, and the plural
	/// and comparative buttons get labels but no layout here.
	/// </summary>
	public GameObject[] buttons {
		get {
			return new GameObject[]{ grammarLearningButton, grammarGameButton, wordClassifyButton, synonymButton, antonymButton};
		}
	}

	public string displayFrom;

	void Start() {
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
	}

	void Update() {
	}

	void SetTexts () {
		headerText.GetComponent<Text>().text = "语  法";
		Common.SetFontSize(headerText, 0.7f);
	}
		
	/// <summary>
	/// Buttons are 80% of the panel width, centred, with height width/6.3 and a gap of half a
	/// height. For a width of 1000 that is 800 by about 127 with gaps of about 63.5, so five
	/// buttons need a panel about 889 tall.
	/// </summary>
	void InitButtonsPosition () {
		float width = gameObject.GetComponent<RectTransform>().rect.width;
		float height = gameObject.GetComponent<RectTransform>().rect.height;
		float buttonWidth = width * 0.8f;
		float buttonHeight = buttonWidth / 6.3f;
		float left = (width - buttonWidth) / 2;
		float gap = buttonHeight / 2;
		foreach (GameObject button in buttons) {
			button.GetComponent<ModeButton>().gameManager = gameManager;
			RectTransform rect = button.GetComponent<RectTransform>();
			rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
			rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
			rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, left, buttonWidth);
			// IndexOf still finds each button in the new array because the array holds the same
			// object references.
			rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Array.IndexOf(buttons, button) * (buttonHeight + gap), buttonHeight);
		}
		float panelHeight = buttons.Length * (buttonHeight + gap) - gap;
		buttonsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, panelHeight);
	}

	void SetButtonTexts () {
		grammarLearningButton.GetComponentInChildren<Text>().text = "语法学习";
		Common.SetFontSize(grammarLearningButton);
		grammarGameButton.GetComponentInChildren<Text>().text = "语法闯关";
		Common.SetFontSize(grammarGameButton);

		wordClassifyButton.GetComponentInChildren<Text>().text = "单词归类(按词性)";
		Common.SetFontSize(wordClassifyButton);
		synonymButton.GetComponentInChildren<Text>().text = "同义词";
		Common.SetFontSize(synonymButton);
		antonymButton.GetComponentInChildren<Text>().text = "反义词";
		Common.SetFontSize(antonymButton);
		irregularPluralsButton.GetComponentInChildren<Text>().text = "不规则复数";
		Common.SetFontSize(irregularPluralsButton);
		irregularComparativeButton.GetComponentInChildren<Text>().text = "不规则比较级";
		Common.SetFontSize(irregularComparativeButton);

		Common.ResetAlpha(wordClassifyButton, 0.5f);
		Common.ResetTextAlpha(wordClassifyButton.GetComponentInChildren<Text>(), 0.5f);
		Common.ResetAlpha(synonymButton, 0.5f);
		Common.ResetTextAlpha(synonymButton.GetComponentInChildren<Text>(), 0.5f);
		Common.ResetAlpha(antonymButton, 0.5f);
		Common.ResetTextAlpha(antonymButton.GetComponentInChildren<Text>(), 0.5f);
	}
		
	public void PlayInAnimation () {
		InitButtonsPosition();
		SetTexts();
		SetButtonTexts();
		gameManager.display = "GrammarSelect";
		gameManager.HideBannerAd();
		gameObject.SetActive(true);
		downImage.SetActive(false);
		// Starts one screen width left of the centre, in screen coordinates, and tweens to the
		// centre over 0.3 s. The scroll resets only after arrival.
		Vector2 initPosition = new Vector2(- Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = initPosition;
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(
			() => {
				Common.ResetScrollPosition(scrollView);
			}
		);
	}

	public void Show () {
		InitButtonsPosition();
		SetTexts();
		SetButtonTexts();
		gameManager.display = "GrammarSelect";
		gameManager.HideBannerAd();
		gameObject.SetActive(true);
		downImage.SetActive(false);
		Common.ResetScrollPosition(scrollView);
	}

	public void OnScrollViewValueChanged () {
		float value = scrollView.GetComponent<ScrollRect>().verticalScrollbar.value;
		// Between 0.1 and 0.9 the image keeps its state, so it doesn't flicker near one threshold.
		if (value < 0.1f) {
			downImage.SetActive(false);
		} else if (value > 0.9f) {
			downImage.SetActive(true);
		}
	}

	public void OnReturnClick () {
		gameObject.transform.GetComponent<RectTransform>().DOMoveX(- Screen.width / 2, 0.3f).OnComplete(
			() => {
				// display and deactivation wait until the slide-out finishes.
				gameManager.display = displayFrom;
				gameObject.SetActive(false);
			}
		);
	}

}
