/*
 * Derives from Mode0 and overrides modeIndex with 6, medalType with "Gold" and newScoreUnit with
 * 30. Every other member forwards to the inherited one, including the splitedRandomWords setter,
 * which hands the assigned list to the base setter, so a later read returns whatever the inherited
 * getter yields. The alias makes Random refer to System.Random in this file, since UnityEngine
 * also defines Random.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Mode6 : Mode0
{
    public override int modeIndex
    {
        // The same 6 that Mode6NewWords returns.
        get { return 6; }
    }

    public override string medalType
    {
        get
        {
            return "Gold";
        }
    }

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

    public override void InitWordContainers()
    {
        base.InitWordContainers();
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

        // Passes the value through untouched; no check or copy happens at this level.
        set
        {
            base.splitedRandomWords = value;
        }
    }

    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
