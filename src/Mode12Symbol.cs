/*
 * Runs the symbol mode as index 412 with a Gold medal; words, word names, the symbol dictionary
 * and container setup all come unchanged from Mode0Symbol.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class Mode12Symbol : Mode0Symbol {
    public override int modeIndex { get { return 412;} }
    public override string medalType { get { return "Gold"; } }

    public override List<string[]> words { get { return base.words; } }
    public override List<string> wordNames { get { return base.wordNames; } }
    public override Dictionary<string, string> dictSymbols { get { return base.dictSymbols; } }

    public override void InitWordContainers () {
        base.InitWordContainers ();
    }
}
