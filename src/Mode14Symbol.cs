/*
 * Symbol mode that reports modeIndex 414 and a Gold medal type. Apart from that index it matches
 * Mode13Symbol, with words, wordNames, dictSymbols and InitWordContainers all forwarding to
 * Mode0Symbol.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode14Symbol : Mode0Symbol
{
    public override int modeIndex { get { return 414; } }
    public override string medalType { get { return "Gold"; } }
    #region others
    public override List<string[]> words => base.words;

    public override List<string> wordNames => base.wordNames;

    public override Dictionary<string, string> dictSymbols => base.dictSymbols;

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }
    #endregion
}
