/*
 * Runs a timed phrase quiz inside a Unity UI panel. After the panel slides in, entries are loaded
 * from a text resource and six level numbers are drawn. Each level fills a column of option
 * buttons with its phrases plus random distractors. For each phrase the player sees its
 * translation and a sentence with the phrase blanked out, and must click the button that carries
 * it; a wrong pick shakes the sentence and that button, while a right pick fades the button away,
 * slides the buttons above it down and moves to the next phrase or level. After the last level the
 * countdown stops, the best time is stored and submitted, and a result panel opens; the
 * isButtonClickValid and pause flags gate clicks while animating or paused.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Text.RegularExpressions;
using System.Text;

public class PhraseCompetition : MonoBehaviour
{
    public GameManager gameManager;
    /// <summary>
    /// Written back to gameManager.display when the panel leaves, and handed to the quit prompt in
    /// OnReturnClick.
    /// </summary>
    public string displayFrom;

    public GameObject returnButton;
    public GameObject headerText;
    public GameObject rankingButton;
    public GameObject descriptionText;
    public GameObject countDownText;
    public GameObject translationText;
    public GameObject sentenceText;
    public GameObject remainText;
    public GameObject pauseImage;
    public GameObject pauseButton;
    public GameObject optionButton;
    public GameObject translationScrollView;
    public GameObject rootWordPanel;
    public GameObject OptionButton;
    public GameObject newScoreText;
    public GameObject tipQuitCompetitionPanel;

    /// <summary>
    /// Chooses the resource loaded by InitContainers, the header mode name and the PlayerPrefs
    /// best-time key; the values 208 and 209 also switch GetSentenceText to a sentence-only layout.
    /// </summary>
    public int degreeIndex = 0;
    public int countFrequentLevel = 0;

    /// <summary>
    /// Buttons still on the panel, in top-to-bottom order; a correctly chosen button is removed
    /// from this list, and the OptionButton.index values are renumbered to match.
    /// </summary>
    List<GameObject> optionButtons = new List<GameObject>();
    /// <summary>
    /// World positions kept in step with optionButtons by index; the shake uses them as resting
    /// points, so a button mid-shake still returns to its slot.
    /// </summary>
    List<Vector2> positionsOptionButton = new List<Vector2>();

    /// <summary>
    /// Index into randomLevels of the level being played; when it reaches randomLevels.Count the
    /// game ends.
    /// </summary>
    int round = 0;
    int currentLevel;

    /// <summary>
    /// Start value of the remaining counter; SetRemainText shows this minus the phrases already
    /// shown.
    /// </summary>
    int countPhrase = 18;
    /// <summary>
    /// False during the slide-in, while a level is entered and after a correct pick;
    /// PlayTextsInAnimation sets it back to true once both texts have slid in.
    /// </summary>
    public bool isButtonClickValid = true;

    /// <summary>
    /// Vertical gap that AddButtons computes between buttons; AdjustPositionOfRestButtons reuses it
    /// so a button slides down exactly one slot.
    /// </summary>
    public float edgeVertical;
    public float heightButton;

    /// <summary>
    /// Phrase being asked; ShowSelectedWord compares the clicked button's word against it.
    /// </summary>
    string currentWord;

    /// <summary>
    /// The greedy [^}]* runs from the first '[' to the last ']' unless a '}' lies between, so "[a]
    /// b [c]" is one match; it is used to detect bracketed word forms.
    /// </summary>
    Regex regex = new Regex("\\[[^}]*\\]");
    /// <summary>
    /// Blank shown in place of each word of the hidden phrase.
    /// </summary>
    string black = "_____";
    
    /// <summary>
    /// Static, so every instance shares one copy of this data; the properties below create each
    /// container on first access.
    /// </summary>
    static List<int> m_RandomLevels;
    static List<string[]> m_Words;
    static List<string> m_PhraseEnglish;

    /// <summary>
    /// Phrases of the current level; the dictionary below holds the same keys, mapped to true while
    /// a phrase is still unanswered.
    /// </summary>
    static List<string> m_WordNamesCurrentLevel;
    /// <summary>
    /// Current-level phrases padded with distractors; this list labels the option buttons.
    /// </summary>
    static List<string> m_AllWordNamesCurrentLevel;
    static Dictionary<string, bool> m_DictWordNamesCurrentLevel;

    static Dictionary<int, List<string>> m_DictWordNamesCurrentLevels;
    static Dictionary<int, Dictionary<string, bool>> m_DictDictWordNamesCurrentLevels;

    /// <summary>
    /// Phrases shown so far in this game, reset when the panel slides in.
    /// </summary>
    int countPassedPhrase = 0;

    /// <summary>
    /// Elapsed time read at the end of the game for the best-time record and the result panel; this
    /// class only reads it.
    /// </summary>
    public double totalMilliseconds;

    bool isOptionButtonAnimating = false;

    /// <summary>
    /// Number of sentence shakes still running, so overlapping shakes share the origin captured by
    /// the first one.
    /// </summary>
    int countSentenceShaking = 0;
    Vector2 sentenceShakeOrigin;

    /// <summary>
    /// Keeps a second slide of the remaining buttons from starting before the first one completes.
    /// </summary>
    public bool isRestButtonsPositionAdjusted = false;
    public bool isDiskAnimating = false;
    bool pause = false;
    public DateTime startTime;

	void Start ()
    {
        // Sizes the return button as a fixed fraction of the screen width.
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
	}
	
	void Update ()
    {
    
    }

    /// <summary>
    /// Each property lazily creates its static container, so callers never see null; clearing a
    /// container empties it for every instance.
    /// </summary>
    public List<int> randomLevels
    {
        get
        {
            if(m_RandomLevels == null)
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
            if(m_Words == null)
            {
                m_Words = new List<string[]>();
            }
            return m_Words;
        }
    }

    public List<string> phraseEnglish
    {
        get
        {
            if(m_PhraseEnglish == null)
            {
                m_PhraseEnglish = new List<string>();
            }
            return m_PhraseEnglish;
        }

    }

    public List<string> wordNamesCurrentLevel
    {
        get
        {
            if(m_WordNamesCurrentLevel == null)
            {
                m_WordNamesCurrentLevel = new List<string>();
            }
            return m_WordNamesCurrentLevel;
        }
    }

    public List<string> allWordNamesCurrentLevel
    {
        get
        {
            if(m_AllWordNamesCurrentLevel == null)
            {
                m_AllWordNamesCurrentLevel = new List<string>();
            }
            return m_AllWordNamesCurrentLevel;
        }
    }

    public Dictionary<string, bool> dictWordNamesCurrentLevel
    {
        get
        {
            if(m_DictWordNamesCurrentLevel == null)
            {
                m_DictWordNamesCurrentLevel = new Dictionary<string, bool>();
            }
            return m_DictWordNamesCurrentLevel;
        }
    }

    public Dictionary<int, List<string>> dictWordNamesCurrentLevels
    {
        get
        {
            if(m_DictWordNamesCurrentLevels == null)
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
            if(m_DictDictWordNamesCurrentLevels == null)
            {
                m_DictDictWordNamesCurrentLevels = new Dictionary<int, Dictionary<string, bool>>();
            }
            return m_DictDictWordNamesCurrentLevels;
        }
    }

    /// <summary>
    /// 根据单词读音选择对应的单词库，从而初始化所有容器数据
    /// </summary>
    void InitContainers()
    {
        words.Clear();
        phraseEnglish.Clear();
        
        // Loads the phrase bank for the chosen degree: "CompPhrase" followed by the degree name.
        string txt = ((TextAsset)Resources.Load("CompPhrase" + Common.GetDegreeName(degreeIndex))).text;
        // Entries are separated by '#' and their fields by '$'; each entry becomes one string
        // array in words, read later through the Common.indexOfPhrase... field positions.
        string[] arrTxt = txt.Split('#');
        for (int i = 0; i < arrTxt.Length; i++)
        {
            string[] arrElement = arrTxt[i].Split('$');
            words.Add(arrElement);
        }
    }

    /// <summary>
    /// 在所有关卡中随机选择六个关卡
    /// </summary>
    public void GenerateRandomLevels()
    {
        randomLevels.Clear();
        // Level numbers run from 1 to words.Count / 3; with 90 entries, Random.Range(1, 31) yields
        // levels 1 to 30, because the int overload excludes its upper bound.
        int count = words.Count / 3;
        while(true)
        {
            // Stops once six numbers are held; a number already drawn is thrown away and drawn
            // again, so the six are distinct.
            if(randomLevels.Count > 5)
            {
                break;
            }
            int number = UnityEngine.Random.Range(1, count + 1);
            if(!randomLevels.Contains(number))
            {
                randomLevels.Add(number);
            }
        }
    }

    /// <summary>
    /// 初始化当前关容器数据
    /// </summary>
    public void InitContainersCurrentLevel()
    {
        wordNamesCurrentLevel.Clear();
        allWordNamesCurrentLevel.Clear();
        dictWordNamesCurrentLevel.Clear();
        
        string word, translation, sentence, sentenceTrans;
        int level;
        int indexPhrase = Common.indexOfPhrase;
        int indexTranslation = Common.indexOfPhraseTranslation;
        int indexSentenceTrans = Common.indexOfPhraseSentenceTranslation;
        int indexSentence = Common.indexOfPhraseSentence;
        int indexLevel = Common.indexOfPhraseLevel;
        
        // Keeps every entry whose level field equals currentLevel; int.Parse throws on a
        // non-numeric level field, and Dictionary.Add throws if one phrase appears twice in a
        // level.
        for (int i = 0; i < words.Count; i++)
        {
            word = words[i][indexPhrase];
            translation = words[i][indexTranslation];
            sentence = words[i][indexSentence];
            sentenceTrans = words[i][indexSentenceTrans];
            level = int.Parse(words[i][indexLevel]);
            
            if (level == currentLevel)
            {
                wordNamesCurrentLevel.Add(word);
                dictWordNamesCurrentLevel.Add(word, true);
            }
        }

        // The level's own phrases come first and are always among the button labels; random
        // distractors are added after them.
        allWordNamesCurrentLevel.AddRange(wordNamesCurrentLevel);

        while (true)
        {
            // Pads until there is one name per option button; if the level already has
            // Common.countPhraseOptionButton phrases or more, nothing is added. Hyphenated names
            // and names already present are skipped.
            if (allWordNamesCurrentLevel.Count > Common.countPhraseOptionButton - 1)
            {
                break;
            }
            int number = UnityEngine.Random.Range(0, words.Count);
            string wordName = words[number][indexPhrase];

            if (wordName.Contains("-"))
            {
                continue;
            }

            if (!allWordNamesCurrentLevel.Contains(wordName))
            {
                allWordNamesCurrentLevel.Add(wordName);
            }
        }
    }

    /// <summary>
    /// 初始化参数
    /// </summary>
    public void InitParams()
    {
        isButtonClickValid = true;
    }

    /// <summary>
    /// 设置标题文本及相关设置
    /// </summary>
    private void SetTexts()
    {
        // The header joins scene and mode names with spaces removed; the pause label and flag are
        // reset so a new game starts unpaused.
        string degreeName = Common.GetModeName(degreeIndex);
        headerText.GetComponent<Text>().text = (Common.GetSceneName() + "擂台-" + degreeName).Replace(" ", string.Empty);
        Common.SetFontSize(headerText, 0.8f);
        Common.SetFontSize(countDownText, .7f);
        remainText.SetActive(false);
        pauseButton.GetComponentInChildren<Text>().text = "暂 停";
        pause = false;
        Common.SetFontSize(pauseButton);

        translationText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSize(translationText, 0.398f);

        sentenceText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSize(sentenceText, 0.032f);
    }

    /// <summary>
    /// 初始化界面控件大小
    /// </summary>
    void InitControlsSize()
    {
        // Sizes scale with screen width: at 1080 pixels the unit is about 102.9, so the pause
        // button is about 154 by 103.
        float number = Screen.width / 10.5f;
        Common.SetControlSize(rankingButton, number);
        Common.SetControlSize(pauseImage, number * 0.9f);

        RectTransform rect = pauseButton.GetComponent<RectTransform>();
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, number * 1.5f);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, number);
    }

    /// <summary>
    /// 播放界面横向滑入动画
    /// </summary>
    public void PlayInAnimation()
    {
        //这个时间只是拿来参考一下用的和真实的计时无关
        startTime = DateTime.Now;
        //设置文本显示
        SetTexts();
        //为了在界面横向滑入的时候不要点击右上角的排行榜按钮
        isButtonClickValid = false;
        //界面关闭之前此面板不一定隐藏着所以在这里设置
        tipQuitCompetitionPanel.SetActive(false);
        //界面关闭之后还是显示的所以在这里设置隐藏
        pauseImage.SetActive(false);
        //设置gameManager.display的显示以方便其它界面的处理
        gameManager.display = "PhraseCompetition";
        //如果对象是处于隐藏状态就显示处理将来操作
        gameObject.SetActive(true);
        //初始化控件大小以适应各种不同的屏幕大小
        InitControlsSize();
        //界面滑入之前放在屏幕的左面以方便滑入
        Vector2 pos = new Vector2(-Screen.width / 2, Screen.height / 2);
        // Centres the panel one screen-width to the left, off screen; the tween below brings its
        // centre to Screen.width / 2 in 0.3 s.
        gameObject.transform.position = pos;

        // Data loading and level entry wait for the slide to finish; InitParams re-enables clicks,
        // but EnterLevel disables them again until the first texts have slid in.
        gameObject.GetComponent<RectTransform>().
            DOMoveX(Screen.width / 2, .3f, false).OnComplete(() =>
            {
                //初始化参数
                InitParams();
                //初始化一些容器数据
                InitContainers();
                //生成六个随机数用于选择六个关卡
                GenerateRandomLevels();
                //设置已通关单词的数量
                countPassedPhrase = 0;
                //进入时默认是第一关
                round = 0;
                //进入游戏
                EnterLevel();
            }
            );
    }

    public void EnterLevel()
    {
        // Maps the round to one of the six drawn level numbers.
        currentLevel = randomLevels[round];
        //进入关卡时禁止点击词条选项按钮
        isButtonClickValid = false;

        // Must run before AddButtons and SetButtonTexts, because the button labels come from
        // allWordNamesCurrentLevel.
        InitContainersCurrentLevel();
        //根据当前关容器数据增加词条选项按钮
        AddButtons();
        //设置词条选项按钮上的文本
        SetButtonTexts();
        //播放词条选项按钮进入动画
        PlayButtonsInAnimation();
        countDownText.GetComponent<CountDown>().gameManager = gameManager;
        //倒计时
        if (round == 0)
        {
            countDownText.GetComponent<CountDown>().StartCountDown();
        }

        //进入当前关的第一个单词
        EnterIndex();
    }

    private void EnterIndex()
    {
        //重置右侧文本滚动面板的滚动条位置到最顶端
        ResetScrollPosition();
        //随机算法当前关单词列表然后选择一个单词显示到界面上
        SetCurrentWordRandomly();
        //设置当前单词的翻译文本
        SetTranslationText();
        //设置当前单词的短文文本
        SetSentenceText();
        //播放文字淡入动画
        PlayTextsInAnimation();

        // Counted after the animation call, so SetRemainText sees the count before this phrase:
        // the first phrase shows 18 - 0 = 18.
        countPassedPhrase++;
    }

    private void ResetScrollPosition()
    {
        float value = 0.999999f;
        translationScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = value;
    }

    private void PlayTextsInAnimation()
    {
        SetRemainText();
        // Translation slides in from the left over 0 to 0.25 s, and the sentence over 0.25 to 0.5
        // s.
        Sequence seq = DOTween.Sequence();

        translationText.SetActive(true);
        Common.ResetTextAlpha(translationText.GetComponent<Text>(), 1f);
        Vector2 initPos = translationText.transform.position;
        translationText.transform.position = new Vector2(-Screen.width / 2, initPos.y);
        Tweener move = translationText.GetComponent<RectTransform>().DOMove(initPos, 0.25f).SetEase(Ease.OutSine);
        seq.Insert(0.0f, move);

        //这里必须在播放之前把初始状态坐标存储起来
        //否则会导致短文入时左侧显示空白
        initPos = sentenceText.transform.position;
        sentenceText.SetActive(true);
        Common.ResetTextAlpha(sentenceText.GetComponent<Text>(), 1f);
        sentenceText.transform.position = new Vector2(-Screen.width / 2, initPos.y);
        move = sentenceText.GetComponent<RectTransform>().DOMove(initPos, 0.25f).SetEase(Ease.OutSine);
        // Insert returns the Sequence, so this OnComplete fires when both slides are done and only
        // then re-enables clicks.
        seq.Insert(0.25f, move).OnComplete(() =>
        {
            isButtonClickValid = true;
        });
    }

    protected virtual void SetRemainText()
    {
        int remainCount = countPhrase - countPassedPhrase;
        remainText.GetComponent<RestText>().PlayTextAnimation(remainCount);
    }

    /// <summary>
    /// 随机选择一个当前关容器中未通关的单词
    /// </summary>
    private void SetCurrentWordRandomly()
    {
        //如果当前关单词已全部通过则立即返回
        if (GetRemainCount() == 0)
        {
            return;
        }
        while (true)
        {
            // The dictionary and list are filled together and have the same size; the loop redraws
            // until it hits an unanswered phrase, and the GetRemainCount check above keeps it from
            // spinning when none are left.
            int number = UnityEngine.Random.Range(0, dictWordNamesCurrentLevel.Count);
            string word = wordNamesCurrentLevel[number];
            if (dictWordNamesCurrentLevel[word])
            {
                currentWord = word;
                break;
            }
        }
    }

    /// <summary>
    /// 设置翻译文本
    /// </summary>
    private void SetTranslationText()
    {
        string phrase = currentWord;
        string transalation = GetTranslation(phrase);
        translationText.GetComponent<Text>().text = transalation;
        // Translations longer than 22 characters get the smaller 0.35 font size.
        if (transalation.Length > 22)
        {
            Common.SetFontSize(translationText, 0.35f);
        }

        //最开始的文本状态为将 文本内容设置好 然后将文本隐藏起来
        translationText.SetActive(false);
    }

    /// <summary>
    /// Linear scan returning the first matching entry's translation, or null when the phrase is not
    /// found.
    /// </summary>
    public string GetTranslation(string phrase)
    {
        int indexPhrase             = Common.indexOfPhrase;
        int indexPhraseTranslation  = Common.indexOfPhraseTranslation;

        for (int i = 0; i < words.Count; i++)
        {
            string wordPhrase = words[i][indexPhrase];
            if (wordPhrase == phrase)
            {
                return words[i][indexPhraseTranslation];
            }
        }
        return null;
    }

    /// <summary>
    /// 设置当前单词的短文
    /// </summary>
    public void SetSentenceText()
    {
        string phrase = currentWord;

        string sentenceText = GetSentenceText(phrase);

        // Replaces the phrase in the English lines with blanks so the answer is not shown.
        BlackSentence(ref sentenceText, phrase);

        this.sentenceText.GetComponent<Text>().text = sentenceText;
    }

    /// <summary>
    /// Works in two passes: bracketed word forms become a single blank, then the plain phrase is
    /// blanked in the English lines of the text laid out by GetSentenceText.
    /// </summary>
    private void BlackSentence(ref string sentence, string phraseEnglish)
    {
        StringBuilder sb = new StringBuilder();
        // First pass: every bracketed form, including a multi-word one, is replaced by the blank.
        // For example, "He [gave up] smoking" becomes "He _____ smoking".
        if (regex.IsMatch(sentence))
        {
            string[] vs = Regex.Replace(sentence, "\\[[^\\]]*\\]", black).Split(' ');
            for (int i = 0; i < vs.Length; i++)
            {
                string word = vs[i].Trim();
                if (regex.IsMatch(word))
                {
                    word = regex.Replace(word, black);
                }
                if (i < vs.Length - 1)
                {
                    word += " ";
                }
                sb.Append(word);
            }
            sentence = sb.ToString();
        }

        // Collapsing blank lines makes the lines alternate English and translation:
        // "S0\n\n<i>T0</i>\n\nS1..." becomes the lines S0, <i>T0</i>, S1.
        string[] vs1 = sentence.Replace("\n\n", "\n").Split('\n');

        for (int i = 0; i < vs1.Length; i++)
        {
            // Odd lines hold the italic translations and are left untouched.
            if (i % 2 == 1)
            {
                continue;
            }

            if (vs1[i] == string.Empty)
            {
                continue;
            }

            // Case-insensitive search; only the first occurrence on each line is replaced.
            int index = vs1[i].ToLower().IndexOf(phraseEnglish.ToLower());

            if (index >= 0)
            {
                vs1[i] = vs1[i].Remove(index, phraseEnglish.Length);

                // One blank per word of the phrase, so "give up" becomes "_____ _____" and the
                // number of words stays visible.
                string[] vs2 = phraseEnglish.Split(' ');
                string temp = string.Empty; 
                for (int j = 0; j < vs2.Length; j++)
                {
                    temp += black + " ";
                }
                vs1[i] = vs1[i].Insert(index, temp.Trim());
            }
        }

        sb = new StringBuilder();

        // Restores the blank line between lines; Trim drops the trailing "\n\n" after the last
        // one.
        for (int i = 0; i < vs1.Length; i++)
        {
            sb.Append(vs1[i] + "\n\n");
        }

        sentence = sb.ToString().Trim();
    }

    /// <summary>
    /// 根据词条名称获取短文文本
    /// </summary>
    /// <param name="phrase"></param>
    /// <returns></returns>
    public string GetSentenceText(string phrase)
    {
        //供初高中课本使用的替换
        if (degreeIndex == 208 || degreeIndex == 209)
        {
            string tt = GetSentence(phrase).Replace("|", "\n");
            return tt;
        }

        // Pairs the i-th '|' segment of the sentence with the i-th segment of its translation:
        // "A|B" and "a|b" give "A\n\n<i>a</i>\n\nB\n\n<i>b</i>\n\n". The translation needs at
        // least as many segments as the sentence, or vs2[i] throws.
        string[] vs1 = GetSentence(phrase).Split('|');
        string[] vs2 = GetSentenceTranslation(phrase).Split('|');
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < vs1.Length; i++)
        {
            sb.Append(vs1[i] + '\n');
            sb.Append('\n');
            sb.Append("<i>" + vs2[i] + "</i>" + '\n');
            sb.Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>
    /// 根据给出的词条名称获取到短文
    /// </summary>
    /// <param name="phrase"></param>
    /// <returns></returns>
    public string GetSentence(string phrase)
    {
        // Returns the first matching entry's sentence field, or null when the phrase is not found.
        int indexPhrase = Common.indexOfPhrase;
        int indexSentenceText = Common.indexOfPhraseSentence;

        for (int i = 0; i < words.Count; i++)
        {
            string wordPhrase = words[i][Common.indexOfPhrase];
            if (wordPhrase == phrase)
            {
                return words[i][indexSentenceText];
            }
        }
        return null;
    }

    private string GetSentenceTranslation(string phrase)
    {
        for (int i = 0; i < words.Count; i++)
        {
            string wordPhrase = words[i][Common.indexOfPhrase];
            if (wordPhrase == phrase)
            {
                return words[i][Common.indexOfPhraseSentenceTranslation];
            }
        }
        return null;
    }

    /// <summary>
    /// 初始化界面布局
    /// </summary>
    public void InitLayout()
    {
        // Builds and labels the buttons without the fade-in that EnterLevel plays.
        AddButtons();
        SetButtonTexts();
    }

    public void PlayOutAnimation()
    {
        // Hands the display back to the screen that opened this panel, then destroys the buttons
        // and empties the shared containers.
        gameManager.display = displayFrom;
        descriptionText.GetComponent<Text>().text = string.Empty;
        ClearContainers();
    }

    public void ClearContainers()
    {
        DestroyButtons();
        words.Clear();
        phraseEnglish.Clear();
        wordNamesCurrentLevel.Clear();
        dictDictWordNamesCurrentLevels.Clear();
        dictWordNamesCurrentLevel.Clear();
        dictWordNamesCurrentLevels.Clear();
    }

    /// <summary>
    /// 向面板增加词条选项按钮
    /// </summary>
    private void AddButtons()
    {
        positionsOptionButton.Clear();
        optionButtons.Clear();

        // Layout example with a panel 800 high and five buttons: each button is 100 high and the
        // gap is (800 - 500) / 6 = 50, so button i sits 50 + 150 * i from the top, with equal gaps
        // above, between and below.
        float widthPanel = rootWordPanel.GetComponent<RectTransform>().rect.width;
        float heightPanel = rootWordPanel.GetComponent<RectTransform>().rect.height;
        float width = widthPanel / 1.45f;
        float height = heightPanel / 8;
        float edgelLeft = (widthPanel - width) / 2;
        edgeVertical = (heightPanel - height * Common.countPhraseOptionButton) / (Common.countPhraseOptionButton + 1);

        for (int i = 0; i < Common.countPhraseOptionButton; i++)
        {
            // Buttons start inactive and are shown by PlayButtonsInAnimation; index records their
            // slot for the shake and the slide-down.
            GameObject go = Instantiate(optionButton);
            go.SetActive(false);
            EventTriggerListener.Get(go.gameObject).onClick = OnButtonClick;
            go.transform.SetParent(rootWordPanel.transform, false);
            go.GetComponent<OptionButton>().gameManager = gameManager;
            go.GetComponent<OptionButton>().isValid = true;
            go.GetComponent<OptionButton>().index = i;

            RectTransform rect = go.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgelLeft, width);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, edgeVertical + (height + edgeVertical) * i, height);
            optionButtons.Add(go);
            // Read after layout, so it holds each button's resting world position.
            positionsOptionButton.Add(go.transform.position);
        }
    }

    /// <summary>
    /// 设置词条选项按钮上的文本
    /// </summary>
    private void SetButtonTexts()
    {
        // Each button takes the name at one index of the list returned by
        // Common.GenerateRandomSequence, so labels appear in that list's order rather than
        // level-first.
        List<int> list = Common.GenerateRandomSequence(allWordNamesCurrentLevel.Count - 1);
        for (int i = 0; i < optionButtons.Count; i++)
        {
            string word = allWordNamesCurrentLevel[list[i]];
            optionButtons[i].gameObject.GetComponentInChildren<Text>().text = word;
            optionButtons[i].gameObject.GetComponent<OptionButton>().word = word;
        }
    }

    /// <summary>
    /// 播放词条选项按钮进入动画
    /// </summary>
    private void PlayButtonsInAnimation()
    {
        // While a fade-in is still running, a second call returns at once.
        if (isOptionButtonAnimating)
        {
            return;
        }
        isOptionButtonAnimating = true;
        Sequence seq = DOTween.Sequence();
        for (int i = 0; i < optionButtons.Count; i++)
        {
            optionButtons[i].SetActive(true);
            Common.ResetAlpha(optionButtons[i], 0f);
            Common.ResetTextAlpha(optionButtons[i].GetComponentInChildren<Text>(), 0f);
            Tweener button = optionButtons[i].GetComponent<Image>().DOFade(1f, 0.5f);
            // Lower buttons start earlier: with five buttons, button 4 starts at 0.05 s and button
            // 0 at 0.25 s, and each fades image and text from 0 to 1 over 0.5 s.
            seq.Insert((optionButtons.Count - i) * 0.05f, button);
            Tweener button2 = optionButtons[i].GetComponentInChildren<Text>().DOFade(1f, 0.5f);
            seq.Insert((optionButtons.Count - i) * 0.05f, button2);
        }
        seq.OnComplete(() =>
        {
            isOptionButtonAnimating = false;
        });
    }

    /// <summary>
    /// Counts phrases of the current level still marked true, meaning not yet answered.
    /// </summary>
    public int GetRemainCount()
    {
        int count = 0;
        foreach (KeyValuePair<string, bool> kvp in dictWordNamesCurrentLevel)
        {
            if(kvp.Value)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 为按钮控件添加响应事件
    /// </summary>
    /// <param name="button"></param>
    private void InitButtonEvent(Button button)
    {
        // Attaches OnButtonClick, the same handler that AddButtons sets on each option button.
        EventTriggerListener.Get(button.gameObject).onClick = OnButtonClick;
    }

    /// <summary>
    /// 词条选项按钮的点击事件
    /// </summary>
    /// <param name="go"></param>
    void OnButtonClick(GameObject go)
    {
        // Clicks are ignored while texts or buttons animate and while paused.
        if(!isButtonClickValid || pause)
        {
            return;
        }
        Common.PlaySoundAudio("word_select");
        // The button gets the current list before it toggles; ShowSelectedWord then reads the
        // selected flag that the toggle leaves.
        go.GetComponent<OptionButton>().buttons = optionButtons;
        go.GetComponent<OptionButton>().SwitchSelect();
        ShowSelectedWord(go);
    }

    /// <summary>
    /// 如果单词选项按钮被点击选中
    /// </summary>
    private void ShowSelectedWord(GameObject go)
    {
        // A click that leaves the button unselected does nothing more.
        if(!go.GetComponent<OptionButton>().selected)
        {
            return;
        }
        string word = go.GetComponent<OptionButton>().word;
        // A wrong pick leaves clicks enabled, so the player can try again at once.
        if (word != currentWord)
        {
            ShakeOnWordIncorrect(go);
            return;
        }
        // Blocks further clicks and marks the phrase answered before the fade, so GetRemainCount
        // already reflects it when FadeOutSelectedButton decides what comes next.
        isButtonClickValid = false;
        go.GetComponent<OptionButton>().isValid = false;

        UpdateDictWordNames();

        float duration = 0.25f;
        go.GetComponent<Image>().DOFade(0.0f, duration).OnComplete(() => {

            string sentence = GetSentence(currentWord);
            // After the image fades, the sentence is shown with the phrase highlighted instead of
            // blanked, followed by its italic translation.
            string formattedSentence = GetFormattedSentence(sentence, currentWord) + "\n\n<i>" + GetSentenceTranslation(currentWord) + "</i>";

            sentenceText.GetComponent<Text>().text = formattedSentence;
            Common.ResetTextAlpha(sentenceText.GetComponent<Text>(), 1.0f);

            FadeOutSelectedButton(go);
        });
    }

    /// <summary>
    /// Without brackets, the phrase is wrapped in bold-italic tags; if the lowercased sentence
    /// starts with it, the capitalised form is wrapped instead, so "give up" in "Give up now."
    /// gives "&lt;b&gt;&lt;i&gt;Give up&lt;/i&gt;&lt;/b&gt; now.". With brackets, the brackets
    /// themselves become the tags: "He [gave up]" gives "He &lt;b&gt;&lt;i&gt;gave
    /// up&lt;/i&gt;&lt;/b&gt;".
    /// </summary>
    public string GetFormattedSentence(string sentence, string word)
    {
        string formattedSentence = string.Empty;
        //如果短文中有'['和']'这两个符号应为单词变形
        if (!regex.IsMatch(sentence))
        {
            if (sentence.ToLower().IndexOf(word) == 0)
            {
                string befor = word.ToCharArray()[0].ToString().ToUpper() + word.Substring(1);
                formattedSentence = sentence = sentence.Replace(befor, "<b><i>" + befor + "</i></b>");
            }
            else
            {
                formattedSentence = sentence = sentence.Replace(word, "<b><i>" + word + "</i></b>");
            }
        }
        else
        {
            formattedSentence = sentence = sentence.Replace("[", "<b><i>").Replace("]", "</i></b>");
        }
        return formattedSentence;
    }

    /// <summary>
    /// 单词挑选正确后面板中的单词统计需要更新
    /// </summary>
    protected virtual void UpdateDictWordNames()
    {
        // Sets the answered phrase to false rather than removing it, so the key stays and
        // GetRemainCount counts down.
        if (dictWordNamesCurrentLevel.ContainsKey(currentWord))
        {
            dictWordNamesCurrentLevel[currentWord] = false;
        }
    }

    /// <summary>
    /// 当单词选择不正确时界面中的文本控件抖动
    /// </summary>
    /// <param name="go"></param>
    public void ShakeOnWordIncorrect(GameObject go)
    {
        // Starts the shake, then appends the chosen phrase's translation to the button: "give up"
        // becomes "(give up) " followed by the translation.
        Common.PlaySoundAudio("comp_fail");
        StartCoroutine(ShakeOnWordIncorrectInTime(go));
        
        string word             = go.GetComponent<OptionButton>().word;
        string translation      = GetTranslation(word);
        // A button that already shows its translation is left alone, so repeated wrong clicks do
        // not stack text; ResetButtonTexts later restores the plain word.
        if (go.GetComponentInChildren<Text>().text.Contains(translation))
        {
            return;
        }

        string buttonText = go.GetComponentInChildren<Text>().text;
        go.GetComponentInChildren<Text>().text = string.Format("({0}) {1}", buttonText, translation);
    }
    
    /// <summary>
    /// 单词选择不正确时的动画效果
    /// </summary>
    IEnumerator ShakeOnWordIncorrectInTime(GameObject go)
    {
        // Waits 0.25 s before shaking.
        yield return new WaitForSeconds(0.25f);

        List<GameObject> objsToShake = new List<GameObject>();
        objsToShake.Add(sentenceText);
        objsToShake.Add(go);

        List<Vector2> positionOrigins = new List<Vector2>();

        Sequence seqAll = DOTween.Sequence();
        for (int j = 0; j < objsToShake.Count; j++)
        {
            objsToShake[j].SetActive(true);
            //当s这个参数的数字越小时则message的晃动越强烈
            float s = j == 0 ? 15 : 20;
            GameObject obj = objsToShake[j];

            // Swing is width / s: a 300-wide button with s = 20 moves 15 units to each side.
            float width = obj.GetComponent<RectTransform>().rect.width;
            Vector2 position;
            if (j == 0)
            {
                // The sentence origin is captured only when no sentence shake is running, so an
                // overlapping shake does not take a mid-shake position as its origin.
                if (countSentenceShaking == 0)
                {
                    sentenceShakeOrigin = sentenceText.transform.position;
                }
                countSentenceShaking++;
                position = sentenceShakeOrigin;
            }
            else
            {
                // Uses the recorded slot position rather than the current transform, for the same
                // reason.
                position = positionsOptionButton[go.GetComponent<OptionButton>().index];
            }
            positionOrigins.Add(position);
            Vector2 positionLeft = new Vector2(position.x - width / s, position.y);
            Vector2 positionRight = new Vector2(position.x + width / s, position.y);
            obj.transform.position = positionLeft;
            float time = 0.1f;
            // After a jump to the left point, seven 0.1 s moves alternate right and left, so the
            // shake lasts 0.7 s and ends on the right point.
            for (int i = 0; i <= 6; i++)
            {
                Vector2 positionTo = i % 2 == 0 ? positionRight : positionLeft;
                Tweener tweener = obj.GetComponent<RectTransform>().DOMove(positionTo, time, false);
                seqAll.Insert(i * time, tweener);
            }
        }
        // Snaps both objects back to their origins and releases this shake's hold on the sentence
        // origin.
        seqAll.OnComplete(() =>
        {
            countSentenceShaking--;
            for (int i = 0; i < objsToShake.Count; i++)
            {
                objsToShake[i].transform.position = positionOrigins[i];
            }
        });
    }

    private void FadeOutSelectedButton(GameObject go)
    {
        float duration = 0.25f;
        // After the text fades, the button is hidden, the remaining buttons are closed up, and
        // both texts fade out over 0.5 s before the next step.
        go.GetComponentInChildren<Text>().DOFade(0.0f, duration).OnComplete(() =>
        {
            go.SetActive(false);
            AdjustPositionOfRestButtons(go);
            translationText.GetComponent<Text>().DOFade(0.0f, 0.5f);
            sentenceText.GetComponent<Text>().DOFade(0f, 0.5f).OnComplete(() => {

                // More phrases left in this level: show the next one with the same buttons.
                int remain = GetRemainCount();
                if (remain > 0)
                {
                    EnterIndex();
                }
                else
                {
                    round++;
                    // After the sixth level the timer stops, the elapsed time is saved as a
                    // possible best, and the result panel is shown.
                    if(round == randomLevels.Count)
                    {
                        descriptionText.SetActive(true);
                        Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 1.0f);
                        CountDown countDown = countDownText.GetComponent<CountDown>();
                        countDown.EndCountDown();
                        SaveAndSubmitBestCompetitionTime(totalMilliseconds);
                        //Show Competition Result Panel
                        CompetitionResult competitionResult = gameManager.competitionResultPanel.GetComponent<CompetitionResult>();
                        competitionResult.gameManager = gameManager;
                        competitionResult.degreeIndex = degreeIndex;
                        competitionResult.totalMilliseconds = totalMilliseconds;
                        competitionResult.Show();
                    }
                    else
                    {
                        // Otherwise the old buttons are destroyed and the next level builds a new
                        // set.
                        DestroyButtons();
                        EnterLevel();
                    }
                }
            });
        });
    }

    /// <summary>
    /// 调整未点击的词条选项按钮的位置
    /// </summary>
    private void AdjustPositionOfRestButtons(GameObject selectedButton)
    {
        // Buttons above the chosen one slide down one slot, so the gap closes at the top.
        if(isRestButtonsPositionAdjusted)
        {
            return;
        }
        isRestButtonsPositionAdjusted = true;

        Sequence seq = DOTween.Sequence();

        Tweener tweener;
        float duration = 0.25f;
        // Example with five buttons and index 2 chosen: buttons 0 and 1 each move down by height +
        // edgeVertical, 150 in the AddButtons example, and the list becomes buttons 0, 1, 3, 4.
        for (int i = 0; i < Common.countPhraseOptionButton; i++)
        {
            if (i != selectedButton.GetComponent<OptionButton>().index)
            {
                continue;
            }

            float height = optionButtons[0].GetComponent<RectTransform>().rect.height;
            for (int j = 0; j < selectedButton.GetComponent<OptionButton>().index; j++)
            {
                float positionY = optionButtons[j].transform.position.y - (height + edgeVertical);
                tweener = optionButtons[j].GetComponent<RectTransform>().DOMoveY(positionY, duration, false);
                seq.Insert(0f, tweener);
            }
            // Removed from the list inside the loop; the loop still stops at
            // Common.countPhraseOptionButton, and the index check above skips every other slot.
            optionButtons.Remove(selectedButton);
        }

        // Indices are renumbered at once, so they match optionButtons before the slide has
        // finished.
        UpdateButtonIndex();

        // Positions are re-recorded only after the slide ends, so the shake origins match the new
        // slots; button texts lose any appended translation.
        seq.OnComplete(() =>
        {
            isRestButtonsPositionAdjusted = false;
            UpdatePositions();
            ResetButtonTexts();
        });
    }

    private void UpdateButtonIndex()
    {
        for (int i = 0; i < optionButtons.Count; i++)
        {
            optionButtons[i].GetComponent<OptionButton>().index = i;
        }
    }


    private void UpdatePositions()
    {
        positionsOptionButton.Clear();
        for (int i = 0; i < optionButtons.Count; i++)
        {
            positionsOptionButton.Add(optionButtons[i].transform.position);
        }
    }

    private void ResetButtonTexts()
    {
        for (int i = 0; i < optionButtons.Count; i++)
        {
            string wordName = optionButtons[i].gameObject.GetComponent<OptionButton>().word;
            optionButtons[i].gameObject.GetComponentInChildren<Text>().text = wordName;
        }
    }

    /// <summary>
    /// 销毁词条选项按钮
    /// </summary>
    private void DestroyButtons()
    {
        // Destroys the buttons still in the list; a chosen button has already been removed from it
        // and only deactivated.
        for (int i = 0; i < optionButtons.Count; i++)
        {
            Destroy(optionButtons[i]);
        }
        optionButtons.Clear();
    }

    /// <summary>
    /// 保存并提交最好分数
    /// </summary>
    /// <param name="milliseconds"></param>
    private void SaveAndSubmitBestCompetitionTime(double milliseconds)
    {
        // PlayerPrefs.GetFloat returns 0 for a missing key, so 0 means no record yet; lower times
        // are better: a stored 95000 is replaced by 90000. The value is kept as a float.
        float bestTime = PlayerPrefs.GetFloat("BestTime" + degreeIndex);

        if (bestTime == 0 || milliseconds < bestTime)
        {
            PlayerPrefs.SetFloat("BestTime" + degreeIndex, (float)milliseconds);
            SubmitBestCompetitionTime();
        }
    }

    /// <summary>
    /// 上传最好分数
    /// </summary>
    private void SubmitBestCompetitionTime()
    {
        // Submitting is skipped when there is no stored user id; the time sent is the float just
        // stored.
        string userId = PlayerPrefs.GetString("UserId");
        if (userId == string.Empty)
        {
            return;
        }
        double milliseconds = PlayerPrefs.GetFloat("BestTime" + degreeIndex);
        gameManager.GetComponent<Network>().SubmitPhraseCompetitionToServer(degreeIndex, userId, milliseconds);
    }

    public void OnRankingClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        // Pauses the game, including the countdown, before the ranking panel opens; displayFrom
        // lets that panel return here.
        pause = true;
        pauseButton.GetComponentInChildren<Text>().text = "继 续";
        Pause();
        CompetitionRanking competitionRanking = gameManager.competitionRankingPanel.GetComponent<CompetitionRanking>();
        competitionRanking.gameManager = gameManager;
        competitionRanking.degreeIndex = degreeIndex;
        competitionRanking.displayFrom = "PhraseCompetition";
        competitionRanking.PlayInAnimation();
    }

    public void HideOptionButtons()
    {
        for (int i = 0; i < optionButtons.Count; i++)
        {
            optionButtons[i].SetActive(false);
        }
    }

    public void ShowOptionButtons()
    {
        for (int i = 0; i < optionButtons.Count; i++)
        {
            optionButtons[i].SetActive(true);
        }
    }

    public void OnPauseClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        // Toggles between Pause and Resume based on the pause flag.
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
    /// Hides the texts and countdown behind the pause image, so the question cannot be read while
    /// the timer is stopped.
    /// </summary>
    public void Pause()
    {
        translationText.SetActive(false);
        sentenceText.SetActive(false);

        pauseImage.SetActive(true);
        countDownText.SetActive(false);
        pause = true;
        pauseButton.GetComponentInChildren<Text>().text = "继 续";
        countDownText.GetComponent<CountDown>().PauseCountDown();
    }

    public void Resume()
    {
        translationText.SetActive(true);
        sentenceText.SetActive(true);

        pauseImage.SetActive(false);
        countDownText.SetActive(true);
        pause = false;
        pauseButton.GetComponentInChildren<Text>().text = "暂 停";
        countDownText.GetComponent<CountDown>().ResumeCountDown();
    }

    public void OnReturnClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        // Opens the quit confirmation instead of leaving at once; it gets the screen to return to.
        TipQuitCompetition tipQuitCompetition = tipQuitCompetitionPanel.GetComponent<TipQuitCompetition>();
        tipQuitCompetition.gameManager = gameManager;
        tipQuitCompetition.displayFrom = displayFrom;
        tipQuitCompetition.Show();
    }

    /// <summary>
    /// Clicks on this panel's controls are ignored while the quit confirmation is showing.
    /// </summary>
    public bool IsClickValid()
    {
        if(tipQuitCompetitionPanel.GetComponent<TipQuitCompetition>().isShowing)
        {
            return false;
        }
        return true;
    }
}
