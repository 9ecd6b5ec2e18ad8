/*
 * Serves the symbol exercise as mode 401 with a copper medal, while the words, word names, symbol
 * dictionary and InitWordContainers all come straight from Mode0Symbol.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using ModelBinding;
using DG.Tweening;

public class Mode1Symbol : Mode0Symbol 
{
    /// <summary>
    /// Mode1SymbolGrade reports the same 401.
    /// </summary>
    public override int modeIndex
    {
        get
        {
            return 401;
        }
    }

    public override string medalType
    {
        get
        {
            return "Copper";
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

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }
}
