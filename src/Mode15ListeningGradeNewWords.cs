/*
 * Configures the new-words listening variant of mode 15 with modeIndex 115. It overrides only two
 * behaviours: SetNewWords, which takes the term's list from gameManager.nceGradeNewWordsListening,
 * and ClearNewWordsContainer, which empties dictNewWords and dictNewWordsRemain. Every other
 * member forwards to the base class.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Mode15ListeningGradeNewWords : Mode0ListeningGradeNewWords {
  public Mode15ListeningGradeNewWords() {
  }
  public override int modeIndex {
    get {
      return 115;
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
  public override List<string> wordNamesCurrentLevelPlusX {
    get {
      return base.wordNamesCurrentLevelPlusX;
    }
  }
  public override void SetNewWords() {
    // The list comes from the listening table indexed by term, the same table the listening grade
    // class uses.
    newWords = gameManager.nceGradeNewWordsListening[term];
  }
  public override void InitWordContainers() {
    base.InitWordContainers();
  }
  public override void InitParams() {
    base.InitParams();
  }
  public override void ClearNewWordsContainer() {
    // Both dictionaries are cleared together so levels and remaining flags stay consistent.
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
