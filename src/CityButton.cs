/*
 * Handles one button in the city picker. A click highlights it among its siblings, then either
 * records the option as UpdateCity's selectCity or, for a province with its own city list, asks
 * UpdateCity to show the cities at index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CityButton : MonoBehaviour {

	public GameManager gameManager;
	public string option;
	public string type;
	public int index;
	public List<GameObject> buttons;

	void Start () {
		// The listener is attached in code, so no click event needs to be set on the Button in the
		// Inspector.
		gameObject.GetComponent<Button>().onClick.AddListener(() => OnClick(gameObject));
	}

	void Update () {
	}

	public void SetTexts() {
		gameObject.GetComponentInChildren<Text>().text = option;
		Common.SetFontSizeByPixel(gameObject, 53);
	}

	private void OnClick(GameObject go) {
		SetButtonImage();
		if (type == "City") {
			gameManager.updateCityPanel.GetComponent<UpdateCity>().selectCity = option;
			return;
		}
		// These province-level entries have no separate city list, so the province name itself
		// becomes the selected city.
		if (option == "北京市" || option == "天津市" || option == "上海市" ||
			option == "重庆市" || option == "香港特别行政区" || option == "澳门特别行政区" ||
			option == "台湾省") {
			gameManager.updateCityPanel.GetComponent<UpdateCity>().selectCity = option;
			return;
		}
		gameManager.updateCityPanel.GetComponent<UpdateCity>().ShowCityScrollView(index);
	}

	/// <summary>
	/// Resets every sibling to white and then tints this one, so only the clicked button stays
	/// highlighted.
	/// </summary>
	private void SetButtonImage() {
		for (int i = 0; i < buttons.Count; i ++) {
			buttons[i].GetComponent<Image>().color = Color.white;
		}
		gameObject.GetComponent<Image>().color = Common.colorWordImage;
	}
}
