/*
 * Derives from Mode0Phrase and overrides only modeIndex (202) and medalType ("Silver"); the
 * remaining getters return the inherited values unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mode2Phrase : Mode0Phrase {
	public override int modeIndex{ get { return 202;} }

	/// <summary>
	/// A fixed literal; several Mode5 and Mode6 classes in this set return "Gold" here instead.
	/// </summary>
	public override string medalType { get { return "Silver"; } }
    
	public override List<string[]> words { get { return base.words; } }
	public override List<string> wordNames { get { return base.wordNames; } }
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> allWordNamesCurrentLevel {get { return base.allWordNamesCurrentLevel; } }
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } }

	public override List<GameObject> optionButtons { get { return base.optionButtons; } }
}
