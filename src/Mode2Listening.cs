/*
 * Runs the listening exercise as mode 102 with a silver medal. The word lists, option-button
 * positions, plus-X list and both initialisation methods return or call the base members of
 * Mode0Listening unchanged.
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

public class Mode2Listening : Mode0Listening 
{
    /// <summary>
    /// The last two digits match Mode2's index 2, so modeIndex % 100 gives 2 for both.
    /// </summary>
    public override int modeIndex
    {
        get
        {
            return 102;
        }
    }

    public override string medalType
    {
        get
        {
            return "Silver";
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
    /// Level setup is entirely the base class's, and the plus-X list below is likewise read from
    /// the base.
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
