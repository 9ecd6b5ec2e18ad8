/*
 * Provides the graded new-words form of mode 10, built on Mode0GradeNewWords. It keeps its
 * new-word dictionaries in static fields created on first access. It loads its words with the same
 * exam-list filtering over the primary, junior and high banks that Mode10Grade uses, and chooses
 * the term's new words from the game manager. ClearNewWordsContainer empties both dictionaries;
 * the other members forward to the base class.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Ricimi;

public class Mode10GradeNewWords : Mode0GradeNewWords {

    public override int modeIndex
    {
        get{ return 10; }
    }

    /// <summary>
    /// Static, so every instance of this class shares one dictionary, and its entries outlive any
    /// single instance until ClearNewWordsContainer empties them.
    /// </summary>
    private static Dictionary<string, int> m_DictNewWords;
    public override Dictionary<string, int> dictNewWords
    {
        get 
        {
            // Created lazily on the first read, so callers never see null.
            if(m_DictNewWords == null)
            {
                m_DictNewWords = new Dictionary<string, int>();
            }
            return m_DictNewWords;
        }
    }

    /// <summary>
    /// Has the same static lifetime as m_DictNewWords; the two are cleared together.
    /// </summary>
    private static Dictionary<string, bool> m_DictNewWordsRemain;
    public override Dictionary<string, bool> dictNewWordsRemain
    {
        get 
        {
            if(m_DictNewWordsRemain == null)
            {
                m_DictNewWordsRemain = new Dictionary<string, bool>();
            }
            return m_DictNewWordsRemain;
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
        set
        {
            base.splitedRandomWords = value;
        }
    }

    public override void SetNewWords()
    {
        // Index grade * 2 + term; for example, grade 1 term 1 reads slot 3 of the textbook's list
        // from primaryGradeNewWords.
        newWords = gameManager.primaryGradeNewWords[Common.GetPrimaryTextbookIndex(textbook)][grade * 2 + term];
    }

    public override void InitWordContainers()
    {
        string word_file_name = "ProdWord" + Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;
        // One exam file per textbook, grade and term, named from the degree name of
        // gameManager.modeIndex; a missing asset makes .text throw.
        string[] text = ((TextAsset)Resources.Load("GradeWords/" + word_file_name)).text.Trim().Split('#');
        string line;
        string[] word;

        Dictionary<string, string> dict_word_exam = new Dictionary<string, string>();

        for (int i = 0; i < text.Length; i++)
        {
            line = text[i];
            word = line.Split('$');
            // Records have the form word$level; a missing '$' or a repeated word throws here,
            // before any bank is read.
            dict_word_exam.Add(word[0], word[1]);
        }


        // Cleared before refilling, so a second call rebuilds the list instead of appending to it.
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
                // Overwrites the level field in the split array, so the stored record carries the
                // exam level, not the bank's.
                word[index_of_level] = dict_word_exam[word_name];
                // Primary is read first, then junior, then high; a word already kept from an
                // earlier bank is skipped.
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
            // Non-integer levels make int.Parse throw; a level of 0 or below keeps the word out of
            // wordNames, though it stays in words.
            level= int.Parse( words[i][index_of_level] );
            if (level <= 0)
                continue;
            wordNames.Add(word_name);
        }
        
        SetNewWords();
    }

    public override void ClearNewWordsContainer()
    {
        // Both calls go through the static-backed properties, so this empties the dictionaries for
        // every instance at once.
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }
    public override void RandomGroupNewWords()
    {
        base.RandomGroupNewWords();
    }

    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
