/*
 * Specialises Mode0SymbolGame with mode index 504, a "Gold" medal type and a new-score unit of 30.
 * Its word lists, level dictionary, positions, per-level symbol dictionary and symbol list, and
 * the nested button lists all return the base members. Both initialisation methods only call the
 * base, so the parent owns every container and the game logic. Mode4SymbolGameNewWords also
 * reports 504.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class Mode4SymbolGame : Mode0SymbolGame
{
    public override int modeIndex { get { return 504; } }
    public override string medalType { get { return "Gold"; } }
    /// <summary>
    /// Returns 30 each time, overriding the parent's unit for this game mode.
    /// </summary>
    public override int newScoreUnit { get { return 30; } }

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
    /// Per-level setup is the parent's, unchanged.
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
