/*
 * Provides the new-words accent form of mode 10 over Mode0SymbolAccentNewWords. It sets modeIndex
 * 610 and forwards the new-word dictionaries, word lists, option buttons and both init methods to
 * the base.
 */
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Ricimi;

public class Mode10SymbolAccentNewWords : Mode0SymbolAccentNewWords {
    
    public override int modeIndex
    {
        get{ return 610; }
    }

    /// <summary>
    /// The dictionary is held by the base, so its storage and clearing follow
    /// Mode0SymbolAccentNewWords; this class has no ClearNewWordsContainer override.
    /// </summary>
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

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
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

    /// <summary>
    /// Unlike Mode10SymbolAccent, this class has no phonograms override, so that list is whatever
    /// the base class provides.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }

}
