/*
 * Configures a Mode0 variant with mode index 5, a "Gold" medal type and a new-score unit of 30,
 * the same medal and unit as Mode4. Its word, level, position, part-word and split-word containers
 * and both initialisation methods only forward to the base. The parent keeps all state and logic,
 * and only these constants differ. Mode5NewWords reports the same index.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class Mode5 : Mode0
{
    /// <summary>
    /// Shared with Mode5NewWords, so the pair reports one index.
    /// </summary>
    public override int modeIndex { get { return 5; } }
    public override string medalType { get { return "Gold"; } }
    public override int newScoreUnit { get { return 30; } }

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

    public override Dictionary<string, bool> dictWordNamesCurrentLevel
    {
        get
        {
            return base.dictWordNamesCurrentLevel;
        }
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    public override List<List<Vector2>> positions
    {
        get
        {
            return base.positions;
        }
    }

    public override List<GameObject> partWordImages
    {
        get
        {
            return base.partWordImages;
        }
    }

    public override List<GameObject> partWordButtons
    {
        get
        {
            return base.partWordButtons;
        }
    }

    public override List<List<string>> splitedRandomWords
    {
        get
        {
            return base.splitedRandomWords;
        }

        // Assignments pass straight to the base setter, matching the getter.
        set
        {
            base.splitedRandomWords = value;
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
