/*
 * Symbol mode 411 with a Gold medal; words, wordNames, dictSymbols and InitWordContainers all come
 * from Mode0Symbol.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class Mode11Symbol : Mode0Symbol {
	
	public Mode11Symbol()
	{
		
	}
	
	public override int modeIndex {
		get {return 411;}
	}
	
	public override string medalType {
		get {return "Gold";}
	}
	
	public override List<string[]> words
	{
		get {return base.words;}
	}
	
	public override List<string> wordNames
	{
		get {return base.wordNames;}
	}
	
	public override Dictionary<string, string> dictSymbols
	{
		get {return base.dictSymbols;}
	}
	
	public override void InitWordContainers()
	{
		base.InitWordContainers();
	}
}
