/*
 * Configures the accent-symbol mode as index 612 with a Gold medal and a score unit of 30 over
 * Mode0SymbolAccent. Word lists, option positions and buttons, the phonogram list and both init
 * steps are pass-through overrides, so behaviour otherwise matches the base.
 * Mode12SymbolAccentNewWords shares index 612.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode12SymbolAccent : Mode0SymbolAccent {
    public override int modeIndex { get { return 612;} }
    public override string medalType { get { return "Gold"; } }
    public override int newScoreUnit { get { return 30; } }

    public override List<string[]> words { get { return base.words; } }
    public override List<string> wordNames { get { return base.wordNames; } }
    public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } }
    public override List<string> wordNamesCurrentLevelPlusX { get { return base.wordNamesCurrentLevelPlusX; } }
    public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
    public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } }
    public override List<GameObject> optionButtons { get { return base.optionButtons; } }
    public override List<string> phonograms { get { return base.phonograms; } }

	public override void InitWordContainers () {
		base.InitWordContainers ();
	}

	public override void InitWordContainersCurrentLevel () {
		base.InitWordContainersCurrentLevel ();
	}
}
