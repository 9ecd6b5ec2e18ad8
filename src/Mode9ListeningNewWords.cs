/*
 * Sets up the new-words variant of listening mode 109 on top of Mode0ListeningNewWords. Unlike
 * Mode9Listening, it overrides no medalType. Its collection properties return the base instances,
 * and InitWordContainers just calls the base version.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// Shares index 109 with Mode9Listening.
/// </summary>
public class Mode9ListeningNewWords : Mode0ListeningNewWords
{
    public override int modeIndex
    {
        get
        {
            return 109;
        }
    }

    /// <summary>
    /// Counts per word and remaining flags both come from the base class; this class adds no state
    /// of its own.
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
    /// Runs the inherited load without change; unlike the Mode999 classes, this mode does not read
    /// ProdWords itself.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }
}
