/*
 * Gives the accent-symbol new-words screen index 612, matching Mode12SymbolAccent, on top of
 * Mode0SymbolAccentNewWords. It overrides exactly the members that Mode11SymbolAccentNewWords
 * overrides, each as a base call, so the two differ only in modeIndex. medalType and newScoreUnit
 * are inherited from the base.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mode12SymbolAccentNewWords : Mode0SymbolAccentNewWords {
    public override int modeIndex { get { return 612;} }

    public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } }
    public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

	public override List<string[]> words { get { return base.words; } } 
	public override List<string> wordNames { get { return base.wordNames; } } 
	public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } } 
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } } 
	public override List<GameObject> optionButtons { get { return base.optionButtons; } }
	public override List<string> wordNamesCurrentLevelPlusX { get { return base.wordNamesCurrentLevelPlusX; } }

	public override void InitWordContainers () {
		base.InitWordContainers ();
	}

	public override void InitWordContainersCurrentLevel () {
		base.InitWordContainersCurrentLevel ();
	}
}
