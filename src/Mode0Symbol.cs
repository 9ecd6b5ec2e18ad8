/*
 * Builds the word list for one phonetic-symbol game mode from two text resources and finds, for
 * each word, where the current mode's symbols occur in its phonetic spelling. InitWordContainers
 * keeps only words listed in the symbol resource, then calls SetDictPositionSymbols on each
 * phonetic string to map character positions to symbols. It records matching words in wordNames
 * and their comma-joined positions in dictSymbols. The word containers are static, so every
 * instance shares them; sb, dictPositionSymbols and positionSymbolLenght2 are per-instance scratch
 * space reused on each call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class Mode0Symbol : Mode
{
    /// <summary>
    /// Static, so the lists and dictionary below are shared by every Mode0Symbol and survive
    /// between instances until cleared.
    /// </summary>
    private static List<string[]> m_Words; //所有单词
    private static List<string> m_WordNames; //此模式下所有单词，不重复
    private static List<string> m_allSymbols; //所有音标

    private static Dictionary<string, string> m_dictSymbols; //音标

    public StringBuilder sb = new StringBuilder();
    //此单词中的音标和其位置
    public Dictionary<int, string> dictPositionSymbols = new Dictionary<int, string>();
    /// <summary>
    /// Start positions of the two-character symbols found by the first pass of
    /// SetDictPositionSymbols, used to stop their characters being counted again as single symbols.
    /// </summary>
    public List<int> positionSymbolLenght2 = new List<int>();

    public override int modeIndex
    {
        // 400 % 100 gives 0, the index used by SetNewWords and GetKey.
        get { return 400; }
    }

    public override string medalType
    {
        get { return "Copper"; }
    }

    public override string display
    {
        get { return "SymbolWords"; }
    }

    void Start ()
    {
	
	}
	
	void Update ()
    {
	}

    //此模式下的所有单词
    public override List<string[]> words
    {
        get
        {
            if (m_Words == null)
                m_Words = new List<string[]>();
            return m_Words;
        }
    }
    //同一个单词，可能有多种音标，过滤掉相同拼写的单词
    public override List<string> wordNames
    {
        get
        {
            if(m_WordNames == null)
                m_WordNames = new List<string>();
            return m_WordNames;
        }
    }


    //此模式下的音标和其对应的意思
    public override Dictionary<string, string> dictSymbols
    {
        get
        {
            if(m_dictSymbols == null)
                m_dictSymbols = new Dictionary<string, string>();
            return m_dictSymbols;
        }
    }

    //由1-2个字母组成的音标
    public List<string> allSymbols
    {
        get
        {
            if(m_allSymbols == null)
                m_allSymbols = new List<string>();
            // Reloads from Common whenever the list is empty, so after ClearContainers the next
            // read fetches the symbols again.
            if(m_allSymbols.Count == 0)
                m_allSymbols = Common.GetAllSymbols();
            return m_allSymbols;
        }
    }

    //设置本关新发的词、字母对
    public override void SetNewWords()
    {
        newWords = gameManager.newWordsSymbol[modeIndex % 100];
    }

    public override void SaveNewWords()
    {
        string strNewWords = Common.GetNewWordsString(newWords);
        PlayerPrefs.SetString(GetKey(), strNewWords);
    }

    public override string GetKey()
    {
        // With modeIndex 400 this yields "NewWordsSymbol500".
        return "NewWordsSymbol" + (modeIndex % 100 + 500);
    }

    //获取此单词的释义 
    public override string[] GetWordDetail(string word)
    {
        // Linear search that returns the first row whose word column matches, or null if none
        // does; a word with several phonetic rows gives back only the earliest.
        int indexWord = Common.indexOfWord;
        for (int i = 0; i < words.Count; i++)
        {
            string[] strWord = words[i];
            if (word == strWord[indexWord])
                return strWord;
        }
        return null;
    }



    public override void InitWordContainers()
    {
        words.Clear();
        wordNames.Clear();
        dictSymbols.Clear();
        dictPositionSymbols.Clear();

        string wordName;
        string phonogram;
        int indexWord = Common.indexOfWord;
        int indexLevel = Common.indexOfLevel;
        int indexFrequent = Common.indexOfFrequent;
        int indexPhonogram = Common.indexOfPhonogram;
        //把带该音标的词，添加到容器中
        var text = (Resources.Load("ProdSymbolGame" + Common.GetDegreeName(modeIndex)) as TextAsset).text;
        // Each '#'-separated record is '$'-separated: field 0 is the word and field 1 is the value
        // later written into the level column; only the first record for a word is kept.
        var strSplit = text.Trim().Split('#');
        Dictionary<string, string> dict = new Dictionary<string, string>();
        for (int i = 0; i < strSplit.Length; i++)
        {
            var strLine = strSplit[i].Split('$');
            wordName = strLine[0];
            if (dict.ContainsKey(wordName))
                continue;
            dict.Add(wordName, strLine[1]);
        }

        //所有的词
        text = (Resources.Load("ProdWord" + Common.GetDegreeName(modeIndex)) as TextAsset).text;
        strSplit = text.Trim().Split('#');
        foreach (var item in strSplit)
        {
            var strLine = item.Split('$');
            wordName = strLine[indexWord];
            // Words absent from the symbol resource are dropped, and a kept row has its level
            // field overwritten by the symbol resource's value.
            if (dict.ContainsKey(strLine[indexWord]))
            {
                strLine[indexLevel] = dict[wordName];
                words.Add(strLine);
            }
        }

        var symbolsLength2 = Common.GetSymbolsLength2();
        var symbolsLength1 = Common.GetSymbolsLength1();
        strSplit = symbol.Split('/');
        for (int i = 0; i < strSplit.Length; i++)
        {
            // Drops the first and last character of each '/'-separated piece of symbol before
            // comparing it with detected symbols.
            string strSplitItem = strSplit[i].Substring(1, strSplit[i].Length - 2);
            for (int k = 0; k < words.Count; k++)
            {
                wordName = words[k][indexWord];
                // A word already matched by an earlier piece or an earlier row is skipped, which
                // keeps wordNames unique and prevents a duplicate key in dictSymbols.
                if (wordNames.Contains(wordName))
                    continue;

                phonogram = words[k][indexPhonogram];

                if (phonogram == string.Empty)
                    continue;
                SetDictPositionSymbols(phonogram, symbolsLength2, symbolsLength1);

                sb.Remove(0, sb.Length);
                foreach (var item in dictPositionSymbols)
                {
                    if (item.Value == strSplitItem)
                        sb.Append(item.Key + ",");
                }
                if (sb.Length == 0)
                    continue;

                wordNames.Add(wordName);
                // Trailing comma is trimmed, so positions 2 and 5 are stored as "2,5".
                dictSymbols.Add(wordName, sb.ToString().Substring(0, sb.Length - 1));
            }
        }
        wordNames.Sort();
        SetNewWords();
    }

    /// <summary>
    /// Two passes over phonogram. The first skips the stress marks ˈ and ˌ and greedily matches
    /// two-character symbols, jumping two places on a hit. The second adds each single-character
    /// symbol whose position is not inside a two-character match. For example, if "tʃ" is in
    /// symbolsLength2 and "ɪ" and "p" are in symbolsLength1, "ˈtʃɪp" maps to {1:"tʃ", 3:"ɪ",
    /// 4:"p"}.
    /// </summary>
    protected void SetDictPositionSymbols(string phonogram, List<string> symbolsLength2, List<string> symbolsLength1)
    {
        dictPositionSymbols.Clear();
        positionSymbolLenght2.Clear();
        string strSymbol = string.Empty;
        for (int i = 0; i < phonogram.Length; )
        {
            strSymbol = string.Empty;
            strSymbol = phonogram.Substring(i, 1);
            if (strSymbol == "ˈ" || strSymbol == "ˌ")
            {
                i += 1;
                continue;
            }
            //取两个字母来判断是否为由两个字母组成的音标
            if (i == phonogram.Length - 1)
                strSymbol = phonogram.Substring(i, 1);
            else
                strSymbol = phonogram.Substring(i, 2);
            if (symbolsLength2.Contains(strSymbol))
            {
                positionSymbolLenght2.Add(i);
                dictPositionSymbols.Add(i, strSymbol);
                i += 2;
            }
            else
                i += 1;
        }
        for (int i = 0; i < phonogram.Length; i++)
        {
            //单个字母组成的音标，如 I
            string symbol = phonogram.Substring(i, 1);
            if (!symbolsLength1.Contains(symbol))
                continue;
            if (positionSymbolLenght2.Count == 0)
                dictPositionSymbols.Add(i, symbol);
            else
            {
                //由两个字母组成的音标
                bool isContinue = false;
                for (int k = 0; k < positionSymbolLenght2.Count; k++)
                {
                    // Position i belongs to a two-character symbol if it is that symbol's start or
                    // the character after it.
                    if (i == positionSymbolLenght2[k] || i == positionSymbolLenght2[k] + 1)
                    {
                        isContinue = true;
                        break;
                    }
                }
                if (!isContinue)
                    dictPositionSymbols.Add(i, symbol);
            }
        }
    }

    public override void PlayPanelInAnimation()
    {
        // Passes the manager and the current symbol to the panel before starting its animation, so
        // the panel has them when it plays.
        var symbolWords = gameManager.symbolWordsPanel.GetComponent<SymbolWords>();
        symbolWords.gameManager = gameManager;
        symbolWords.symbol = symbol;
        symbolWords.PlayInAnimation();
    }

    public override void ClearContainers()
    {
        base.ClearContainers();
        words.Clear();
        wordNames.Clear();
        // Clears the shared static containers, so every instance loses its words until
        // InitWordContainers runs again.
        allSymbols.Clear();
        dictSymbols.Clear();
    }

}
