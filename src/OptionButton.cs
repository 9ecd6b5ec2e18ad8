/*
 * Runs a multiple-choice option button in which selecting one option clears every other valid
 * option in the shared buttons list. Tapping the selected option again clears it, so it is
 * possible for no option to be selected. Options whose isValid is false ignore taps and are
 * skipped when the others are reset. The text size depends on gameManager.scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class OptionButton : MonoBehaviour {
		public bool selected;
		public GameManager gameManager;
		public int index;
		public string word;
		public string phonogram;
		public List<GameObject> buttons;
		public Color textColor = new Color(1f, 0.966f, 0.803f, 1);
		public bool isValid = true;

		void Start () {
				SetTextFontSize ();
		}

		// Update is called once per frame
		void Update () {
		}

		void SetTextFontSize () {
				// The text is 50 pixels by default, 46 in the Listening scene and 52 in the Phrase
				// scene.
				int ps = 50;
				// Resize for different scenes.
				if (gameManager.scene == "Listening") ps = 46;
				if (gameManager.scene == "Phrase") ps = 52;

				Common.SetFontSizeByPixel (gameObject, ps);
		}

		public void SwitchSelect () {
				// Check valid option.
				if (!isValid) return;

				// The reset loop also resets this button if it is in the list, and then marks it
				// as selected.
				if (!selected) {
						// Reset all buttons.
						for (int i = 0; i < buttons.Count; i++) {
								// Not valid option, skip.
								if (!buttons[i].gameObject.GetComponent<OptionButton>().isValid) continue;

								buttons[i].gameObject.GetComponentInChildren<Image>().sprite = Resources.Load("bg_optionbutton", typeof(Sprite)) as Sprite;
								buttons[i].gameObject.GetComponent<OptionButton>().selected = false;
								buttons[i].gameObject.GetComponentInChildren<Text>().color = textColor;
						}
						selected = true;

						// Change self.
						gameObject.GetComponentInChildren<Image>().sprite = Resources.Load("bg_selectedoptionbutton", typeof(Sprite)) as Sprite;
						gameObject.GetComponentInChildren<Text>().color = Color.white;
				} else {
						gameObject.GetComponentInChildren<Image>().sprite = Resources.Load("bg_optionbutton", typeof(Sprite)) as Sprite;
						gameObject.GetComponentInChildren<Text>().color = textColor;
						selected = false;
				}
		}
}
