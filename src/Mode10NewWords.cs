/*
 * Provides the new-words form of mode 10 over Mode0NewWords with modeIndex 10. The dictionaries,
 * word lists, layout lists and both accessors of splitedRandomWords forward to the base class, as
 * does InitWordContainers.
 */
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Ricimi;

public class Mode10NewWords : Mode0NewWords {

    /// <summary>
    /// Same mode number as Mode10, so both forms of the mode report 10.
    /// </summary>
    public override int modeIndex
    {
        get{ return 10; }
    }    

    /// <summary>
    /// Forwards to the base, unlike Mode10GradeNewWords, whose new-word dictionaries are static
    /// fields of its own.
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

    public override List<List<Vector2>> positions
    {
        get
        {
            return base.positions;
        }
    }

    public override List<GameObject> partWordImages
    {
        get
        {
            return base.partWordImages;
        }
    }

    public override List<GameObject> partWordButtons
    {
        get
        {
            return base.partWordButtons;
        }
    }

    /// <summary>
    /// No per-term filtering here; the graded counterpart builds its list from exam files instead.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

    public override List<List<string>> splitedRandomWords
    {
        get
        {
            return base.splitedRandomWords;
        }
        set
        {
            base.splitedRandomWords = value;
        }
    }
}
