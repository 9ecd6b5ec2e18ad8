/*
 * A copper-medal mode built on Mode0 that awards 10 per scoring unit. Its word containers, phrase
 * lists and level setup all come from Mode0 through pass-through overrides. Only the mode number,
 * medal type and score unit differ from the base.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 模式1 MODE 0 及其 词组 的游戏 
/// </summary>
public class Mode1 : Mode0 {
	
	#region 属性 property property
	
	// 模式序号
	public override int modeIndex { get { return 1; } }
	
	public override string medalType { get { return "Copper"; } }
	
	// 加星级
	public override int newScoreUnit { get { return 10; } }

	#region 词库相关属性 

	public override List<string[]> words { get { return base.words; } }
	
	public override List<string> wordNames { get { return base.wordNames; } }
	
	public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } }
	
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	
	public override List<List<Vector2>> positions { get { return base.positions; } }

	#endregion 词库相关属性

	#region 词组 WORD PHRASE 属性

	public override List<GameObject> partWordImages { get { return base.partWordImages; } }
	
	public override List<GameObject> partWordButtons { get { return base.partWordButtons; } }
	
	/// <summary>
	/// Both reads and writes go to the base field, so Mode0 and this mode share one split-word
	/// list.
	/// </summary>
	public override List<List<String>> splitedRandomWords { get { return base.splitedRandomWords; }
		set { base.splitedRandomWords = value; }
	}

	#endregion 词组 WORD PHRASE 属性

	#endregion 属性 end
	
	#region 方法 Method
	
	#region 词库相关方法 

	public override void InitWordContainers()
	{ 
		base.InitWordContainers ();	
	}
	
	#region InitWordContainersCurrentLevel
	
	public override void InitWordContainersCurrentLevel()
	{
		base.InitWordContainersCurrentLevel ();
	}

	#endregion
	
	public override List<string> wordNamesCurrentLevelPlusX { get { return base.wordNamesCurrentLevelPlusX; } }
	
	#endregion

	#endregion 方法 end
	  
}
