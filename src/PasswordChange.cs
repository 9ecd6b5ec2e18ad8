/*
 * Lets a logged-in user change their password by checking the old password and the new one entered
 * twice, then sending them with the UserId stored in PlayerPrefs. ChangePassword receives the
 * reply, and only when the server returns exactly the new password is its hash saved under
 * Password and the panel closed with a success message. Show and OnCancelClick open and close the
 * panel, darkening and brightening the background.
 */
using UnityEngine;
using UnityEngine.UI;

public class PasswordChange : MonoBehaviour {
	public GameManager gameManager;
	public GameObject messageText;
	public GameObject oldPasswordInputField;
	public GameObject newPasswordInputField;
	public GameObject newPassword1InputField;
	public GameObject confirmButton;
	public GameObject cancelButton;
	public bool isShowing;
	string email;
	/// <summary>
	/// Kept between the request and the ChangePassword callback, which compares the reply with it
	/// and hashes it.
	/// </summary>
	string newPassword;
	// Use this for initialization
	void Start () {
		SetButtonTexts ();
		Common.SetInputFieldFontSize (oldPasswordInputField);
		Common.SetInputFieldFontSize (newPasswordInputField);
		Common.SetInputFieldFontSize (newPassword1InputField);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void SetButtonTexts(){
		confirmButton.GetComponentInChildren<Text> ().text = "修改";
		Common.SetFontSize (confirmButton, 0.5f);

		cancelButton.GetComponentInChildren<Text> ().text = "取消";
		Common.SetFontSize (cancelButton, 0.5f);
	}
	public void Show(){
		messageText.GetComponent<Text> ().text = string.Empty;
		oldPasswordInputField.GetComponent<InputField> ().text = string.Empty;
		newPassword1InputField.GetComponent<InputField> ().text = string.Empty;
		newPasswordInputField.GetComponent<InputField> ().text = string.Empty;
		Common.SetFontSize (messageText, 0.3f);
		gameObject.SetActive (true);
		isShowing = true;
		gameManager.DarkenBackground ();
	}
	public void OnOnfirmClick(){
		string oldPassword = oldPasswordInputField.GetComponent<InputField> ().text.Trim();
		newPassword = newPasswordInputField.GetComponent<InputField> ().text.Trim();
		string newPassword1 = newPassword1InputField.GetComponent<InputField> ().text.Trim();
		// Any empty field returns silently; the old password is only checked for being non-empty
		// before it is sent.
		if(oldPassword == string.Empty || newPassword == string.Empty || newPassword1 == string.Empty){
			return;
		}
		// The new password follows the same rules as in the add flow: 6 to 20 characters after
		// trimming, both entries equal, and no =, space, delete, drop or braces.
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
		if(newPassword.Contains("=") || newPassword.Contains(" ") || newPassword.Contains("delete") || newPassword.Contains("drop") || newPassword.Contains("{") || newPassword.Contains("}")){
			string message = "您输入的密码有误,请重新核对后再输入!";
			messageText.GetComponent<Text> ().text = message;
			return;
		}
		// The stored UserId is sent as the account, whether it holds a phone number or an email.
		string phone = PlayerPrefs.GetString ("UserId");
		string url = Common.GetPasswordChangeUrl (phone, oldPassword, newPassword);
		gameManager.GetComponent<Network> ().GetFromWWW (url, ChangePassword);
		// The background is brightened as soon as the request is sent, while the panel stays
		// visible until a successful reply.
		gameManager.BrightenBackground ();
	}
	void ChangePassword(WWW www){
		string resultString = www.text.Trim ();
		// The old password was rejected, and the panel stays open for another try.
		if (resultString == "notmatch") {
			messageText.GetComponent<Text> ().text = "当前密码输入错误，请重新输入。";
			return;
		}
		// Success is recognised only by the server echoing the trimmed new password; anything
		// else, including an empty reply, shows the failure message.
		if (resultString != this.newPassword) {
			messageText.GetComponent<Text> ().text = "密码修改失败，请稍候再试。";
			return;
		}

		PlayerPrefs.SetString ("Password", Common.GetPasswordHash(this.newPassword));
		// The panel is hidden without another BrightenBackground call, since that already happened
		// when the request was sent.
		gameObject.SetActive (false);
		isShowing = false;
		//显示消息框
		string message = "修改密码成功！";
		Common.ShowMessage (gameManager.messageText, message, Color.red, 50, 3.0f);

	}
	public void OnCancelClick(){
		gameObject.SetActive (false);
		isShowing = false;
		gameManager.BrightenBackground ();
	}
}
