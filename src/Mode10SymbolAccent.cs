/*
 * Provides the accent form of mode 10 over Mode0SymbolAccent, fixing modeIndex 610, medalType
 * "Copper" and newScoreUnit 10. The word lists, option-button lists, phonograms and both init
 * methods forward to the base.
 */
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Ricimi;

public class Mode10SymbolAccent : Mode0SymbolAccent {

    /// <summary>
    /// 610 is shared with Mode10SymbolAccentNewWords, so both accent forms report the same mode
    /// number.
    /// </summary>
    public override int modeIndex
    {
        get{ return 610; }
    }

    public override string medalType
    {
        get{ return "Copper"; }
    }

    /// <summary>
    /// Score unit 10, as in Mode10 and Mode10SymbolGame.
    /// </summary>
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

    public override List<Vector2> positionsOptionButton
    {
        get
        {
            return base.positionsOptionButton;
        }
    }

    public override List<GameObject> optionButtons
    {
        get
        {
            return base.optionButtons;
        }
    }

    /// <summary>
    /// Among the classes here, only this accent form exposes phonograms; its contents come from the
    /// base.
    /// </summary>
    public override List<string> phonograms
    {
        get
        {
            return base.phonograms;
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
