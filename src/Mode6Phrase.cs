/*
 * Defines a Mode0Phrase variant that differs from its base in only two values: the mode index 206
 * and the medal type "Gold". Every other overridden member returns the base member unchanged, so
 * data and behaviour come from Mode0Phrase.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Mode6Phrase : Mode0Phrase
{
    /// <summary>
    /// Mode6PhraseNewWords returns the same 206, so both classes report one mode index.
    /// </summary>
    public override int modeIndex { get { return 206; } }

    public override string medalType
    {
        get
        {
            return "Gold";
        }
    }

    /// <summary>
    /// This getter and the pass-through getters after it keep the base result, so editing one
    /// changes only this mode.
    /// </summary>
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
}
