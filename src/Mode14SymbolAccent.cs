/*
 * Symbol-accent mode that reports modeIndex 614, shared with Mode14SymbolAccentNewWords, plus a
 * Gold medal type and a newScoreUnit of 30. Apart from the index it matches Mode13SymbolAccent.
 * Its word lists, per-level dictionary, option positions and buttons, phonograms, and both
 * container-init methods forward to Mode0SymbolAccent, so behaviour and call order are the base's.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode14SymbolAccent : Mode0SymbolAccent
{

    public override int modeIndex { get { return 614; } }
    public override string medalType { get { return "Gold"; } }

    public override int newScoreUnit { get { return 30; } }
    #region others
    public override List<string[]> words => base.words;

    public override List<string> wordNames => base.wordNames;

    public override List<string> wordNamesCurrentLevel => base.wordNamesCurrentLevel;

    public override List<string> wordNamesCurrentLevelPlusX => base.wordNamesCurrentLevelPlusX;

    public override Dictionary<string, bool> dictWordNamesCurrentLevel => base.dictWordNamesCurrentLevel;

    public override List<Vector2> positionsOptionButton => base.positionsOptionButton;

    public override List<GameObject> optionButtons => base.optionButtons;

    public override List<string> phonograms => base.phonograms;

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
    #endregion
}
