/*
 * Provides the new-words phrase form of mode 10 over Mode0PhraseNewWords. It reports modeIndex
 * 210, and every other override, including InitWordContainers, forwards to the base class.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Ricimi;

public class Mode10PhraseNewWords : Mode0PhraseNewWords {
    
    /// <summary>
    /// Same 210 as Mode10Phrase; unlike it, this class has no medalType override.
    /// </summary>
    public override int modeIndex
    {
        get{ return 210; }
    }

    /// <summary>
    /// The new-word dictionaries come from the base, so their storage and lifetime are
    /// Mode0PhraseNewWords's.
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

	public override List<string> allWordNamesCurrentLevel
    {
        get
        {
            return base.allWordNamesCurrentLevel;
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

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

   
}
