/*
 * Defines a Mode0SymbolGame variant with three values of its own: mode index 506, medal type
 * "Gold" and newScoreUnit 30. Its word lists, position grid, per-level symbol data, button grid
 * and both initialization methods forward to Mode0SymbolGame, so play follows the base class.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Mode6SymbolGame : Mode0SymbolGame
{
    /// <summary>
    /// Mode6SymbolGameNewWords reports the same 506.
    /// </summary>
    public override int modeIndex { get { return 506; } }

    public override string medalType
    {
        get
        {
            return "Gold";
        }
    }

    /// <summary>
    /// Fixed at 30, as in Mode6SymbolAccent and Mode7.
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

    /// <summary>
    /// The nested lists are returned as the base yields them; this class neither builds nor copies
    /// them.
    /// </summary>
    public override List<List<Vector2>> positions
    {
        get
        {
            return base.positions;
        }
    }

    public override Dictionary<string, string> dictSymbolsCurrentLevel
    {
        get
        {
            return base.dictSymbolsCurrentLevel;
        }
    }

    public override List<string> allSymbolsCurrentLevel
    {
        get
        {
            return base.allSymbolsCurrentLevel;
        }
    }

    public override List<List<GameObject>> buttons
    {
        get
        {
            return base.buttons;
        }
    }

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    /// <summary>
    /// Forwards to the base per-level setup, with nothing added before or after the call.
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
