/*
 * New-words listening variant with the same modeIndex 114 as Mode14Listening, leaving the medal
 * type to Mode0ListeningNewWords. Its new-word dictionaries, word lists, option-button positions
 * and InitWordContainers forward to the base. Unlike Mode14Listening it does not override
 * InitWordContainersCurrentLevel, so the base's version is used directly.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mode14ListeningNewWords : Mode0ListeningNewWords
{
    public override int modeIndex { get { return 114; } }
    #region others
    public override Dictionary<string, int> dictNewWords => base.dictNewWords;
    public override Dictionary<string, bool> dictNewWordsRemain => base.dictNewWordsRemain;

    public override List<string[]> words => base.words;

    public override List<string> wordNames => base.wordNames;

    public override List<string> wordNamesCurrentLevel => base.wordNamesCurrentLevel;
    public override List<string> allWordNamesCurrentLevel => base.allWordNamesCurrentLevel;

    public override Dictionary<string, bool> dictWordNamesCurrentLevel => base.dictWordNamesCurrentLevel;

    public override List<Vector2> positionsOptionButton => base.positionsOptionButton;

    public override List<string> wordNamesCurrentLevelPlusX => base.wordNamesCurrentLevelPlusX;

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }
    #endregion
}
