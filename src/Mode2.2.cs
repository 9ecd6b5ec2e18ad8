using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Listening quiz for new words, tier 2. Every member either fixes the mode number or forwards to
/// the base unchanged, so behaviour is the base listening quiz under index 102.
/// </summary>
public class Mode2ListeningNewWords : Mode0ListeningNewWords
{
	/// <summary>
	/// The hundreds digit picks the quiz family (1 = listening) and the last digit the tier. 102
	/// therefore reads as listening, tier 2, and the Mode3 listening classes use 103.
	/// </summary>
	public override int modeIndex{ get { return 102;} }

	/// <summary>
	/// Forwarding getters return exactly what the base returns, so the dictionary the base fills is
	/// the one callers see through this class.
	/// </summary>
	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } }
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

	public override List<string[]> words { get { return base.words; } }
	public override List<string> wordNames { get { return base.wordNames; } }

	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> allWordNamesCurrentLevel {get { return base.allWordNamesCurrentLevel; } }
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } }

	/// <summary>
	/// Only calls the base initialiser. Any setup added here has to keep the base call, or the
	/// forwarded containers stay as the base leaves them before initialisation.
	/// </summary>
	public override void InitWordContainers() {base.InitWordContainers();}
	
	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

}

/// <summary>
/// Word quiz for new words, tier 2. Its index has no family hundreds, so 2 stands alone for the
/// plain word quiz.
/// </summary>
public class Mode2NewWords : Mode0NewWords
{
	/// <summary>
	/// The plain word quiz uses the bare tier number. 2 here and 3 in Mode3 share no prefix with
	/// the 1xx to 6xx families.
	/// </summary>
	public override int modeIndex{ get { return 2;} }

	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } }
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

	public override List<string[]> words { get { return base.words; } }
	public override List<string> wordNames { get { return base.wordNames; } }
	
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<List<Vector2>> positions { get { return base.positions; } }

	public override List<GameObject> partWordImages { get { return base.partWordImages; } }
	public override List<GameObject> partWordButtons { get { return base.partWordButtons; } }
	public override void InitWordContainers() {base.InitWordContainers();}

	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

	/// <summary>
	/// The setter writes through to the base, so a value assigned here is what the base getter and
	/// this getter both return afterwards.
	/// </summary>
	public override List<List<string>> splitedRandomWords { get { return base.splitedRandomWords; } set { base.splitedRandomWords = value; } }
}

/// <summary>
/// Phrase quiz, tier 2, awarding a Silver medal. Family 2 in the hundreds gives index 202.
/// </summary>
public class Mode2Phrase : Mode0Phrase {
	/// <summary>
	/// Mode2PhraseNewWords returns the same 202, so both phrase variants report one mode number.
	/// </summary>
	public override int modeIndex{ get { return 202;} }

	/// <summary>
	/// Silver is set explicitly here. The new-words variants in this file do not override medalType
	/// and keep whatever the base returns.
	/// </summary>
	public override string medalType { get { return "Silver"; } }
    
	public override List<string[]> words { get { return base.words; } }
	public override List<string> wordNames { get { return base.wordNames; } }
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> allWordNamesCurrentLevel {get { return base.allWordNamesCurrentLevel; } }
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } }

	public override List<GameObject> optionButtons { get { return base.optionButtons; } }
}

/// <summary>
/// New-words phrase quiz, tier 2. It shares index 202 with Mode2Phrase and adds the new-word
/// dictionaries plus its own container initialisation.
/// </summary>
public class Mode2PhraseNewWords : Mode0PhraseNewWords
{
	public override int modeIndex{ get { return 202;} }

	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } }
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

	public override List<string[]> words { get { return base.words; } }
	public override List<string> wordNames { get { return base.wordNames; } }
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> allWordNamesCurrentLevel {get { return base.allWordNamesCurrentLevel; } }
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } }

	public override List<GameObject> optionButtons { get { return base.optionButtons; } }

	public override void InitWordContainers() {base.InitWordContainers();}

}

/// <summary>
/// Reading quiz, tier 2 (family 3, index 302), with a Silver medal. Questions, answers and answer
/// options are all forwarded from the base reading mode.
/// </summary>
public class Mode2Reading : Mode0Reading
{
	/// <summary>
	/// 302 is family 3 (reading) at tier 2.
	/// </summary>
	public override int modeIndex{ get { return 302;} }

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
	/// The option list and the answer dictionary for the current question come from the base, so
	/// both stay in step with whatever the base fills.
	/// </summary>
	public override List<string> answerOptionsCurrentIndex { get { return base.answerOptionsCurrentIndex; } }
	public override Dictionary<string, bool> dictAnswersCurrentIndex {get { return base.dictAnswersCurrentIndex; }}
	public override void InitWordContainers (){base.InitWordContainers();}
}

/// <summary>
/// Symbol quiz, tier 2 (family 4, index 402), Silver medal. Only the symbol table and word lists
/// are forwarded.
/// </summary>
public class Mode2Symbol : Mode0Symbol
{
	public override int modeIndex{ get { return 402;} }

	public override string medalType { get { return "Silver"; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}

	public override Dictionary<string, string> dictSymbols { get { return base.dictSymbols; } }
	public override void InitWordContainers() {base.InitWordContainers();}
}

/// <summary>
/// Accent symbol quiz, tier 2, family 6. Unlike the listening, phrase and reading classes, it sets
/// its own score step.
/// </summary>
public class Mode2SymbolAccent : Mode0SymbolAccent
{
	public override int modeIndex{ get { return 602;} }

	public override string medalType { get { return "Silver"; } }
	/// <summary>
	/// Each scoring step is 20 points in this mode. The tier-2 classes without this override keep
	/// the base step.
	/// </summary>
	public override int newScoreUnit { get { return 20; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }
	public override List<Vector2> positionsOptionButton { get { return base.positionsOptionButton; } }

	public override List<GameObject> optionButtons { get { return base.optionButtons; } }

	public override List<string> phonograms {get { return base.phonograms;}}

	public override void InitWordContainers() {base.InitWordContainers();}
	/// <summary>
	/// Both initialisers forward, so the base keeps its split between whole-set and current-level
	/// setup.
	/// </summary>
	public override void InitWordContainersCurrentLevel() {base.InitWordContainersCurrentLevel();}
}

/// <summary>
/// New-words accent quiz, tier 2. It shares 602 with Mode2SymbolAccent but does not override
/// medalType or newScoreUnit, so those come from its own base.
/// </summary>
public class Mode2SymbolAccentNewWords : Mode0SymbolAccentNewWords
{
	public override int modeIndex{ get { return 602;} }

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
/// Symbol game, tier 2 (family 5, index 502), Silver medal, scoring in steps of 20.
/// </summary>
public class Mode2SymbolGame : Mode0SymbolGame
{
	public override int modeIndex{ get { return 502;} }

	public override string medalType { get { return "Silver"; } }

	/// <summary>
	/// Score step of 20, matching Mode2SymbolAccent and the tier-3 symbol game.
	/// </summary>
	public override int newScoreUnit { get { return 20; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}
	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }

	public override List<List<Vector2>> positions {get { return base.positions; }}

	public override Dictionary<string,string> dictSymbolsCurrentLevel {get { return base.dictSymbolsCurrentLevel;}}
	public override List<string> allSymbolsCurrentLevel {get { return base.allSymbolsCurrentLevel; } }

    /// <summary>
    /// Button grid as a list of rows. Its shape is whatever the base builds and is expected to line
    /// up with the nested positions list.
    /// </summary>
    public override List<List<GameObject>> buttons {get { return base.buttons; } }

	public override void InitWordContainers() {base.InitWordContainers();}
	public override void InitWordContainersCurrentLevel() {base.InitWordContainersCurrentLevel();}

}

/// <summary>
/// New-words symbol game, tier 2. It reports 502 like Mode2SymbolGame but uses option buttons and
/// flat positions instead of the button grid.
/// </summary>
public class Mode2SymbolGameNewWords : Mode0SymbolGameNewWords
{
	/// <summary>
	/// Same index as Mode2SymbolGame, so code keyed on modeIndex treats both variants as one mode.
	/// </summary>
	public override int modeIndex{ get { return 502;} }

	public override Dictionary<string, int> dictNewWords { get { return base.dictNewWords; } }
	public override Dictionary<string, bool> dictNewWordsRemain { get { return base.dictNewWordsRemain; } }

	public override List<string[]> words {get { return base.words; }}
	public override List<string> wordNames {get { return base.wordNames; }}

	public override List<string> wordNamesCurrentLevel {get { return base.wordNamesCurrentLevel;}}
	public override List<string> allWordNamesCurrentLevel {get { return base.allWordNamesCurrentLevel; } }
	public override Dictionary<string, bool> dictWordNamesCurrentLevel { get { return base.dictWordNamesCurrentLevel; } }

	public override List<Vector2> positionsOptionButton {get { return base.positionsOptionButton; }}

	public override List<GameObject> optionButtons { get { return base.optionButtons; } }

	public override List<string> wordNamesCurrentLevelPlusX {get { return base.wordNamesCurrentLevelPlusX; }}

	public override void InitWordContainers() {base.InitWordContainers();}
	public override void InitWordContainersCurrentLevel() {base.InitWordContainersCurrentLevel();}
}
