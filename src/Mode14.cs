/*
 * Word mode that reports modeIndex 14, a Gold medal type and a newScoreUnit of 30. Its word lists,
 * per-level dictionary, nested position grid, part-word images and buttons, and both
 * container-init methods forward to Mode0.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode14 : Mode0
{
    public override int modeIndex { get { return 14; } }

    public override string medalType { get { return "Gold"; } }

    public override int newScoreUnit { get { return 30; } }
    #region others
    public override List<string[]> words => base.words;

    public override List<string> wordNames => base.wordNames;

    public override List<string> wordNamesCurrentLevel => base.wordNamesCurrentLevel;

    public override Dictionary<string, bool> dictWordNamesCurrentLevel => base.dictWordNamesCurrentLevel;

    public override List<string> wordNamesCurrentLevelPlusX => base.wordNamesCurrentLevelPlusX;

    public override List<List<Vector2>> positions => base.positions;

    public override List<GameObject> partWordImages => base.partWordImages;

    public override List<GameObject> partWordButtons => base.partWordButtons;

    /// <summary>
    /// The one read-write member here: reads go to the base getter and assignments to the base
    /// setter.
    /// </summary>
    public override List<List<string>> splitedRandomWords { get => base.splitedRandomWords; set => base.splitedRandomWords = value; }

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
