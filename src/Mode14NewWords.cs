/*
 * New-words variant of the word mode, with modeIndex 14 like Mode14 and no medalType or
 * newScoreUnit override. Its dictionaries, word lists, position grid, part-word images and
 * buttons, and InitWordContainers all forward to Mode0NewWords. It has no
 * InitWordContainersCurrentLevel override.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode14NewWords : Mode0NewWords
{
    public override int modeIndex { get { return 14; } }
    #region others
    public override Dictionary<string, int> dictNewWords => base.dictNewWords;
    public override Dictionary<string, bool> dictNewWordsRemain => base.dictNewWordsRemain;

    public override List<string[]> words => base.words;

    public override List<string> wordNames => base.wordNames;

    public override List<string> wordNamesCurrentLevel => base.wordNamesCurrentLevel;

    public override Dictionary<string, bool> dictWordNamesCurrentLevel => base.dictWordNamesCurrentLevel;




    public override List<List<Vector2>> positions => base.positions;

    public override List<GameObject> partWordImages => base.partWordImages;

    public override List<GameObject> partWordButtons => base.partWordButtons;

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override List<string> wordNamesCurrentLevelPlusX => base.wordNamesCurrentLevelPlusX;

    /// <summary>
    /// As in Mode14, reads and assignments both pass straight to the base property.
    /// </summary>
    public override List<List<string>> splitedRandomWords { get => base.splitedRandomWords; set => base.splitedRandomWords = value; }
    #endregion
}
