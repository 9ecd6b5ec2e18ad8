/*
 * Derives from Mode0Symbol, fixing modeIndex at 402 and medalType at "Silver"; the remaining
 * getters and InitWordContainers forward to the base class unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mode2Symbol : Mode0Symbol
{
	public override int modeIndex{ get { return 402;} }

	public override string medalType { get { return "Silver"; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}

	public override Dictionary<string, string> dictSymbols { get { return base.dictSymbols; } }
	public override void InitWordContainers() {base.InitWordContainers();}
}
