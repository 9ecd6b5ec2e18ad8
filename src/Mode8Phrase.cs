/*
 * Phrase mode with index 208 and medal "Gold" that reuses every Mode0Phrase collection but changes
 * how sentences become display text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class Mode8Phrase : Mode0Phrase{

	public override int modeIndex{ 
		get { 
			return 208; 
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

	/// <summary>
	/// Takes the sentence from the base GetSentence and turns each "|" into a line break, so
	/// "Hi.|Bye." shows as the two lines "Hi." and "Bye.".
	/// </summary>
	public override string GetSentenceText(string phrase){
		string sentence = GetSentence (phrase).Replace ("|", "\n");
		return sentence;
	}

	/// <summary>
	/// Returns the sentence untouched and ignores word, so no formatting is applied to the target
	/// word in this mode.
	/// </summary>
	public override string GetFormattedSentence(string sentence, string word){
		return sentence;
	}
}
