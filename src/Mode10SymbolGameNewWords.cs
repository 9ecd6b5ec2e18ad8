/*
 * Symbol new-words game for mode index 510, the same index as the Mode10SymbolGameGrade classes.
 * Apart from modeIndex, each property and init method here returns or calls the
 * Mode0SymbolGameNewWords member, so containers, grouping and level setup all come from that base.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class Mode10SymbolGameNewWords : Mode0SymbolGameNewWords {
	
	public Mode10SymbolGameNewWords()
	{
		
	}
	
	/// <summary>
	/// 510 % 100 is 10, the same remainder the grade new-words class uses to look up its degree.
	/// </summary>
	public override int modeIndex {
		get {return 510;}
	}

	public override Dictionary<string, int> dictNewWords 
	{
		get {return base.dictNewWords;}
	}
	
	public override Dictionary<string, bool> dictNewWordsRemain 
	{
		get {return base.dictNewWordsRemain;}
	}

	public override List<string[]> words 
	{
		get {return base.words;}
	}
	
	public override List<string> wordNames 
	{
		get {return base.wordNames;}
	}
	
	public override List<string> wordNamesCurrentLevel 
	{
		get {return base.wordNamesCurrentLevel;}
	}
	
	public override List<string> allWordNamesCurrentLevel 
	{
		get {return base.allWordNamesCurrentLevel;}
	}
	
	public override Dictionary<string, bool> dictWordNamesCurrentLevel 
	{
		get {return base.dictWordNamesCurrentLevel;}
	}
	
	public override List<Vector2> positionsOptionButton 
	{
		get {return base.positionsOptionButton;}
	}
	
	public override List<GameObject> optionButtons 
	{
		get {return base.optionButtons;}
	}
	
	public override List<string> wordNamesCurrentLevelPlusX
	{
		get {return base.wordNamesCurrentLevelPlusX;}
	}
	
	public override void InitWordContainers() 
	{
        // Loading comes entirely from Mode0SymbolGameNewWords; only the mode index is changed
        // here.
        base.InitWordContainers();
	}

	public override void InitWordContainersCurrentLevel()
	{
		base.InitWordContainersCurrentLevel();
	}
}
