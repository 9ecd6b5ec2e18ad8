/*
 * Defines a Mode0Symbol variant with mode index 406 and medal type "Gold". Its word lists, symbol
 * dictionary and InitWordContainers all forward to Mode0Symbol unchanged.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Mode6Symbol : Mode0Symbol
{
    public override int modeIndex { get { return 406; } }

    public override string medalType
    {
        get
        {
            return "Gold";
        }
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

    /// <summary>
    /// Yields the base symbol dictionary as is, with no copy made here.
    /// </summary>
    public override Dictionary<string, string> dictSymbols
    {
        get
        {
            return base.dictSymbols;
        }
    }

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }
}
