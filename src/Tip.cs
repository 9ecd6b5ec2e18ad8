/*
 * Hint confirmation popup used during play. Show writes a message with the hint price, which
 * depends on gameManager.display and the active mode index. Confirm passes the request to
 * whichever mode or oral panel matches the display string. Share sends a click stat and takes a
 * screenshot once the panel has faded and is hidden. gameManager and mode must be assigned before
 * Show or any click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Tip : MonoBehaviour {

	public GameObject confirmButton;
	public GameObject shareButton;
	public GameObject closeButton;

	public GameManager gameManager {get; set;}
	public Mode mode {get; set;}
	
	public bool isShowing;
	
	private bool confirmClicked;
	private bool shareClicked;
	
	// Use this for initialization
	void Start () {
		SetPosition();
		SetButtonText();
		Common.SetControlSize(closeButton, gameObject.GetComponent<RectTransform>().rect.width/8.5f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void SetPosition() {
		gameObject.transform.position = new Vector2(Screen.width/2, Screen.height*2/3);
	}
	
	public void SetTextText() {
		Text t = gameObject.GetComponentInChildren<Text>();
		int tipCost = GetTipCost();
		// The cost is shown as an absolute value, so a negative cost from Common prints as
		// positive.
		t.text = String.Format(@"确认花费{0}分获取提示吗？或者分享截图向朋友求助。", Math.Abs(tipCost));
		Common.SetFontSize(t.gameObject, 0.22f);
	}
	
	private int GetTipCost() {
		int tipCost = 0;
		// Checks run in order, and a later match overwrites an earlier one. PhraseNewWords
		// contains Phrase and so uses modePhraseIndex; OralNewWords contains Oral and gets the
		// oral cost. A display that matches none leaves the cost at 0.
		if (gameManager.display.Contains("Game") 
		|| gameManager.display.Contains("Listening") 
		|| gameManager.display.Contains("SymbolGame") 
		|| gameManager.display.Contains("SymbolAccent")) {
			tipCost = Common.GetTipCost(gameManager.modeIndex);
		}
		if (gameManager.display.Contains("Phrase")) {
			tipCost = Common.GetTipCost(gameManager.modePhraseIndex);
		}
		if (gameManager.display.Contains("Oral")) {
			tipCost = Common.GetOralTipCost();
		}
		return tipCost;
	}
	
	private void SetButtonText() {
		confirmButton.GetComponentInChildren<Text>().text = "获取提示";
		Common.SetFontSizeByPixel(confirmButton.gameObject, 56);
		shareButton.GetComponentInChildren<Text>().text = "分享求助";
		Common.SetFontSizeByPixel(shareButton.gameObject, 56);
	}
	
	public void Show() {
		SetTextText();
		gameObject.SetActive(true);
		isShowing = true;
	}
	
	public void Hide() {
		gameObject.SetActive(false);
		isShowing = false;
		// Alpha is restored to 1 after the fade-out so the next Show is visible.
		Common.ResetPanelAlpha(gameObject, 1f);
	}
	
	public void OnCloseClick() {
		Common.PlaySoundAudio("button_click");
		Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(()=>{
			Hide();
		});
	}
	
	public void OnConfirmClick() {
		// confirmClicked blocks repeat taps until the fade finishes. The handlers below are called
		// at once, not after the fade.
		if (confirmClicked) return;
		confirmClicked = true;
		Common.PlaySoundAudio("button_click");
		Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(()=>{
			confirmClicked = false;
			Hide();
		});
		if (gameManager.display == "Game" || gameManager.display == "Listening" || gameManager.display == "Phrase" || gameManager.display == "SymbolGame" || gameManager.display == "SymbolAccent"
		|| gameManager.display == "GameNewWords" || gameManager.display == "ListeningNewWords" || gameManager.display == "PhraseNewWords" || gameManager.display == "SymbolGameNewWords" || gameManager.display == "SymbolAccentNewWords") {
			// Unlike GetTipCost, this uses exact string matches. mode must implement
			// IEventHandler, or the cast throws InvalidCastException.
			IEventHandler handler = (IEventHandler)mode;
			handler.OnTipConfirmClick();
		}
		if (gameManager.display == "Oral") {
			gameManager.oralPanel.GetComponent<Oral>().OnTipConfirmClick();
		}
		if (gameManager.display == "OralNewWords") {
			gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().OnTipConfirmClick();
		}
	}
	
	public void OnShareClick() {
		if (shareClicked) return;
		shareClicked = true;
		Common.PlaySoundAudio("button_click");
		gameManager.GetComponent<Network>().SubmitClickStatToServer("Tip_Share");
		Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(()=>{
			shareClicked = false;
			Hide();
			// The screenshot is taken in the fade callback after Hide, so the popup is no longer
			// active when it is captured.
			gameManager.ShareScreenshot(true);
		});
	}
}
