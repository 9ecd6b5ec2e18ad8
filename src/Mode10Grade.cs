/*
 * Builds the word lists for one textbook, grade and term in the graded form of mode 10.
 * InitWordContainers reads the term's exam list of word and level pairs. It keeps only records
 * from the primary, junior and high word banks whose word is on that list, and relabels each with
 * the exam level. It then fills wordNames with those levelled above zero and calls SetNewWords,
 * which picks the term's new-word list from the game manager. The other members forward to
 * Mode0Grade.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Ricimi;

public class Mode10Grade : Mode0Grade {

    public override int modeIndex
    {
        get{ return 10; }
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
        // grade * 2 + term gives each grade two consecutive slots: grade 2 term 0 reads index 4,
        // and grade 2 term 1 reads index 5.
        newWords = gameManager.primaryGradeNewWords[Common.GetPrimaryTextbookIndex(textbook)][grade * 2 + term];
    }

    public override void SaveNewWords()
    {
        base.SaveNewWords();
    }

    public override void InitWordContainers()
    {
        // Uses the degree name of gameManager.modeIndex rather than this class's modeIndex, so the
        // file chosen follows the game manager's mode.
        string word_file_name = "ProdWord" + Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;
        // Resources.Load yields null for a missing asset, and .text then throws; whitespace is
        // trimmed from both ends before the text is split into '#'-separated records.
        string[] text = ((TextAsset)Resources.Load("GradeWords/" + word_file_name)).text.Trim().Split('#');
        string line;
        string[] word;

        Dictionary<string, string> dict_word_exam = new Dictionary<string, string>();

        for (int i = 0; i < text.Length; i++)
        {
            line = text[i];
            word = line.Split('$');
            // A record needs the form word$level: one without '$' throws IndexOutOfRangeException,
            // and a word listed twice makes Add throw.
            dict_word_exam.Add(word[0], word[1]);
        }


        words.Clear();

        int index_of_word = Common.indexOfWord;
        int index_of_level = Common.indexOfLevel;
        string word_name;
        int level;

        // Primary
        text = ((TextAsset)Resources.Load("ProdWordPrimary")).text.Trim().Split('#');
        for (int i = 0; i < text.Length; i++)
        {
            line = text[i];
            word = line.Split('$');
            word_name = word[index_of_word];
            if( dict_word_exam.ContainsKey(word_name) )
            {
                // The exam level replaces the bank's own level field; for example, exam record
                // "cat$3" turns the bank's cat record into level 3.
                word[index_of_level] = dict_word_exam[word_name];
                // Banks are read primary, junior, high, so a word found in more than one bank
                // keeps the first bank's record.
                if (!Common.IsWordInWords(word_name, words))
                {
                    words.Add(word);
                }
            }

        }

        // Junior
        text = ((TextAsset)Resources.Load("ProdWordJunior")).text.Trim().Split('#');
        for (int i = 0; i < text.Length; i++)
        {
            line = text[i];
            word = line.Split('$');
            word_name = word[index_of_word];
            if( dict_word_exam.ContainsKey(word_name) )
            {
                word[index_of_level] = dict_word_exam[word_name];
                if (!Common.IsWordInWords(word_name, words))
                {
                    words.Add(word);
                }

            }
        }
        

        // High
        text = ((TextAsset)Resources.Load("ProdWordHigh")).text.Trim().Split('#');
        for (int i = 0; i < text.Length; i++)
        {
            line = text[i];
            word = line.Split('$');
            word_name = word[index_of_word];
            if( dict_word_exam.ContainsKey(word_name) )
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
            level= int.Parse( words[i][index_of_level] );
            // int.Parse throws on a non-integer level; a word at level 0 or below stays in words
            // but is left out of wordNames.
            if (level <= 0)
                continue;
            wordNames.Add(word_name);
        }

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
