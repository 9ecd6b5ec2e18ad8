/*
 * Derives from Mode0NewWords and fixes modeIndex at 6, matching Mode6. No medalType or
 * newScoreUnit override appears, so those values come from the base class, while Mode6 sets them
 * to "Gold" and 30. Every other getter, InitWordContainers and the splitedRandomWords accessors
 * forward to the inherited ones. Random means System.Random in this file because of the alias.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Mode6NewWords : Mode0NewWords
{
    public override int modeIndex
    {
        // The same number as Mode6, and unlike the 2 of Mode2NewWords, which has the same base
        // class.
        get { return 6; }
    }

    public override Dictionary<string, int> dictNewWords
    {
        get
        {
            return base.dictNewWords;
        }
    }

    public override Dictionary<string, bool> dictNewWordsRemain
    {
        get
        {
            return base.dictNewWordsRemain;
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

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    public override List<List<string>> splitedRandomWords
    {
        get
        {
            return base.splitedRandomWords;
        }

        // Hands the assigned list straight to the base setter; reads then go through the inherited
        // getter.
        set
        {
            base.splitedRandomWords = value;
        }
    }
}
