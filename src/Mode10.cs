/*
 * Fixes three values on top of the Mode0 game: modeIndex 10, medalType "Copper" and newScoreUnit
 * 10. Every other property and method here only forwards to Mode0, so word loading, layout and
 * gameplay all run as Mode0 defines them.
 */
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Ricimi;

public class Mode10 : Mode0 {

    /// <summary>
    /// Mode number of this variant; the listening, phrase, symbol, symbol game and accent classes
    /// beside it return 110, 210, 410, 510 and 610.
    /// </summary>
    public override int modeIndex
    {
        get{ return 10; }
    }

    public override string medalType
    {
        get{ return "Copper"; }
    }

    /// <summary>
    /// Same score unit of 10 as the symbol game and accent variants in this family.
    /// </summary>
    public override int newScoreUnit
    {
        get{ return 10; }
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

    /// <summary>
    /// Both accessors forward, so the getter and setter behave exactly as Mode0's do.
    /// </summary>
    public override List<List<string>> splitedRandomWords
    {
        get
        {
            return base.splitedRandomWords;
        }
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

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }
}
