/*
 * Shows the chapter list for one novel. PlayInAnimation expects novelName and translationNovelName
 * to be set first. It slides the panel in from the left, hides the novel list, raises the scroll
 * view, and only then builds one row per chapter name. Every row holds a reference to this same
 * row list, so a click on any row can restripe them all, and RefreshAfterVIPRegister can redo
 * every lock check. OnReturnClick destroys the rows and slides the panel out, restoring the
 * display state saved in displayFrom.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class NovelChapterSelect : MonoBehaviour {
	
	public GameManager gameManager;

	public GameObject returnButton;
	public GameObject headerText;
	public GameObject scrollView;
	public GameObject itemPanel;
	public GameObject novelChapterOptionButton;

	public string novelName;
	public string translationNovelName;
	public string displayFrom;

	private List<GameObject> buttons = new List<GameObject>();

	void Start () {
		Common.SetControlSize (returnButton, Screen.width / Common.widthReturnButtonUnit);
	}
	
	void Update () {
		
	}
	
	void SetTexts() {
		headerText.GetComponent<Text> ().text = novelName + "\n" + translationNovelName;
		Common.SetFontSize(headerText, 0.35f);
	}
	
	public void PlayInAnimation() {
		SetTexts ();

		gameManager.display = "NovelChapterSelect";
		gameManager.HideBannerAd ();
		
		gameObject.SetActive (true);
		
		// The panel starts centred one screen-width to the left, so moving x to half the width
		// slides it fully into view.
		Vector2 from = new Vector2 (-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = from;
		
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f)
			.OnComplete(() => {
				// The novel list is hidden only after the slide ends, so it stays visible behind
				// the moving panel.
				gameManager.novelSelectPanel.SetActive(false);
				
				PlayScrollViewInAnimation();
			});
	}

	void PlayScrollViewInAnimation() {
		Vector2 to = new Vector2 (Screen.width / 2, scrollView.transform.position.y);
		Vector2 from = new Vector2 (to.x, -Screen.height / 2);
		
		scrollView.GetComponent<RectTransform> ().DOMove (to, Common.durationScrollViewIn)
			.SetEase (Ease.OutSine)
				.OnComplete (() => {
					InstatiateNovelItems();

					Common.ResetScrollPosition(scrollView);
				});
	}

	void InstatiateNovelItems() {
		buttons.Clear ();
		
		List<string> chapterNames = Common.GetChapterNames (novelName);

		float optionWidth = itemPanel.GetComponent<RectTransform> ().rect.width;
		// Rows are 4.5 times wider than they are tall: an item panel 900 wide gives 200-high rows,
		// and row i sits 200 times i below the top.
		float optionHeight = optionWidth / 4.5f;
		
		float width = optionWidth;
		float height = optionHeight;

		int i = 0;

		foreach (string chapterName in chapterNames) {
			GameObject go = Instantiate(novelChapterOptionButton);
			buttons.Add(go);
			
			go.transform.SetParent(itemPanel.transform);
			go.SetActive (true);
			
			NovelChapterOptionButton button = go.GetComponent<NovelChapterOptionButton>();
			
			button.gameManager = gameManager;
			// Each row receives a reference to this same list, not a copy, so it also sees rows
			// added after it.
			button.buttons = buttons;
			button.chapterIndex = i + 1;
			button.novelName = novelName;
			button.chapterName = chapterName;
			button.SetTexts ();
			button.SetImageColor ();
			
			RectTransform rect = go.GetComponent<RectTransform>();
			
			rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
			rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
			rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, optionHeight * i, height);
			
			i++;
		}

		float contentHeight = optionHeight * i;
		float viewPortHeight = scrollView.GetComponent<RectTransform>().rect.height;
		// The content is never shorter than the viewport; three 200-high rows in a 1000-high
		// viewport still give a content height of 1000.
		contentHeight = contentHeight < viewPortHeight ? viewPortHeight : contentHeight;
		
		itemPanel.GetComponent<RectTransform> ().SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, contentHeight);
	}

	public void RefreshAfterVIPRegister() {
		if (buttons.Count == 0)
			return;
		
		for (int i = 0; i < buttons.Count; i++) {
			buttons [i].GetComponent<NovelChapterOptionButton>().SetLockImage();
		}
	}

	private void ClearOptionButtons() {
		for (int i = 0; i < buttons.Count; i++) {
			Destroy(buttons[i]);
		}
		
		buttons.Clear ();
	}

	public void OnReturnClick() {
		if (!IsClickValid())
			return;

		// The novel list is reactivated before the slide-out, so it shows through as this panel
		// leaves.
		gameManager.novelSelectPanel.SetActive (true);

		ClearOptionButtons ();

		gameManager.display = displayFrom;

		gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f)
			.OnComplete(() => {
				gameObject.SetActive(false);
			});
	}
	
	bool IsClickValid() {
		// Return clicks are ignored while the VIP upgrade panel is open.
		if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister> ().isShowing)
			return false;
		
		return true;
	}
}
