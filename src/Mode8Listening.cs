/*
 * Listening mode on Mode0Listening with index 108 and medal "Gold". Word lists, the per-level
 * dictionary, option button positions and the PlusX list return the base objects. Both
 * initializers call the base, so the listening flow and its state are defined by Mode0Listening.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class Mode8Listening : Mode0Listening {

	/// <summary>
	/// Mode8ListeningNewWords returns the same 108.
	/// </summary>
	public override int modeIndex {
		get {
			return 108;
		}
	}


	public override string medalType {
		get { 
			return "Gold"; 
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

	public override void InitWordContainers(){
		base.InitWordContainers ();
	}

	/// <summary>
	/// Does no per-level work beyond the base.
	/// </summary>
	public override void InitWordContainersCurrentLevel(){
		base.InitWordContainersCurrentLevel ();
	}

	public override List<string> wordNamesCurrentLevelPlusX {
		get {
			return base.wordNamesCurrentLevelPlusX;
		}
	}
}
