/*
 * Defines a Mode0SymbolGameNewWords variant whose only change of its own is the mode index 503.
 * Every other property and both initialisation methods are overridden just to return or call the
 * base member, so reading a container or setting up the word lists behaves exactly as in the
 * parent. Different behaviour here means replacing one of these pass-through bodies, since none of
 * them adds logic.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Mode3SymbolGameNewWords : Mode0SymbolGameNewWords
{
    /// <summary>
    /// Fixed identifier 503 that replaces the parent's value; every instance returns the same
    /// number.
    /// </summary>
    public override int modeIndex { get { return 503; } }

    public override Dictionary<string, int> dictNewWords
    {
        get
        {
            return base.dictNewWords;
        }
    }

    public override Dictionary<string, bool> dictNewWordsRemain
    {
        get
        {
            return base.dictNewWordsRemain;
        }
    }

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

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    /// <summary>
    /// Runs only the parent's setup, with no work added before or after it.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }   

    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
