/*
 * New-words phrase variant with modeIndex 214, matching Mode14Phrase, and no medal type override.
 * Its new-word dictionaries, word lists, option positions and buttons return the
 * Mode0PhraseNewWords values, and InitWordContainers only calls the base. Apart from the index, it
 * is the same as Mode13PhraseNewWords.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode14PhraseNewWords : Mode0PhraseNewWords
{

    public override int modeIndex { get { return 214; } }
    #region others
    public override Dictionary<string, int> dictNewWords => base.dictNewWords;
    public override Dictionary<string, bool> dictNewWordsRemain => base.dictNewWordsRemain;

    public override List<string[]> words => base.words;

    public override List<string> wordNames => base.wordNames;

    public override List<string> wordNamesCurrentLevel => base.wordNamesCurrentLevel;

    public override List<string> allWordNamesCurrentLevel => base.allWordNamesCurrentLevel;

    public override Dictionary<string, bool> dictWordNamesCurrentLevel => base.dictWordNamesCurrentLevel;

    public override List<Vector2> positionsOptionButton => base.positionsOptionButton;

    public override List<GameObject> optionButtons => base.optionButtons;

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }
    #endregion
}
