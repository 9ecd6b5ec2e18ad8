/*
 * Shows a login prompt that, on start, centres itself on screen and sets its message and button
 * labels with font sizes. Show activates it. Each click handler plays a click sound, fades the
 * panel out, then hides it, clears isShowing and resets its alpha to 1 so a later Show starts
 * opaque. Logon and guest then pass gameManager and displayFrom to the Account component on
 * accountPanel, which opens the account panel or logs on as guest.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class TipRegister : MonoBehaviour {

	public GameManager gameManager;
	public GameObject logonButton;
	public GameObject guestButton;
	public GameObject closeButton;
	public GameObject accountPanel;

	public bool isShowing = false;

	public string displayFrom;

	// Use this for initialization
	void Start () {
		SetPosition();
		SetTextText();
		SetButtonText();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void SetPosition() {
		// Integer division places the pivot at the pixel centre, so odd sizes round down, e.g.
		// 1081 / 2 = 540.
		gameObject.transform.position = new Vector2(Screen.width / 2, Screen.height / 2);
	}

	public void SetTextText() {
		Text text = gameObject.GetComponentInChildren<Text>();
		text.text = "您尚未登录，登录查看排行榜。";
		Common.SetFontSize(text.gameObject, 0.25f);
	}

	void SetButtonText() {
		Text buttonText = logonButton.GetComponentInChildren<Text>();
		buttonText.text = "登录";
		Common.SetFontSize(logonButton.gameObject, 0.4f);
		Text guestButtonText = guestButton.GetComponentInChildren<Text>();
		guestButtonText.text = "游客";
		Common.SetFontSize(guestButton.gameObject, 0.4f);
	}
	
	public void Show() {
		isShowing = true;
        gameObject.SetActive(true);
    }

	public void OnCloseClick() {

		Common.PlaySoundAudio("button_click");
		Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(() => {
			gameObject.SetActive(false);
			isShowing = false;
			Common.ResetPanelAlpha(gameObject, 1f);
		});

	}

	public void OnLogonClick() {

		Common.PlaySoundAudio("button_click");

		Common.PlayPanelFadeOutAnimation(gameObject, 0.3f).OnComplete(() => {
			gameObject.SetActive(false);
			isShowing = false;
			Common.ResetPanelAlpha(gameObject, 1f);
			// Both fields are copied before the call so Account has them when it starts.
			Account a = accountPanel.GetComponent<Account>();
			a.gameManager = gameManager;
			a.displayFrom = displayFrom;
			a.PlayInAnimation();
		});
		
	}

	public void OnGuestClick() {

		Common.PlaySoundAudio("button_click");

		// A 0.01 duration makes the guest hand-off almost immediate, unlike the 0.3 used for
		// logon.
		Common.PlayPanelFadeOutAnimation(gameObject, 0.01f).OnComplete(() => {
			gameObject.SetActive(false);
			isShowing = false;
			Common.ResetPanelAlpha(gameObject, 1f);
			Account a = accountPanel.GetComponent<Account>();
			a.gameManager = gameManager;
			a.displayFrom = displayFrom;
			a.LogonWithGuest();
		});

	}
}
