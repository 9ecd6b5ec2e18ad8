/*
 * Runs the popup that lists the six symbol options over a darkened background. Show fills the
 * header, sizes the divider line and lays out and labels each option button. It then sizes the
 * close button and activates the panel. Hide only deactivates it and clears isShowing, which
 * SymbolSelect checks on return. Closing here also brightens the background, while
 * SymbolOptionButton hides the popup itself when an option is chosen.
 */
using Candlelight;
using Candlelight.UI;
using UnityEngine;
using UnityEngine.UI;


public class SymbolOptionSelect : MonoBehaviour
{
	public GameManager gameManager;

	public GameObject headerText;
	public GameObject lineImage;
	public GameObject buttonsPanel;
	public GameObject closeButton;

	public GameObject dyyButton;
	public GameObject cyyButton;
	public GameObject syyButton;
	public GameObject qfyButton;
	public GameObject zfyButton;
	public GameObject qtfyButton;

	public bool isShowing = false;

	// Use this for initialization
	void Start ()
	{
    }

    // Update is called once per frame
    void Update()
    {
    }

	/// <summary>
	/// A new array in fixed top-to-bottom order is built on each access.
	/// </summary>
	public GameObject[] buttons
	{
		get{
			return new GameObject[] {dyyButton, cyyButton, syyButton, qfyButton, zfyButton, qtfyButton};
		}
	}

    void SetTexts ()
	{
		headerText.GetComponent <Text> ().text = "音标类型(48个音标)";
		Common.SetFontSize (headerText, 0.45f);
    }

	void InitButtonsPosition ()
	{
		float panelWidth = buttonsPanel.GetComponent<RectTransform> ().rect.width;
		float panelHeight = buttonsPanel.GetComponent<RectTransform> ().rect.height;

		float width = panelWidth * 0.86f;
		float height = panelHeight / 10f;
		float left = (panelWidth - width) / 2;
		// Six buttons each take a tenth of the panel height, and the rest is split into seven
		// gaps. A 700-high panel gives 70-high buttons and 40 gaps, and button i sits at
		// i*110+27.2 from the top.
		float itemMarginY = (panelHeight - height * buttons.Length) / (buttons.Length + 1);

        for (int i = 0; i < buttons.Length; i++)
		{
			SymbolOptionButton symbolOptionButton = buttons [i].GetComponent<SymbolOptionButton> ();
			symbolOptionButton.gameManager = this.gameManager;

			// The option key comes from the object name, so dyyButton yields dyy, and renaming the
			// object changes which items it opens.
			string option = buttons[i].name.Replace ("Button", string.Empty);
			symbolOptionButton.option = option;
            symbolOptionButton.displayFrom = "SymbolSelect";

			string[] optionItems = Common.GetSymbolOptionItems (option);
			// The label appends the option's item count in parentheses.
			symbolOptionButton.GetComponentInChildren<Text> ().text = Common.GetSymbolOptionName (option) + "( " + optionItems.Length + " )";

			RectTransform rt = buttons[i].GetComponent<RectTransform> ();
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, left, width);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, i * (height + itemMarginY) + itemMarginY * 0.68f, height);
		}
	}

	void SetHeightLineImage ()
	{
		float height = headerText.GetComponent<RectTransform> ().rect.height;
		float width = buttonsPanel.GetComponent<RectTransform> ().rect.width * 0.8f;
		float tmpHeight = height / 30f;
		RectTransform rt = lineImage.GetComponent<RectTransform> ();
		rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, width);
		rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, tmpHeight);
	}

	public void Show ()
	{
		SetTexts ();
		SetHeightLineImage ();
		InitButtonsPosition ();
		Common.SetControlSize (closeButton, gameObject.GetComponent<RectTransform> ().rect.width / 9);

		isShowing = true;
		gameObject.SetActive (true);

		gameManager.DarkenBackground ();
	}

	public void Hide ()
	{
		isShowing = false;
		gameObject.SetActive (false);
	}

	public void OnCloseClick ()
	{
		Hide ();

		gameManager.BrightenBackground ();
	}
}
