/*
 * Accent-symbol mode built on Mode0SymbolAccent with index 607, medal "Gold" and a score unit of
 * 30. All word lists, the per-level dictionary, option buttons and phonograms are the base
 * instances. Both container initializers simply call the base, so level setup runs exactly as
 * Mode0SymbolAccent defines it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class Mode7SymbolAccent : Mode0SymbolAccent {

	public override int modeIndex{ 
		get { 
			return 607; 
		} 
	} 

	public override string medalType { 
		get { 
			return "Gold"; 
		} 
	} 

	/// <summary>
	/// Set to 30 here, while Mode7SymbolAccentNewWords does not override it.
	/// </summary>
	public override int newScoreUnit { 
		get { 
			return 30; 
		} 
	} 

	public override List<string[]> words {
		get {
			return base.words;
		}
	}

	public override List<string> wordNames {
		get {
			return base.wordNames;
		}
	}

	public override List<string> wordNamesCurrentLevel {
		get {
			return base.wordNamesCurrentLevel;
		}
	}

	public override List<string> wordNamesCurrentLevelPlusX {
		get {
			return base.wordNamesCurrentLevelPlusX;
		}
	}

	public override Dictionary<string, bool> dictWordNamesCurrentLevel {
		get {
			return base.dictWordNamesCurrentLevel;
		}
	}

	public override List<Vector2> positionsOptionButton {
		get {
			return base.positionsOptionButton;
		}
	}

	public override List<GameObject> optionButtons {
		get {
			return base.optionButtons;
		}
	}

	public override List<string> phonograms {
		get {
			return base.phonograms;
		}
	}

	public override void InitWordContainers(){
		base.InitWordContainers ();
	}

	/// <summary>
	/// Forwards to the base per-level setup and adds no work of its own.
	/// </summary>
	public override void InitWordContainersCurrentLevel(){
		base.InitWordContainersCurrentLevel ();
	}
}
