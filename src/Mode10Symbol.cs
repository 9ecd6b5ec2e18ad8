/*
 * Provides the symbol form of mode 10 over Mode0Symbol, with modeIndex 410 and medalType "Gold";
 * words, wordNames, dictSymbols and InitWordContainers forward to the base.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Ricimi;

public class Mode10Symbol : Mode0Symbol
{
    public override int modeIndex
    {
        get{ return 410; }
    }

    /// <summary>
    /// Gold here, where the other medal-bearing classes of this family report "Copper".
    /// </summary>
    public override string medalType
    {
        get{ return "Gold"; }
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
