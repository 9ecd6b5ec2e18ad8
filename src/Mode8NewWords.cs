/*
 * New-words form of the index-8 word mode, sharing index 8 with Mode8 and inheriting everything
 * else from Mode0NewWords. Word lists, new-word dictionaries, the position grid, and the part-word
 * images and buttons return the base objects. InitWordContainers calls the base, and
 * InitWordContainersCurrentLevel has no override, so the base version is used.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine.UI;

public class Mode8NewWords : Mode0NewWords {

	public override int modeIndex {
		get {
			return 8;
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

	public override List<List<Vector2>> positions {
		get {
			return base.positions;
		}
	}

	public override List<GameObject> partWordImages {
		get {
			return base.partWordImages;
		}
	}

	public override List<GameObject> partWordButtons {
		get {
			return base.partWordButtons;
		}
	}

	public override void InitWordContainers(){
		base.InitWordContainers ();
	}

	public override List<string> wordNamesCurrentLevelPlusX {
		get {
			return base.wordNamesCurrentLevelPlusX;
		}
	}

	public override List<List<string>> splitedRandomWords {
		get {
			return base.splitedRandomWords;
		}

		// Writable like the same property in Mode8: the setter forwards the assigned value to the
		// base setter.
		set {
			base.splitedRandomWords = value;
		}
	}
}
