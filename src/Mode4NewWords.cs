/*
 * Subclasses Mode0NewWords with mode index 4, which it shares with Mode4. Its new-word
 * dictionaries, word and level lists, positions, part-word objects and split-word list all forward
 * to the base property, and its one initialisation method calls the base one. The parent therefore
 * keeps all state and logic. No medal type or score unit is overridden, so the parent's values are
 * used.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class Mode4NewWords : Mode0NewWords
{
    /// <summary>
    /// Same value Mode4 returns, so the two classes report one index.
    /// </summary>
    public override int modeIndex { get { return 4; } }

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
    /// Calls only the base setup, with nothing added.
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

        // Writes go straight to the base property, matching the getter above.
        set
        {
            base.splitedRandomWords = value;
        }
    }
}
