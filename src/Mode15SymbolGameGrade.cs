/*
 * Loads the word set for mode 15's graded symbol game, whose modeIndex is 515. InitWordContainers
 * clears words and wordNames, reads word-to-level pairs from a "GradeSymbols" resource, and keeps
 * the matching "ProdWords" records with their level replaced. It lists the words with a positive
 * level in wordNames. Last, it sets newWords from the listening new-word table for the current
 * term.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Mode15SymbolGameGrade : Mode0SymbolGameGrade {
  /// <summary>
  /// This list is static and shared by every instance; InitWordContainers clears it before each
  /// load.
  /// </summary>
  private static List<string[]> m_Words;
  public Mode15SymbolGameGrade() {
  }
  public override int modeIndex {
    get {
      return 515;
    }
  }
  public override List<string[]> words {
    get {
      if (m_Words == null) {
        m_Words = new List<string[]>();
      }
      return m_Words;
    }
  }
  public override List<string> wordNames {
    get {
      return base.wordNames;
    }
  }
  public override List<string> wordNamesCurrentLevel {
    get {
      return base.wordNamesCurrentLevel;
    }
  }
  public override List<string> allWordNamesCurrentLevel {
    get {
      return base.allWordNamesCurrentLevel;
    }
  }
  public override Dictionary<string, bool> dictWordNamesCurrentLevel {
    get {
      return base.dictWordNamesCurrentLevel;
    }
  }
  public override List<Vector2> positionsOptionButton {
    get {
      return base.positionsOptionButton;
    }
  }
  public override void SetNewWords() {
    // The list comes from the listening table, not a symbol-specific one.
    newWords = gameManager.nceGradeNewWordsListening[term];
  }
  public override void SaveNewWords() {
    base.SaveNewWords();
  }
  public override void InitWordContainers() {
    words.Clear();
    wordNames.Clear();
    // The degree name comes from gameManager.modeSymbolGameIndex, not from modeIndex.
    string filename = "ProdSymbol" + Common.GetDegreeName(gameManager.modeSymbolGameIndex) + textbook + grade + term;
    string text = ((TextAsset)Resources.Load("GradeSymbols/" + filename)).text;
    Dictionary<string, string> dict = new Dictionary<string, string>();
    // Trim removes surrounding whitespace, such as a final newline, which would otherwise stick to
    // the last key or value.
    string[] splits = text.Trim().Split('#');
    foreach (string item in splits) {
      string[] s = item.Split('$');
      dict.Add(s[0], s[1]);
    }
    string word;
    int wordLevel;
    int indexOfWord = Common.indexOfWord;
    int indexOfLevel = Common.indexOfLevel;
    text = ((TextAsset)Resources.Load("ProdWords")).text;
    splits = text.Split('#');
    foreach (string item in splits) {
      string[] parts = item.Split('$');
      word = parts[indexOfWord];
      if (dict.ContainsKey(word)) {
        parts[indexOfLevel] = dict[word];
        // A word repeated in ProdWords is added only once, and its first record is kept.
        if (!Common.IsWordInWords(word, words)) {
          words.Add(parts);
        }
      }
    }
    foreach (string[] item in words) {
      word = item[indexOfWord];
      // Records with a level of 0 or less stay in words but are left out of wordNames.
      wordLevel = int.Parse(item[indexOfLevel]);
      if (wordLevel > 0) {
        wordNames.Add(word);
      }
    }
    SetNewWords();
  }
  public override void InitWordContainersCurrentLevel() {
    base.InitWordContainersCurrentLevel();
  }
  public override List<string> wordNamesCurrentLevelPlusX {
    get {
      return base.wordNamesCurrentLevelPlusX;
    }
  }
}
