/*
 * Word mode that reports modeIndex 15, a Gold medal type and a newScoreUnit of 10, a third of the
 * 30 that Mode14 reports. It overrides the same members as Mode14: word lists, per-level
 * dictionary, position grid, part-word images and buttons, the read-write splitedRandomWords, and
 * both container-init methods. Each of these forwards to Mode0.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mode15 : Mode0
{
    public override int modeIndex { get { return 15; } }
    public override string medalType { get { return "Gold"; } }

    public override int newScoreUnit { get { return 10; } }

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
    /// Both the getter and the setter go to the base property, so this class keeps no copy of its
    /// own.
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
