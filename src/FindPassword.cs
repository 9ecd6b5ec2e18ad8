/*
 * Password recovery page that verifies a phone number or email address before handing over to the
 * password-add panel. The method field, "Phone" or "Email", chooses the placeholder and toggle
 * label in SetTexts and the branch taken by the send and continue handlers. Phone codes are sent
 * and checked through calls on the Android activity, with CallbackVerifySuccess and
 * CallbackVerifyFailed public as entry points for the result. Email codes come from a GET request
 * and are compared locally. On success, phone, email and method are copied to PasswordAdd and its
 * Show is called.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class FindPassword : MonoBehaviour {

    public GameManager gameManager;
    public GameObject headerText;
    public GameObject returnButton;

    public GameObject inputField;
    public GameObject validationInputField;
    public GameObject sendValidationButton;
    public GameObject exchangeMethodButton;
    public GameObject messageText;
    public GameObject continueButton;
    public GameObject passwordAddPanel;
    public GameObject loadingTipImage;

    public string displayFrom;
    /// <summary>
    /// Code taken from the server reply after the "success" prefix; it stays empty until a request
    /// succeeds, and continue treats empty as no code requested.
    /// </summary>
    public string emailValidationCode = string.Empty;
    /// <summary>
    /// Address the current email code was requested for, so the code only passes with that same
    /// address typed.
    /// </summary>
    private string emailValidationAddress = string.Empty;
    public string phone;
    public string email;
    public string method;

    #region Action Methods

    void Start() {
        Common.SetInputFieldFontSize(inputField);
        Common.SetInputFieldFontSize(validationInputField);
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    void Update() {
    }

    /// <summary>
    /// Clears the message and both inputs on every call, so switching method also discards anything
    /// already typed.
    /// </summary>
    public void SetTexts() {

        messageText.GetComponent<Text>().text = string.Empty;
        inputField.GetComponent<InputField>().text = string.Empty;
        validationInputField.GetComponent<InputField>().text = string.Empty;

        headerText.GetComponent<Text>().text = "找回密码";
        Common.SetFontSize(headerText, 0.7f);

        sendValidationButton.GetComponentInChildren<Text>().text = "获取验证码";
        Common.SetFontSize(sendValidationButton, 0.42f);
        
        continueButton.GetComponentInChildren<Text>().text = "继  续";
        Common.SetFontSize(continueButton, 0.42f);

        if (method == "Phone") {
            inputField.GetComponent<InputField>().placeholder.GetComponent<Text>().text = "请输入手机号码";
            exchangeMethodButton.GetComponentInChildren<Text>().text = "使用邮箱验证找回密码";
            Common.SetFontSize(exchangeMethodButton, 0.5f);
        }

        if (method == "Email") {
            inputField.GetComponent<InputField>().placeholder.GetComponent<Text>().text = "请输入电子邮件地址";
            exchangeMethodButton.GetComponentInChildren<Text>().text = "使用手机验证找回密码";
            Common.SetFontSize(exchangeMethodButton, 0.5f);
        }

    }

    public void PlayInAnimation() {

        InitBmobSMS();  // initialize sms sdk before showing panel

        SetTexts();

        // Hides a password-add panel left from an earlier pass, so the page always starts at the
        // verification step.
        passwordAddPanel.SetActive(false);

        gameManager.display = "FindPassword";
        gameObject.SetActive(true);
        Vector2 position = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = position;
        // Slides in from one screen width left of centre over 0.3 seconds.
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {});
    }

    /// <summary>
    /// Only on Android, asks the current Unity activity to run its InitBmobSMS method; other
    /// platforms do nothing here.
    /// </summary>
    void InitBmobSMS() {

        if (Common.IsAndroid()) {
            AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
            androidJavaObject.Call("InitBmobSMS");
        }
    }

    public void OnSendValidationClick() {

        if(passwordAddPanel.GetComponent<PasswordAdd>().isShowing) {
            return;
        }

        // One stored timestamp gates both phone and email sends; within ten minutes of the last
        // send a notice is shown and nothing is read or sent.
        DateTime lastTime = Common.ParseDateTime("LastValidationEmailTime");

        if ((DateTime.Now - lastTime).TotalMinutes < 10) {    // 10 minutes
            string alreadySendMessage = "验证码已发送。请在10分钟后重新发验证码。";
            Common.ShowMessage(gameManager.messageText, alreadySendMessage, Color.blue, 52, 3);
            return;
        }

        if (method == "Phone") {

            phone = inputField.GetComponent<InputField>().text.Trim();

            if (!Common.regexPhone.IsMatch(phone)) {
                string message = "手机号输入有误，请重新输入";
                Common.ShowMessage(messageText, message, Color.red, 50, 3);
                return;
            }

            if (Common.IsAndroid()) {
                AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                androidJavaObject.Call("SendSMSValidation", phone);

                // The cooldown timestamp is written only when the Android call is made, so a phone
                // send on another platform starts no cooldown.
                PlayerPrefs.SetString("LastValidationEmailTime", DateTime.Now.ToString());
            }
        }

        if (method == "Email") {

            email = inputField.GetComponent<InputField>().text.Trim();

            if (!Common.regexEmail.IsMatch(email)) {
                string message = "邮箱输入有误，请重新输入";
                ShowMessage(message);
                return;
            }

            Common.PlayLoadingTipAnimation(loadingTipImage);

            var emailAddValidationUrl = Common.GetEmailValidationUrl(email);
            // The address is recorded as soon as the request is issued, and the sent notice and
            // timestamp follow without waiting for the reply; the callback only sets the code.
            gameManager.GetComponent<Network>().GetFromWWW(emailAddValidationUrl, CallbackEmailValidation);
            emailValidationAddress = email;

            string message2 = "验证码已发送。";
            Common.ShowMessage(gameManager.messageText, message2, Color.blue, 50, 3);

            PlayerPrefs.SetString("LastValidationEmailTime", DateTime.Now.ToString());
        }
    }

    void CallbackEmailValidation(WWW www) {
        Common.StopLoadingTipAnimation(loadingTipImage);

        var result = www.text.Trim();

        if (result.StartsWith("success")) {
            var message = "验证邮件已发送，如果收件箱中未找到验证邮件，\n请到其他邮件分类中查找。";
            ShowMessage(message);
            // Remove(0, 7) drops the seven characters of "success"; a reply of "success4821"
            // leaves "4821". Replies without the prefix keep the previous code.
            emailValidationCode = result.Remove(0, 7);
            return;
        }
    }

    public void OnContinueClick() {

        if(passwordAddPanel.GetComponent<PasswordAdd>().isShowing) {
            return;
        }

        // Email requires a received code before continuing; phone instead requires a typed code,
        // because it is checked remotely.
        if(method == "Email" && emailValidationCode == string.Empty) {
            var message = "请先获取验证码。";
            ShowMessage(message);
            return;
        }

        var input = validationInputField.GetComponent<InputField>().text.Trim();

        if(method == "Phone" && input == string.Empty) {
            var message = "请输入验证码。";
            ShowMessage(message);
            return;
        }

        if(method == "Phone") {

            phone = inputField.GetComponent<InputField>().text.Trim();

            if (!Common.regexPhone.IsMatch(phone)) {
                var message = "手机号输入有误，请重新输入";
                ShowMessage(message);
                return;
            }

            // In the editor the phone step passes once the number matches the pattern, with no
            // code check.
            if(Common.IsEditor()) {
                CallbackVerifySuccess();
            }

            if (Common.IsAndroid()) {
                AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                androidJavaObject.Call("VerifySMSValidation", phone, input);
            }

        }

        if(method == "Email") {

            email = inputField.GetComponent<InputField>().text.Trim();

            if (!Common.regexEmail.IsMatch(email)) {
                var message = "邮箱输入有误，请重新输入";
                ShowMessage(message);
                return;
            }

            // The typed code and the current address must both match the values stored at send
            // time, or the failure message is shown.
            if(input != emailValidationCode || email != emailValidationAddress) {
                CallbackVerifyFailed();
            } else {
                CallbackVerifySuccess();
            }

        }
    }

    public void CallbackVerifyFailed() {

        string message = "验证失败，请重新输入验证码。";
        ShowMessage(message);
    }
    
    /// <summary>
    /// Hides the message and passes the verified phone or email, with the method name as the user
    /// id type, to the password-add panel.
    /// </summary>
    public void CallbackVerifySuccess() {

        messageText.GetComponent<Text>().text = string.Empty;
        messageText.SetActive(false);

        var passwordAdd = passwordAddPanel.GetComponent<PasswordAdd>();
        passwordAdd.gameManager = gameManager;
        passwordAdd.phone = this.phone;
        passwordAdd.email = this.email;
        passwordAdd.userIdType = method;
        passwordAdd.Show();
    }

    /// <summary>
    /// Any value other than "Email" switches to Email; replaying the animation re-runs the SMS
    /// setup and resets texts and inputs for the new method.
    /// </summary>
    public void OnExchangeMethodClick() {

        if(method == "Email") {
            method = "Phone";
            PlayInAnimation();
        } else {
            method = "Email";
            PlayInAnimation();
        }
    }

    void ShowMessage(string message) {
        messageText.GetComponent<Text>().text = message;
        Common.SetFontSize(messageText, 0.5f);
        messageText.SetActive(true);
    }

    public void OnReturnClick() {

        // While the password-add panel is open, return is ignored.
        if(passwordAddPanel.GetComponent<PasswordAdd>().isShowing) {
            return;
        }

        gameManager.display = displayFrom;

        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }

    #endregion
}
