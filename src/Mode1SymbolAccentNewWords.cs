/*
 * Runs the symbol-accent new-words exercise as mode 601, with the new-word maps, word lists,
 * option buttons and both initialisation methods simply returning or calling the base members.
 * Unlike Mode1SymbolAccent it overrides neither medalType nor newScoreUnit, so those stay as the
 * base class defines them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using Random = UnityEngine.Random;
using DG.Tweening;

public class Mode1SymbolAccentNewWords : Mode0SymbolAccentNewWords 
{
    /// <summary>
    /// This is the same index as Mode1SymbolAccent, so anything looked up by modeIndex is shared
    /// between the regular and new-word variants.
    /// </summary>
    public override int modeIndex
    {
        get
        {
            return 601;
        }
    }

    /// <summary>
    /// The word-to-level map comes straight from the base class, whereas
    /// Mode1SymbolGameGradeNewWords keeps its own static map.
    /// </summary>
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

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
