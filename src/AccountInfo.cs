/*
 * Drives the account-information panel. SetTexts fills every label from values saved in
 * PlayerPrefs (UserId, Phone, Email, City, LogonType, Nickname) and picks the contact row and
 * button captions by the kind of user Common reports. PlayInAnimation refreshes those texts and
 * slides the panel in from the left. The click handlers open the nickname, email, city or password
 * panels held by gameManager, and each one first asks IsClickValid so that no second dialog opens
 * over one already showing. displayFrom must be set before OnReturnClick, which hands it back to
 * gameManager.display.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AccountInfo: MonoBehaviour {

	/// <summary>
	/// Supplies the shared dialog panels and the display field naming the screen in front; it is
	/// passed on to each dialog this panel opens.
	/// </summary>
	public GameManager gameManager;
	public GameObject headerText;
	public GameObject returnButton;
	public GameObject exitButton;
	public GameObject userTitleText;
	public GameObject userText;
	public GameObject nicknameModifyButton;
	public GameObject emailTitleText;
	public GameObject emailText;
	public GameObject emailAddButton;
	public GameObject cityTitleText;
	public GameObject cityText;
	public GameObject cityUpdateButton;
	public GameObject changePasswordButton;
	public GameObject thirdAccountTitleText;
	public GameObject thirdAccountText;
	/// <summary>
	/// Screen name restored into gameManager.display when this panel closes; it is written by
	/// whoever opens the panel.
	/// </summary>
	public string displayFrom;

	void Start () {
		// The return button is sized from the screen width, so it scales with the device
		// resolution.
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
	}

	void Update () {
		
	}

	/// <summary>
	/// Rebuilds every caption from the saved prefs, so it must run again after a login, logout or
	/// edit for the panel to show current data; PlayInAnimation calls it on every opening.
	/// </summary>
	public void SetTexts() {
		headerText.GetComponent<Text>().text = "账户信息";
		Common.SetFontSize(headerText, 0.7f);

		string userId = PlayerPrefs.GetString("UserId");
		// An empty UserId means no one is logged in, so the button offers login; guests get the
		// same login label below, and everyone else gets logout.
		string exitText = (userId == string.Empty) ? "登录" : "退出";
		if (Common.IsGuestUser(userId)) {
			exitText = "登录";
		}
		exitButton.GetComponentInChildren<Text>().text = exitText;
		Common.SetFontSize(exitButton, 0.5f);

		userTitleText.GetComponent<Text>().text = "用户昵称";
		Common.SetFontSize(userTitleText, 0.7f);

		userText.GetComponent<Text>().text = Common.GetUserName() + (Common.IsGuestUser(userId) ? "（游客）" : string.Empty);
		Common.SetFontSize(userText, 0.7f);

		// The contact row shows the field the user did not register with. Email-based users see
		// their saved phone number, with add or modify depending on whether one is stored.
		// Phone-based users see their saved email. Any other user keeps whatever emailText already
		// holds, and only the title is reset.
		if (Common.IsEmailUser(userId)) {
			emailTitleText.GetComponent<Text>().text = "手机";
			Common.SetFontSize(emailTitleText, 0.7f);

			string phone = PlayerPrefs.GetString("Phone");
			emailText.GetComponent<Text>().text = phone;
			Common.SetFontSize(emailText, 0.7f);

			emailAddButton.GetComponentInChildren<Text>().text = phone == string.Empty ? "添加" : "修改";
			Common.SetFontSize(emailAddButton, 0.7f);
			emailAddButton.SetActive(true);
		} else if (Common.IsPhoneUser(userId)) {
			emailTitleText.GetComponent<Text>().text = "邮箱";
			Common.SetFontSize(emailTitleText, 0.7f);

			string email = PlayerPrefs.GetString("Email");
			emailText.GetComponent<Text>().text = email;
			Common.SetFontSize(emailText, 0.7f);

			emailAddButton.GetComponentInChildren<Text>().text = "更新";
			Common.SetFontSize(emailAddButton, 0.7f);
			emailAddButton.SetActive(true);
		} else {
			emailTitleText.GetComponent<Text>().text = "邮箱";
			Common.SetFontSize(emailTitleText, 0.6f);

			emailAddButton.GetComponentInChildren<Text>().text = "更新";
			Common.SetFontSize(emailAddButton, 0.7f);
			emailAddButton.SetActive(true);
		}
		// Runs after the branches because the last branch does not size emailText itself.
		Common.SetFontSize(emailText, 0.7f);

		thirdAccountTitleText.GetComponent<Text>().text = "第三方账户";
		Common.SetFontSize(thirdAccountTitleText, 0.5f);

		// Only third-party logins (logged in, but neither an email nor a phone user) fill this
		// row, with the provider name from LogonType plus the saved nickname; otherwise the text
		// is left as it was.
		if (userId != string.Empty && !Common.IsEmailUser(userId) && !Common.IsPhoneUser(userId)) {
			string logonType = PlayerPrefs.GetString("LogonType");
			thirdAccountText.GetComponent<Text>().text = Common.GetThirdLogonName(logonType) + " " + PlayerPrefs.GetString("Nickname");;
		}
		Common.SetFontSize(thirdAccountText, 0.5f);

		nicknameModifyButton.GetComponentInChildren<Text>().text = "修改";
		Common.SetFontSize(nicknameModifyButton, 0.7f);

		changePasswordButton.GetComponentInChildren<Text>().text = "更改密码";
		Common.SetFontSize(changePasswordButton, 0.4f);

		cityTitleText.GetComponentInChildren<Text>().text = "所在城市";
		Common.SetFontSize(cityTitleText, 0.66f);

		string city = PlayerPrefs.GetString("City");
		// An empty saved city is shown as an unknown placeholder.
		cityText.GetComponentInChildren<Text>().text = (city == string.Empty) ? "未知" : city;
		Common.SetFontSize(cityText, 0.7f);

		cityUpdateButton.GetComponentInChildren<Text>().text = "更新";
		Common.SetFontSize(cityUpdateButton, 0.7f);
	}

	public void PlayInAnimation() {
		SetTexts();

		gameManager.display = "AccountInfo";
		gameObject.SetActive(true);
		// Starts at x = -Screen.width/2, one screen width left of centre and fully off screen,
		// then tweens to Screen.width/2 (centred) in 0.3 s; on a 1080-wide screen that is -540 to
		// 540, using integer division.
		Vector2 initPosition = new Vector2(-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = initPosition;
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => { });
	}

	/// <summary>
	/// Returns false while any of the three dialogs reports isShowing, so taps reaching this panel
	/// behind an open dialog are ignored.
	/// </summary>
	private bool IsClickValid() {
		if (gameManager.nicknameModifyPanel.GetComponent<NicknameModify>().isShowing) {
			return false;
		}
		if (gameManager.emailAddPanel.GetComponent<EmailAdd>().isShowing) {
			return false;
		}
		if (gameManager.passwordChangePanel.GetComponent<PasswordChange>().isShowing) {
			return false;
		}
		return true;
	}

	public void OnNicknameModifyClick() {
		if (!IsClickValid()) {
			return;
		}

		// Nickname edits need a logged-in user; with no UserId the click does nothing.
		string userId = PlayerPrefs.GetString("UserId");
		if (userId == string.Empty) {
			return;
		}
		NicknameModify nicknameModify = gameManager.nicknameModifyPanel.GetComponent<NicknameModify>();
		nicknameModify.gameManager = gameManager;
		nicknameModify.Show();
	}

	public void OnUpdateCityClick() {
		if (!IsClickValid()) {
			return;
		}

		string userId = PlayerPrefs.GetString("UserId");
		if (userId == string.Empty) {
			return;
		}
		UpdateCity updateCity = gameManager.updateCityPanel.GetComponent<UpdateCity>();
		updateCity.gameManager = gameManager;
		// Tells the city panel which screen to return to when it closes.
		updateCity.displayFrom = "AccountInfo";
		updateCity.PlayInAnimation();
	}

	public void OnEmailAddClick() {
		if (!IsClickValid()) {
			return;
		}

		// Unlike the nickname and city actions, this one makes no login check.
		EmailAdd emailAdd = gameManager.emailAddPanel.GetComponent<EmailAdd>();
		emailAdd.gameManager = gameManager;
		emailAdd.Show();
	}

	public void OnChangePasswordClick() {
		// Password change applies only to email or phone accounts, so guests and third-party users
		// are turned away before the dialog check.
		string userId = PlayerPrefs.GetString("UserId");
		if (!Common.IsEmailUser(userId) && !Common.IsPhoneUser(userId)) {
			return;
		}

		if (!IsClickValid()) {
			return;
		}

		PasswordChange passwordChange = gameManager.passwordChangePanel.GetComponent<PasswordChange>();
		passwordChange.gameManager = gameManager;
		passwordChange.Show();
	}
		
	public void OnReturnClick() {
		if (!IsClickValid()) {
			return;
		}
		if (gameManager.nicknameModifyPanel.GetComponent<NicknameModify>().isShowing) {
			return;
		}

		// The previous screen name is restored at once, while the panel slides back off to the
		// left and is deactivated only when the tween completes.
		gameManager.display = displayFrom;
		gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => { gameObject.SetActive(false); });
	}
}
