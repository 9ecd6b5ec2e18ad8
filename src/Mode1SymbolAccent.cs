/*
 * Runs the symbol-accent exercise as mode 601 with a copper medal and a score unit of 10. All
 * word, level, option-button and phonogram containers, and both initialisation methods, forward to
 * Mode0SymbolAccent unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using ModelBinding;
using Random = UnityEngine.Random;
using DG.Tweening;

public class Mode1SymbolAccent : Mode0SymbolAccent 
{
    /// <summary>
    /// Mode1SymbolAccentNewWords reports the same 601, so both variants of this exercise share one
    /// index.
    /// </summary>
    public override int modeIndex
    {
        get
        {
            return 601;
        }
    }

    public override string medalType
    {
        get
        {
            return "Copper";
        }
    }

    /// <summary>
    /// Per-unit score override; Mode2 returns 20 for the same property.
    /// </summary>
    public override int newScoreUnit
    {
        get
        {
            return 10;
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
    /// This per-level step is separate from InitWordContainers, and its override adds nothing, so
    /// per-level selection is the base class's.
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
