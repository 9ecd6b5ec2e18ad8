using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Mode0SymbolGame : Mode, IEventHandler
{
    /// <summary>
    /// Grid size. AddButtons builds countCol lists of countRow buttons, and the filler loop in
    /// InitWordContainersCurrentLevel adds symbols until there are at least countRow * countCol, so
    /// SetButtonTexts has a label for every cell.
    /// </summary>
    public int countRow = 5;
    public int countCol = 2;
    /// <summary>
    /// Placeholder for each unfilled phoneme. GetFormattedPhonogram inserts it, and OnButtonClick
    /// removes exactly black.Length characters at the current offset to show a wrong choice in red,
    /// so both depend on this one value.
    /// </summary>
    public string black = "___";

    /// <summary>
    /// Rest position of the phonogram text, captured by InitTransforms; the shake coroutine returns
    /// the shaking copy to it.
    /// </summary>
    private Vector2 positionPhonogramText;
    /// <summary>
    /// Vertical gap between grid rows, computed in AddButtons. AdjustPositionOfRestButtons moves
    /// buttons down by one button height plus this gap.
    /// </summary>
    private float edgeVertical;

    /// <summary>
    /// Number of words completed in the current level. Reaching the level's word count ends the
    /// level, and 0 marks the first word, for which PlayTextsInAnimation also brings in the
    /// floating and bottom controls.
    /// </summary>
    public int currentIndex;
    /// <summary>
    /// Index into symbolStringArray of the next phoneme to fill. It equals symbolCountCurrentIndex
    /// once the word is complete, and OnButtonClick then ignores taps.
    /// </summary>
    public int symbolIndex;
    /// <summary>
    /// Offset and text of the expected phoneme, parsed by OnButtonClick from
    /// symbolStringArray[symbolIndex] on every tap.
    /// </summary>
    public int currentCorrectPosition;
    public int symbolCountCurrentIndex;
    /// <summary>
    /// Each entry has the form "symbol,offset", in ascending offset order, split from the current
    /// word's value in dictSymbolsCurrentLevel.
    /// </summary>
    private string[] symbolStringArray;      // 当前音标词汇音素数组
    public string currentSymbolsString = string.Empty;
    public string currentCorrectSymbol = string.Empty;
    /// <summary>
    /// Builder reused by GetRandomSymbolsString, which empties it on entry.
    /// </summary>
    public StringBuilder sb = new StringBuilder();
    /// <summary>
    /// Scratch containers rebuilt on every GetRandomSymbolsString call: the start offsets of all
    /// blankable phonemes, the offsets of the two-character ones, and a map from offset to phoneme
    /// text.
    /// </summary>
    public List<int> positionsSymbol = new List<int>();
    public List<int> positionSymbolLenght2 = new List<int>();
    public Dictionary<int, string> dictPositionSymbol = new Dictionary<int, string>();

    public int scoreIn;
    public int scoreOut;
    public bool wordTipped;
    public DateTime startTime;
    public int en;  //美式/英式 
    /// <summary>
    /// Each of these flags stops an animation from starting again while its own run is active. Each
    /// is cleared in that animation's completion callback or, for the pass panel, at the next
    /// button click.
    /// </summary>
    public bool isNewScoreAnimationPlaying;
    public bool isRestButtonsPositionAdjusted;
    public bool isSymbolAnimationPlaying;
    public bool isPassPanelInAnimationPlaying;
    public bool isWordCrushAnimationPlaying;

    /// <summary>
    /// These containers are static, so every instance of this class shares the word data and the
    /// button grid. The properties below create each container on first access.
    /// </summary>
    private static List<string[]> m_Words;          // 单词表-二维数组
    private static List<string> m_WordNames;        // 单词列表
    private static List<string> m_WordNamesCurrentLevel;     // 当前Level单词列表
    private static List<string> m_WordNamesCurrentLevelPlusX;    // 当前Level+x单词列表
    private static Dictionary<string, bool> m_DictWordNamesCurrentLevel; // 当前Level单词字典,单词-是否已闯关
    private static Dictionary<string, string> m_DictSymbolsCurrentLevel;  // 当前Level单词与音素关联字典,单词-音素，默认为单词对应的音标的两个随机音素
    private static List<string> m_AllSymbolsCurrentLevel;                  // 当前Level需要的音标字母列表

    /// <summary>
    /// Button grid stored as columns of rows. buttons[col][row] matches positions[col][row], and a
    /// button is removed from its column once its phoneme has been chosen.
    /// </summary>
    private static List<List<GameObject>> m_Buttons;
    public static List<List<Vector2>> m_Positions;

    private Dictionary<string, string> m_DictSymbolNames;   // 音素-音素正确发音对照词典
    private Dictionary<string, string> m_DictSameSymbols;   // 异读音素-正常音素对照词典
    
    /// <summary>
    /// 500 also serves as a base: newWordsSymbol[modeIndex - 500] reads slot 0, degrees[modeIndex %
    /// 100] reads entry 0, and the string "500" ends every PlayerPrefs key through GetKey.
    /// </summary>
    public override int modeIndex { get { return 500; } }
    public override string medalType { get { return "Copper"; } }
    public override string display { get { return "SymbolGame"; } }
    public override int newScoreUnit { get { return 10; } }
    /// <summary>
    /// Master switch for taps. It is cleared while a correct choice animates and set again when the
    /// remaining buttons settle (UpdatePositions) or when the word texts finish sliding in.
    /// </summary>
    public virtual bool isButtonClickValid { get; set; }

    void Start()
    {
    }

    void Update()
    {
    }

    public override List<string[]> words
    {
        get
        {
            if (m_Words == null)
                m_Words = new List<string[]>();
            return m_Words;
        }
    }

    public override List<string> wordNames
    {
        get
        {
            if (m_WordNames == null)
                m_WordNames = new List<string>();
            return m_WordNames;
        }
    }

    public override List<string> wordNamesCurrentLevel
    {
        get
        {
            if (m_WordNamesCurrentLevel == null)
                m_WordNamesCurrentLevel = new List<string>();
            return m_WordNamesCurrentLevel;
        }
    }

    public override List<string> wordNamesCurrentLevelPlusX
    {
        get
        {
            if (m_WordNamesCurrentLevelPlusX == null)
                m_WordNamesCurrentLevelPlusX = new List<string>();
            return m_WordNamesCurrentLevelPlusX;
        }
    }

    public override Dictionary<string, bool> dictWordNamesCurrentLevel
    {
        get
        {
            if (m_DictWordNamesCurrentLevel == null)
                m_DictWordNamesCurrentLevel = new Dictionary<string, bool>();
            return m_DictWordNamesCurrentLevel;
        }
    }

    public override List<List<Vector2>> positions
    {
        get
        {
            if (m_Positions == null)
                m_Positions = new List<List<Vector2>>();
            return m_Positions;
        }
    }

    public override Dictionary<string, string> dictSymbolsCurrentLevel
    {
        get
        {
            if (m_DictSymbolsCurrentLevel == null)
                m_DictSymbolsCurrentLevel = new Dictionary<string, string>();
            return m_DictSymbolsCurrentLevel;
        }
    }

    public override List<string> allSymbolsCurrentLevel
    {
        get
        {
            if (m_AllSymbolsCurrentLevel == null)
                m_AllSymbolsCurrentLevel = new List<string>();
            return m_AllSymbolsCurrentLevel;
        }
    }

    public virtual List<List<GameObject>> buttons
    {
        get
        {
            if (m_Buttons == null)
                m_Buttons = new List<List<GameObject>>();
            return m_Buttons;
        }
    }

    /// <summary>
    /// 初始化单词容器
    /// </summary>
    public override void InitWordContainers()
    {
        // Rebuilds the full word table from two resources whose names end in this mode's degree
        // name. Both resources hold '#'-separated records of '$'-separated fields.
        words.Clear();
        wordNames.Clear();

        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;
        int indexOfFrequent = Common.indexOfFrequent;
        string filename;
        int level;

        // 1.get word phonogram
        string text = ((TextAsset)Resources.Load("ProdSymbolGame" + Common.GetDegreeName(modeIndex))).text;
        // The first resource maps a word (field 0) to field 1, so each record needs at least two
        // fields. Only the first record for a word is kept and later duplicates are skipped.
        string[] lines = text.Trim().Split('#');
        Dictionary<string, string> dictWord2Phonogram = new Dictionary<string, string>();
        for (int i = 0; i < lines.Length; i++)
        {
            string[] tmp = lines[i].Split('$');
            filename = tmp[0];
            if (dictWord2Phonogram.ContainsKey(filename))
                continue;
            dictWord2Phonogram.Add(filename, tmp[1]);
        }

        // 2.get sorted words by index and level
        text = ((TextAsset)Resources.Load("ProdWord" + Common.GetDegreeName(modeIndex))).text;
        lines = text.Trim().Split('#');

        foreach (string line in lines)
        {
            string[] tmp = line.Split('$');
            filename = tmp[indexOfWord];
            // Records from the second resource are kept only when their word appears in the first
            // resource. Their level column is overwritten with the first resource's value, so
            // every later level decision uses the symbol-game resource.
            if (dictWord2Phonogram.ContainsKey(tmp[indexOfWord]))
            {
                tmp[indexOfLevel] = dictWord2Phonogram[filename];
                words.Add(tmp);
            }
        }

        for (int i = 0; i < words.Count; i++)
        {
            filename = words[i][indexOfWord];
            // int.Parse throws on a non-numeric level. Words at level 0 or below stay in words, so
            // lookups still find them, but they are left out of the sorted wordNames.
            level = int.Parse(words[i][indexOfLevel]);
            if (level <= 0)
                continue;      
            wordNames.Add(filename);
        }

        wordNames.Sort();
        // Takes newWords from the game manager once the table is loaded.
        SetNewWords();
    }

    /// <summary>
    /// 初始化当前Level单词容器
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        // Rebuilds every per-level container from words for currentLevel, so it must run after
        // InitWordContainers and after currentLevel is set; EnterNextLevel reaches it through
        // InitParams.
        wordNamesCurrentLevel.Clear();
        dictWordNamesCurrentLevel.Clear();
        wordNamesCurrentLevelPlusX.Clear();
        dictSymbolsCurrentLevel.Clear();
        allSymbolsCurrentLevel.Clear();

        List<string> symbolsLength2 = Common.GetSymbolsLength2();
        List<string> singleVowels = Common.GetSingleVowels();
        // Single-character candidates are the single vowels plus four consonants. Together with
        // symbolsLength2, these are the only phonemes that can be blanked or used as filler.
        List<string> singleSymbols = new List<string>(singleVowels);
        singleSymbols.AddRange(new string[] { "ð", "ʃ", "θ", "ʒ" });

        string wordName, strPhn;
        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;
        int indexOfFrequent = Common.indexOfFrequent;
        int indexOfPhonogram = Common.indexOfPhonogram;
        // This local en shadows the field. The accent preference is read here to choose blanks,
        // and EnterIndex reads it again for display.
        int en = PlayerPrefs.GetInt("EN");

        // 0. 当前Level对应的需要初始化的单词列表
        for (int i = 0; i < words.Count; i++)
        {
            wordName = words[i][indexOfWord];
            int level = int.Parse(words[i][indexOfLevel]);
            int frequent = int.Parse(words[i][indexOfFrequent]);
            // Each word of this level starts as true, meaning not yet passed. Dictionary.Add
            // throws if the same word appears twice at one level.
            if (level == currentLevel)
            {
                wordNamesCurrentLevel.Add(wordName);
                dictWordNamesCurrentLevel.Add(wordName, true);

                // 2. 初始化dictSymbolsCurrentLevel，确定每个word对应的随机[2-3]个音标以及该音标在音素中的位置
                strPhn = words[i][indexOfPhonogram];
                strPhn = Common.GetFinalPhonogram(strPhn, en);
                // The stored value has the form "symbol,offset|symbol,offset", where each offset
                // is a character position in the string returned by GetFinalPhonogram.
                string strRandomSymbols = GetRandomSymbolsString(strPhn, symbolsLength2, singleSymbols);
                
                dictSymbolsCurrentLevel.Add(wordName, strRandomSymbols);
            }

            // Words a fixed number of levels ahead are collected, without duplicates, so
            // InitLayout can download their audio.
            if (level == currentLevel + Common.downloadAndioLevelCountPlus)
            {
                if (!wordNamesCurrentLevelPlusX.Contains(wordName))
                    wordNamesCurrentLevelPlusX.Add(wordName);
            }
        }

        // 3. 初始化allSymbolsCurrentLevel
        foreach (KeyValuePair<string, string> kvp in dictSymbolsCurrentLevel)
        {
            // The button pool starts with every picked phoneme of every word in the level, so a
            // phoneme picked for two words appears twice.
            string symbolinfos = kvp.Value;
            string[] symbols = symbolinfos.Split('|');
            for (int i = 0; i < symbols.Length; i++)
                allSymbolsCurrentLevel.Add(symbols[i].Split(',')[0]);
        }

        // 4. 从随机symbols中选取内容填充allSymbolsCurrentLevel
        List<string> randomSymbols = new List<string>();
        // Filler candidates are all two-character and single-character phonemes.
        randomSymbols.Clear();
        randomSymbols.AddRange(symbolsLength2);
        randomSymbols.AddRange(singleSymbols);

        // Loops until at least countRow * countCol (10) symbols exist. If the level's own picks
        // already reach 10 no filler is added; if fewer distinct candidates remain than slots
        // needed it never ends.
        while (true)
        {
            if (allSymbolsCurrentLevel.Count >= countRow * countCol)
                break;
            int indexRandom = UnityEngine.Random.Range(0, randomSymbols.Count - 1);
            string randomSymbol = randomSymbols[indexRandom];
            if (allSymbolsCurrentLevel.Contains(randomSymbol))
                continue;
            // A filler is rejected when it, or its counterpart in GetDictSameSymbols, is already
            // in the pool. The indexer requires every candidate to be a key of that dictionary.
            if (allSymbolsCurrentLevel.Contains(GetDictSameSymbols()[randomSymbol]))
                continue;
            allSymbolsCurrentLevel.Add(randomSymbol);
        }
    }

    /// <summary>
    /// Scans a phonogram for blankable phonemes and returns a random choice of them as
    /// "symbol,offset" pairs joined by '|'. The first pass finds two-character phonemes, and the
    /// second finds single ones that do not overlap them.
    /// </summary>
    protected string GetRandomSymbolsString(string phonogram, List<string> symbolsLength2, List<string> singleSymbols)
    {
        List<string> randomSymbols = new List<string>();
        List<string> finalRandomSymbols = new List<string>();
        sb.Remove(0, sb.Length);
        positionSymbolLenght2.Clear();
        positionsSymbol.Clear();
        dictPositionSymbol.Clear();

        // 1.1 extract symbols which lenght == 2.
        for (int i = 0; i < phonogram.Length;)
        {
            // Stress marks are skipped so they never start a match. The scan advances two
            // characters after a two-character match and one otherwise, and the last character is
            // tested alone. Example: with "eɪ" in symbolsLength2, "neɪ" tests "ne" (no match, step
            // 1), then records "eɪ" at offset 1 and steps past the end.
            string s = string.Empty;
            s = phonogram.Substring(i, 1);
            if (s == "ˈ" || s == "ˌ")
            {
                i += 1;
                continue;
            }
            if (i == phonogram.Length - 1)
                s = phonogram.Substring(i, 1);
            else
                s = phonogram.Substring(i, 2);
            if (symbolsLength2.Contains(s))
            {
                positionSymbolLenght2.Add(i);
                positionsSymbol.Add(i);
                dictPositionSymbol.Add(i, s); // Symbol对应位置:Symbol
                i += 2;
            }
            else
                i += 1;
        }

        // 1.2 extract symbols which lenght == 1, which should filter symbols which has been chosen in 1.1
        for (int i = 0; i < phonogram.Length; i++)
        {
            // A single phoneme is recorded only when its offset is not the offset, or offset + 1,
            // of a recorded two-character phoneme, so in the example above the "e" inside "eɪ" is
            // not picked again.
            string s = phonogram.Substring(i, 1);
            if (!singleSymbols.Contains(s))
                continue;
            if (positionSymbolLenght2.Count == 0)
            {
                positionsSymbol.Add(i);
                dictPositionSymbol.Add(i, s);
                continue;
            }
            bool isContained = false;
            for (int j = 0; j < positionSymbolLenght2.Count; j++)
            {
                if (i == positionSymbolLenght2[j] || i == positionSymbolLenght2[j] + 1)
                {
                    isContained = true;
                    break;
                }
            }
            if (!isContained)
            {
                positionsSymbol.Add(i);
                dictPositionSymbol.Add(i, s);
            }
        }
        // After sorting, index k of positionsSymbol is the k-th blankable phoneme from the left.
        positionsSymbol.Sort();

        // With exactly one candidate, that candidate is returned alone.
        if (dictPositionSymbol.Count == 1)
        {
            int position = positionsSymbol[0];
            finalRandomSymbols.Add(dictPositionSymbol[position] + "," + position);
        }
        else    // 必须包含长度为2的发音
        {
            // Otherwise Common.GenerateRandomNumbers is called with the bound
            // dictPositionSymbol.Count - 1 and a count of 2, and the results are used as indexes
            // into positionsSymbol. The draw repeats until a two-character phoneme is included
            // whenever the word has one. Sorting the indexes keeps pairs in ascending offset
            // order, which GetFormattedPhonogram and the left-to-right filling depend on.
            while (true)
            {
                finalRandomSymbols.Clear();
                List<int> indexes = Common.GenerateRandomNumbers(dictPositionSymbol.Count - 1, 2);
                indexes.Sort();
                for (int i = 0; i < indexes.Count; i++)
                {
                    int position = positionsSymbol[indexes[i]];
                    finalRandomSymbols.Add(dictPositionSymbol[position] + "," + position);
                }
                if (positionSymbolLenght2.Count == 0)
                    break;
                if (IsSymbolLength2Contained(finalRandomSymbols))
                    break;
            }
        }

        for (int i = 0; i < finalRandomSymbols.Count; i++)
            sb.Append(finalRandomSymbols[i] + "|");
        // Drops the '|' appended after the last pair.
        return sb.ToString().Substring(0, sb.Length - 1);
    }

    /// <summary>
    /// True when any "symbol,offset" entry has a two-character symbol.
    /// </summary>
    private bool IsSymbolLength2Contained(List<string> randomSymbols)
    {
        for (int i = 0; i < randomSymbols.Count; i++)
        {
            if (randomSymbols[i].Split(',')[0].Length == 2)
                return true;
        }
        return false;
    }

    /// <summary>
    /// 初始化游戏参数
    /// </summary>
    public override void InitParams()
    {
        // Empties the four texts and resets the per-word and per-level flags and the last
        // completed word, then rebuilds this level's containers. EnterNextLevel calls this each
        // time a level starts.
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().wordText.GetComponentInChildren<Text>().text = string.Empty;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().phonogramText.GetComponentInChildren<Text>().text = string.Empty;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().shakePhonogramText.GetComponentInChildren<Text>().text = string.Empty;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().wordButton.GetComponentInChildren<Text>().text = string.Empty;

        wordTipped = false;
        isNewWord = false;
        isNewWordLastWord = false;
        isNoted = false;
        isNotedLastWord = false;
        isButtonClickValid = true;
        isNewScoreAnimationPlaying = false;
        isRestButtonsPositionAdjusted = false;
        isPassPanelInAnimationPlaying = false;
        isWordCrushAnimationPlaying = false;
        correctSelectedWord = null;

        InitWordContainersCurrentLevel();
    }

    /// <summary>
    /// Returns the frequency column of the first matching word, or 0 when the word is absent.
    /// </summary>
    public override int IsFrequentWord(string word)
    {
        int indexOfWord = Common.indexOfWord;
        int indexOfFrequent = Common.indexOfFrequent;
        for (int i = 0; i < words.Count; i++)
        {
            if (word == words[i][indexOfWord])
                return int.Parse(words[i][indexOfFrequent]);
        }
        return 0;
    }

    /// <summary>
    /// 设置newWords
    /// </summary>
    public override void SetNewWords()
    {
        // Slot 0 of newWordsSymbol, for mode 500.
        newWords = gameManager.newWordsSymbol[modeIndex - 500];
    }

    /// <summary>
    /// 将新生词本与ServerCSV对应列数据同步
    /// </summary>
    public override void SyncNewWords()
    {
        // Only VIP users with a non-negative symbol-game index sync. Offline users see a red
        // message for three seconds and nothing is sent.
        string type = PlayerPrefs.GetString("UserType");
        if (type != "VIP")
            return;

        if (gameManager.modeSymbolGameIndex < 0)
            return;

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }

        string newWordsString = Common.GetNewWordsString(newWords);
        string userId = PlayerPrefs.GetString("UserId");
        string url = Common.GetNewWordsSyncUrl();
        string action = "syncnewwordssymbol";
        // Graded word sets use a separate action and also send textbook, grade and term.
        if (hasGrade)
            action = "syncgradenewwordssymbol";

        WWWForm form = new WWWForm();
        form.AddField("action", action);
        form.AddField("userid", userId);
        form.AddField("degreeindex", modeIndex.ToString());
        if (hasGrade)
        {
            form.AddField("textbook", textbook);
            form.AddField("grade", grade);
            form.AddField("term", term);
        }

        form.AddField("newwords", newWordsString);
        gameManager.GetComponent<Network>().PostFromWWW(url, form, null);
    }

    public override void SaveNewWords()
    {
        string newWordsString = Common.GetNewWordsString(gameManager.newWordsSymbol[modeIndex - 500]);
        // Stored under "NewWordsSymbol500"; IsNewWordsUpdated compares against this same key.
        PlayerPrefs.SetString("NewWordsSymbol" + GetKey(), newWordsString);
    }

    public override string GetKey()
    {
        return modeIndex.ToString();
    }

    public override void EnterGame(int level)
    {
        // The panel animation called here ends by calling EnterNextLevel for this level.
        currentLevel = level;
        PlayPanelInAnimation();
    }

    public override void PlayPanelInAnimation()
    {
        // display is set first because PlayWordAudio and PlayPentagramAnimation act only while it
        // equals "SymbolGame" or "SymbolGameNewWords".
        gameManager.display = display;
        gameManager.AdjustRecordControlsPosition();
        HideUIControls();
        InitTransforms();
        gameManager.ShowBannerAd();
        SetNewWordsFlag();

        SymbolGame scripts = gameManager.symbolGamePanel.GetComponent<SymbolGame>();
        scripts.Show();
        scripts.coinImage.SetActive(false);
        scripts.gameManager = gameManager;
        scripts.mode = this;
        scripts.SetTexts();
        scripts.wordText.GetComponent<Text>().text = string.Empty;
        scripts.shakePhonogramText.GetComponent<Text>().text = string.Empty;
        scripts.phonogramText.GetComponent<Text>().text = string.Empty;
        scripts.wordButton.GetComponentInChildren<Text>().text = string.Empty;
        
        // Panel position is its center, so x = -Screen.width / 2 puts it one screen width to the
        // left. It slides to the center in 0.3 seconds; on a 1080-wide screen it moves from -540
        // to 540.
        Vector2 from = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameManager.symbolGamePanel.transform.position = from;
        gameManager.symbolGamePanel.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() =>
        {
            // Other panels are hidden only once the slide ends, and then the level starts from
            // word 0.
            gameManager.levelChoosePanel.SetActive(false);
            gameManager.readingLevelChoosePanel.SetActive(false);
            gameManager.newWordsLevelChoosePanel.SetActive(false);
            gameManager.oralLevelChoosePanel.SetActive(false);
            gameManager.newWordsAddPanel.SetActive(false);
            gameManager.newWordsPanel.SetActive(false);
			gameManager.symbolWordsPanel.SetActive(false);
            gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().Hide();
            gameManager.gamePanel.GetComponent<Game>().Hide();
            gameManager.listeningPanel.GetComponent<Listening>().Hide();
            gameManager.oralPanel.GetComponent<Oral>().Hide();
            gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().Hide();
            gameManager.phrasePanel.GetComponent<Phrase>().Hide();
            gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
            gameManager.oralPassPanel.GetComponent<OralPass>().Hide();
            gameManager.readingPanel.GetComponent<Reading>().Hide();
            scripts.InitOriginPositionOfAnimateBonusText();
            currentIndex = 0;
            EnterNextLevel();
        });
    }

    private void PlayLayoutInAnimation()
    {
        // Starts the grid drop-in, whose completion calls EnterIndex, then refreshes the panel's
        // stored positions and plays its header, button and coin animations.
        PlayButtonsInAnimation();
        SymbolGame scripts = gameManager.symbolGamePanel.GetComponent<SymbolGame>();
        scripts.InitDictPositions();
        scripts.InitMorePositions();
        scripts.InitOriginPositionOfAnimateBonusText();
        scripts.PlayHeadersInAnimation();
        scripts.PlayOperationButtonsInAnimation();
        scripts.PlayDictionaryButtonInAnimation();
        scripts.PlayMoreButtonInAnimation();
        scripts.PlayCoinAnimation();
    }

    protected virtual void SetNewWordsFlag()
    {
        // Marks the panel as regular play rather than new-words play; subclasses can override
        // this.
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().isNewWords = false;
    }

    public override bool IsNewWordsUpdated()
    {
        // True when the in-memory new-words list differs from the last saved string.
        string newWordsString = Common.GetNewWordsString(newWords);
        string localNewWordsString = PlayerPrefs.GetString("NewWordsSymbol" + GetKey());
        if (newWordsString != localNewWordsString)
            return true;
        return false;
    }

    private void HideUIControls()
    {
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().HideUIControls();
    }

    private void InitTransforms()
    {
        // Rest position used when the shake animation restores the phonogram text.
        positionPhonogramText = gameManager.symbolGamePanel.GetComponent<SymbolGame>().phonogramText.transform.position;
    }

    /// <summary>
    /// 初始化布局
    /// </summary>
    public override void InitLayout()
    {
        // AddButtons must come before SetButtonTexts, which labels the grid just built. Audio
        // downloads are skipped in the editor, and words from later levels are requested before
        // this level's words.
        AddButtons();
        SetButtonTexts();
        if (Common.IsEditor())
            return;
        gameManager.DownloadWordAudio(wordNamesCurrentLevelPlusX);
        gameManager.DownloadWordAudio(wordNamesCurrentLevel);
    }

    private void PlayTextsInAnimation()
    {
        // Updates the remaining-words counter before the texts slide in.
        SetRemainText();

        Sequence sequence = DOTween.Sequence();

        // wordText
        SymbolGame scripts = gameManager.symbolGamePanel.GetComponent<SymbolGame>();
        scripts.wordText.SetActive(true);
        Common.ResetTextAlpha(scripts.wordText.GetComponent<Text>(), 1f);

        Vector2 toWordText = scripts.wordText.transform.position;
        // Both texts start off-screen at x = -Screen.width / 2 and slide back to their laid-out
        // positions in 0.5 seconds, the phonogram 0.25 seconds after the word. Taps are enabled
        // again when the sequence finishes.
        scripts.wordText.transform.position = new Vector2(-Screen.width / 2, toWordText.y);
        Tweener tweener = scripts.wordText.GetComponent<RectTransform>().DOMove(toWordText, 0.5f).SetEase(Ease.OutSine);
        sequence.Insert(0f, tweener);

        // phonogramText
        Vector2 toPhonogramText = scripts.phonogramText.transform.position;
        scripts.phonogramText.SetActive(true);
        Common.ResetTextAlpha(scripts.phonogramText.GetComponent<Text>(), 1f);
        scripts.phonogramText.transform.position = new Vector2(-Screen.width / 2, toPhonogramText.y);
        tweener = scripts.phonogramText.GetComponent<RectTransform>().DOMove(toPhonogramText, 0.5f).SetEase(Ease.OutSine);
        sequence.Insert(0.25f, tweener).OnComplete(() =>
        {
            isButtonClickValid = true;
            // Floating and bottom controls animate in only with the level's first word.
            if (currentIndex == 0)
            {
                scripts.PlayFloatingButtonsInAnimation();
                scripts.PlayBottomsInAnimation();
            }
        });
    }

    public virtual void SetRemainText()
    {
        int countRemain = GetRemainCount();
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().remainText.GetComponent<RestText>().PlayTextAnimation(countRemain);
    }

    private void AddButtons()
    {
        // Old buttons and positions are cleared first because both lists are static and shared.
        ClearButtons();
        positions.Clear();

        SymbolGame scripts = gameManager.symbolGamePanel.GetComponent<SymbolGame>();

        float widthRoot = scripts.rootWordPanel.GetComponent<RectTransform>().rect.width;
        float heightRoot = scripts.rootWordPanel.GetComponent<RectTransform>().rect.height;

        // width
        float width = widthRoot / 3.5f;
        float edge = (widthRoot - width * countCol) / (countCol + 1);

        // height
        float height = heightRoot / 8f;
        edgeVertical = (heightRoot - height * countRow) / (countRow + 1);

        for (int i = 0; i < countCol; i++)
        {
            List<GameObject> buttonsCurrent = new List<GameObject>();
            List<Vector2> positionsCurrent = new List<Vector2>();
            for (int j = 0; j < countRow; j++)
            {
                // Buttons start inactive and PlayButtonsInAnimation activates them. row and col
                // mirror the button's indexes in buttons, and UpdateButtonIndex renumbers them as
                // buttons are removed.
                GameObject go = Instantiate(scripts.symbolWordButton);
                go.SetActive(false);
                EventTriggerListener.Get(go.gameObject).onClick = OnButtonClick;
                go.transform.SetParent(scripts.rootWordPanel.transform, false);
                go.GetComponent<SymbolWordButton>().gameManager = gameManager;
                go.GetComponent<SymbolWordButton>().isValid = true;
                go.GetComponent<SymbolWordButton>().row = j;
                go.GetComponent<SymbolWordButton>().col = i;
                buttonsCurrent.Add(go);
                RectTransform childRect = go.GetComponent<RectTransform>();
                childRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
                childRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
                childRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edge + (width + edge) * i, width);
                childRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, edgeVertical + (height + edgeVertical) * j, height);
                // The recorded world position is the cell the button flies to and the spot the
                // shake returns it to.
                positionsCurrent.Add(go.transform.position);
            }
            buttons.Add(buttonsCurrent);
            positions.Add(positionsCurrent);
        }
    }

    private void SetButtonTexts()
    {
        // Cell (column i, row j) takes entry j * countCol + i of the index list, so with two
        // columns the ten cells use entries 0 to 9. Labels have the form "[ symbol ]", which
        // OnButtonClick and MarkTipButton parse.
        List<int> indexes = Common.GenerateRandomSequence(allSymbolsCurrentLevel.Count - 1);
        for (int i = 0; i < buttons.Count; i++)
        {
            List<GameObject> subButtons = buttons[i];
            for (int j = 0; j < subButtons.Count; j++)
            {
                subButtons[j].gameObject.GetComponentInChildren<Text>().text = "[ " + allSymbolsCurrentLevel[indexes[j * countCol + i]] + " ]";
            }
        }
    }

    private void PlayButtonsInAnimation()
    {
        // Row j starts at Screen.height + height + (offset + height) * (rows - 1 - j), so the
        // bottom row starts lowest and the top row highest. All tweens start at 0.02 seconds and
        // last one second, so rows land together.
        float offset = Screen.height / 3;
        float height = buttons[0][0].GetComponent<RectTransform>().rect.height;

        for (int i = 0; i < buttons.Count; i++)
        {
            List<GameObject> subButtons = buttons[i];
            for (int j = 0; j < subButtons.Count; j++)
            {
                subButtons[j].transform.position = new Vector2(positions[i][j].x, Screen.height + height + (offset + height) * ((subButtons.Count - 1) - j));
            }
        }

        Sequence sequence = DOTween.Sequence();
        for (int i = 0; i < buttons.Count; i++)
        {
            List<GameObject> subButtons = buttons[i];
            for (int j = 0; j < subButtons.Count; j++)
            {
                subButtons[j].SetActive(true);
                Tweener tweener = subButtons[j].GetComponent<RectTransform>().DOMove(positions[i][j], 1f);
                tweener.SetEase(Ease.OutQuart);
                sequence.Insert(0.02f, tweener);
            }
        }

        // The first word is chosen only after the whole grid has landed.
        sequence.OnComplete(() =>
        {
            SymbolGame scripts = gameManager.symbolGamePanel.GetComponent<SymbolGame>();
            EnterIndex();
        });
    }

    private void SetCurrentWordRandomly()
    {
        // Draws random words from wordNamesCurrentLevel until it finds one still marked true. The
        // early return when none remain keeps the loop from running forever, and integer Range
        // excludes its max, so the index stays below the count.
        int countUnPassed = GetRemainCount();
        if (countUnPassed == 0)
            return;
        while (true)
        {
            int index = UnityEngine.Random.Range(0, dictWordNamesCurrentLevel.Count);
            string word = wordNamesCurrentLevel[index];
            if (dictWordNamesCurrentLevel[word])
            {
                currentWord = word;
                break;
            }
        }
    }

    /// <summary>
    /// Counts words still marked true, meaning not yet passed.
    /// </summary>
    public override int GetRemainCount()
    {
        int count = 0;
        foreach (KeyValuePair<string, bool> kvp in dictWordNamesCurrentLevel)
        {
            if (kvp.Value)
                count += 1;
        }
        return count;
    }

    /// <summary>
    /// Matches on column 0 rather than Common.indexOfWord. Returns "phonogram#translation" with
    /// full-width commas and semicolons turned into ASCII, or "#" when the word is absent.
    /// </summary>
    public override string GetPhonogramAndTranslation(string word)
    {
        string translation = string.Empty;
        string phonogram = string.Empty;

        for (int i = 0; i < words.Count; i++)
        {
            string[] info = words[i];
            if (info[0] == word)
            {
                translation = info[Common.indexOfTranslation].Replace("，", ",").Replace("；", ";");
                phonogram = info[Common.indexOfPhonogram];
                break;
            }
        }
        return phonogram + "#" + translation;
    }

    public override string GetPhonogram(string word, int en)
    {
        string phonogram = string.Empty;

        for (int i = 0; i < words.Count; i++)
        {
            string[] info = words[i];
            if (info[0] == word)
            {
                phonogram = info[Common.indexOfPhonogram];
                break;
            }
        }

        // The phonogram column holds two '|'-separated forms: en 0 selects the second and any
        // other value selects the first.
        if (en == 0)
        {
            phonogram = phonogram.Split('|')[1];
        }
        else
        {
            phonogram = phonogram.Split('|')[0];
        }

        // 去掉前后的‘/’
        phonogram = phonogram.Substring(1, phonogram.Length - 2);

        return phonogram;
    }

    /// <summary>
    /// Returns the raw column with both forms and their slashes.
    /// </summary>
    public override string GetPhonogram(string word)
    {
        string phonogram = string.Empty;

        for (int i = 0; i < words.Count; i++)
        {
            string[] info = words[i];
            if (info[0] == word)
            {
                phonogram = info[Common.indexOfPhonogram];
                break;
            }
        }

        return phonogram;
    }

    public override string GetTranslation(string word, bool mark)
    {
        string translation = string.Empty;
        for (int i = 0; i < words.Count; i++)
        {
            string[] info = words[i];
            if (info[0] == word)
            {
                translation = info[Common.indexOfTranslation];
                break;
            }
        }
        // Applies the same punctuation change as GetPhonogramAndTranslation.
        return translation.Replace("，", ",").Replace("；", ";");
    }

    private void SetWordText()
    {
        SymbolGame scripts = gameManager.symbolGamePanel.GetComponent<SymbolGame>();
        // Shows the word and its translation on two lines, hidden until PlayTextsInAnimation
        // activates them.
        scripts.wordText.GetComponent<Text>().text = currentWord + "\n" + GetTranslation(currentWord, false);
        Common.SetFontSizeByPixel(scripts.wordText, 52);
        scripts.wordText.SetActive(false);
    }

    private void SetPhonogramText()
    {
        // All picked phonemes start blank.
        string phonogram = GetFormattedPhonogram(0);
        SymbolGame scripts = gameManager.symbolGamePanel.GetComponent<SymbolGame>();
        // The phonogram, shake and refresh texts all use this format: accent label, a line break,
        // then the phonogram in brackets.
        scripts.phonogramText.GetComponent<Text>().text = Common.GetPhonogramCountryType(en) + "： \n[ " + phonogram + " ]";
        Common.SetFontSizeByPixel(scripts.phonogramText, 55);
        Common.SetFontSizeByPixel(scripts.shakePhonogramText, 55);
        scripts.phonogramText.SetActive(false);
    }

    /// <summary>
    /// Blanks every picked phoneme from index countSymbolFilled on, working right to left so
    /// earlier offsets stay valid when a replacement changes the length. Example: "abcde" with
    /// "bc,1|e,4" and 0 filled becomes "abcd___" and then "a___d___"; with 1 filled it is only
    /// "abcd___". Offsets must fit the string returned by GetPhonogram.
    /// </summary>
    private string GetFormattedPhonogram(int countSymbolFilled)
    {
        string symbolsString = dictSymbolsCurrentLevel[currentWord];
        string phonogram = GetPhonogram(currentWord, en);
        string[] symbols = symbolsString.Split('|');
        for (int i = symbols.Length - 1; i >= countSymbolFilled; i--)
        {
            string symbol = symbols[i].Split(',')[0];
            int position = int.Parse(symbols[i].Split(',')[1]);
            phonogram = phonogram.Remove(position, symbol.Length);
            phonogram = phonogram.Insert(position, black);
        }
        return phonogram;
    }

    public override void EnterNextLevel()
    {
        // An unset lock level (0) defaults to 8, and graded sets use half of it plus one, so 8
        // gives 5.
        int levelLockedFrom = PlayerPrefs.GetInt("LevelLockedFrom");
        if (levelLockedFrom == 0)
            levelLockedFrom = 8;
        if (hasGrade)  // 非VIP用户，28个level子程序可免费试做4个，32个level子程序可免费试做5个
            levelLockedFrom = levelLockedFrom/2 + 1;
        // Non-VIP users at or past the lock see the register panel instead. The exception is when
        // the lock level is exactly one past the last level, so that the completion message below
        // can still appear.
        if (!Common.IsVIP() && currentLevel >= levelLockedFrom && countLevel != levelLockedFrom - 1)
        {
            ShowVIPRegister();
            return;
        }

        // currentLevel one past countLevel means every level is done.
        if (currentLevel - 1 == countLevel)
        {
            ShowLevelsCompleteMessage();
            return;
        }
        // The order matters: buttons and controls are cleared, containers are rebuilt for
        // currentLevel, and the grid is built and labelled from them before it is animated.
        ClearButtons();
        HideUIControls();
        InitParams();
        InitLayout();
        PlayLayoutInAnimation();
    }

    private void ShowVIPRegister()
    {
        string type = PlayerPrefs.GetString("UserType");
        string description = "当前用户类型为" + Common.GetUserTypeName(type) + "用户，升级为会员用户可解锁所有关卡。";
        VIPTipRegister scripts = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        scripts.gameManager = gameManager;
        // Source tag is display plus the degree name, that is "SymbolGame_" followed by
        // degrees[0].
        scripts.from = display + "_" + Common.degrees[modeIndex % 100];
        scripts.displayFrom = display;
        scripts.SetTexts(description, 0.19f);
        scripts.PlayInAnimation();
    }

    private void EnterIndex()
    {
        // The accent is re-read for each word, so a changed setting applies from the next word.
        // The word's picks are split into symbolStringArray and filling restarts at index 0.
        en = PlayerPrefs.GetInt("EN");
        SetCurrentWordRandomly();
        symbolIndex = 0;
        currentSymbolsString = dictSymbolsCurrentLevel[currentWord];
        symbolStringArray = currentSymbolsString.Split('|');
        symbolCountCurrentIndex = symbolStringArray.Length;
        SetWordText();
        SetPhonogramText();
        PlayTextsInAnimation();
    }

    /// <summary>
    /// Lazily loaded lookups: one maps a phoneme to the sound name played when it is chosen
    /// correctly, the other maps a variant phoneme to its regular form.
    /// </summary>
    public Dictionary<string, string> GetDictSymbolNames()
    {
        if (m_DictSymbolNames == null)
            m_DictSymbolNames = Common.GetDictSymbolNames();
        return m_DictSymbolNames;
    }

    public Dictionary<string, string> GetDictSameSymbols()
    {
        if (m_DictSameSymbols == null)
            m_DictSameSymbols = Common.GetDictSameSymbols();
        return m_DictSameSymbols;
    }

    public void OnButtonClick(GameObject go)
    {
        // Taps are ignored while they are disabled, while the pass or share panel is showing, or
        // once every phoneme of the word is filled.
        if (!isButtonClickValid)
            return;
        if (!IsClickValid())
            return;

        if (symbolIndex > symbolCountCurrentIndex - 1)
            return;

        // A new tap allows the pass panel animation to start again.
        isPassPanelInAnimationPlaying = false;

        SymbolGame scripts = gameManager.symbolGamePanel.GetComponent<SymbolGame>();
        // Gives the button the shared grid before toggling its selection.
        go.GetComponent<SymbolWordButton>().buttons = buttons;
        go.GetComponent<SymbolWordButton>().SwitchSelect();

        string content = go.GetComponentInChildren<Text>().text;
        // 去掉"[]"，去掉前后空格
        content = content.Substring(1, content.Length - 2).Trim();

        // A choice is accepted when it equals the expected phoneme or that phoneme's entry in
        // GetDictSameSymbols. The indexer requires every expected phoneme to be a key.
        currentCorrectSymbol = symbolStringArray[symbolIndex].Split(',')[0];
        currentCorrectPosition = int.Parse(symbolStringArray[symbolIndex].Split(',')[1]);

        // handle not content same
        if (content != currentCorrectSymbol && content != GetDictSameSymbols()[currentCorrectSymbol])
        {
            // For a wrong choice, the blank at the current offset is replaced with the choice in
            // red on the shake copy of the phonogram, which is shown instead of the normal text
            // and shaken with the button. Later blanks have larger offsets, so
            // currentCorrectPosition still points at the current blank in the formatted string.
            Common.PlaySoundAudio("word_select");
            // 错误音素动画
            string phonogram = GetFormattedPhonogram(symbolIndex);
            phonogram = phonogram.Remove(currentCorrectPosition, black.Length);
            phonogram = phonogram.Insert(currentCorrectPosition, "<color=#ff0000ff>" + content + "</color>");
            scripts.shakePhonogramText.GetComponent<Text>().text = Common.GetPhonogramCountryType(en) + "： \n[ " + phonogram + " ]";
            scripts.shakePhonogramText.SetActive(true);
            scripts.phonogramText.SetActive(false);
            ShakeSelectedButton(go);
            return;
        }

        // For a correct choice, taps stay disabled until the remaining buttons finish moving,
        // symbolIndex moves on at once, and the button is marked invalid.
        isButtonClickValid = false;
        symbolIndex++;
        go.GetComponent<SymbolWordButton>().isValid = false; // mark the button not valid
        scripts.phonogramText.SetActive(true);
        scripts.shakePhonogramText.SetActive(false);
        Common.PlaySoundAudio(GetDictSymbolNames()[content]);

        // handle content same
        float duration = 0.5f;
        // The button image fades over 0.5 seconds. In fast mode the text fade follows directly;
        // otherwise the button grows 1.5 times and flies to the phonogram first.
        go.GetComponent<Image>().DOFade(0f, duration).OnComplete(() =>
        {
            int fastMode = PlayerPrefs.GetInt("FastMode");
            if (fastMode == 1)
            {
                FadeOutSelectedButton(go);
                return;
            }

            go.transform.localScale = go.transform.localScale * 1.5f;

            // add symbol to phonogram
            if (isSymbolAnimationPlaying)
                return;
            isSymbolAnimationPlaying = true;
            go.transform.GetComponent<RectTransform>().DOMove(scripts.phonogramText.transform.position, 0.5f)
                .OnComplete(() =>
                {
                    isSymbolAnimationPlaying = false;
                    FadeOutSelectedButton(go);
                });
        });
    }

    private void FadeOutSelectedButton(GameObject go)
    {
        SymbolGame scripts = gameManager.symbolGamePanel.GetComponent<SymbolGame>();
        int fastMode = PlayerPrefs.GetInt("FastMode");
        // The text fades in 0.25 seconds in fast mode and 0.5 otherwise. Then the button is
        // hidden, the phonogram is redrawn with symbolIndex phonemes filled, and the button's
        // column closes up.
        float duration = fastMode == 1 ? 0.25f : 0.5f;
        go.GetComponentInChildren<Text>().DOFade(0f, duration).OnComplete(() =>
        {
            go.SetActive(false);
            string phonogram = GetFormattedPhonogram(symbolIndex);
            scripts.phonogramText.GetComponent<Text>().text = Common.GetPhonogramCountryType(en) + "： \n[ " + phonogram + " ]";

            AdjustPositionOfRestButtons(go);

            // Outside fast mode there is a burst of 41 stars (starCount 20 gives offsets -20 to
            // 20) plus flying letters. The explosion sound plays only if phonemes remain in the
            // word.
            if (fastMode == 0)
            {
                string audio = "word_explosion1";
                if (symbolIndex <= symbolCountCurrentIndex - 1)
                    PlayPentagramAnimation(go, 20, audio, true, null);
                else   // playpassscreen
                    PlayPentagramAnimation(go, 20, audio, false, null);

                PlayLetterAnimation(go, null);
            }

            // Nothing more happens until the last phoneme of the word is filled.
            if (symbolIndex <= symbolCountCurrentIndex - 1)
                return;

            // A new score is given only outside new-words scenes, on the furthest level reached,
            // and for a word not already saved as passed, so replaying a word earns nothing.
            if (!gameManager.scene.Contains("NewWords"))
            {
                if (FirstAccessLevel())
                {
                    string passedWords = PlayerPrefs.GetString("SymbolGamePassedWords" + GetKey());
                    string[] words = passedWords.Split(' ');
                    if (!Common.IsContained(currentWord, words))
                        PlayNewScoreAnimation(go);
                }
            }

            // complete word
            correctSelectedWord = currentWord;

            // On word completion the new-word and note images refresh, their flags are kept for
            // the finished word, and the word is marked passed. Its audio then plays and it
            // appears in the word button, fading up to 0.3 alpha.
            scripts.SetNewWordImage();
            scripts.SetNoteImage();
            isNewWordLastWord = isNewWord;
            isNotedLastWord = isNoted;
            UpdateDictWordNames();

            // 播放出正确的词汇文件
            gameManager.PlayWordAudio(correctSelectedWord, 0f, true);

            // 将完成的词汇显示在词汇面板中
            scripts.wordButton.GetComponentInChildren<Text>().text = correctSelectedWord;
            Common.ResetTextAlpha(scripts.wordButton.GetComponentInChildren<Text>(), 0f);
            scripts.wordButton.GetComponentInChildren<Text>().DOFade(0.3f, 0.3f);
            Common.SetFontSize(scripts.wordButton, 0.6f);
            scripts.wordButton.SetActive(true);

            // 完成一题，currentIndex加1
            currentIndex++;
            // 保存TipCount到本地
            if (wordTipped)
            {
                // The tip counter increases by one per tipped word, however many tips the word
                // used.
                int count_tip = PlayerPrefs.GetInt("SymbolGameTipCount" + GetKey());
                PlayerPrefs.SetInt("SymbolGameTipCount" + GetKey(), count_tip + 1);
            }

            // After a 1.5-second fade, progress is saved. While currentIndex is below the word
            // count the next word starts, so a five-word level ends after the fifth word
            // (currentIndex 5).
            scripts.wordText.GetComponent<Text>().DOFade(0f, 1.5f);
            scripts.phonogramText.GetComponent<Text>().DOFade(0f, 1.5f).OnComplete(() =>
            {
                RestoreParams();
                SavePassedMaxLevel();
                SavePassedWords();
                if (currentIndex <= dictWordNamesCurrentLevel.Count - 1)
                {
                    EnterIndex();
                    return;
                }

                // isFirstPass is taken before currentLevel increments, and the new level is then
                // saved as the max if it is the furthest. Fast mode goes straight to the pass
                // panel; otherwise the remaining buttons explode first.
                isFirstPass = FirstAccessLevel();
                currentLevel++;
                SavePassedMaxLevel();
                currentIndex = 0;
                UpdateRemainTextOnLevelEnd();

                if (fastMode == 1)
                {
                    ClearButtons();
                    PlayPassPanelInAnimation();
                    return;
                }
                PlayRemainWordsCrushAnimation();
            });
        });
    }

    public virtual void UpdateDictWordNames()
    {
        // 将该选中的词汇标记为pass,即dictWordNamesCurrentLevel[word] = false
        dictWordNamesCurrentLevel[currentWord] = false;
    }

    protected virtual void UpdateRemainTextOnLevelEnd()
    {
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().remainText.GetComponent<RestText>().PlayTextAnimation(GetRemainCount());
    }

    public virtual void PlayNewScoreAnimation(GameObject selectedButton)
    {
        // Only one score flight runs at a time; a call made while one is running is dropped.
        if (isNewScoreAnimationPlaying)
            return;
        isNewScoreAnimationPlaying = true;
        Vector2 scale = new Vector2(1f, 1f) * 5f;
        SymbolGame scripts = gameManager.symbolGamePanel.GetComponent<SymbolGame>();
        int newScoreUnit = Common.GetNewScoreUnit(modeIndex);
        // Score is the trimmed word length times the mode's unit, so a three-letter word with unit
        // 10 gives 30.
        int newScore = currentWord.Trim().Length * newScoreUnit;
        GameObject newScoreText = Instantiate(scripts.newScoreText);
        newScoreText.transform.SetParent(gameManager.symbolGamePanel.transform);
        newScoreText.transform.position = selectedButton.transform.position;
        newScoreText.transform.localScale = scale;
        newScoreText.GetComponent<Text>().text = "+ " + newScore.ToString();
        Common.SetFontSize(newScoreText, 0.8f);

        // The text flies to the score display while shrinking from scale 5 to 1 over two seconds,
        // then shrinks to 0 over 0.7 seconds. Only then is the score applied and the text
        // destroyed.
        Sequence sequence = DOTween.Sequence();
        Vector2 to = scripts.scoreText.transform.position;
        Tweener tweener = newScoreText.GetComponent<RectTransform>().DOMove(to, 2).SetEase(Ease.InOutSine);
        sequence.Insert(0, tweener);
        tweener = newScoreText.GetComponent<RectTransform>().DOScale(1, 2).SetEase(Ease.InOutSine);
        sequence.Insert(0, tweener);
        tweener = newScoreText.GetComponent<RectTransform>().DOScale(0, 0.7f);
        sequence.Insert(2, tweener);

        sequence.OnComplete(() =>
        {
            isNewScoreAnimationPlaying = false;
            ScoreText scoreTextScripts = scripts.scoreText.GetComponent<ScoreText>();
            scoreTextScripts.lastScore = PlayerPrefs.GetInt("Score");
            gameManager.UpdateScore(newScore, false);
            scoreTextScripts.score = PlayerPrefs.GetInt("Score");
            scoreTextScripts.PlayScoreAnimation();

            Destroy(newScoreText);
        });
    }

    public override bool FirstAccessLevel()
    {
        // True while playing the furthest level reached; the saved max defaults to 1.
        int passedLevel = GetSavedPassedMaxLevel();
        return currentLevel == passedLevel;
    }

    public virtual void PlayRemainWordsCrushAnimation()
    {
        // Skipped when the panel is no longer showing.
        if (!gameManager.symbolGamePanel.GetComponent<SymbolGame>().isShowing)
            return;

        StartCoroutine(PlayRemainWordsCrushAnimationInTime());
    }

    protected IEnumerator PlayRemainWordsCrushAnimationInTime()
    {
        int count = 0;

        // Columns explode one after another, 0.5 seconds apart. Each remaining button uses
        // starCount 10 / remaining, so 4 remaining buttons give starCount 2, which is 5 stars
        // each. A null button ends that column.
        for (int i = 0; i < buttons.Count; i++)
        {
            List<GameObject> subButtons = buttons[i];
            if (subButtons == null)
                continue;
            if (subButtons.Count == 0)
                continue;
            float duration = 0.5f;
            yield return new WaitForSeconds(duration);

            for (int j = 0; j < subButtons.Count; j++)
            {
                count += 1;
                if (subButtons[j] == null)
                    break;
                subButtons[j].SetActive(false);
                TweenCallback callBack = null;
                string audio = "word_explosion2";
                int starCount = 10 / subButtons.Count;
                PlayPentagramAnimation(subButtons[j], starCount, audio, true, callBack);
                PlayLetterAnimation(subButtons[j], null);
            }
        }

        // One second after the last burst, the pass panel appears.
        yield return new WaitForSeconds(1f);

        PlayPassPanelInAnimation();
    }

    public override void PlayMedalAnimation()
    {
        // Medals are given only on a first pass. Each threshold is one past a level count,
        // matching currentLevel after its increment at level end: with 10 frequent levels and 30
        // levels, medals come at 6, 11, 21 and 31.
        if (!isFirstPass)
            return;

        if (currentLevel == countFrequentLevel/2 + 1 || // 学完一半高频单词
            currentLevel == countFrequentLevel + 1 ||   // 学完全部高频单词
            currentLevel == (countLevel + countFrequentLevel) / 2 + 1 || // 学完一半非高频单词
            currentLevel == countLevel + 1)             // 学完全部单词
        {
            Medal scripts = gameManager.medalPanel.GetComponent<Medal>();
            scripts.gameManager = gameManager;
            scripts.medalType = medalType;
            scripts.medalMessage = GetMedalMessage();
            scripts.displayFrom = display;
            scripts.PlayInAnimation();

            // The medal count is kept in PlayerPrefs under the medal type name, "Copper" here.
            int medalCount = PlayerPrefs.GetInt(medalType);
            PlayerPrefs.SetInt(medalType, medalCount + 1);
        }
    }

    public string GetMedalMessage()
    {
        string modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
        string medalName = Common.GetMedalName(medalType);
        string strMessage = string.Empty;
        // Uses the same thresholds as PlayMedalAnimation; when two match, the later check sets the
        // message.
        if (currentLevel == countFrequentLevel / 2 + 1)
            strMessage = string.Format("已完成一半{0}音标高频单词关卡，恭喜您获得{1}勋章一枚！", modeName, medalName);
        if (currentLevel == countFrequentLevel + 1)
            strMessage = string.Format("已完成全部{0}音标高频单词关卡，恭喜您获得{1}勋章一枚！", modeName, medalName);
        if (currentLevel == (countFrequentLevel + countLevel)/2 + 1)
            strMessage = string.Format("已完成一半{0}音标非高频单词关卡，恭喜您获得{1}勋章一枚！", modeName, medalName);
        if (currentLevel == countLevel + 1)
            strMessage = string.Format("已完成全部{0}音标单词关卡，恭喜您获得{1}勋章一枚！", modeName, medalName);
        return strMessage;
    }

    public virtual void PlayPassPanelInAnimation()
    {
        // Dropped when the panel is gone or the pass panel is already coming in; the flag is
        // cleared by the next button click.
        if (!gameManager.symbolGamePanel.GetComponent<SymbolGame>().isShowing)
            return;

        if (isPassPanelInAnimationPlaying)
            return;
        isPassPanelInAnimationPlaying = true;
        InitWordPassPanel();
        gameManager.wordPassPanel.GetComponent<WordPass>().PlayInAnimation();
        // Side controls fade out while the pass panel comes in, and the new-words count text
        // empties when the fade ends.
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().dictButton.GetComponent<Image>().DOFade(0f, 1f);
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().moreButton.GetComponent<Image>().DOFade(0f, 1f);
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().phonogramSpellButton.GetComponentInChildren<Text>().DOFade(0f, 1f);
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().wordSpellButton.GetComponentInChildren<Text>().DOFade(0f, 1f)
            .OnComplete(() =>
            {
                gameManager.symbolGamePanel.GetComponent<SymbolGame>().newWordsCountText.GetComponent<Text>().text = string.Empty;
            });
    }

    protected virtual void InitWordPassPanel()
    {
        WordPass scripts = gameManager.wordPassPanel.GetComponent<WordPass>();
        scripts.gameManager = gameManager;
        scripts.mode = this;
    }

    public override void PlayWordAudio()
    {
        // Offline play is blocked only for words without a local pronunciation. Audio plays only
        // in this mode's displays, with the Sound setting passed along.
        if (!gameManager.HasPronunciation(correctSelectedWord))
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                string message = "播放单词的发音需要连接到网络，\n请检查网络连接。";
                Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 4f);
                return;
            }
        }

        bool playSound = PlayerPrefs.GetInt("Sound") == 1 ? true : false;
        if (gameManager.display == "SymbolGame"
            || gameManager.display == "SymbolGameNewWords")
        {
            gameManager.PlayWordAudio(correctSelectedWord, 0f, playSound);
        }
    }

    private void AdjustPositionOfRestButtons(GameObject selectedButton)
    {
        // Only one close-up runs at a time; later calls return until the current one completes.
        if (isRestButtonsPositionAdjusted)
            return;

        isRestButtonsPositionAdjusted = true;

        Sequence sequence = DOTween.Sequence();

        Tweener tweener;
        int fastMode = PlayerPrefs.GetInt("FastMode");
        float duration = fastMode == 0 ? 1f : 0.5f;

        // Only the selected button's column changes. Each button above it moves down one row step
        // (height + edgeVertical), then the selected button is removed and the rows are
        // renumbered; positions are re-read and taps enabled once the moves finish. Picking row 2
        // moves rows 0 and 1 down and leaves rows 3 and 4 in place.
        for (int i = 0; i < countCol; i++)
        {
            if (i != selectedButton.GetComponent<SymbolWordButton>().col)
                continue;
            List<GameObject> subButtons = buttons[i];
            float height = subButtons[0].GetComponent<RectTransform>().rect.height;
            for (int j = 0; j < selectedButton.GetComponent<SymbolWordButton>().row; j++)
            {
                float y_buttons = subButtons[j].transform.position.y - (height + edgeVertical);
                tweener = subButtons[j].GetComponent<RectTransform>().DOMoveY(y_buttons, duration);
                sequence.Insert(0, tweener);
            }
            subButtons.Remove(selectedButton);
        }

        UpdateButtonIndex();

        // record position
        sequence.OnComplete(() =>
        {
            isRestButtonsPositionAdjusted = false;
            UpdatePositions();
        });
    }

    private void UpdateButtonIndex()
    {
        // Rewrites row and col to match the list indexes after a removal; the shake and close-up
        // code use them to find a button's cell.
        for (int i = 0; i < buttons.Count; i++)
        {
            List<GameObject> subButtons = buttons[i];
            for (int j = 0; j < subButtons.Count; j++)
            {
                subButtons[j].GetComponent<SymbolWordButton>().col = i;
                subButtons[j].GetComponent<SymbolWordButton>().row = j;
            }
        }
    }

    /// <summary>
    /// Stores the settled positions and enables taps again after a correct choice.
    /// </summary>
    private void UpdatePositions()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            positions[i].Clear();
            List<GameObject> subButtons = buttons[i];
            for (int j = 0; j < subButtons.Count; j++)
            {
                positions[i].Add(subButtons[j].transform.position);
            }
        }

        isButtonClickValid = true;
    }

    private void PlayPentagramAnimation(GameObject go, int starCount, string audio, bool playAudio, TweenCallback callback)
    {
        // Sound plays only while one of this mode's displays is current.
        if (gameManager.display == "SymbolGame"
            || gameManager.display == "SymbolGameNewWords")
        {
            if (playAudio)
                Common.PlaySoundAudio(audio);
        }

        GameObject sPrefab = gameManager.symbolGamePanel.GetComponent<SymbolGame>().pentagramImage;
        Vector2 from = go.transform.position;
        // Shoots 2 * starCount + 1 stars at horizontal offsets of width * i, where width is a
        // fifth of Screen.width using integer division. Only the rightmost star carries the
        // callback.
        float width = Screen.width / 5;

        for (int i = -starCount; i < starCount + 1; i++)
        {
            GameObject go_new = Instantiate(sPrefab);
            go_new.transform.SetParent(gameManager.symbolGamePanel.transform);
            go_new.SetActive(false);
            go_new.transform.position = from;
            TweenCallback tweenerCallback = i == starCount ? callback : null;
            go_new.GetComponent<Pentagram>().Shoot(width * i, tweenerCallback);
        }
    }

    private void PlayLetterAnimation(GameObject go, TweenCallback callback)
    {
        GameObject lPrefab = gameManager.symbolGamePanel.GetComponent<SymbolGame>().letterText;

        // Creates one flying text per character of the label, brackets and spaces included.
        // Offsets use integer division, so "[ θ ]" (5 characters) spreads from -2 to 2 fifths of
        // the screen width.
        string content = go.GetComponentInChildren<Text>().text;
        
        for (int i = 0; i < content.Length; i++)
        {
            GameObject go_letter_new = Instantiate(lPrefab);
            go_letter_new.transform.SetParent(gameManager.symbolGamePanel.gameObject.transform);
            go_letter_new.GetComponent<Text>().text = content[i].ToString();
            Common.SetFontSize(go_letter_new, 0.8f);
            float width = go.GetComponent<RectTransform>().rect.width / content.Length;
            go_letter_new.transform.position = go.transform.position;
            float widthScreen = Screen.width / 5;
            go_letter_new.GetComponent<LetterText>().Shoot(widthScreen * (i - content.Length / 2), callback);
        }
    }

    public void ShakeSelectedButton(GameObject go)
    {
        // Shakes only a button that is currently selected.
        if (!go.GetComponent<SymbolWordButton>().selected)
            return;
        StartCoroutine(ShakeOnWordIncorrectInTime(go));
    }

    private IEnumerator ShakeOnWordIncorrectInTime(GameObject go)
    {
        // After 0.25 seconds, the shake copy of the phonogram moves by a twentieth of its width
        // and the button by a tenth. Seven 0.1-second moves alternate right and left starting from
        // the left side, and both return to their stored positions at the end.
        yield return new WaitForSeconds(0.25f);

        SymbolGame scripts = gameManager.symbolGamePanel.GetComponent<SymbolGame>();
        List<GameObject> objsToShake = new List<GameObject>();
        objsToShake.Add(scripts.shakePhonogramText);
        objsToShake.Add(go);
        List<Vector2> positionOrigins = new List<Vector2>();
        Sequence sequence = DOTween.Sequence();
  
        for (int i = 0; i < objsToShake.Count; i++)
        {
            objsToShake[i].SetActive(true);
            float ratio = i == 0 ? 20 : 10;
            GameObject obj = objsToShake[i];
            float widthObj = obj.GetComponent<RectTransform>().rect.width;

            Vector2 position;
            if (i == 0)
            {
                position = positionPhonogramText;
            }
            else
            {
                position = positions[go.GetComponent<SymbolWordButton>().col][go.GetComponent<SymbolWordButton>().row];
            }

            positionOrigins.Add(position);

            Vector2 positionLeft = new Vector2(position.x - widthObj / ratio, position.y);
            Vector2 positionRight = new Vector2(position.x + widthObj / ratio, position.y);

            obj.transform.position = positionLeft;
            float duration = 0.1f;
            // NOTE:颤抖3次
            for (int j = 0; j <= 6; j++)
            {
                Vector2 positionTo = j % 2 == 0 ? positionRight : positionLeft;
                Tweener tweener = obj.GetComponent<RectTransform>().DOMove(positionTo, duration);

                sequence.Insert(j * duration, tweener);
            }
        }

        sequence.OnComplete(() =>
        {
            for (int i = 0; i < objsToShake.Count; i++)
            {
                objsToShake[i].transform.position = positionOrigins[i];
            }
        });
    }

    public void OnTipClick()
    {
        // No tip once every word is passed.
        if (GetRemainCount() == 0)
            return;

        // 如果上次提示时间不等于今天，则将SymbolGameTipCount置为0
        DateTime lastTipDate = Common.ParseDateTime("LastSymbolGameTipDate" + GetKey());
        if (lastTipDate.Date < DateTime.Now.Date)
        {
            PlayerPrefs.SetString("LastSymbolGameTipDate" + GetKey(), DateTime.Now.ToString());
            PlayerPrefs.SetInt("SymbolGameTipCount" + GetKey(), 0);
        }
        int score = PlayerPrefs.GetInt("Score");
        // A score below the absolute tip cost shows the not-enough panel instead of the tip panel.
        if (score < Mathf.Abs(Common.GetTipCost(modeIndex)))
        {
            GameObject tipPanelScoreNotEnough = gameManager.tipPanelScoreNotEnough;
            tipPanelScoreNotEnough.SetActive(true);
            tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().gameManager = gameManager;
            tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().Show();
            return;
        }
        GameObject tipPanel = gameManager.tipPanel;
        tipPanel.GetComponent<Tip>().gameManager = gameManager;
        tipPanel.GetComponent<Tip>().mode = this;
        tipPanel.GetComponent<Tip>().Show();
    }

    public void OnTipConfirmClick()
    {
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().descriptionText.GetComponent<Description>().FadeOut();
        // The tip finds and clicks the correct button. A blocked click or any exception returns
        // before the cost animation, so no score is taken.
        try
        {
            if (!isButtonClickValid || !IsClickValid())
            {
                return;
            }
            wordTipped = true;
            MarkTipButton();
        }
        catch (Exception)
        {
            return;
        }
        PlayTipCostAnimation();
    }

    private void PlayTipCostAnimation()
    {
        Vector2 to;
        Sequence sequence = DOTween.Sequence();
        GameObject tipCostText = Instantiate(gameManager.symbolGamePanel.GetComponent<SymbolGame>().newScoreText);
        tipCostText.transform.SetParent(gameManager.symbolGamePanel.transform);
        Tweener tweener;
        GameObject confirmButton = gameManager.tipPanel.GetComponent<Tip>().confirmButton;
        tipCostText.transform.position = confirmButton.transform.position;
        // The cost text starts at the confirm button, scaled 6 times, and flies to the score over
        // two seconds; the score changes by -GetTipCost only when it lands.
        tipCostText.transform.localScale = confirmButton.transform.localScale * 6;
        tipCostText.GetComponent<Text>().text = "-" + Mathf.Abs(Common.GetTipCost(modeIndex)).ToString();
        Common.SetFontSize(tipCostText, 0.5f);
        to = gameManager.symbolGamePanel.GetComponent<SymbolGame>().scoreText.transform.position;
        tweener = tipCostText.GetComponent<RectTransform>().DOMove(to, 2).SetEase(Ease.InOutSine);
        sequence.Insert(0, tweener);
        tweener = tipCostText.GetComponent<RectTransform>().DOScale(1, 2).SetEase(Ease.InOutSine);
        sequence.Insert(0, tweener);

        sequence.OnComplete(() =>
        {
            ScoreText scoreTextScripts = gameManager.symbolGamePanel.GetComponent<SymbolGame>().scoreText.GetComponent<ScoreText>();
            scoreTextScripts.lastScore = PlayerPrefs.GetInt("Score");
            gameManager.UpdateScore(-Common.GetTipCost(modeIndex), false);
            scoreTextScripts.score = PlayerPrefs.GetInt("Score");
            scoreTextScripts.PlayScoreAnimation();

            Destroy(tipCostText);
        });
    }

    private void MarkTipButton()
    {
        // Finds the button labelled exactly "[ expected ]" and clicks it through OnButtonClick; if
        // no label matches, nothing happens.
        string content = symbolStringArray[symbolIndex].Split(',')[0];
        for (int i = 0; i < buttons.Count; i++)
        {
            List<GameObject> subButtons = buttons[i];
            for (int j = 0; j < subButtons.Count; j++)
            {
                if (subButtons[j].GetComponentInChildren<Text>().text == "[ " + content + " ]")
                {
                    OnButtonClick(subButtons[j]);
                    return;
                }
            }
        }
    }

    public override void ShowLevelsCompleteMessage()
    {
        string message = GetLevelsCompleteMessage();

        SymbolGame scripts = gameManager.symbolGamePanel.GetComponent<SymbolGame>();
        scripts.descriptionText.GetComponent<Description>().gameManager = gameManager;
        scripts.descriptionText.GetComponent<Description>().PlayTextAnimation(message);
        scripts.wordButton.GetComponentInChildren<Text>().text = string.Empty;
        scripts.wordText.GetComponent<Text>().text = string.Empty;
        scripts.phonogramText.GetComponent<Text>().text = string.Empty;
    }

    protected virtual string GetLevelsCompleteMessage()
    {
        string modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
        string message = string.Format("恭喜您完成所有{0}音标关卡，接下来挑战其他难度的音标关卡吧！", modeName);
        return message;
    }

    public bool IsClickValid()
    {
        // Taps are blocked while the pass or share panel is showing.
        if (gameManager.wordPassPanel.GetComponent<WordPass>().isShowing
            || gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing )
            return false;
        return true;
    }

    public override void ClearOnReturn()
    {
        // On leaving the mode, the last level, max level and passed words are saved before the
        // grid and the pass panel's word buttons are destroyed.
        isButtonClickValid = true;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().wordText.GetComponentInChildren<Text>().text = string.Empty;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().phonogramText.GetComponentInChildren<Text>().text = string.Empty;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().shakePhonogramText.GetComponentInChildren<Text>().text = string.Empty;
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().wordButton.GetComponentInChildren<Text>().text = string.Empty;

        RestoreParams();
        SaveLastLevel();
        SavePassedMaxLevel();
        SavePassedWords();
        ClearButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
    }

    private void RestoreParams()
    {
        wordTipped = false;
    }

    public override void ClearContainers()
    {
        words.Clear();
        wordNames.Clear();
        wordNamesCurrentLevel.Clear();
        wordNamesCurrentLevelPlusX.Clear();
        dictWordNamesCurrentLevel.Clear();
        dictSymbolsCurrentLevel.Clear();
        allSymbolsCurrentLevel.Clear();
    }

    public void ClearButtons()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            List<GameObject> subButtons = buttons[i];
            for (int j = 0; j < subButtons.Count; j++)
            {
                // DestroyImmediate removes each button at once, and then the inner and outer lists
                // are emptied.
                DestroyImmediate(subButtons[j]);
            }
            subButtons.Clear();
        }

        buttons.Clear();
    }

    private void SavePassedMaxLevel()
    {
        int passedLevel = GetSavedPassedMaxLevel();
        // Writes only when currentLevel is at or beyond the saved max, so replaying an earlier
        // level never lowers it.
        if (currentLevel < passedLevel)
            return;
        PlayerPrefs.SetInt("SymbolGameMaxLevel" + GetKey(), currentLevel);
    }

    public virtual void SavePassedWords()
    {
        int passedLevel = GetSavedPassedMaxLevel();
        // Passed words follow the same rule, so the saved list belongs to the furthest level.
        if (currentLevel < passedLevel)
            return;
        string passedwords = GetPassedWords();
        PlayerPrefs.SetString("SymbolGamePassedWords" + GetKey(), passedwords);
    }

    public override void SaveLastLevel()
    {
        PlayerPrefs.SetInt("SymbolGameLastLevel" + GetKey(), currentLevel);
    }

    /// <summary>
    /// Returns the words whose flag is false, meaning passed, separated by spaces;
    /// FadeOutSelectedButton splits the saved string on spaces.
    /// </summary>
    private string GetPassedWords()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, bool> kvp in dictWordNamesCurrentLevel)
        {
            if (kvp.Value)
                continue;

            sb.Append(kvp.Key);
            sb.Append(" ");
        }
        return sb.ToString().Trim();
    }

    public override int GetSavedPassedMaxLevel()
    {
        int passedMaxLevel = PlayerPrefs.GetInt("SymbolGameMaxLevel" + GetKey());
        // An unset key reads 0 and is taken as level 1.
        passedMaxLevel = passedMaxLevel == 0 ? 1 : passedMaxLevel;
        return passedMaxLevel;
    }

    public override int GetSavedLastLevel()
    {
        int lastLevel = PlayerPrefs.GetInt("SymbolGameLastLevel" + GetKey());
        lastLevel = lastLevel == 0 ? 1 : lastLevel;
        return lastLevel;
    }
}
