/*
 * Runs the symbol game as mode 501 with a copper medal and a score unit of 10. Every word, symbol,
 * grid-position and button container, and both initialisation steps, forward to Mode0SymbolGame.
 * Mode1SymbolGameGrade, Mode1SymbolGameGradeNewWords and Mode1SymbolGameNewWords report the same
 * 501.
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

public class Mode1SymbolGame : Mode0SymbolGame 
{
    public override int modeIndex
    {
        get
        {
            return 501;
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
    /// Score-unit override; Mode1SymbolAccent uses the same 10 and Mode2 uses 20.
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
    /// The level-specific containers (current-level names, symbol strings, plus-X list) are filled
    /// by the base class here, unlike Mode1SymbolGameGradeNewWords, which builds them itself.
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
