/*
 * A modal message dialog. Show darkens the background through GameManager, fills in message at the
 * caller's font rate and sets isShowing, and OnConfirmClick undoes those steps. When isVIPRegister
 * is set, confirming also routes the player onward based on the displayFrom stored on the VIP
 * register panel. Depending on that value it refreshes the panel that opened registration, opens
 * another panel, or resumes play at the next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Message : MonoBehaviour {

	public GameManager gameManager;
	public GameObject messageText;
	public GameObject confirmButton;
	public string message;
	/// <summary>
	/// Public so other code can check whether the dialog is up; only Show and OnConfirmClick change
	/// it.
	/// </summary>
	public bool isShowing = false;
	public bool isVIPRegister;
		
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// rate scales only the message text; the confirm label always uses 0.6.
	/// </summary>
	void SetTexts(float rate){
		messageText.GetComponent<Text> ().text = message;
		Common.SetFontSize (messageText, rate);

		confirmButton.GetComponentInChildren<Text> ().text = "确  定";
		Common.SetFontSize (confirmButton, 0.6f);
	}

	public void Show(float rate){
		gameManager.DarkenBackground ();
		SetTexts (rate);
		gameObject.SetActive (true);
		isShowing = true;
	}

	public void OnConfirmClick(){

		// Hiding and brightening happen before the VIP check, so a plain message and a VIP
		// confirmation close the same way.
		gameObject.SetActive (false);
		isShowing = false;
		gameManager.BrightenBackground ();

		if (!isVIPRegister) {
			return;
		}

		GoToDestination ();

	}

	// After registration succeeded, directly enter specific page.
	void GoToDestination(){
		gameObject.SetActive (false);
		// Each branch below is a separate if on this one string, so at most one matches, and an
		// unrecognised or null value leaves the player where the dialog closed.
		string displayFrom = gameManager.vipRegisterPanel.GetComponent<VIPRegister>().displayFrom;

		if (displayFrom == "GrammarItemDetailSelect") {
			gameManager.grammarItemDetailSelectPanel.GetComponent<GrammarItemDetailSelect> ().RefreshAfterVIPRegister ();
		}

		if (displayFrom == "NovelChapterSelect") {
			gameManager.novelChapterSelectPanel.GetComponent<NovelChapterSelect> ().RefreshAfterVIPRegister ();
		}

		if (displayFrom == "LevelChoose") {
			gameManager.levelChoosePanel.GetComponent<LevelChoose> ().RefreshAfterVIPRegister ();
		}

		if (displayFrom == "ReadingLevelChoose") {
			gameManager.readingLevelChoosePanel.GetComponent<ReadingLevelChoose>().RefreshAfterVIPRegister();
		}

		if (displayFrom == "Me") {
			ShowMe ();
		}

		if (displayFrom == "NewWords") {
			ShowNewWords ();
		}

		// Game, Listening and Phrase all resume through the shared gameManager.mode, while their
		// NewWords variants use their own mode objects; each hides the register panel and sets
		// display before entering the next level.
		if (displayFrom == "Game") {
			gameManager.vipRegisterPanel.SetActive (false);
			gameManager.display = "Game";
			gameManager.mode.EnterNextLevel();
		}

		if (displayFrom == "GameNewWords") {
			gameManager.vipRegisterPanel.SetActive (false);
			gameManager.display = "GameNewWords";
			gameManager.modeNewWords.EnterNextLevel();
		}

		if (displayFrom == "Listening") {
			gameManager.vipRegisterPanel.SetActive (false);
			gameManager.display = "Listening";
			gameManager.mode.EnterNextLevel();
		}

		if (displayFrom == "ListeningNewWords") {
			gameManager.vipRegisterPanel.SetActive (false);
			gameManager.display = "ListeningNewWords";
			gameManager.modeListeningNewWords.EnterNextLevel();
		}

		if (displayFrom == "Phrase") {
			gameManager.vipRegisterPanel.SetActive (false);
			gameManager.display = "Phrase";
			gameManager.mode.EnterNextLevel();
		}

		if (displayFrom == "PhraseNewWords") {
			gameManager.vipRegisterPanel.SetActive (false);
			gameManager.display = "PhraseNewWords";
			gameManager.modePhraseNewWords.EnterNextLevel();
		}

		if (displayFrom == "Oral") {
			gameManager.vipRegisterPanel.SetActive (false);
			gameManager.display = "Oral";
			gameManager.oralPanel.GetComponent<Oral>().EnterNextLevel();
		}

		if (displayFrom == "OralNewWords") {
			gameManager.vipRegisterPanel.SetActive (false);
			gameManager.display = "OralNewWords";
			gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().EnterNextLevel();
		}

	}
		
	void ShowMe(){
		Me me = gameManager.mePanel.GetComponent<Me> ();
		me.gameManager = gameManager;
		// Me is given "Welcome" as its origin, not the register flow.
		me.displayFrom = "Welcome";
		me.PlayInAnimation ();
	}

	void ShowNewWords(){

		// The new-words container is cleared before NewWordsAdd opens, and that panel is told it
		// came from "NewWordsSelect".
		gameManager.modeNewWords.ClearNewWordsContainer ();

		NewWordsAdd newWordsAdd = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd> ();
		newWordsAdd.gameManager = gameManager;
		newWordsAdd.displayFrom = "NewWordsSelect";
		newWordsAdd.PlayInAnimation ();
	}
}
