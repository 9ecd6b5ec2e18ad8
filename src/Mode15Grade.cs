/*
 * Builds the word list for mode 15's graded word game from two text resources: a file of
 * word-to-level pairs chosen by textbook, grade and term, and the shared "ProdWords" file of full
 * word records. InitWordContainers keeps only the records whose word appears in the graded file,
 * replaces each kept record's level with the graded value, and puts the words whose level is above
 * zero into wordNames. It then calls SetNewWords. The other members pass straight through to the
 * base class.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Mode15Grade : Mode0Grade {
  /// <summary>
  /// This list is static, so every instance of this class shares it; InitWordContainers clears it
  /// before refilling.
  /// </summary>
  private static List<string[]> m_Words;
  public Mode15Grade() {
  }
  public override int modeIndex {
    get {
      return 15;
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
  public override Dictionary<string, bool> dictWordNamesCurrentLevel {
    get {
      return base.dictWordNamesCurrentLevel;
    }
  }
  public override List<List<Vector2>> positions {
    get {
      return base.positions;
    }
  }
  public override List<GameObject> partWordImages {
    get {
      return base.partWordImages;
    }
  }
  public override List<GameObject> partWordButtons {
    get {
      return base.partWordButtons;
    }
  }
  public override List<List<string>> splitedRandomWords {
    get {
      return base.splitedRandomWords;
    }
    set {
      base.splitedRandomWords = value;
    }
  }
  public override void SetNewWords() {
    newWords = gameManager.nceGradeNewWords[term];
  }
  public override void SaveNewWords() {
    base.SaveNewWords();
  }
  public override void InitWordContainers() {
    // The degree name comes from gameManager.modeIndex, not from this class's own modeIndex.
    string filename = "ProdWord" + Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;
    string text = ((TextAsset)Resources.Load("GradeWords/" + filename)).text;
    Dictionary<string, string> dict = new Dictionary<string, string>();
    // Entries are separated by '#' and split into a key and a value by '$'. dict.Add throws if a
    // key repeats, and an entry with no '$' makes s[1] out of range.
    string[] splits = text.Split('#');
    foreach (string item in splits) {
      string[] s = item.Split('$');
      dict.Add(s[0], s[1]);
    }
    words.Clear();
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
        // The graded level overwrites the record's level in place, so the stored record carries
        // the textbook's level, not the shared one.
        parts[indexOfLevel] = dict[word];
        if (!Common.IsWordInWords(word, words)) {
          words.Add(parts);
        }
      }
    }
    wordNames.Clear();
    foreach (string[] item in words) {
      word = item[indexOfWord];
      // int.Parse throws on a non-numeric level. A level of 0 or less keeps the record in words
      // but leaves it out of wordNames.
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
