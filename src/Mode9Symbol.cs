/*
 * Sets up the gold-medal symbol mode with index 409 on top of Mode0Symbol. words, wordNames and
 * dictSymbols are the base instances, and InitWordContainers forwards to the base.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class Mode9Symbol : Mode0Symbol
{
    public override int modeIndex
    {
        get
        {
            return 409;
        }
    }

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

    public override Dictionary<string, string> dictSymbols
    {
        get
        {
            return base.dictSymbols;
        }
    }

    /// <summary>
    /// Pure forward; the symbol lookup is filled by whatever the base load does.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }
}
