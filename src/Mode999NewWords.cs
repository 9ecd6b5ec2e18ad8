/*
 * Sets up mode 999 of the new-words game on top of Mode0NewWords. The word lists, the position
 * grid and the part-word image and button lists are all the instances from the base getters.
 * splitedRandomWords also forwards its setter, so an assignment here lands in base storage. Only
 * InitWordContainers adds its own logic: it fills words and wordNames from the ProdWords resource
 * and does not call the base version.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// Any override that only returns base keeps base behavior exactly; giving it a body is how this
/// mode would diverge.
/// </summary>
public class Mode999NewWords : Mode0NewWords
{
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

    public override List<GameObject> partWordImages
    {
        get
        {
            return base.partWordImages;
        }
    }

    public override List<GameObject> partWordButtons
    {
        get
        {
            return base.partWordButtons;
        }
    }

    /// <summary>
    /// Clearing both lists before loading lets this run again without duplicating entries.
    /// </summary>
    public override void InitWordContainers()
    {        
        this.words.Clear();
        this.wordNames.Clear();
        // If ProdWords is missing or is not a TextAsset, the as-cast yields null and the text read
        // throws a NullReferenceException.
        string csvText = (Resources.Load("ProdWords") as TextAsset).text;
        string[] wordRows = csvText.Split('#');
        int indexOfWord = Common.indexOfWord;
        for (int i = 0; i < wordRows.Length; i++)
        {
            // Each '#'-separated row becomes one string[] of '$'-separated fields, and its name is
            // taken at Common.indexOfWord. A row with indexOfWord or fewer fields throws, and that
            // includes the single empty field left by a trailing '#'.
            string[] word = wordRows[i].Split('$');
            this.words.Add(word);
            string name = word[indexOfWord];
            this.wordNames.Add(name);
        }
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    public override List<List<string>> splitedRandomWords
    {
        get
        {
            return base.splitedRandomWords;
        }
        // Writes straight through to the base property, so readers of base.splitedRandomWords see
        // the new value.
        set
        {
            base.splitedRandomWords = value;
        }
    }

}
