/*
 * Shows a VIP renewal tip panel that slides in from the left edge. Confirm fades the panel out and
 * opens the VIP register panel, passing on this panel's gameManager and displayFrom. Close only
 * fades the panel out and hides it. isShowing tracks whether the panel is active, through Show and
 * Hide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VIPTipRenew : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject descriptionText;
    public GameObject confrimButton;

    public bool isShowing = false;
    public string displayFrom;

    static TweenCallback tt;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The description font scales by the caller's rate; the confirm button label is always set to
    /// the same fixed text at half-size font.
    /// </summary>
    public void SetTexts(string description, float rate)
    {
        descriptionText.GetComponent<Text>().text = description;
        Common.SetFontSize(descriptionText, rate);

        confrimButton.GetComponentInChildren<Text>().text = "现在续费";
        Common.SetFontSize(confrimButton, 0.5f);
    }

    public void PlayInAnimation()
    {
        Show();

        // The panel starts half a screen left of the origin, vertically centred, then slides to
        // mid-screen in 0.3 s; on a 1080-wide screen x goes from -540 to 540.
        Vector2 initPosiiton = new Vector2(-1 * Screen.width / 2, 1 * Screen.height / 2);
        gameObject.transform.position = initPosiiton;

        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(delegate ()
        {
        });
    }

    void Show()
    {
        gameObject.SetActive(true);
        isShowing = true;
    }

    void Hide()
    {
        gameObject.SetActive(false);
        isShowing = false;
    }

    public void OnConfirmClick()
    {
        Common.PlaySoundAudio("button_click");
        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(delegate ()
        {
            Hide();
            // Alpha is restored after hiding, so the next PlayInAnimation shows the panel visible
            // instead of faded.
            Common.ResetPanelAlpha(gameObject, 1f);

            // This runs only after the fade completes, so the register panel appears once the tip
            // is gone.
            VIPRegister vipRegister = gameManager.vipRegisterPanel.GetComponent<VIPRegister>();
            vipRegister.gameManager = gameManager;
            vipRegister.displayFrom = this.displayFrom;
            vipRegister.PlayInAnimation();
        });
    }

    public void OnCloseClick()
    {
        Common.PlaySoundAudio("button_click");
        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(delegate ()
        {
            Hide();
            Common.ResetPanelAlpha(gameObject, 1f);
        });
    }
}
