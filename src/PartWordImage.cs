/*
 * Holds the selection state for a group of PartWordButton objects, which write the selected word
 * and button here.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class PartWordImage : MonoBehaviour
{
    public GameObject selectedButton;
    public string selectedPartWord;
    public bool isSelectedButtonByTip;
    public int index;

    public List<GameObject> buttons = new List<GameObject>();

    private void Start()
    {
    }

    private void Update()
    {
    }
}
