/*
 * Derives from Mode0SymbolGame with modeIndex 502, medalType "Silver" and newScoreUnit 20 as fixed
 * values. The word, symbol, position and button getters return the inherited values, and both
 * InitWordContainers methods call the base versions, so the contents come entirely from the base
 * class.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mode2SymbolGame : Mode0SymbolGame
{
	public override int modeIndex{ get { return 502;} }

	public override string medalType { get { return "Silver"; } }

	/// <summary>
	/// Mode5SymbolGame returns 30 for the same member.
	/// </summary>
	public override int newScoreUnit { get { return 20; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }

	public override List<List<Vector2>> positions {get { return base.positions; }}

	public override Dictionary<string,string> dictSymbolsCurrentLevel {get { return base.dictSymbolsCurrentLevel;}}
	public override List<string> allSymbolsCurrentLevel {get { return base.allSymbolsCurrentLevel; } }

    public override List<List<GameObject>> buttons {get { return base.buttons; } }

	public override void InitWordContainers() {base.InitWordContainers();}
	public override void InitWordContainersCurrentLevel() {base.InitWordContainersCurrentLevel();}

}
