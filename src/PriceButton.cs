/*
 * One purchase option in a list of price buttons. It shows its price and membership length. On
 * click it either selects itself or, on iPhone, opens the account flow or starts a store purchase.
 * Selection is exclusive across the shared priceButtons list, and it writes the chosen month
 * count, bonus and gold into the VIPRegister component.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class PriceButton : MonoBehaviour
{
	public GameManager gameManager;
	public GameObject seleceImage;
	public int index;
	public bool selected;
	public int monthCount;
	public float price;
	public List<GameObject> priceButtons;

	// Use this for initialization
	void Start ()
	{
		SetSelectImage();
		gameObject.GetComponent<Button>().onClick.AddListener(() => {
			OnClick (gameObject);
		});
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void SetText()
	{
		string s = string.Format("{0} 元  会员{1}个月", price, monthCount);
		// A monthCount of 0 means a permanent membership. For example, price 30 with monthCount 12
		// first formats as a twelve-month line, and the Replace below turns it into a one-year
		// line.
		if (monthCount == 0)
		{
			s = string.Format("{0} 元  永久会员", price, monthCount);
		}
		s = s.Replace ("6个月", "半年").Replace ("12个月", " 1 年");
		gameObject.GetComponentInChildren<Text>().text = "    " + s;
		Common.SetFontSizeByPixel (gameObject, 55);
	}
	
	void SetSelectImage()
	{
		var w = gameObject.GetComponent<RectTransform> ().rect.height;
		// The selection mark is a square half the button's height, for example 60 by 60 on a
		// button 120 high.
		var sz = w / 2;
		
		var rt = seleceImage.GetComponent<RectTransform> ();
		rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, sz);
		rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, sz);
	}

	public void OnClick(GameObject go)
	{
		// In the editor and on Android, a click only selects the option and logs the click; no
		// purchase starts here.
		if (Common.IsEditor () || Common.IsAndroid ())
		{
			ProcessOnClick (true);
		}
		
		if (Common.IsIPhone ())
		{
			string	userId = PlayerPrefs.GetString ("UserId");
			// With no stored UserId, the register panel is hidden and the account panel opens with
			// destination VIPRegister; otherwise the button index is sent to the store bridge.
			if (userId == string.Empty)
			{
				var vipRegisterPanel = gameManager.vipRegisterPanel;
				vipRegisterPanel.SetActive (false);
				var account = gameManager.accountPanel.GetComponent<Account>();
				account.gameManager = gameManager;
				account.displayFrom = gameManager.vipRegisterPanel.GetComponent<VIPRegister>().displayFrom;
				account.destination = "VIPRegister";
				account.afterVIPRegister = false;
				account.isLogon = false;
				account.PlayInAnimation();
			} else {
				IOSBridge.BuyProduct(index.ToString());
			}
		}
	}

	public void ProcessOnClick (bool submitClick)
	{
		// Clicking a button that is already selected does nothing, so the stat is sent only when
		// the choice changes.
		if (selected == false)
		{
			for (int i = 0; i < priceButtons.Count; i++)
			{
				priceButtons [i].GetComponent<PriceButton>().selected = false;
				priceButtons [i].GetComponent<PriceButton>().seleceImage.GetComponentInChildren<Image>().sprite = Resources.Load ("deselect", typeof(Sprite)) as Sprite;
			}
			seleceImage.GetComponentInChildren<Image>().sprite = Resources.Load ("select", typeof(Sprite)) as Sprite;
			
			selected = true;
			var v = gameManager.vipRegisterPanel.GetComponent<VIPRegister>();
			v.monthCountSelect = monthCount;
			// For example, monthCount 6 gives a bonus of 6 times vipBonus and 1 gold, while the
			// permanent option (0) gives longestVipBonus and 3 gold.
			v.bonus = monthCount == 0 ? Common.longestVipBonus : monthCount * Common.vipBonus;
			v.gold = monthCount == 0 ? 3 : 1;
			
			// PricePanel passes false for its default pick, so only user clicks are reported.
			if (submitClick)
			{
				gameManager.GetComponent<Network> ().SubmitClickStatToServer ("PCButton_" + monthCount);
			}
		}
	}
}
