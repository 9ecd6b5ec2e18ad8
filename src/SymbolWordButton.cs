/*
 * Makes one word button in a grid act as a single-choice selector. The grid is shared through
 * buttons as a list of rows. Selecting this button resets every valid button in the grid to the
 * plain sprite and text colour before marking this one, and tapping an already selected button
 * clears it.
 */
using Candlelight;
using Candlelight.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SymbolWordButton : MonoBehaviour
{
	public bool selected;
	public GameManager gameManager;
	public int row;
	public int col;
	public List<List<GameObject>> buttons;
	public Color textColor = new Color(1f, 0.966f, 0.803f, 1f);
    /// <summary>
    /// An invalid button ignores taps and is left untouched when others reset the grid.
    /// </summary>
    public bool isValid = true;

	// Use this for initialization
	void Start ()
	{
		SetTextFontSize ();
	}

	// Update is called once per frame
	void Update ()
	{
	}

	private void SetTextFontSize ()
	{
		Common.SetFontSize (gameObject, 0.45f);
    }

	public void SwitchSelect ()
	{
        if (!this.isValid)
        {
            return;
        }

		// Reset All Selected to unSelected
		if (!selected) {
			for (int i = 0; i < buttons.Count; i++) {
				// This local list holds one row of the grid and hides the field of the same name
				// inside the loop.
				List<GameObject> buttons = this.buttons [i];
				for (int j = 0; j < buttons.Count; j++) {
                    if (!buttons[j].gameObject.GetComponent<SymbolWordButton>().isValid)
                    {
                        continue;
                    }

                    buttons [j].gameObject.GetComponentInChildren<Image> ().sprite = Resources.Load ("bg_partwordbutton", typeof(Sprite)) as Sprite;
					buttons [j].gameObject.GetComponent<SymbolWordButton> ().selected = false;
					buttons [j].GetComponentInChildren<Text> ().color = textColor;
				}
			}

			selected = true;
			// Sprites are loaded from Resources by name each time the selection switches.
			gameObject.GetComponentInChildren<Image> ().sprite = Resources.Load ("bg_selectedpartwordbutton", typeof(Sprite)) as Sprite;

			string word = gameObject.GetComponentInChildren<Text> ().text;

            gameObject.GetComponentInChildren<Text> ().color = Color.white;
		} else {
			gameObject.GetComponentInChildren<Image> ().sprite = Resources.Load ("bg_partwordbutton", typeof(Sprite)) as Sprite;
			gameObject.GetComponentInChildren<Text> ().color = textColor;
			selected = false;
		}
    }
}
