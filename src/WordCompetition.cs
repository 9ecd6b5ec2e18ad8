/*
 * Runs a timed word-building competition. It loads word records from a text resource, picks a set
 * of distinct levels, splits each level's words into fragments shown as columns of buttons, and
 * moves round by round as the player assembles whole words. PlayInAnimation runs setup in a fixed
 * order: each step fills static dictionaries keyed by level that the next step reads, then
 * EnterLevel copies one level's entries into the instance fields used by layout and clicks. A
 * selection with one fragment per column that forms a level word marks the word found, fades and
 * destroys its buttons and slides the buttons above them down; any other full selection shakes.
 * When a level has no words left the next round starts, and after the last round the time is saved
 * and the result panel is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Text;
using System.Linq;
using System.Collections;

public class WordCompetition : MonoBehaviour
{
    public GameManager gameManager;
    public string displayFrom;
    public GameObject returnButton;
    public GameObject headerText;
    public GameObject rankingButton;
    public GameObject descriptionText;
    public GameObject countDownText;
    public GameObject wordText;
    public GameObject wordShakeText;
    public GameObject remainText;
    public GameObject pauseImage;
    public GameObject pauseButton;
    public GameObject translationScrollView;
    public GameObject rootWordPanel;
    public GameObject partWordImage;
    public GameObject partWordButton;
    public GameObject translationText;
    public GameObject newScoreText;
    public GameObject tipQuitCompetitionPanel;

    /// <summary>
    /// Selects the resource file, the word-mode parameter key, the mode name and the PlayerPrefs
    /// best-time key.
    /// </summary>
    public int degreeIndex;
    /// <summary>
    /// Highest word level kept from the resource; read from gameManager's parameters in
    /// InitWordContainers.
    /// </summary>
    public int countFrequentLevel;
    /// <summary>
    /// Index into randomLevels of the level being played; reset to 0 in PlayInAnimation and
    /// advanced when a level has no words left.
    /// </summary>
    private int round;
    private int currentLevel;
    private int panelCount;

    //层级空间
    public float edgeVertical;
    /// <summary>
    /// Written by AddButtonsPartWord for each panel and read by AdjustPositionOfRestButtons, which
    /// needs the row gap and button height of the current layout to close the hole left by a
    /// removed button.
    /// </summary>
    public float heightButton;

    /// <summary>
    /// Fragments of the current level's candidate words: row i is one split word and element j is
    /// its fragment for column j.
    /// </summary>
    List<List<string>> splitedRandomWords;
    List<string> wordNames;
    /// <summary>
    /// Same dictionary object as the current level's entry in dictDictWordNamesCurrentLevels, so
    /// setting a word false here also lowers GetRemainCount.
    /// </summary>
    Dictionary<string, bool> dictWordNamesCurrentLevel;

    public List<GameObject> partWordImages = new List<GameObject>();
    public List<GameObject> partWordButtons = new List<GameObject>();

    /// <summary>
    /// These lists and dictionaries are static and created lazily by the properties below, so their
    /// contents are shared by every instance of the class.
    /// </summary>
    static List<int> m_RandomLevels;
    static List<string[]> m_Words;
    static List<int> m_Levels1;
    static List<int> m_Levels2;

    static Dictionary<int, List<string[]>> m_DictWordsCurrentLevels;
    static Dictionary<int, List<string>> m_DictWordNamesCurrentLevels;
    static Dictionary<int, Dictionary<string, bool>> m_DictDictWordNamesCurrentLevels;
    static Dictionary<int, List<List<string>>> m_DictSplitedWordsCurrentLevels;
    static Dictionary<int, bool> m_DictIsSplitValid;
    static Dictionary<int, int> m_PanelCount;

    /// <summary>
    /// Rest position of every button, indexed [column][row], captured once the buttons are laid
    /// out; the shake animation snaps buttons back to these points.
    /// </summary>
    public List<List<Vector2>> positions;

    /// <summary>
    /// Word matched by the latest selection, or null; the fade-out callback in ShowSelectedWord
    /// reads it when it fires.
    /// </summary>
    string correctSelectedWord;
    /// <summary>
    /// Rest position of wordText; the shake uses it as the starting point for wordShakeText.
    /// </summary>
    Vector2 positionWordText;
    /// <summary>
    /// Passed to the best-time check and the result panel at the end of the last round; this class
    /// never assigns it.
    /// </summary>
    public double totalMilliseconds;
    /// <summary>
    /// While true, OnButtonClick ignores fragment clicks; toggled only by Pause and Resume.
    /// </summary>
    bool pause;
    /// <summary>
    /// Set when the panel opens; not read anywhere in this class.
    /// </summary>
    public DateTime startTime;

    // ----------------------------------------------------------

    void Start()
    {
        // Sizes the return button from the screen width so it scales with the device.
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    void Update()
    {
    }

    // ------------------------------------------------------------

    public List<int> randomLevels
    {
        get
        {
            if (m_RandomLevels == null)
            {
                m_RandomLevels = new List<int>();
            }
            return m_RandomLevels;
        }
    }

    public List<string[]> words
    {
        get
        {
            if (m_Words == null)
            {
                m_Words = new List<string[]>();
            }
            return m_Words;
        }
    }

    public List<int> levels1
    {
        get
        {
            if (m_Levels1 == null)
            {
                m_Levels1 = new List<int>();
            }
            return m_Levels1;
        }
    }

    public List<int> levels2
    {
        get
        {
            if (m_Levels2 == null)
            {
                m_Levels2 = new List<int>();
            }
            return m_Levels2;
        }
    }

    public Dictionary<int, List<string[]>> dictWordsCurrentLevels
    {
        get
        {
            if (m_DictWordsCurrentLevels == null)
            {
                m_DictWordsCurrentLevels = new Dictionary<int, List<string[]>>();
            }
            return m_DictWordsCurrentLevels;
        }
    }

    public Dictionary<int, List<string>> dictWordNamesCurrentLevels
    {
        get
        {
            if (m_DictWordNamesCurrentLevels == null)
            {
                m_DictWordNamesCurrentLevels = new Dictionary<int, List<string>>();
            }
            return m_DictWordNamesCurrentLevels;
        }
    }

    public Dictionary<int, Dictionary<string, bool>> dictDictWordNamesCurrentLevels
    {
        get
        {
            if (m_DictDictWordNamesCurrentLevels == null)
            {
                m_DictDictWordNamesCurrentLevels = new Dictionary<int, Dictionary<string, bool>>();
            }
            return m_DictDictWordNamesCurrentLevels;
        }
    }

    public Dictionary<int, List<List<string>>> dictSplitedWordsCurrentLevels
    {
        get
        {
            if (m_DictSplitedWordsCurrentLevels == null)
            {
                m_DictSplitedWordsCurrentLevels = new Dictionary<int, List<List<string>>>();
            }
            return m_DictSplitedWordsCurrentLevels;
        }
    }

    public Dictionary<int, bool> dictIsSplitValid
    {
        get
        {
            if (m_DictIsSplitValid == null)
            {
                m_DictIsSplitValid = new Dictionary<int, bool>();
            }
            return m_DictIsSplitValid;
        }
    }

    public Dictionary<int, int> dictPanelCount
    {
        get
        {
            if (m_PanelCount == null)
            {
                m_PanelCount = new Dictionary<int, int>();
            }
            return m_PanelCount;
        }
    }

    /// <summary>
    /// Fills words with every record whose level is no higher than countFrequentLevel. It also
    /// records which levels hold short words (levels1) and which hold long words (levels2). A level
    /// can end up in both lists when it mixes short and long words.
    /// </summary>
    public void InitWordContainers()
    {
        words.Clear();
        levels1.Clear();
        levels2.Clear();

        // The key is the parameter name followed by the degree index, so each degree has its own
        // level cap.
        countFrequentLevel = gameManager.dictWordModeParams["CountFrequentLevel" + degreeIndex];

        UnityEngine.Object objWords = Resources.Load("CompWord" + Common.GetDegreeName(degreeIndex));
        string textWord = ((TextAsset)objWords).text;

        // Records are separated by '#'; each record's fields are separated by '$' and read at the
        // column indexes held in Common.
        string[] lines = textWord.Split(new char[] { '#' });
        
        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;
        int indexOfFrequent = Common.indexOfFrequent;
                
        for (int i = 0; i < lines.Length; i++)
        {
            string[] wordInfo = lines[i].Split(new char[] { '$' });
            string word = wordInfo[indexOfWord];
            // int.Parse throws FormatException when the level field is not a whole number, so
            // every record must carry a numeric level.
            int level = int.Parse(wordInfo[indexOfLevel]);

            // For example, with countFrequentLevel 3 a record at level 5 is skipped and never
            // reaches words or either level list.
            if (level > countFrequentLevel)
            {
                continue;
            }

            words.Add(wordInfo);

            // Words shorter than Common.wordLengthToSeperate count toward levels1 and the rest
            // toward levels2; GenerateRandomLevels draws the two groups separately.
            if (word.Length < Common.wordLengthToSeperate)
            {
                if (!levels1.Contains(level))
                {
                    levels1.Add(level);
                }
            }
            else
            {
                if (!levels2.Contains(level))
                {
                    levels2.Add(level);
                }
            }
        }
    }

    /// <summary>
    /// Builds the per-level word lists, name lists and found-flag dictionaries, but only for the
    /// levels in randomLevels, so GenerateRandomLevels must have run first.
    /// </summary>
    void InitParamsContainers()
    {
        dictWordNamesCurrentLevels.Clear();
        dictWordsCurrentLevels.Clear();
        dictDictWordNamesCurrentLevels.Clear();
        dictPanelCount.Clear();

        for (int i = 0; i < randomLevels.Count; i++)
        {
            int levelKey = randomLevels[i];

            List<string> wordNames = new List<string>();
            // Dictionary.Add throws on a repeated key; randomLevels never holds a level twice, so
            // each level gets exactly one entry.
            dictWordNamesCurrentLevels.Add(levelKey, wordNames);

            List<string[]> wordInfos = new List<string[]>();
            dictWordsCurrentLevels.Add(levelKey, wordInfos);

            Dictionary<string, bool> dictWordNames = new Dictionary<string, bool>();
            dictDictWordNamesCurrentLevels.Add(levelKey, dictWordNames);
        }

        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;

        for (int i = 0; i < words.Count; i++)
        {
            string[] wordInfo = words[i];
            string word = wordInfo[indexOfWord];
            int level = int.Parse(wordInfo[indexOfLevel]);

            if (randomLevels.Contains(level))
            {
                dictWordsCurrentLevels[level].Add(wordInfo);
                dictWordNamesCurrentLevels[level].Add(word);
                // Each word starts as true, meaning not yet found. A word name repeated within one
                // level would make Add throw, so names must be unique per level.
                dictDictWordNamesCurrentLevels[level].Add(word, true);
            }
        }
    }

    /// <summary>
    /// Must run before the first shake, which restarts wordShakeText from this stored point.
    /// </summary>
    void InitTransforms()
    {
        positionWordText = wordText.transform.position;
    }

    /// <summary>
    /// Fills randomLevels with distinct levels for one competition. Without a proportion string,
    /// levels are drawn uniformly. With one, short-word and long-word levels are drawn in the given
    /// split, and only levels holding exactly four words count.
    /// </summary>
    public void GenerateRandomLevels()
    {
        randomLevels.Clear();

        // Inside the editor the competition is fixed to a single level, so the loops below are
        // skipped.
        if (Common.IsEditor())
        {
            randomLevels.Add(13);
            return;
        }

        string propotionStr = Common.GetPropotionByWordLength(degreeIndex);

        if (propotionStr == string.Empty)
        {
            do
            {
                // Random.Range with int arguments excludes the upper bound, so adding 1 lets
                // countFrequentLevel itself be drawn.
                int random = UnityEngine.Random.Range(0, countFrequentLevel + 1);
                if (randomLevels.Contains(random))
                {
                }
                else
                {
                    randomLevels.Add(random);
                }
            }
            while (randomLevels.Count < Common.countCompetitionLevels);

            return;           
        }       

        // Only the number before ':' is read. For example, "3:2" with countCompetitionLevels 5
        // gives three short-word levels, and the second loop fills the other two from levels2.
        int count1 = int.Parse(propotionStr.Split(new char[] { ':' })[0]);
        int count2 = Common.countCompetitionLevels - count1;

        // Draws repeat until count1 distinct levels are found, so levels1 must contain at least
        // that many levels with exactly four words.
        while (randomLevels.Count < count1)
        {
            int random = UnityEngine.Random.Range(0, levels1.Count);
            int level1th = levels1[random];
            if (randomLevels.Contains(level1th))
            {
            }
            else
            {
                if (GetWordsCountOfLevel(level1th) != 4) continue;
                randomLevels.Add(level1th);
            }
        }

        // The loop runs until the total reaches countCompetitionLevels, so it adds only the
        // long-word share. A level already taken from levels1 is skipped here as well.
        while (randomLevels.Count < Common.countCompetitionLevels)
        {
            int random = UnityEngine.Random.Range(0, levels2.Count);
            int level2th = levels2[random];
            if (randomLevels.Contains(level2th))
            {
            }
            else
            {
                if (GetWordsCountOfLevel(level2th) != 4) continue;
                randomLevels.Add(level2th);
            }
        }
    }

    /// <summary>
    /// Counts records at the given level by scanning and parsing the whole words list on every
    /// call.
    /// </summary>
    int GetWordsCountOfLevel(int level)
    {
        int result = 0;

        for (int i = 0; i < words.Count; i++)
        {
            if (int.Parse(words[i][Common.indexOfLevel]) == level)
            {
                result++;
            }
        }

        return result;
    }

    /// <summary>
    /// Takes each chosen level's split flag from its first word record: field value 1 gives true
    /// and any other number gives false. Every chosen level must have at least one word, or the [0]
    /// index throws.
    /// </summary>
    void SetIsSplitValid()
    {
        dictIsSplitValid.Clear();

        int indexOfSplitValid = Common.indexOfSplitValid;

        for (int i = 0; i < randomLevels.Count; i++)
        {
            int levelKey = randomLevels[i];
            string[] wordInfo = dictWordsCurrentLevels[levelKey][0];
            int isSplitValid = int.Parse(wordInfo[indexOfSplitValid]);

            bool isSplitValidBool = (isSplitValid == 1) ? true : false;
            dictIsSplitValid.Add(levelKey, isSplitValidBool);
        }
    }

    /// <summary>
    /// The column count of each level comes from the length of its longest word, so one level uses
    /// the same number of panels for every word.
    /// </summary>
    void SetPanelCounts()
    {
        dictPanelCount.Clear();

        for (int i = 0; i < randomLevels.Count; i++)
        {
            int levelKey = randomLevels[i];
            int maxWordLength = Common.GetMaxWordLength(dictWordNamesCurrentLevels[levelKey]);
            int panelCount = Common.GetPanelCount(maxWordLength);

            dictPanelCount.Add(levelKey, panelCount);
        }
    }

    void SetSplitedWordsCurrentLevels()
    {
        dictSplitedWordsCurrentLevels.Clear();

        for (int i = 0; i < randomLevels.Count; i++)
        {
            int levelKey = randomLevels[i];

            List<List<string>> splitedWordsByLevel = GetSplitWordsByLevel(levelKey);
            dictSplitedWordsCurrentLevels.Add(levelKey, splitedWordsByLevel);
        }
    }

    /// <summary>
    /// SplitWord keeps its inputs and output in static fields, so all of them are set before
    /// SetSplitedWords and read back immediately. The result turns each space-separated split word
    /// into a list of fragments, one per column.
    /// </summary>
    List<List<string>> GetSplitWordsByLevel(int level)
    {
        SplitWord.degree = Common.GetDegreeName(degreeIndex);
        SplitWord.isSplitValid = dictIsSplitValid[level];
        SplitWord.panelCount = dictPanelCount[level];
        SplitWord.idleWordCount = Common.idleWordCountOfCompetition;
        SplitWord.wordsByLevel = dictWordNamesCurrentLevels[level];

        SplitWord.wordsTotal = gameManager.wordsTotal;
        SplitWord.subsetWordsTotal1 = gameManager.subsetWordsTotal1;
        SplitWord.subsetWordsTotal2 = gameManager.subsetWordsTotal2;

        SplitWord.SetSplitedWords();

        List<List<string>> result = new List<List<string>>();

        List<string> chars;
        List<string> splitedWords = SplitWord.splitedWords;

        for (int i = 0; i < splitedWords.Count; i++)
        {
            chars = new List<string>();
            // SetTextOfButtons reads fragment j for every column j below panelCount, so each split
            // word needs at least panelCount space-separated parts.
            string[] splitSingleWord = splitedWords[i].Split(new char[] { ' ' });
            for (int j = 0; j < splitSingleWord.Length; j++)
            {
                chars.Add(splitSingleWord[j]);
            }
            result.Add(chars);
        }
        return result;
    }

    void SetTexts()
    {
        string modeName = Common.GetModeName(degreeIndex);
        // Removes every space from the assembled header text.
        headerText.GetComponent<Text>().text = (Common.GetTypeName(gameManager.competitionType) + "擂台-" + modeName).Replace(" ", string.Empty);
        Common.SetFontSize(headerText,0.8f);

        Common.SetFontSize(countDownText, 0.7f);

        translationText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSize(translationText, 0.09f);

        remainText.SetActive(false);

        pauseButton.GetComponentInChildren<Text>().text = "暂 停";
        pause = false;
        Common.SetFontSize(pauseButton);
    }

    /// <summary>
    /// Sizes the top-bar controls from one unit equal to a tenth of the screen width divided by
    /// 1.05. For example, a 1050-pixel-wide screen gives a 100-pixel unit, a 150×100 pause button
    /// and a 90-pixel pause image.
    /// </summary>
    void InitControlsSize()
    {
        float topUnit = Screen.width / 10.5f;

        Common.SetControlSize(rankingButton, topUnit);
        Common.SetControlSize(pauseImage, 0.9f * topUnit);

        RectTransform rectTransformPause = pauseButton.GetComponent<RectTransform>();
        rectTransformPause.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, topUnit * 1.5f);
        rectTransformPause.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, topUnit);
    }

    /// <summary>
    /// Opens the competition. It resets texts, slides the panel in from the left over 0.3 s, and
    /// only after the slide builds all level data and enters round 0.
    /// </summary>
    public void PlayInAnimation()
    {
        startTime = System.DateTime.Now;

        SetTexts();

        tipQuitCompetitionPanel.SetActive(false);
        pauseImage.SetActive(false);

        gameManager.display = "WordCompetition";
        gameObject.SetActive(true);

        //countdown 赋值gameManager
        countDownText.GetComponent<CountDown>().gameManager = gameManager;

        InitControlsSize();     

        // The starting x of minus half the screen width places a screen-wide panel just off the
        // left edge before it moves to the centre.
        Vector2 positionBegin = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = positionBegin;

        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f, false).OnComplete(delegate()
        {        
            round = 0;

            // Each step reads what the previous one built: words and level lists, then chosen
            // levels, per-level containers, split flags, panel counts and fragments. Reordering
            // them would make later steps read empty or missing dictionary entries.
            InitWordContainers();
            GenerateRandomLevels();
            InitParamsContainers();
            SetIsSplitValid(); 
            SetPanelCounts();
            SetSplitedWordsCurrentLevels();
            InitTransforms();            
            EnterLevel();
        });
    }

    /// <summary>
    /// Loads the level for the current round into the instance fields that layout and click
    /// handling use. It then clears the word texts, requests the words' audio and builds and
    /// animates the panels.
    /// </summary>
    void EnterLevel()
    {
        currentLevel = randomLevels[round];
        panelCount = dictPanelCount[currentLevel];

        splitedRandomWords = dictSplitedWordsCurrentLevels[currentLevel];
        wordNames = dictWordNamesCurrentLevels[currentLevel];
        dictWordNamesCurrentLevel = dictDictWordNamesCurrentLevels[currentLevel];

        wordText.GetComponent<Text>().text = string.Empty;
        wordShakeText.GetComponent<Text>().text = string.Empty;
        translationText.GetComponent<Text>().text = string.Empty;

        gameManager.DownloadWordAudio(wordNames);

        InitLayout();
        PlayPartWordImagesInAnimation();

        // The countdown starts only in round 0, so one timer runs across every round until
        // EndCountDown.
        if (round == 0)
        {
            countDownText.GetComponent<CountDown>().StartCountDown();
        }
    }

    public void InitLayout()
    {
        AddPanelsAndButtons();
        SetTextOfButtons();
    }

    /// <summary>
    /// Hands control back to the screen recorded in displayFrom and drops all buttons, panels and
    /// level data.
    /// </summary>
    public void PlayOutAnimation()
    {
        gameManager.display = displayFrom;
        
        descriptionText.GetComponent<Text>().text = string.Empty;

        ClearContainers();
    }

    /// <summary>
    /// Destroys the button and panel objects, then empties the level dictionaries.
    /// dictWordNamesCurrentLevel is cleared on its own because clearing the outer dictionary does
    /// not clear the inner ones.
    /// </summary>
    public void ClearContainers()
    {
        DestroyPartWordButtons();
        DestroyPartWordImages();

        dictDictWordNamesCurrentLevels.Clear();
        dictIsSplitValid.Clear();
        dictPanelCount.Clear();
        dictSplitedWordsCurrentLevels.Clear();
        dictWordNamesCurrentLevel.Clear();
        dictWordNamesCurrentLevels.Clear();
        dictWordsCurrentLevels.Clear();
    }

    /// <summary>
    /// Writes one fragment on each button, column by column. Each column's row order is derived
    /// from the previous column's order, starting from the sequence Common.GetOrderSequence
    /// returns. So button i in column j shows fragment j of candidate word sequenceCurrent[i].
    /// </summary>
    void SetTextOfButtons()
    {
        List<int> sequenceLast = Common.GetOrderSequence(splitedRandomWords.Count - 1);

        for (int j = 0; j < panelCount; j++)
        {
            List<GameObject> buttons = partWordImages[j].gameObject.GetComponent<PartWordImage>().buttons;

            List<int> sequenceCurrent = Common.GetRandomSequence(sequenceLast, buttons.Count - 1);
            sequenceLast = sequenceCurrent;

            for (int i = 0; i < buttons.Count; i++)
            {                
                Text text = buttons[i].gameObject.GetComponentInChildren<Text>();

                int order = sequenceCurrent[i];
                text.text = splitedRandomWords[order][j];
            }
        }
    }

    /// <summary>
    /// Creates one inactive panel per column, spaced evenly across rootWordPanel, and fills each
    /// with buttons. For example, a root 840 wide and 800 high with 3 panels gives panels 200 wide
    /// with 60-pixel gaps at left insets 60, 320 and 580, and a height of 760 above a 20-pixel
    /// margin.
    /// </summary>
    void AddPanelsAndButtons()
    {
        float widthRoot = Common.GetWidth(rootWordPanel.GetComponent<RectTransform>());
        float heightRoot = Common.GetHight(rootWordPanel.GetComponent<RectTransform>());

        float unitWidth = widthRoot / 4.2f;
        float edgeHorizontal = (widthRoot - unitWidth * panelCount) / (panelCount + 1);
        // This local hides the edgeVertical field; the field holds the button row gap set in
        // AddButtonsPartWord, not this panel margin.
        float edgeVertical = heightRoot / 40;
        float heigthImagePart = heightRoot - edgeVertical * 2;

        for (int i = 0; i < panelCount; i++)
        {
            GameObject imagePartObj = Instantiate(partWordImage);
            imagePartObj.transform.SetParent(rootWordPanel.transform, false);
            // Panels stay hidden until PlayPartWordImagesInAnimation activates them for the
            // slide-in.
            imagePartObj.SetActive(false);
            imagePartObj.GetComponent<PartWordImage>().index = i;
            partWordImages.Add(imagePartObj);

            RectTransform rectTransformImage = imagePartObj.GetComponent<RectTransform>();
            rectTransformImage.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, unitWidth);
            rectTransformImage.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heigthImagePart);
            rectTransformImage.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgeHorizontal + (edgeHorizontal + unitWidth) * i, unitWidth);
            rectTransformImage.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, edgeVertical, heigthImagePart);

            AddButtonsPartWord(imagePartObj);
        }
    }   

    /// <summary>
    /// Adds one button per candidate word to a panel, stacked from the bottom so row 0 is lowest.
    /// For example, a 760-high panel with 5 rows gives buttons 95 high and gaps of (760 − 475) / 6
    /// = 47.5, at bottom insets 47.5, 190, 332.5 and so on.
    /// </summary>
    void AddButtonsPartWord(GameObject imagePartObj)
    {
        float widthPart = Common.GetWidth(imagePartObj.GetComponent<RectTransform>());
        float heightPart = Common.GetHight(imagePartObj.GetComponent<RectTransform>());

        int rowCount = splitedRandomWords.Count;

        //水平空间
        float edgeHorizontalBtn = widthPart / 11;
        float btnWidth = widthPart - edgeHorizontalBtn * 2;

        //垂直空间     
        heightButton = heightPart / 8;
        // Writes the shared fields; every panel has the same height, so the last panel's values
        // hold for all columns.
        edgeVertical = (heightPart - heightButton * rowCount) / (rowCount + 1);

        for (int i = 0; i < rowCount; i++)
        {
            GameObject btn = Instantiate(partWordButton);
            btn.SetActive(false);

            InitButtonEvent(btn.GetComponent<Button>());
            btn.GetComponent<PartWordButton>().gameManager = gameManager;
            btn.transform.SetParent(imagePartObj.transform, false);
            btn.GetComponent<PartWordButton>().fatherContainer = imagePartObj;
            btn.GetComponent<PartWordButton>().index = i;

            imagePartObj.GetComponent<PartWordImage>().buttons.Add(btn);
            partWordButtons.Add(btn);
            RectTransform rectTransformButton = btn.GetComponent<RectTransform>();
            rectTransformButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, btnWidth);
            rectTransformButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
            rectTransformButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgeHorizontalBtn, btnWidth);
            rectTransformButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, edgeVertical + (heightButton + edgeVertical) * i, heightButton);
        }
    }

    /// <summary>
    /// Slides panel 0 in from the left and the last panel in from the right; with three panels the
    /// middle one fades in instead. The button fade-in is chained only from the two-panel and
    /// three-panel branches, after the right-hand panel's slide ends.
    /// </summary>
    void PlayPartWordImagesInAnimation()
    {
        //第0个
        GameObject imagePart = partWordImages[0];
        imagePart.SetActive(true);
        float width = imagePart.GetComponent<RectTransform>().rect.width;
        Vector2 positionOrigin = imagePart.transform.position;
        // Moves the panel one panel width past the left screen edge, then tweens it back to its
        // laid-out position over 0.5 s.
        Vector2 positionTo = new Vector2(-width, positionOrigin.y);
        imagePart.transform.position = positionTo;
        Vector2 positionBack = positionOrigin;
        imagePart.GetComponent<RectTransform>().DOMove(positionBack, 0.5f, false);

        //第1个或第2个
        int index;

        if (partWordImages.Count == 2)
        {
            index = 1;
            imagePart = partWordImages[index];
            imagePart.SetActive(true);
            width = imagePart.GetComponent<RectTransform>().rect.width;
            positionOrigin = imagePart.transform.position;
            positionTo = new Vector2(Screen.width + width, positionOrigin.y);
            imagePart.transform.position = positionTo;
            positionBack = positionOrigin;
            imagePart.GetComponent<RectTransform>().DOMove(positionBack, 0.5f, false).OnComplete(delegate()
            {
                PlayPartWordButtonsInAnimation();
            });
        }

        if (partWordImages.Count == 3)
        {
            index = 1;
            imagePart = partWordImages[index];
            imagePart.SetActive(true);
            Common.ResetAlpha(imagePart, 0);
            imagePart.GetComponent<Image>().DOFade(1f, 0.5f);

            index = 2;
            imagePart = partWordImages[index];
            imagePart.SetActive(true);
            width = imagePart.GetComponent<RectTransform>().rect.width;
            positionOrigin = imagePart.transform.position;
            positionTo = new Vector2(Screen.width + width, positionOrigin.y);
            imagePart.transform.position = positionTo;
            positionBack = positionOrigin;
            imagePart.GetComponent<RectTransform>().DOMove(positionBack, 0.5f, false).OnComplete(delegate()
            {
                PlayPartWordButtonsInAnimation();
            });     
        }        
    }

    /// <summary>
    /// Runs after the panels reach their final places, so the captured button positions are true
    /// rest positions. It then fades every button in and finally shows the remaining-word count and
    /// the round description.
    /// </summary>
    void PlayPartWordButtonsInAnimation()
    {
        positions = new List<List<Vector2>>();

        for (int i = 0; i < partWordImages.Count; i++)
        {
            List<Vector2> positionsPartWordImage = new List<Vector2>();
            List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;

            for (int j = 0; j < buttons.Count; j++)
            {
                positionsPartWordImage.Add(buttons[j].transform.position);
            }
            positions.Add(positionsPartWordImage);
        }

        if (positions.Count == 0)
        {
            Debug.Log("no position in PlayPartWordButtonsAnimation.");
        }

        Sequence sequence = DOTween.Sequence();

        for (int i = 0; i < partWordImages.Count; i++)
        {
            List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;

            for (int j = 0; j < buttons.Count; j++)
            {
                buttons[j].SetActive(true);

                Common.ResetAlpha(buttons[j], 0);
                Common.ResetTextAlpha(buttons[j].GetComponentInChildren<Text>(), 0);

                Tweener t1 = buttons[j].GetComponent<Image>().DOFade(1, 0.5f);
                // The delay is (count − j) × 0.1 s, so with 5 rows the top button (j = 4) starts
                // at 0.1 s and the bottom at 0.5 s. Equal rows in different columns fade together.
                sequence.Insert((buttons.Count - j) * 0.1f, t1); 
                Tweener t2 = buttons[j].GetComponentInChildren<Text>().DOFade(1, 0.5f);
                sequence.Insert((buttons.Count - j) * 0.1f, t2);
            }
        }

        sequence.OnComplete(delegate()
        {
            // GetRemainCount totals the unfound words of every chosen level, while the description
            // uses only the current level's count.
            int remainCount = GetRemainCount();          
            remainText.GetComponent<RestText>().PlayTextAnimation(remainCount);

            string description = GetDescriptionString();
            Description des = descriptionText.GetComponent<Description>();
            des.gameManager = gameManager;
            des.PlayTextAnimation(description);
        });
    }

    string GetDescriptionString()
    {
        return string.Format("本轮包含<b>{0}</b>个正确的单词，根据语音选出正确的单词进入下一轮。", GetRemainCountCurrentLevel());
    }
    
    void InitButtonEvent(Button button)
    {
        EventTriggerListener.Get(button.gameObject).onClick = OnButtonClick;
    }

    /// <summary>
    /// Ignores clicks while the quit tip is up or the game is paused. Otherwise it toggles the
    /// button, hides the description and refreshes the assembled text.
    /// </summary>
    void OnButtonClick(GameObject go)
    {
        if (!IsClickValid() || pause) return;

        Common.PlaySoundAudio("word_select");
        
        go.GetComponent<PartWordButton>().SwitchSelect();
        descriptionText.GetComponent<Description>().FadeOut();
        ShowPartWords(go);
    }

    public bool IsClickValid()
    {
        if (tipQuitCompetitionPanel.GetComponent<TipQuitCompetition>().isShowing) 
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Collects selected buttons column by column, so the list is in column order;
    /// AdjustPositionOfRestButtons relies on this to pair entry i with column i.
    /// </summary>
    List<GameObject> GetSelectedButtons()
    {
        List<GameObject> selectedButtons = new List<GameObject>();

        for (int i = 0; i < partWordImages.Count; i++)
        {
            GameObject imagePart = partWordImages[i];

            for (int j = 0; j < imagePart.GetComponent<PartWordImage>().buttons.Count; j++)
            {
                GameObject go = imagePart.GetComponent<PartWordImage>().buttons[j];

                if (go.GetComponent<PartWordButton>().selected)
                {
                    selectedButtons.Add(go);
                }
            }
        }

        return selectedButtons;
    }

    /// <summary>
    /// Shows the selected fragments joined in column order at half alpha in wordShakeText, even
    /// before every column has a pick, then checks for a full word.
    /// </summary>
    void ShowPartWords(GameObject go)
    {
        wordText.GetComponent<Text>().text = string.Empty;
        Common.ResetTextAlpha(wordShakeText.GetComponent<Text>(), 0.5f);

        List<GameObject> selectedButtons = GetSelectedButtons();

        if (selectedButtons.Count == 0)
        {
            wordShakeText.GetComponent<Text>().text = string.Empty;
        }

        string partWordShakeStr = string.Empty;

        for (int i = 0; i < selectedButtons.Count; i++)
        {
            partWordShakeStr += selectedButtons[i].GetComponentInChildren<Text>().text;
        }

        wordShakeText.SetActive(true);

        Common.SetFontSize(wordShakeText, 0.5f);
        wordShakeText.GetComponent<Text>().text = partWordShakeStr;

        ShowSelectedWord(go);
    }

    /// <summary>
    /// Joins each column's selected fragment in column order. It returns null as soon as a column
    /// has none, or when the joined text is not a word of the current level.
    /// </summary>
    string GetCorrectSelectedWord()
    {
        string pw;
        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < partWordImages.Count; i++)
        {
            pw = partWordImages[i].gameObject.GetComponent<PartWordImage>().selectedPartWord;

            if (pw == string.Empty)
            {
                return null;
            }

            builder.Append(pw);
        }

        string result = builder.ToString();

        if (wordNames.Contains(result))
        {
            return result;
        }

        return null;      
    }

    /// <summary>
    /// Acts only when the click selected a button. A valid word is shown with its translation and
    /// its buttons fade out; a full but wrong selection (one button per column) shakes; a partial
    /// selection does nothing.
    /// </summary>
    void ShowSelectedWord(GameObject go)
    {
        if (!go.GetComponent<PartWordButton>().selected)
        {
            return;
        }

        List<GameObject> selectedButtons = GetSelectedButtons();
        correctSelectedWord = GetCorrectSelectedWord();

        if (correctSelectedWord == null)
        {
            if (selectedButtons.Count != partWordImages.Count)
            {
                return;
            }
            
            ShakeOnWordIncorrect();
            
            return;
        }

        wordShakeText.SetActive(false);
        wordText.SetActive(true);

        wordText.GetComponent<Text>().text = correctSelectedWord;
   
        // For example, a 9-letter word uses 0.5, 12 letters 0.35, 15 letters 0.25 and 20 or more
        // 0.22.
        float fontSize =
        correctSelectedWord.Length < 10 ? 0.5f : 
        correctSelectedWord.Length < 14 ? 0.35f :
        correctSelectedWord.Length < 20 ? 0.25f : 0.22f;

        Common.SetFontSize(wordText, fontSize);        
        wordText.GetComponent<Text>().DOFade(Common.wordTransparent, 0.5f);

        PlayTranslationAnimation();

        Sequence sequence = DOTween.Sequence();
        for (int i = 0; i < selectedButtons.Count; i++)
        {
            GameObject btn = selectedButtons[i];
            btn.GetComponentInChildren<Text>().DOFade(0, 0.2f);          
            Tweener t = btn.GetComponent<Image>().DOFade(0, 0.2f);
            sequence.Insert(0, t);            
        }
        // After the 0.2 s fade this marks the word found and resets each column's selection. It
        // updates the count, slides the remaining buttons down and destroys the used buttons after
        // a further text fade.
        sequence.OnComplete(delegate()
        {
            gameManager.PlayWordAudio(correctSelectedWord, 0, true);

            // The word may already be false if it was assembled before; writing false again leaves
            // the counts unchanged.
            if (dictWordNamesCurrentLevel.ContainsKey(correctSelectedWord)) 
            {
                dictWordNamesCurrentLevel[correctSelectedWord] = false;
            }

            RestoreParams();
            UpdateRestText();
            AdjustPositionOfRestButtons(selectedButtons);

            Sequence sequence2 = DOTween.Sequence();
            for (int i = 0; i < selectedButtons.Count; i++)
            {
                GameObject btn = selectedButtons[i];
                Tweener t = btn.GetComponentInChildren<Text>().DOFade(0, 0.5f);
                sequence2.Insert(0, t);
            }
            sequence2.OnComplete(delegate()
            {

                for (int i = 0; i < selectedButtons.Count; i++)
                {
                    Destroy(selectedButtons[i]);
                }               
            });
        });
    }

    /// <summary>
    /// Looks the translation up in the full words list rather than only in the current level's
    /// records.
    /// </summary>
    void PlayTranslationAnimation()
    {
        string translationStr = Common.GetTranslation(words, correctSelectedWord, false);
        translationText.GetComponent<Text>().text = translationStr;
        translationText.SetActive(true);
    }

    /// <summary>
    /// Clears each panel's selection state so the next word starts with no fragment chosen in any
    /// column.
    /// </summary>
    void RestoreParams()
    {
        for (int i = 0; i < partWordImages.Count; i++)
        {
            PartWordImage partWordImage = partWordImages[i].GetComponent<PartWordImage>();

            partWordImage.isSelectedButtonByTip = false;
            partWordImage.selectedButton = null;
            partWordImage.selectedPartWord = string.Empty;
        }
    }

    public void DestroyPartWordImages()
    {
        for (int i = 0; i < partWordImages.Count; i++)
        {
            Destroy(partWordImages[i]);
        }

        partWordImages.Clear();
    }

    public void DestroyPartWordButtons()
    {
        for (int i = 0; i < partWordButtons.Count; i++)
        {
            Destroy(partWordButtons[i]);
        }

        partWordButtons.Clear();
    }
    
    void UpdateRestText()
    {
        int remainCount = GetRemainCount();
        remainText.GetComponent<RestText>().UpdateText(remainCount);
    }

    /// <summary>
    /// Counts the current level's words that are still unfound; 0 ends the round.
    /// </summary>
    int GetRemainCountCurrentLevel()
    {
        int result = 0;

        foreach (KeyValuePair<string, bool> item in dictWordNamesCurrentLevel)
        {
            if (item.Value)
            {
                result++;
            }
        }

        return result;
    }
    
    /// <summary>
    /// Counts unfound words across all chosen levels. For example, 5 levels of 4 words with one
    /// word found gives 19, while the current-level count gives 3.
    /// </summary>
    int GetRemainCount()
    {
        int result = 0;

        foreach (var outerPair in dictDictWordNamesCurrentLevels)
        {
            foreach (var pair in outerPair.Value)
            {
                if (pair.Value)
                {
                    result++;
                }
            }
        }

        return result;
    }

    void ShakeOnWordIncorrect()
    {
        Common.PlaySoundAudio("comp_fail");

        List<GameObject> selectedButtons = GetSelectedButtons();
        StartCoroutine(ShakeOnWordIncorrectInTime(selectedButtons));
    }

    /// <summary>
    /// Waits 0.25 s, then shakes wordShakeText by a twentieth of its width and each selected button
    /// by a tenth of its width. Each object moves left, then right, left, right in three 0.1 s
    /// steps, then snaps to its stored rest position. For example, a 200-wide button swings 20
    /// pixels each way.
    /// </summary>
    IEnumerator ShakeOnWordIncorrectInTime(List<GameObject> selectedButtons)
    {
        yield return new WaitForSeconds(0.25f);

        List<GameObject> objsToShake = new List<GameObject>();
        objsToShake.Add(wordShakeText);
        objsToShake.AddRange(selectedButtons);

        List<Vector2> positionOrigins = new List<Vector2>();

        Sequence sequence = DOTween.Sequence();

        for (int i = 0; i < objsToShake.Count; i++)
        {
            objsToShake[i].SetActive(true);

            float unit = i == 0 ? 20 : 10;
            GameObject obj = objsToShake[i];
            float widthObj = obj.GetComponent<RectTransform>().rect.width;

            Vector2 position;

            if (i == 0)
            {
                position = positionWordText;
            }
            else
            {
                int indexOfPartImage = obj.GetComponent<PartWordButton>().fatherContainer.GetComponent<PartWordImage>().index;
                List<GameObject> brothers = obj.GetComponent<PartWordButton>().fatherContainer.GetComponent<PartWordImage>().buttons;
                                
                // The rest position comes from the positions table, which must match the current
                // layout; UpdatePositions refreshes it after buttons slide.
                position = positions[indexOfPartImage][obj.GetComponent<PartWordButton>().index];
            }
            
            positionOrigins.Add(position);

            Vector2 positionLeft = new Vector2(position.x - widthObj / unit, position.y);
            Vector2 positionRight = new Vector2(position.x + widthObj / unit, position.y);
            obj.transform.position = positionLeft;

            float duration = 0.1f;

            for (int j = 0; j <= 2; j++)
            {
                Vector2 positionTo = j % 2 == 0 ? positionRight : positionLeft;
                Tweener t = obj.GetComponent<RectTransform>().DOMove(positionTo, duration, false);
                sequence.Insert(j * duration, t);
            }
        }

        sequence.OnComplete(delegate()
        {
            for (int i = 0; i < objsToShake.Count; i++)
            {            
                objsToShake[i].transform.position = positionOrigins[i];             
            }
        });

    }
		
    /// <summary>
    /// Pairs selectedButtons[i] with column i, which relies on a correct word taking exactly one
    /// fragment per column, in column order. Each button above the removed one (higher index, higher
    /// on screen) slides down by one button height plus the row gap to close the hole.
    /// </summary>
    void AdjustPositionOfRestButtons(List<GameObject> selectedButtons)
    {
        // Each selected button's own index is its row, so buttons at higher indexes lie above it.
        // Using the pre-removal list keeps those indexes valid until Remove runs.
        int index; 
        List<GameObject> buttons;
        GameObject go;

        Sequence sequence = DOTween.Sequence();

        float duration = 0.2f;

        for (int i = 0; i < selectedButtons.Count; i++)
        {
            buttons = partWordImages[i].GetComponent<PartWordImage>().buttons; 

            go = selectedButtons[i];          
            index = go.GetComponent<PartWordButton>().index;         
            float height = go.GetComponent<RectTransform>().rect.height;

            for (int j = index + 1; j < buttons.Count; j++)
            {
                // For example, with 95-pixel buttons and a 47.5 gap, every button above the
                // removed one moves down 142.5.
                float toY = buttons[j].transform.position.y - (height + edgeVertical);                
                Tweener t = buttons[j].GetComponent<RectTransform>().DOMoveY(toY, duration, false);                
                sequence.Insert(0, t);
            }

            buttons.Remove(go);
        }

        // Renumbers the remaining buttons so each index again equals its list position and row
        // from the bottom, which the shake lookup and later removals depend on.
        UpdatePartWordButtonIndex();

        sequence.OnComplete(delegate()
        {
            // Rest positions are recaptured only after the slide ends, so the shake uses the new
            // places.
            UpdatePositions();

            int remainCount = GetRemainCountCurrentLevel();

            if (remainCount == 0)
            {
                DestroyPartWordButtons();
                DestroyPartWordImages();

                wordText.GetComponent<Text>().text = string.Empty;
                wordShakeText.GetComponent<Text>().text = string.Empty;
                round++;
                // After the last round the countdown stops before the time is saved and passed to
                // the result panel.
                if (round == randomLevels.Count)
                {
                    Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 1);

                    CountDown countDown = countDownText.GetComponent<CountDown>();
                    countDown.EndCountDown();

                    SaveAndSubmitBestCompetitionTime(totalMilliseconds);

                    CompetitionResult result = gameManager.competitionResultPanel.GetComponent<CompetitionResult>();
                    result.gameManager = gameManager;
                    result.degreeIndex = degreeIndex;
                    result.totalMilliseconds = totalMilliseconds;
                    result.Show();
                    
                }
                else
                {
                    EnterLevel();
                }
            }
        });
    }

    /// <summary>
    /// Keeps the lowest time per degree. PlayerPrefs.GetFloat returns 0 for a missing key, so 0
    /// means no earlier record. The double is stored as a float.
    /// </summary>
    void SaveAndSubmitBestCompetitionTime(double milliseconds)
    {
        float time = PlayerPrefs.GetFloat("BestTime" + degreeIndex);
        
        if (time == 0 || milliseconds < time)
        {
            PlayerPrefs.SetFloat("BestTime"+degreeIndex, (float)milliseconds);
            SubmitBestCompetitionTime();
        }
    }

    /// <summary>
    /// Sends the stored best time only when a user id is saved; PlayerPrefs.GetString returns an
    /// empty string for a missing key.
    /// </summary>
    void SubmitBestCompetitionTime()
    {
        string userId = PlayerPrefs.GetString("UserId");

        if (userId == string.Empty) return;

        double bestTime = PlayerPrefs.GetFloat("BestTime" + degreeIndex);
        gameManager.GetComponent<Network>().SubmitWordCompetitionToServer(degreeIndex, userId, bestTime);
    }

    void UpdatePartWordButtonIndex()
    {
        for (int i = 0; i < partWordImages.Count; i++)
        {
            List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;

            for (int j = 0; j < buttons.Count; j++)
            {
                buttons[j].GetComponent<PartWordButton>().index = j;
            }
        }
    }

    /// <summary>
    /// Rebuilds every column's rest positions from the buttons' current transforms so the table
    /// matches the list order after a removal.
    /// </summary>
    void UpdatePositions()
    {
        for (int i = 0; i < partWordImages.Count; i++)
        {
            positions[i].Clear();

            List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;

            for (int j = 0; j < buttons.Count; j++)
            {
                positions[i].Add(buttons[j].transform.position);
            }
        }
    }

    /// <summary>
    /// Deactivating a panel also hides every button under it.
    /// </summary>
    public void HidePartWordButtons()
    {
        for (int i = 0; i < partWordImages.Count; i++)
        {
            partWordImages[i].SetActive(false);
        }
    }

    public void ShowPartWordButtons()
    {
        for (int i = 0; i < partWordImages.Count; i++)
        {
            partWordImages[i].SetActive(true);
        }
    }
    // --------------------------------------------------------------

    public void OnPauseClick()
    {
        if (!IsClickValid()) return;

        if (!pause)
        {
            Pause();
        }
        else
        {
            Resume();
        }
    }

    /// <summary>
    /// Hides the countdown, blocks fragment clicks through the pause flag and pauses the timer;
    /// Resume reverses each step.
    /// </summary>
    public void Pause()
    {
        pauseImage.SetActive(true);
        countDownText.SetActive(false);
        pause = true;
        pauseButton.GetComponentInChildren<Text>().text = "继 续";

        countDownText.GetComponent<CountDown>().PauseCountDown();
    }

    public void Resume()
    {
        pauseImage.SetActive(false);
        countDownText.SetActive(true);
        pause = false;
        pauseButton.GetComponentInChildren<Text>().text = "暂 停";

        countDownText.GetComponent<CountDown>().ResumeCountDown();
    }

    /// <summary>
    /// Pauses the game before opening the ranking panel; this method does not resume it.
    /// </summary>
    public void OnRankingClick()
    {
        if (!IsClickValid()) return;

        Common.PlaySoundAudio("button_click");

        Pause();

        CompetitionRanking ranking = gameManager.competitionRankingPanel.GetComponent<CompetitionRanking>();
        ranking.gameManager = gameManager;
        ranking.degreeIndex = degreeIndex;
        ranking.displayFrom = "WordCompetition";
        ranking.PlayInAnimation();
    }

    /// <summary>
    /// Opens the quit tip; while the tip is showing, IsClickValid rejects fragment, pause, ranking
    /// and return clicks.
    /// </summary>
    public void OnReturnClick()
    {
        if (!IsClickValid()) return;

        TipQuitCompetition tipQuit = tipQuitCompetitionPanel.GetComponent<TipQuitCompetition>();
        tipQuit.gameManager = gameManager;
        tipQuit.displayFrom = displayFrom;
        tipQuit.Show();
    }
}
