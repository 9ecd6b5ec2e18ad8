/*
 * Subclasses Mode0ListeningNewWords with the mode index 104, the same number Mode4Listening
 * returns. The new-word dictionaries, word lists, option-button positions and the container setup
 * are overridden only to return or call the base members, so all data handling stays in the
 * parent. Unlike Mode4Listening, no medal type is overridden here, so the inherited value applies.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Mode4ListeningNewWords : Mode0ListeningNewWords
{
    /// <summary>
    /// Matches Mode4Listening's index, so both listening classes report the same number.
    /// </summary>
    public override int modeIndex { get { return 104; } }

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

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    /// <summary>
    /// Delegates to the parent without extra steps.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }    
}
