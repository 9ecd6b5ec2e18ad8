/*
 * Provides the graded listening form of mode 10, with modeIndex 110 and hasGrade true.
 * InitWordContainers reads the term's listening exam list and keeps records from the primary,
 * junior and high listening banks whose word is listed, stamping them with the exam level. It then
 * builds wordNames from those levelled above zero before SetNewWords picks the term's list from
 * primaryGradeNewWordsListening. Remaining members forward to Mode0ListeningGrade.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Ricimi;

public class Mode10ListeningGrade : Mode0ListeningGrade {

    public override int modeIndex
    {
        get{ return 110; }    
    }

    /// <summary>
    /// Overridden to true here; the non-graded Mode10Listening leaves hasGrade to its base.
    /// </summary>
    public override bool hasGrade
    {
        get{ return true; }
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


    public override void SetNewWords()
    {
        // Same slot rule as the word forms, grade * 2 + term, but over the listening table: grade
        // 3 term 0 reads slot 6.
        newWords = gameManager.primaryGradeNewWordsListening[Common.GetPrimaryTextbookIndex(textbook)][grade * 2 + term];
    }

    public override void SaveNewWords()
    {
        base.SaveNewWords();
    }



    public override void InitWordContainers()
    {
        // Builds the file name from the degree name of gameManager.modeIndex plus textbook, grade
        // and term, and looks it up under GradeListenings.
        string word_file_name = "ProdListening" + Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;
        // The text is split as loaded, without Trim, so any whitespace at either end stays inside
        // the first or last record.
        string[] text = ((TextAsset)Resources.Load("GradeListenings/" + word_file_name)).text.Split('#');
        string line;
        string[] word;

        Dictionary<string, string> dict_word_exam = new Dictionary<string, string>();

        for (int i = 0; i < text.Length; i++)
        {
            line = text[i];
            word = line.Split('$');
            // Each record is word$level; a record without '$' or a repeated word throws and stops
            // the load.
            dict_word_exam.Add(word[0], word[1]);
        }


        words.Clear();

        int index_of_word = Common.indexOfWord;
        int index_of_level = Common.indexOfLevel;
        string word_name;
        int level;

        // Primary
        text = ((TextAsset)Resources.Load("ProdListeningPrimary")).text.Split('#');
        for (int i = 0; i < text.Length; i++)
        {
            line = text[i];
            word = line.Split('$');
            word_name = word[index_of_word];
            if (dict_word_exam.ContainsKey(word_name))
            {
                // The exam level replaces the bank's level in the split array, so the kept record
                // carries it.
                word[index_of_level] = dict_word_exam[word_name];
                // Primary, junior and high banks are read in that order, so the first bank holding
                // a word supplies its record.
                if (!Common.IsWordInWords(word_name, words))
                {
                    words.Add(word);
                }
            }

        }

        // Junior
        text = ((TextAsset)Resources.Load("ProdListeningJunior")).text.Split('#');
        for (int i = 0; i < text.Length; i++)
        {
            line = text[i];
            word = line.Split('$');
            word_name = word[index_of_word];
            if (dict_word_exam.ContainsKey(word_name))
            {
                word[index_of_level] = dict_word_exam[word_name];
                if (!Common.IsWordInWords(word_name, words))
                {
                    words.Add(word);
                }
            }
        }

        // High
        text = ((TextAsset)Resources.Load("ProdListeningHigh")).text.Split('#');
        for (int i = 0; i < text.Length; i++)
        {
            line = text[i];
            word = line.Split('$');
            word_name = word[index_of_word];
            if (dict_word_exam.ContainsKey(word_name))
            {
                word[index_of_level] = dict_word_exam[word_name];
                if (!Common.IsWordInWords(word_name, words))
                {
                    words.Add(word);
                }
            }

        }


        wordNames.Clear();
        for (int i = 0; i < words.Count; i++)
        {
            word_name = words[i][index_of_word];
            // int.Parse throws on a non-integer level; a level of 0 or below leaves the word in
            // words but out of wordNames.
            level = int.Parse(words[i][index_of_level]);
            if (level <= 0)
                continue;
            wordNames.Add(word_name);
        }

        // Called only after both lists are rebuilt; newWords is read from the game manager, not
        // from these lists.
        SetNewWords();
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
