/*
 * Shows a single permanent-membership price. When shown, it writes fixed choices into VIPRegister:
 * month count -1, longestVipBonus and 3 gold.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PricePanel1 : MonoBehaviour
{
	public	GameManager	gameManager;
	public	GameObject	priceText;
	public	GameObject	priceText1;
	public	float		price;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public	void	SetTexts()
	{
		priceText.GetComponent<Text> ().text = "<size=130>￥" + price.ToString () + "</size>";
		// When the price has a decimal point, the whole part keeps size 130 and the digits after
		// the point drop to size 95. For example, 19.9 renders as a large ￥19. followed by a
		// smaller 9.
		if (price.ToString ().Contains ("."))
		{
			var s = "<size=130>￥" + price.ToString ().Split ('.')[0] + ".</size>";
			s += "<size=95>" + price.ToString ().Split ('.')[1] + "</size>";
			priceText.GetComponent<Text> ().text = s;
		}
		priceText1.GetComponent<Text> ().text = "成为英语消消乐永久会员用户";
		Common.SetFontSizeByPixel (priceText1, 55);
	}

	/// <summary>
	/// Renders the same way as SetTexts but from the given argument; the price field is left
	/// unchanged.
	/// </summary>
	public	void	ResetTexts(float price)
	{
		priceText.GetComponent<Text> ().text = "<size=130>￥" + price.ToString () + "</size>";
		if (price.ToString ().Contains ("."))
		{
			var s = "<size=130>￥" + price.ToString ().Split ('.')[0] + ".</size>";
			s += "<size=95>" + price.ToString ().Split ('.')[1] + "</size>";
			priceText.GetComponent<Text> ().text = s;
		}
		priceText1.GetComponent<Text> ().text = "成为英语消消乐永久会员用户";
		Common.SetFontSizeByPixel (priceText1, 55);		
	}
	
	public	void	Show()
	{
		gameObject.SetActive (true);
		SetTexts ();
		var v = gameManager.vipRegisterPanel.GetComponent<VIPRegister> ();
		// These values are written on every Show, replacing whatever a PriceButton selection
		// stored in the same VIPRegister fields.
		v.monthCountSelect = -1;
		v.bonus = Common.longestVipBonus;
		v.gold = 3;
	}

	public void Hide()
	{
		gameObject.SetActive (false);
	}
}
