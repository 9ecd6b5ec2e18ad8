/*
 * Loads the word set for the listening variant of mode 15, whose modeIndex is 115. It reads
 * word-to-level pairs from a "GradeListenings" resource named by degree, textbook, grade and term,
 * and takes the matching full records from "ProdWords" with their level replaced. Words with a
 * positive level go into wordNames. Finally it sets newWords from
 * gameManager.nceGradeNewWordsListening for the current term.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Mode15ListeningGrade : Mode0ListeningGrade {
  /// <summary>
  /// This list is static and shared by all instances; InitWordContainers clears it before each
  /// load.
  /// </summary>
  private static List<string[]> m_Words;
  public Mode15ListeningGrade() {
  }
  public override int modeIndex {
    get {
      return 115;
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
    newWords = gameManager.nceGradeNewWordsListening[term];
  }
  public override void SaveNewWords() {
    base.SaveNewWords();
  }
  public override void InitWordContainers() {
    // The degree name is taken from gameManager.modeIndex, which may differ from this class's 115.
    string filename = "ProdListening" + Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;
    string text = ((TextAsset)Resources.Load("GradeListenings/" + filename)).text;
    Dictionary<string, string> dict = new Dictionary<string, string>();
    string[] splits = text.Split('#');
    foreach (string item in splits) {
      string[] s = item.Split('$');
      // A repeated key makes dict.Add throw, and an entry without '$' has no s[1].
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
        // The listening file's level replaces the shared level inside the record array that gets
        // stored.
        parts[indexOfLevel] = dict[word];
        if (!Common.IsWordInWords(word, words)) {
          words.Add(parts);
        }
      }
    }
    wordNames.Clear();
    foreach (string[] item in words) {
      word = item[indexOfWord];
      // A non-numeric level makes int.Parse throw; a zero level keeps the record but hides it from
      // wordNames.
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
