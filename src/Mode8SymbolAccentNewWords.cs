/*
 * New-words accent-symbol mode that returns index 608, matching Mode8SymbolAccent, and defers
 * everything else to Mode0SymbolAccentNewWords. The new-word dictionaries, word lists, option
 * buttons and the PlusX list are the base objects. Both initializers just call the base, so the
 * class holds no state or logic of its own.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine.UI;

public class Mode8SymbolAccentNewWords : Mode0SymbolAccentNewWords {

	/// <summary>
	/// No medalType or newScoreUnit override exists here, unlike Mode8SymbolAccent, so those values
	/// come from the base.
	/// </summary>
	public override int modeIndex {
		get {
			return 608;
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
