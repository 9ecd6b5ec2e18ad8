/*
 * Sets up the gold-medal listening mode with index 109 on top of Mode0Listening. The only new
 * values are the mode index and the "Gold" medal type. Every other property returns the base
 * instance, and both init methods forward to base with nothing before or after.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// The same index, 109, is returned by Mode9ListeningNewWords.
/// </summary>
public class Mode9Listening : Mode0Listening
{
    public override int modeIndex
    {
        get
        {
            return 109;
        }
    }

    public override string medalType
    {
        get
        {
            return "Gold";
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

    /// <summary>
    /// Forwards to the base load unchanged; replace this body to give the mode its own word source.
    /// </summary>
    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }

    /// <summary>
    /// Also a pure forward, so the current-level lists are built exactly as in Mode0Listening.
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }

}
