/*
 * Binds the symbol-game new-words screen to index 512, the same as Mode12SymbolGame, and keeps the
 * Mode0SymbolGameNewWords behaviour otherwise. Each property and both init methods forward to the
 * base. No medalType or newScoreUnit is given here, so those come from the base class, not from
 * Mode12SymbolGame.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mode12SymbolGameNewWords : Mode0SymbolGameNewWords {

	/// <summary>
	/// Must match Mode12SymbolGame.modeIndex, as each shown game and new-words pair does.
	/// </summary>
	public override int modeIndex { get { return 512;} }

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
