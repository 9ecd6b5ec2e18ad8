/*
 * Phrase new-words mode that differs from Mode0PhraseNewWords only in reporting modeIndex 213.
 * Each of its other members returns the base's value or just calls the base, so the new-word
 * dictionaries, word lists, option-button positions, buttons and container setup are all the base
 * class's own.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode13PhraseNewWords : Mode0PhraseNewWords
{

    public override int modeIndex { get { return 213; } }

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

    /// <summary>
    /// Calls only the base, so container setup follows Mode0PhraseNewWords exactly.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }
    #endregion
}
