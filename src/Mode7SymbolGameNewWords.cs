/*
 * New-words symbol game that reports index 507, the same as Mode7SymbolGame, and inherits all
 * behavior from Mode0SymbolGameNewWords. Its new-word dictionaries, word lists, option button
 * positions, option buttons and the PlusX list all return the base objects. The two initializers
 * call the base unchanged, so the class holds no state of its own.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine.UI;

public class Mode7SymbolGameNewWords : Mode0SymbolGameNewWords {

	/// <summary>
	/// Only the mode index is set here; medal type and score unit are not overridden and come from
	/// the base.
	/// </summary>
	public override int modeIndex {
		get {
			return 507;
		}
	}

	public override Dictionary<string, int> dictNewWords {
		get {
			return base.dictNewWords;
		}
	}

	public override Dictionary<string, bool> dictNewWordsRemain {
		get {
			return base.dictNewWordsRemain;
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

	public override List<string> allWordNamesCurrentLevel {
		get {
			return base.allWordNamesCurrentLevel;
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

	public override List<string> wordNamesCurrentLevelPlusX {
		get {
			return base.wordNamesCurrentLevelPlusX;
		}
	}

	public override void InitWordContainers(){
		base.InitWordContainers ();
	}

	public override void InitWordContainersCurrentLevel(){
		base.InitWordContainersCurrentLevel ();
	}
}
