/*
 * Configures the base word mode as index 12 with a Gold medal and a score unit of 30. All word
 * lists, positions, part-word images and buttons are read from Mode0 through pass-through
 * overrides. Mode13 overrides the same members and differs only in returning 13, and
 * Mode12NewWords reuses index 12.
 */
using System.Collections.Generic;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

public class Mode12 : Mode0 {

    public override int modeIndex { get { return 12; } }
    public override string medalType { get { return "Gold"; } }
    public override int newScoreUnit { get { return 30; } }

    public override List<string[]> words { get { return base.words; } }
    public override List<string> wordNames { get { return base.wordNames; } }

    public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } }
    public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
    public override List<string> wordNamesCurrentLevelPlusX { get { return base.wordNamesCurrentLevelPlusX; } }

    public override List<List<Vector2>> positions { get { return base.positions; } }
    public override List<GameObject> partWordImages { get { return base.partWordImages; } }
    public override List<GameObject> partWordButtons { get { return base.partWordButtons; } }

    /// <summary>
    /// This is the only container here with a setter; assignments made through Mode12 go to the
    /// base setter, not to storage in this class.
    /// </summary>
    public override List<List<string>> splitedRandomWords { get { return base.splitedRandomWords; } set { base.splitedRandomWords = value; } }

    public override void InitWordContainers () {
		base.InitWordContainers ();
	}

	public override void InitWordContainersCurrentLevel () {
		base.InitWordContainersCurrentLevel ();
	}
}
