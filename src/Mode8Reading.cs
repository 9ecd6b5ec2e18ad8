/*
 * Reading mode with index 308 and medal "Gold" that reuses every Mode0Reading collection. It
 * overrides only answer loading, which parses the answers out of the current question text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class Mode8Reading : Mode0Reading{

	public override int modeIndex{ 
		get { 
			return 308; 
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

	public override List<string> degreeWordNames {
		get {
			return base.degreeWordNames;
		}
	}

	public override List<string> readings {
		get {
			return base.readings;
		}
	}

	public override List<string> questionsCurrentLevel {
		get {
			return base.questionsCurrentLevel;
		}
	}

	public override List<string> answersCurrentLevel {
		get {
			return base.answersCurrentLevel;
		}
	}

	public override List<string> readingWordsCurrentLevel {
		get {
			return base.readingWordsCurrentLevel;
		}
	}

	public override List<string> allReadingWordsCurrentLevel {
		get {
			return base.allReadingWordsCurrentLevel;
		}
	}

	public override List<string> answerOptionsCurrentIndex {
		get {
			return base.answerOptionsCurrentIndex;
		}
	}

	public override Dictionary<string, bool> dictAnswersCurrentIndex {
		get {
			return base.dictAnswersCurrentIndex;
		}
	}

	public override void InitWordContainers(){
		base.InitWordContainers ();
	}

	public override void InitAnswersCurrentLevel(){
		// Cleared first so that answers from an earlier level do not remain.
		answersCurrentLevel.Clear ();
		// Each run of capital letters A to K counts as one answer, so "答案 1.B 2.AC" yields "B" and
		// "AC". Any other such capitals after the marker are also captured.
		Regex reg = new Regex (@"[A-K]+");
		// The text must contain the marker 答案; otherwise IndexOf gives -1 and Substring throws.
		// The slice keeps the marker and everything after it.
		string temp = currentReadingQuestions.Substring (currentReadingQuestions.IndexOf ("答案")).Trim ();
		MatchCollection matches = reg.Matches (temp);
		for (int i = 0; i < matches.Count; i++) {
			answersCurrentLevel.Add (matches [i].Value);
		}
	}
}
