/*
 * Opens the item list for one symbol option when tapped. A click clears every overlay panel,
 * brightens the background, hides the symbol selection screen, then hands option and displayFrom
 * to the item select panel and starts its slide-in.
 */
using Candlelight;
using Candlelight.UI;
using UnityEngine;
using UnityEngine.UI;


public class SymbolOptionButton : MonoBehaviour
{
	public GameManager gameManager;
	public string option;
	/// <summary>
	/// SymbolOptionSelect sets this to "SymbolSelect" and option from the object name before the
	/// popup appears; both are copied on click.
	/// </summary>
	public string displayFrom;


	// Use this for initialization
	void Start ()
	{
		gameObject.GetComponent<Button> ().onClick.AddListener (() => OnClick (gameObject));
		Common.SetFontSizeByPixel (gameObject, 58);
    }

    // Update is called once per frame
    void Update ()
	{
	}

	public void OnClick (GameObject go)
	{
		Common.PlaySoundAudio ("button_click");

		gameManager.grades3SelectPanel.GetComponent<Grades3Select> ().Hide ();
		gameManager.grades4SelectPanel.GetComponent<Grades4Select> ().Hide ();
        gameManager.grades6SelectPanel.GetComponent<Grades6Select>().Hide();
        gameManager.gradesHighSelectPanel.GetComponent<GradesHighSelect>().Hide();

        gameManager.symbolOptionSelectPanel.GetComponent<SymbolOptionSelect> ().Hide ();
		gameManager.BrightenBackground ();

		gameManager.symbolSelectPanel.SetActive (false);

		SymbolOptionItemSelect symbolOptionItemSelect = gameManager.symbolOptionItemSelectPanel.GetComponent<SymbolOptionItemSelect>();
		symbolOptionItemSelect.gameManager = gameManager;
		// These are assigned before PlayInAnimation because it reads option to build the header
		// and the rows.
		symbolOptionItemSelect.option = option;
		symbolOptionItemSelect.displayFrom = displayFrom;
		symbolOptionItemSelect.PlayInAnimation ();
    }
}
