/*
 * Sets up the gold-medal phrase mode with index 209 on top of Mode0Phrase. Its lists and option
 * buttons are the base instances. Sentence display changes in two ways: '|' separators in the base
 * sentence become line breaks, and the formatted sentence is returned unchanged whatever the word.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class Mode9Phrase : Mode0Phrase
{
    public override int modeIndex
    {
        get
        {
            return 209;
        }
    }

    public override string medalType
    {
        get
        {
            return "Gold";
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

    public override string GetSentenceText(string phrase)
    {
        string formattedSentence = GetSentence(phrase).Replace("|", "\n");
        return formattedSentence;
    }

    /// <summary>
    /// Returns the sentence as given; the word argument is ignored, so no formatting is applied for
    /// it in this mode.
    /// </summary>
    public override string GetFormattedSentence(string sentence, string word)
    {
        return sentence;
    }
}
