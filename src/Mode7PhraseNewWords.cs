/*
 * New-words phrase mode that reports mode index 207, the same value as Mode7Phrase, and otherwise
 * defers fully to Mode0PhraseNewWords. The new-word dictionaries, word lists and option button
 * collections all return the base instances. The class declares no fields, so it holds no state of
 * its own.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine.UI;

public class Mode7PhraseNewWords : Mode0PhraseNewWords {

	public override int modeIndex{ 
		get { 
			return 207; 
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

	/// <summary>
	/// Only forwards to the base, so callers get the Mode0PhraseNewWords container setup unchanged.
	/// </summary>
	public override void InitWordContainers(){
		base.InitWordContainers ();
	}
}
