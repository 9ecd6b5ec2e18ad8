/*
 * Provides the graded listening new-words form of mode 10, with modeIndex 110, over
 * Mode0ListeningGradeNewWords. It takes this term's new words from primaryGradeNewWordsListening
 * and leaves word loading and parameter setup to the base. It also replaces ClearNewWordsContainer
 * with a version that empties both base dictionaries.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Ricimi;

public class Mode10ListeningGradeNewWords : Mode0ListeningGradeNewWords {
    
    public override int modeIndex
    {
        get{ return 110; }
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

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            return base.wordNamesCurrentLevelPlusX;
        }
    }


    public override void SetNewWords()
    {
        // Reads slot grade * 2 + term of the textbook's listening list; for example, grade 0 term
        // 1 reads slot 1.
        newWords = gameManager.primaryGradeNewWordsListening[Common.GetPrimaryTextbookIndex(textbook)][grade * 2 + term];
    }

    public override void InitWordContainers()
    {
        // Unlike Mode10ListeningGrade, no exam-list filtering is done here; loading is entirely
        // the base class's.
        base.InitWordContainers();
    }

    public override void InitParams()
    {
       base.InitParams(); 
    }

    public override void ClearNewWordsContainer()
    {
        // Clears the dictionaries returned by the base properties and does not call
        // base.ClearNewWordsContainer.
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }

    public override void RandomGroupNewWords()
    {
        base.RandomGroupNewWords();
    }

    public override void InitWordContainersCurrentLevel()
    {
        base.InitWordContainersCurrentLevel();
    }
}
