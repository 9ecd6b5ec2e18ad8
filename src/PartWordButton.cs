/*
 * Single-choice toggle for a flat group of buttons owned by a PartWordImage. Selecting resets
 * every button in the group's list, highlights this one and writes its text and object to the
 * container's selectedPartWord and selectedButton. A second click on the same button clears both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class PartWordButton : MonoBehaviour
{
    /// <summary>
    /// Must hold a PartWordImage; SwitchSelect reads the group list from it and writes the
    /// selection back to it.
    /// </summary>
    public GameObject fatherContainer;
    public bool selected;
    public bool isInDrag;
    public GameManager gameManager;
    public int index;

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
        Common.SetFontSizeByPixel(gameObject, 50);
    }

    public void SwitchSelect()
    {
        if (!selected)
        {

            // Reset color of all buttons to pink.
            List<GameObject> buttons = fatherContainer.GetComponent<PartWordImage>().buttons;
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].gameObject.GetComponentInChildren<Image>().sprite =
                     (Sprite)Resources.Load("bg_partwordbutton", typeof(Sprite));
                buttons[i].gameObject.GetComponent<PartWordButton>().selected = false;
                buttons[i].GetComponentInChildren<Text>().color = Common.colorPartWord;
            }

            selected = true;
            gameObject.GetComponentInChildren<Image>().sprite =
                (Sprite)Resources.Load("bg_selectedpartwordbutton", typeof(Sprite));

            string selectedWord = gameObject.GetComponentInChildren<Text>().text;
            fatherContainer.GetComponent<PartWordImage>().selectedPartWord = selectedWord;
            fatherContainer.GetComponent<PartWordImage>().selectedButton = gameObject;
            gameObject.GetComponentInChildren<Text>().color = Color.white;
        }
        else
        {
            gameObject.GetComponentInChildren<Image>().sprite =
                (Sprite)Resources.Load("bg_partwordbutton", typeof(Sprite));
            // Cleared to empty and null so the container records no selection.
            fatherContainer.GetComponent<PartWordImage>().selectedPartWord = string.Empty;
            fatherContainer.GetComponent<PartWordImage>().selectedButton = null;
            gameObject.GetComponentInChildren<Text>().color = Common.colorPartWord;
            selected = false;
        }
    }
}
