/*
 * Sets up the new-words variant of accent mode 609 on top of Mode0SymbolAccentNewWords. It
 * overrides neither medalType nor newScoreUnit, so both come from the base. Its properties return
 * base instances, and both init methods forward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// Shares index 609 with Mode9SymbolAccent.
/// </summary>
public class Mode9SymbolAccentNewWords : Mode0SymbolAccentNewWords
{
    public override int modeIndex
    {
        get
        {
            return 609;
        }
    }

    public override Dictionary<string, int> dictNewWords
    {
        get
        {
            return base.dictNewWords;
        }
    }


    /// <summary>
    /// Remaining-word flags are kept by the base class; this override does not add to them.
    /// </summary>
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
    /// Runs the base load unchanged.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    /// <summary>
    /// Runs the base current-level setup unchanged.
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
