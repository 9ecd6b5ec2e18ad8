/*
 * Binds the accent-symbol new-words screen to mode index 611 and otherwise behaves exactly like
 * Mode0SymbolAccentNewWords. Every container property and both init methods here only call the
 * base member, and medalType and newScoreUnit are not overridden. Mode12SymbolAccentNewWords
 * overrides the same members, so modeIndex is the only value that tells the two classes apart.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mode11SymbolAccentNewWords : Mode0SymbolAccentNewWords {

    public override int modeIndex { get { return 611;} }

	/// <summary>
	/// The new-words dictionaries are whatever the base getters return; this class keeps no word
	/// state of its own.
	/// </summary>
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
