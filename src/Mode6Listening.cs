/*
 * Derives from Mode0Listening and overrides modeIndex with 106 and medalType with "Gold";
 * newScoreUnit is not overridden here. All other getters and both set-up methods forward to the
 * inherited implementation unchanged. Because of the alias, Random in this file is System.Random,
 * not UnityEngine's.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Mode6Listening : Mode0Listening
{
    /// <summary>
    /// Shared with Mode6ListeningNewWords, and different from the 102 of Mode2ListeningNewWords.
    /// </summary>
    public override int modeIndex { get { return 106; } }

    public override string medalType
    {
        get
        {
            return "Gold";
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

    public override List<string> allWordNamesCurrentLevel
    {
        get
        {
            return base.allWordNamesCurrentLevel;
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

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    /// <summary>
    /// Only calls the base version, so the current-level containers are set up by the inherited
    /// logic.
    /// </summary>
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
