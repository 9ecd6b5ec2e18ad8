/*
 * Collects a new password twice after an account has been verified, checks it locally, and sends
 * it with the stored email and phone in a logon-after-validation request. Show resets the fields
 * and dims the background, OnOnfirmClick validates the input and calls LogonAfterValidation(), and
 * its network callback LogonAfterValidation(WWW) handles the reply. On a reply containing braces,
 * it saves the identity and password hash to PlayerPrefs, refreshes score texts on several panels
 * and starts a series of GameManager downloads. It then hides this panel and opens the Me panel.
 * email, phone and userIdType are public and never assigned here, so they must be set before
 * confirming.
 */
using UnityEngine;
using UnityEngine.UI;

public class PasswordAdd : MonoBehaviour {
	public GameManager gameManager;
	public GameObject messageText;
	public GameObject headerText;
	public GameObject newPasswordInputField;
	public GameObject newPassword1InputField;
	public GameObject confirmButton;
	public GameObject cancelButton;

	public bool isShowing;

	/// <summary>
	/// Filled in by other code; userIdType decides which of the two is sent as the user id.
	/// </summary>
	public string email;
	public string phone;
	public string newPassword;

	/// <summary>
	/// Compared exactly against "Phone" and "Email"; it picks the user id sent in the request and
	/// the one saved as UserId on success.
	/// </summary>
	public string userIdType;
	// Use this for initialization
	void Start () {
		Common.SetInputFieldFontSize (newPasswordInputField);
		Common.SetInputFieldFontSize (newPassword1InputField);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Called on every Show, so labels and font sizes are reapplied each time the panel opens.
	/// </summary>
	void SetTexts(){
		headerText.GetComponent<Text> ().text = "验证通过";
		Common.SetFontSize (headerText, 0.55f);

		confirmButton.GetComponentInChildren<Text> ().text = "确 定";
		Common.SetFontSize (confirmButton, 0.5f);

		cancelButton.GetComponentInChildren<Text> ().text = "取 消";
		Common.SetFontSize (cancelButton, 0.5f);

		Common.SetFontSize (messageText, 0.5f);
	}
	public void Show(){
		SetTexts ();
		// Clears the previous message and both inputs so nothing from an earlier attempt remains.
		messageText.GetComponent<Text> ().text = string.Empty;
		newPassword1InputField.GetComponent<InputField> ().text = string.Empty;
		newPasswordInputField.GetComponent<InputField> ().text = string.Empty;
		gameObject.SetActive (true);
		isShowing = true;
		gameManager.DarkenBackground ();
	}
	public void Hide(){
		// Undoes Show: panel off, flag cleared, background brightened.
		gameObject.SetActive (false);
		isShowing = false;
		gameManager.BrightenBackground ();
	}
	public void OnOnfirmClick(){
		// Both entries are trimmed, so leading or trailing spaces never count toward length or
		// comparison; newPassword is kept in the field because the callback hashes and saves it.
		newPassword = newPasswordInputField.GetComponent<InputField> ().text.Trim();
		string newPassword1 = newPassword1InputField.GetComponent<InputField> ().text.Trim();
		//密码不能为空
		if(newPassword == string.Empty || newPassword1 == string.Empty){
			// An empty entry returns without any message, unlike the checks below.
			return;
		}
		// After trimming, the length must be 6 to 20: a 5-character entry fails here, 20 passes,
		// and 21 fails at the next check.
		if(newPassword.Length < 6 || newPassword1.Length < 6){
			messageText.GetComponent<Text> ().text = "密码最少6位数字或字母。请重新输入。";
			return;
		}
		if(newPassword.Length > 20 || newPassword1.Length > 20){
			messageText.GetComponent<Text> ().text = "密码最最多20位数字或字母，请重新输入。";
			return;
		}
		if(newPassword != newPassword1){
			messageText.GetComponent<Text> ().text = "两次密码输入不相同，请重新输入。";
			return;
		}
		// Rejects a new password containing =, an inner space, the lowercase substrings delete or
		// drop, or a brace; matching is case-sensitive, so DROP passes.
		if(newPassword.Contains("=") || newPassword.Contains(" ") || newPassword.Contains("delete") || newPassword.Contains("drop") || newPassword.Contains("{") || newPassword.Contains("}")){
			string message = "您输入的密码有误,请重新核对后再输入!";
			messageText.GetComponent<Text> ().text = message;
			return;
		}
		LogonAfterValidation ();

	}
	public void OnCancelClick(){
		Hide ();
	}
	void LogonAfterValidation(){
		// Uses the FindPassword panel's loading image; the callback stops this animation first
		// thing.
		Common.PlayLoadingTipAnimation (gameManager.findPasswordPanel.GetComponent<FindPassword> ().loadingTipImage);
		string action = "logonaftervalidation";
		string ip = PlayerPrefs.GetString ("IP");
		if (ip == string.Empty) {
			gameManager.InitIPAddress ();
		}
		string versionName = Common.GetVersionName ();
		string deviceId = Common.GetDeviceId ();
		int client = Common.GetClient ();
		string url = string.Empty;
		// The first user-id argument is phone or email by type, and both are also passed
		// separately; for any other userIdType url stays empty and is still sent.
		if (userIdType == "Phone") {
			url = Common.GetUserInfoUrl (action, phone, newPassword,email,phone, ip, versionName, client, deviceId);
		}
		if (userIdType == "Email") {
			url = Common.GetUserInfoUrl (action, email, newPassword,email,phone, ip, versionName, client, deviceId);
		}
		// The method group resolves to the WWW overload below, which runs when the request
		// completes.
		gameManager.GetComponent<Network> ().GetFromWWW (url, LogonAfterValidation);
	}
	void LogonAfterValidation(WWW www){
		Common.StopLoadingTipAnimation (gameManager.findPasswordPanel.GetComponent<FindPassword> ().loadingTipImage);
		// An empty body after trimming is treated as a network failure.
		string resultString = www.text.Trim ();
		if (resultString.Length == 0) {
			string message = "无法从服务器获取数据，请检查网络连接。";
			messageText.GetComponent<Text> ().text = message;
			return;
		}

		if (resultString == "nouserid") {
			string message = "该账号不存在，请重新输入或者注册账号。";
			messageText.GetComponent<Text> ().text = message;
			return;
		}

		// Any reply containing both braces counts as success, and its full text is handed to
		// UpdateInfoAfterLogon.
		if (resultString.Contains("{") && resultString.Contains("}")) {
			PlayerPrefs.SetString ("UserId", userIdType == "Email" ? email : phone);
			// Only the hash of the new password is stored under Password.
			PlayerPrefs.SetString ("Password", Common.GetPasswordHash(newPassword));
			PlayerPrefs.SetString ("Email", this.email);
			PlayerPrefs.SetString ("Phone", this.phone);
			gameManager.gamePanel.GetComponent<Game> ().SetScoreText ();
			gameManager.listeningPanel.GetComponent<Listening> ().SetScoreText ();
			gameManager.phrasePanel.GetComponent<Phrase> ().SetScoreText ();

			gameManager.oralPanel.GetComponent<Oral>().SetScoreText();
			gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().SetScoreText();


			gameManager.readingPanel.GetComponent<Reading> ().SetScoreText ();
			//update account info
			gameManager.findPasswordPanel.SetActive (false);
			Common.UpdateInfoAfterLogon (resultString);
			//check vip
			if (Common.IsIPhone ()) {
				gameManager.CheckVIP ();
			}
			gameManager.DownloadAchievement();
			gameManager.DownloadGradeAchievement();
			gameManager.DownloadReadingAchievement();
			gameManager.DownloadListeningExamAchievement();
			gameManager.DownloadListeningExerciseAchievement();
			gameManager.DownloadCompetition();
			gameManager.DownloadNewWords ();
			gameManager.DownloadNewSentences ();
			gameManager.DownloadGradeNewWords ();
			gameManager.DownloadListeningGradeNewWords();
			gameManager.DownloadSymbolGradeNewWords ();
			gameManager.DownloadPhraseGradeNewWords ();
			gameManager.DownloadNotes ();
			gameManager.DownloadCourseNotes ();
			gameManager.InitIPAddress ();
			// Hide brightens the background before ShowMe swaps the account panel for the Me
			// panel.
			Hide ();
			ShowMe ();
			return;
		}
		// Both "undefine" and any reply not matched above leave the panel open with no new
		// message, though the loading animation has already stopped.
		if (resultString == "undefine") {
			return;
		}	
	}
	/// <summary>
	/// Sets gameManager and displayFrom on the Me component before starting its animation.
	/// </summary>
	void ShowMe(){
		gameManager.accountPanel.SetActive (false);
		Me me = gameManager.mePanel.GetComponent<Me> ();
		me.gameManager = gameManager;
		me.displayFrom = "Welcome";
		me.PlayInAnimation ();
	}
}
