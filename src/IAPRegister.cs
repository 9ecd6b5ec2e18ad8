/*
 * Prompt shown when a purchase needs a login first. Show fills the labels and darkens the
 * background, and Hide undoes both. Confirm opens the Account panel aimed at VIPRegister and
 * carries over the VIP register panel's displayFrom, so the original return path is kept after
 * login.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class IAPRegister : MonoBehaviour
{
	public GameManager gameManager;
	public GameObject headerText;
	public GameObject descriptionText;
	public GameObject confirmButton;
	public GameObject cancelButton;

	void Start () {
	}
		
	void Update () {		
	}

	void SetTexts () {
		headerText.GetComponent<Text>().text = "您尚未登陆";
		Common.SetFontSize(headerText, 0.7f);
		descriptionText.GetComponent<Text>().text = "请在登陆之后购买，购买后您的账号自动升级成会员帐号。";
		Common.SetFontSize(descriptionText, 0.22f);
		confirmButton.GetComponentInChildren<Text>().text = "登陆";
		Common.SetFontSize(confirmButton, 0.5f);
		cancelButton.GetComponentInChildren<Text>().text = "取消";
		Common.SetFontSize(cancelButton, 0.5f);
	}
		
	public void Show () {
		SetTexts();
		gameManager.DarkenBackground();
		gameObject.SetActive(true);
	}

	public void Hide () {
		gameManager.BrightenBackground();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides first so the background is brightened before the account panel animates in.
	/// </summary>
	public void OnConfirmClick () {
		Hide();
		Account account = gameManager.accountPanel.GetComponent<Account>();
		account.gameManager = gameManager;
		account.displayFrom = gameManager.vipRegisterPanel.GetComponent<VIPRegister>().displayFrom;
		account.destination = "VIPRegister";
		account.afterVIPRegister = false;
		account.isLogon = false;
		account.PlayInAnimation();
	}

	public void OnCancelClick () {
		Hide();
	}
		
}
