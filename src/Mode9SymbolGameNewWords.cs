/*
 * Sets up the new-words variant of symbol game 509 on top of Mode0SymbolGameNewWords. It does not
 * override newWords and has no medal or score overrides. It exposes option button positions and
 * buttons taken straight from the base. Both init methods call base with no extra work.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// Shares index 509 with Mode9SymbolGame.
/// </summary>
public class Mode9SymbolGameNewWords : Mode0SymbolGameNewWords
{
    public override int modeIndex
    {
        get
        {
            return 509;
        }
    }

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

    /// <summary>
    /// Positions for the option buttons, returned as the base list.
    /// </summary>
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

    /// <summary>
    /// Uses the base load rather than a ProdWords read, unlike Mode999SymbolGameNewWords.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    /// <summary>
    /// Forwards to the base current-level setup.
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
