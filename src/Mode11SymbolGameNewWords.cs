/*
 * Gives the symbol-game new-words screen the same index as Mode11SymbolGame, 511, and inherits all
 * other behaviour from Mode0SymbolGameNewWords. Every property and both init methods forward to
 * the base. medalType and newScoreUnit are not overridden, so those values come from the base
 * class rather than from the Gold and 30 set in Mode11SymbolGame.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mode11SymbolGameNewWords : Mode0SymbolGameNewWords {

	/// <summary>
	/// Keep this equal to Mode11SymbolGame.modeIndex; each game class and its new-words class here
	/// share one index.
	/// </summary>
	public override int modeIndex { get { return 511;} }

	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } } 
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

	public override List<string[]> words { get { return base.words; } } 
	public override List<string> wordNames { get { return base.wordNames; } } 
	public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } } 
	public override List<string> allWordNamesCurrentLevel { get { return base.allWordNamesCurrentLevel; } } 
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
