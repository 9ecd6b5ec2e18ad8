/*
 * Shows the novel-selection screen: it slides the panel into view, moves the scroll view into
 * place, and then builds one stacked button per novel. PlayInAnimation slides the whole panel in
 * from the left before starting the scroll-view animation, while Show places the panel at the
 * center at once. Buttons are built only after the scroll view finishes moving, using the names
 * from Common.GetNovelNames and the parameters in gameManager.dictNovelModeParams. Every button
 * receives the same buttons list, and OnReturnClick destroys those buttons before sliding the
 * panel back out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System;
using System.Linq;

public class NovelSelect : MonoBehaviour {
		public GameManager gameManager;
		public GameObject returnButton;
		public GameObject headerText;
		public GameObject scrollView;
		public GameObject itemPanel;
		public GameObject novelOptionButton;
		public string displayFrom;

		private List<GameObject> buttons = new List<GameObject>();

		void Start () {
				Common.SetControlSize(returnButton, Screen.width/Common.widthReturnButtonUnit);
		}

		// Update is called once per frame
		void Update () {
		}

		void SetTexts () {
				headerText.GetComponent<Text>().text = "世界名著双语阅读";
				Common.SetFontSize(headerText, 0.6f);
		}

		public void PlayInAnimation () {
			SetTexts ();

			gameManager.display = "NovelSelect";
			gameManager.HideBannerAd ();
			gameObject.SetActive (true);
			// The panel's center starts at x = -Screen.width/2 and DOMoveX brings it to
			// Screen.width/2 in 0.3 seconds; on a 1080-pixel-wide screen that is from -540 to 540.
			Vector2 originalPosition = new Vector2(
						-Screen.width/2,
						Screen.height/2
					);
			gameObject.transform.position = originalPosition;
			gameObject.GetComponent<RectTransform>().DOMoveX (
						Screen.width/2, 0.3f
					).OnComplete (() => {
							// The scroll view starts moving only after the panel slide completes,
							// so the items are built last.
							PlayScrollViewInAnimation ();
					});  
		}

		public void Show () { 
			SetTexts ();
			gameManager.display = "NovelSelect";
			gameManager.HideBannerAd ();
			gameObject.SetActive (true);
			Vector2 originalPosition = new Vector2(
						Screen.width/2,
						Screen.height/2
					);
			gameObject.transform.position = originalPosition;
			// Unlike PlayInAnimation, Show hides the reading-select panel right away rather than
			// only after the scroll view arrives.
			gameManager.readingSelectPanel.SetActive (false);
			PlayScrollViewInAnimation ();
		}

		void PlayScrollViewInAnimation () {
				// The target keeps the scroll view's current y and only centers it horizontally.
				Vector2 originalPosition = new Vector2(
						Screen.width/2,
						scrollView.transform.position.y
					); 
				Vector2 adjustedPosition = new Vector2(
						originalPosition.x,
						-Screen.height/2
					);
				scrollView.GetComponent<RectTransform>().DOMove(
						originalPosition, Common.durationScrollViewIn
					).SetEase (Ease.OutSine).OnComplete (() => {
							// Once the scroll view is in place, the reading-select panel is
							// hidden, the items are created, and the scroll offset is reset so the
							// list opens at its start.
							gameManager.readingSelectPanel.SetActive (false);
							InstatiateNovelItems ();
							Common.ResetScrollPosition (scrollView);
					});  
		}

		void InstatiateNovelItems () {
				// Clear buttons from list.
				buttons.Clear ();

				List<string> novelNames = Common.GetNovelNames();		
				RectTransform rectTransform;

				float itemPanelWidth = itemPanel.GetComponent<RectTransform>().rect.width;
				float buttonWidth = itemPanelWidth;
				// Each button is a fixed 3.9:1 strip, so a 780-pixel-wide item panel gives
				// 200-pixel-high buttons.
				float buttonHeight = itemPanelWidth/3.9f; // button height ratio
				for(int i = 0; i < novelNames.Count; i++){	
						string novelName = novelNames[i];

						// Instantiate button prefab.
						GameObject button = Instantiate(novelOptionButton) as GameObject;
						buttons.Add(button);
						button.transform.SetParent(itemPanel.transform);
						button.SetActive(true);

						// Set texts.
						NovelOptionButton optionButton = button.GetComponent<NovelOptionButton>();
						optionButton.gameManager = gameManager;
						// All buttons share this one list, so each button can reach its siblings.
						optionButton.buttons = buttons;
						optionButton.order = i + 1;
						optionButton.novelName = novelName;
						// Each dictionary value is read as space-separated tokens, where the first
						// is the translated name and the second must parse as an integer word
						// count. A missing key or a non-numeric second token throws here.
						optionButton.translationNovelName = gameManager.dictNovelModeParams[novelName].Split(' ')[0];
						optionButton.newWordsCount = int.Parse(gameManager.dictNovelModeParams[novelName].Split(' ')[1]);
						optionButton.SetTexts ();
						optionButton.SetImageColor ();

						// Resize button.
						rectTransform = button.GetComponent<RectTransform>();
						rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
						rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);

						// Adjuse button position.
						rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, buttonWidth);
						// Each button is inset buttonHeight * i from the top, so with 200-pixel
						// buttons the third one (i = 2) starts 400 pixels down, directly under the
						// second.
						rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, buttonHeight * i, buttonHeight);
				}

				// Resize item panel.
				float itemPanelHeight = buttonHeight * novelNames.Count;
				float scrollViewHeight = scrollView.GetComponent<RectTransform>().rect.height;
				// The panel is never shorter than the scroll view: three 200-pixel buttons give
				// 600, which becomes 1200 inside a 1200-pixel scroll view.
				itemPanelHeight = itemPanelHeight < scrollViewHeight ? scrollViewHeight : itemPanelHeight;
				itemPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemPanelHeight);
		}

		void ClearOptionButtons () {
				for(int i = 0; i < buttons.Count; i++){
						Destroy(buttons[i]);
				}
				buttons.Clear ();
		}

		public void OnReturnClick () {
				ClearOptionButtons ();
				// The display name goes back to whatever screen the caller stored in displayFrom.
				gameManager.display = displayFrom;
				gameManager.readingSelectPanel.SetActive (true);
				gameObject.transform.GetComponent<RectTransform>().DOMoveX (
						-Screen.width/2, 0.3f
					).OnComplete (() => {
							// The panel is deactivated only after it has slid out, so it stays
							// visible while moving.
							gameObject.SetActive (false);
					});
		}
}
