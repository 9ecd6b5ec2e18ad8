/*
 * Uses index 112, the same as Mode12Listening, for the listening new-words screen and otherwise
 * inherits Mode0ListeningNewWords unchanged. Only InitWordContainers is overridden, and it is a
 * plain base call. InitWordContainersCurrentLevel, medalType and newScoreUnit therefore all come
 * from the base class.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mode12ListeningNewWords : Mode0ListeningNewWords {

    public override int modeIndex { get { return 112;} }

	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } } 
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

    public override List<string[]> words { get { return base.words; } }
    public override List<string> wordNames { get { return base.wordNames; } }
    public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } }
    public override List<string> allWordNamesCurrentLevel { get { return base.allWordNamesCurrentLevel; } }
    public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }

    public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } }
    public override List<string> wordNamesCurrentLevelPlusX { get { return base.wordNamesCurrentLevelPlusX; } }
	
	public override void InitWordContainers () {
		base.InitWordContainers ();
	}
}
