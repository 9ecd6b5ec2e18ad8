/*
 * Supplies the grade-and-term word set for mode 0 on top of Mode0. It fixes the mode index, the
 * medal type and the grade flag, and passes the shared word containers straight through to the
 * base. InitWordContainers builds the words table in steps: it reads the grade list for the
 * current textbook, grade and term, pulls full entries for those words from the junior and high
 * word banks, and finally calls SetNewWords so newWords comes from the game manager's per-grade
 * table. GetKey combines the same textbook, grade and term so saved data stays separate per term.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode0Grade : Mode0
{
    public override int modeIndex
    {
        get
        {
            return 0;
        }
    }

    public override string medalType
    {
        get
        {
            return "Copper";
        }
    }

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

    public override List<List<string>> splitedRandomWords
    {
        get
        {
            return base.splitedRandomWords;
        }
        set
        {
            base.splitedRandomWords = value;
        }
    }

    public override void SetNewWords()
    {
        // The term slot is grade * 2 + term, so grade 1 term 0 reads slot 2 and grade 1 term 1
        // reads slot 3; the outer index comes from the textbook.
        this.newWords = this.gameManager.juniorGradeNewWords[Common.GetJuniorTextbookIndex(this.textbook)][this.grade * 2 + this.term];
    }

    public override void SaveNewWords()
    {
        base.SaveNewWords();
    }

    public override string GetKey()
    {
        // Parts are joined without separators, so mode 0, textbook T, grade 2, term 1 gives
        // "0T21"; the new-words subclass prefixes this string for its saved level keys.
        return this.modeIndex.ToString() + this.textbook + this.grade.ToString() + this.term.ToString();
    }

    public override void InitWordContainers()
    {
        // 获取当前年级内容
        string prodWordsName = "ProdWord" + Common.GetDegreeName(this.gameManager.modeIndex) + this.textbook + this.grade + this.term;
        // The grade file is a '#'-separated list of records, each '$'-separated with the word
        // first and its level tag second; Dictionary.Add throws if the same word appears twice in
        // it.
        string text = (Resources.Load("GradeWords/" + prodWordsName) as TextAsset).text;
        Dictionary<string, string> dictWordsInGrade = new Dictionary<string, string>();
        string[] lines = text.Trim().Split('#');
        string[] tokens;
        for (int i = 0; i < lines.Length; ++i)
        {
            tokens = lines[i].Split('$');
            dictWordsInGrade.Add(tokens[0], tokens[1]);
        }

        int indexOfWord = Common.indexOfWord;   // 单词的下标
        int indexOfLevel = Common.indexOfLevel; // 单词年级标签的下标
        words.Clear();
        string wordName;
        int levelOfWord;
        // 所有小学级别词汇
        text = (Resources.Load("ProdWordJunior") as TextAsset).text;
        lines = text.Trim().Split('#');
        for (int i = 0; i < lines.Length; ++i)
        {
            tokens = lines[i].Split('$');
            wordName = tokens[indexOfWord];
            if (dictWordsInGrade.ContainsKey(wordName))
            {
                // The bank entry keeps its other fields but takes the level tag from the grade
                // file; because the junior bank is scanned first, a word found in both banks keeps
                // the junior entry.
                tokens[indexOfLevel] = dictWordsInGrade[wordName];
                if (!Common.IsWordInWords(wordName, words))
                    words.Add(tokens);
            }

        }
        // 所有高中级别的词汇,由于有少于5个字母的初中词汇，所以高词词汇库仍需读入检索
        text = (Resources.Load("ProdWordHigh") as TextAsset).text;
        lines = text.Trim().Split('#');
        for (int i = 0; i < lines.Length; ++i)
        {
            tokens = lines[i].Split('$');
            wordName = tokens[indexOfWord];
            if (dictWordsInGrade.ContainsKey(wordName))
            {
                tokens[indexOfLevel] = dictWordsInGrade[wordName];
                if (!Common.IsWordInWords(wordName, words))
                    words.Add(tokens);
            }
        }
        

        wordNames.Clear();
        for (int i = 0; i < this.words.Count; ++i)
        {
            wordName = words[i][indexOfWord];
            // A tag that is not an integer makes int.Parse throw; words tagged zero or below stay
            // in words but are left out of wordNames.
            levelOfWord = int.Parse(words[i][indexOfLevel]);
            if (levelOfWord <= 0) continue;
            wordNames.Add(wordName);
        }
        
        this.SetNewWords();
    }
    

    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }
}
