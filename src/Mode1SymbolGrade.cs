/*
 * Runs the symbol exercise as mode 401 for one textbook, grade and term. InitWordContainers reads
 * the grade's word list and collects matching rows from three word lists. For each symbol in the
 * '/'-separated symbol string, it finds words whose phonogram contains that symbol and records the
 * positions where it occurs. Each word is assigned to the first symbol it matches, the names are
 * sorted, and the term's new words are selected last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using ModelBinding;
using System.Linq;
using Random = UnityEngine.Random;
using DG.Tweening;

public class Mode1SymbolGrade : Mode0SymbolGrade 
{
    public override int modeIndex
    {
        get
        {
            return 401;
        }
    }

    public override string medalType
    {
        get
        {
            return "Copper";
        }
    }

    public override List<string[]> words
    {
        get
        {
            return base.words;
        }
    }

    public override List<string> wordNames
    {
        get
        {
            return base.wordNames;
        }
    }

    public override Dictionary<string, string> dictSymbols
    {
        get
        {
            return base.dictSymbols;
        }
    }

    /// <summary>
    /// Uses the symbol-specific table gameManager.highGradeNewWordsSymbol, unlike the symbol-game
    /// grade modes.
    /// </summary>
    public override void SetNewWords()
    {
        newWords = gameManager.highGradeNewWordsSymbol[Common.GetHighTextbookIndex(textbook)][term];
    }

    public override void InitWordContainers()
    {
        words.Clear();
        wordNames.Clear();
        dictSymbols.Clear();
        dictPositionSymbols.Clear();

        // The file name depends on the degree of gameManager.modeIndex plus textbook, grade and
        // term, and only field 0 of each row is used.
        string filename = "ProdWord" + Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;
        string data = (Resources.Load("GradeWords/" + filename) as TextAsset).text;
        List<string> gradeWords = new List<string>();
        string[] rows = data.Trim().Split('#');
        for (int i = 0; i < rows.Length; i++)
        {
            string[] info = rows[i].Split('$');
            gradeWords.Add(info[0]);
        }

        int indexOfWordInWords = Common.indexOfWord;

        // The Junior, High and L4 lists are scanned in that order, and the first row found for a
        // word wins; gradeWords.Contains is a linear search for every row.
        data = (Resources.Load("ProdWordJunior") as TextAsset).text;
        rows = data.Trim().Split('#');
        for (int i = 0; i < rows.Length; i++)
        {
            string[] info = rows[i].Split('$');
            string myWord = info[indexOfWordInWords];
            if (gradeWords.Contains(myWord) && !Common.IsWordInWords(myWord, this.words))
            {
                this.words.Add(info);
            }
        }
        data = (Resources.Load("ProdWordHigh") as TextAsset).text;
        rows = data.Trim().Split('#');
        for (int i = 0; i < rows.Length; i++)
        {
            string[] info = rows[i].Split('$');
            string myWord = info[indexOfWordInWords];
            if (gradeWords.Contains(myWord) && !Common.IsWordInWords(myWord, this.words))
            {
                this.words.Add(info);
            }
        }
        data = (Resources.Load("ProdWordL4") as TextAsset).text;
        rows = data.Trim().Split('#');
        for (int i = 0; i < rows.Length; i++)
        {
            string[] info = rows[i].Split('$');
            string myWord = info[indexOfWordInWords];
            if (gradeWords.Contains(myWord) && !Common.IsWordInWords(myWord, this.words))
            {
                this.words.Add(info);
            }
        }

        string phonograms;
        int indexOfPhonogramInWords = Common.indexOfPhonogram;

        List<string> doubleVowels = Common.GetSymbolsLength2();
        List<string> singleVowels = Common.GetSymbolsLength1();

        rows = symbol.Split('/');
        for (int i = 0; i < rows.Length; i++)
        {
            // Drops the first and last character of each '/'-separated piece, so a 5-character
            // piece yields its middle 3; a piece shorter than 2 characters makes Substring throw.
            string mySymbol = rows[i].Substring(1, rows[i].Length - 2);
            for (int j = 0; j < this.words.Count; j++)
            {
                string myWord = this.words[j][indexOfWordInWords];
                // The word has been added into word names. 
                if (wordNames.Contains(myWord)) continue;
                phonograms = this.words[j][indexOfPhonogramInWords];
                if (phonograms == string.Empty) continue;
                // Refills the shared dictPositionSymbols from this phonogram string, and the
                // shared sb is reset right after so text from the previous word does not carry
                // over.
                SetDictPositionSymbols(phonograms, doubleVowels, singleVowels);
                sb.Remove(0, sb.Length);
                foreach (var pair in dictPositionSymbols)
                {
                    if (pair.Value == mySymbol)
                        sb.Append(pair.Key + ",");
                }
                // No position holds this symbol, so the word is left for a later symbol.
                if (sb.Length == 0) continue;

                wordNames.Add(myWord);
                // Drops the trailing comma: matches at keys k1 and k2 build "k1,k2," and store
                // "k1,k2". The wordNames check above keeps dictSymbols.Add from seeing a word
                // twice.
                dictSymbols.Add(myWord, sb.ToString().Substring(0, sb.Length - 1));
            }
        }
        // Sorting after the loop means the name order no longer follows the symbol order.
        wordNames.Sort();

        SetNewWords();
    }
}
