/*
 * Builds word-splitting puzzles in shared static lists: every target word in wordsByLevel,
 * together with generated distractor words, is cut into two or three pieces marked by spaces.
 * SetSplitedWords picks the two- or three-piece path from panelCount; each path re-cuts up to a
 * retry limit while pieces from different words can still be joined into another word from
 * subsetWordsTotal1 or subsetWordsTotal2. The split generators, the idle-word fillers and the
 * merge checks all share splitedWords, wordsIdle, container, randomIndices and sb, so they must
 * not run in parallel. panelCount, idleWordCount, wordsByLevel and both subset lists must be
 * filled before SetSplitedWords is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class SplitWord : MonoBehaviour
{
    public static string degree;//程度：最浅（small），浅（less）、标准（more）、较难（normal）、难（hard）、最难（great）
    public static List<string> wordsTotal = new List<string>();
    public static List<string> subsetWordsTotal1 = new List<string>();
    public static List<string> subsetWordsTotal2 = new List<string>();
    public static List<string> wordsByDegree = new List<string>();
    public static List<string> wordsByLevel = new List<string>();
    public static List<string> wordsIdle = new List<string>();
    public static List<string> container = new List<string>();
    public static List<string> splitedWords = new List<string>();
    static List<int> randomIndices = new List<int>();
    static StringBuilder sb = new StringBuilder();
    public static bool isSplitValid;
    /// <summary>
    /// Letters added to distractor words in SetIdleWords2.
    /// </summary>
    static string[] rareLetters = new string[] { "v", "k", "j", "x", "q", "z" };//生僻字母（VKJXQZ）
    public static int panelCount;
    public static int idleWordCount;


    /// <summary>
    /// 在单词随机嵌入罕见字母
    /// </summary>
    /// <param name="word"></param>
    /// <returns></returns>
    static string AddLetterToWord(string word)
    {
        string result;
        while (true)
        {
            var index = UnityEngine.Random.Range(0, rareLetters.Length);
            var letter = rareLetters[index];
            if (word.Contains(letter))
            {
                continue;
            }
            result = word.Insert(UnityEngine.Random.Range(1, word.Length), letter.ToString());
            break;
        }
        return result;
    }

    /// <summary>
    /// 按单词长度升序排序
    /// </summary>
    /// <param name="words"></param>
    static void SortWordsByLength(List<string> words)
    {
        for (int i = 1; i < words.Count; i++)
        {
            var temp = words[i];
            var j = i;
            while ((j > 0) && (words[j - 1].Length > temp.Length))
            {
                words[j] = words[j - 1];
                j = j - 1;
            }
            words[j] = temp;
        }
    }

    //string类型不能直接反转，需转换为char类型后反转，可使用字符串的静态构造方法，重新构建新的字符串
    static string GetReverseString(string s)
    {
        char temp;
        char[] chars = s.ToCharArray();//将字符串转换为char类型
        for (int i = 0; i < chars.Length / 2; i++)
        {
            temp = chars[i];
            chars[i] = s[chars.Length - i - 1];
            chars[chars.Length - i - 1] = temp;
        }

        sb.Remove(0, sb.Length);
        for (int i = 0; i < chars.Length; i++)
        {
            sb.Append(chars[i]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Values of panelCount other than 2 and 3 leave splitedWords unchanged.
    /// </summary>
    public static void SetSplitedWords()
    {
        switch (panelCount)
        {
            case 2:
                SetSplitedWordsFor2Panels();
                break;
            case 3:
                GetSplitedWordsFor3Panels();
                break;
        }
    }

    static void SetSplitedWordsFor2Panels1()//所有新词都不同
    {
        int j = 0;
        int maxTryCount = 1;
        // The do-while allows at most two attempts, and stops early once no unwanted merge exists.
        do
        {
            j += 1;
            SetSplitedWordsFor2Panels(wordsByLevel, idleWordCount);
            if (!isSplitValid)
            {
                maxTryCount = 1;
            }

            if (!RandomMergedWordFor2PanelsExsits(wordsByLevel, wordsTotal))
            {
                break;
            }
        }
        while (j <= maxTryCount);
    }

    static void GetSplitedWordsFor3Panels1()//所有新词都不同
    {
        int j = 0;
        var maxTryCount = 1;
        do
        {
            j += 1;
            SetSplitedWordsFor3Panels(wordsByLevel, idleWordCount);
            if (!isSplitValid)
            {
                maxTryCount = 1;
            }

            if (!RandomMergedWordFor3PanelsExsits(wordsByLevel))
            {
                break;
            }
        }
        while (j <= maxTryCount);
    }

    static void SetSplitedWordsFor2Panels()
    {
        int j = 0;
        var maxTryCount = 100;
        // Runs up to 101 attempts, or fewer once isSplitValid is false and the cap drops to 50; if
        // every attempt still allows an unwanted merge, the last split is kept.
        do
        {
            j += 1;
            SetSplitedWordsFor2Panels(wordsByLevel, idleWordCount);
            if (!isSplitValid)
            {
                maxTryCount = 50;
            }

            if (!RandomMergedWordFor2PanelsExsits(wordsByLevel, wordsTotal))
            {
                break;
            }
        }
        while (j <= maxTryCount);
    }

    static void GetSplitedWordsFor3Panels()
    {
        int j = 0;
        var maxTryCount = 50;
        // Same scheme as the two-piece retry loop, with up to 51 attempts, or 10 once isSplitValid
        // is false.
        do
        {
            j += 1;
            SetSplitedWordsFor3Panels(wordsByLevel, idleWordCount);
            if (!isSplitValid)
            {
                maxTryCount = 10;
            }

            if (!RandomMergedWordFor3PanelsExsits(wordsByLevel))
            {
                break;
            }
        }
        while (j <= maxTryCount);
    }

    /// <summary>
    /// 生成拆分的单词
    /// </summary>
    public static void SetSplitedWordsFor2Panels(List<string> wordsByLevel, int idleWordCount)//所有新词都不同
    {
        // SetIdleWords1 reads the static idleWordCount, not the parameter.
        SetIdleWords1();
        container.Clear();
        container.AddRange(wordsByLevel);
        container.AddRange(wordsIdle);
        splitedWords.Clear();

        for (int i = 0; i < container.Count; i++)
        {
            int index;
            var splitedWord = container[i];
            // A single space at index 1 to Length - 1 leaves both halves non-empty, so "apple" cut
            // at 2 gives "ap ple".
            index = UnityEngine.Random.Range(1, splitedWord.Length);
            splitedWord = splitedWord.Insert(index, " ");
            splitedWords.Add(splitedWord);
        }
    }

    /// <summary>
    /// 匹配封闭式单词
    /// </summary>
    /// <returns></returns>
    public static bool RandomMergedWordFor2PanelsExsits(List<string> wordByLevel, List<string> wordsTotal)
    {
        var count = splitedWords.Count;
        for (int i = 0; i < count; i++)
        {
            var word1 = splitedWords[i].Split(' ')[0];
            for (int j = 0; j < count; j++)
            {
                if (j == i)
                {
                    continue;
                }
                var word2 = splitedWords[j].Split(' ')[1];
                sb.Remove(0, sb.Length);
                sb.Append(word1);
                sb.Append(word2);
                var word = sb.ToString();
                if (wordsByLevel.Contains(word))//生成单词与目标单词相同
                {
                    continue;
                }

                if (subsetWordsTotal1.Contains(word))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static void SetSplitedWordsFor3Panels(List<string> wordsByLevel, int idleWordCount)
    {
        SetIdleWords2();
        container.Clear();
        container.AddRange(wordsByLevel);
        container.AddRange(wordsIdle);
        splitedWords.Clear();

        for (int i = 0; i < container.Count; i++)
        {
            var word = container[i];
            SetRandomIndicesToSplitWord(word.Length);
            randomIndices.Sort();
            // Part one runs through index1, part two through index2, part three is the rest;
            // "something" with indices 2 and 5 gives "som eth ing".
            var index1 = randomIndices[0];
            var index2 = randomIndices[1];
            sb.Remove(0, sb.Length);
            sb.Append(word.Substring(0, index1 + 1));
            sb.Append(" ");
            sb.Append(word.Substring(index1 + 1, index2 - index1));
            sb.Append(" ");
            sb.Append(word.Substring(index2 + 1, word.Length - 1 - index2));
            splitedWords.Add(sb.ToString());
        }
    }

    /// <summary>
    /// 匹配封闭式单词
    /// </summary>
    /// <returns></returns>
    public static bool RandomMergedWordFor3PanelsExsits(List<string> wordsByLevel)
    {
        var count = splitedWords.Count;
        for (int i = 0; i < count; i++)
        {
            var word1 = splitedWords[i].Split(' ')[0];
            for (int j = 0; j < count; j++)
            {
                var word2 = splitedWords[j].Split(' ')[1];
                for (int k = 0; k < count; k++)
                {
                    // Only the triple that takes all three pieces from the same word is skipped;
                    // triples mixing two pieces of one word are still checked against
                    // subsetWordsTotal2.
                    if (k == j && k == i)
                    {
                        continue;
                    }
                    var word3 = splitedWords[k].Split(' ')[2];
                    sb.Remove(0, sb.Length);
                    sb.Append(word1);
                    sb.Append(word2);
                    sb.Append(word3);
                    var word = sb.ToString();
                    if (wordsByLevel.Contains(word))//生成单词与目标单词相同
                    {
                        continue;
                    }
                    if (subsetWordsTotal2.Contains(word))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    static void SetIdleWords1()
    {
        wordsIdle.Clear();
        while (true)
        {
            if (wordsIdle.Count == idleWordCount)
            {
                break;
            }
            // Takes the five letters after the first of a random subsetWordsTotal2 word, so
            // "Example" gives "xampl"; such words need at least six letters. Duplicates are not
            // checked.
            var index = UnityEngine.Random.Range(0, subsetWordsTotal2.Count);
            var word = subsetWordsTotal2[index];
            word = word.Substring(1, 5).ToLower();
            if (!subsetWordsTotal1.Contains(word))
            {
                wordsIdle.Add(word);
            }
        }
    }

    static void SetIdleWords2()
    {
        wordsIdle.Clear();
        while (true)
        {
            if (wordsIdle.Count == idleWordCount)
            {
                break;
            }
            // Drops the first letter, lower-cases the rest and inserts a rare letter, so "Planet"
            // might become "laznet"; the result is kept only if it is not itself in
            // subsetWordsTotal2.
            var index = UnityEngine.Random.Range(0, subsetWordsTotal2.Count);
            var word = subsetWordsTotal2[index];
            word = word.ToLower();
            word = word.Remove(0, 1);
            word = AddLetterToWord(word);

            if (!subsetWordsTotal2.Contains(word))
            {
                wordsIdle.Add(word);
            }
        }
    }

    // 确定两个切割线的随机索引，使得每个单词块的长度就不超过按钮所能容纳的字母数
    static void SetRandomIndicesToSplitWord(int wordLength)
    {
        randomIndices.Clear();
        int maxWordLength = GetMaxWordLengthInButton(wordLength);
        // Redraws until every part has between 2 and maxWordLength letters; for length 9 with a
        // limit of 5, indices 2 and 5 give parts of 3, 3 and 3.
        while (true)
        {
            GenerateRandomSequence(2, wordLength - 1);
            randomIndices.Sort();
            var index1 = randomIndices[0];
            var index2 = randomIndices[1];
            var wordPart1Length = index1 + 1;
            var wordPart2Length = index2 - index1;
            var wordPart3Length = wordLength - 1 - index2;

            if ((wordPart1Length <= maxWordLength) && (wordPart1Length > 1)
                && (wordPart2Length <= maxWordLength) && (wordPart2Length > 1)
                && (wordPart3Length <= maxWordLength) && (wordPart3Length > 1)
            )
            {
                break;
            }
        }
    }

    /// <summary>
    /// Fills randomIndices with count distinct values from 0 to max inclusive, because Unity's
    /// integer Random.Range excludes its upper bound.
    /// </summary>
    public static void GenerateRandomSequence(int count, int max)
    {
        randomIndices.Clear();
        while (true)
        {
            if (randomIndices.Count == count)
            {
                break;
            }
            var index = UnityEngine.Random.Range(0, max + 1);
            if (randomIndices.Contains(index))
            {
                continue;
            }

            randomIndices.Add(index);
        }
    }

    /// <summary>
    /// Five letters per button, or for words longer than 15, a third of the length plus one, so 18
    /// letters allow 7.
    /// </summary>
    static int GetMaxWordLengthInButton(int wordLength)
    {
        int maxWordLengthInButton = 5;
        if (wordLength > 15)
        {
            maxWordLengthInButton = wordLength / 3 + 1;
        }
        return maxWordLengthInButton;
    }

    /// <summary>
    /// Uses the same threshold as GetPanelCount, pairing two-piece puzzles with subsetWordsTotal1
    /// and three-piece puzzles with subsetWordsTotal2.
    /// </summary>
    static List<string> GetSubsetWordsTotal(int maxLengthByLevel)
    {
        if (maxLengthByLevel < Common.wordLengthToSeperate)
        {
            return subsetWordsTotal1;
        }
        return subsetWordsTotal2;
    }

    /// <summary>
    /// Returns 0 for an empty list.
    /// </summary>
    public static int GetMaxWordLength(List<string> words)
    {
        var maxWordLengthByLevel = 0;
        foreach (var item in words)
        {
            if (item.Length > maxWordLengthByLevel)
            {
                maxWordLengthByLevel = item.Length;
            }
        }
        return maxWordLengthByLevel;
    }

    /// <summary>
    /// 按关卡获取干扰单词数量
    /// </summary>
    /// <param name="level">关卡</param>
    /// <returns>干扰单词数量</returns>
    static int GetIdleWordCountByLevel(int level)
    {
        // One distractor below level 100, two from level 100 on.
        var count = 0;
        if (level < 100)
        {
            count = 1;
        }
        else
        {
            count = 2;
        }
        return count;
    }

    /// <summary>
    /// 获取面板数量，区分两种类型：一般型（2个面板）；困难型（3个面板）
    /// </summary>
    /// <param name="maxLengthByLevel">此难度级别的最长单词</param>
    /// <returns>面板数量</returns>
    public static int GetPanelCount(int maxLengthByLevel)
    {
        var count = 0;
        if (maxLengthByLevel < Common.wordLengthToSeperate)
        {
            count = 2;
        }
        else
        {
            count = 3;
        }

        return count;
    }
}
