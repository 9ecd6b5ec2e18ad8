/*
 * Loads words for the new-words variant of mode 15's graded word game. InitWordContainers joins a
 * graded resource of word-to-level pairs with the shared "ProdWords" records: it keeps the
 * matching records with their level replaced and lists the words whose level is positive. Unlike
 * the plain grade class, it does not call SetNewWords at the end; SetNewWords reads the term's
 * entry from gameManager.nceGradeNewWords. ClearNewWordsContainer empties both new-word
 * dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Mode15GradeNewWords : Mode0GradeNewWords {
  public Mode15GradeNewWords() {
  }
  public override int modeIndex {
    get {
      return 15;
    }
  }
  public override Dictionary<string, int> dictNewWords {
    get {
      return base.dictNewWords;
    }
  }
  public override Dictionary<string, bool> dictNewWordsRemain {
    get {
      return base.dictNewWordsRemain;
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
  public override List<string> wordNamesCurrentLevelPlusX {
    get {
      return base.wordNamesCurrentLevelPlusX;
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
    // term is the index into nceGradeNewWords, so it must be a valid index or key there.
    newWords = gameManager.nceGradeNewWords[term];
  }
  public override void InitWordContainers() {
    // The degree name comes from gameManager.modeIndex, not from this class's modeIndex of 15.
    string filename = "ProdWord" + Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;
    string text = ((TextAsset)Resources.Load("GradeWords/" + filename)).text;
    Dictionary<string, string> dict = new Dictionary<string, string>();
    string[] splits = text.Split('#');
    foreach (string item in splits) {
      string[] s = item.Split('$');
      dict.Add(s[0], s[1]);
    }
    // This class does not override words, so this clears the base class's list.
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
        parts[indexOfLevel] = dict[word];
        // A word that appears twice in ProdWords is added once, and the first matching record
        // wins.
        if (!Common.IsWordInWords(word, words)) {
          words.Add(parts);
        }
      }
    }
    wordNames.Clear();
    foreach (string[] item in words) {
      word = item[indexOfWord];
      wordLevel = int.Parse(item[indexOfLevel]);
      // Records with a level of 0 or less stay in words but are left out of wordNames.
      if (wordLevel > 0) {
        wordNames.Add(word);
      }
    }
  }
  public override void ClearNewWordsContainer() {
    // Both dictionaries are emptied together, so the next grouping starts with no leftover levels
    // or remaining flags.
    dictNewWords.Clear();
    dictNewWordsRemain.Clear();
  }
  public override void RandomGroupNewWords() {
    base.RandomGroupNewWords();
  }
  public override void InitWordContainersCurrentLevel() {
    base.InitWordContainersCurrentLevel();
  }
}
