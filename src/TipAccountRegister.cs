/*
 * Asks the user whether to register an account, and for either answer returns to the screen that
 * opened the VIP register panel. Show fills in the message at a font rate chosen by the caller and
 * darkens the background; Hide undoes both. RefreshDestination reads the VIPRegister panel's
 * displayFrom and refreshes or re-enters that screen. Registering also opens the account panel
 * with isLogon false, afterVIPRegister set and Me as its destination.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipAccountRegister : MonoBehaviour {
	
	public GameManager gameManager;
	
	public GameObject messageText;
	public GameObject registerButton;
	public GameObject cancelButton;
	
	/// <summary>
	/// Must be set by the caller before Show, which copies it into messageText through SetTexts.
	/// </summary>
	public string message;
	
	public bool isShowing;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// rate scales only the message font; the register button label always uses 0.5.
	/// </summary>
	private void SetTexts(float rate) {
		messageText.GetComponent<Text>().text = message;
		Common.SetFontSize(messageText, rate);
		
		registerButton.GetComponentInChildren<Text>().text = "注册帐号";
		Common.SetFontSize(registerButton, 0.5f);
	}
	
	private void SetRegisterButtonTexts() {
		foreach (Text text in registerButton.GetComponentsInChildren<Text>()) {
			if (text.name == "Text1") {
				text.text = "注册账号";
			}
			if (text.name == "Text2") {
				text.text = "可在所有手机登录使用会员功能";
			}
			Common.SetFontSize(text.gameObject, 0.6f);
		}
	}
	
	private void SetCancelButtonTexts() {
		foreach (Text text in cancelButton.GetComponentsInChildren<Text>()) {
			if (text.name == "Text1") {
				text.text = "不注册账号";
			}
			if (text.name == "Text2") {
				text.text = "仅在本机使用会员功能";
			}
			Common.SetFontSize(text.gameObject, 0.65f);
		}
	}
	
	public void Show(float rate) {
		SetTexts(rate);
		gameObject.SetActive(true);
		gameManager.DarkenBackground();
		isShowing = true;
	}
	
	private void Hide() {
		gameObject.SetActive(false);
		gameManager.BrightenBackground();
		isShowing = false;
	}
	
	/// <summary>
	/// Hide and the destination refresh run first and the VIP panel is deactivated after them. The
	/// account panel is configured and animated in last, so it ends up over the refreshed screen.
	/// </summary>
	public void OnRegisterClick() {
		Hide();
		RefreshDestination();
		
		gameManager.vipRegisterPanel.SetActive(false);
		
		Account panel = gameManager.accountPanel.GetComponent<Account>();
		panel.gameManager = gameManager;
		panel.displayFrom = "VIPRegister";
		panel.destination = "Me";
		panel.isLogon = false;
		panel.afterVIPRegister = true;
		panel.PlayInAnimation();
	}
	
	public void OnCancelClick() {
		Hide();
		
		gameManager.vipRegisterPanel.SetActive(false);
		RefreshDestination();
	}
	
	private void RefreshDestination() {
		gameObject.SetActive(false);
		// GetComponent still finds VIPRegister after its GameObject is deactivated, which
		// OnCancelClick relies on because it deactivates the panel first.
		string destination = gameManager.vipRegisterPanel.GetComponent<VIPRegister>().displayFrom;
		// The destination is the screen that opened the VIP register panel; these strings must
		// match its displayFrom exactly.
		if (destination == "SymbolOptionItemSelect") {
			gameManager.symbolOptionItemSelectPanel.GetComponent<SymbolOptionItemSelect>().RefreshAfterVIPRegister();
		}
		if (destination == "LevelChoose") {
			gameManager.levelChoosePanel.GetComponent<LevelChoose>().RefreshAfterVIPRegister();
		}
		if (destination == "NewWordsLevelChoose") {
			gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>().RefreshAfterVIPRegister();
		}
		if (destination == "NovelChapterSelect") {
			gameManager.novelChapterSelectPanel.GetComponent<NovelChapterSelect>().RefreshAfterVIPRegister();
		}
		if (destination == "Me") {
			ShowMe();
		}
		if (destination == "NewWords") {
			ShowNewWords();
		}
		// The new-words game destinations set display back to that screen's name before
		// EnterNextLevel, so later checks on display match the game again.
		if (destination == "GameNewWords") {
			gameManager.vipRegisterPanel.SetActive(false);
			gameManager.display = destination;
			gameManager.modeNewWords.EnterNextLevel();
		}
		if (destination == "ListeningNewWords") {
			gameManager.vipRegisterPanel.SetActive(false);
			gameManager.display = destination;
			gameManager.modeListeningNewWords.EnterNextLevel();
		}
		if (destination == "PhraseNewWords") {
			gameManager.vipRegisterPanel.SetActive(false);
			gameManager.display = destination;
			gameManager.modePhraseNewWords.EnterNextLevel();
		}
		if (destination == "OralNewWords") {
			gameManager.vipRegisterPanel.SetActive(false);
			gameManager.display = destination;
			gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().EnterNextLevel();
		}
	}
	
	private void ShowMe() {
		Me panel = gameManager.mePanel.GetComponent<Me>();
		panel.gameManager = gameManager;
		panel.displayFrom = "Welcome";
		panel.PlayInAnimation();
	}
	
	private void ShowNewWords() {
		// The new-words container is cleared before the NewWordsAdd panel opens with
		// NewWordsSelect as its origin.
		gameManager.modeNewWords.ClearNewWordsContainer();
		NewWordsAdd panel = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
		panel.gameManager = gameManager;
		panel.displayFrom = "NewWordsSelect";
		panel.PlayInAnimation();
	}
}
