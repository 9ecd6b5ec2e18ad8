/*
 * Derives from Mode0SymbolAccentNewWords and fixes modeIndex at 605, the value Mode5SymbolAccent
 * returns. medalType and newScoreUnit are not overridden, so they come from the base class; each
 * getter here and both set-up methods only forward to the inherited implementation. Random
 * resolves to System.Random here through the alias, because UnityEngine also defines a Random.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Mode5SymbolAccentNewWords : Mode0SymbolAccentNewWords
{
    /// <summary>
    /// Shares 605 with Mode5SymbolAccent, while Mode2SymbolAccentNewWords returns 602.
    /// </summary>
    public override int modeIndex { get { return 605; } }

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

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    /// <summary>
    /// Forwards to the base set-up, and InitWordContainersCurrentLevel below does the same with its
    /// base version.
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
