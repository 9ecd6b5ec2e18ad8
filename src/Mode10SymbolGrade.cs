/*
 * Builds the word list for symbol mode 410 for one textbook, grade and term. InitWordContainers
 * reads the grade's word file, keeps the matching rows from the junior and high tables, and then,
 * for each target symbol in symbol, keeps the words whose phonogram contains it. It stores the
 * symbol's positions in dictSymbols. wordNames is sorted at the end, and SetNewWords then picks
 * the new words by textbook and grade * 2 + term.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class Mode10SymbolGrade : Mode0SymbolGrade {
	
	public Mode10SymbolGrade()
	{
		
	}
	
	public override int modeIndex {
		get {return 410;}
	}
	
	public override string medalType {
		get {return "Copper";}
	}
	
	public override List<string[]> words 
	{
		get {return base.words;}
	}
	
	public override List<string> wordNames 
	{
		get {return base.wordNames;}
	}

	public override Dictionary<string, string> dictSymbols
	{
		get {return base.dictSymbols;}
	}

    public override void SetNewWords()
    {
        newWords = gameManager.primaryGradeNewWordsSymbol[Common.GetPrimaryTextbookIndex(textbook)][grade * 2 + term];
    }
	
	public override void InitWordContainers()
	{
		words.Clear();
		wordNames.Clear();
		dictSymbols.Clear();
		dictPositionSymbols.Clear();

        // The file name uses gameManager.modeIndex, while the symbol game grade class uses
        // modeSymbolGameIndex.
        string fileName = "ProdWord" + Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;
		string text = (Resources.Load("GradeWords/" + fileName) as TextAsset).text;
		List<string> grades = new List<string>();
		string[] lines = text.Trim().Split('#');
		string[] cols;
		for (int i = 0; i < lines.Length; i++)
		{
			cols = lines[i].Split('$');
			grades.Add(cols[0]);
		}
		
        var indexOfWord = Common.indexOfWord;
		
		text = (Resources.Load("ProdWordJunior") as TextAsset).text;
		lines = text.Trim().Split('#');
		for (int i = 0; i < lines.Length; i++)
		{
			cols = lines[i].Split('$');
			var name = cols[indexOfWord];
			// The junior table is scanned first, so a word in both tables keeps its junior row.
			if (grades.Contains(name) && !Common.IsWordInWords(name, words))
			{
				words.Add(cols);
			}
		}
		
		text = (Resources.Load("ProdWordHigh") as TextAsset).text;
		lines = text.Trim().Split('#');
		for (int i = 0; i < lines.Length; i++)
		{
			cols = lines[i].Split('$');
			var name = cols[indexOfWord];
			if (grades.Contains(name) && !Common.IsWordInWords(name, words))
			{
				words.Add(cols);
			}
		}
		
			
		string word;
		int indexOfPhonogram = Common.indexOfPhonogram;
		int indexOfLevel = Common.indexOfLevel;
        int indexOfFrequent = Common.indexOfFrequent;
		
		List<string> symbolsLen2 = Common.GetSymbolsLength2();
		List<string> symbolsLen1 = Common.GetSymbolsLength1();
		
		// Each '/'-separated piece loses its first and last characters, so "[ə]" yields "ə".
		string[] symbols = symbol.Split('/');
		for (int j = 0; j < symbols.Length; j++)
		{
			string targetSymbol = symbols[j].Substring(1, symbols[j].Length-2);
			for (int i = 0; i < words.Count; i++)
			{
				word = words[i][indexOfWord];
				// A word already kept for an earlier symbol is skipped, so it appears once and
				// keeps that symbol's positions.
				if (wordNames.Contains(word))
				{
					continue;
				}
				
				string phonograms = words[i][indexOfPhonogram];
				if (phonograms == string.Empty)
				{
					continue;
				}
				
				// This fills dictPositionSymbols with the position of each symbol in the
				// phonogram, which the loop below scans.
				SetDictPositionSymbols(phonograms, symbolsLen2,  symbolsLen1);
				
				// sb is a shared builder, so it is emptied before each word.
				sb.Remove(0, sb.Length);
				foreach(KeyValuePair<int, string> pair in dictPositionSymbols)
				{
					var index = pair.Key;
					var value = pair.Value;
					if (value == targetSymbol)
					{
						sb.Append(index + ",");
					}
				}
				
				if (sb.Length == 0)
				{
					continue;
				}
							
				wordNames.Add(word);
				// The trailing comma is dropped; a match at positions 1 and 3 is stored as "1,3".
				dictSymbols.Add(word, sb.ToString().Substring(0, sb.Length-1));
			}
		}
		
		wordNames.Sort();

        SetNewWords();
	}
}
