/*
 * Runs the phrase new-words exercise as mode 201 on top of Mode0PhraseNewWords, and the mode index
 * is the only value it supplies itself. Every other overridden property, and InitWordContainers,
 * returns or calls the base member, so the word containers, option buttons and their loading all
 * belong to the base class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using ModelBinding;
using Random = UnityEngine.Random;
using DG.Tweening;

public class Mode1PhraseNewWords : Mode0PhraseNewWords 
{
    /// <summary>
    /// This is the only behaviour that differs from the base class, so any code that keys or names
    /// by modeIndex sees 201 for this mode.
    /// </summary>
    public override int modeIndex
    {
        get
        {
            return 201;
        }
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

    public override List<GameObject> optionButtons
    {
        get
        {
            return base.optionButtons;
        }
    }

    /// <summary>
    /// Delegates unchanged, so word loading for this mode is exactly the base class's.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }
}
