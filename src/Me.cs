/*
 * Drives the personal-centre panel, which has user info, score and coin counts, star level, VIP
 * actions, and entry buttons for new-word books, completed items and notes. SetTexts rebuilds
 * every label from PlayerPrefs and sets the VIP image and restore button visibility. It must run
 * before OnExitClick, which reads the exit button's label back to choose between logout and login.
 * Most click handlers first pass IsClickValid, then set gameManager.scene or noteType and open
 * another panel with displayFrom "Me". VIP restore on the editor and Android queries a server,
 * marks the user VIP on a "1" reply, and then logs on again. A brace-containing logon reply
 * triggers a reload of the user's data sets.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Me : MonoBehaviour
{
	public GameManager gameManager;

	public GameObject headerText;

	public GameObject returnButton;
	public GameObject vipImage;

	public GameObject exitButton;

	public GameObject myWordButton;
	public GameObject myListeningButton;
	public GameObject myPhraseButton;
	public GameObject mySymbolButton;
	public GameObject userTitleText;

	public GameObject userText;
	public GameObject modifyButton;

	public GameObject starTitleText;

	public GameObject scoreTitleText;
	public GameObject scoreText;
	public GameObject myWordsText;
	public GameObject goldText;
	public GameObject silverText;
	
	public GameObject copperText;
	public GameObject userStarsPanel;
	public GameObject nicknameModifyPanel;

	public GameObject vipButton;
	public GameObject restoreVipButton;

	public GameObject myNewWordsText;
	public GameObject myNewWordButton;
    public GameObject myListeningNewWordsButton;
    public GameObject myPhraseNewWordsButton;
	public GameObject mySymbolNewWordsButton;

    public GameObject noteText;
    public GameObject wordNoteButton;
    public GameObject phraseNoteButton;
    public GameObject oralNoteButton;
    public GameObject readingNoteButton;

    /// <summary>
    /// Display name restored on return; when it is "Welcome", the banner ad is hidden as well.
    /// </summary>
    public string displayFrom;

	// Use this for initialization
	void Start ()
	{
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SetTexts()
	{
		headerText.GetComponent<Text>().text = "个人中心";
		Common.SetFontSizeByPixel(headerText, 69);

		// Labels are reset first so stale values from a previous user do not remain if a later
		// step leaves them unset.
		ClearTexts();

		string userId = PlayerPrefs.GetString("UserId");
        // An empty UserId shows the login label and any other id shows the exit label, but a guest
        // id is then forced back to the login label.
        string exitOrLogon = userId == string.Empty ? "登录" : "退出";
		if (Common.IsGuestUser(userId))
		{
			exitOrLogon = "登录";
		}
		exitButton.GetComponentInChildren<Text>().text = exitOrLogon;
		Common.SetFontSize(exitButton, 0.5f);

		userTitleText.GetComponent<Text>().text = "用户昵称";
		Common.SetFontSize(userTitleText, 0.7f);

        // Guest users get a suffix appended to the name returned by Common.GetUserName.
        userText.GetComponent<Text>().text = Common.GetUserName() + (Common.IsGuestUser(userId) ? "（游客）" : string.Empty);
        Common.SetFontSize(userText, 0.7f);

        modifyButton.GetComponentInChildren<Text>().text = "修改信息";
		Common.SetFontSize(modifyButton, 0.7f);

		starTitleText.GetComponent<Text>().text = "等级";
		Common.SetFontSize(starTitleText, 0.7f);

		scoreTitleText.GetComponent<Text>().text = "分数";
		Common.SetFontSize(scoreTitleText, 0.7f);

		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install shows 0 for the score
		// and each coin count.
		int score = PlayerPrefs.GetInt("Score");
		scoreText.GetComponent<Text>().text = score.ToString();
		Common.SetFontSize(scoreText, 0.7f);

		int gold = PlayerPrefs.GetInt("Gold");
		goldText.GetComponent<Text>().text = gold.ToString();
		Common.SetFontSize(goldText, 0.7f);

		int silver = PlayerPrefs.GetInt("Silver");
		silverText.GetComponent<Text>().text = silver.ToString();
		Common.SetFontSize(silverText, 0.7f);

		int copper = PlayerPrefs.GetInt("Copper");
		copperText.GetComponent<Text>().text = copper.ToString();
		Common.SetFontSize(copperText, 0.7f);

		string userType = PlayerPrefs.GetString("UserType");
		vipButton.GetComponentInChildren<Text>().text = "会员功能";
		Common.SetFontSize(vipButton, 0.7f);
		restoreVipButton.GetComponentInChildren<Text>().text = "恢复购买";
		Common.SetFontSize(restoreVipButton, 0.7f);

		myNewWordsText.GetComponent<Text>().text = "生词生句本";
        Common.SetFontSize(myNewWordsText, 0.65f);

        mySymbolNewWordsButton.GetComponentInChildren<Text>().text = "音 标";
		Common.SetFontSize(mySymbolNewWordsButton, 0.45f);

        myNewWordButton.GetComponentInChildren<Text>().text = "单 词";
        Common.SetFontSize(myNewWordButton, 0.5f);

        myListeningNewWordsButton.GetComponentInChildren<Text>().text = "听 力";
        Common.SetFontSize(myListeningNewWordsButton, 0.5f);

        myPhraseNewWordsButton.GetComponentInChildren<Text>().text = "短 语";
        Common.SetFontSize(myPhraseNewWordsButton, 0.5f);

        myWordsText.GetComponent<Text>().text = "闯关完成的";
        Common.SetFontSize(myWordsText, 0.65f);

        mySymbolButton.GetComponentInChildren<Text>().text = "音 标";
		Common.SetFontSize(mySymbolButton, 0.45f);

        myWordButton.GetComponentInChildren<Text>().text = "单 词";
        Common.SetFontSize(myWordButton, 0.5f);

        myListeningButton.GetComponentInChildren<Text>().text = "听 力";
        Common.SetFontSize(myListeningButton, 0.5f);

        myPhraseButton.GetComponentInChildren<Text>().text = "短 语";
        Common.SetFontSize(myPhraseButton, 0.5f);

        noteText.GetComponent<Text>().text = "笔记本";
        Common.SetFontSize(noteText, 0.65f);

        wordNoteButton.GetComponentInChildren<Text>().text = "单 词";
        Common.SetFontSize(wordNoteButton, 0.5f);

        readingNoteButton.GetComponentInChildren<Text>().text = "阅 读";
        Common.SetFontSize(readingNoteButton, 0.5f);

        phraseNoteButton.GetComponentInChildren<Text>().text = "短 语";
        Common.SetFontSize(phraseNoteButton, 0.5f);

        oralNoteButton.GetComponentInChildren<Text>().text = "口 语";
        Common.SetFontSize(oralNoteButton, 0.5f);

        // Both visibility checks run last so they reflect the current VIP state every time the
        // labels are rebuilt.
        SetVIPImageVisibility();
		SetRestoreVIPButtonVisibility();
    }

	public void SetVIPImageVisibility()
	{
		if (Common.IsVIP())
		{
			vipImage.SetActive(true);
		}
		else
		{
			vipImage.SetActive(false);
		}
	}

	public void SetRestoreVIPButtonVisibility()
	{
		// The restore button is shown only to non-VIP users and is then always hidden on iPhone,
		// whatever the VIP state.
		if (!Common.IsVIP())
		{
			restoreVipButton.SetActive(true);
		}
		else
		{
			restoreVipButton.SetActive(false);
		}
		if (Common.IsIPhone())
		{
			restoreVipButton.SetActive(false);
		}
	}

	private void ClearTexts()
	{
		userText.GetComponent<Text>().text = string.Empty;

		scoreText.GetComponent<Text>().text = string.Empty;
		goldText.GetComponent<Text>().text = "0";
		silverText.GetComponent<Text>().text = "0";
		copperText.GetComponent<Text>().text = "0";
		// Stars are refreshed here as well as by the callers, so SetTexts alone also updates them.
		userStarsPanel.GetComponent<UserStars>().SetUserStars();
	}

	public void PlayInAnimation()
	{
		// Only the animated entry calls FadeOutRecorder; Show does not.
		SetTexts();
		gameManager.FadeOutRecorder();
		userStarsPanel.GetComponent<UserStars>().SetUserStars();
		// The nickname panel is closed on entry so IsClickValid does not block clicks left over
		// from a previous visit.
		nicknameModifyPanel.SetActive(false);

		gameManager.display = "Me";
		gameObject.SetActive(true);
		Vector2 transformVector2 = new Vector2(-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = transformVector2;
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f)
		 .OnComplete(() =>
		 {
			 
		 });
	}

	public void Show()
	{
		SetTexts();
		userStarsPanel.GetComponent<UserStars>().SetUserStars();
		nicknameModifyPanel.SetActive(false);

		// Instant variant of PlayInAnimation: no slide, no recorder fade.
		gameManager.display = "Me";
		gameObject.SetActive(true);
	}

	public void OnNicknameModifyClick()
	{
		if (!IsClickValid())
		{
			return;
		}

		gameManager.GetComponent<Network>().SubmitClickStatToServer("Me_NicknameModify");

		string userId = PlayerPrefs.GetString("UserId");
		if (gameManager.tipQuitAccountPanel.GetComponent<TipQuitAccount>().isShowing)
		{
			return;
		}

		// On Android, a user with no id at all gets no response from this button.
		if (Common.IsAndroid() && userId == string.Empty)
		{
			return;
		}

		// Guests edit only their nickname in a local panel; other users get the full account info
		// panel, which returns to "Me".
		if (Common.IsGuestUser(userId))
		{
			NicknameModify nicknameModify = nicknameModifyPanel.GetComponent<NicknameModify>();
			nicknameModify.gameManager = gameManager;
			nicknameModify.Show();
		}
		else
		{
			AccountInfo accountInfoScript = gameManager.accountInfoPanel.GetComponent<AccountInfo>();
			accountInfoScript.displayFrom = "Me";
            accountInfoScript.gameManager = gameManager;
			accountInfoScript.PlayInAnimation();
		}
	}

	public void OnVIPClick()
	{
		if (!IsClickValid())
		{
			return;
		}

		Common.PlaySoundAudio("button_click");

		gameManager.GetComponent<Network>().SubmitClickStatToServer("Me_VIP");

		string userType = PlayerPrefs.GetString("UserType");
		// This check compares the stored UserType string directly, while the visibility methods
		// use Common.IsVIP.
		if (userType != "VIP")
		{
			VIPRegister vipRegister = gameManager.vipRegisterPanel.GetComponent<VIPRegister>();
			vipRegister.gameManager = gameManager;
			vipRegister.displayFrom = "Me";
			vipRegister.PlayInAnimation();
		}
		else
		{
			string tipString = "您已经是会员！";
			Common.ShowMessage(gameManager.messageText, tipString, Color.red, 50, 3.0f);
		}
	}

	public void OnRestoreVIPClick()
	{
		Common.PlaySoundAudio("button_click");

		gameManager.GetComponent<Network>().SubmitClickStatToServer("Me_RestoreVIP");

		// The click stat is sent before this check, so VIP users are counted even though nothing
		// further happens.
		if (Common.IsVIP())
			return;

		// The editor and Android restore through a server query whose reply goes to RestoreVIP;
		// iPhone hands off to IOSBridge instead, and other platforms do nothing more.
		if (Common.IsEditor() || Common.IsAndroid())
		{
			string userId = PlayerPrefs.GetString("UserId");
			string deviceId = Common.GetDeviceId();
			string restoreVipsUrl = Common.GetRestoreVipsUrl(userId, deviceId);
			gameManager.GetComponent<Network>().GetFromWWW(restoreVipsUrl, RestoreVIP);
		}

		if (Common.IsIPhone())
		{
			IOSBridge.RestoreCompletedTransactions();
		}
	}

	private void RestoreVIP(WWW www)
	{
		string message = www.text.Trim();
		// Only a trimmed reply of exactly "1" counts as success; any other reply leaves local
		// state untouched with no message.
		if (message == "1")
		{
			string userId = PlayerPrefs.GetString("UserId");
			// A user with no id is given the device id, so the logon that follows has an id to
			// send.
			if (userId == string.Empty)
			{
				PlayerPrefs.SetString("UserId", Common.GetDeviceId());
			}
			PlayerPrefs.SetString("UserType", "VIP");
			LogonAfterRestoreVIP();
		}
	}

	private void LogonAfterRestoreVIP()
	{
		string option = "logonafterrestorevip";
		string userId = PlayerPrefs.GetString("UserId");
		string ip = PlayerPrefs.GetString("IP");
		// When no IP is stored, gameManager.InitIPAddress is called.
		if (ip == string.Empty)
		{
			gameManager.InitIPAddress();
		}

		string versionName = Common.GetVersionName();
		string deviceId = Common.GetDeviceId();

		int client = Common.GetClient();

		string userInfoUrl = Common.GetUserInfoUrl(option, userId, 
            
		                                           string.Empty,
												   string.Empty,
												   string.Empty,
												   ip, versionName, client, deviceId);      
		// Passing the method group picks the overload that takes a WWW, which handles the reply.
		gameManager.GetComponent<Network>().GetFromWWW(userInfoUrl, LogonAfterRestoreVIP);
	}

	private void LogonAfterRestoreVIP(WWW www)
	{
		string response = www.text.Trim();

		// A reply counts as a logon result only if it contains both an opening and a closing
		// brace; otherwise nothing is updated or shown.
		if (response.Contains("{") && response.Contains("}"))
		{
			// User info is updated before the downloads and before SetTexts, so the refreshed
			// labels and VIP visibility read the new values.
			Common.UpdateInfoAfterLogon(response);

			gameManager.DownloadAchievement();
			gameManager.DownloadGradeAchievement();
			gameManager.DownloadReadingAchievement();
			gameManager.DownloadListeningExamAchievement();
			gameManager.DownloadListeningExerciseAchievement();

			gameManager.DownloadCompetition();

			gameManager.DownloadNewWords();
			gameManager.DownloadNewSentences();

			gameManager.DownloadGradeNewWords();
			gameManager.DownloadListeningGradeNewWords();
			gameManager.DownloadSymbolGradeNewWords();
			gameManager.DownloadPhraseGradeNewWords();

			gameManager.DownloadNotes();
            gameManager.DownloadCourseNotes();

			SetTexts();
			string tipString = "您的会员已成功恢复！";
			Common.ShowMessage(gameManager.messageText, tipString, Color.red, 50, 3.0f);
			restoreVipButton.SetActive(false);
		}
	}

	public void OnMyNewWordsClick()
	{
        if (!IsClickValid())
        {
            return;
        }

		// Each new-words handler does nothing unless gameManager.isNewWordsFromWelcome is true.
		// OnReadingNoteClick sets it to false, which blocks these handlers until other code sets
		// it back.
		if (!gameManager.isNewWordsFromWelcome)
			return;

		Common.PlaySoundAudio("button_click");

		// This panel is hidden at once without a slide, and DegreeSelect animates in on its own.
		gameObject.SetActive(false);
		gameManager.scene = "WordNewWords";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "Me";
		degreeSelect.PlayInAnimation();
	}

	public void OnMyListeningNewWordsClick()
	{
        if (!IsClickValid())
        {
            return;
        }

		if (!gameManager.isNewWordsFromWelcome)
            return;

		Common.PlaySoundAudio("button_click");

		gameObject.SetActive(false);
		gameManager.scene = "ListeningNewWords";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "Me";
		degreeSelect.PlayInAnimation();
	}

    public void OnMyPhraseNewWordsClick()
    {
        if (!IsClickValid())
        {
            return;
        }

		if (!gameManager.isNewWordsFromWelcome)
            return;
        
		Common.PlaySoundAudio("button_click");

		gameObject.SetActive(false);
		gameManager.scene = "PhraseNewWords";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "Me";
		degreeSelect.PlayInAnimation();
    }

	public void OnMySymbolNewWordsClick()
	{
        if (!IsClickValid())
        {
            return;
        }

		if (!gameManager.isNewWordsFromWelcome)
            return;

		Common.PlaySoundAudio("button_click");

		gameObject.SetActive(false);
		gameManager.scene = "SymbolNewWords";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "Me";
		degreeSelect.PlayInAnimation();
	}

    public void OnMyWordClick()
    {
        if (!IsClickValid())
        {
            return;
        }

		// Among the completed-item buttons, only the word button also requires
		// isNewWordsFromWelcome.
		if (!gameManager.isNewWordsFromWelcome)
            return;

		ShowCompletedDegreeSelect("Word");
    }

    public void OnMyListeningClick()
    {
        if (!IsClickValid())
        {
            return;
        }

		ShowCompletedDegreeSelect("Listening");
    }

    public void OnMyPhraseClick()
    {
        if (!IsClickValid())
        {
            return;
        }

		ShowCompletedDegreeSelect("Phrase");
    }

    public void OnMySymbolClick()
    {
        if (!IsClickValid())
        {
            return;
        }

		ShowCompletedDegreeSelect("Symbol");
    }

	// 已完成的单词/听力/短语/音标：DegreeButton 见 displayFrom == "Me" 打开 MyWords 或 MyOrals
	private void ShowCompletedDegreeSelect(string scene)
	{
		Common.PlaySoundAudio("button_click");

		gameObject.SetActive(false);
		gameManager.scene = scene;
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "Me";
		degreeSelect.PlayInAnimation();
		// The origin is set on the degree buttons after PlayInAnimation has run.
		// GetComponentsInChildren with no argument skips inactive objects, so only buttons active
		// at this point are updated.
		foreach (DegreeButton degreeButton in gameManager.degreeSelectPanel.GetComponentsInChildren<DegreeButton>())
		{
			degreeButton.displayFrom = "Me";
		}
	}

    public void OnWordNoteClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Me_WordNote");

        gameObject.SetActive(false);
        gameManager.scene = "Note";
        // Word, phrase and reading notes all go through DegreeSelect with scene "Note"; only
        // noteType differs.
        gameManager.noteType = "Word";
        DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
        degreeSelect.gameManager = gameManager;
        degreeSelect.displayFrom = "Me";
        degreeSelect.PlayInAnimation();
    }

    public void OnPhraseNoteClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Me_PhraseNote");

        gameObject.SetActive(false);
        gameManager.scene = "Note";
        gameManager.noteType = "Phrase";
        DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
        degreeSelect.gameManager = gameManager;
        degreeSelect.displayFrom = "Me";
        degreeSelect.PlayInAnimation();
    }

    public void OnReadingNoteClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Me_ReadingNote");

        gameObject.SetActive(false);
        gameManager.scene = "Note";
        gameManager.noteType = "Reading";
        DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
        degreeSelect.gameManager = gameManager;
		// Only the reading note path clears this flag, which disables the new-words buttons above
		// and the completed-word button afterwards.
		gameManager.isNewWordsFromWelcome = false;
        degreeSelect.displayFrom = "Me";
        degreeSelect.PlayInAnimation();
    }

    public void OnOralNoteClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Me_NovelNote");

        // Oral notes skip DegreeSelect and open the Notes panel directly without a grade.
        gameObject.SetActive(false);
        gameManager.scene = "Note";
        gameManager.noteType = "Oral";

        // Any negative mode index is replaced with a fixed starting value for its mode (0, 100,
        // 200, 300) before Notes opens.
        if (gameManager.modeIndex < 0) {
            gameManager.modeIndex = 0;
        }

        if (gameManager.modeListeningIndex < 0) {
            gameManager.modeListeningIndex = 100;
        }

        if (gameManager.modePhraseIndex < 0) {
            gameManager.modePhraseIndex = 200;
        }

        if (gameManager.modeReadingIndex < 0) {
            gameManager.modeReadingIndex = 300;
        }

        Notes notes = gameManager.notesPanel.GetComponent<Notes>();
        notes.gameManager = gameManager;
        notes.noteType = gameManager.noteType;
        notes.hasGrade = false;
        notes.PlayInAnimation();
    }

	public void OnReturnClick()
	{
        if (!IsClickValid())
        {
            return;
        }

		// Unlike the listening panels, gameManager.display is handed back before the slide-out
		// starts, not when it finishes.
		gameManager.display = displayFrom;
		if (displayFrom == "Welcome")
		{
			gameManager.HideBannerAd();
		}

		gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f)
		 .OnComplete(() =>
		 {
			 // Record controls are repositioned only after the slide-out completes, just before
			 // the panel is deactivated.
			 gameManager.AdjustRecordControlsPosition();
			 gameObject.SetActive(false);
		 });
	}

    /// <summary>
    /// A click is refused while the quit-account tip or the nickname panel is showing.
    /// </summary>
    private bool IsClickValid()
    {
		if (gameManager.tipQuitAccountPanel.GetComponent<TipQuitAccount>().isShowing)
		{
			return false;
		}
        if (nicknameModifyPanel.GetComponent<NicknameModify>().isShowing)
        {
            return false;
        }
        return true;
    }

	public void OnExitClick()
	{
		// Only the nickname panel blocks this button; the quit-account tip is not checked here.
		if (nicknameModifyPanel.GetComponent<NicknameModify>().isShowing)
		{
			return;
		}

		string exitOrLogon = exitButton.GetComponentInChildren<Text>().text;

		// The label written by SetTexts is the state here: the exit label opens the quit-account
		// tip, and any other text, including an empty label, starts the login flow.
		if (exitOrLogon == "退出")
		{
			gameManager.GetComponent<Network>().SubmitClickStatToServer("Me_Exit");

            TipQuitAccount tipQuitAccount = gameManager.tipQuitAccountPanel.GetComponent<TipQuitAccount>();
            tipQuitAccount.gameManager = gameManager;
            tipQuitAccount.Show();                                 
		}
		else
		{
			gameManager.GetComponent<Network>().SubmitClickStatToServer("Me_Logon");

			Account accountScript = gameManager.accountPanel.GetComponent<Account>();
			accountScript.gameManager = gameManager;
			accountScript.displayFrom = "Me";
			// Login starts from "Me" and returns to "Me", with afterVIPRegister false and isLogon
			// true, so the account panel opens in login mode.
			accountScript.destination = "Me";
			accountScript.afterVIPRegister = false;
			accountScript.isLogon = true;
			accountScript.PlayInAnimation();
		}
	}
}
