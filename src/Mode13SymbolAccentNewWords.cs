/*
 * New-words variant of the symbol-accent mode, reporting the same modeIndex 613 as
 * Mode13SymbolAccent. Unlike that class it overrides neither medalType nor newScoreUnit, so both
 * come from Mode0SymbolAccentNewWords. The new-word dictionaries, word lists, option positions and
 * buttons, and both container-init methods forward to the base unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode13SymbolAccentNewWords : Mode0SymbolAccentNewWords
{
    public override int modeIndex { get { return 613; } }
    #region others

    public override Dictionary<string, int> dictNewWords => base.dictNewWords;
    public override Dictionary<string, bool> dictNewWordsRemain => base.dictNewWordsRemain;

    public override List<string[]> words => base.words;

    public override List<string> wordNames => base.wordNames;

    public override List<string> wordNamesCurrentLevel => base.wordNamesCurrentLevel;

    public override Dictionary<string, bool> dictWordNamesCurrentLevel => base.dictWordNamesCurrentLevel;

    public override List<Vector2> positionsOptionButton => base.positionsOptionButton;

    public override List<GameObject> optionButtons => base.optionButtons;

    public override List<string> wordNamesCurrentLevelPlusX => base.wordNamesCurrentLevelPlusX;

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
