/*
 * Runs the reading mode as index 312 with a Gold medal on top of Mode0Reading. The readings, the
 * current level's questions, answers and reading words, and the current index's answer options are
 * all base values returned unchanged. InitWordContainers only calls the base, so the reading flow
 * is the base class's own.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Mode12Reading : Mode0Reading {
    public override int modeIndex { get { return 312;} }
    public override string medalType { get { return "Gold"; } }

    public override List<string[]> words { get { return base.words; } }
    public override List<string> wordNames { get { return base.wordNames; } }
    public override List<string> degreeWordNames { get { return base.degreeWordNames; } }
    public override List<string> readings { get { return base.readings; } }

    public override List<string> questionsCurrentLevel { get { return base.questionsCurrentLevel; } }
    public override List<string> answersCurrentLevel { get { return base.answersCurrentLevel; } }
    public override List<string> readingWordsCurrentLevel { get { return base.readingWordsCurrentLevel; } }
    public override List<string> allReadingWordsCurrentLevel { get { return base.allReadingWordsCurrentLevel; } }

    /// <summary>
    /// The per-index answer containers also forward to the base; this class holds no state.
    /// </summary>
    public override List<string> answerOptionsCurrentIndex { get { return base.answerOptionsCurrentIndex; } }
    public override Dictionary<string, bool> dictAnswersCurrentIndex { get { return base.dictAnswersCurrentIndex; } }

    public override void InitWordContainers () {
        base.InitWordContainers ();
    }
}
