/*
 * Symbol mode with index 407 and a "Gold" medal; words, word names and the symbol dictionary come
 * straight from Mode0Symbol, and InitWordContainers just calls the base.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Mode7Symbol : Mode0Symbol {

	public override int modeIndex{ 
		get { 
			return 407; 
		} 
	} 

	public override string medalType { 
		get { 
			return "Gold"; 
		} 
	}

	public override List<string[]> words {
		get {
			return base.words;
		}
	}

	public override List<string> wordNames {
		get {
			return base.wordNames;
		}
	}

	public override Dictionary<string, string> dictSymbols {
		get {
			return base.dictSymbols;
		}
	}

	public override void InitWordContainers(){
		base.InitWordContainers ();
	}
}
