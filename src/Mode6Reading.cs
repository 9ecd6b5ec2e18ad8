/*
 * Defines a Mode0Reading variant with mode index 306 and medal type "Gold" that takes its question
 * text straight from the current reading. Four hooks, for questions, answers, answer options and
 * the answer dictionary, are overridden with empty bodies, so calling them on this mode does
 * nothing. The displayed questions come from GetQuestionsText instead.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Mode6Reading : Mode0Reading
{
    public override int modeIndex { get { return 306; } }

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

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    /// <summary>
    /// An empty override, so the base question setup is skipped for this mode; the same holds for
    /// the three hooks below.
    /// </summary>
    public override void InitQuestionsCurrentLevel()
    {
    }

    public override void InitAnswersCurrentLevel()
    {
    }

    public override void InitAnswerOptions()
    {
    }

    public override void InitDictAnswersCurrentIndex()
    {
    }

    /// <summary>
    /// Takes the second '^'-separated part of currentReading, trims it and doubles each line break.
    /// For "story^Q1\nQ2^key" the result is "Q1\n\nQ2". currentReading must contain at least one
    /// '^', otherwise indexing [1] throws IndexOutOfRangeException.
    /// </summary>
    public override string GetQuestionsText()
    {
        string tempQuestions = currentReading.Split('^')[1].Trim().Replace("\n", "\n\n");
        return tempQuestions;
    }
}
