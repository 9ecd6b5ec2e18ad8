/*
 * Builds a graded phoneme word list. It keeps the dictionary words named in a per-textbook grade
 * file and indexes each one by the target phoneme it contains. InitWordContainers collects the
 * grade file's words, takes their records from the junior and then the high lists, and parses each
 * phonogram with SetDictPositionSymbols. A word that contains one of the '/'-separated target
 * symbols goes into wordNames, and dictSymbols records that symbol's positions in the word.
 * SetNewWords and GetKey select data by textbook, grade and term.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 模式0 年级音素 重写词库相关方法
/// </summary>
public class Mode0SymbolGrade : Mode0Symbol {

	#region 属性 property

	public override bool hasGrade { get { return true; } } 
	public override List<string[]> words { get { return base.words;} } 
	public override List<string> wordNames { get { return base.wordNames; } }
	public override Dictionary<string, string> dictSymbols { get { return base.dictSymbols; } }

	#endregion 属性 end

	#region 方法 Method

	/// <summary>
	/// Sets the new words.
	/// </summary>
	public override void SetNewWords()
	{
		// The table is indexed by textbook and then by grade * 2 + term; for example, grade 2 and
		// term 0 select entry 4.
		newWords = gameManager.juniorGradeNewWordsSymbol [Common.GetJuniorTextbookIndex (textbook)] [grade * 2 + term];
	}
	
	/// <summary>
	/// Saves the new words.
	/// </summary>
	public override void SaveNewWords()
	{
		base.SaveNewWords ();
	}

	/// <summary>
	/// Gets the key.
	/// </summary>
	/// <returns>The key.</returns>
	public override string GetKey()
	{
		// 500 + 9001 + 11 + 
		return (modeIndex % 100 + 500).ToString() + textbook + grade.ToString () + term.ToString ();
	}

	/// <summary>
	/// Inits the word containers.
	/// </summary>
	public override void InitWordContainers()
	{
		words.Clear ();
		wordNames.Clear ();
		dictSymbols.Clear ();
		dictPositionSymbols.Clear ();
		
		// This resource name uses the degree of gameManager.modeIndex, not the symbol-game index.
		string wordFile = "ProdWord" + Common.GetDegreeName (gameManager.modeIndex) + textbook + grade + term;
		
		string wordContent = ((TextAsset)Resources.Load ("GradeWords/" + wordFile)).text;
		
		List<string> newWordsTemp = new List<string> ();
		
		string[] wordLines = wordContent.Trim ().Split ('#');
		string[] lineContent;
		for (int i = 0; i < wordLines.Length; i++) {
			lineContent = wordLines [i].Split ('$');
			// Only the first '$' field of each '#' record is kept, and it serves as the word name.
			newWordsTemp.Add (lineContent[0]);
		}
		
		
		string word;
		int indexWord = Common.indexOfWord;
		
		// 1 添加牛津词典， 初中，高中的词
		wordContent = ((TextAsset)Resources.Load ("ProdWordJunior")).text;
		
		wordLines = wordContent.Trim ().Split ('#');
		
		for (int i = 0; i < wordLines.Length; i++) {
			lineContent = wordLines [i].Split ('$');
			
			word = lineContent [indexWord];
			
			// Junior records are read first, so a word in both lists keeps its junior record.
			if(newWordsTemp.Contains(word) && !Common.IsWordInWords(word, words))
			{
				words.Add (lineContent);
			}

		}
		
		wordContent = ((TextAsset)Resources.Load ("ProdWordHigh")).text;
		wordLines = wordContent.Trim ().Split ('#');
		
		for (int i = 0; i < wordLines.Length; i++) {
			lineContent = wordLines [i].Split ('$');
			
			word = lineContent [indexWord];
			
			if(newWordsTemp.Contains(word) && !Common.IsWordInWords(word, words))
			{
				words.Add (lineContent);
			}
				
		}

		// SymbolPhonogram
		string phonogram;
		int indexPhonogram = Common.indexOfPhonogram;
		
		// SYMBOL
		int indexLevel = Common.indexOfLevel;
		
		// FREQUENT
		int indexFrequent = Common.indexOfFrequent;
		
		List<string> symbolsLength2 = Common.GetSymbolsLength2 ();
		List<string> symbolsLength1 = Common.GetSymbolsLength1 ();
		
		lineContent = symbol.Split ('/');
		for (int j = 0; j < lineContent.Length; j++) {
			// Each '/'-separated piece loses its first and last character; a piece "xyz" becomes
			// the target "y".
			string targetSymbol = lineContent [j].Substring (1, lineContent [j].Length - 2);
			for (int i = 0; i < words.Count; i++) {
				
				word = words[i] [indexWord];

				// A word that matched an earlier target symbol keeps that first match and is
				// skipped for later ones.
				if (wordNames.Contains (word)) {
					continue;
				}
				
				phonogram = words[i] [indexPhonogram];

				if (phonogram == string.Empty) {
					continue;	
				}
				
				// This fills dictPositionSymbols with position-to-phoneme pairs for the phonogram.
				SetDictPositionSymbols (phonogram, symbolsLength2, symbolsLength1);
				
				sb.Remove (0, sb.Length);
				
				// 如果当前词中含有选定的音素
				foreach (KeyValuePair<int, string> keyValuePair in dictPositionSymbols) {
					
					if (keyValuePair.Value == targetSymbol) {
						// Each position where the target occurs is appended, so occurrences at 2
						// and 5 build "2,5," before the trailing comma is cut.
						sb.Append (keyValuePair.Key + ",");
					}
				}
				
				if (sb.Length == 0) {
					continue;
				}
				
				wordNames.Add (word);
				dictSymbols.Add (word, sb.ToString ().Substring (0, sb.Length - 1));	
				
			}
		}

		// The list is sorted before the virtual SetNewWords picks the new words.
		wordNames.Sort ();
		
		this.SetNewWords ();
	}
	
	#endregion 方法 end
}
