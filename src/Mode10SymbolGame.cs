/*
 * Provides the symbol game form of mode 10 over Mode0SymbolGame, fixing modeIndex 510, medalType
 * "Copper" and newScoreUnit 10. Its word lists, symbol lists, positions, button grid and both init
 * methods forward to the base.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Ricimi;

public class Mode10SymbolGame : Mode0SymbolGame {

    /// <summary>
    /// 510 sits between the symbol form's 410 and the accent form's 610 in this family.
    /// </summary>
    public override int modeIndex
    {
        get{ return 510; }
    }

    public override string medalType
    {
        get{ return "Copper"; }
    }

    public override int newScoreUnit
    {
        get{ return 10; }
    }

    public override List<string[]> words
    {
        get
        {
            return base.words;
        }
    }

	public override List<string> wordNames
    {
        get
        {
            return base.wordNames;
        }
    }

    public override List<string> wordNamesCurrentLevel
    {
        get
        {
            return base.wordNamesCurrentLevel;
        }
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel
    {
        get
        {
            return base.dictWordNamesCurrentLevel;
        }
    }

    public override List<List<Vector2>> positions
    {
        get
        {
            return base.positions;
        }
    }

    /// <summary>
    /// dictSymbolsCurrentLevel and allSymbolsCurrentLevel come from the base; Mode10Symbol exposes
    /// only the full dictSymbols.
    /// </summary>
    public override Dictionary<string, string> dictSymbolsCurrentLevel
    {
        get
        {
            return base.dictSymbolsCurrentLevel;
        }
    }

    public override List<string> allSymbolsCurrentLevel
    {
        get
        {
            return base.allSymbolsCurrentLevel;
        }
    }

    /// <summary>
    /// buttons is a list of lists here, where the option-button forms use a flat optionButtons
    /// list.
    /// </summary>
    public override List<List<GameObject>> buttons
    {
        get
        {
            return base.buttons;
        }
    }


    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
