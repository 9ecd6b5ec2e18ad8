/*
 * Reading mode with modeIndex 313 and a Gold medal type, whose collections all return the
 * Mode0Reading values. Its own logic is in two methods. InitParams splits the current level's raw
 * reading text into a leading index number and the display text, fills the level's word lists, and
 * only then initialises the Reading panel. GetQuestionsText returns a fixed text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Mode13Reading : Mode0Reading
{
    public override int modeIndex { get { return 313; } }

    public override string medalType { get { return "Gold"; } }
    #region others
    public override List<string[]> words => base.words;

    public override List<string> wordNames => base.wordNames;

    public override List<string> degreeWordNames => base.degreeWordNames;

    public override List<string> readings => base.readings;

    public override List<string> questionsCurrentLevel => base.questionsCurrentLevel;

    public override List<string> answersCurrentLevel => base.answersCurrentLevel;

    public override List<string> readingWordsCurrentLevel => base.readingWordsCurrentLevel;

    public override List<string> allReadingWordsCurrentLevel => base.allReadingWordsCurrentLevel;

    public override List<string> answerOptionsCurrentIndex => base.answerOptionsCurrentIndex;

    public override Dictionary<string, bool> dictAnswersCurrentIndex => base.dictAnswersCurrentIndex;

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override void InitParams()
    {
        // currentLevel counts from 1, so level 1 reads readings[0].
        currentReading = readings[currentLevel - 1];
        // The first line must hold an integer. With no '\n' the Substring length is -1 and throws,
        // and non-numeric text makes int.Parse throw. Example: "12\nLine one\nLine two^rest" gives
        // 12.
        currentReadingIndex = int.Parse(currentReading.Substring(0, currentReading.IndexOf('\n')).Trim());
        // Keeps everything after the first line, so the example becomes "Line one\nLine two^rest".
        currentReading = currentReading.Substring(currentReading.IndexOf('\n')).Trim();
        // Only the text before the first '^' is shown, and each line break becomes a blank line
        // plus a tab. Trim runs before the leading tab is added, so the example gives "\tLine
        // one\n\n\tLine two".
        currentReadingEnglish = "\t" + currentReading.Split('^')[0].Replace("\n", "\n\n\t").Trim();
        InitReadingWordsCurrentLevel();
        InitAllReadingWordsCurrentLevel();

        var readingComponent = gameManager.readingPanel.GetComponent<Reading>();
        // Runs last, after currentReading and both word lists for this level are set.
        readingComponent.InitParams();
    }

    public override string GetQuestionsText()
    {
        // The same text for every level, starting with a line break; questionsCurrentLevel is not
        // used.
        return "\r\n（无）";
    }
    #endregion
}
