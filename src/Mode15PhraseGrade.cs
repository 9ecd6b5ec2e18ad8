/*
 * Graded phrase game built on Mode15Phrase, with hasGrade returning true. GetKey and GetPath both
 * combine the mode index with textbook, grade and term, so stored progress and the phrase resource
 * vary with each textbook, grade and term. SetNewWords takes the term's entry from
 * gameManager.nceGradeNewWordsPhrase.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Mode15PhraseGrade : Mode15Phrase {
  public Mode15PhraseGrade() {
  }
  public override int modeIndex {
    get {
      return 215;
    }
  }
  public override bool hasGrade {
    get {
      return true;
    }
  }
  public override List<string[]> words {
    get {
      return base.words;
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
  public override List<GameObject> optionButtons {
    get {
      return base.optionButtons;
    }
  }
  public override string GetKey() {
    // The values are joined with no separator; for example, modeIndex 215, textbook "A", grade 3
    // and term 1 give "215A31".
    return modeIndex.ToString() + textbook + grade.ToString() + term.ToString();
  }
  public override string GetPath() {
    // Unlike the word classes, this takes the degree name from this class's own modeIndex.
    return "GradePhrases/ProdPhrase" + Common.GetDegreeName(modeIndex) + textbook + grade + term;
  }
  public override void SetNewWords() {
    newWords = gameManager.nceGradeNewWordsPhrase[term];
  }
  public override void SaveNewWords() {
    base.SaveNewWords();
  }
  public override void InitWordContainers() {
    base.InitWordContainers();
  }
}
