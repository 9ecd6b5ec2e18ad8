/*
 * Symbol mode that reports modeIndex 413 and a Gold medal type; words, wordNames, dictSymbols and
 * InitWordContainers all forward to Mode0Symbol.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode13Symbol : Mode0Symbol
{
    public override int modeIndex { get { return 413; } }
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
