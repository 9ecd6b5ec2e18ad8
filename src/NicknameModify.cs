/*
 * Runs the nickname edit dialog. Show clears it, darkens the background and marks it showing.
 * Confirm checks the trimmed input locally, then requests the change through Network.GetFromWWW.
 * The callback closes the dialog and updates the stored and shown nickname only when the server's
 * reply equals the nickname sent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NicknameModify : MonoBehaviour {

		public GameManager gameManager;
		public GameObject messageText;
		public GameObject inputField;
		public GameObject confirmButton;
		public GameObject cancelButton;
		/// <summary>
		/// True from Show until a successful reply or cancel; a failed reply leaves it true with
		/// the dialog open.
		/// </summary>
		public bool isShowing;
		
		/// <summary>
		/// Kept between OnOnfirmClick and the ModifyNickname callback, which compares the server's
		/// reply with it.
		/// </summary>
		private string nickname;

		// Use this for initialization
		void Start () {
				SetButtonTexts();
				Common.SetInputFieldFontSize(inputField);
		}

		private void SetButtonTexts() {
				// Set CONFIRM button text
				confirmButton.GetComponentInChildren<Text>().text = "确定";
				Common.SetFontSize(confirmButton, 0.5f);

				// Set CANCEL button text
				cancelButton.GetComponentInChildren<Text>().text = "取消";
				Common.SetFontSize(cancelButton, 0.5f);
		}

		// Update is called once per frame
		void Update () {
		}

		public void Show() {
				// Clear register error message
				messageText.GetComponent<Text>().text = string.Empty;

				// Clear input fields
				inputField.GetComponent<InputField>().text = string.Empty;

				// Adjust message font size
				Common.SetFontSize(messageText, 0.8f);

				this.gameObject.SetActive(true);
				isShowing = true;
				gameManager.DarkenBackground();
		}

		public void OnOnfirmClick() {
				// Get input field info
				nickname = inputField.GetComponent<InputField>().text.Trim();
				// Empty or whitespace-only input returns with no message and leaves the dialog
				// open.
				if (nickname == string.Empty) {
						return;
				}

				// Length counts UTF-16 characters: 15 pass and 16 are rejected.
				if (nickname.Length > 15) {
						messageText.GetComponent<Text>().text = "昵称字数过多.";
						return;
				}

				// Rejects any apostrophe, comma, slash or backslash before a request is built.
				if (nickname.Contains("'") || nickname.Contains(",") || nickname.Contains("/") || nickname.Contains("\\")) {
						messageText.GetComponent<Text>().text = "昵称不符合规范，请修改再试。";
						return;
				}

				// The background brightens when the request goes out, before any reply arrives.
				gameManager.BrightenBackground();
				string userId = PlayerPrefs.GetString("UserId");
				string _url = Common.GetNicknameModifyUrl(userId, nickname);

				gameManager.GetComponent<Network>().GetFromWWW(_url, ModifyNickname);
		}

		private void ModifyNickname(WWW www) {
				string result = www.text.Trim();

				// Check if nickname modify successfully
				if (result != nickname) {
						messageText.GetComponent<Text>().text = "昵称修改失败，请稍候再试。";
						return;
				}

				this.gameObject.SetActive(false);
				isShowing = false;

				string userId = PlayerPrefs.GetString("UserId");
				PlayerPrefs.SetString("Nickname", nickname);
				// Both the Me panel and the account info panel get the nickname, with a guest
				// suffix added when Common.IsGuestUser is true for the stored user id.
				gameManager.mePanel.GetComponent<Me>().userText.GetComponent<Text>().text = nickname + 
						(Common.IsGuestUser(userId) ? "（游客）" : string.Empty);
				gameManager.accountInfoPanel.GetComponent<AccountInfo>().userText.GetComponent<Text>().text = nickname + 
						(Common.IsGuestUser(userId) ? "（游客）" : string.Empty);
		}

		public void OnCancelClick() {
				this.gameObject.SetActive(false);
				isShowing = false;
				gameManager.BrightenBackground();
		}
}
