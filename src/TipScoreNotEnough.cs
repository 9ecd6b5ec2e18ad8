/*
 * Shows a dialog telling the player their score cannot pay for a tip, with options to dismiss it
 * or share a screenshot. Show rebuilds the message every time because the cost depends on the
 * current gameManager.modeIndex. Confirm, close and share all fade the dialog out and then call
 * Hide, which deactivates it and resets its alpha. Share also calls
 * gameManager.ShareScreenshot(true), but only after Hide has run.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipScoreNotEnough : MonoBehaviour
{
    public GameManager gameManager;

    public GameObject confirmButton;
    public GameObject shareButton;
    public GameObject closeButton;

    public bool isShowing = false;

    // Use this for initialization
    void Start()
    {
        SetPosition();
        SetButtonText();

        // The close button's size is the dialog width divided by 8.5.
        Common.SetControlSize(closeButton, gameObject.GetComponent<RectTransform>().rect.width / 8.5f);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SetPosition()
    {
        // Integer arithmetic puts the dialog's y two thirds of the screen height from the bottom;
        // for example, a height of 1920 gives 1280.
        gameObject.transform.position = new Vector2(Screen.width / 2, Screen.height * 2 / 3);
    }

    public void SetTextText()
    {
        Text messageText = gameObject.GetComponentInChildren<Text>();
        int tipCost = Common.GetTipCost(gameManager.modeIndex);
        // Mathf.Abs shows the cost as a positive number even if GetTipCost returns it as a
        // negative amount.
        messageText.text = string.Format("获取提示需要花费{0}分，您的分数不够。您也可以分享截图向朋友求助。", Mathf.Abs(tipCost));
        Common.SetFontSize(messageText.gameObject, 0.201f);
    }

    void SetButtonText()
    {
        confirmButton.GetComponentInChildren<Text>().text = "我知道了";
        Common.SetFontSizeByPixel(confirmButton.gameObject, 56);

        shareButton.GetComponentInChildren<Text>().text = "分享求助";
        Common.SetFontSizeByPixel(shareButton.gameObject, 56);
    }

    public void Show()
    {
        SetTextText();
        SetButtonText();

        gameObject.SetActive(true);
        isShowing = true;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        isShowing = false;
        // Undoes the fade-out so the dialog is opaque when Show activates it again.
        Common.ResetPanelAlpha(gameObject, 1.0f);
    }

    public void OnCloseClick()
    {
        Common.PlaySoundAudio("button_click");
        OnConfirmClick();
    }

    public void OnConfirmClick()
    {
        Common.PlaySoundAudio("button_click");
        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(() =>
        {
            Hide();
        });
    }

    public void OnShareClick()
    {
        Common.PlaySoundAudio("button_click");
        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(() =>
        {
            Hide();
            gameManager.ShareScreenshot(true);
        });
    }
}
