/*
 * Sets up the new-words variant of phrase mode 209 on top of Mode0PhraseNewWords. Its collection
 * properties and option buttons return the base instances, and InitWordContainers runs the base
 * load. It does not override GetSentenceText or GetFormattedSentence, so the '|' handling in
 * Mode9Phrase does not apply here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// Shares index 209 with Mode9Phrase.
/// </summary>
public class Mode9PhraseNewWords : Mode0PhraseNewWords
{
    public override int modeIndex
    {
        get
        {
            return 209;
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

    /// <summary>
    /// Returns the same option button list the base getter returns.
    /// </summary>
    public override List<GameObject> optionButtons
    {
        get
        {
            return base.optionButtons;
        }
    }

    /// <summary>
    /// Pure forward to the base load, with no extra steps.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }
}
