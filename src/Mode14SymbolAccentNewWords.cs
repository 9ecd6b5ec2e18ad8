/*
 * New-words symbol-accent variant that reports modeIndex 614 through an expression-bodied getter,
 * giving the same constant as the block form used elsewhere. It otherwise matches
 * Mode13SymbolAccentNewWords. Its new-word dictionaries, word lists, option positions and buttons,
 * and both container-init methods forward to Mode0SymbolAccentNewWords, and the medal type and
 * score unit stay with the base.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode14SymbolAccentNewWords : Mode0SymbolAccentNewWords
{
    public override int modeIndex => 614;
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
