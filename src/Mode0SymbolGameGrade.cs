/*
 * Builds the word lists for a graded phoneme game from packaged text resources and narrows its
 * new-word list to the words that can be played. InitWordContainers reads a grade file that
 * assigns a level to each word, takes the matching records from the junior and then the high word
 * lists with the level field overwritten, and puts every word whose level is above zero into
 * wordNames. It then calls SetNewWords, which keeps only the new words that made it into
 * wordNames. The key used for this mode joins modeIndex, textbook, grade and term.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 模式0 年级音素游戏
/// </summary>
public class Mode0SymbolGameGrade : Mode0SymbolGame {
	
	public override int modeIndex { get { return 500; } } 
	public override string medalType { get { return "Copper"; } }
	public override bool hasGrade { get { return true; } }

	public override List<string[]> words { get { return base.words; } }
	public override List<string> wordNames { get { return base.wordNames; } }
	public override List<string> wordNamesCurrentLevel { get { return base.wordNamesCurrentLevel; } }
	public override List<string> wordNamesCurrentLevelPlusX { get { return base.wordNamesCurrentLevelPlusX; } }
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<List<Vector2>> positions { get { return base.positions; } }
	public override Dictionary<string, string> dictSymbolsCurrentLevel {get { return base.dictSymbolsCurrentLevel;} }
	public override List<string> allSymbolsCurrentLevel { get {return base.allSymbolsCurrentLevel; } }
	
	public override List<List<GameObject>> buttons { get { return base.buttons;} } 

	
	/// <summary>
	/// The table is indexed first by textbook and then by grade * 2 + term; for example, grade 1
	/// and term 1 select entry 3.
	/// </summary>
	public override void SetNewWords()
	{
		newWords = gameManager.juniorGradeNewWordsSymbol [Common.GetJuniorTextbookIndex (textbook)] [grade * 2 + term];

		// The entries are copied into a new list so that the removals below change only this copy
		// and not the list held by gameManager.
		List<string> newWordsList = new List<string> ();
		newWordsList.AddRange (newWords);
		
		newWords = newWordsList;
		// Every new word that is missing from wordNames is removed. The i-- revisits the same
		// index after the shift; for example, with [a, b, c] and b missing, b is removed at i = 1
		// and c, which moves into index 1, is checked on the next pass.
		for (int i = 0; i < newWords.Count; i++) {
			if(!wordNames.Contains(newWords[i]))
			{
				newWords.RemoveAt (i);
				i--;
			}
		}
	}
	
	/// <summary>
	/// Gets the key.
	/// </summary>
	/// <returns>The key.</returns>
	public override string GetKey()
	{
		// 500 + 9001 + 11 + 
		return modeIndex.ToString() + textbook + grade.ToString () + term.ToString ();
	}
	
	public override void InitWordContainers()
	{
		words.Clear ();
		wordNames.Clear ();
		
		// The resource name is "ProdSymbol", then the degree name for
		// gameManager.modeSymbolGameIndex, then textbook, grade and term, with no separators.
		string wordFile = "ProdSymbol" + Common.GetDegreeName (gameManager.modeSymbolGameIndex) + textbook + grade + term;
		
		
		string wordContent = ((TextAsset)Resources.Load ("GradeSymbols/" + wordFile)).text;
		
		Dictionary<string, string> dictSymbol = new Dictionary<string, string> ();
		
		// Records are separated by '#' and fields by '$'. Field 0 is the word and field 1 is the
		// level string. A word that appears twice makes Dictionary.Add throw.
		string[] wordLines = wordContent.Trim ().Split ('#');
		string[] lineContent;
		
		for (int i = 0; i < wordLines.Length; i++) {
			lineContent = wordLines [i].Split ('$');
			dictSymbol.Add(lineContent[0], lineContent[1]);
		}

		
		string word;
		int level;
		int indexWord = Common.indexOfWord;
		int indexLevel = Common.indexOfLevel;
		
		// 1 添加牛津词典， 初中，高中的词
		wordContent = ((TextAsset)Resources.Load ("ProdWordJunior")).text;
		
		wordLines = wordContent.Trim ().Split ('#');
		
		for (int i = 0; i < wordLines.Length; i++) {
			lineContent = wordLines [i].Split ('$');
			
			word = lineContent [indexWord];
			
			// Only words listed in the grade file are taken. Their level field is replaced with
			// the grade file's value, so that file decides each word's level.
			if(dictSymbol.ContainsKey(word))
			{
				lineContent[indexLevel] = dictSymbol[word];
				
				// The junior list is read first, so when a word is in both lists the junior record
				// is the one kept.
				if(!Common.IsWordInWords(word, words))
				{
					words.Add (lineContent);
				}

			}
		}
		
		wordContent = ((TextAsset)Resources.Load ("ProdWordHigh")).text;
		wordLines = wordContent.Trim ().Split ('#');
		
		for (int i = 0; i < wordLines.Length; i++) {
			lineContent = wordLines [i].Split ('$');
			
			word = lineContent [indexWord];
			
			if(dictSymbol.ContainsKey(word))
			{
				lineContent[indexLevel] = dictSymbol[word];
				
				if(!Common.IsWordInWords(word, words))
				{
					words.Add (lineContent);
				}
			}
				
		}
		
		// int.Parse throws on a level field that is not numeric. Words at level 0 or below stay in
		// words but are left out of wordNames.
		for (int i = 0; i < words.Count; i++) {
			word = words[i] [indexWord];
			level = int.Parse (words[i] [indexLevel]);

			if (level <= 0) {
				continue;	
			}
			
			wordNames.Add (word);
		}
		
		// This is a virtual call, so a subclass's SetNewWords replaces the filtered list built
		// above.
		this.SetNewWords ();
	}

	public override void InitWordContainersCurrentLevel()
	{
		base.InitWordContainersCurrentLevel ();
	}

}
