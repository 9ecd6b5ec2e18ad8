/*
 * Runs the listening mode under index 113 with a Gold medal. Word lists, option positions and both
 * init steps are taken unchanged from Mode0Listening. newScoreUnit is not overridden, so its value
 * comes from the base. Mode12Listening differs only by returning 112.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mode13Listening : Mode0Listening {
    public override int modeIndex { get { return 113;} }
    public override string medalType { get { return "Gold"; } }

    public override List<string[]> words { get { return base.words; } }
    public override List<string> wordNames { get { return base.wordNames; } }

    public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } }
    public override List<string> allWordNamesCurrentLevel { get { return base.allWordNamesCurrentLevel; } }
    public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }

    public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } }

    public override void InitWordContainers () {
        base.InitWordContainers ();
    }

    public override void InitWordContainersCurrentLevel () {
        base.InitWordContainersCurrentLevel ();
    }

    public override List<string> wordNamesCurrentLevelPlusX { get { return base.wordNamesCurrentLevelPlusX; } }
}
