/*
 * Sets up mode 15's phrase game with modeIndex 215 and medal type "Gold". Word loading and every
 * other behaviour come unchanged from Mode0Phrase.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Mode15Phrase : Mode0Phrase {
  public Mode15Phrase() {
  }
  public override int modeIndex {
    get {
      return 215;
    }
  }
  /// <summary>
  /// The same medal type is returned for every level of this mode.
  /// </summary>
  public override string medalType {
    get {
      return "Gold";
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
  public override void InitWordContainers() {
    base.InitWordContainers();
  }
}
