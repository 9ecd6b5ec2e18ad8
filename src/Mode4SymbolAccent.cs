/*
 * Specialises Mode0SymbolAccent with mode index 604, a "Gold" medal type and a new-score unit of
 * 30. The word lists, level dictionary, option-button positions, option buttons and phonogram list
 * each return the base member, and both initialisation methods just call the base. Only these
 * three constants change behaviour. Mode4SymbolAccentNewWords shares index 604.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mode4SymbolAccent : Mode0SymbolAccent
{
    public override int modeIndex { get { return 604; } }
    public override string medalType { get { return "Gold"; } }
    /// <summary>
    /// Returns 30 on each call, replacing the parent's unit; the same value appears in Mode4,
    /// Mode4SymbolGame and Mode5.
    /// </summary>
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
