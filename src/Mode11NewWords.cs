/*
 * New-words game for mode index 11, the same index as Mode11. Apart from modeIndex, each container
 * property and InitWordContainers returns or calls Mode0NewWords. splitedRandomWords also has a
 * setter that writes straight through to the base.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;

public class Mode11NewWords : Mode0NewWords {
	
	public Mode11NewWords()
	{
		
	}
	
	public override int modeIndex {
		get {return 11;}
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
	
	public override Dictionary<string, bool> dictWordNamesCurrentLevel 
	{
		get {return base.dictWordNamesCurrentLevel;}
	}
	
	public override List<List<Vector2>> positions
	{
		get {return base.positions;}
	}
	
	public override List<GameObject> partWordImages 
	{
		get {return base.partWordImages;}
	}
	
	public override List<GameObject> partWordButtons 
	{
		get {return base.partWordButtons;}
	}

	public override void InitWordContainers() 
	{	
		// Loading runs in Mode0NewWords with index 11.
		base.InitWordContainers();
	}
	
	public override List<string> wordNamesCurrentLevelPlusX
	{
		get {return base.wordNamesCurrentLevelPlusX;}
	}
	
	public override List<List<string>> splitedRandomWords
	{
		get {return base.splitedRandomWords;}
		// Assignment goes to the base storage, so Mode0NewWords sees the new list.
		set {base.splitedRandomWords = value;}
	}
}
