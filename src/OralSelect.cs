/*
 * Shows the oral-practice menu: a header, a return button and a vertical list of six mode buttons
 * in a scroll view. PlayInAnimation and Show both lay the buttons out, set their labels, mark the
 * game manager's display as OralSelect and hide the banner ad; PlayInAnimation also slides the
 * panel in from the left. Scrolling switches the up and down hint images on and off. Return slides
 * the panel out and then restores the display it was opened from.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class OralSelect : MonoBehaviour
{
    // Controls

    public GameManager gameManager;
    
    public GameObject headerText;
    public GameObject returnButton;
    public GameObject scrollView;
    public GameObject buttonsPanel;
    public GameObject oralGameButton; // 口语闯关
    public GameObject oral8000Button;
    public GameObject oralBusinessButton;
    public GameObject oralTravelButton;
    public GameObject oralUSAButton;
    public GameObject oral10DaysButton;
    public GameObject upImage;
    public GameObject downImage;
    /// <summary>
    /// Display name put back on return; the caller must set it before Return is pressed.
    /// </summary>
    public string displayFrom;

    // Containers

    public GameObject[] buttons
    {
        get
        {
            // Builds a new array on each read; index 0 is the oral-challenge button, which gets a
            // fixed label, while the rest take their course name from ModeButton.option.
            return new GameObject[]{ oralGameButton, oral8000Button,
                                      oralBusinessButton, oralTravelButton, oralUSAButton, oral10DaysButton};
        }
    }

    // Post actions

    private void Start()
    {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    private void Update()
    {
    }

    private void SetTexts()
    {
        headerText.GetComponent<Text>().text = "口  语";
        Common.SetFontSize(headerText, 0.7f);
    }

    /// <summary>
    /// Buttons are 80% of the scroll view wide and a 6.2th of that tall, centred, with half a
    /// button height between them. A 620-wide view gives 496×80 buttons and a 40 gap, tops at 0,
    /// 120, 240 and so on, and a 720-tall content panel for six buttons.
    /// </summary>
    private void InitButtonsPosition()
    {
        float parentWidth = scrollView.GetComponent<RectTransform>().rect.width;
        float parentHeight = scrollView.GetComponent<RectTransform>().rect.height;

        float buttonWidth = parentWidth * 0.8f;
        float buttonHeight = buttonWidth / 6.2f;
        float buttonLeft = (parentWidth - buttonWidth) / 2;
        float buttonInterval = buttonHeight / 2;

        // Generate Buttons

		for (int i = 0; i < buttons.Length; i++)
        {
            GameObject button = buttons[i];
            button.GetComponent<ModeButton>().gameManager = gameManager;
            RectTransform rt = button.GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, buttonLeft, buttonWidth);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, i * (buttonHeight + buttonInterval), buttonHeight);
		}
        
        float panelHeight = buttons.Length * (buttonHeight + buttonInterval);
        buttonsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, panelHeight);
    }

    private void SetButtonTexts()
    {
		oralGameButton.GetComponentInChildren<Text>().text = "口 语 闯 关";
		Common.SetFontSize(oralGameButton);

		for (int i = 1; i < buttons.Length; i++)
        {
            buttons[i].GetComponentInChildren<Text>().text = Common.GetCourseName(buttons[i].GetComponent<ModeButton>().option);
            Common.SetFontSize(buttons[i]);
            buttons[i].GetComponent<ModeButton>().displayFrom = "OralSelect";
        }
    }

    public void PlayInAnimation()
    {
        InitButtonsPosition();
        SetTexts();
        SetButtonTexts();
        gameObject.SetActive(true);
        upImage.SetActive(false);

        gameManager.display = "OralSelect";

        gameManager.HideBannerAd();

        gameObject.SetActive(true);
        // Starts a full screen width left of centre and moves to the centre in 0.3 s.
        Vector2 fromPos = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = fromPos;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() =>
        {
        });
    }

    public void Show()
    {
        InitButtonsPosition();
        SetTexts();
        SetButtonTexts();
        gameObject.SetActive(true);
        upImage.SetActive(false);

        gameManager.display = "OralSelect";

        gameManager.HideBannerAd();

        gameObject.SetActive(true);
    }

    // Events
    public void OnScrollViewValueChanged()
    {
        // Below 0.1 the list is near the bottom, so only the up hint shows; above 0.9 it is near
        // the top, so only the down hint shows; in between both show.
        float scrollPosition = scrollView.GetComponent<ScrollRect>().verticalScrollbar.value;
        if (scrollPosition < 0.1f)
        {
            Common.ShowImage(upImage);
            Common.HideImage(downImage);
        }
        else if (scrollPosition > 0.9f)
        {
            Common.HideImage(upImage);
            Common.ShowImage(downImage);
        }
        else
        {
            Common.ShowImage(upImage);
            Common.ShowImage(downImage);
        }
    }

    // Button event.

    public void OnReturnClick()
    {
		// display is restored and the panel deactivated only after the slide-out finishes.
		gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
		{
		    gameManager.display = this.displayFrom;
		    gameObject.SetActive(false);
		});
	}
}
