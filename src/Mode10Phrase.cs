/*
 * Provides the phrase form of mode 10 over Mode0Phrase, reporting modeIndex 210 and medalType
 * "Copper". It has no init override, so all word loading comes from the base class, and its other
 * properties just forward.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Ricimi;

public class Mode10Phrase : Mode0Phrase {

    /// <summary>
    /// 210 is shared with Mode10PhraseNewWords, so both phrase forms report the same mode number.
    /// </summary>
    public override int modeIndex
    {
        get{ return 210; }
    }

    public override string medalType
    {
        get{ return "Copper"; }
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
  

}
