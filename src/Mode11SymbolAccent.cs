/*
 * Symbol accent game for mode index 611 with a Gold medal and a newScoreUnit of 30. Each container
 * property, including phonograms, and both init methods return or call Mode0SymbolAccent, so
 * loading and level setup are inherited.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;

public class Mode11SymbolAccent : Mode0SymbolAccent {

	public Mode11SymbolAccent()
	{
		
	}
	
	public override int modeIndex {
		get {return 611;}
	}
	
	public override string medalType {
		get {return "Gold";}
	}
	
	public override int newScoreUnit {
		// Same score unit as Mode11.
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
	
	public override List<string> wordNamesCurrentLevelPlusX 
	{
		get {return base.wordNamesCurrentLevelPlusX;}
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
	
	public override List<string> phonograms 
	{
		get {return base.phonograms;}
	}
	
	public override void InitWordContainers() 
	{	
		base.InitWordContainers();
	}
	
	public override void InitWordContainersCurrentLevel()
	{
		// Per-level setup runs in Mode0SymbolAccent with index 611.
		base.InitWordContainersCurrentLevel();
	}
}
