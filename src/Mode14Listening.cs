/*
 * Listening mode that reports modeIndex 114 and a Gold medal type, sharing that index with
 * Mode14ListeningNewWords. Its word lists, per-level dictionary, option-button positions and both
 * container-init methods forward to Mode0Listening. Unlike the phrase modes, it overrides no
 * optionButtons list.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode14Listening : Mode0Listening
{
    public override int modeIndex { get { return 114; } }

    public override string medalType { get { return "Gold"; } }

    #region others
    public override List<string[]> words => base.words;

    public override List<string> wordNames => base.wordNames;

    public override List<string> wordNamesCurrentLevel => base.wordNamesCurrentLevel;

    public override List<string> allWordNamesCurrentLevel => base.allWordNamesCurrentLevel;

    public override Dictionary<string, bool> dictWordNamesCurrentLevel => base.dictWordNamesCurrentLevel;

    public override List<Vector2> positionsOptionButton => base.positionsOptionButton;

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }

    public override List<string> wordNamesCurrentLevelPlusX => base.wordNamesCurrentLevelPlusX;
    #endregion
}
