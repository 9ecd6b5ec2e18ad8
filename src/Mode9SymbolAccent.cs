/*
 * Sets up the gold-medal accent mode with index 609 on top of Mode0SymbolAccent. It sets
 * newScoreUnit to 30. Its lists, option buttons and phonograms return the base instances, and both
 * init methods only call base.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class Mode9SymbolAccent : Mode0SymbolAccent
{
    public override int modeIndex
    {
        get
        {
            return 609;
        }
    }

    public override string medalType
    {
        get
        {
            return "Gold";
        }
    }

    /// <summary>
    /// Fixed at 30 for this mode; Mode9SymbolGame uses the same value.
    /// </summary>
    public override int newScoreUnit
    {
        get
        {
            return 30;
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

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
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

    /// <summary>
    /// Returns the base phonogram list as-is.
    /// </summary>
    public override List<string> phonograms
    {
        get
        {
            return base.phonograms;
        }
    }

    /// <summary>
    /// Pure forward to the base load.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    /// <summary>
    /// Pure forward, so the current-level lists match Mode0SymbolAccent.
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }

}
