/*
 * Overlay panel that attaches a contact detail to the signed-in account. Users whose stored id is
 * an email add a phone number, and everyone else adds an email address. Show resets the panel and
 * darkens the background. The confirm handler validates the input and sends a GET request through
 * the Network component. On a reply that matches the input, the panel closes, the account info
 * panel is updated and the value is saved to PlayerPrefs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class EmailAdd : MonoBehaviour {

    public GameManager gameManager;
    public GameObject messageText;
    public GameObject emailInputField;
    public GameObject confirmButton;
    public GameObject cancelButton;

    /// <summary>
    /// Set on Show and cleared whenever the panel closes, so other code can tell whether it is
    /// open.
    /// </summary>
    public bool isShowing;

    /// <summary>
    /// Trimmed value from the last confirm; both response callbacks compare the server reply
    /// against it and then store it.
    /// </summary>
    string input;

    #region Action Methods

    void Start() {
        SetTexts();
        Common.SetInputFieldFontSize(emailInputField);
    }

    void Update() {
    }

    /// <summary>
    /// Picks the placeholder and confirm label from the user id type; the button shows the add
    /// label when nothing is stored yet and the modify label otherwise.
    /// </summary>
    void SetTexts() {

        var userId = PlayerPrefs.GetString("UserId");

        if (Common.IsEmailUser(userId)) {

            string placeholder = "请输入手机号";
            emailInputField.GetComponent<InputField>().placeholder.GetComponent<Text>().text = placeholder;
            var phone = PlayerPrefs.GetString("Phone");
            string emailButtonText = phone == string.Empty ? "添加" : "修改";
            confirmButton.GetComponentInChildren<Text>().text = emailButtonText;
        } else {

            string placeholder = "请输入邮箱";
            emailInputField.GetComponent<InputField>().placeholder.GetComponent<Text>().text = placeholder;
            var email = PlayerPrefs.GetString("Email");
            string emailButtonText = email == string.Empty ? "添加" : "修改";
            confirmButton.GetComponentInChildren<Text>().text = emailButtonText;
        }

        Common.SetFontSize(confirmButton, 0.5f);

        cancelButton.GetComponentInChildren<Text>().text = "取消";
        Common.SetFontSize(cancelButton, 0.5f);

    }

    #endregion

    public void Show() {
        SetTexts();
        messageText.GetComponent<Text>().text = string.Empty;
        emailInputField.GetComponent<InputField>().text = string.Empty;
        Common.SetFontSize(messageText, 0.5f);
        gameObject.SetActive(true);

        isShowing = true;
        gameManager.DarkenBackground();
    }

    public void OnOnfirmClick() {

        input = emailInputField.GetComponent<InputField>().text.Trim();

        if(input == string.Empty) {
            return;
        }

        // The validator receives messageText to report problems; on failure the panel stays open
        // and no request is sent.
        if(!Common.ValidateUserInfo(input, "000000", messageText)) {
            return;
        }

        var userId = PlayerPrefs.GetString("UserId");
        // The background is brightened before the request, but the panel stays active until a
        // callback succeeds.
        gameManager.BrightenBackground();
        if (Common.IsEmailUser(userId)) {
            var url = Common.GetPhoneAddUrl(userId, input);
            gameManager.GetComponent<Network>().GetFromWWW(url, AddPhone);
        } else {
            var url = Common.GetEmailAddUrl(userId, input);
            gameManager.GetComponent<Network>().GetFromWWW(url, AddEmail);
        }

    }

    void AddPhone(WWW www) {

        var result = www.text.Trim();

        // The server is expected to echo the submitted value; any other reply, including an empty
        // one, leaves the panel open with an error message.
        if (result != this.input) {
            messageText.GetComponent<Text>().text = "添加手机号失败，请稍候再试。";
        } else {
            gameObject.SetActive(false);
            isShowing = false;

            gameManager.accountInfoPanel.GetComponent<AccountInfo>().emailText.GetComponent<Text>().text = input;
            gameManager.accountInfoPanel.GetComponent<AccountInfo>().emailAddButton.GetComponentInChildren<Text>().text = "修改";
            PlayerPrefs.SetString("Phone", input);
        }
    }

    void AddEmail(WWW www) {

        var result = www.text.Trim();

        if (result != this.input) {
            messageText.GetComponent<Text>().text = "添加邮箱失败，请稍候再试。";
        } else {
            gameObject.SetActive(false);
            isShowing = false;

            gameManager.accountInfoPanel.GetComponent<AccountInfo>().emailText.GetComponent<Text>().text = input;
            gameManager.accountInfoPanel.GetComponent<AccountInfo>().emailAddButton.GetComponentInChildren<Text>().text = "修改";
            PlayerPrefs.SetString("Email", input);
        }
    }

    public void OnCancelClick() {
        gameObject.SetActive(false);
        isShowing = false;

        gameManager.BrightenBackground();
    }
}
