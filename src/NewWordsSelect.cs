/*
 * Shows the menu of new-words categories: ten buttons stacked in a scroll view, with header and
 * button labels, plus up and down hint images that follow the scroll position. PlayInAnimation
 * lays out, labels and slides the panel in, then hides the play panels once the slide ends. Show
 * only relabels it and centers it at once. OnReturnClick slides it out and restores
 * gameManager.display to displayFrom.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class NewWordsSelect : MonoBehaviour {

		public GameManager gameManager;
		public GameObject headerText;
		public GameObject returnButton;
		public GameObject scrollView;
		public GameObject buttonsPanel;
		public GameObject symbolButton;
		public GameObject wordButton;
		public GameObject listeningButton;
		public GameObject phraseButton;
		public GameObject oralButton;
		public GameObject readingButton;
		public GameObject novelButton;
		public GameObject jokeButton;
		public GameObject courseButton;
		public GameObject listeningExamButton;
		public GameObject upImage;
		public GameObject downImage;

		/// <summary>
		/// Builds a new array on every read, in display order; index i takes the i-th slot from the
		/// top in InitButtonsPosition.
		/// </summary>
		public GameObject[] buttons {
				get {
						return new GameObject[] {symbolButton, wordButton, listeningButton, phraseButton, 
								oralButton, readingButton, novelButton, jokeButton, courseButton, listeningExamButton};
				}
		}

		public string displayFrom;

		// Use this for initialization
		void Start () {
				Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
		}
	
		// Update is called once per frame
		void Update () {
		}

		private void SetTexts() {
				headerText.GetComponent<Text>().text = "生词生句本";
				Common.SetFontSize(headerText, 0.7f);
		}

		private void InitButtonsPosition() {
				RectTransform elRectTransform;
				// Width and height are read from gameManager.listeningSelectPanel's rect, not from
				// this panel.
				float scrollviewContentWidth = gameManager.listeningSelectPanel.GetComponent<RectTransform>().rect.width;
				float scrollviewHeight = gameManager.listeningSelectPanel.GetComponent<RectTransform>().rect.height;

				// Init button position
				float buttonWidth = scrollviewContentWidth * 0.8f;
				float buttonHeight = buttonWidth / 6.2f; // Based on image size, please don't modify
				float left = (scrollviewContentWidth - buttonWidth)/2;
				float buttonYInterval = buttonHeight/2;
				GameObject[] allButtons = buttons;
				for (int i = 0; i < allButtons.Length; i++) {
						GameObject button = allButtons[i];
						// Only PlayInAnimation runs this layout, so it is where each ModeButton
						// gets its gameManager; Show leaves layout and wiring as they were.
						button.GetComponent<ModeButton>().gameManager = gameManager;
						elRectTransform = button.GetComponent<RectTransform>();
						elRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
						elRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
						elRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, left, buttonWidth);
						elRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 
								i * (buttonHeight + buttonYInterval), buttonHeight);
				}

				// Set scroll view content height
				int buttonCount = buttons.Length;
				// The last button has no gap below it; e.g. ten slots of 116.1 minus one 38.7 gap
				// give about 1122.6.
				float height = buttonCount * (buttonHeight + buttonYInterval) - buttonYInterval;
				buttonsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
		}

		private void SetButtonTexts() {
				// Symbol button text
				symbolButton.GetComponentInChildren<Text>().text = "音 标 生 词";
				Common.SetFontSize(symbolButton);

				// Word button text
				wordButton.GetComponentInChildren<Text>().text = "单 词 生 词";
				Common.SetFontSize(wordButton);

				// Listening button text
				listeningButton.GetComponentInChildren<Text>().text = "听 力 生 词";
				Common.SetFontSize(listeningButton);

				// Phrase button text
				phraseButton.GetComponentInChildren<Text>().text = "短 语 生 词";
				Common.SetFontSize(phraseButton);

				// Oral button text
				oralButton.GetComponentInChildren<Text>().text = "口 语 生 句";
				Common.SetFontSize(oralButton);

				// Reading button text
				readingButton.GetComponentInChildren<Text>().text = "阅读理解生词";
				Common.SetFontSize(readingButton);

				// Novel button text
				novelButton.GetComponentInChildren<Text>().text = "世界名著生词";
				Common.SetFontSize(novelButton);

				// Joke button text
				jokeButton.GetComponentInChildren<Text>().text = "幽默笑话生词";
				Common.SetFontSize(jokeButton);

				// Course button text
				courseButton.GetComponentInChildren<Text>().text = "口语课程生词";
				Common.SetFontSize(courseButton);

				// ListeningExam button text
				listeningExamButton.GetComponentInChildren<Text>().text = "听力真题生词";
				Common.SetFontSize(listeningExamButton);
		}

		public void PlayInAnimation() {
				InitButtonsPosition();
				SetTexts();
				SetButtonTexts();

				gameManager.display = "NewWordsSelect";
				gameObject.SetActive(true);
				// Starts with only the down image, matching a list scrolled to the top.
				upImage.SetActive(false);
				downImage.SetActive(true);

				// Set initial position
				Vector2 position = new Vector2(-Screen.width/2, Screen.height/2);
				gameObject.transform.position = position;

				gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width/2, 0.3f, false)
						.OnComplete(() => {
								// The panels under this one are hidden only after the 0.3 s slide
								// has covered the screen.
								gameManager.novelReadingPanel.SetActive(false);
								gameManager.gamePanel.GetComponent<Game>().Hide();
								gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().Hide();
								gameManager.listeningPanel.GetComponent<Listening>().Hide();
								gameManager.phrasePanel.GetComponent<Phrase>().Hide();
								gameManager.oralPanel.GetComponent<Oral>().Hide();
								gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().Hide();
								gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
								gameManager.oralPassPanel.GetComponent<OralPass>().Hide();
								gameManager.readingPanel.GetComponent<Reading>().Hide();
						});
		}

		public void Show() {
				SetTexts();
				SetButtonTexts();

				gameManager.display = "NewWordsSelect";
				gameObject.SetActive(true);

				// Set initial position
				Vector2 position = new Vector2(Screen.width/2, Screen.height/2);
				gameObject.transform.position = position;
		}

		/// <summary>
		/// A scrollbar value under 0.1 shows only the up image, over 0.9 only the down image, and
		/// anything between shows both.
		/// </summary>
		public void OnScrollViewValueChanged() {
				float value = scrollView.GetComponent<ScrollRect>().verticalScrollbar.value;
				if (value < 0.1f) {
						Common.ShowImage(upImage);
						Common.HideImage(downImage);
				} else if (value > 0.9f) {
						Common.HideImage(upImage);
						Common.ShowImage(downImage);
				} else {
						Common.ShowImage(upImage);
						Common.ShowImage(downImage);
				}
		}

		public void OnReturnClick() {
				// Don't replay the welcome animation
				GameObject welcomePanel = gameManager.welcomePanel;
				Welcome welcome = welcomePanel.GetComponent<Welcome>();
				welcome.playInAnimation = false;

				// display is restored and the panel turned off only when the 0.3 s slide-out
				// completes.
				gameObject.GetComponent<RectTransform>().DOMoveX(-Screen.width/2, 0.3f, false)
						.OnComplete(() => {
								gameManager.display = this.displayFrom;
								gameObject.SetActive(false);
						});
		}
}
