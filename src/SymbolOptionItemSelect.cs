/*
 * Shows the item list for one symbol option as a sliding screen. PlayInAnimation runs once option
 * and displayFrom are set: it records the start time and slides the panel in from the left. It
 * then slides the scroll view up and only then builds one row per item. OnReturnClick destroys the
 * rows, stops the course audio, passes the start time to the network stat call and slides the
 * panel out.
 */
using Candlelight;
using Candlelight.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SymbolOptionItemSelect : MonoBehaviour
{
	public GameManager gameManager;

	public GameObject returnButton;
	public GameObject headerText;
	public GameObject scrollView;
	public GameObject itemPanel;
	public GameObject symbolOptionItemButton;

	public string displayFrom;
	public string option;
	/// <summary>
	/// Set on each entry and passed with scene and option to the play time stat call on return.
	/// </summary>
	public DateTime startTime;

	private List<GameObject> buttons = new List<GameObject>();


    // Use this for initialization
    void Start()
	{
		Common.SetControlSize (returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    // Update is called once per frame
    void Update()
	{
	}

	void SetTexts ()
	{
		headerText.GetComponent <Text> ().text = Common.GetSymbolOptionName (option);
		Common.SetFontSize (headerText, 0.6f);
	}

	public void PlayInAnimation ()
	{
		startTime = DateTime.Now;

		SetTexts ();

		gameManager.display = "SymbolOptionItemSelect";
        gameManager.HideBannerAd();

        gameObject.SetActive (true);

		// The panel starts half a screen width left of the origin and its x tweens to the screen
		// centre in 0.3 seconds.
		Vector2 tmpPosition = new Vector2 (-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = tmpPosition;

		gameObject.GetComponent<RectTransform> ().DOMoveX (Screen.width / 2, 0.3f)
			.OnComplete (() => {
				PlayScrollViewInAnimation ();
			});
	}

	private void PlayScrollViewInAnimation ()
	{
		Vector2 targetPosition = new Vector2 (Screen.width / 2, scrollView.transform.position.y);
		// The scroll view keeps its current y as the target and starts half a screen below the
		// bottom.
		Vector2 startPosition = new Vector2(targetPosition.x, -Screen.height/2);

		scrollView.GetComponent<RectTransform>().DOMove (targetPosition, Common.durationScrollViewIn).SetEase(Ease.OutSine)
			.OnComplete (() => {
                // Rows are built only after both slides finish, and each entry builds a fresh set.
                InstatiateCourseItems ();
                Common.ResetScrollPosition(scrollView);
            } );
	}

    private void InstatiateCourseItems()
	{
		buttons.Clear ();

		float itemWidth = itemPanel.GetComponent<RectTransform> ().rect.width;
		float height = itemWidth;
		// Each row is as wide as the item panel and a 3.5th of that high, so 700 wide gives 200
		// high.
		float itemHeight = itemWidth / 3.5f;

        string[] symbolOptionItems = Common.GetSymbolOptionItems(option);
		int index;
        for (index = 0; index < symbolOptionItems.Length; index ++)
		{
			string name = symbolOptionItems[index];
			GameObject button = Instantiate (this.symbolOptionItemButton);
			buttons.Add(button);

			button.transform.SetParent(itemPanel.transform);
			button.SetActive(true);

            SymbolOptionItemButton symbolOptionItemButton = button.GetComponent<SymbolOptionItemButton>();
            symbolOptionItemButton.gameManager = gameManager;
            symbolOptionItemButton.buttons = buttons;
            symbolOptionItemButton.itemIndex = index;

            symbolOptionItemButton.itemName = name;
            symbolOptionItemButton.option = option;
            symbolOptionItemButton.SetImageColor();

            symbolOptionItemButton.SetTexts();

            RectTransform rt = button.GetComponent<RectTransform>();
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemWidth);
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemHeight);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, itemWidth);
			// Rows stack from the top edge by itemHeight times index, so with 200-high rows, row 2
			// sits at 400.
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemHeight * index, itemHeight);
        }

		// After the loop, index equals the item count, so 5 rows of 200 need 1000. A taller scroll
		// view sets the panel height instead.
		float panelHeight = itemHeight * index;
		float tmpHeight = scrollView.GetComponent<RectTransform>().rect.height;
		panelHeight = panelHeight < tmpHeight ? tmpHeight : panelHeight;
		itemPanel.GetComponent<RectTransform> ().SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, panelHeight);
    }

	public void RefreshAfterVIPRegister ()
	{
		// Does nothing when no rows exist, such as before the slide-in has finished.
		if (buttons.Count == 0) {
			return;
		}

		for (int i = 0; i < this.buttons.Count; i++) {
			buttons [i].GetComponent<SymbolOptionItemButton> ().SetLockImage ();
		}
	}

    private void ClearOptionButtons ()
    {
        for (int i = 0; i < this.buttons.Count; i++)
        {
            Destroy(this.buttons[i]);
        }

        this.buttons.Clear();
    }

	public void OnReturnClick ()
	{
		// Return is ignored while the membership prompt is showing.
		if (!IsClickValid ()) {
			return;
		}

		// Brings back the symbol selection screen that SymbolOptionButton hid when this list was
		// opened.
		gameManager.symbolSelectPanel.SetActive (true);

        ClearOptionButtons();

        // Stop play
        gameManager.audioCourse.GetComponent<AudioSource>().time = 0f;
        gameManager.audioCourse.GetComponent<AudioSource> ().Stop ();

        this.gameManager.display = this.displayFrom;

        // Send Server Stat
        gameManager.GetComponent<Network>().SubmitPlayTimeStatToServer(startTime, gameManager.scene, option);

        // The panel is deactivated only once the slide to the left completes.
        GetComponent<RectTransform> ().DOMoveX (-Screen.width / 2, 0.3f)
            .OnComplete (() => {
				gameObject.SetActive (false);
			});
	}

	private bool IsClickValid ()
	{
		if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister> ().isShowing) {
			return false;
		}

		return true;
	}
}
