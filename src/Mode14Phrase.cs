/*
 * Phrase mode that reports modeIndex 214 and a Gold medal type, sharing 214 with
 * Mode14PhraseNewWords. It overrides only collection getters, each returning the Mode0Phrase
 * value. With no InitWordContainers override, container setup is entirely the base's.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode14Phrase : Mode0Phrase
{

    public override int modeIndex { get { return 214; } }
    public override string medalType { get { return "Gold"; } }
    #region others
    public override List<string[]> words => base.words;

    public override List<string> wordNames => base.wordNames;

    public override List<string> wordNamesCurrentLevel => base.wordNamesCurrentLevel;

    public override List<string> allWordNamesCurrentLevel => base.allWordNamesCurrentLevel;

    public override Dictionary<string, bool> dictWordNamesCurrentLevel => base.dictWordNamesCurrentLevel;

    public override List<Vector2> positionsOptionButton => base.positionsOptionButton;

    public override List<GameObject> optionButtons => base.optionButtons;
    #endregion
}
