/*
 * Builds a vertical stack of PriceButton copies from dictPrice each time it is shown, and
 * preselects the second one built. Every button gets the same priceButtons list, so selecting one
 * clears the marks of the others built so far.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class PricePanel : MonoBehaviour
{
	public	GameManager	gameManager;
	public GameObject priceButton;
	public	Dictionary<int, float>	dictPrice;
	public	List<GameObject>	priceButtons = new List<GameObject> ();

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public	void	Show()
	{
		gameObject.SetActive (true);
		// Each Show appends new buttons to priceButtons; ClearPriceButtons destroys them and
		// empties the list.
		InstatiatePriceButtons ();
	}

	public void Hide()
	{
		gameObject.SetActive (false);
	}
	
	void InstatiatePriceButtons()
	{
		var w = gameObject.GetComponent<RectTransform> ().rect.width;
		var h = gameObject.GetComponent<RectTransform> ().rect.height;
		var wBig = w;
		// Row height divides the panel by every dictionary entry, counting any with key -1. For
		// example, a panel 600 high with 3 entries gives rows 200 high.
		var hSmall = h / dictPrice.Count;
		
		GameObject p;
		RectTransform rt;
		int j = 0;
		foreach (KeyValuePair<int, float> kvp in dictPrice)
		{
			// Key -1 gets no button and does not advance j.
			if (kvp.Key == -1)
			{
				continue;
			}
			p = Instantiate (priceButton);
			p.transform.SetParent (gameObject.transform);
			priceButtons.Add (p);
			
			PriceButton pb = p.GetComponent<PriceButton>();
			pb.gameManager = gameManager;
			pb.priceButtons = priceButtons;
			pb.monthCount = kvp.Key;
			pb.price = kvp.Value;
			pb.SetText ();
			pb.selected = false;
			
			// The second button created becomes the default choice without sending a click stat.
			if (j == 1)
			{
				pb.ProcessOnClick (false);
			}

			rt = p.GetComponent<RectTransform> ();
			rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, wBig);
			rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, hSmall);
			rt.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 0, wBig);
			// Rows stack down from the top: with rows 200 high, the row with j = 2 starts 400
			// pixels down.
			rt.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, j * hSmall, hSmall);

			j ++;
		}
	}
	
	public	void	ClearPriceButtons()
	{
		for (int i = 0; i < priceButtons.Count; i++)
		{
			Destroy (priceButtons [i]);
		}
		priceButtons.Clear ();
	}
}
