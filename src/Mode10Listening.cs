/*
 * Provides the listening form of mode 10, built on Mode0Listening. It reports modeIndex 110 and
 * medalType "Copper", and every other property and both init methods only forward to the base
 * class.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Ricimi;

public class Mode10Listening : Mode0Listening {

    /// <summary>
    /// 110 rather than 10: the listening classes of this family all use 110, while Mode10 and its
    /// grade and new-words classes use 10.
    /// </summary>
    public override int modeIndex
    {
        get{ return 110; }
    }

    public override string medalType
    {
        get{ return "Copper"; }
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

	/// <summary>
	/// allWordNamesCurrentLevel and positionsOptionButton appear in the listening forms but not in
	/// Mode10, whose layout uses positions and part-word lists instead.
	/// </summary>
	public override List<string> allWordNamesCurrentLevel
    {
        get
        {
            return base.allWordNamesCurrentLevel;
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

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

}
