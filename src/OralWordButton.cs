/*
 * Makes one option button in a grid act as a single choice. buttons holds every button row by row.
 * SwitchSelect either selects this button after resetting all valid buttons, or deselects it.
 * Invalid buttons neither react to clicks nor get reset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class OralWordButton : MonoBehaviour
{
    public bool selected;
    public GameManager gameManager;
    public int row;
    public int col;
    public List<List<GameObject>> buttons;
    /// <summary>
    /// Text colour for unselected buttons; selected text is white.
    /// </summary>
    public Color textColor = new Color(1, 0.966f, 0.803f);
    public bool isValid = true;

    // Post actions

    private void Start()
    {
        SetTextFontSize();
    }

    private void Update()
    {
    }

    private void SetTextFontSize()
    {
        Common.SetFontSize(gameObject, 0.45f);
    }

    public void SwitchSelect()
    {
        // Disabled buttons ignore clicks.
        if (!this.isValid)
        {
            return;
        }

        if (!selected)
        {
            // Reset color of all buttons to pink.

            for (int i = 0; i < this.buttons.Count; i++)
            {
                List<GameObject> _rowButtons = this.buttons[i];
                for (int j = 0; j < _rowButtons.Count; j++)
                {
                    // Skipped so disabled buttons keep their look and state.
                    if (!_rowButtons[j].gameObject.GetComponent<OralWordButton>().isValid)
                    {
                        continue;
                    }

                    _rowButtons[j].gameObject.GetComponentInChildren<Image>().sprite =
                         (Sprite)Resources.Load("bg_partwordbutton", typeof(Sprite));

                    _rowButtons[j].gameObject.GetComponent<OralWordButton>().selected = false;
                    _rowButtons[j].GetComponentInChildren<Text>().color = textColor;
                }
            }

            selected = true;
            gameObject.GetComponentInChildren<Image>().sprite =
                (Sprite)Resources.Load("bg_selectedpartwordbutton", typeof(Sprite));

            string selectedWord = gameObject.GetComponentInChildren<Text>().text;
            gameObject.GetComponentInChildren<Text>().color = Color.white;
        }
        else
        {
            // A second click on the selected button deselects it, leaving none selected.
            gameObject.GetComponentInChildren<Image>().sprite =
                (Sprite)Resources.Load("bg_partwordbutton", typeof(Sprite));
            gameObject.GetComponentInChildren<Text>().color = textColor;
            selected = false;
        }
    }
}
