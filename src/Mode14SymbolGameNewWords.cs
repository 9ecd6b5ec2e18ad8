/*
 * New-words variant of the symbol game, sharing modeIndex 514 with Mode14SymbolGame and otherwise
 * matching Mode13SymbolGameNewWords. It exposes option-button positions and a flat optionButtons
 * list rather than nested grids. It leaves medalType and newScoreUnit to Mode0SymbolGameNewWords.
 * Every listed member and both container-init methods forward to the base unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode14SymbolGameNewWords : Mode0SymbolGameNewWords
{
    public override int modeIndex { get { return 514; } }

    #region others

    public override Dictionary<string, int> dictNewWords => base.dictNewWords;
    public override Dictionary<string, bool> dictNewWordsRemain => base.dictNewWordsRemain;

    public override List<string[]> words => base.words;

    public override List<string> wordNames => base.wordNames;

    public override List<string> wordNamesCurrentLevel => base.wordNamesCurrentLevel;

    public override List<string> allWordNamesCurrentLevel => base.allWordNamesCurrentLevel;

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
