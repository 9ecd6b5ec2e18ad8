/*
 * Runs the symbol game as mode 501 for one textbook, grade and term. InitWordContainers loads a
 * grade symbol table, pulls the matching rows from three word lists while overwriting each row's
 * level with the table's value, and keeps words with a positive level as playable names. It then
 * selects the term's new words. The remaining containers forward to the base class, and GetKey
 * gives each textbook, grade and term its own key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using ModelBinding;
using Random = UnityEngine.Random;
using DG.Tweening;

public class Mode1SymbolGameGrade : Mode0SymbolGameGrade 
{
    public override int modeIndex
    {
        get
        {
            return 501;
        }
    }

    public override string medalType
    {
        get
        {
            return "Copper";
        }
    }

    /// <summary>
    /// Marks this variant as grade-based; Mode1SymbolGame leaves the base value.
    /// </summary>
    public override bool hasGrade
    {
        get
        {
            return true;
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

    public override List<string> wordNamesCurrentLevel
    {
        get
        {
            return base.wordNamesCurrentLevel;
        }
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel
    {
        get
        {
            return base.dictWordNamesCurrentLevel;
        }
    }

    public override List<List<Vector2>> positions
    {
        get
        {
            return base.positions;
        }
    }

    public override Dictionary<string, string> dictSymbolsCurrentLevel
    {
        get
        {
            return base.dictSymbolsCurrentLevel;
        }
    }

    public override List<string> allSymbolsCurrentLevel
    {
        get
        {
            return base.allSymbolsCurrentLevel;
        }
    }

    public override List<List<GameObject>> buttons
    {
        get
        {
            return base.buttons;
        }
    }

    /// <summary>
    /// Picks the new-word list from gameManager.highGradeNewWords, first by the textbook mapped
    /// through Common.GetHighTextbookIndex and then by term; a missing index or key throws.
    /// </summary>
    public override void SetNewWords()
    {
        newWords = gameManager.highGradeNewWords[Common.GetHighTextbookIndex(textbook)][term];
    }

    public override void SaveNewWords()
    {
        base.SaveNewWords();
    }

    /// <summary>
    /// Builds one key per textbook, grade and term of this mode.
    /// </summary>
    public override string GetKey()
    {
        return modeIndex + textbook + grade + term;
    }

    public override void InitWordContainers()
    {
        // Both lists are rebuilt from scratch, so repeated calls do not accumulate rows.
        words.Clear();
        wordNames.Clear();

        // The file name depends on the symbol-game degree rather than on this object's modeIndex.
        // Resources.Load returns null for a missing asset, and then .text throws.
        string filename = "ProdSymbol" + Common.GetDegreeName(gameManager.modeSymbolGameIndex) + textbook + grade + term;
        string data = (Resources.Load("GradeSymbols/" + filename) as TextAsset).text;
        Dictionary<string, string> dict = new Dictionary<string, string>();
        // Each '#'-separated row is 'word$level', for example "cat$2" maps cat to "2". A repeated
        // word makes dict.Add throw, and a row without '$' fails on info[1].
        string[] rows = data.Trim().Split('#');
        for (int i = 0; i < rows.Length; i++)
        {
            string[] info = rows[i].Split('$');
            dict.Add(info[0], info[1]);
        }

        int indexOfWordInWords = Common.indexOfWord;
        int indexOfLevelInWords = Common.indexOfLevel;

        // Word lists are scanned in the order Junior, High, L4, so when a word appears in several
        // lists the first one wins.
        data = (Resources.Load("ProdWordJunior") as TextAsset).text;
        rows = data.Trim().Split('#');
        for (int i = 0; i < rows.Length; i++)
        {
            string[] info = rows[i].Split('$');
            string myWord = info[indexOfWordInWords];
            if (dict.ContainsKey(myWord))
            {
                // The row's level field is replaced with the grade table's value, so levels come
                // from the grade file and not from the word list.
                info[indexOfLevelInWords] = dict[myWord];
                if (!Common.IsWordInWords(myWord, words))
                {
                    words.Add(info);
                }
            }
        }
        data = (Resources.Load("ProdWordHigh") as TextAsset).text;
        rows = data.Trim().Split('#');
        for (int i = 0; i < rows.Length; i++)
        {
            string[] info = rows[i].Split('$');
            string myWord = info[indexOfWordInWords];
            if (dict.ContainsKey(myWord))
            {
                info[indexOfLevelInWords] = dict[myWord];
                if (!Common.IsWordInWords(myWord, words))
                {
                    words.Add(info);
                }
            }
        }
        data = (Resources.Load("ProdWordL4") as TextAsset).text;
        rows = data.Trim().Split('#');
        for (int i = 0; i < rows.Length; i++)
        {
            string[] info = rows[i].Split('$');
            string myWord = info[indexOfWordInWords];
            if (dict.ContainsKey(myWord))
            {
                info[indexOfLevelInWords] = dict[myWord];
                if (!Common.IsWordInWords(myWord, words))
                {
                    words.Add(info);
                }
            }
        }

        // Only words whose overwritten level parses to a positive number become playable names.
        // For example, a table value "0" keeps the row in words but not in wordNames, and
        // non-numeric text makes int.Parse throw.
        for (int i = 0; i < words.Count; i++)
        {
            string myWord = words[i][indexOfWordInWords];
            int myLevel = int.Parse(words[i][indexOfLevelInWords]);
            if (myLevel <= 0) continue;
            wordNames.Add(myWord);
        }

        SetNewWords();
    }

    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
