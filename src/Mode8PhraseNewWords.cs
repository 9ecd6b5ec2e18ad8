/*
 * New-words phrase mode with index 208, the same as Mode8Phrase, built on Mode0PhraseNewWords. The
 * new-word dictionaries, word lists, and the option button positions and objects all return the
 * base instances. It has none of the sentence overrides found in Mode8Phrase, so it keeps the base
 * behavior there.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine.UI;

public class Mode8PhraseNewWords : Mode0PhraseNewWords {

	public override int modeIndex {
		get {
			return 208;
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
	/// Only calls the base container setup.
	/// </summary>
	public override void InitWordContainers(){
		base.InitWordContainers ();
	}
}
