/*
 * Sets up the gold-medal reading mode with index 309 on top of Mode0Reading. Its reading, question
 * and answer lists are all the base instances. Only InitAnswersCurrentLevel differs: it takes the
 * text of currentReadingQuestions from its "答案" marker onward and collects each capital letter A
 * through K, in order, as one answer.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class Mode9Reading : Mode0Reading
{
    public override int modeIndex
    {
        get
        {
            return 309;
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
    /// Forwards to the base load unchanged.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override void InitAnswersCurrentLevel()
    {
        // Clearing first means answers from an earlier level never carry over.
        answersCurrentLevel.Clear();
        var regexAnswers = new Regex(@"[A-K]");
        // currentReadingQuestions must contain "答案"; otherwise IndexOf returns -1 and Substring
        // throws. Spaces are removed before matching.
        string strAnswers = this.currentReadingQuestions.Substring(this.currentReadingQuestions.IndexOf("答案")).Replace(" ", string.Empty).Trim();
        // Every single capital letter from A to K counts as one match. For example, "答案 1.B 2.D"
        // becomes "答案1.B2.D", which yields B then D. A capital A–K in any other text after the
        // marker is collected too.
        var matchesAnswers = regexAnswers.Matches(strAnswers);
        for (int i = 0; i < matchesAnswers.Count; i++)
        {
            answersCurrentLevel.Add(matchesAnswers[i].Value);
        }
    }
}
