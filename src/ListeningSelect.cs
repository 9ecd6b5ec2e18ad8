/*
 * Shows the listening menu: five stacked buttons inside a scroll view, with the panel sliding in
 * from the left. The buttons are spaced by half a button height, and buttonsPanel is resized to
 * their total height. The first three buttons get fixed labels. The remaining ones are labelled
 * from Common.GetCourseName using each button's ModeButton option and are told they were opened
 * from "ListeningSelect". PlayInAnimation and Show both lay out and label the buttons and register
 * the display. PlayInAnimation also animates the panel in and resets the scroll position after the
 * slide, while Show appears at once. OnReturnClick slides the panel out and then hands
 * gameManager.display back to displayFrom.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ListeningSelect : MonoBehaviour
{
	public GameManager gameManager;

	public GameObject headerText;
	public GameObject returnButton;
	public GameObject scrollView;
	public GameObject buttonsPanel;
	public GameObject listeningGameButton;
	public GameObject listeningExamButton;
	public GameObject listeningExerciseButton;
	public GameObject listeningVOASlowButton;
	public GameObject listeningClassicButton;

	public GameObject downImage;

    public string displayFrom;

	public GameObject[] buttons
	{
		get
		{
			// Array order is the top-to-bottom layout order; indices 3 and up are the course
			// buttons labelled in SetButtonTexts.
			return new GameObject[] { listeningGameButton, 
				listeningExamButton,
				listeningExerciseButton,
				listeningVOASlowButton, 
				listeningClassicButton };
		}
	}

	// Use this for initialization
	void Start ()
	{
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

	// Update is called once per frame
	void Update ()
	{
	
	}

	private void SetTexts()
	{
		headerText.GetComponent<Text>().text = "听  力";
		Common.SetFontSize(headerText, 0.7f);
	}

	private void InitButtonsPosition()
	{
		// Width and height come from this panel's own rect, not from buttonsPanel, whose height is
		// set below from the result.
		float panelWidth = gameObject.GetComponent<RectTransform>().rect.width;
		float panelHeight = gameObject.GetComponent<RectTransform>().rect.height;
		float buttonWidth = panelWidth * 0.8f;
		float buttonHeight = buttonWidth / 6.3f;
		float positionX = (panelWidth - buttonWidth) / 2;
		// The gap is a fixed half button height rather than being derived from the available
		// height, so the list can grow past the visible area and scroll.
		float gap = buttonHeight / 2.0f;
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject button = buttons[i];
			button.GetComponent<ModeButton>().gameManager = gameManager;

			RectTransform rectTransform = button.GetComponent<RectTransform>();
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, positionX, buttonWidth);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, i * (buttonHeight + gap), buttonHeight);
		}
		// The total height is every button plus the gaps between them, minus the trailing gap. For
		// a 1000-wide panel: buttonHeight = 800/6.3 ≈ 126.98, gap ≈ 63.49, height = 5*190.48 -
		// 63.49 ≈ 888.9.
		float buttonsPanelHeight = buttons.Length * (buttonHeight + gap) - gap;
		buttonsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonsPanelHeight);
	}

	private void SetButtonTexts()
	{
		listeningGameButton.GetComponentInChildren<Text>().text = "单词听力闯关";
		Common.SetFontSize(listeningGameButton);

        listeningExamButton.GetComponentInChildren<Text>().text = "听力真题闯关";
        Common.SetFontSize(listeningExamButton);

        listeningExerciseButton.GetComponentInChildren<Text>().text = "听力练习闯关";
        Common.SetFontSize(listeningExerciseButton);

        // Starts at index 3, so only the course buttons get names from their ModeButton option and
        // an origin of "ListeningSelect".
        for (int i = 3; i < buttons.Length; i++) {
			buttons[i].GetComponentInChildren<Text>().text = Common.GetCourseName(buttons[i].GetComponent<ModeButton>().option);
			Common.SetFontSize(buttons[i]);
			buttons[i].GetComponent<ModeButton>().displayFrom = "ListeningSelect";
		}
	}

	public void PlayInAnimation()
	{
		InitButtonsPosition();
        SetTexts();
        SetButtonTexts();

		gameManager.display = "ListeningSelect";
		gameManager.HideBannerAd();
		gameObject.SetActive(true);

		// downImage is hidden each time the panel opens; nothing in this class shows it again.
		downImage.SetActive(false);
        Vector2 transformVector2 = new Vector2(-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = transformVector2;
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f)
         .OnComplete(() =>
         {
			 // The scroll view is reset only after the slide-in has finished.
			 Common.ResetScrollPosition(scrollView);
         });
    }

	/// <summary>
	/// Same setup as PlayInAnimation but with no movement; the scroll reset happens immediately.
	/// </summary>
	public void Show()
	{
		InitButtonsPosition();
		SetTexts();
		SetButtonTexts();

		gameManager.display = "ListeningSelect";
		gameManager.HideBannerAd();
		gameObject.SetActive(true);

        downImage.SetActive(false);

		Common.ResetScrollPosition(scrollView);
	}

	public void OnScrollViewValueChanged()
	{
	}

	public void OnReturnClick()
	{
		gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f)
		 .OnComplete(() =>
		 {
			 // gameManager.display keeps "ListeningSelect" until the slide-out completes.
			 gameManager.display = displayFrom;
			 gameObject.SetActive(false);
		 });
	}
}
