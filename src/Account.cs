/*
 * Drives the account screen, where a user signs in, registers or uses WeChat or QQ sign-in, and
 * then is sent on to the panel that opened the screen. PlayInAnimation resets the screen and
 * slides it in. The click handlers read the input fields into the private userId, password, email
 * and phone fields and send a request through the GameManager's Network component. The Logon and
 * Register callbacks read those same fields back when the reply arrives, so they depend on
 * whichever call set them last. On success the callbacks save the account in PlayerPrefs, may bind
 * a pending VIP order, and hand off to GoToDestination, which uses the public destination field.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Other panels set displayFrom, destination and afterVIPRegister before calling PlayInAnimation.
/// displayFrom is restored as the current display when the user returns, and it also decides the
/// VIP message and the VIP order sync.
/// </summary>
public class Account : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject returnButton;
    public GameObject registerPanel;
    public GameObject logonPanel;
    public GameObject haveAccountButton;
    public GameObject createAccountButton;
    public GameObject findPasswordButton;
    public GameObject registerButton;
    public GameObject LogonButton;
    public GameObject wxLogonButton;
    public GameObject qqLogonButton;
    public GameObject messageText;
    public GameObject logonEmailInputField;
    public GameObject logonPasswordInputField;
    public GameObject registerEmailInputField;
    public GameObject registerPasswordInputField;
    public GameObject protocolSelectButton;
    public GameObject protocolText;
    public GameObject protocolButton;
    public GameObject loadingTipImage;

    private string userId;
    private string nickname;
    private string password;
    private string email;
    private string phone;
    public string displayFrom;
    public string destination;
    public int degreeIndex;
    public bool afterVIPRegister;

    /// <summary>
    /// Acts as a lock against repeat clicks. OnLogonClick clears it before sending and
    /// OnRegisterClick clears it just before its request. Logon, Register and PlayInAnimation set
    /// it back to true.
    /// </summary>
    private bool isButtonClickValid = true;
    public bool isLogon = true;
    public bool isProtocolSelect = true;

    // Use this for initialization
    void Start()
    {
        // Both social buttons are sized from the screen width. On a 1080-pixel-wide screen each
        // gets 1080 / 4.6 ≈ 234.8.
        Common.SetControlSize(wxLogonButton, Screen.width / 4.6f);
        Common.SetControlSize(qqLogonButton, Screen.width / 4.6f);
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Fills in the fixed button and label texts and scales their fonts. The protocol texts use a
    /// factor of 0.7. PlayInAnimation calls this every time the screen opens.
    /// </summary>
    void SetButtonText()
    {
        haveAccountButton.GetComponentInChildren<Text>().text = "我已有账户";
        Common.SetFontSize(haveAccountButton);

        createAccountButton.GetComponentInChildren<Text>().text = "创建账号";
        Common.SetFontSize(createAccountButton);

        findPasswordButton.GetComponentInChildren<Text>().text = "忘记密码";
        Common.SetFontSize(findPasswordButton);

        LogonButton.GetComponentInChildren<Text>().text = "登录";
        Common.SetFontSize(LogonButton);

        registerButton.GetComponentInChildren<Text>().text = "注册";
        Common.SetFontSize(registerButton);

        protocolText.GetComponent<Text>().text = "我已阅读并接受注册";
        Common.SetFontSize(protocolText, 0.7f);
        protocolButton.GetComponentInChildren<Text>().text = "协议";
        Common.SetFontSize(protocolButton, 0.7f);

        Common.SetInputFieldFontSize(logonEmailInputField);
        Common.SetInputFieldFontSize(logonPasswordInputField);
        Common.SetInputFieldFontSize(registerEmailInputField);
        Common.SetInputFieldFontSize(registerPasswordInputField);
    }

    /// <summary>
    /// Must be called to show the screen. It refreshes texts and platform visibility, clears the
    /// click lock, marks the GameManager display as "Account", and clears any old message and
    /// inputs before the slide-in.
    /// </summary>
    public void PlayInAnimation()
    {
        SetButtonText();
        SetQQLogonButtonVisibility();
        SetProtocolVisibility();

        this.isButtonClickValid = true;

        this.gameManager.display = "Account";

        this.gameObject.SetActive(true);

        // After a VIP purchase the return button is hidden. OnReturnClick also ignores clicks in
        // this state, so the user cannot leave without an account.
        if (this.afterVIPRegister)
        {
            returnButton.SetActive(false);
        } else
        {
            returnButton.SetActive(true);
        }

        // isLogon chooses which of the two panels starts visible. Only one is active at a time
        // until the have-account and create-account buttons slide them.
        if (this.isLogon)
        {
            logonPanel.SetActive(true);
            registerPanel.SetActive(false);
        } else
        {
            logonPanel.SetActive(false);
            registerPanel.SetActive(true);
        }

        string userId = PlayerPrefs.GetString("UserId");

        string message = string.Empty;
        // A prompt is shown only when the screen was opened from VIP registration. The iPhone text
        // leaves out the WeChat and QQ sign-in, which SetQQLogonButtonVisibility hides on iPhone.
        if (displayFrom == "VIPRegister")
        {
            message = "为了给您提供更好的服务，请再稍微花点时间注册一个账号，也可以直接点击微信登陆或者QQ登录，您的会员将会绑定到该账号。欢迎加入英语消消乐！";
            if (Common.IsIPhone())
            {
                message = "为了给您提供更好的服务，请再稍微花点时间注册一个账号。欢迎加入英语消消乐！";
            }
        }

        messageText.GetComponent<Text>().text = message;
        Common.SetFontSize(messageText, 0.25f);

        Common.StopLoadingTipAnimation(loadingTipImage);

        // The protocol checkbox always starts ticked, with a matching sprite.
        // OnProtocolSelectClick then toggles both together.
        isProtocolSelect = true;
        protocolSelectButton.GetComponentInChildren<Image>().sprite = Resources.Load("select", typeof(Sprite)) as Sprite;

        logonEmailInputField.GetComponent<InputField>().text = string.Empty;
        logonPasswordInputField.GetComponent<InputField>().text = string.Empty;
        registerEmailInputField.GetComponent<InputField>().text = string.Empty;
        registerPasswordInputField.GetComponent<InputField>().text = string.Empty;

        // The screen is placed half a screen width to the left and tweened to the centre in 0.1 s.
        // For a width of 1080 it moves from x = -540 to x = 540. Screen.width / 2 is integer
        // division, so an odd width rounds down.
        Vector2 position = new Vector2(-Screen.width / 2, Screen.height / 2);
        this.gameObject.transform.position = position;
        // The callback runs when the tween ends. It re-centres both panels horizontally, keeping
        // their y, because the have-account and create-account slides may have left them off
        // screen.
        this.gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.1f).OnComplete(() =>
        {
            float y = logonPanel.transform.position.y;
            position = new Vector2(Screen.width / 2, y);
            logonPanel.transform.position = position;
            registerPanel.transform.position = position;

            // In the editor the logon fields are prefilled here. This runs after the fields were
            // cleared above, so the prefilled values stay.
            if (Common.IsEditor())
            {
                logonEmailInputField.GetComponent<InputField>().text = "13800000000";
                logonPasswordInputField.GetComponent<InputField>().text = "YOUR_TEST_PASSWORD";
            }
        });
    }

    /// <summary>
    /// Three separate checks run in order. Editor and Android hide the protocol checkbox, label and
    /// link, and iPhone shows them. On any other platform they keep their earlier state.
    /// </summary>
    void SetProtocolVisibility()
    {
        if (Common.IsEditor())
        {
            protocolButton.SetActive(false);
            protocolSelectButton.SetActive(false);
            protocolText.SetActive(false);
        }

        if (Common.IsAndroid())
        {
            protocolButton.SetActive(false);
            protocolSelectButton.SetActive(false);
            protocolText.SetActive(false);
        }

        if (Common.IsIPhone())
        {
            protocolButton.SetActive(true);
            protocolSelectButton.SetActive(true);
            protocolText.SetActive(true);
        }
    }

    /// <summary>
    /// Works like SetProtocolVisibility. Editor and Android show the WeChat and QQ buttons, iPhone
    /// hides them, and other platforms leave them unchanged.
    /// </summary>
    void SetQQLogonButtonVisibility()
    {
        if (Common.IsEditor())
        {
            qqLogonButton.SetActive(true);
            wxLogonButton.SetActive(true);
        }

        if (Common.IsAndroid())
        {
            qqLogonButton.SetActive(true);
            wxLogonButton.SetActive(true);
        }

        if (Common.IsIPhone())
        {
            qqLogonButton.SetActive(false);
            wxLogonButton.SetActive(false);
        }
    }

    public void OnLogonClick()
    {
        // The lock is taken right after this check. Every early return below must release it, or
        // the logon, register and panel-switch buttons stay dead until a reply arrives or the
        // screen is reopened.
        if (!isButtonClickValid)
        {
            return;
        }
        this.isButtonClickValid = false;

        Common.PlaySoundAudio("button_click");
        this.gameManager.GetComponent<Network>().SubmitClickStatToServer("Account_Logon");

        userId = logonEmailInputField.GetComponent<InputField>().text.Trim();
        password = logonPasswordInputField.GetComponent<InputField>().text.Trim();

        // If both fields are empty the click does nothing and shows no message. If only one is
        // filled, the input goes on to ValidateUserInfo, which writes into messageText.
        if (userId == string.Empty && password == string.Empty)
        {
            isButtonClickValid = true;
            return;
        }

        if (!Common.ValidateUserInfo(userId, password, messageText))
        {
            isButtonClickValid = true;
            return;
        }

        Common.PlayLoadingTipAnimation(loadingTipImage);

        string action = "logon";
        string ip = PlayerPrefs.GetString("IP");
        // When no IP is stored, InitIPAddress is started, but this request still goes out with the
        // empty ip read above.
        if (ip == string.Empty)
        {
            this.gameManager.InitIPAddress();
        }
        string appVersion = Common.GetVersionName();
        string deviceId = Common.GetDeviceId();
        int client = Common.GetClient();

        // The same id is stored as email or as phone depending on its format. The other one
        // becomes empty, and both can be empty if it matches neither. Logon later saves these
        // exact values.
        email = Common.IsEmailUser(userId) ? userId : string.Empty;
        phone = Common.IsPhoneUser(userId) ? userId : string.Empty;

        string url = Common.GetUserInfoUrl(action, userId, password, email, phone, ip, appVersion, client, deviceId);
        this.gameManager.GetComponent<Network>().GetFromWWW(url, Logon);
    }

    /// <summary>
    /// 游客登录
    /// </summary>
    public void LogonWithGuest()
    {
        // Guest logon skips the input checks and the click lock. It reuses the Logon callback,
        // which saves the current userId, nickname and password fields.
        Common.PlayLoadingTipAnimation(loadingTipImage);
        string url = Common.GetGuestInfoUrl();
        this.gameManager.GetComponent<Network>().GetFromWWW(url, Logon);
    }

    public void OnRegisterClick()
    {
        if (!isButtonClickValid)
        {
            return;
        }

        Common.PlaySoundAudio("button_click");
        this.gameManager.GetComponent<Network>().SubmitClickStatToServer("Account_Register");

        userId = registerEmailInputField.GetComponent<InputField>().text.Trim();
        password = registerPasswordInputField.GetComponent<InputField>().text.Trim();
        if (userId == string.Empty && password == string.Empty)
        {
            isButtonClickValid = true;
            return;
        }

        // Unlike logon, a failed check here leaves the lock untouched. The lock is only taken
        // after the protocol check passes.
        if (!Common.ValidateUserInfo(userId, password, messageText))
        {
            return;
        }

        // Registration is refused while the protocol box is unticked. On platforms where the box
        // is hidden it stays ticked, because PlayInAnimation sets it to true.
        if (!isProtocolSelect)
        {
            string message = "请选择我已阅读并接受注册协议。";
            messageText.GetComponent<Text>().text = message;
            return;
        }

        Common.PlayLoadingTipAnimation(loadingTipImage);
        isButtonClickValid = false;

        this.ProcessOnRegisterClick(userId);
    }

    /// <summary>
    /// Builds the register request like OnRegisterClick but without input checks or the lock. It
    /// reads the password from the field, so a caller must set that field first. The stored
    /// previous UserId is read here, but Register reads it again when the reply arrives.
    /// </summary>
    public void ProcessOnRegisterClick(string userId)
    {
        string action = "register";
        string ip = PlayerPrefs.GetString("IP");
        if (ip == string.Empty)
        {
            this.gameManager.InitIPAddress();
        }
        string appVersion = Common.GetVersionName();
        string oldUserId = PlayerPrefs.GetString("UserId");
        string deviceId = Common.GetDeviceId();
        int client = Common.GetClient();

        email = Common.IsEmailUser(userId) ? userId : string.Empty;
        phone = Common.IsPhoneUser(userId) ? userId : string.Empty;

        string url = Common.GetUserInfoUrl(action, userId, password, email, phone, ip, appVersion, client, deviceId);
        this.gameManager.GetComponent<Network>().GetFromWWW(url, Register);
    }

    public void OnWXLogonClick()
    {
        Common.PlaySoundAudio("button_click");
        this.gameManager.GetComponent<Network>().SubmitClickStatToServer("Account_WXLogon");

        Common.PlayLoadingTipAnimation(loadingTipImage);
        // The LogonType preference records which social provider was used.
        PlayerPrefs.SetString("LogonType", "WX");

        if (Common.IsEditor())
        {
            // In the editor there is no native SDK, so a fixed "openid|nickname" string is passed
            // straight to the QQ callback. WeChat sign-in then follows the same request path as
            // QQ.
            this.CallbackLogonWithQQ("wx00000000000|wxaa");
        }

        if (Common.IsAndroid())
        {
            // On Android the current Unity activity is asked to start WeChat sign-in. The result
            // is expected to come back through CallbackLogonWithQQ or CallbackNoMobileQQ.
            AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
            androidJavaObject.Call("logonWithWX");
        }

        if (Common.IsIPhone())
        {
        }
    }

    public void OnQQLogonClick()
    {
        Common.PlaySoundAudio("button_click");

        string channel = PlayerPrefs.GetString("Channel");
        // For this channel QQ logon is turned off. The click sound still plays, but no stat is
        // sent and no loading tip is shown.
        if (channel == "jl")
        {
            return;
        }

        this.gameManager.GetComponent<Network>().SubmitClickStatToServer("Account_QQLogon");

        Common.PlayLoadingTipAnimation(loadingTipImage);
        PlayerPrefs.SetString("LogonType", "QQ");

        if (Common.IsEditor())
        {
            this.CallbackLogonWithQQ("00000000000000000000000000000000|示例用户(Demo User)");
        }

        if (Common.IsAndroid())
        {
            AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
            androidJavaObject.Call("logonWithQQ");
        }
        
        if (Common.IsIPhone())
        {
        }
    }

    /// <summary>
    /// Handles every logon-type reply: password, guest and social. It first stops the loading tip
    /// and releases the lock, then compares the trimmed reply with known status words in order. Any
    /// reply that matches none of them, including "undefine", does nothing.
    /// </summary>
    void Logon(WWW www)
    {
        Common.StopLoadingTipAnimation(loadingTipImage);
        isButtonClickValid = true;
        string w = www.text.Trim();
        if (w.Length == 0)
        {
            string message = "无法从服务器获取数据，请检查网络连接。";
            messageText.GetComponent<Text>().text = message;
            return;
        }

        if (w == "nouserid")
        {
            string message = "该账号不存在，请重新输入或者注册账号。";
            messageText.GetComponent<Text>().text = message;
            return;
        }

        if (w == "inputerror")
        {
            string message = "账号密码输入有误，请重新输入。";
            messageText.GetComponent<Text>().text = message;
            return;
        }

        if (w == "accountexists")
        {
            string message = "该账号已经存在，您可用该账号登录。";
            messageText.GetComponent<Text>().text = message;
            return;
        }

        // This reply is for a social account. Only the user id and nickname from
        // CallbackLogonWithQQ are saved, with no password, email or phone, and no progress is
        // downloaded.
        if (w == "qqregister")
        {
            PlayerPrefs.SetString("UserId", userId);
            PlayerPrefs.SetString("Nickname", nickname);

            this.SyncVIPUserId(userId);

            this.gameManager.GetComponent<Network>().SubmitAchievementToServer();
            GoToDestination();
            this.gameManager.InitIPAddress();

            string loginNickname = PlayerPrefs.GetString("Nickname");
            string info = "登录成功，欢迎加入英语消消乐！";
            Common.ShowMessage(gameManager.messageText, info, Color.red, 48, 3f);

            return;
        }

        // Any reply containing both braces is treated as account data. The local credentials are
        // saved first, with the password stored as a hash from GetPasswordHash. The reply is then
        // passed to UpdateInfoAfterLogon before the panels are refreshed.
        if (w.Contains("{") && w.Contains("}"))
        {
            PlayerPrefs.SetString("UserId", this.userId);
            PlayerPrefs.SetString("Nickname", this.nickname);
            PlayerPrefs.SetString("Password", Common.GetPasswordHash(this.password));
            PlayerPrefs.SetString("Email", this.email);
            PlayerPrefs.SetString("Phone", this.phone);

            this.SyncVIPUserId(userId);

            Common.UpdateInfoAfterLogon(w);

            if (Common.IsIPhone())
            {
                this.gameManager.CheckVIP();
            }

            // Each game panel redraws its score and each selection panel refreshes its
            // VIP-dependent state, so they show the signed-in account instead of the previous one.
            gameManager.gamePanel.GetComponent<Game>().SetScoreText();
            gameManager.listeningPanel.GetComponent<Listening>().SetScoreText();
            gameManager.phrasePanel.GetComponent<Phrase>().SetScoreText();
            gameManager.oralPanel.GetComponent<Oral>().SetScoreText();
            gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().SetScoreText();
            gameManager.readingPanel.GetComponent<Reading>().SetScoreText();

            gameManager.levelChoosePanel.GetComponent<LevelChoose>().RefreshAfterVIPRegister();
            gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>().RefreshAfterVIPRegister();
            gameManager.novelChapterSelectPanel.GetComponent<NovelChapterSelect>().RefreshAfterVIPRegister();
            gameManager.courseSelectPanel.GetComponent<CourseSelect>().RefreshAfterVIPRegister();
            gameManager.listeningExamPaperSelectPanel.GetComponent<ListeningExamPaperSelect>().RefreshAfterVIPRegister();

            // Server copies of achievements, competition data, new-word lists and notes for the
            // new account are requested. Each Download call is only started here, so the
            // navigation below does not wait for them.
            gameManager.DownloadAchievement();
            gameManager.DownloadGradeAchievement();
            gameManager.DownloadReadingAchievement();
            gameManager.DownloadListeningExamAchievement();
            gameManager.DownloadListeningExerciseAchievement();
            gameManager.DownloadCompetition();
            gameManager.DownloadNewWords();
            gameManager.DownloadNewSentences();
            gameManager.DownloadGradeNewWords();
            gameManager.DownloadSymbolGradeNewWords();
            gameManager.DownloadListeningGradeNewWords();
            gameManager.DownloadPhraseGradeNewWords();
            gameManager.DownloadNotes();
            gameManager.DownloadCourseNotes();

            this.gameManager.InitIPAddress();

            SetAdminButtonVisibility();
            GoToDestination();

            string loginNickname = PlayerPrefs.GetString("Nickname");
            string info = "登录成功，欢迎加入英语消消乐！";
            Common.ShowMessage(gameManager.messageText, info, Color.red, 49, 3f);

            return;
        }

        if (w == "undefine")
        {
            return;
        }
    }

    /// <summary>
    /// Shows the admin button on the welcome panel only when the saved UserId equals one of two
    /// fixed ids. Logon calls it after the new UserId is stored.
    /// </summary>
    void SetAdminButtonVisibility()
    {
        string loginUserId = PlayerPrefs.GetString("UserId");
        if (loginUserId == "13800000000" || loginUserId == "admin@mail.example")
        {
            gameManager.welcomePanel.GetComponent<Welcome>().adminButton.SetActive(true);
        } else
        {
            gameManager.welcomePanel.GetComponent<Welcome>().adminButton.SetActive(false);
        }
    }

    void Register(WWW www)
    {
        isButtonClickValid = true;
        Common.StopLoadingTipAnimation(loadingTipImage);
        string w = www.text.Trim();
        if (w.Length == 0)
        {
            string message = "无法从服务器获取数据，请检查网络连接。";
            messageText.GetComponent<Text>().text = message;
            return;
        }

        if (w == userId)
        {
            // A previous guest id is deleted on the server, without waiting for a reply, before
            // the new UserId replaces it locally. The local achievements are then submitted under
            // the new account.
            string oldUserId = PlayerPrefs.GetString("UserId");
            if (Common.IsGuestUser(oldUserId))
            {
                string deleteGuestUserIdUrl = Common.DeleteGuestUserId(oldUserId);
                this.gameManager.GetComponent<Network>().GetFromWWW(deleteGuestUserIdUrl, null);
            }

            PlayerPrefs.SetString("UserId", this.userId);
            PlayerPrefs.SetString("Password", Common.GetPasswordHash(this.password));
            PlayerPrefs.SetString("Email", this.email);
            PlayerPrefs.SetString("Phone", this.phone);

            this.SyncVIPUserId(userId);

            this.gameManager.GetComponent<Network>().SubmitAchievementToServer();
            GoToDestination();
            this.gameManager.InitIPAddress();

            // On iPhone the success toast is skipped. On other platforms it shows for 3 seconds.
            if (!Common.IsIPhone())
            {
                string info = "注册成功，欢迎加入英语消消乐！";
                Common.ShowMessage(gameManager.messageText, info, Color.red, 49, 3f);
            }

            return;
        }

        if (w == "accountexists")
        {
            string message = "该账号已经存在，您可用该账号登录。";
            messageText.GetComponent<Text>().text = message;
            return;
        }

        if (w == "undefine")
        {
            return;
        }
    }

    /// <summary>
    /// Hides the account screen and refreshes the Me panel texts, then opens the panel named by
    /// destination. The names are distinct, so at most one opens. An unknown or empty destination
    /// leaves only the panel beneath visible.
    /// </summary>
    void GoToDestination()
    {
        this.gameObject.SetActive(false);
        this.gameManager.mePanel.GetComponent<Me>().SetTexts();

        if (this.destination == "Ranking")
        {
            ShowRanking();
        }

        if (this.destination == "Me")
        {
            ShowMe();
        }

        if (this.destination == "CompetitionRanking")
        {
            ShowCompetitionRanking();
        }

        if (this.destination == "NewWords")
        {
            this.ShowNewWords();
        }

        if (this.destination == "VIPRegister")
        {
            this.ShowVIPRegister();
        }
    }

    /// <summary>
    /// Expects "openId|nickname". A null or empty message, or one without '|', is dropped without
    /// stopping the loading tip. Text after a second '|' is ignored. The nickname is escaped for
    /// the URL with GetFormattedParamInUrl, and Logon handles the reply.
    /// </summary>
    public void CallbackLogonWithQQ(string message)
    {
        if (message == null || message == string.Empty || !message.Contains("|"))
        {
            return;
        }

        string openId = message.Split(new char[] { '|' })[0].Trim();
        this.userId = openId;
        this.nickname = message.Split(new char[] { '|' })[1].Trim();

        string ip = PlayerPrefs.GetString("IP");
        string appVersion = Common.GetVersionName();
        string deviceId = Common.GetDeviceId();
        int client = Common.GetClient();
        string url = Common.GetQQUserInfoUrl(openId, Common.GetFormattedParamInUrl(nickname), ip, appVersion, client, deviceId);
        this.gameManager.GetComponent<Network>().GetFromWWW(url, Logon);

        // The VIP sync is sent here right away, before the logon reply. If the reply is
        // "qqregister", Logon sends it a second time.
        SyncVIPUserId(userId);
    }

    /// <summary>
    /// Stops the loading tip and tells the user that mobile QQ is not installed. It does not touch
    /// the click lock.
    /// </summary>
    public void CallbackNoMobileQQ()
    {
        Common.StopLoadingTipAnimation(loadingTipImage);

        string message = "没有安装手机QQ，请安装手机QQ后登录。";
        messageText.GetComponent<Text>().text = message;
    }

    /// <summary>
    /// Binds a paid VIP order to the given account. It only runs when the screen was opened from
    /// VIP registration and an OrderId is stored. The order's month count, pay type and device id
    /// are sent with it.
    /// </summary>
    void SyncVIPUserId(string userId)
    {
        if (displayFrom != "VIPRegister")
        {
            return;
        }

        string orderId = PlayerPrefs.GetString("OrderId");
        if (orderId == string.Empty)
        {
            return;
        }
        
        int payMonthCount = PlayerPrefs.GetInt("MonthCount");
        string payType = PlayerPrefs.GetString("PaySelect");
        string deviceId = Common.GetDeviceId();
        string syncVipUserIdUrl = Common.GetSyncVipUserIdUrl(orderId, userId, payMonthCount, deviceId, payType);
        this.gameManager.GetComponent<Network>().GetFromWWW(syncVipUserIdUrl, SyncVIPUserId);
    }

    /// <summary>
    /// Only the reply "success" marks the local user as VIP. Any other reply leaves UserType as it
    /// was.
    /// </summary>
    void SyncVIPUserId(WWW www)
    {
        string result = www.text.Trim();
        if (result == "success")
        {
            PlayerPrefs.SetString("UserType", "VIP");
        }
    }

    /// <summary>
    /// Each Show method hands the shared GameManager to the target panel before animating it in.
    /// Ranking, competition ranking and VIP register also receive the original displayFrom, so
    /// returning from them goes back past this screen.
    /// </summary>
    void ShowRanking()
    {
        Ranking rankingPanelScript = this.gameManager.rankingPanel.GetComponent<Ranking>();
        rankingPanelScript.gameManager = this.gameManager;
        rankingPanelScript.displayFrom = displayFrom;
        rankingPanelScript.PlayInAnimation();
    }

    void ShowCompetitionRanking()
    {
        CompetitionRanking competitionRankingPanelScript = this.gameManager.competitionRankingPanel.GetComponent<CompetitionRanking>();
        competitionRankingPanelScript.gameManager = this.gameManager;
        competitionRankingPanelScript.displayFrom = displayFrom;
        competitionRankingPanelScript.PlayInAnimation();
    }

    void ShowMe()
    {
        Me mePanelScript = this.gameManager.mePanel.GetComponent<Me>();
        mePanelScript.gameManager = this.gameManager;
        mePanelScript.Show();
    }

    /// <summary>
    /// The new-words container is cleared before the add panel opens. That panel is told it came
    /// from "Account".
    /// </summary>
    void ShowNewWords()
    {
        this.gameManager.modeNewWords.ClearNewWordsContainer();

        NewWordsAdd newWordsAddPanelScript = this.gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
        newWordsAddPanelScript.gameManager = this.gameManager;
        newWordsAddPanelScript.displayFrom = "Account";
        newWordsAddPanelScript.PlayInAnimation();
    }

    void ShowVIPRegister()
    {
        VIPRegister vipRegisterScript = this.gameManager.vipRegisterPanel.GetComponent<VIPRegister>();
        vipRegisterScript.gameManager = this.gameManager;
        vipRegisterScript.displayFrom = displayFrom;
        vipRegisterScript.PlayInAnimation();
    }

    /// <summary>
    /// Restores the caller as the current display and slides the screen half a width off to the
    /// left over 0.3 s. The screen is not deactivated here. Both panels are first re-centred so the
    /// next opening starts from a known layout.
    /// </summary>
    public void OnReturnClick()
    {
        if (this.afterVIPRegister)
        {
            return;
        }

        this.gameManager.display = displayFrom;

        float y = logonPanel.transform.position.y;
        Vector2 position = new Vector2(Screen.width / 2, y);
        logonPanel.transform.position = position;
        registerPanel.transform.position = position;

        this.gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
        {
            this.gameManager.mePanel.GetComponent<Me>().SetTexts();
        });
    }

    /// <summary>
    /// Slides the logon panel in from the left while the register panel leaves to the right, both
    /// over 0.3 s. On a 1080-wide screen the logon panel goes from -540 to 540 and the register
    /// panel from 540 to 1620. The register panel stays active but off screen.
    /// </summary>
    public void OnHaveAccountClick()
    {
        if (!isButtonClickValid)
        {
            return;
        }

        Common.PlaySoundAudio("button_click");
        this.gameManager.GetComponent<Network>().SubmitClickStatToServer("Account_HaveAccount");

        Common.StopLoadingTipAnimation(loadingTipImage);
        logonPanel.SetActive(true);
        float y = logonPanel.transform.position.y;

        Vector2 position = new Vector2(-Screen.width / 2, y);
        logonPanel.transform.position = position;
        logonPanel.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f);

        position = new Vector2(Screen.width / 2, y);
        registerPanel.transform.position = position;
        registerPanel.GetComponent<RectTransform>().DOMoveX(Screen.width * 3 / 2, 0.3f);
    }

    /// <summary>
    /// Mirrors OnHaveAccountClick: the register panel comes in from the left and the logon panel
    /// slides to three halves of the screen width.
    /// </summary>
    public void OnCreateAccountClick()
    {
        if (!isButtonClickValid)
        {
            return;
        }

        Common.PlaySoundAudio("button_click");
        this.gameManager.GetComponent<Network>().SubmitClickStatToServer("Account_CreateAccount");

        Common.StopLoadingTipAnimation(loadingTipImage);
        registerPanel.SetActive(true);
        float y = registerPanel.transform.position.y;

        Vector2 position = new Vector2(-Screen.width / 2, y);
        registerPanel.transform.position = position;
        registerPanel.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f);

        position = new Vector2(Screen.width / 2, y);
        logonPanel.transform.position = position;
        logonPanel.GetComponent<RectTransform>().DOMoveX(Screen.width * 3 / 2, 0.3f);
    }

    /// <summary>
    /// Flips the tick state and loads the matching sprite from Resources. OnRegisterClick reads
    /// this state before sending.
    /// </summary>
    public void OnProtocolSelectClick()
    {
        if (isProtocolSelect)
        {
            isProtocolSelect = false;
            protocolSelectButton.GetComponentInChildren<Image>().sprite = Resources.Load("deselect", typeof(Sprite)) as Sprite;
        } else
        {
            isProtocolSelect = true;
            protocolSelectButton.GetComponentInChildren<Image>().sprite = Resources.Load("select", typeof(Sprite)) as Sprite;
        }
    }
        
    /// <summary>
    /// Opens the protocol text panel with "Account" as its origin. It plays no click sound and
    /// ignores the click lock.
    /// </summary>
    public void OnProtocolClick()
    {
        Protocol protocolPanelScript = this.gameManager.protocolPanel.GetComponent<Protocol>();
        protocolPanelScript.gameManager = this.gameManager;
        protocolPanelScript.displayFrom = "Account";
        protocolPanelScript.PlayInAnimation();
    }

    /// <summary>
    /// Chooses email recovery only when the logon field holds an email-format id. Anything else,
    /// including an empty field, selects phone recovery.
    /// </summary>
    public void OnFindPasswordClick()
    {
        Common.PlaySoundAudio("button_click");

        string userId = logonEmailInputField.GetComponent<InputField>().text.Trim();
        this.gameManager.GetComponent<Network>().SubmitClickStatToServer("Account_FindPassword");

        FindPassword findPasswordPanelScript = this.gameManager.findPasswordPanel.GetComponent<FindPassword>();
        findPasswordPanelScript.gameManager = this.gameManager;
        findPasswordPanelScript.displayFrom = "Account";
        findPasswordPanelScript.method = Common.IsEmailUser(userId) ? "Email" : "Phone";
        findPasswordPanelScript.PlayInAnimation();
    }
}
