/*
 * Shows a three-button selection panel that slides in from the left and lays its buttons out to
 * fill the panel height evenly. PlayInAnimation positions and labels the buttons and then animates
 * the panel in. Each button's ModeButton is handed the shared gameManager and this panel's display
 * name as its origin. OnReturnClick reactivates the listening select panel and stops the course
 * audio. It then slides this panel out and restores gameManager.display to displayFrom once the
 * slide finishes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ListeningExerciseSelect : MonoBehaviour
{
	public GameManager gameManager;

	public GameObject headerText;
	public GameObject returnButton;
	public GameObject buttonsPanel;
	public GameObject listeningJunior;
	public GameObject listeningMiddle;
	public GameObject listeningSenior;

	/// <summary>
	/// Display name that gameManager.display is set back to when this panel is closed; it is
	/// assigned from outside.
	/// </summary>
	public string displayFrom;

	private string display = "ListeningExerciseSelect";
	public GameObject[] buttons
	{
		get
		{
			// A new array is built on each access; its order sets the top-to-bottom order of the
			// buttons.
			return new GameObject[] { listeningJunior, listeningMiddle, listeningSenior };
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
		headerText.GetComponent<Text>().text = "听力练习闯关";
		Common.SetFontSize(headerText, 0.65f);
	}

	private void InitButtonsPosition()
	{
		float panelWidth = buttonsPanel.GetComponent<RectTransform>().rect.width;
		float panelHeight = buttonsPanel.GetComponent<RectTransform>().rect.height;
		float buttonWidth = panelWidth * 0.8f;
		float buttonHeight = buttonWidth / 6.2f;
		float positionX = (panelWidth - buttonWidth) / 2;
		// The spare height is split into the two gaps between three buttons so the last button
		// ends at the panel bottom. For a 1000x600 panel: buttonWidth 800, buttonHeight about
		// 129.03, gap about 106.45, and the third top inset is 2*(129.03+106.45) ≈ 470.97, ending
		// at 600.
		float gap = (panelHeight - buttonHeight * buttons.Length) / (buttons.Length - 1);
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject button = buttons[i];
			button.GetComponent<ModeButton>().gameManager = gameManager;
			// Each button records this panel as its origin so the screen it opens can return here.
			button.GetComponent<ModeButton>().displayFrom = display;

			RectTransform rectTransform = button.GetComponent<RectTransform>();
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, positionX, buttonWidth);
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, i * (buttonHeight + gap), buttonHeight);
		}
	}

	private void SetButtonTexts()
	{
		listeningJunior.GetComponentInChildren<Text>().text = "初级听力练习";
		Common.SetFontSize(listeningJunior);
		listeningMiddle.GetComponentInChildren<Text>().text = "中级听力练习";
		Common.SetFontSize(listeningMiddle);
		listeningSenior.GetComponentInChildren<Text>().text = "高级听力练习";
		Common.SetFontSize(listeningSenior);
	}

	public void PlayInAnimation()
	{
		InitButtonsPosition();
		SetTexts();
		SetButtonTexts();

		gameManager.display = display;
		gameManager.HideBannerAd();
		gameObject.SetActive(true);
		// The panel starts half a screen to the left of the screen's left edge and tweens its x to
		// the screen centre over 0.3 seconds.
		Vector2 transformVector2 = new Vector2(-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = transformVector2;
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f)
		 .OnComplete(() =>
		 {

		 });
	}

	public void OnReturnClick()
	{
		// The listening select panel is activated before the slide-out starts, so it is already
		// visible behind this panel while it moves away.
		gameManager.listeningSelectPanel.SetActive(true);
		gameManager.audioCourse.GetComponent<AudioSource>().time = 0;
		gameManager.audioCourse.GetComponent<AudioSource>().Stop();
		gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f)
		 .OnComplete(() =>
		 {
			 // The display name is restored only after the tween completes, so it still reads this
			 // panel's name during the slide.
			 gameManager.display = displayFrom;
			 gameObject.SetActive(false);
		 });
	}
}
