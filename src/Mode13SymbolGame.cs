/*
 * Symbol game that reports modeIndex 513, a Gold medal type and a newScoreUnit of 30. Each
 * collection it exposes simply returns the Mode0SymbolGame member: the word lists, the per-level
 * symbol dictionary and symbol list, and the nested position and button grids. Both container-init
 * methods only call the base, so layout and setup are the base class's.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode13SymbolGame : Mode0SymbolGame
{
    public override int modeIndex { get { return 513; } }
    public override string medalType { get { return "Gold"; } }

    public override int newScoreUnit { get { return 30; } }
    #region others
    public override List<string[]> words => base.words;

    public override List<string> wordNames => base.wordNames;

    public override List<string> wordNamesCurrentLevel => base.wordNamesCurrentLevel;
    public override List<string> wordNamesCurrentLevelPlusX => base.wordNamesCurrentLevelPlusX;

    public override Dictionary<string, bool> dictWordNamesCurrentLevel => base.dictWordNamesCurrentLevel;

    public override List<List<Vector2>> positions => base.positions;

    public override Dictionary<string, string> dictSymbolsCurrentLevel => base.dictSymbolsCurrentLevel;

    public override List<string> allSymbolsCurrentLevel => base.allSymbolsCurrentLevel;

    public override List<List<GameObject>> buttons => base.buttons;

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
