/*
 * Runs the symbol menu screen, with three mode buttons in a vertical column. PlayInAnimation and
 * Show both lay out and label the buttons and set the game manager's display state. The first
 * slides the panel in from the left; the second places it at the centre at once. OnReturnClick
 * closes the option popup first if it is open; otherwise it slides the screen out and restores
 * displayFrom.
 */
using Candlelight;
using Candlelight.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SymbolSelect : MonoBehaviour
{
	public GameManager gameManager;
	public GameObject headerText;
	public GameObject returnButton;
	public GameObject scrollView;
	public GameObject buttonsPanel;

	public GameObject symbolLearningButton;
	public GameObject symbolGameButton;
	public GameObject symbolAccentButton;

	public string displayFrom;
	public string degree;

	private Dictionary<string, GameObject> dictButtons = new Dictionary<string, GameObject>();

	// Use this for initialization
	void Start ()
	{
		Common.SetControlSize (returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    // Update is called once per frame
    void Update()
    {
    }

	/// <summary>
	/// A new array is built on each access, and its order is the column order from top to bottom.
	/// </summary>
	private GameObject[] buttons
	{
		get{
			return new GameObject[] { symbolLearningButton, symbolGameButton, symbolAccentButton };
		}
	}

	private void SetTexts ()
	{
        headerText.GetComponent<Text>().text = "音   标";
		Common.SetFontSize (headerText, 0.7f);
    }

	private void InitButtonsPosition ()
	{
        float panelWidth = gameObject.GetComponent<RectTransform>().rect.width;
        float panelHeight = gameObject.GetComponent<RectTransform>().rect.height;

        float width = panelWidth * 0.8f;
		float height = width / 6.2f;
		float left = (panelWidth - width) / 2;
		// Sizes follow the panel width: a 1000-wide panel gives buttons 800 wide and about 129
		// high, about 99 apart and inset 100 from the left.
		float itemMarginY = height / 1.3f;

		int i = 0;
		foreach (var item in buttons)
		{
			GameObject button = item;
			button.SetActive (true);

			ModeButton modeButton = button.GetComponent<ModeButton> ();
			modeButton.gameManager = this.gameManager;

			RectTransform rt = button.GetComponent<RectTransform> ();
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, left, width);
			// Button i sits i times (height plus gap) below the top, so the first touches the top
			// edge.
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, i * (height + itemMarginY), height);
			i++;
		}

        // The panel height covers three buttons and the two gaps between them, about 585.6 in the
        // example above.
        float panelHeight_2 = buttons.Length * (height + itemMarginY) - itemMarginY;
        buttonsPanel.GetComponent<RectTransform> ().SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, panelHeight_2);
    }

	private void SetButtonTexts ()
	{
		symbolLearningButton.GetComponentInChildren <Text> ().text = "音标学习";
		Common.SetFontSize (symbolLearningButton);

		symbolGameButton.GetComponentInChildren <Text> ().text = "音标闯关";
		Common.SetFontSize (symbolGameButton);

		symbolAccentButton.GetComponentInChildren <Text> ().text = "重音闯关";
		Common.SetFontSize (symbolAccentButton);
    }

	public void PlayInAnimation ()
	{
		InitButtonsPosition ();
		SetTexts ();
		SetButtonTexts ();

		gameManager.display = "SymbolSelect";
        gameManager.HideBannerAd();

        gameObject.SetActive (true);

		Vector2 tmpPosition = new Vector2 (-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = tmpPosition;

		// The scroll position is reset only after the slide-in completes.
		gameObject.GetComponent<RectTransform> ().DOMoveX (Screen.width / 2, 0.3f)
			.OnComplete (() => {
				Common.ResetScrollPosition (scrollView);
            });
	}

    public void Show()
	{
		InitButtonsPosition ();
		SetTexts();
		SetButtonTexts ();

		this.gameManager.display = "SymbolSelect";
        gameManager.HideBannerAd();

        gameObject.SetActive (true);

		Vector2 tmpPosition = new Vector2(Screen.width/2, Screen.height/2);
		gameObject.transform.position = tmpPosition;

		Common.ResetScrollPosition (scrollView);
    }

	public void OnReturnClick ()
	{
		SymbolOptionSelect symbolOptionSelect = gameManager.symbolOptionSelectPanel.GetComponent<SymbolOptionSelect> ();
		// An open option popup takes the back action: it is closed and this screen stays.
		if (symbolOptionSelect.isShowing) {
			symbolOptionSelect.OnCloseClick ();
			return;
		}

		GetComponent<RectTransform> ().DOMoveX (-Screen.width / 2, 0.3f)
			.OnComplete (() => {
				// The display state is handed back only after the slide-out ends.
				this.gameManager.display = displayFrom;
				gameObject.SetActive (false);
			});
    }
}
