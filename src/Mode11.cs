/*
 * Mode 11 variant of Mode0 that awards a Gold medal and uses 30 as newScoreUnit. Every container
 * property and both init methods return or call the Mode0 members, so word loading and per-level
 * setup are inherited unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;

public class Mode11 : Mode0 {
	
	public Mode11()
	{
		
	}
	
	public override int modeIndex {
		get {return 11;}
	}
	
	public override string medalType {
		get {return "Gold";}
	}
	
	public override int newScoreUnit {
		get {return 30;}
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
	
	public override List<string> wordNamesCurrentLevelPlusX
	{
		get {return base.wordNamesCurrentLevelPlusX;}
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
	
	public override List<List<string>> splitedRandomWords
	{
		get {return base.splitedRandomWords;}
		// The setter forwards to the base property, so assigning here replaces the list that Mode0
		// itself reads.
		set {base.splitedRandomWords = value;}
	}
	
	public override void InitWordContainers()
	{
		// Both init methods run the Mode0 versions unchanged, so only the values above differ.
		base.InitWordContainers();
	}
	
	public override void InitWordContainersCurrentLevel()
	{
		base.InitWordContainersCurrentLevel();
	}
}
