/*
 * New-words listening mode reporting index 108, like Mode8Listening, with every collection taken
 * from Mode0ListeningNewWords. The new-word dictionaries, word lists, option positions and the
 * PlusX list are base objects. InitWordContainers only calls the base, and
 * InitWordContainersCurrentLevel is not overridden here at all, so the base version is used
 * directly.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine.UI;

public class Mode8ListeningNewWords : Mode0ListeningNewWords {

	public override int modeIndex {
		get {
			return 108;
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

	public override List<string> wordNamesCurrentLevelPlusX {
		get {
			return base.wordNamesCurrentLevelPlusX;
		}
	}

	/// <summary>
	/// Calls the base and does nothing else.
	/// </summary>
	public override void InitWordContainers(){
		base.InitWordContainers ();
	}
}
