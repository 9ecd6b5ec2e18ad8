/*
 * Slide-in page for sending user feedback. PlayInAnimation sets the texts, records "Feedback" in
 * gameManager.display, slides the panel in and then fades out the recorder. Submit builds a GET
 * url from the user id, version, client, url-formatted text and phone brand. A reply starting with
 * "success" has its remainder shown in the shared message panel. Return restores displayFrom and
 * slides the page back out.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class Feedback : MonoBehaviour {

    public GameManager gameManager;
    public GameObject headerText;
    public GameObject returnButton;

    public GameObject inputField;
    public GameObject submitButton;

    public string displayFrom;

    #region Action Methods

    void Start() {
        Common.SetInputFieldFontSize(inputField, 0.03f);
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    void Update() {
    }

    public void SetTexts() {
        headerText.GetComponent<Text>().text = "意见反馈";
        Common.SetFontSize(headerText, 0.7f);
        submitButton.GetComponentInChildren<Text>().text = "提   交";
        Common.SetFontSize(submitButton, 0.6f);
    }

    public void PlayInAnimation() {

        SetTexts();

        gameManager.display = "Feedback";
        gameObject.SetActive(true);
        // Starts one screen width left of centre, so the 0.3 second tween to Screen.width / 2
        // slides it into view.
        Vector2 position = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = position;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {
            gameManager.FadeOutRecorder();
        });
    }

    public void OnSubmitClick() {

        // While the shared message panel is open, submit and return are ignored so that panel is
        // not stacked or left behind.
        if(gameManager.messagePanel.GetComponent<Message>().isShowing) {
            return;
        }

        var userId = PlayerPrefs.GetString("UserId");
        // An empty stored id is sent as "unknown".
        userId = userId == string.Empty ? "unknown" : userId;

        var version = Common.GetVersionName();
        var client = Common.GetClient();
        var feedback = inputField.GetComponent<InputField>().text.Trim();
        feedback = Common.GetFormattedParamInUrl(feedback);

        // The check runs after formatting for the url, so text that is empty or only whitespace
        // sends nothing.
        if(feedback.Trim() == string.Empty) {
            return;
        }

        var phoneType = Common.GetPhoneBrand();
        var url = Common.GetFeedbackUrl(userId, version, client, feedback, phoneType);
        gameManager.GetComponent<Network>().GetFromWWW(url, CallbackFeedback);
    }

    void CallbackFeedback(WWW www) {
        var vipInfo = www.text.Trim();

        if (!vipInfo.StartsWith("success")) {
            return;
        }

        // Seven is the length of "success", so the rest of the reply becomes the message; a reply
        // without that prefix is dropped with no message.
        var message = vipInfo.Substring(7);

        var messagePanel = gameManager.messagePanel.GetComponent<Message>();
        messagePanel.gameManager = gameManager;
        messagePanel.message = message;
        messagePanel.isVIPRegister = false;
        messagePanel.Show(0.128f);
    }

    public void OnReturnClick() {

        if(gameManager.messagePanel.GetComponent<Message>().isShowing) {
            return;
        }

        gameManager.display = displayFrom;

        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => {
            gameManager.AdjustRecordControlsPosition();
            gameObject.SetActive(false);
        });
    }

    #endregion
}
