/*
 * Sets up the symbol game as index 512 with a Gold medal and a score unit of 30 over
 * Mode0SymbolGame. Word lists, the per-level symbol dictionary and list, the button positions, the
 * button grid and both init steps are all forwarded to the base. The class therefore matches
 * Mode11SymbolGame apart from its index.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mode12SymbolGame : Mode0SymbolGame {

    public override int modeIndex { get { return 512;} }
    public override string medalType { get { return "Gold"; } }
    public override int newScoreUnit { get { return 30; } }

    public override List<string[]> words { get { return base.words; } }
    public override List<string> wordNames { get { return base.wordNames; } }
    public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } }
    public override List<string> wordNamesCurrentLevelPlusX { get { return base.wordNamesCurrentLevelPlusX; } }
    public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
    public override List<List<Vector2>> positions { get { return base.positions; } }
    public override Dictionary<string, string> dictSymbolsCurrentLevel { get { return base.dictSymbolsCurrentLevel; } }
    public override List<string> allSymbolsCurrentLevel { get { return base.allSymbolsCurrentLevel; } }
    /// <summary>
    /// positions and buttons are nested lists whose shape is whatever the base builds; nothing here
    /// changes them.
    /// </summary>
    public override List<List<GameObject>> buttons { get { return base.buttons; } }

	public override void InitWordContainers () {
		base.InitWordContainers ();
	}

	public override void InitWordContainersCurrentLevel () {
		base.InitWordContainersCurrentLevel ();
	}
}
