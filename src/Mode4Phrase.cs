/*
 * Specialises Mode0Phrase with mode index 204 and a "Silver" medal type, as Mode5Phrase also does,
 * while the other medal-setting classes here return "Gold". Every container property just returns
 * the base member and no method is overridden, so all phrase logic comes from the parent.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class Mode4Phrase : Mode0Phrase
{
    public override int modeIndex { get { return 204; } }
    /// <summary>
    /// Returns "Silver" where the non-phrase classes in this set return "Gold".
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
