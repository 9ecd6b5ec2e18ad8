/*
 * Builds the word data for the grade-and-term symbol game that reports mode index 510.
 * InitWordContainers reads a per-grade table that pairs each word with a count. It then pulls the
 * matching rows from the junior and high word tables, writes the count into each row's level
 * column, and fills words and wordNames. It calls SetNewWords last. Every container property
 * simply returns the base class storage.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class Mode10SymbolGameGrade : Mode0SymbolGameGrade {
	
	public Mode10SymbolGameGrade()
	{
		
	}
	
	public override int modeIndex {
		get {return 510;}
	}
	
	public override string medalType {
		get {return "Copper";}
	}
	
	public override bool hasGrade {
		get {return true;}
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
	
	public override List<List<Vector2>> positions
	{
		get {return base.positions;}
	}
	
	public override Dictionary<string, string> dictSymbolsCurrentLevel
	{
		get {return base.dictSymbolsCurrentLevel;}
	}
	
	public override List<string> allSymbolsCurrentLevel
	{
		get {return base.allSymbolsCurrentLevel;}
	}
	
	public override List<List<GameObject>> buttons 
	{
		get {return base.buttons;}
	}

    public override void SetNewWords()
    {
        // Each grade takes two consecutive slots, one per term, so grade 1 and term 1 select slot
        // 1 * 2 + 1 = 3 of the textbook's new-word lists.
        newWords = gameManager.primaryGradeNewWordsSymbol[Common.GetPrimaryTextbookIndex(textbook)][grade * 2 + term];
    }
	
	public override void SaveNewWords() 
	{
		base.SaveNewWords();
	}
	
	public override string GetKey()
	{
		// The parts are joined with no separator, so mode 510, textbook "A", grade 2 and term 0
		// give "510A20".
		string ret = modeIndex.ToString() + textbook + grade.ToString() + term.ToString();
		return ret;
	}
	
	public override void InitWordContainers()
	{
		words.Clear();
		wordNames.Clear();
		
		string fileName = "ProdSymbol" + Common.GetDegreeName(gameManager.modeSymbolGameIndex) + textbook + grade + term;
		string text = (Resources.Load("GradeSymbols/" + fileName) as TextAsset).text;
		Dictionary<string, string> word2Symbol = new Dictionary<string, string>();
		// Records are split on '#' and fields on '$'; Add throws if a word appears twice in this
		// file, so each word must be listed once.
		string[] lines = text.Trim().Split('#');
		string[] cols;
		for (int i = 0; i < lines.Length; i++)
		{
			cols = lines[i].Split('$');
			word2Symbol.Add(cols[0], cols[1]);
		}
		
		var indexOfWord = Common.indexOfWord;
		var indexOfLevel = Common.indexOfLevel;
		
		text = (Resources.Load("ProdWordJunior") as TextAsset).text;
		lines = text.Trim().Split('#');
		for (int i = 0; i < lines.Length;i++)
		{
			cols = lines[i].Split('$');
			var name = cols[indexOfWord];
			if (word2Symbol.ContainsKey(name))
			{
				// The level column of the shared row is overwritten with the count from the grade
				// file, and the check below reads it back as that count.
				cols[indexOfLevel] = word2Symbol[name];
				// The junior table is scanned first, so a word found in both tables keeps its
				// junior row.
				if (!Common.IsWordInWords(name, words))
				{
					words.Add(cols);
				}
			}
		}
		
		text = (Resources.Load("ProdWordHigh") as TextAsset).text;
		lines = text.Trim().Split('#');
		for (int i = 0; i < lines.Length; i++)
		{
			cols = lines[i].Split('$');
			var name = cols[indexOfWord];
			if (word2Symbol.ContainsKey(name))
			{
				cols[indexOfLevel] = word2Symbol[name];
				if (!Common.IsWordInWords(name, words))
				{
					words.Add(cols);
				}
			}
		}
		
		for (int i = 0; i < words.Count; i++)
		{
			var name = words[i][indexOfWord];
			// int.Parse throws on a non-numeric count; a word with a count of zero or less stays
			// in words but is left out of wordNames.
			var countLevel = int.Parse(words[i][indexOfLevel]);
			if (countLevel <= 0)
			{
				continue;
			}
			wordNames.Add(name);
		}
		
		SetNewWords();
	}
	
	public override void InitWordContainersCurrentLevel()
	{	
		base.InitWordContainersCurrentLevel();
	}
}
