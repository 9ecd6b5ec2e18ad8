/*
 * Subclasses Mode0NewWords with mode index 5, which it shares with Mode5. The new-word
 * dictionaries, word and level lists, positions, part-word objects and split-word list all forward
 * to the base property, and InitWordContainers only calls the parent. State and logic therefore
 * stay in Mode0NewWords. Unlike Mode5, no medal type or score unit is overridden here.
 */
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Mode5NewWords : Mode0NewWords
{
    /// <summary>
    /// Same value Mode5 returns, so the two classes report one index.
    /// </summary>
    public override int modeIndex { get { return 5; } }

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

    /// <summary>
    /// Only the parent's setup runs.
    /// </summary>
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

        // Both accessors forward to the base, so a value set through this class is handled exactly
        // as the parent handles it.
        set
        {
            base.splitedRandomWords = value;
        }
    }
}
