/*
 * Sets up the symbol game as mode index 511 with a Gold medal and a score unit of 30. All word,
 * symbol, position and button containers and both init steps are left to Mode0SymbolGame through
 * pass-through overrides. Mode12SymbolGame overrides the same members and differs only in
 * returning 512, while Mode11SymbolGameNewWords shares index 511.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mode11SymbolGame : Mode0SymbolGame {

    public override int modeIndex { get { return 511;} }
    public override string medalType { get { return "Gold"; } }
    /// <summary>
    /// Mode12SymbolGame and Mode12SymbolAccent return their own literal 30, so editing this value
    /// affects this class only.
    /// </summary>
    public override int newScoreUnit { get { return 30; } }

    public override List<string[]> words { get { return base.words; } }
    public override List<string> wordNames { get { return base.wordNames; } }
    public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } }
    public override List<string> wordNamesCurrentLevelPlusX { get { return base.wordNamesCurrentLevelPlusX; } }
    public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
    public override List<List<Vector2>> positions { get { return base.positions; } }
    public override Dictionary<string, string> dictSymbolsCurrentLevel { get { return base.dictSymbolsCurrentLevel; } }
    public override List<string> allSymbolsCurrentLevel { get { return base.allSymbolsCurrentLevel; } }
    public override List<List<GameObject>> buttons { get { return base.buttons; } }

	public override void InitWordContainers () {
		base.InitWordContainers ();
	}

	public override void InitWordContainersCurrentLevel () {
		base.InitWordContainersCurrentLevel ();
	}

}
