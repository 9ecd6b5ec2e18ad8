/*
 * New-words listening game for mode index 111. Apart from modeIndex, each property and
 * InitWordContainers returns or calls the Mode0ListeningNewWords member. medalType is not
 * overridden here, so it comes from the base.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;

public class Mode11ListeningNewWords : Mode0ListeningNewWords {

	public Mode11ListeningNewWords()
	{
		
	}

	public override int modeIndex {
		// Same index as Mode11Listening, so both listening classes report mode 111.
		get {return 111;}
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
	
	public override List<string> wordNamesCurrentLevelPlusX
	{
		get {return base.wordNamesCurrentLevelPlusX;}
	}

	public override void InitWordContainers()
	{
		// New-word loading runs in Mode0ListeningNewWords with index 111.
		base.InitWordContainers();
	}
}
