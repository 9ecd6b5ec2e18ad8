/*
 * Provides the listening new-words form of mode 10 over Mode0ListeningNewWords. It sets modeIndex
 * to 110, and every other override forwards to the base unchanged.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Ricimi;

public class Mode10ListeningNewWords : Mode0ListeningNewWords {
    
    public override int modeIndex
    {
        get{ return 110; }
    }

    /// <summary>
    /// Returns the base dictionary, so the storage and lifetime of the new-word entries are
    /// Mode0ListeningNewWords's, not the static fields Mode10GradeNewWords keeps.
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

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    /// <summary>
    /// No graded exam list is read here; word loading is exactly the base class's.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }
}
