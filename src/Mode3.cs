/*
 * Defines a subclass for each of eleven Mode0 classes, and each one changes only a few constants.
 * Each class returns its own modeIndex, the classes without NewWords in their names report a
 * "Silver" medalType, and three of them return 20 for newScoreUnit. Every other override just
 * returns or calls the base member, so word lists, level containers, positions and button objects
 * come from the Mode0 class unchanged. The modeIndex values are a family offset plus 3 (3, 103,
 * 203, 303, 403, 503 and 603), and each NewWords class reuses its family's value.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Word variant with index 3; apart from the three constants, every member hands back the Mode0
/// result.
/// </summary>
public class Mode3 : Mode0
{
	/// <summary>
	/// Mode3NewWords also returns 3, so the index alone does not tell these two classes apart.
	/// </summary>
	public override int modeIndex{ get { return 3;} }

	/// <summary>
	/// Of the classes here, only those without NewWords in the name override medalType; the
	/// NewWords classes keep their base value.
	/// </summary>
	public override string medalType { get { return "Silver"; } }

	/// <summary>
	/// Mode3, Mode3SymbolAccent and Mode3SymbolGame are the only classes here that return 20; the
	/// rest inherit newScoreUnit from their base.
	/// </summary>
	public override int newScoreUnit { get { return 20; } }

	/// <summary>
	/// Returns base.words as is, with no filtering or copying of its own; the same holds for every
	/// getter below that returns a base member.
	/// </summary>
	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}

	/// <summary>
	/// The current-level list, its lookup dictionary and the PlusX list all come from Mode0; this
	/// class adds no level logic.
	/// </summary>
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

	public override List<List<Vector2>> positions {get { return base.positions; }}
	
	public override List<GameObject> partWordImages { get { return base.partWordImages; } }
	public override List<GameObject> partWordButtons { get { return base.partWordButtons; } }
   
	/// <summary>
	/// The setter writes through base.splitedRandomWords, so a value assigned through a Mode3
	/// reference is stored wherever Mode0 keeps it and is read back by the getter.
	/// </summary>
	public override List<List<string>> splitedRandomWords { get { return base.splitedRandomWords; } set { base.splitedRandomWords = value; } }

	/// <summary>
	/// Both init calls only run the Mode0 versions, so any setup these containers need is done
	/// there.
	/// </summary>
	public override void InitWordContainers() {base.InitWordContainers();}
	public override void InitWordContainersCurrentLevel() {base.InitWordContainersCurrentLevel();}
}

/// <summary>
/// Listening variant with index 103; instead of nested positions it overrides
/// positionsOptionButton, a flat list of Vector2, and it adds allWordNamesCurrentLevel.
/// </summary>
public class Mode3Listening : Mode0Listening
{
	public override int modeIndex{ get { return 103;} }

	public override string medalType { get { return "Silver"; } }

	public override List<string[]> words { get { return base.words; } }

	public override List<string> wordNames {get { return base.wordNames; }}

	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> allWordNamesCurrentLevel {get { return base.allWordNamesCurrentLevel; } }
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }

	public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } }
	public override void InitWordContainers() {base.InitWordContainers();}
	public override void InitWordContainersCurrentLevel() {base.InitWordContainersCurrentLevel();}
	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

}

/// <summary>
/// Shares index 103 with Mode3Listening and has no medalType override, so it keeps the
/// Mode0ListeningNewWords medal value.
/// </summary>
public class Mode3ListeningNewWords : Mode0ListeningNewWords
{
	public override int modeIndex{ get { return 103;} }

	/// <summary>
	/// Both new-word dictionaries, one mapping strings to ints and one to bools, are returned
	/// straight from the base and are not filled here.
	/// </summary>
	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } }
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}

	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> allWordNamesCurrentLevel {get { return base.allWordNamesCurrentLevel; } }
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton;}}
	
	public override void InitWordContainers() {base.InitWordContainers();}
	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

}

/// <summary>
/// Index 3, the same as Mode3; it overrides the word, position, part-word and split-word members as
/// Mode3 does, plus the two new-word dictionaries, all returned from Mode0NewWords.
/// </summary>
public class Mode3NewWords : Mode0NewWords
{
	public override int modeIndex{ get { return 3;} }

	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } }
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}

	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }

	public override List<List<Vector2>> positions { get { return base.positions; } }

	public override List<GameObject> partWordImages { get { return base.partWordImages; } }
	public override List<GameObject> partWordButtons { get { return base.partWordButtons; } }


	public override void InitWordContainers() {base.InitWordContainers();}
	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}
	/// <summary>
	/// The setter forwards to base.splitedRandomWords, as it does in Mode3.
	/// </summary>
	public override List<List<string>> splitedRandomWords { get { return base.splitedRandomWords; } set { base.splitedRandomWords = value; } }
}

/// <summary>
/// Phrase variant with index 203; it overrides optionButtons but neither init method, so both are
/// inherited from Mode0Phrase.
/// </summary>
public class Mode3Phrase : Mode0Phrase
{
	public override int modeIndex{ get { return 203;} }

	public override string medalType { get { return "Silver"; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> allWordNamesCurrentLevel {get { return base.allWordNamesCurrentLevel; } }
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } }

	public override List<GameObject> optionButtons { get { return base.optionButtons; } }
}

/// <summary>
/// Index 203, like Mode3Phrase; this class does override InitWordContainers, though only to call
/// the base.
/// </summary>
public class Mode3PhraseNewWords : Mode0PhraseNewWords
{
	public override int modeIndex{ get { return 203;} }

	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } }
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> allWordNamesCurrentLevel {get { return base.allWordNamesCurrentLevel; } }
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton;}}

	public override List<GameObject> optionButtons { get { return base.optionButtons; } }

	public override void InitWordContainers() {base.InitWordContainers();}
	
}
	
/// <summary>
/// Reading variant with index 303; instead of positions or buttons, its members are question,
/// answer and reading lists plus the answer options for the current index.
/// </summary>
public class Mode3Reading : Mode0Reading
{
	public override int modeIndex{ get { return 303;} }

	public override string medalType { get { return "Silver"; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}
	public override List<string> degreeWordNames {get { return base.degreeWordNames; }}

	public override List<string> readings { get { return base.readings; } }

	public override List<string> questionsCurrentLevel { get { return base.questionsCurrentLevel; } }
	public override List<string> answersCurrentLevel { get { return base.answersCurrentLevel; } }
	
	public override List<string> readingWordsCurrentLevel { get { return base.readingWordsCurrentLevel; } }
	public override List<string> allReadingWordsCurrentLevel { get { return base.allReadingWordsCurrentLevel; } }


	/// <summary>
	/// The option list and its dictionary for the current answer index both come from Mode0Reading.
	/// </summary>
	public override List<string> answerOptionsCurrentIndex { get { return base.answerOptionsCurrentIndex; } }
	public override Dictionary<string, bool> dictAnswersCurrentIndex {get { return base.dictAnswersCurrentIndex; }}
	
	public override void InitWordContainers (){base.InitWordContainers();}

}

/// <summary>
/// Symbol variant with index 403; besides its constants, it overrides only the word lists and the
/// dictSymbols string map.
/// </summary>
public class Mode3Symbol : Mode0Symbol
{
	public override int modeIndex{ get { return 403;} }

	public override string medalType { get { return "Silver"; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}

	public override Dictionary<string, string> dictSymbols { get { return base.dictSymbols; } }
	public override void InitWordContainers() {base.InitWordContainers();}
}

/// <summary>
/// Index 603 with a Silver medal and a score unit of 20; phonograms is returned from
/// Mode0SymbolAccent, like every other list.
/// </summary>
public class Mode3SymbolAccent : Mode0SymbolAccent
{
	public override int modeIndex{ get { return 603;} }

	public override string medalType { get { return "Silver"; } }

	public override int newScoreUnit { get { return 20; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<Vector2> positionsOptionButton {get { return base.positionsOptionButton; }}

	public override List<GameObject> optionButtons { get { return base.optionButtons; } }

	public override List<string> phonograms {get { return base.phonograms;}}

	public override void InitWordContainers() {base.InitWordContainers();}
	public override void InitWordContainersCurrentLevel() {base.InitWordContainersCurrentLevel();}
}

/// <summary>
/// Shares 603 with Mode3SymbolAccent and overrides neither medalType nor newScoreUnit, so both come
/// from Mode0SymbolAccentNewWords.
/// </summary>
public class Mode3SymbolAccentNewWords : Mode0SymbolAccentNewWords
{
	public override int modeIndex{ get { return 603;} }

	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } }
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}

	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<Vector2> positionsOptionButton {get { return base.positionsOptionButton; }}

	public override List<GameObject> optionButtons { get { return base.optionButtons; } }
    
	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

	public override void InitWordContainers() {base.InitWordContainers();}
	public override void InitWordContainersCurrentLevel() {base.InitWordContainersCurrentLevel();}

}

/// <summary>
/// Index 503, which falls between the Symbol (403) and SymbolAccent (603) classes even though it is
/// declared last; it has a Silver medal and a score unit of 20.
/// </summary>
public class Mode3SymbolGame : Mode0SymbolGame
{
	public override int modeIndex{ get { return 503;} }

	public override string medalType { get { return "Silver"; } }

	public override int newScoreUnit { get { return 20; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<List<Vector2>> positions {get { return base.positions; }}

	/// <summary>
	/// Both current-level symbol containers, a string-to-string map and a list, come from
	/// Mode0SymbolGame.
	/// </summary>
	public override Dictionary<string,string> dictSymbolsCurrentLevel {get { return base.dictSymbolsCurrentLevel;}}
	public override List<string> allSymbolsCurrentLevel {get { return base.allSymbolsCurrentLevel; } }

    /// <summary>
    /// Buttons are held as a list of lists of GameObjects and are returned from the base without
    /// change.
    /// </summary>
    public override List<List<GameObject>> buttons {get { return base.buttons; } }

	public override void InitWordContainers() {base.InitWordContainers();}
	/// <summary>
	/// Both init methods only call the Mode0SymbolGame versions.
	/// </summary>
	public override void InitWordContainersCurrentLevel() {base.InitWordContainersCurrentLevel();}
}
