/*
 * Derives from Mode0SymbolGameNewWords and fixes modeIndex at 502, shared with Mode2SymbolGame. No
 * medalType or newScoreUnit override appears, so both are inherited; the remaining getters and the
 * two set-up methods forward to the base class unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mode2SymbolGameNewWords : Mode0SymbolGameNewWords
{
	/// <summary>
	/// Matches the 502 of Mode2SymbolGame, while Mode5SymbolGameNewWords returns 505.
	/// </summary>
	public override int modeIndex{ get { return 502;} }

	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } }
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}

	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> allWordNamesCurrentLevel {get { return base.allWordNamesCurrentLevel; } }
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }

	public override List<Vector2> positionsOptionButton {get { return base.positionsOptionButton; }}

	public override List<GameObject> optionButtons { get { return base.optionButtons; } }

	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

	public override void InitWordContainers() {base.InitWordContainers();}
	public override void InitWordContainersCurrentLevel() {base.InitWordContainersCurrentLevel();}
}
