/*
 * Runs the part-word new-words screen under index 13, shared with Mode13, and inherits everything
 * else from Mode0NewWords. Every container forwards to the base, including the settable
 * splitedRandomWords. Only InitWordContainers is overridden, so InitWordContainersCurrentLevel,
 * medalType and newScoreUnit keep their base behaviour. Mode12NewWords differs only by returning
 * 12.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class Mode13NewWords : Mode0NewWords {

    public override int modeIndex { get { return 13; } }

    public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } }
    public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

    public override List<string[]> words { get { return base.words; } }
    public override List<string> wordNames { get { return base.wordNames; } }

    public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } }
    public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }

    public override List<List<Vector2>> positions { get { return base.positions; } }
    public override List<GameObject> partWordImages { get { return base.partWordImages; } }
    public override List<GameObject> partWordButtons { get { return base.partWordButtons; } }

    public override void InitWordContainers () {
        base.InitWordContainers ();
    }

    public override List<string> wordNamesCurrentLevelPlusX { get { return base.wordNamesCurrentLevelPlusX; } }

    /// <summary>
    /// The setter forwards to the base, so a value assigned here is handled by the base setter.
    /// </summary>
    public override List<List<string>> splitedRandomWords { get { return base.splitedRandomWords; } set { base.splitedRandomWords = value; } }
}
