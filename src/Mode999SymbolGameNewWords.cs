/*
 * Sets up mode 999 of the symbol-game new-words variant on top of Mode0SymbolGameNewWords. Its
 * properties, including newWords, pass back the base instances unchanged. InitWordContainers
 * replaces the base method with a ProdWords load that fills words and a parallel wordNames list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// Unlike Mode9SymbolGameNewWords, this class overrides neither the option button properties nor
/// InitWordContainersCurrentLevel, so those come straight from Mode0SymbolGameNewWords.
/// </summary>
public class Mode999SymbolGameNewWords : Mode0SymbolGameNewWords
{
    public override int modeIndex
    {
        get
        {
            return 999;
        }
    }

    public override List<string> newWords
    {
        get
        {
            return base.newWords;
        }
    }

    public override Dictionary<string, int> dictNewWords
    {
        get
        {
            return base.dictNewWords;
        }
    }


    public override Dictionary<string, bool> dictNewWordsRemain
    {
        get
        {
            return base.dictNewWordsRemain;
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

    public override List<string> allWordNamesCurrentLevel
    {
        get
        {
            return base.allWordNamesCurrentLevel;
        }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel
    {
        get
        {
            return base.dictWordNamesCurrentLevel;
        }
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    public override void InitWordContainers()
    {        
        // Clearing first keeps words and wordNames the same length and index-aligned after a
        // reload.
        this.words.Clear();
        this.wordNames.Clear();
        // Throws if ProdWords cannot be loaded as a TextAsset, because the as-cast returns null.
        string csvText = (Resources.Load("ProdWords") as TextAsset).text;
        string[] wordRows = csvText.Split('#');
        int indexOfWord = Common.indexOfWord;
        for (int i = 0; i < wordRows.Length; i++)
        {
            // For example, "x$y" with indexOfWord 0 adds ["x","y"] to words and "x" to wordNames.
            // Any row too short for indexOfWord throws IndexOutOfRangeException.
            string[] word = wordRows[i].Split('$');
            this.words.Add(word);
            string name = word[indexOfWord];
            this.wordNames.Add(name);
        }
    }
}
