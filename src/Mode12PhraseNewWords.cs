/*
 * Gives the phrase new-words screen index 212, shared with Mode12Phrase, and keeps the
 * Mode0PhraseNewWords behaviour otherwise. Properties forward to the base. InitWordContainers is
 * overridden as a plain base call, while InitWordContainersCurrentLevel, medalType and
 * newScoreUnit are left to the base.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mode12PhraseNewWords : Mode0PhraseNewWords {

    public override int modeIndex { get { return 212;} }

	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } } 
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

    public override List<string[]> words { get { return base.words; } }
    public override List<string> wordNames { get { return base.wordNames; } }
    public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } }
    public override List<string> allWordNamesCurrentLevel { get { return base.allWordNamesCurrentLevel; } }
    public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }

    public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } }
    public override List<GameObject> optionButtons { get { return base.optionButtons; } }

    public override void InitWordContainers () {
		base.InitWordContainers ();
	}
}
