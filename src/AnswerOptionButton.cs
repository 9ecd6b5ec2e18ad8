/*
 * Controls one answer option in a grid of buttons. It shows its option text, picks its sprite and
 * text colour from the saved NightMode preference, and in SwitchSelect acts like a radio button
 * across every button in buttons, which must be filled in before SwitchSelect is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AnswerOptionButton : MonoBehaviour {

	public GameManager gameManager;
	public int row;
	public int col;
	public string option;
	public bool selected; 
	/// <summary>
	/// Grid of all option buttons, as rows of columns; each entry needs an AnswerOptionButton
	/// component so that SwitchSelect can clear its selected flag.
	/// </summary>
	public List<List<GameObject>> buttons;
	public bool wrongSelected;


	void Start () {
	}

	void Update () {
	}

	public void SetText() {
		gameObject.GetComponentInChildren<Text>().text = option;
		Common.SetFontSizeByPixel(gameObject, 56);
		int nightMode = PlayerPrefs.GetInt("NightMode");
		// NightMode 1 selects the night palette; any other value, including the 0 returned when
		// the key is unset, uses the day look.
		Color textColor = nightMode == 1 ? Common.colorTextWhite : Color.white;
		gameObject.GetComponentInChildren<Text>().color = textColor;
	}

	public void SetImage() {
		int nightMode = PlayerPrefs.GetInt("NightMode");
		if (nightMode == 1) {
			gameObject.GetComponent<Image>().sprite = Resources.Load("optionbutton2", typeof(Sprite)) as Sprite;
			gameObject.GetComponentInChildren<Text>().color = Common.colorTextBlack;
		} else {
			gameObject.GetComponent<Image>().sprite = Resources.Load("optionbutton", typeof(Sprite)) as Sprite;
			gameObject.GetComponentInChildren<Text>().color = Color.white;
		}
	}

	public void SwitchSelect() {
		int nightMode = PlayerPrefs.GetInt("NightMode");
		string spriteName = nightMode == 1 ? "optionbutton2" : "optionbutton";
		Color textColor = nightMode == 1 ? Common.colorTextWhite : Color.white;
		// Selecting resets every button in the grid, this one included, to the normal sprite, then
		// gives this one the selected sprite, so at most one option stays selected; tapping a
		// selected option just deselects it.
		if (!selected) {
			for (int i = 0; i < buttons.Count; i ++) {
				List<GameObject> list = buttons[i];
				for (int j = 0; j < list.Count; j ++) {
					list[j].gameObject.GetComponent<Image>().sprite = Resources.Load(spriteName, typeof(Sprite)) as Sprite;
					list[j].gameObject.GetComponent<AnswerOptionButton>().selected = false;
					list[j].GetComponentInChildren<Text>().color = textColor;
				}
			}
			selected = true;
			gameObject.GetComponent<Image>().sprite = Resources.Load("optionbutton1", typeof(Sprite)) as Sprite;
			gameObject.GetComponentInChildren<Text>().color = textColor;

		} else {
			gameObject.GetComponent<Image>().sprite = Resources.Load(spriteName, typeof(Sprite)) as Sprite;
			gameObject.GetComponentInChildren<Text>().color = textColor;
			selected = false;
		}
	}
}
