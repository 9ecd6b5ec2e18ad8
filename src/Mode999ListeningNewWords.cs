/*
 * Sets up mode 999 of the listening new-words game on top of Mode0ListeningNewWords. Every
 * collection property hands back the instance from the base getter, so all per-mode state stays in
 * the base class. InitWordContainers is the only method that differs: it rebuilds words and
 * wordNames from the ProdWords text resource and does not call base.InitWordContainers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class Mode999ListeningNewWords : Mode0ListeningNewWords
{
    /// <summary>
    /// The same 999 value is returned by Mode999NewWords and Mode999SymbolGameNewWords.
    /// </summary>
    public override int modeIndex
    {
        get
        {
            return 999;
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

    public override List<Vector2> positionsOptionButton
    {
        get
        {
            return base.positionsOptionButton;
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
        // Both lists are cleared first, so a second call replaces their contents instead of
        // appending. After the loop, wordNames[i] is always the name field of words[i].
        this.words.Clear();
        this.wordNames.Clear();
        // A TextAsset named ProdWords must be loadable from Resources. If the load returns nothing
        // or another asset type, the as-cast gives null and reading text throws.
        string csvText = (Resources.Load("ProdWords") as TextAsset).text;
        string[] wordRows = csvText.Split('#');
        int indexOfWord = Common.indexOfWord;
        for (int i = 0; i < wordRows.Length; i++)
        {
            // Rows are split on '#' and fields on '$'. For example, "a$b#c$d" with indexOfWord 1
            // gives words [[a,b],[c,d]] and wordNames [b,d]. Every row, including an empty piece
            // after a trailing '#', needs more than indexOfWord fields or the indexer throws.
            string[] word = wordRows[i].Split('$');
            this.words.Add(word);
            string name = word[indexOfWord];
            this.wordNames.Add(name);
        }
    }
}
