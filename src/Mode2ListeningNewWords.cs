/*
 * Derives from Mode0ListeningNewWords and changes only modeIndex, which it fixes at 102. Each
 * other override returns the inherited getter's value or calls the inherited method, so the data
 * and the set-up come from the base class untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mode2ListeningNewWords : Mode0ListeningNewWords
{
	/// <summary>
	/// A constant: every read returns 102, whatever state the object is in.
	/// </summary>
	public override int modeIndex{ get { return 102;} }

	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } }
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

	public override List<string[]> words { get { return base.words; } }
	public override List<string> wordNames { get { return base.wordNames; } }

	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> allWordNamesCurrentLevel {get { return base.allWordNamesCurrentLevel; } }
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } }

	public override void InitWordContainers() {base.InitWordContainers();}
	
	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

}
