/*
 * Symbol-game mode on Mode0SymbolGame with index 508, medal "Gold" and score unit 30. Word lists,
 * the per-level symbol dictionary and symbol list, the nested position grid and the nested button
 * grid all return the base objects. The two initializers only call the base, so every game rule
 * and piece of state lives in Mode0SymbolGame.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Mode8SymbolGame : Mode0SymbolGame {

	public override int modeIndex{ 
		get { 
			return 508; 
		} 
	} 

	public override string medalType { 
		get { 
			return "Gold"; 
		} 
	} 

	public override int newScoreUnit { 
		get { 
			return 30; 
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

	public override List<string> wordNamesCurrentLevel {
		get {
			return base.wordNamesCurrentLevel;
		}
	}

	public override List<string> wordNamesCurrentLevelPlusX {
		get {
			return base.wordNamesCurrentLevelPlusX;
		}
	}

	public override Dictionary<string, bool> dictWordNamesCurrentLevel {
		get {
			return base.dictWordNamesCurrentLevel;
		}
	}

	public override List<List<Vector2>> positions {
		get {
			return base.positions;
		}
	}

	public override Dictionary<string, string> dictSymbolsCurrentLevel {
		get {
			return base.dictSymbolsCurrentLevel;
		}
	}

	public override List<string> allSymbolsCurrentLevel {
		get {
			return base.allSymbolsCurrentLevel;
		}
	}

	public override List<List<GameObject>> buttons {
		get {
			return base.buttons;
		}
	} 

	public override void InitWordContainers(){
		base.InitWordContainers();
	}

	/// <summary>
	/// Changing per-level setup here means changing Mode0SymbolGame, which Mode7SymbolGame also
	/// derives from.
	/// </summary>
	public override void InitWordContainersCurrentLevel(){
		base.InitWordContainersCurrentLevel ();
	}
}
