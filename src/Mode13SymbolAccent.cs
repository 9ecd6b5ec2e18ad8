/*
 * Symbol-accent mode that reports modeIndex 613, a Gold medal type and a newScoreUnit of 30. Its
 * word lists, per-level dictionary, option-button positions and buttons, phonograms, and both
 * container-init methods all forward to Mode0SymbolAccent. Its data and setup order are therefore
 * the base class's. The new-words variant of this mode reports the same 613.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode13SymbolAccent : Mode0SymbolAccent
{

    public override int modeIndex { get { return 613; } }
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
