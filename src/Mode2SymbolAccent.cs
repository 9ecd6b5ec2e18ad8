/*
 * Derives from Mode0SymbolAccent and sets three constants: modeIndex 602, medalType "Silver" and
 * newScoreUnit 20. All other getters and both container set-up methods forward to the inherited
 * ones, so InitWordContainers and InitWordContainersCurrentLevel run the base logic and keep
 * whatever call order the inherited code expects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mode2SymbolAccent : Mode0SymbolAccent
{
	public override int modeIndex{ get { return 602;} }

	public override string medalType { get { return "Silver"; } }
	/// <summary>
	/// 20 here, against 30 in Mode5SymbolAccent.
	/// </summary>
	public override int newScoreUnit { get { return 20; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } }

	public override List<GameObject> optionButtons { get { return base.optionButtons; } }

	public override List<string> phonograms {get { return base.phonograms;}}

	public override void InitWordContainers() {base.InitWordContainers();}
	public override void InitWordContainersCurrentLevel() {base.InitWordContainersCurrentLevel();}
}
