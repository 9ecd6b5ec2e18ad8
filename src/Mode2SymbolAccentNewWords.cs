/*
 * Derives from Mode0SymbolAccentNewWords and fixes modeIndex at 602, the value Mode2SymbolAccent
 * also returns. It sets no medalType or newScoreUnit, so those come from the base class, and every
 * override here passes through to the inherited getter or method.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mode2SymbolAccentNewWords : Mode0SymbolAccentNewWords
{
	/// <summary>
	/// Equal to the 602 of Mode2SymbolAccent and distinct from the 605 of
	/// Mode5SymbolAccentNewWords.
	/// </summary>
	public override int modeIndex{ get { return 602;} }

	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } }
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}

	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<Vector2> positionsOptionButton {get { return base.positionsOptionButton; }}

	public override List<GameObject> optionButtons { get { return base.optionButtons; } }

	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

	public override void InitWordContainers() {base.InitWordContainers();}
	public override void InitWordContainersCurrentLevel() {base.InitWordContainersCurrentLevel();}

}
