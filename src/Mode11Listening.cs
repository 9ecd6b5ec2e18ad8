/*
 * Listening game for mode index 111 with a Gold medal. Each list, dictionary and init override
 * returns or calls Mode0Listening, so the word data and level setup come from that base.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;

public class Mode11Listening : Mode0Listening {
	
	public Mode11Listening()
	{
		
	}
	
	public override int modeIndex {
		// 111 % 100 is 11, the same remainder as Mode11's index 11.
		get {return 111;}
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
	
	public override void InitWordContainers() 
	{	
		// Word and per-level loading run in Mode0Listening with this class's mode index.
		base.InitWordContainers();
	}
	
	public override void InitWordContainersCurrentLevel()
	{
		base.InitWordContainersCurrentLevel();
	}
	
	public override List<string> wordNamesCurrentLevelPlusX
	{
		get {return base.wordNamesCurrentLevelPlusX;}
	}
}
