/*
 * Runs the word exercise as mode 2 with a silver medal and a score unit of 20. The word lists,
 * grid positions, part-word images and buttons, and both initialisation methods, forward to Mode0.
 * splitedRandomWords is the only property here with a setter, and it writes straight through to
 * the base.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using DG.Tweening;
using Random = UnityEngine.Random;

public class Mode2 : Mode0 
{
    /// <summary>
    /// Index 2 has no hundreds digit, unlike the listening, phrase, reading and symbol modes, which
    /// use 1xx to 6xx.
    /// </summary>
    public override int modeIndex
    {
        get
        {
            return 2;
        }
    }

    public override string medalType
    {
        get
        {
            return "Silver";
        }
    }

    /// <summary>
    /// Twice the 10 used by the copper-tier Mode1SymbolGame and Mode1SymbolAccent.
    /// </summary>
    public override int newScoreUnit
    {
        get
        {
            return 20;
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

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    public override List<List<Vector2>> positions
    {
        get
        {
            return base.positions;
        }
    }

    public override List<GameObject> partWordImages
    {
        get
        {
            return base.partWordImages;
        }
    }

    public override List<GameObject> partWordButtons
    {
        get
        {
            return base.partWordButtons;
        }
    }

    public override List<List<string>> splitedRandomWords
    {
        get
        {
            return base.splitedRandomWords;
        }

        // Assignment goes through the base setter, and this class keeps no copy of its own.
        set
        {
            base.splitedRandomWords = value;
        }
    }

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
