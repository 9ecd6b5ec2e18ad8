/*
 * Sets up the gold-medal symbol game with index 509 on top of Mode0SymbolGame. It sets
 * newScoreUnit to 30. Its word lists, position grid, per-level symbol map and button grid are the
 * base instances, and both init methods forward to base.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class Mode9SymbolGame : Mode0SymbolGame
{
    public override int modeIndex
    {
        get
        {
            return 509;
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
    /// Fixed at 30; Mode9SymbolAccent returns the same value.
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

    public override List<List<Vector2>> positions
    {
        get
        {
            return base.positions;
        }
    }

    /// <summary>
    /// Per-level map from string to string, passed through from the base.
    /// </summary>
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

    /// <summary>
    /// Nested button lists, returned as the same instance the base getter gives.
    /// </summary>
    public override List<List<GameObject>> buttons
    {
        get
        {
            return base.buttons;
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
    /// Pure forward to the base current-level setup.
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
