/*
 * Drives one row of the novel list, showing the order number, the name with its translation, the
 * new-word count and a star difficulty rating. A click restripes every row in the shared list,
 * highlights this one and reports a click statistic. It then opens the chapter select panel for
 * this novel, marked as coming from "NovelSelect" so that panel's return restores this display.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NovelOptionButton : MonoBehaviour {
	
	public GameManager gameManager;
	public GameObject orderText;
	public GameObject novelNameText;
	public GameObject newWordsCountText;
	public GameObject hardText;

	public string novelName;
	public string translationNovelName;
	public int order;
	public int newWordsCount;
	public string father;
	public List<GameObject> buttons;

	void Start () {
		gameObject.GetComponent<Button> ().onClick.AddListener(() => { 
			OnClick(gameObject); 
		});
	}
	
	void Update () {
		
	}

	public void SetTexts() {
		orderText.GetComponent<Text> ().text = "<color=#555555ff>" + order.ToString() + "</color>";
		Common.SetFontSizeByPixel (orderText, 53);
		
		novelNameText.GetComponent<Text> ().text = "<color=#ee4577ff>" + novelName + "</color>"
				+ "\n"
						+ "<color=#555555ff>" + translationNovelName + "</color>";
		Common.SetFontSizeByPixel(novelNameText, 53);

		newWordsCountText.GetComponent<Text> ().text = "<color=#555555ff>生词量： "
								+ newWordsCount + "+</color>";
		Common.SetFontSizeByPixel(newWordsCountText, 43);

		hardText.GetComponent<Text> ().text = "难度： <color=#ee4577ff>" + GetStarString () + "</color>";
		Common.SetFontSizeByPixel(hardText, 43);
	}
	
	public void SetImageColor() {
		// Odd and even orders get slightly different tints, which stripes the list.
		if (order % 2 == 1)
			gameObject.GetComponent<Image> ().color = new Color (253.0f / 255.0f, 241.0f / 255.0f, 247.0f / 255.0f);
		else
			gameObject.GetComponent<Image> ().color = new Color (243.0f / 255.0f, 241.0f / 255.0f, 247.0f / 255.0f);
	}
	public void OnClick(GameObject go) {
		Common.PlaySoundAudio("button_click");

		foreach (GameObject b in buttons) {
			NovelOptionButton button = b.GetComponent<NovelOptionButton>();

			button.SetImageColor();
		}

		gameObject.GetComponent<Image> ().color = new Color (222.0f / 255.0f, 221.0f / 255.0f, 227.0f / 255.0f);

		gameManager.GetComponent<Network>().SubmitClickStatToServer("Novel_" + Common.GetFormattedParamInUrl(novelName));

		NovelChapterSelect ns = gameManager.novelChapterSelectPanel.GetComponent<NovelChapterSelect>();

		ns.gameManager = gameManager;
		ns.displayFrom = "NovelSelect";
		ns.novelName = novelName;
		ns.translationNovelName = translationNovelName;
		ns.PlayInAnimation();
	}

	/// <summary>
	/// One star per difficulty level: a count of 1000 gives three stars, and an unlisted count
	/// gives an empty string.
	/// </summary>
	public string GetStarString() {
		int starCount = GetHardStarCount ();
		
		string starString = string.Empty;
		
		for (int i = 0; i < starCount; i++) {
			starString += "★";
		}
		
		return starString;
	}
	
	private int GetHardStarCount() {
		int starCount = 0;
		
		// Only these exact counts earn stars: 300 to 1500 map to 1 to 4, and both 2000 and 2300
		// map to 5. Any other value, such as 800, stays at 0.
		if (newWordsCount == 300)
			starCount = 1;
		
		if (newWordsCount == 600)
			starCount = 2;
		
		if (newWordsCount == 1000)
			starCount = 3;
		
		if (newWordsCount == 1500)
			starCount = 4;
		
		if (newWordsCount == 2000)
			starCount = 5;
		
		if (newWordsCount == 2300)
			starCount = 5;
		
		return starCount;
	}
}
