/*
 * Specialises Mode0Reading with mode index 305 and a "Gold" medal type, forwarding every reading,
 * question, answer and option container and InitWordContainers to the base. Its one real change is
 * GetQuestionsText. That method formats each current-level question with its matching answer, then
 * appends the explanation section of the reading's question text under a dashed separator.
 */
using UnityEngine;
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine.UI;
using System.Text;
using System.Collections.Generic;

public class Mode5Reading : Mode0Reading
{
    public override int modeIndex { get { return 305; } }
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

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    /// <summary>
    /// Requires answersCurrentLevel to hold at least as many entries as questionsCurrentLevel,
    /// since both lists are read at the same index. With no questions, the result is just the
    /// explanation.
    /// </summary>
    public override string GetQuestionsText()
    {
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < questionsCurrentLevel.Count; i++)
        {
            string question = questionsCurrentLevel[i];
            string answer = answersCurrentLevel[i];

            question = GetFormattedQuestionText(i, question, answer);
            sb.Append(question + "\n\n");
        }

        // Keeps everything from the first explanation marker to the end. If
        // currentReadingQuestions lacks the marker, IndexOf returns -1 and Substring throws.
        string explanationText = currentReadingQuestions.Substring(currentReadingQuestions.IndexOf("解释")).Trim();
        // Example: a tail of the marker and colon followed by text X becomes a dashed line, a
        // blank line, the marker and colon, a line break, then X.
        explanationText = explanationText.Replace("解释:", "----------------\n\n解释:\n");

        sb.Append(explanationText);
        return sb.ToString().Trim();
    }
}
