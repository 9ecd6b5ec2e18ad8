/*
 * Subclasses Mode0ListeningNewWords with mode index 105, matching Mode5Listening. The new-word
 * dictionaries, word and level lists and option positions are overridden only to return the base
 * members, and InitWordContainers only calls the parent, so data handling lives there. No medal
 * type is overridden, so the inherited value is used.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Mode5ListeningNewWords : Mode0ListeningNewWords
{
    /// <summary>
    /// Same number as Mode5Listening, keeping both listening classes under one index.
    /// </summary>
    public override int modeIndex { get { return 105; } }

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
    /// Calls the base setup and adds nothing.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }    
}
