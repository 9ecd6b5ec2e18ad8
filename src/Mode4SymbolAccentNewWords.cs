/*
 * Subclasses Mode0SymbolAccentNewWords with mode index 604, the same as Mode4SymbolAccent. The
 * new-word dictionaries, word and level lists, option positions and option buttons all return the
 * base value, and both initialisation methods only call the base. All state and behaviour
 * therefore come from the parent. Neither medal type nor score unit is overridden here.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class Mode4SymbolAccentNewWords : Mode0SymbolAccentNewWords
{
    /// <summary>
    /// Shares 604 with Mode4SymbolAccent, so both accent classes report one index.
    /// </summary>
    public override int modeIndex { get { return 604; } }

    public override Dictionary<string, int> dictNewWords
    {
        get
        {
            return base.dictNewWords;
        }
    }

    public override Dictionary<string, bool> dictNewWordsRemain
    {
        get
        {
            return base.dictNewWordsRemain;
        }
    }

    public override List<string[]> words
    {
        get
        {
            return base.words;
        }
    }

    public override List<string> wordNames
    {
        get
        {
            return base.wordNames;
        }
    }

    public override List<string> wordNamesCurrentLevel
    {
        get
        {
            return base.wordNamesCurrentLevel;
        }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel
    {
        get
        {
            return base.dictWordNamesCurrentLevel;
        }
    }

    public override List<Vector2> positionsOptionButton
    {
        get
        {
            return base.positionsOptionButton;
        }
    }

    public override List<GameObject> optionButtons
    {
        get
        {
            return base.optionButtons;
        }
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }
    
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }   

    /// <summary>
    /// Delegates to the parent's per-level setup with no added steps.
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
