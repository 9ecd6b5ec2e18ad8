/*
 * Subclass of Mode0Phrase that changes only two values: mode index 207 and medal type "Gold". Each
 * list, dictionary and button property returns the base value, so word data, level containers and
 * option buttons all come from Mode0Phrase.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Mode7Phrase : Mode0Phrase{

	/// <summary>
	/// Mode7PhraseNewWords returns the same 207.
	/// </summary>
	public override int modeIndex{ 
		get { 
			return 207; 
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

	public override List<GameObject> optionButtons {
		get {
			return base.optionButtons;
		}
	}
}
