/*
 * Places the phrase mode at index 213 with a Gold medal; word lists, option positions and option
 * buttons are the base values from Mode0Phrase. No init method is overridden, so container setup
 * is the base one. Mode12Phrase differs only in returning 212.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mode13Phrase : Mode0Phrase {
    public override int modeIndex { get { return 213;} }
    public override string medalType { get { return "Gold"; } }

    public override List<string[]> words { get { return base.words; } }
    public override List<string> wordNames { get { return base.wordNames; } }
    public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } }
    public override List<string> allWordNamesCurrentLevel { get { return base.allWordNamesCurrentLevel; } }
    public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }

    public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } }
    public override List<GameObject> optionButtons { get { return base.optionButtons; } }
}
