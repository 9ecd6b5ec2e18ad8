/*
 * Builds the competition-type menu: five mode buttons stacked vertically inside a scrolling panel.
 * PlayInAnimation lays out the buttons, sets their texts, then slides the panel in from the left.
 * When the slide ends, it hides the oral competition panel and resets the scroll. The scroll
 * handler toggles a down-arrow hint, and OnReturnClick slides the panel out and restores
 * gameManager.display to displayFrom.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening; 

public class CompetitionSelect : MonoBehaviour
{
		public GameManager gameManager;

		public GameObject headerText;

		public GameObject returnButton;

		public GameObject scrollView;

		public GameObject downImage;

		public GameObject buttonsPanel;

		public GameObject symbolButton;

		public GameObject wordButton;

		public GameObject listeningButton;

		public GameObject phraseButton;

		public GameObject oralButton;

		public string displayFrom;

		private void Start ()
		{
				Common.SetControlSize (this.returnButton, Screen.width / Common.widthReturnButtonUnit);
		}
	
		void Update ()
		{
		
		}

		/// <summary>
		/// Builds a new array on every access; its order sets the buttons' top-to-bottom order.
		/// </summary>
		public GameObject[] buttons {
				get { 
						return new GameObject[] {
								symbolButton,
								wordButton,
								listeningButton,
								oralButton,
								phraseButton
						};
				}
		}

		private void SetTexts ()
		{
				headerText.GetComponent<Text> ().text = "擂  台";

				Common.SetFontSize (headerText, 0.8f);
		}

		/// <summary>
		/// Sizes each button to 80% of this panel's own width, with height width/6.1 and a gap of
		/// half a height. For example, width 610 gives buttons 488 by 80, left inset 61 and tops 0,
		/// 120, 240, 360, 480. buttonsPanel then gets height 5*120-40 = 560.
		/// </summary>
		private void InitButtonsPosition ()
		{
				float scollViewWidth = this.gameObject.GetComponent<RectTransform> ().rect.width;
				float scollViewHeight = this.gameObject.GetComponent<RectTransform> ().rect.height;

				float width = scollViewWidth * 0.8f;

				float height = width / 6.1f;

				float x = (scollViewWidth - width) / 2;
				float y = height / 2;

				foreach (GameObject button in buttons) {
			
						// The index comes from a fresh array in the same order, so it is the
						// button's position in that order.
						int index = System.Array.IndexOf (buttons, button);
			
						button.GetComponent<ModeButton> ().gameManager = this.gameManager;

						RectTransform buttonTransform = button.GetComponent<RectTransform> ();
						buttonTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, width);
						buttonTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, height);
						buttonTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, x, width);
						buttonTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, index * (height + y), height);

				}

				// Removes the trailing gap after the last button.
				float buttonsPanelHeight = this.buttons.Length * (height + y) - y;

				this.buttonsPanel.GetComponent<RectTransform> ().SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, buttonsPanelHeight);
		}



		private void SetButtonTexts ()
		{
				symbolButton.GetComponentInChildren<Text> ().text = "音 标 擂 台";
				Common.SetFontSize (symbolButton);

				wordButton.GetComponentInChildren<Text> ().text = "单 词 擂 台";
				Common.SetFontSize (wordButton);

				listeningButton.GetComponentInChildren<Text> ().text = "听 力 擂 台";
				Common.SetFontSize (listeningButton);

				phraseButton.GetComponentInChildren<Text> ().text = "短 语 擂 台";
				Common.SetFontSize (phraseButton);

				oralButton.GetComponentInChildren<Text> ().text = "口 语 擂 台";
				Common.SetFontSize (oralButton);
		}

		public void PlayInAnimation ()
		{
				// Layout and texts are set before the panel is activated and moved, so it appears
				// already arranged.
				this.InitButtonsPosition ();
				this.SetTexts ();
				this.SetButtonTexts ();
				this.gameManager.FadeOutRecorder ();

				this.gameManager.display = "CompetitionSelect";
				gameObject.SetActive (true);

				this.gameManager.ShowBannerAd();

				Vector2 originPosition = new Vector2 (-Screen.width / 2, Screen.height / 2);
				gameObject.transform.position = originPosition;
		
				// The oral panel and its countdown text are hidden only after the slide finishes,
				// so they stay visible under the incoming panel.
				gameObject.transform.GetComponent<RectTransform> ().DOMoveX (Screen.width / 2, 0.3f).OnComplete (delegate() {
						this.gameManager.oralCompetitionPanel.GetComponent<OralCompetition> ().countDownText.SetActive (false);
						this.gameManager.oralCompetitionPanel.SetActive (false);
			
						Common.ResetScrollPosition (scrollView);
				});
		}

		public void OnScrollViewValueChanged ()
		{
				// Values below 0.1 hide the down image and values above 0.9 show it. Values in
				// between keep its current state, so it does not flicker mid-scroll.
				float y = scrollView.GetComponent<ScrollRect> ().verticalScrollbar.value;

				if (y < 0.1f) {
						this.downImage.SetActive (false);
				} else if (y > 0.9f) {
						this.downImage.SetActive (true);
				}					
		}

		public void OnReturnClick ()
		{
				// Clears the welcome panel's playInAnimation flag before sliding out.
				this.gameManager.welcomePanel.GetComponent<Welcome> ().playInAnimation = false;
				this.gameObject.transform.GetComponent<RectTransform> ().DOMoveX (-Screen.width / 2, 0.3f).OnComplete (delegate() {
			
						// display switches back and the panel deactivates only after the
						// 0.3-second slide ends.
						this.gameManager.AdjustRecordControlsPosition ();
						this.gameManager.display = this.displayFrom;
			
						gameObject.SetActive (false);
				});
		}
}
