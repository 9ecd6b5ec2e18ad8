/*
 * Renders one numbered row of the grammar lesson list and handles taps on it. The select panel
 * assigns gameManager, buttons, itemIndex, itemName and dictDirectoryDetail, then calls
 * SetImageColor and SetTexts. Start wires the Button click to OnClick. A tap repaints every
 * sibling in the shared buttons list. In Learning mode it then opens the detail panel for this
 * lesson; in Game mode it starts level choice.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using DG.Tweening;

public class GrammarItemButton : MonoBehaviour
{
    public GameManager gameManager;

    public GameObject text;
    public GameObject itemOrderText;
    public GameObject itemNameText;

    public string option;
    public string itemName;

    /// <summary>
    /// Zero-based position taken from the directory. Labels and part numbers add 1, so itemIndex 0
    /// is shown as lesson 1.
    /// </summary>
    public int itemIndex;

    public Dictionary<string, string> dictDirectoryDetail;

    public List<GameObject> buttons;

	// Use this for initialization
	void Start ()
	{
        gameObject.GetComponent<Button>().onClick.AddListener(() => {
            OnClick(gameObject);
        });
	}

    // Update is called once per frame
    void Update ()
    {

    }

    /// <summary>
    /// Hides the plain text child and shows the two-part label instead. With grammarType "Learning"
    /// and itemIndex 2 the order reads 第 3 讲 at 60 px. With "Game" it reads 3 at 65 px. Any other
    /// type leaves the order empty.
    /// </summary>
    public void SetTexts()
    {
        this.itemOrderText.SetActive(true);
        this.itemNameText.SetActive(true);
        this.text.SetActive(false);

        string order = string.Empty;

        if (this.gameManager.grammarType == "Learning")
        {
            order = "第 " + (this.itemIndex + 1) + " 讲";
            Common.SetFontSizeByPixel(this.itemOrderText, 60);
        }

        if (this.gameManager.grammarType == "Game")
        {
            order = (this.itemIndex + 1).ToString();
            Common.SetFontSizeByPixel(this.itemOrderText, 65);
        }

        this.itemOrderText.GetComponent<Text>().text = "<color=#555555ff>" + order + "</color>";
        this.itemNameText.GetComponent<Text>().text = "<color=#ee4577ff>" + this.itemName + "</color>";
        Common.SetFontSizeByPixel(this.itemNameText, 65);
    }

    /// <summary>
    /// Picks the row tint by index parity so that neighbouring rows differ. OnClick calls this on
    /// every sibling to clear an earlier highlight.
    /// </summary>
    public void SetImageColor()
    {
        if (this.itemIndex % 2 == 1)
        {
            this.gameObject.GetComponent<Image>().color = new Color(253f / 255f, 241f / 255f, 247f / 255f);
        }
        else
        {
            this.gameObject.GetComponent<Image>().color = new Color(243f / 255f, 241f / 255f, 247f / 255f);
        }
    }

    public void OnClick(GameObject go)
    {
        Common.PlaySoundAudio("button_click");

        // buttons is the same list object the panel fills, so this loop reaches every row,
        // including this one, before the highlight below is applied.
        for (int i = 0; i < this.buttons.Count; i++)
        {
            var button = this.buttons[i].GetComponent<GrammarItemButton>();
            button.SetImageColor();
        }

        if (this.gameManager.scene == "Grammar" && this.gameManager.grammarType == "Learning")
        {
            this.gameObject.GetComponent<Image>().color = new Color(222f / 255f, 221f / 255f, 227f / 255f);

            GrammarItemDetailSelect grmmarItemDetailSelect = this.gameManager.grammarItemDetailSelectPanel.GetComponent<GrammarItemDetailSelect>();
            grmmarItemDetailSelect.gameManager = this.gameManager;

            grmmarItemDetailSelect.dictDirectoryDetail = this.dictDirectoryDetail;
            grmmarItemDetailSelect.part = this.itemIndex + 1;
            grmmarItemDetailSelect.partName = this.itemName;

            grmmarItemDetailSelect.displayFrom = "GrammarItemSelect";

            grmmarItemDetailSelect.PlayInAnimation();
        }

        if (this.gameManager.scene == "Grammar" && this.gameManager.grammarType == "Game")
        {
            // The ninth row (itemIndex 8) does not open level choice. Instead a red message shows
            // for 3 seconds and the method returns.
            if (this.itemIndex == 8)
            {
                string message = "本讲未设置练习题";
                Common.ShowMessage(this.gameManager.messageText, message, Color.red, 50, 3f);
                return;
            }

            this.gameManager.GrammarLevelChooose(this.itemIndex + 1, this.itemName);
        }
    }
}
