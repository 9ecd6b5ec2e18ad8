/*
 * Word mode derived from Mode0 with index 9, medal "Gold" and score unit 30. Word lists, the
 * current-level dictionary, the position grid, and the part-word images and buttons all return the
 * base objects. Both initializers call the base, so gameplay and state come entirely from Mode0.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class Mode9 : Mode0 {

	public override int modeIndex{ 
		get { 
			return 9; 
		} 
	} 

	public override string medalType { 
		get { 
			return "Gold"; 
		} 
	} 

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

	public override Dictionary<string, bool> dictWordNamesCurrentLevel {
		get {
			return base.dictWordNamesCurrentLevel;
		}
	}

	public override List<string> wordNamesCurrentLevelPlusX {
		get {
			return base.wordNamesCurrentLevelPlusX;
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

	public override List<List<string>> splitedRandomWords {
		get {
			return base.splitedRandomWords;
		}

		// The only writable property here: the setter hands the value to the base setter, so reads
		// and writes both go through Mode0.
		set {
			base.splitedRandomWords = value;
		}
	}

	public override void InitWordContainers(){
		base.InitWordContainers();
	}

	public override void InitWordContainersCurrentLevel(){
		base.InitWordContainersCurrentLevel ();
	}
}
