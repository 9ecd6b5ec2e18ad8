/*
 * Configures a Mode0 variant by fixing three values: mode index 4, a "Gold" medal type and a
 * new-score unit of 30. All the word, position, part-word and split-word containers, and both
 * initialisation methods, only forward to the base members. The gameplay logic therefore stays in
 * Mode0, and this class changes only the constants it reports. Mode4NewWords reports the same
 * index 4.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class Mode4 : Mode0
{
    public override int modeIndex { get { return 4; } }
    public override string medalType { get { return "Gold"; } }
    /// <summary>
    /// Returns 30 on every call, replacing the parent's unit for this mode.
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

        // The setter hands the value straight to the base property, so assigning through this
        // class and through Mode0 has the same effect.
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
