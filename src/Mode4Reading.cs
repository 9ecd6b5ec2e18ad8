/*
 * Specialises Mode0Reading with mode index 304 and a "Gold" medal type. The reading text,
 * question, answer, reading-word and answer-option containers all just return the base members,
 * and InitWordContainers only calls the parent, so all reading logic stays in Mode0Reading. Unlike
 * Mode5Reading, this class keeps the inherited GetQuestionsText, so its question text is built the
 * parent's way.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class Mode4Reading : Mode0Reading
{
    public override int modeIndex { get { return 304; } }
    public override string medalType { get { return "Gold"; } }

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
    /// Only the parent's setup runs; nothing is added before or after it.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }    
}
