/*
 * Subclasses Mode0SymbolGameNewWords with mode index 504, matching Mode4SymbolGame, just as
 * Mode3SymbolGameNewWords uses 503. Every dictionary, word list, option-button position list and
 * option-button list is overridden only to return the base value, and both initialisation methods
 * only call the base. Behaviour is the parent's apart from this index. No medal type or score unit
 * is set here.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Mode4SymbolGameNewWords : Mode0SymbolGameNewWords
{
    /// <summary>
    /// Same index as Mode4SymbolGame, so the two report one number.
    /// </summary>
    public override int modeIndex { get { return 504; } }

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

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    /// <summary>
    /// Runs only the base per-level setup.
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
