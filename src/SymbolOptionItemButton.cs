/*
 * Drives one row of the symbol option item list: its number, name, striped background, lock state
 * and taps. SymbolOptionItemSelect creates each row, fills its fields and calls SetImageColor and
 * SetTexts; Start then sizes the icons and decides the lock. A tap highlights this row among its
 * siblings and opens either the detail panel or the membership prompt.
 */
using Candlelight;
using Candlelight.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SymbolOptionItemButton : MonoBehaviour
{
	public GameManager gameManager;
	public GameObject text;
	public GameObject itemOrderText;
	public GameObject itemNameText;
	public GameObject lockImage;
	public GameObject soundButton;

	public string option;
	public string itemName;
	public int itemIndex;
	/// <summary>
	/// The same list instance is shared by every row of the panel, so any row can reset all its
	/// siblings.
	/// </summary>
	public List<GameObject> buttons;


    // Use this for initialization
    void Start()
	{
		SetLockImage ();
		gameObject.GetComponent<Button>().onClick.AddListener(() => OnClick(gameObject));
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SetTexts ()
	{
		itemOrderText.SetActive (true);
		itemNameText.SetActive (true);
		text.SetActive (false);

		// The number shown is one-based, so itemIndex 0 displays 1.
		string itemOrderString = (itemIndex + 1).ToString ();

		itemOrderText.GetComponent<Text> ().text = "<color=#555555ff>" + itemOrderString + "</color>";
		Common.SetFontSizeByPixel (itemOrderText, 65);

		itemNameText.GetComponent<Text> ().text = "<color=#ee4577ff>" + itemName + "</color>";
		Common.SetFontSizeByPixel (itemNameText, 80);
	}

	public void SetLockImage ()
	{
		float panelHeight = gameObject.GetComponent<RectTransform> ().rect.height;
		// The lock icon and sound button are squares whose side is the row height divided by 2.7,
		// so a 270-high row gives 100 by 100.
		float height = panelHeight / 2.7f;
		float width = height;

		RectTransform rt = lockImage.GetComponent<RectTransform> ();
		rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, width);
		rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, height);

		rt = soundButton.GetComponent<RectTransform> ();
		rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, width);
		rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, height);

		int symbolOptionItemeLockedFrom = PlayerPrefs.GetInt ("SymbolOptionItemeLockedFrom");
		// PlayerPrefs.GetInt gives 0 for a missing key, so 0 falls back to 3. Non-VIP users then
		// get indexes 0 to 2, and rows from index 3 on are locked.
		if (symbolOptionItemeLockedFrom == 0) {
			symbolOptionItemeLockedFrom = 3;
		}

		if (!Common.IsVIP() && itemIndex >= symbolOptionItemeLockedFrom) {
			lockImage.SetActive (true);
		} else {
			lockImage.SetActive (false);
		}
	}

	public void SetImageColor ()
	{
		// Odd and even rows alternate two light tints, and OnClick relies on this to restore a
		// row's normal shade.
		if (itemIndex % 2 == 1) {
			gameObject.GetComponent<Image> ().color = new Color (253 / 255f, 241 / 255f, 247 / 255f);
		} else {
			gameObject.GetComponent<Image> ().color = new Color (243 / 255f, 241 / 255f, 247 / 255f);
		}
	}

    public void OnClick (GameObject go)
	{
		Common.PlaySoundAudio ("button_click");

		// Every row, this one included, goes back to its stripe colour before this row gets the
		// darker selected grey.
		foreach (var button in buttons)
		{
			SymbolOptionItemButton symbolOptionItemButton = button.GetComponent<SymbolOptionItemButton> ();
			symbolOptionItemButton.SetImageColor ();
		}

		gameObject.GetComponent<Image> ().color = new Color (222 / 255f, 221 / 255f, 227 / 255f);

		int symbolOptionItemeLockedFrom = PlayerPrefs.GetInt ("SymbolOptionItemeLockedFrom");
		if (symbolOptionItemeLockedFrom == 0) {
			symbolOptionItemeLockedFrom = 3;
		}

		// A locked row still keeps the highlight but stops here and shows the membership prompt
		// instead of the detail panel.
		if (!Common.IsVIP() && itemIndex >= symbolOptionItemeLockedFrom) {
			ShowVIPRegister ();
			return;
        }

		SymbolDetailSelect symbolDetailSelect = gameManager.symbolDetailSelectPanel.GetComponent<SymbolDetailSelect> ();
		symbolDetailSelect.gameManager = gameManager;
		symbolDetailSelect.option = option;
		symbolDetailSelect.displayFrom = "SymbolOptionItemSelect";
		symbolDetailSelect.index = itemIndex;
		symbolDetailSelect.PlayInAnimation ();
	}

	public void OnSoundClick ()
	{
		// The clip name joins option and index, so option dyy with index 2 plays dyy2.
		Common.PlaySoundAudio (option + itemIndex);
	}

	private void ShowVIPRegister ()
	{
		string userType = PlayerPrefs.GetString ("UserType");
		string userTypeName = Common.GetUserTypeName (userType);
		string vipTipString = "当前用户类型为" + userTypeName + "用户，升级为会员用户可解锁所有音标课程。";

		VIPTipRegister vipTipRegister = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister> ();
		vipTipRegister.gameManager = gameManager;
		vipTipRegister.from = "SymbolOptionItemSelect";
		vipTipRegister.displayFrom = "SymbolOptionItemSelect";
		vipTipRegister.SetTexts (vipTipString, 0.186f);
		vipTipRegister.PlayInAnimation ();
	}

}
