/*
 * Specialises Mode0Phrase with mode index 205 and a "Silver" medal type, as Mode4Phrase does with
 * 204. Every container property only returns the base member and no method is overridden, so all
 * phrase behaviour comes from the parent.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class Mode5Phrase : Mode0Phrase
{
    public override int modeIndex { get { return 205; } }
    /// <summary>
    /// Returns "Silver", matching Mode4Phrase, where the other medal-setting classes here return
    /// "Gold".
    /// </summary>
    public override string medalType { get { return "Silver"; } }

    public override List<string[]> words
    {
        get
        {
            return base.words;
        }
    }

    public override List<string> wordNames
    {
        get
        {
            return base.wordNames;
        }
    }

    public override List<string> wordNamesCurrentLevel
    {
        get
        {
            return base.wordNamesCurrentLevel;
        }
    }

    public override List<string> allWordNamesCurrentLevel
    {
        get
        {
            return base.allWordNamesCurrentLevel;
        }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel
    {
        get
        {
            return base.dictWordNamesCurrentLevel;
        }
    }

    public override List<Vector2> positionsOptionButton
    {
        get
        {
            return base.positionsOptionButton;
        }
    }

    public override List<GameObject> optionButtons
    {
        get
        {
            return base.optionButtons;
        }
    }
}
