/*
 * Defines eight mode-1 game modes: grade, grade new words, listening, listening grade, listening
 * grade new words, listening new words, new words and phrase. Each fixes modeIndex at 1, 101 or
 * 201 and passes most properties straight to its Mode0 base. The four grade classes build their
 * word table in InitWordContainers. A per-grade resource maps words to level numbers, then three
 * master lists are scanned in order, keeping only listed words and giving each one the grade
 * level. wordNames then gets the words whose level is above zero, and each grade class picks its
 * new-word list from the game manager by high textbook index and term.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Grade word mode at modeIndex 1. Only SetNewWords and InitWordContainers hold logic; every other
/// override returns the base value unchanged.
/// </summary>
public class Mode1Grade: Mode0Grade
{
    public Mode1Grade(){}

    public override int modeIndex {
        get { return 1;}
    }

    public override List<string[]> words {
        get { return base.words; }
    }

    public override List<string> wordNames {
        get { return base.wordNames; }
    }

    public override List<string> wordNamesCurrentLevel {
        get { return base.wordNamesCurrentLevel; }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel {
        get {return base.dictWordNamesCurrentLevel;}
    }

    public override List<List<Vector2>> positions {
        get { return base.positions; }
    }

    public override List<GameObject> partWordImages {
        get { return base.partWordImages; }
    }

    public override List<GameObject> partWordButtons {
        get { return base.partWordButtons; }
    }

    /// <summary>
    /// The setter writes through to the base, so whatever is assigned here is what the base getter
    /// later returns.
    /// </summary>
    public override List<List<string>> splitedRandomWords {
        get { return base.splitedRandomWords; }
        set { base.splitedRandomWords = value; }
    }

    public override void SetNewWords() {
        // Picks a list from highGradeNewWords by the textbook's high index and then by term; both
        // indexes must exist in the manager's table.
        newWords = gameManager.highGradeNewWords[Common.GetHighTextbookIndex(textbook)][term];
    }

    public override void SaveNewWords() {
        base.SaveNewWords();
    }

    public override void InitWordContainers() {
        // The name joins the degree name of gameManager.modeIndex, not this class's modeIndex,
        // with textbook, grade and term. Resources.Load returns null when no such asset exists, so
        // reading .text then throws.
        string _fileName = "ProdWord" + Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;
        string _content = ((TextAsset)Resources.Load("GradeWords/" + _fileName)).text;
        
        Dictionary<string, string> dictLevels = new Dictionary<string, string>();
        // Records are split on '#' and fields on '$'; field 0 is the word and field 1 its level.
        // For example, "apple$3#book$0" maps apple to 3 and book to 0. The text is not trimmed, so
        // every record, including the last, must contain a '$'.
        string[] lines = _content.Split('#');
        string[] _lineSet;
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            // Dictionary.Add throws when a word appears twice in the grade file. Fields after the
            // second are ignored.
            dictLevels.Add(_lineSet[0], _lineSet[1]);
        }
        
        words.Clear();

        string word;
        int levelNumber;

        // Field positions come from Common, so all three master lists are read with the same
        // layout.
        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;

        // Scanned in the order junior, high, then L4. A record is stored only when
        // Common.IsWordInWords reports the word absent from words, so this order decides which
        // record is kept.
        _content = ((TextAsset)Resources.Load("ProdWordJunior")).text;
        lines = _content.Split('#');
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            word = _lineSet[indexOfWord];
            if(dictLevels.ContainsKey(word)) {
                // The master record's level field is replaced with the grade file's level before
                // storing, so each kept record carries the grade level as a string.
                _lineSet[indexOfLevel] = dictLevels[word];
                if(!Common.IsWordInWords(word, words)) {
                    words.Add(_lineSet);
                }
            }
        }

        _content = ((TextAsset)Resources.Load("ProdWordHigh")).text;
        lines = _content.Split('#');
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            word = _lineSet[indexOfWord];
            if(dictLevels.ContainsKey(word)) {
                _lineSet[indexOfLevel] = dictLevels[word];
                if(!Common.IsWordInWords(word, words)) {
                    words.Add(_lineSet);
                }
            }
        }
            
        _content = ((TextAsset)Resources.Load("ProdWordL4")).text;
        lines = _content.Split('#');
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            word = _lineSet[indexOfWord];
            if(dictLevels.ContainsKey(word)) {
                _lineSet[indexOfLevel] = dictLevels[word];
                if(!Common.IsWordInWords(word, words)) {
                    words.Add(_lineSet);
                }
            }
        }
        
        wordNames.Clear();
        for(int i=0; i<words.Count; i++) {
            word = words[i][indexOfWord];
            // int.Parse throws on a level that is not a whole number. Words with level 0 or below
            // stay in words but are left out of wordNames, so in the example above apple is named
            // and book is not.
            levelNumber = int.Parse(words[i][indexOfLevel]);
            if(levelNumber <= 0) {
                continue;
            }
            wordNames.Add(word);
        }

        // Called last, after words and wordNames are built.
        SetNewWords();
    }

    public override void InitWordContainersCurrentLevel() {
        base.InitWordContainersCurrentLevel();
    }

    public override List<string> wordNamesCurrentLevelPlusX {
        get { return base.wordNamesCurrentLevelPlusX;}
    }
}

/// <summary>
/// New-word grade mode at modeIndex 1. Its InitWordContainers builds the same table as Mode1Grade
/// but ends without calling SetNewWords.
/// </summary>
public class Mode1GradeNewWords: Mode0GradeNewWords
{
    public Mode1GradeNewWords(){}

    public override int modeIndex {
        get { return 1;}
    }
    
    public override Dictionary<string, int> dictNewWords {
        get { return base.dictNewWords; }
    }

    public override Dictionary<string, bool> dictNewWordsRemain {
        get { return base.dictNewWordsRemain; }
    }

    public override List<string> wordNamesCurrentLevel {
        get { return base.wordNamesCurrentLevel; }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel {
        get {return base.dictWordNamesCurrentLevel;}
    }

    public override List<List<Vector2>> positions {
        get { return base.positions; }
    }

    public override List<GameObject> partWordImages {
        get { return base.partWordImages; }
    }

    public override List<GameObject> partWordButtons {
        get { return base.partWordButtons; }
    }

    public override List<string> wordNamesCurrentLevelPlusX {
        get { return base.wordNamesCurrentLevelPlusX;}
    }

    public override List<List<string>> splitedRandomWords {
        get { return base.splitedRandomWords; }
        set { base.splitedRandomWords = value; }
    }

    public override void SetNewWords() {
        // Uses the same highGradeNewWords lookup by high textbook index and term as Mode1Grade.
        newWords = gameManager.highGradeNewWords[Common.GetHighTextbookIndex(textbook)][term];
    }

    public override void InitWordContainers() {
        string _fileName = "ProdWord" + Common.GetDegreeName(gameManager.modeIndex) +  textbook + grade + term;
        string _content = ((TextAsset)Resources.Load("GradeWords/" + _fileName)).text;
        
        Dictionary<string, string> dictLevels = new Dictionary<string, string>();
        // Trim removes whitespace at both ends of the text, so a trailing newline cannot become a
        // last record with no '$' field. Inner records are not trimmed.
        string[] lines = _content.Trim().Split('#');
        string[] _lineSet;
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            // A word listed twice in the grade file makes Add throw.
            dictLevels.Add(_lineSet[0], _lineSet[1]);
        }
        
        words.Clear();

        string word;
        int levelNumber;

        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;

        _content = ((TextAsset)Resources.Load("ProdWordJunior")).text;
        // Each master list is trimmed the same way before splitting. Junior, high and L4 are read
        // in that order, and the IsWordInWords check decides whether a later record is added.
        lines = _content.Trim().Split('#');
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            word = _lineSet[indexOfWord];
            if(dictLevels.ContainsKey(word)) {
                // The level is overwritten before the duplicate check, so a record skipped by that
                // check is simply discarded.
                _lineSet[indexOfLevel] = dictLevels[word];
                if(!Common.IsWordInWords(word, words)) {
                    words.Add(_lineSet);
                }
            }
        }

        _content = ((TextAsset)Resources.Load("ProdWordHigh")).text;
        lines = _content.Trim().Split('#');
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            word = _lineSet[indexOfWord];
            if(dictLevels.ContainsKey(word)) {
                _lineSet[indexOfLevel] = dictLevels[word];
                if(!Common.IsWordInWords(word, words)) {
                    words.Add(_lineSet);
                }
            }
        }
            
        _content = ((TextAsset)Resources.Load("ProdWordL4")).text;
        lines = _content.Trim().Split('#');
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            word = _lineSet[indexOfWord];
            if(dictLevels.ContainsKey(word)) {
                _lineSet[indexOfLevel] = dictLevels[word];
                if(!Common.IsWordInWords(word, words)) {
                    words.Add(_lineSet);
                }
            }
        }
        
        // Only levels above zero are named.
        wordNames.Clear();
        for(int i=0; i<words.Count; i++) {
            word = words[i][indexOfWord];
            levelNumber = int.Parse(words[i][indexOfLevel]);
            if(levelNumber <= 0) {
                continue;
            }
            wordNames.Add(word);
        }
    }
    
    /// <summary>
    /// Empties both new-word dictionaries through the properties, which return the base's
    /// dictionaries.
    /// </summary>
    public override void ClearNewWordsContainer() {
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }

    public override void RandomGroupNewWords() {
        base.RandomGroupNewWords();
    }

    public override void InitWordContainersCurrentLevel() {
        base.InitWordContainersCurrentLevel();
    }
}

/// <summary>
/// Listening mode at modeIndex 101 with a Copper medal type; all word data and positions come from
/// Mode0Listening.
/// </summary>
public class Mode1Listening: Mode0Listening
{
    public Mode1Listening(){}

    public override int modeIndex {
        get { return 101;}
    }

    public override string medalType {
        get {return "Copper";}
    }

    public override List<string[]> words {
        get { return base.words; }
    }

    public override List<string> wordNames {
        get { return base.wordNames; }
    }

    public override List<string> wordNamesCurrentLevel {
        get { return base.wordNamesCurrentLevel; }
    }

    public override List<string> allWordNamesCurrentLevel {
        get { return base.allWordNamesCurrentLevel; }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel {
        get {return base.dictWordNamesCurrentLevel;}
    }

    public override List<Vector2> positionsOptionButton {
        get {return base.positionsOptionButton;}
    }

    public override void InitWordContainers() {
        base.InitWordContainers();
    }

    public override void InitWordContainersCurrentLevel() {
        base.InitWordContainersCurrentLevel();
    }

    public override List<string> wordNamesCurrentLevelPlusX {
        get { return base.wordNamesCurrentLevelPlusX;}
    }
}

/// <summary>
/// Listening grade mode, also at modeIndex 101, with hasGrade true. It builds its table from the
/// listening resources instead of the word ones.
/// </summary>
public class Mode1ListeningGrade: Mode0ListeningGrade
{
    public Mode1ListeningGrade(){}

    public override int modeIndex {
        get { return 101;}
    }

    public override bool hasGrade {
        get { return true;}
    }

    public override List<string[]> words {
        get { return base.words; }
    }

    public override List<string> wordNames {
        get { return base.wordNames; }
    }

    public override List<string> wordNamesCurrentLevel {
        get { return base.wordNamesCurrentLevel; }
    }

    public override List<string> allWordNamesCurrentLevel {
        get { return base.allWordNamesCurrentLevel; }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel {
        get {return base.dictWordNamesCurrentLevel;}
    }

    public override List<Vector2> positionsOptionButton {
        get {return base.positionsOptionButton;}
    }

    public override void SetNewWords() {
        // New listening words come from highGradeNewWordsListening, indexed by high textbook index
        // and then term.
        newWords = gameManager.highGradeNewWordsListening[Common.GetHighTextbookIndex(textbook)][term];
    }

    public override void SaveNewWords() {
        base.SaveNewWords();
    }

    public override void InitWordContainers() {
        // Loads from GradeListenings/ProdListening plus the degree name of gameManager.modeIndex,
        // textbook, grade and term. The text is split without trimming, so every record needs a
        // '$' for field 1 to exist.
        string _fileName = "ProdListening" + Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;
        string _content = ((TextAsset)Resources.Load("GradeListenings/" + _fileName)).text;

        Dictionary<string, string> dictLevels = new Dictionary<string, string>();
        string[] lines = _content.Split('#');
        string[] _lineSet;
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            dictLevels.Add(_lineSet[0], _lineSet[1]);
        }
        
        words.Clear();

        string word;
        int levelNumber;

        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;

        // ProdListeningJunior, ProdListeningHigh and ProdListeningL4 are scanned in that order.
        // Each kept record gets the grade level in place of its own.
        _content = ((TextAsset)Resources.Load("ProdListeningJunior")).text;
        lines = _content.Split('#');
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            word = _lineSet[indexOfWord];
            if(dictLevels.ContainsKey(word)) {
                _lineSet[indexOfLevel] = dictLevels[word];
                if(!Common.IsWordInWords(word, words)) {
                    words.Add(_lineSet);
                }
            }
        }

        _content = ((TextAsset)Resources.Load("ProdListeningHigh")).text;
        lines = _content.Split('#');
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            word = _lineSet[indexOfWord];
            if(dictLevels.ContainsKey(word)) {
                _lineSet[indexOfLevel] = dictLevels[word];
                if(!Common.IsWordInWords(word, words)) {
                    words.Add(_lineSet);
                }
            }
        }
            
        _content = ((TextAsset)Resources.Load("ProdListeningL4")).text;
        lines = _content.Split('#');
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            word = _lineSet[indexOfWord];
            if(dictLevels.ContainsKey(word)) {
                _lineSet[indexOfLevel] = dictLevels[word];
                if(!Common.IsWordInWords(word, words)) {
                    words.Add(_lineSet);
                }
            }
        }
        
        // Drops words at level 0 or below from wordNames, then loads the listening new-word list.
        wordNames.Clear();
        for(int i=0; i<words.Count; i++) {
            word = words[i][indexOfWord];
            levelNumber = int.Parse(words[i][indexOfLevel]);
            if(levelNumber <= 0) {
                continue;
            }
            wordNames.Add(word);
        }

        SetNewWords();
    }

    public override void InitWordContainersCurrentLevel() {
        base.InitWordContainersCurrentLevel();
    }

    public override List<string> wordNamesCurrentLevelPlusX {
        get { return base.wordNamesCurrentLevelPlusX;}
    }
}

/// <summary>
/// Listening grade new-word mode at modeIndex 101. It builds the same listening table as
/// Mode1ListeningGrade but does not call SetNewWords inside InitWordContainers.
/// </summary>
public class Mode1ListeningGradeNewWords: Mode0ListeningGradeNewWords
{
    public Mode1ListeningGradeNewWords(){}

    public override int modeIndex {
        get { return 101;}
    }
    
    public override Dictionary<string, int> dictNewWords {
        get { return base.dictNewWords; }
    }

    public override Dictionary<string, bool> dictNewWordsRemain {
        get { return base.dictNewWordsRemain; }
    }

    public override List<string> wordNamesCurrentLevel {
        get { return base.wordNamesCurrentLevel; }
    }

    public override List<string> allWordNamesCurrentLevel {
        get { return base.allWordNamesCurrentLevel; }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel {
        get {return base.dictWordNamesCurrentLevel;}
    }

    public override List<Vector2> positionsOptionButton {
        get {return base.positionsOptionButton;}
    }

    public override List<GameObject> optionButtons {
        get {return base.optionButtons;}
    }

    public override List<string> wordNamesCurrentLevelPlusX {
        get { return base.wordNamesCurrentLevelPlusX;}
    }

    public override void SetNewWords() {
        newWords = gameManager.highGradeNewWordsListening[Common.GetHighTextbookIndex(textbook)][term];
    }

    public override void InitWordContainers() {
        // Reads the same per-grade listening resource. Dictionary.Add throws on a repeated word,
        // and a record with no '$' fails when field 1 is read.
        string _fileName = "ProdListening" + Common.GetDegreeName(gameManager.modeIndex) + textbook + grade + term;
        string _content = ((TextAsset)Resources.Load("GradeListenings/" + _fileName)).text;
        
        Dictionary<string, string> dictLevels = new Dictionary<string, string>();
        string[] lines = _content.Split('#');
        string[] _lineSet;
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            dictLevels.Add(_lineSet[0], _lineSet[1]);
        }
        
        words.Clear();

        string word;
        int levelNumber;

        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;

        // The level field is overwritten before the IsWordInWords check; scan order is junior,
        // high, then L4.
        _content = ((TextAsset)Resources.Load("ProdListeningJunior")).text;
        lines = _content.Split('#');
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            word = _lineSet[indexOfWord];
            if(dictLevels.ContainsKey(word)) {
                _lineSet[indexOfLevel] = dictLevels[word];
                if(!Common.IsWordInWords(word, words)) {
                    words.Add(_lineSet);
                }
            }
        }

        _content = ((TextAsset)Resources.Load("ProdListeningHigh")).text;
        lines = _content.Split('#');
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            word = _lineSet[indexOfWord];
            if(dictLevels.ContainsKey(word)) {
                _lineSet[indexOfLevel] = dictLevels[word];
                if(!Common.IsWordInWords(word, words)) {
                    words.Add(_lineSet);
                }
            }
        }
            
        _content = ((TextAsset)Resources.Load("ProdListeningL4")).text;
        lines = _content.Split('#');
        for(int i=0; i<lines.Length; i++) {
            _lineSet = lines[i].Split('$');
            word = _lineSet[indexOfWord];
            if(dictLevels.ContainsKey(word)) {
                _lineSet[indexOfLevel] = dictLevels[word];
                if(!Common.IsWordInWords(word, words)) {
                    words.Add(_lineSet);
                }
            }
        }
        
        // int.Parse requires a whole-number level, and words below level 1 stay in words but are
        // not named.
        wordNames.Clear();
        for(int i=0; i<words.Count; i++) {
            word = words[i][indexOfWord];
            levelNumber = int.Parse(words[i][indexOfLevel]);
            if(levelNumber <= 0) {
                continue;
            }
            wordNames.Add(word);
        }
    }

    public override void InitParams() {
        base.InitParams();
    }
    
    /// <summary>
    /// Clears both new-word dictionaries held by the base.
    /// </summary>
    public override void ClearNewWordsContainer() {
        dictNewWords.Clear();
        dictNewWordsRemain.Clear();
    }

    public override void RandomGroupNewWords() {
        base.RandomGroupNewWords();
    }

    public override void InitWordContainersCurrentLevel() {
        base.InitWordContainersCurrentLevel();
    }
}

/// <summary>
/// Listening new-word mode at modeIndex 101; every member defers to Mode0ListeningNewWords.
/// </summary>
public class Mode1ListeningNewWords: Mode0ListeningNewWords
{
    public Mode1ListeningNewWords(){}

    public override int modeIndex {
        get { return 101;}
    }

    public override Dictionary<string, int> dictNewWords {
        get { return base.dictNewWords; }
    }

    public override Dictionary<string, bool> dictNewWordsRemain {
        get { return base.dictNewWordsRemain; }
    }

    public override List<string[]> words {
        get { return base.words; }
    }

    public override List<string> wordNames {
        get { return base.wordNames; }
    }

    public override List<string> wordNamesCurrentLevel {
        get { return base.wordNamesCurrentLevel; }
    }

    public override List<string> allWordNamesCurrentLevel {
        get { return base.allWordNamesCurrentLevel; }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel {
        get {return base.dictWordNamesCurrentLevel;}
    }

    public override List<Vector2> positionsOptionButton {
        get {return base.positionsOptionButton;}
    }

    public override List<string> wordNamesCurrentLevelPlusX {
        get { return base.wordNamesCurrentLevelPlusX;}
    }

    public override void InitWordContainers() {
        base.InitWordContainers();
    }
}

/// <summary>
/// New-word mode at modeIndex 1; all members defer to Mode0NewWords, and the splitedRandomWords
/// setter writes through to the base.
/// </summary>
public class Mode1NewWords: Mode0NewWords
{
    public Mode1NewWords(){}

    public override int modeIndex {
        get { return 1;}
    }

    public override Dictionary<string, int> dictNewWords {
        get { return base.dictNewWords; }
    }

    public override Dictionary<string, bool> dictNewWordsRemain {
        get { return base.dictNewWordsRemain; }
    }

    public override List<string[]> words {
        get { return base.words; }
    }

    public override List<string> wordNames {
        get { return base.wordNames; }
    }

    public override List<string> wordNamesCurrentLevel {
        get { return base.wordNamesCurrentLevel; }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel {
        get {return base.dictWordNamesCurrentLevel;}
    }

    public override List<List<Vector2>> positions {
        get { return base.positions; }
    }

    public override List<GameObject> partWordImages {
        get { return base.partWordImages; }
    }

    public override List<GameObject> partWordButtons {
        get { return base.partWordButtons; }
    }

    public override void InitWordContainers() {
        base.InitWordContainers();
    }

    public override List<string> wordNamesCurrentLevelPlusX {
        get { return base.wordNamesCurrentLevelPlusX;}
    }

    public override List<List<string>> splitedRandomWords {
        get { return base.splitedRandomWords; }
        set { base.splitedRandomWords = value; }
    }
}

/// <summary>
/// Phrase mode at modeIndex 201 with a Copper medal type; its lists, positions and option buttons
/// are the base's.
/// </summary>
public class Mode1Phrase: Mode0Phrase
{
    public Mode1Phrase(){}
    
    public override int modeIndex {
        get { return 201;}
    }

    public override string medalType {
        get {return "Copper";}
    }

    public override List<string[]> words {
        get { return base.words; }
    }

    public override List<string> wordNames {
        get { return base.wordNames; }
    }

    public override List<string> wordNamesCurrentLevel {
        get { return base.wordNamesCurrentLevel; }
    }

    public override List<string> allWordNamesCurrentLevel {
        get { return base.allWordNamesCurrentLevel; }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel {
        get {return base.dictWordNamesCurrentLevel;}
    }

    public override List<Vector2> positionsOptionButton {
        get {return base.positionsOptionButton;}
    }

    public override List<GameObject> optionButtons {
        get {return base.optionButtons;}
    }
}
