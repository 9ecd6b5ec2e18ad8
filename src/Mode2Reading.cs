/*
 * Derives from Mode0Reading and overrides modeIndex with 302 and medalType with "Silver". The
 * reading, question, answer and option getters and InitWordContainers only forward to the
 * inherited ones, so their contents and the order in which they are filled are set by the base
 * class.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mode2Reading : Mode0Reading
{
	public override int modeIndex{ get { return 302;} }

	/// <summary>
	/// Returns the same literal as every other Mode2 class here that overrides medalType.
	/// </summary>
	public override string medalType { get { return "Silver"; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}
	public override List<string> degreeWordNames {get { return base.degreeWordNames; }}

	public override List<string> readings { get { return base.readings; } }

	public override List<string> questionsCurrentLevel { get { return base.questionsCurrentLevel; } }
	public override List<string> answersCurrentLevel { get { return base.answersCurrentLevel; } }
	
	public override List<string> readingWordsCurrentLevel { get { return base.readingWordsCurrentLevel; } }
	public override List<string> allReadingWordsCurrentLevel { get { return base.allReadingWordsCurrentLevel; } }

	public override List<string> answerOptionsCurrentIndex { get { return base.answerOptionsCurrentIndex; } }
	public override Dictionary<string, bool> dictAnswersCurrentIndex {get { return base.dictAnswersCurrentIndex; }}
	public override void InitWordContainers (){base.InitWordContainers();}
}
