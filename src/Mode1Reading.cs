/*
 * Serves the reading exercise as mode 301 with a copper medal, and only those two values differ
 * from Mode0Reading. The word, reading, question, answer and option containers, and
 * InitWordContainers, all forward to the base class.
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

public class Mode1Reading : Mode0Reading 
{
    /// <summary>
    /// Sibling classes follow one pattern, with the hundreds digit per kind of exercise and the
    /// last digits per tier (Mode2Listening returns 102). Other code reads modeIndex % 100 to index
    /// Common.degrees.
    /// </summary>
    public override int modeIndex
    {
        get
        {
            return 301;
        }
    }

    /// <summary>
    /// Medal string returned in place of the base value; the Mode2 classes return "Silver".
    /// </summary>
    public override string medalType
    {
        get
        {
            return "Copper";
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

    public override List<string> degreeWordNames
    {
        get
        {
            return base.degreeWordNames;
        }
    }

    public override List<string> readings
    {
        get
        {
            return base.readings;
        }
    }

    public override List<string> questionsCurrentLevel
    {
        get
        {
            return base.questionsCurrentLevel;
        }
    }

    public override List<string> answersCurrentLevel
    {
        get
        {
            return base.answersCurrentLevel;
        }
    }

    public override List<string> readingWordsCurrentLevel
    {
        get
        {
            return base.readingWordsCurrentLevel;
        }
    }

    public override List<string> allReadingWordsCurrentLevel
    {
        get
        {
            return base.allReadingWordsCurrentLevel;
        }
    }

    public override List<string> answerOptionsCurrentIndex
    {
        get
        {
            return base.answerOptionsCurrentIndex;
        }
    }

    public override Dictionary<string, bool> dictAnswersCurrentIndex
    {
        get
        {
            return base.dictAnswersCurrentIndex;
        }
    }

    /// <summary>
    /// Delegates unchanged, so reading data for this mode loads exactly as in the base class.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }
}
