/*
 * Derives from Mode0SymbolAccent and overrides three values: modeIndex 605, medalType "Gold" and
 * newScoreUnit 30. Every other property returns what the inherited getter yields, and both
 * InitWordContainers methods call straight into the base class, so behavior beyond those constants
 * is inherited. The alias makes Random mean System.Random in this file, since UnityEngine also has
 * a Random.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Mode5SymbolAccent : Mode0SymbolAccent
{
    public override int modeIndex { get { return 605; } }

    public override string medalType
    {
        get
        {
            // "Gold" here, against "Silver" in Mode2SymbolAccent.
            return "Gold";
        }
    }

    public override int newScoreUnit
    {
        get
        {
            // 30 here, against 20 in Mode2SymbolAccent.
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

    /// <summary>
    /// Calls only the base method, so the container set-up is the inherited one.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
