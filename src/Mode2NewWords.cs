/*
 * Derives from Mode0NewWords with modeIndex fixed at 2, and every other member passes straight
 * through to the inherited implementation. That includes the splitedRandomWords setter, so an
 * assignment goes through the inherited setter and a later read is answered by the inherited
 * getter.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mode2NewWords : Mode0NewWords
{
	/// <summary>
	/// Returns 2, not the 102 of Mode2ListeningNewWords, so these two new-word modes report
	/// different numbers.
	/// </summary>
	public override int modeIndex{ get { return 2;} }

	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } }
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

	public override List<string[]> words { get { return base.words; } }
	public override List<string> wordNames { get { return base.wordNames; } }
	
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<List<Vector2>> positions { get { return base.positions; } }

	public override List<GameObject> partWordImages { get { return base.partWordImages; } }
	public override List<GameObject> partWordButtons { get { return base.partWordButtons; } }
	/// <summary>
	/// Only forwards to the base set-up, so any change to how the containers are filled belongs in
	/// the inherited method.
	/// </summary>
	public override void InitWordContainers() {base.InitWordContainers();}

	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

	public override List<List<string>> splitedRandomWords { get { return base.splitedRandomWords; } set { base.splitedRandomWords = value; } }
}
