/*
 * Runs a timed fill-in-the-blank English sentence competition on a Unity UI panel. PlayInAnimation
 * slides the panel in and then loads the sentence records and the filler word pool from Resources,
 * and picks one difficulty level per round. EnterLevel builds a grid of word buttons for all
 * sentences of that level. EnterIndex shows one sentence with some words replaced by blanks.
 * OnButtonClick checks each pick against the next expected blank, shaking on a wrong pick and, on
 * a right one, fading the button out, filling the blank and closing the gap in its column. The
 * shared fields round, currentIndex, wordIndex, englishString and isButtonClickValid carry the
 * progress and gate input across these chained tween callbacks until the last round stores the
 * best time and shows the result panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Text.RegularExpressions;
using System.Linq;

public class OralCompetition : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject translationScrollView;
    public GameObject translationText;
    public GameObject englishText;
    public GameObject shakeEnglishText;
    public GameObject descriptionText;
    public GameObject rootWordPanel;
    public GameObject returnButton;
    public GameObject headerText;
    public GameObject countDownText;
    public GameObject remainText;
    public GameObject pauseImage;
    public GameObject descriptionPanel;
    public GameObject oralWordButton;
    public GameObject tipQuitCompetitionPanel;
    public GameObject rankingButton;
    public GameObject pauseButton;

    public string displayFrom;

#region Containers

    /// <summary>
    /// Static, so the list is shared by every instance of this component and survives between
    /// competitions until GenerateRandomLevels clears it; one entry per round, indexed by round.
    /// </summary>
    private static List<int> m_RandomLevels;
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
    //一轮玩法是这个列表中的一个口语englishString
    private List<string> m_OralEnglishsCurrentLevel;
    public List<string> oralEnglishsCurrentLevel
    {
        get
        {
            if (m_OralEnglishsCurrentLevel == null)
            {
                m_OralEnglishsCurrentLevel = new List<string>();
            }
            return m_OralEnglishsCurrentLevel;
        }
    }

    //{0:英文,1:翻译,2:难度}
    private List<string[]> m_Orals;
    public List<string[]> orals
    {
        get
        {
            if (m_Orals == null)
            {
                m_Orals = new List<string[]>();
            }
            return m_Orals;
        }
    }
    /// <summary>
    /// Filler word pool loaded from the ProdOralWords resource; InitAllOptionWords draws from it to
    /// fill grid cells the answer words do not cover.
    /// </summary>
    private List<string> m_OralWords;
    public List<string> oralWords
    {
        get
        {
            if (m_OralWords == null)
            {
                m_OralWords = new List<string>();
            }
            return m_OralWords;
        }
    }
    public int countLevel = 299;
    public int currentLevel;
    public int currentIndex;
    public int countRow;
    public int countCol;
    /// <summary>
    /// Vertical gap between buttons, computed in AddButtons and reused by
    /// AdjustPositionOfRestButtons to move buttons down by exactly one slot.
    /// </summary>
    private float edgeVertical;
    /// <summary>
    /// Position of the next blank to fill in optionWordsCurrentIndex; EnterIndex resets it to 0 for
    /// each sentence, and each correct pick advances it by one.
    /// </summary>
    public int wordIndex;

    //当前关每个口语需要选择的词语列表
    public List<List<string>> optionWordsCurrentLevel = new List<List<string>>();
    //当前口语englishString需要选择的词语
    public List<string> optionWordsCurrentIndex = new List<string>();
    //按钮上随机生成的词语
    public List<string> randomWords = new List<string>();
    //词语按钮
    private static List<List<GameObject>> m_Buttons;
    /// <summary>
    /// Indexed as buttons[col][row]; static like m_RandomLevels, so it is shared across instances.
    /// </summary>
    public List<List<GameObject>> buttons
    {
        get
        {
            if (m_Buttons == null)
            {
                m_Buttons = new List<List<GameObject>>();
            }
            return m_Buttons;
        }
    }
#endregion Containers

    public Color textColor = new Color(1f, 0.966f, 0.803f, 1);

    /// <summary>
    /// False while the sentence texts slide in and while a correct pick fades and its column closes
    /// up; PlayTextsInAnimation and UpdatePositions set it back to true.
    /// </summary>
    private bool isButtonClickValid = true;

    // Regex
    private Regex regex1 = new Regex(@"\b[a-z]+-?[a-z]+\b");
    /// <summary>
    /// regex1 only matches all-lowercase words of at least two letters with at most one inner
    /// hyphen, so a capitalised word such as "Can" never becomes a blank; regex2 matches any run of
    /// letters in either case.
    /// </summary>
    private Regex regex2 = new Regex(@"\b[a-zA-Z]+\b");

    // white blank
    private string black = "_____";

    #region positioning of restbuttons	

    /// <summary>
    /// Stops a second column collapse from starting while one is still tweening.
    /// </summary>
    public bool isRestButtonsPositionAdjusted;
    /// <summary>
    /// Captured in InitTransforms; the wrong-pick shake returns shakeEnglishText to this point
    /// afterwards.
    /// </summary>
    private Vector2 positionEnglishText;
    /// <summary>
    /// World positions stored as positions[col][row], used as the resting point of the shake;
    /// UpdatePositions rebuilds them after a column closes up.
    /// </summary>
    private List<List<Vector2>> positions = new List<List<Vector2>>();

    /// <summary>
    /// Current sentence text holding the blanks not yet filled; each correct pick replaces its
    /// leftmost blank and stores the result back here, and the red wrong-pick text is derived from
    /// it without changing it.
    /// </summary>
    private string englishString;

    //已经经过的轮数
    private int round;
    //已经经过口语的个数
    private int countPassedOral;
    /// <summary>
    /// The remaining count shown is countOral minus countPassedOral, e.g. 10 - 3 = 7 after the
    /// third sentence is entered.
    /// </summary>
    private int countOral = 10;

    /// <summary>
    /// Read when the last round ends and passed to the best-time check and the result panel.
    /// </summary>
    public double totalMilliseconds;
    private bool pause;

    /// <summary>
    /// When true, the description panel is skipped and EnterLevel runs as soon as the slide-in
    /// finishes.
    /// </summary>
    public bool isReplay;
    /// <summary>
    /// Set for the whole button fade-in so that a second call cannot start overlapping tweens.
    /// </summary>
    private bool isOptionButtonAnimating;

    public DateTime startTime;
    #endregion
    void Start()
    {
        // Sizes the return button from the screen width once, when the component starts.
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    // Update is called once per frame
    void Update()
    {
    }

    #region Initialization

    /// <summary>
    /// Clears and reloads both resource tables, so calling it again does not duplicate records.
    /// </summary>
    void InitContainers()
    {
        orals.Clear();
        oralWords.Clear();

        //加载口语资源
        string words = ((TextAsset)Resources.Load("ProdOralEnglish")).text;
        // Each record must have at least three '|' fields, because InitContainersCurrentLevel
        // reads index 2 and parses it as an int.
        string[] wordsArr = words.Split('#');
        for (int i = 0; i < wordsArr.Length; i++)
        {
            string[] oralArr = wordsArr[i].Split('|');
            orals.Add(oralArr);
        }

        //加载口语词语资源
        words = ((TextAsset)Resources.Load("ProdOralWords")).text;
        // Trim removes surrounding whitespace first so that the first and last pool words carry no
        // stray newline.
        wordsArr = words.Trim().Split('|');
        for (int i = 0; i < wordsArr.Length; i++)
        {
            oralWords.Add(wordsArr[i]);
        }
    }

    //随机生成全部口语的选择序列
    public void GenerateRandomLevels()
    {
        // In the editor there is a single round at level 13; otherwise there are three rounds.
        // Random.Range with ints excludes its maximum, so the levels fall in 1–100, 101–200 and
        // 201–299. The number of entries is the round count tested at the end of
        // FadeOutSelectedButton.
        randomLevels.Clear();
        if (Common.IsEditor())
        {
            randomLevels.Add(13);
            return;
        }
        // This local hides the currentIndex field, which the loop leaves unchanged.
        int currentIndex;

        for (int i = 0; i < 3; i++)
        {
            if (i == 0) { currentIndex = UnityEngine.Random.Range(1, 101); }
            else if (i == 1) { currentIndex = UnityEngine.Random.Range(101, 201); }
            else { currentIndex = UnityEngine.Random.Range(201, 300); }
            randomLevels.Add(currentIndex);
        }
    }

    //初始化当前口语下englishString的容器
    void InitContainersCurrentLevel()
    {
        // Keeps, in file order, the English text of each record whose difficulty equals
        // currentLevel; each kept sentence becomes one question of the level. int.Parse throws on
        // a non-numeric difficulty field.
        oralEnglishsCurrentLevel.Clear();
        for (int i = 0; i < orals.Count; i++)
        {
            string[] oralArr = orals[i];

            int difficulty = int.Parse(oralArr[2]);
            string englishString = oralArr[0];
            if (difficulty == currentLevel)
            {
                oralEnglishsCurrentLevel.Add(englishString);
            }
        }
    }


    public void InitParams()
    {
        // Re-enables clicks at the start of a competition.
        isButtonClickValid = true;
    }

    void InitTransforms()
    {
        // Must run after the layout is in place, since the stored point is where the shaken text
        // is put back.
        positionEnglishText = englishText.transform.position;
    }

    #endregion Initialization

    void SetTexts()
    {
        // Also resets the pause flag and its button label, so a competition always starts
        // unpaused.
        headerText.GetComponent<Text>().text = "擂台-口语";
        Common.SetFontSize(headerText, 0.8f);
        Common.SetFontSize(countDownText, 0.7f);
        translationText.SetActive(false);
        englishText.SetActive(false);
        shakeEnglishText.SetActive(false);
        pauseButton.GetComponentInChildren<Text>().text = "暂 停";
        pause = false;
        Common.SetFontSize(pauseButton);
    }

    public void PlayOutAnimation()
    {
        // Hands the display back to the panel that opened this one and drops all loaded data and
        // buttons.
        gameManager.display = this.displayFrom;
        //清空当前关，避免遗留在下次开启当前面板 
        descriptionText.GetComponent<Text>().text = string.Empty;
        //清除旧数值
        ClearContainers();
    }

    #region RootWordPanel

    /// <summary>
    /// Lays out a countCol by countRow grid inside rootWordPanel. Each button is 1/3.5 of the panel
    /// width and 1/8 of its height, and the leftover space is split into equal gaps. Example: a
    /// 700×800 panel with 3 columns and 4 rows gives 200×100 buttons, a horizontal gap of
    /// (700-600)/4 = 25 and a vertical gap of (800-400)/5 = 80. The button at column 1, row 2 then
    /// sits 25+225 = 250 from the left and 80+180×2 = 440 from the top.
    /// </summary>
    private void AddButtons()
    {
        positions.Clear();
        float panelWidth = Common.GetWidth(rootWordPanel.GetComponent<RectTransform>());
        float panelHeight = Common.GetHight(rootWordPanel.GetComponent<RectTransform>());

        float buttonWidth = panelWidth / 3.5f;
        float buttonHeight = panelHeight / 8f;
        float edgeHorizontal = (panelWidth - buttonWidth * countCol) / (countCol + 1);
        edgeVertical = (panelHeight - buttonHeight * countRow) / (countRow + 1);

        GameObject oralWordButtonCurrentIndex;
        RectTransform rectOralWordButtonCurrentIndex;
        for (int i = 0; i < countCol; i++)
        {
            List<GameObject> buttonList = new List<GameObject>();
            List<Vector2> positionList = new List<Vector2>();
            for (int j = 0; j < countRow; j++)
            {
                // Get button transform
                oralWordButtonCurrentIndex = Instantiate(oralWordButton);
                // Kept hidden until PlayButtonsInAnimation fades it in.
                oralWordButtonCurrentIndex.SetActive(false);

                // Add listener
                EventTriggerListener.Get(oralWordButtonCurrentIndex.gameObject).onClick = OnButtonClick;
                oralWordButtonCurrentIndex.transform.SetParent(rootWordPanel.transform, false);
                //传入依赖的对象
                oralWordButtonCurrentIndex.GetComponent<OralWordButton>().gameManager = gameManager;
                oralWordButtonCurrentIndex.GetComponent<OralWordButton>().isValid = true;
                // The row and column let the shake and collapse code find this button in buttons
                // and positions.
                oralWordButtonCurrentIndex.GetComponent<OralWordButton>().row = j;
                oralWordButtonCurrentIndex.GetComponent<OralWordButton>().col = i;
                buttonList.Add(oralWordButtonCurrentIndex);

                rectOralWordButtonCurrentIndex = oralWordButtonCurrentIndex.GetComponent<RectTransform>();
                rectOralWordButtonCurrentIndex.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
                rectOralWordButtonCurrentIndex.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
                rectOralWordButtonCurrentIndex.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgeHorizontal + (buttonWidth + edgeHorizontal) * i, buttonWidth);
                rectOralWordButtonCurrentIndex.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, edgeVertical + (buttonHeight + edgeVertical) * j, buttonHeight);
                positionList.Add(oralWordButtonCurrentIndex.transform.position);
            }
            // Columns are appended, so buttons must be empty beforehand; EnterNextLevel and
            // ClearContainers empty it through ClearButtons.
            buttons.Add(buttonList);
            positions.Add(positionList);
        }
    }

    #endregion RootWordPanel

    #region Buttons

    private void InitControlsSize()
    {
        // The ranking button and pause image scale with the screen width; the pause button is 1.5
        // units wide and 1 unit high.
        float buttonWidth = Screen.width / 10.5f;
        Common.SetControlSize(rankingButton, buttonWidth);
        Common.SetControlSize(pauseImage, buttonWidth * 0.9f);
        RectTransform rectpauseButton = pauseButton.GetComponent<RectTransform>();
        rectpauseButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth * 1.5f);
        rectpauseButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonWidth);
    }

    #endregion Buttons


    public void PlayInAnimation()
    {
        // Resets texts and panels first, then slides the panel in from x = -Screen.width/2 to
        // Screen.width/2 over 0.3 s. Loading and level selection happen only in the tween
        // callback, after the slide.
        startTime = DateTime.Now;
        SetTexts();
        InitControlsSize();
        gameManager.display = "OralCompetition";

        gameObject.SetActive(true);

        tipQuitCompetitionPanel.SetActive(false);
        pauseImage.SetActive(false);
        remainText.GetComponent<Text>().text = string.Empty;
        englishText.GetComponent<Text>().text = string.Empty;
        translationText.GetComponent<Text>().text = string.Empty;
        countDownText.GetComponent<CountDown>().gameManager = gameManager;
        descriptionPanel.GetComponent<OralCompetitionDescription>().gameManager = gameManager;
        if (!isReplay)
        {
            descriptionPanel.GetComponent<OralCompetitionDescription>().Show();
        }

        Vector2 start = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = start;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(
                () =>
                {
                    InitParams();
                    InitTransforms();
                    InitContainers();
                    GenerateRandomLevels();

                    // Progress counters reset for each new competition.
                    countPassedOral = 0;
                    round = 0;
                    if (isReplay)
                    {
                        EnterLevel();
                    }
                });
    }


    public void EnterLevel()
    {
        // round must be below randomLevels.Count; FadeOutSelectedButton checks this before calling
        // EnterNextLevel.
        currentLevel = randomLevels[round];
        currentIndex = 0;

        // Blocks picks until the sentence texts finish sliding in.
        isButtonClickValid = false;
        InitContainersCurrentLevel();

        // The order matters: the grid size is needed by InitAllOptionWords and AddButtons, and the
        // answer words must exist before the grid is padded and labelled.
        InitRowColCount();
        InitOptionWordsCurrentLevel();
        //从所有的口语词语中生成指定矩阵大小的一部分
        InitAllOptionWords();
        AddButtons();
        SetButtonTexts();
        PlayButtonsInAnimation();
        // The countdown starts only in the first round, so the time keeps running across all
        // rounds.
        if (round == 0)
        {
            countDownText.GetComponent<CountDown>().StartCountDown();
        }
        // For the first sentence EnterIndex skips the text animation; it runs instead when the
        // button fade-in completes.
        EnterIndex();
    }

    private void InitRowColCount()
    {
        int[] countRowCol = Common.GetOralRowColCount(currentLevel);
        countRow = countRowCol[0];
        countCol = countRowCol[1];
    }

    void EnterIndex()
    {
        // Counts every sentence entered, including the first, for the remaining-count display.
        countPassedOral++;
        wordIndex = 0;
        ResetScrollPosition();
        //需要先设置口语词语序列，再设置翻译和英文
        SetOptionWordsCurrentIndex();
        SetTranslationText();
        SetEnglishText();

        // A first sentence animated here as well would slide in twice, because
        // PlayButtonsInAnimation also triggers it.
        if (currentIndex != 0)
        {
            //第一次显示时不用渐变进入
            PlayTextsInAnimation();
        }
    }

    /// <summary>
    /// Moves the translation's vertical scrollbar to just under its end value for each new
    /// sentence.
    /// </summary>
    private void ResetScrollPosition()
    {
        float position = 0.999999f;
        translationScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = position;
    }


    /// <summary>
    /// Shows the remaining count, then slides the translation in from x = -Screen.width/2 over 0.25
    /// s, with the English text starting 0.125 s later. Alpha is reset to 1 because
    /// FadeOutSelectedButton faded both texts out. Clicks are re-enabled only when the sequence
    /// completes, at 0.375 s.
    /// </summary>
    private void PlayTextsInAnimation()
    {
        int remainCount = countOral - countPassedOral;
        remainText.GetComponent<RestText>().PlayTextAnimation(remainCount);

        //重置alpha
        var sequence = DOTween.Sequence();
        translationText.SetActive(true);
        Common.ResetTextAlpha(translationText.GetComponent<Text>(),1);
        Vector2 end = translationText.transform.position;
        translationText.transform.position = new Vector2(-Screen.width / 2, end.y);
        float duration = 0.25f;
        var tween = translationText.GetComponent<RectTransform>().DOMove(end, duration).SetEase(Ease.OutSine);
        sequence.Insert(0, tween);

        end = englishText.transform.position;
        englishText.SetActive(true);
        Common.ResetTextAlpha(englishText.GetComponent<Text>(), 1);
        englishText.transform.position = new Vector2(-Screen.width / 2, end.y);
        tween = englishText.GetComponent<RectTransform>().DOMove(end, duration).SetEase(Ease.OutSine);
        sequence.Insert(duration * 0.5f, tween).OnComplete(()=> 
        {
            isButtonClickValid = true;
        });
    }

    /// <summary>
    /// Fades all buttons in from alpha 0 over 0.5 s, staggered by (rows - j)×0.05 s, so the bottom
    /// row starts first. With 4 rows, row 3 starts at 0.05 s and row 0 at 0.2 s, and the whole fade
    /// ends at 0.7 s. The completion then slides in the sentence texts.
    /// </summary>
    private void PlayButtonsInAnimation()
    {
        if (isOptionButtonAnimating)
        {
            return;
        }
        isOptionButtonAnimating = true;
        var sequence = DOTween.Sequence();
        for (int i = 0; i < buttons.Count; i++)
        {
            List<GameObject> buttonList = buttons[i];
            for (int j = 0; j < buttonList.Count; j++)
            {
                buttonList[j].SetActive(true);
                //alpha渐变进入
                Common.ResetAlpha(buttonList[j], 0);
                Common.ResetTextAlpha(buttonList[j].GetComponentInChildren<Text>(), 0);
                Tweener tween = buttonList[j].GetComponent<Image>().DOFade(1, 0.5f);
                sequence.Insert((buttonList.Count - j) * 0.05f, tween);

                tween = buttonList[j].GetComponentInChildren<Text>().DOFade(1, 0.5f);
                sequence.Insert((buttonList.Count - j) * 0.05f, tween);
            }
        }
        sequence.OnComplete(()=> 
        {
            isOptionButtonAnimating = false;
            PlayTextsInAnimation();
        });        
    }

    /// <summary>
    /// The translation stays hidden until PlayTextsInAnimation shows it.
    /// </summary>
    private void SetTranslationText()
    {
        string englishString = oralEnglishsCurrentLevel[currentIndex];
        string text = GetTranslation(englishString);
        translationText.GetComponent<Text>().text = text;
        Common.SetFontSize(translationText, 0.25f);
        translationText.SetActive(false);
    }

    /// <summary>
    /// 获取中文翻译
    /// </summary>
    /// <param name="english"></param>
    /// <returns></returns>
    public string GetTranslation(string english)
    {
        // Linear search for the first record whose English text is exactly equal; with duplicates
        // the first record wins, and null comes back when none matches.
        for (int i = 0; i < orals.Count; i++)
        {
            string value = orals[i][0];
            if (value == english)
            {
                return orals[i][1];
            }
        }
        return null;
    }

    /// <summary>
    /// Blanks each answer word of the sentence in list order, each replacing its first remaining
    /// match, so blanks appear left to right in the same order wordIndex expects. The same text
    /// goes to the shake copy used for wrong picks.
    /// </summary>
    private void SetEnglishText()
    {
        string englishString = oralEnglishsCurrentLevel[currentIndex];
        for (int i = 0; i < optionWordsCurrentIndex.Count; i++)
        {
            string word = optionWordsCurrentIndex[i];
            ReplaceFirstMatchedWord(ref englishString, word);
        }
        this.englishString = englishString;//全部词语已经替换完成
        englishText.GetComponent<Text>().text = englishString;
        Common.SetFontSize(englishText, 0.2f);
        englishText.SetActive(false);

        shakeEnglishText.GetComponent<Text>().text = englishString;
        Common.SetFontSize(shakeEnglishText, 0.2f);
        shakeEnglishText.SetActive(false);
    }
    private void ReplaceFirstMatchedWord(ref string english, string optionWord)
    {
        string[] sepcialCharsStr = new string[] { " ", ",", ".", "?", "!",";"};
        string[] wordsArr = english.Split(' ');
        string s = wordsArr.Length > 2 ? " " : string.Empty;
        for (int index = 0; index < sepcialCharsStr.Length; index++)
        {
            //注意空格的处理一致性、句尾单词匹配时需要判断空格前
            string replaceWord = s + optionWord + sepcialCharsStr[index];
            int wordIndex = english.IndexOf(replaceWord);
            if (wordIndex < 0)
            {
                continue;
            }
            english = english.Remove(wordIndex, replaceWord.Length);
            string insertStr = s + black + sepcialCharsStr[index];
            english = english.Insert(wordIndex, insertStr);
            break;
        }
    }

    /// <summary>
    /// 初始化提问口语序列列表
    /// </summary>
    private void InitOptionWordsCurrentLevel()
    {
        // For each sentence, either all candidate words are kept or count of them are chosen by
        // random indices. Sorting the indices keeps the chosen words in sentence order, which
        // SetEnglishText and the wordIndex check rely on.
        optionWordsCurrentLevel.Clear();
        for (int i = 0; i < oralEnglishsCurrentLevel.Count; i++)
        {
            List<string> list = new List<string>();
            List<string> wordsList = GetMatchedWordsByIndex(i);
            int count = Common.GetDefinedOptionWordsCountByIndex(currentLevel, i);
            if (count >= wordsList.Count)
            {
                for (int j = 0; j < wordsList.Count; j++)
                {
                    string text = wordsList[j];
                    list.Add(text);
                }
            }
            else
            {
                List<int> randomList = Common.GenerateRandomNumbers(wordsList.Count - 1, count);
                randomList.Sort();
                for (int k = 0; k < randomList.Count; k++)
                {
                    string text = wordsList[randomList[k]];
                    list.Add(text);
                }
            }
            optionWordsCurrentLevel.Add(list);
        }
    }

    private void SetOptionWordsCurrentIndex()
    {
        // Assigns the level's list itself, not a copy.
        optionWordsCurrentIndex = optionWordsCurrentLevel[currentIndex];
    }

    // 按照正则匹配出的符合条件的单词列表
    private List<string> GetMatchedWordsByIndex(int index)
    {
        // Drops the last character as the sentence-end mark, empties any word containing an
        // apostrophe, and rejoins with spaces before matching. Example: "Can you help me?" becomes
        // "Can you help me " with 4 words, so regex1 yields you, help, me, skips "Can", and
        // filters them against wordsExcluded2. The text must not be empty, or Substring gets a
        // negative length.
        string text = oralEnglishsCurrentLevel[index];
        //去掉句尾标点
        text = text.Substring(0, text.Length - 1);
        string[] wordsArr = text.Split(' ');
        for (int i = 0; i < wordsArr.Length; i++)
        {    //单词包含'的去掉
            if (wordsArr[i].Contains("'"))
            {
                wordsArr[i] = string.Empty;
            }
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < wordsArr.Length; i++)
        {
            sb.Append(wordsArr[i] + " ");
        }
        text = sb.ToString();
        List<string> wordList = new List<string>();
        Regex regex = wordsArr.Length > 2 ? regex1 : regex2;
       
        MatchCollection matches = regex.Matches(text);
        for (int i = 0; i < matches.Count; i++)
        {
            string option = matches[i].Value.Trim();

            // wordsArr.Length still counts the emptied apostrophe words.
            if (wordsArr.Length > 4)
            {
                if(option.Length <= 1)
                {
                    continue;
                }
                if (Common.wordsExcluded1.Contains(option))
                {
                    continue;
                }
            }
            else 
            {
                if (Common.wordsExcluded2.Contains(option))
                {
                    continue;
                }
            }
            wordList.Add(option);
        }
        return wordList;
    }

    /// <summary>
    /// Fills the grid row by row through a shuffled index list. The cell at row r, column c takes
    /// randomWords[numbers[r×countCol + c]]; with 3 columns, row 1 column 2 uses entry 5.
    /// InitAllOptionWords makes randomWords hold at least one word per cell.
    /// </summary>
    private void SetButtonTexts()
    {
        List<int> randomNumbers = Common.GenerateRandomSequence(randomWords.Count - 1);
        for (int col = 0; col < buttons.Count; col++)
        {
            List<GameObject> buttonList = buttons[col];
            for (int row = 0; row < buttonList.Count; row++)
            {
                buttonList[row].gameObject.GetComponentInChildren<Text>().text =
                    randomWords[randomNumbers[row * countCol + col]];
            }
        }
    }


    /// <summary>
    /// 初始化生成好的口语序列
    /// </summary>

    private void InitAllOptionWords()
    {
        // Puts every answer word of every sentence in the level on one grid that serves the whole
        // level. It then pads with random pool words, which may repeat answers, until the grid is
        // full. If the answers alone exceed the grid, no padding is added. oralWords must be
        // non-empty whenever padding is needed.
        randomWords.Clear();
        int count = countRow * countCol;
        for (int i = 0; i < optionWordsCurrentLevel.Count; i++)
        {
            randomWords.AddRange(optionWordsCurrentLevel[i]);
        }

        while (true)
        {
            if (randomWords.Count >= count)
            {
                break;
            }
            int randomIndex = UnityEngine.Random.Range(0, oralWords.Count);
            randomWords.Add(oralWords[randomIndex]);
        }
    }

    private string GetEnglishStringOnClick(string selectedWord, bool correct)
    {
        string englishString = this.englishString;
        // A word with no blank made for it, e.g. one followed by a colon, leaves the text as it is.
        int index = englishString.IndexOf(black);
        if (index < 0)
        {
            return englishString;
        }
        englishString = englishString.Remove(index, black.Length);

        if (correct)
        {
            englishString = englishString.Insert(index, selectedWord);
        }
        else
        {
            englishString = englishString.Insert(index, "<color=#ff0000ff>" + selectedWord + "</color>");
        }
        return englishString;
    }

    /// <summary>
    /// Input is refused while the quit prompt or the description panel is showing.
    /// </summary>
    public bool IsClickValid()
    {
        if (tipQuitCompetitionPanel.GetComponent<TipQuitCompetition>().isShowing || 
            descriptionPanel.GetComponent<OralCompetitionDescription>().isShowing)
        {
            return false;
        }
        return true;
    }

    //单个按钮点击的处理
    void OnButtonClick(GameObject go)
    {
        // Picks are ignored during animations, while paused, while a dialog is up, and after every
        // blank of the sentence is filled.
        if(!isButtonClickValid || pause)
        { 
            return;
        }
        if (!IsClickValid())
        {
            return;
        }

        //按钮点击数超过需要选择的词语个数
        if (wordIndex > optionWordsCurrentIndex.Count - 1)
        {
            return;
        }

        Common.PlaySoundAudio("word_select");

        //恢复的是变红的英文句子
        englishText.GetComponent<Text>().text = englishString;
        go.GetComponent<OralWordButton>().buttons = buttons;
        go.GetComponent<OralWordButton>().SwitchSelect();
        string selectedWord = go.GetComponentInChildren<Text>().text;
        //选错则显示提示动画，并返回
        if (selectedWord != optionWordsCurrentIndex[wordIndex])
        {
            //显示当前选错的单词
            string englishString = GetEnglishStringOnClick(selectedWord, false);
            shakeEnglishText.GetComponent<Text>().text = englishString;
            shakeEnglishText.SetActive(true);
            englishText.SetActive(false);
            ShakeSelectedButton(go);
            return;

        }

        //标记为不可点击
        isButtonClickValid = false;
        wordIndex++;
        go.GetComponent<OralWordButton>().isValid = false;
        englishText.SetActive(true);
        shakeEnglishText.SetActive(false);
        float duration = 0.5f;
        // The image fades for 0.5 s, then FadeOutSelectedButton fades the label for 0.125 s.
        go.GetComponent<Image>().DOFade(0, duration).OnComplete(
                 () =>
                 {
                     FadeOutSelectedButton(go);
                 });
    }

    /// <summary>
    /// After the label fades, hides the button, writes its word into the first blank, stores the
    /// sentence and closes the gap in its column. If blanks remain it stops there. Otherwise both
    /// texts fade for 0.5 s, and then either the next sentence starts, the next round rebuilds the
    /// grid, or, after the last round, the countdown stops, the best time is saved and the result
    /// panel opens.
    /// </summary>
    private void FadeOutSelectedButton(GameObject go)
    {
        float duration = 0.125f;
        go.GetComponentInChildren<Text>().DOFade(0,duration).OnComplete(()=> 
        {
            go.SetActive(false);
            string selectedWord = go.GetComponentInChildren<Text>().text;
            string englishString = GetEnglishStringOnClick(selectedWord, true);
            this.englishString = englishString;
            englishText.GetComponent<Text>().text = englishString;

            AdjustPositionOfRestButtons(go);
            //当前口语的单词还未选择完成
            if (wordIndex <= optionWordsCurrentIndex.Count - 1)
            {
                return;
            }
            //进入下一个口语
            currentIndex++;
            translationText.GetComponent<Text>().DOFade(0, 0.5f);
            englishText.GetComponent<Text>().DOFade(0, 0.5f).OnComplete(() =>
            {
                if (currentIndex <= oralEnglishsCurrentLevel.Count - 1)
                {
                    EnterIndex();
                }
                else
                {
                    round++;
                    // round was just incremented, so equality means every level in randomLevels
                    // has been played.
                    if (round == randomLevels.Count)//所有的轮次都已经进入过了
                    {
                        Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 1);

                        var countDown = countDownText.GetComponent<CountDown>();
                        countDown.EndCountDown();
                        SaveAndSubmitBestCompetitionTime(totalMilliseconds);
                        //完成后进入竞赛完成面版
                        CompetitionResult competitionResult = gameManager.competitionResultPanel.GetComponent<CompetitionResult>();
                        competitionResult.gameManager = gameManager;
                        competitionResult.totalMilliseconds = totalMilliseconds;
                        competitionResult.Show();
                    }
                    else
                    {
                        currentIndex = 0;
                        EnterNextLevel();
                    }
                }
            });
        });
        
    }

    //最佳的竞赛时间保存
    void SaveAndSubmitBestCompetitionTime(double milliseconds)
    {
        // PlayerPrefs.GetFloat returns 0 for a missing key, so 0 means no time is stored; a lower
        // time replaces the stored one and is submitted. The value is stored as a float.
        float oldMilliseconds = PlayerPrefs.GetFloat("OralBestTime");
        if (oldMilliseconds == 0 || milliseconds < oldMilliseconds)
        {
            PlayerPrefs.SetFloat("OralBestTime", (float)milliseconds);
            SubmitBestCompetitionTime();
        }
    }

    /// <summary>
    /// Submits only when a non-empty UserId is stored, and reads the time back from PlayerPrefs as
    /// a float.
    /// </summary>
    void SubmitBestCompetitionTime()
    {
        string id = PlayerPrefs.GetString("UserId");
        if (id == string.Empty)
        {
            return;
        }
        double totalTime = PlayerPrefs.GetFloat("OralBestTime");
        gameManager.GetComponent<Network>().SubmitOralCompetitionToServer(id, totalTime);
    }

    //进入下一个关卡
    public void EnterNextLevel()
    {
        //清除当前关卡的数据
        ClearButtons();
        // The old grid is destroyed first because AddButtons appends to buttons.
        EnterLevel();
    }

    /// <summary>
    /// The shake runs only when the button's selected flag is set.
    /// </summary>
    public void ShakeSelectedButton(GameObject go)
    {
        if (!go.GetComponent<OralWordButton>().selected) return;
        Common.PlaySoundAudio("comp_fail");
        StartCoroutine(ShakeOnWordIncorrectInTime(go));
    }

    /// <summary>
    /// After 0.25 s, shakes the English copy by ±width/20 and the button by ±width/10 around their
    /// stored positions; a 200-wide button moves ±20. Each object starts on the left and makes 7
    /// moves of 0.1 s for j = 0..6, ending on the right at 0.7 s, so the completion snaps both back
    /// to their stored origins.
    /// </summary>
    private IEnumerator ShakeOnWordIncorrectInTime(GameObject go)
    {
        yield return new WaitForSeconds(0.25f);
        List<GameObject> objsToShake = new List<GameObject>();
        objsToShake.Add(shakeEnglishText);
        objsToShake.Add(go);
        List<Vector2> positionOrigins = new List<Vector2>();

        var sequence = DOTween.Sequence();
        for (int i = 0; i < objsToShake.Count; i++)
        {
            objsToShake[i].SetActive(true);
            float factor = i == 0 ? 20 : 10;

            GameObject obj = objsToShake[i];
            float widthObj = obj.GetComponent<RectTransform>().rect.width;

            Vector2 position;
            if (i == 0)
            {
                position = positionEnglishText;
            }
            else
            {
                position = positions[go.GetComponent<OralWordButton>().col][go.GetComponent<OralWordButton>().row];
            }
            positionOrigins.Add(position);
            Vector2 positionLeft = new Vector2(position.x - widthObj / factor, position.y);
            Vector2 positionRight = new Vector2(position.x + widthObj / factor, position.y);

            obj.transform.position = positionLeft;

            float duration = 0.1f;
            for (int j = 0; j <= 6; j++)
            {
                Vector2 positionTo;
                if (j % 2 == 0)
                {
                    positionTo = positionRight;
                }
                else
                {
                    positionTo = positionLeft;
                }
                Tweener tween = obj.GetComponent<RectTransform>().DOMove(positionTo, duration);
                sequence.Insert(j * duration, tween);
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

    // Adjust the position of rest buttons
    private void AdjustPositionOfRestButtons(GameObject selectedButton)
    {
        // Only the selected button's column changes: every button above it moves down by one slot
        // (height plus edgeVertical) over 0.2 s, and the button leaves the list. Example: removing
        // row 2 of 4 moves old rows 0 and 1 into slots 1 and 2 while old row 3 stays, so the
        // column stays bottom-aligned with the gap at the top.
        if (isRestButtonsPositionAdjusted) return;
        isRestButtonsPositionAdjusted = true;

        var sequence = DOTween.Sequence();
        Tweener tween;
        float duration = 0.2f;
        for (int i = 0; i < countCol; i++)
        {
            if (i != selectedButton.GetComponent<OralWordButton>().col) continue;

            List<GameObject> buttonList = buttons[i];
            float buttonHeight = buttonList[0].GetComponent<RectTransform>().rect.height;
            for (int j = 0; j < selectedButton.GetComponent<OralWordButton>().row; j++)
            {
                float y = buttonList[j].transform.position.y - (buttonHeight + edgeVertical);
                tween = buttonList[j].GetComponent<RectTransform>().DOMoveY(y,duration);
                sequence.Insert(0, tween);
            }
            buttonList.Remove(selectedButton);
        }
        // Renumbers rows at once so that row and col match the shortened lists even while the
        // tweens run.
        UpdateButtonIndex();

        sequence.OnComplete(() =>
        {
            isRestButtonsPositionAdjusted = false;
            // Positions are refreshed only after the tweens end, so shake origins match where the
            // buttons came to rest.
            UpdatePositions();
        });
    }

    private void UpdateButtonIndex()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            List<GameObject> buttonList = buttons[i];
            for (int j = 0; j < buttonList.Count; j++)
            {
                buttonList[j].GetComponent<OralWordButton>().col = i;
                buttonList[j].GetComponent<OralWordButton>().row = j;
            }
        }
    }

    /// <summary>
    /// Columns are never removed, only emptied, so positions and buttons keep the same column
    /// count.
    /// </summary>
    private void UpdatePositions()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            positions[i].Clear();
            List<GameObject> buttonList = buttons[i];
            for (int j = 0; j < buttonList.Count; j++)
            {
                positions[i].Add(buttonList[j].transform.position);
            }
        }
        isButtonClickValid = true;
    }

    //对话框弹出时隐藏按钮

    public void HideOptionButtons()
    {
        // Picked buttons have already left the lists, so ShowOptionButtons does not bring them
        // back.
        for (int i = 0; i < buttons.Count; i++)
        {
            List<GameObject> buttonList = buttons[i];
            for (int j = 0; j < buttonList.Count; j++)
            {
                buttonList[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reactivates only the buttons still waiting to be picked.
    /// </summary>
    public void ShowOptionButtons()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            List<GameObject> buttonList = buttons[i];
            for (int j = 0; j < buttonList.Count; j++)
            {
                buttonList[j].SetActive(true);
            }
        }
    }

    /// <summary>
    /// randomLevels is left alone here, since PlayInAnimation regenerates it.
    /// </summary>
    public void ClearContainers()
    {
        ClearButtons();

        orals.Clear();
        oralWords.Clear();
        oralEnglishsCurrentLevel.Clear();

        optionWordsCurrentLevel.Clear();
        //每个题目中正确的词语组合
        optionWordsCurrentIndex.Clear();
    }

    /// <summary>
    /// Destroys the buttons still held in the lists, then empties each column and the outer list.
    /// </summary>
    public void ClearButtons()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            List<GameObject> buttonsList = buttons[i];
            for (int j = 0; j < buttonsList.Count; j++)
            {
                GameObject buttonCurrentIndex = buttonsList[j];
                Destroy(buttonCurrentIndex);
            }
            buttonsList.Clear();
        }
        buttons.Clear();
    }

#region Click Event Handler

    /// <summary>
    /// Pauses first so the countdown stops while the ranking panel is open.
    /// </summary>
    public void OnRankingClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        Pause();

        CompetitionRanking ranking = gameManager.competitionRankingPanel.GetComponent<CompetitionRanking>();
        ranking.gameManager = gameManager;
        ranking.displayFrom = "OralCompetition";
        ranking.PlayInAnimation();
    }

    /// <summary>
    /// Toggles between Pause and Resume on the same button.
    /// </summary>
    public void OnPauseClick()
    {
        if (!IsClickValid())
        {
            return;
        }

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
    /// Hides both sentence texts so they cannot be read while the clock is stopped, and
    /// OnButtonClick ignores picks while pause is set.
    /// </summary>
    public void Pause()
    {
        pauseImage.SetActive(true);
        countDownText.SetActive(false);
        englishText.SetActive(false);
        translationText.SetActive(false);
        pause = true;
        pauseButton.GetComponentInChildren<Text>().text = "继 续";
        countDownText.GetComponent<CountDown>().PauseCountDown();
    }

    /// <summary>
    /// Shows both texts and restarts the countdown.
    /// </summary>
    public void Resume()
    {
        pauseImage.SetActive(false);
        countDownText.SetActive(true);
        englishText.SetActive(true);
        translationText.SetActive(true);
        pause = false;
        pauseButton.GetComponentInChildren<Text>().text = "暂 停";
        countDownText.GetComponent<CountDown>().ResumeCountDown();
    }

    /// <summary>
    /// Opens the quit prompt; while it shows, IsClickValid blocks every other input on this panel.
    /// </summary>
    public void OnReturnClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        TipQuitCompetition ExitCanvas = tipQuitCompetitionPanel.GetComponent<TipQuitCompetition>();
        
        ExitCanvas.gameManager = gameManager;
        ExitCanvas.displayFrom = displayFrom;
        
        ExitCanvas.Show();
    }
#endregion Click Event Handler
}
