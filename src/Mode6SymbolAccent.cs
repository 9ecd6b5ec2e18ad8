/*
 * Defines a Mode0SymbolAccent variant with three values of its own: mode index 606, medal type
 * "Gold" and a newScoreUnit of 30. Every other member, including both initialization methods and
 * the phonograms list, defers to Mode0SymbolAccent. The game flow and containers are therefore
 * those of the base class.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Mode6SymbolAccent : Mode0SymbolAccent
{
    /// <summary>
    /// Mode6SymbolAccentNewWords returns the same 606.
    /// </summary>
    public override int modeIndex { get { return 606; } }

    public override string medalType
    {
        get
        {
            return "Gold";
        }
    }

    /// <summary>
    /// Fixed at 30 for this mode; the base getter is never consulted.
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

    public override List<string> phonograms
    {
        get
        {
            return base.phonograms;
        }
    }

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    /// <summary>
    /// Only forwards to the base per-level setup, so this mode keeps the base behaviour.
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
