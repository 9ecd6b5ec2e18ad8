/*
 * Phrase game for mode index 211 with a Gold medal. Every other member returns the Mode0Phrase
 * storage, and no init method is overridden here.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;

public class Mode11Phrase : Mode0Phrase {

	public Mode11Phrase()
	{
		
	}

	public override int modeIndex {
		// 211 % 100 is 11, matching the other Mode11 classes.
		get {return 211;}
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
}
