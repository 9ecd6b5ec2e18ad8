/*
 * Reading-mode subclass of Mode0Reading that fixes mode index 307 and medal type "Gold". Every
 * reading, question, answer and option collection returns the base property, so question data,
 * answer lists and option state all come from Mode0Reading. Unlike Mode8Reading, it keeps the base
 * InitAnswersCurrentLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Mode7Reading : Mode0Reading{

	public override int modeIndex{ 
		get { 
			return 307; 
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

	/// <summary>
	/// The override adds nothing and the base setup runs as is, so changes to container setup
	/// belong in Mode0Reading.
	/// </summary>
	public override void InitWordContainers(){
		base.InitWordContainers ();
	}
}
