/*
 * Sets up the new-words game with mode index 9 on top of Mode0NewWords. Words, positions,
 * part-word images and buttons are the base instances. InitWordContainers calls straight into the
 * base version. splitedRandomWords forwards both get and set, so any assignment is stored by the
 * base class.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// Returns 9, not the 109 used by Mode9ListeningNewWords; among the mode classes here, no other one
/// returns 9.
/// </summary>
public class Mode9NewWords : Mode0NewWords
{
    public override int modeIndex
    {
        get
        {
            return 9;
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

    public override Dictionary<string, bool> dictWordNamesCurrentLevel
    {
        get
        {
            return base.dictWordNamesCurrentLevel;
        }
    }

    /// <summary>
    /// A list of position lists, passed through unchanged from the base.
    /// </summary>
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
    /// Pure forward to Mode0NewWords; nothing here changes how the word lists are filled.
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
        // The setter forwards to base, so the getter returns whatever was last assigned.
        set
        {
            base.splitedRandomWords = value;
        }
    }
}
