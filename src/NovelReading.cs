/*
 * Runs the novel reading screen. It loads a novel's English and translated paragraphs from a
 * Resources text asset and splits the current chapter into sections by accumulated character
 * length. It renders the chosen section as rich text, with the saved new words wrapped in colour
 * tags. PlayInAnimation slides the panel in and then loads the data and calls EnterChapter, which
 * calls EnterSection; the navigation handlers change the chapter and section numbers and re-enter.
 * The string `option` selects one of four tabs (English, Translation, NewWords, Note). Word lists,
 * paragraph lists and the word-mapping dictionary live in static fields behind lazily-creating
 * properties, and ClearContainers empties them on return.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inspector-assigned GameObjects below are read only through GetComponent and SetActive calls
/// with no null checks, so every reference must be wired before PlayInAnimation runs.
/// </summary>
public class NovelReading : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject headerPanel;
    public GameObject englishScrollView;
    public GameObject headerText;
    public GameObject languageSwithButton;
    public GameObject returnButton;
    public GameObject englishText;
    public GameObject lastChapterButton;
    public GameObject nextChapterButton;
    public GameObject lastSectionButton;
    public GameObject nextSectionButton;
    public GameObject novelWordItemButton;
    public GameObject bottomPanel;
    public GameObject newWordsBottomPanel;
    public GameObject symbolGameButton;
    public GameObject wordGameButton;
    public GameObject listeningGameButton;
    public GameObject messageText;
    public GameObject newWordsScrollView;
    public GameObject newWordsImage;
    public GameObject newWordsBookButton;
    public GameObject settingsButton;
    public GameObject searchButton;
    public GameObject searchLetterButton;
    public GameObject searchLettersImage;
    public GameObject optionPanel;
    public GameObject englishButton;
    public GameObject translationButton;
    public GameObject traslationButton;
    public GameObject translationScrollView;
    public GameObject translationText;
    public GameObject newWordsButton;
    public GameObject noteScrollView;
    public GameObject noteText;
    public GameObject noteButton;
    public GameObject noteInputPanel;
    public GameObject noteInputField;
    public GameObject allNoteButton;
    public GameObject noteSyncButton;
    public GameObject noteEditButton;

    /// <summary>
    /// Suffix of the Resources asset name ("ProdNovel" + name) and of the PlayerPrefs note key
    /// ("NovelNote" + name), so one note is stored per novel, not per section.
    /// </summary>
    public string currentNovelName;
    /// <summary>
    /// Rich-text body of the current section in English only; SetEnglishText writes highlight tags
    /// back into it through a ref parameter.
    /// </summary>
    public string currentSectionEnglish;
    public string currentSectionTranslation;
    /// <summary>
    /// Interleaved English and translation for the current section, used when the language switch
    /// is not "English".
    /// </summary>
    public string currentSectionEnglishWithTranslation;

    /// <summary>
    /// Identifier written to gameManager.display and handed to other panels as their displayFrom,
    /// so they can tell which screen opened them.
    /// </summary>
    string display = "NovelReading";
    /// <summary>
    /// Captured by InitTransforms once the slide-in tween has finished.
    /// </summary>
    Vector2 positionEnglishScrollView;
    Vector2 positionTranslationScrollView;
    Vector2 positionNewWordsScrollView;
    /// <summary>
    /// Chapter number matched against the leading number of each English paragraph line; this class
    /// does not set it before PlayInAnimation, so it must already hold the chapter to open.
    /// </summary>
    public int currentChapterIndex;
    /// <summary>
    /// One-based; section n covers paragraph indexes from paragraphIndexesSectionsStart[n-1] up to
    /// paragraphIndexesSectionsStart[n].
    /// </summary>
    public int currentSectionIndex;
    int maxChapterIndex; //最大章节数
    int countInTranslation = 0; // 获取过译文标记 防止每次点击译文时重复加载文本信息
    int countInNote = 0; // 获取过Note标记 防止每次点击（记笔记）时重复加载文本信息
    /// <summary>
    /// One of "English", "Translation", "NewWords" or "Note"; SetOptionButtons and
    /// SetScrollViewsVisibility read it to colour the tabs and show the matching scroll view.
    /// </summary>
    string option;
    /// <summary>
    /// Set by OnNoteEditClick so that the next end-of-edit replaces the whole note instead of
    /// appending to it.
    /// </summary>
    bool isNoteInEdit;
    /// <summary>
    /// Together with isNoteEdited this decides whether SyncNote() sends the note when the reader
    /// leaves the screen.
    /// </summary>
    bool isNoteSynced;
    bool isNoteEdited;
    /// <summary>
    /// While true, most button handlers only close the letter overlay and return.
    /// </summary>
    public bool isSearchImageShowing;
    /// <summary>
    /// "Word", "Listening" or "Symbol"; chosen by the three game buttons and read by
    /// EnterNewWordsGame.
    /// </summary>
    string newWordsSelect;
    /// <summary>
    /// Kept in a field so SyncNewWordsCallback can store exactly the string that was posted, even
    /// after ClearContainers has discarded newWords.
    /// </summary>
    string newWordsString;
    /// <summary>
    /// Screen name restored into gameManager.display when OnReturnClick leaves.
    /// </summary>
    public string displayFrom;

    /// <summary>
    /// Word buttons built by InstatiateWordItems; the navigation handlers destroy them so the
    /// NewWords tab rebuilds them for the new section.
    /// </summary>
    public List<GameObject> wordItems = new List<GameObject>();
    public List<GameObject> searchLetterButtons = new List<GameObject>();

    /// <summary>
    /// Set in PlayInAnimation and sent with the play-time statistic in OnReturnClick.
    /// </summary>
    public DateTime startTime;

    /// <summary>
    /// Shared builder used only by MarkNewWordsEnglish, which empties it first; the other methods
    /// declare their own local builders with the same name.
    /// </summary>
    StringBuilder sb = new StringBuilder();

    /// <summary>
    /// The backing fields are static, so their contents outlive a single visit and are shared by
    /// any NovelReading instance until ClearContainers empties or nulls them.
    /// </summary>
    private static List<string[]> m_Words;
    private static List<string> m_WordNames;
    private static List<string> m_EnglishParagraphs;
    private static List<string> m_TranslationParagraphs;
    /// <summary>
    /// Positions in englishParagraphs, in file order, of the paragraphs whose chapter number equals
    /// currentChapterIndex.
    /// </summary>
    private static List<int> m_ParagraphIndexesCurrentChapter;
    /// <summary>
    /// Section boundaries as positions in englishParagraphs; there is one more entry than there are
    /// sections.
    /// </summary>
    private static List<int> m_ParagraphIndexesSectionsStart;
    /// <summary>
    /// Filled per section by InitWordsCurrentSection with the section's distinct dictionary words,
    /// sorted.
    /// </summary>
    private static List<string> m_WordsCurrentChapter;
    /// <summary>
    /// Maps a character offset in the rendered text to the length of the new word matched there;
    /// one entry per offset.
    /// </summary>
    Dictionary<int, int> dictNewWordsPosition = new Dictionary<int, int>();
    List<int> positionsNewWords = new List<int>();
    private static List<string> m_NewWords;
    private static Dictionary<string, string> m_DictOriginWords;

    /// <summary>
    /// Each list property creates its backing list on first access, so callers can Clear or Add
    /// without a null check.
    /// </summary>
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

    public List<string> wordNames
    {
        get
        {
            if (m_WordNames == null)
            {
                m_WordNames = new List<string>();
            }
            return m_WordNames;
        }
    }


    public List<string> englishParagraphs
    {
        get
        {
            if (m_EnglishParagraphs == null)
            {
                m_EnglishParagraphs = new List<string>();
            }
            return m_EnglishParagraphs;
        }
    }

    public List<string> translationParagraphs
    {
        get
        {
            if (m_TranslationParagraphs == null)
            {
                m_TranslationParagraphs = new List<string>();
            }
            return m_TranslationParagraphs;
        }
    }

    public List<int> paragraphIndexesCurrentChapter
    {
        get
        {
            if (m_ParagraphIndexesCurrentChapter == null)
            {
                m_ParagraphIndexesCurrentChapter = new List<int>();
            }
            return m_ParagraphIndexesCurrentChapter;
        }
    }

    public List<int> paragraphIndexesSectionsStart
    {
        get
        {
            if (m_ParagraphIndexesSectionsStart == null)
            {
                m_ParagraphIndexesSectionsStart = new List<int>();
            }
            return m_ParagraphIndexesSectionsStart;
        }
    }

    public List<string> wordsCurrentChapter
    {
        get
        {
            if (m_WordsCurrentChapter == null)
            {
                m_WordsCurrentChapter = new List<string>();
            }
            return m_WordsCurrentChapter;
        }
    }

    /// <summary>
    /// Maps the text to the left of '-' in each '|'-separated entry to the word on its right. An
    /// entry "running-run" gives key "running" and value "run". It is kept only when the right side
    /// is in gameManager.wordsTotal and the key is not already present, so the first entry for a
    /// key wins. The first access needs gameManager to be assigned.
    /// </summary>
    public Dictionary<string, string> dictOriginWords
    {
        get
        {
            if (m_DictOriginWords == null)
            {
                // The field is assigned before the loop because the loop reads the property again;
                // with the field still null, each read would start loading again.
                m_DictOriginWords = new Dictionary<string, string>();

                TextAsset bindata = Resources.Load("OriginWords/OriginWordsNovel") as TextAsset;
                string content = bindata.text;
                // Blank pieces, such as the one after a trailing '|', are skipped below; a
                // non-blank piece without '-' makes Split('-')[1] throw.
                string[] originWordItems = content.Trim().Split('|');

                for (int i = 0; i < originWordItems.Length; i++)
                {
                    if (originWordItems[i].Trim() == string.Empty)
                    {
                        continue;
                    }
                    string originWord = originWordItems[i].Split('-')[0].Trim(); // 单词原始值
                    string word = originWordItems[i].Split('-')[1].Trim(); // 单词
                    if (!gameManager.wordsTotal.Contains(word) || dictOriginWords.ContainsKey(originWord))
                    {
                        continue;
                    }

                    dictOriginWords.Add(originWord, word);
                }
            }

            return m_DictOriginWords;
        }
        // ClearContainers assigns null here so the next read reloads the asset.
        set
        {
            m_DictOriginWords = value;
        }
    }

    /// <summary>
    /// Loaded once from the '|'-separated PlayerPrefs value "NewWordsNovel", skipping empty pieces
    /// and then sorted; the same list instance is handed to word items, the new words book and the
    /// games, so their edits show up here.
    /// </summary>
    public List<string> newWords
    {
        get
        {
            if (m_NewWords == null)
            {
                m_NewWords = new List<string>();
                string newWordsString = PlayerPrefs.GetString("NewWordsNovel");
                if (newWordsString != string.Empty)
                {
                    string[] newWordsArray = newWordsString.Split('|');
                    for (int i = 0; i < newWordsArray.Length; i++)
                    {
                        if (newWordsArray[i] == string.Empty)
                            continue;
                        m_NewWords.Add(newWordsArray[i]);
                    }
                }
                // 对生词进行排序
                m_NewWords.Sort();
            }
            return m_NewWords;
        }
        // Assigning null makes the next read reload from PlayerPrefs.
        set
        {
            m_NewWords = value;
        }
    }

    /// <summary>
    /// Builds a new array on every read, so HideUIControls creates one per loop step.
    /// </summary>
    public GameObject[] uIControls
    {
        get
        {
            return new GameObject[] { returnButton, headerText, newWordsBookButton, languageSwithButton, bottomPanel, settingsButton };
        }
    }

    /// <summary>
    /// Records in "ProdWords" are separated by '#' and their fields by '$'; wordNames receives each
    /// record's Common.indexOfWord field at the same position as the record in words, so the two
    /// lists stay index-aligned.
    /// </summary>
    public void InitWordContainers()
    {
        words.Clear();
        wordNames.Clear();

        TextAsset bindata = Resources.Load("ProdWords") as TextAsset;
        string content = bindata.text;

        string[] wordItems = content.Trim().Split('#');
        int indexOfWord = Common.indexOfWord;
        for (int i = 0; i < wordItems.Length; i++)
        {
            string[] wordItem = wordItems[i].Split('$');
            words.Add(wordItem);
            string word = wordItem[indexOfWord];
            wordNames.Add(word);
        }
    }

    /// <summary>
    /// 获取单词
    /// </summary>
    /// <param name="word"></param>
    /// <returns></returns>
    public string[] GetWordDetail(string word)
    {
        // Maps the text form to its dictionary word through dictOriginWords when possible, then
        // scans every record for an exact, case-sensitive match of that field. It returns null
        // when nothing matches, which InstatiateWordItems uses to skip the word.
        string originWord = word;
        if (dictOriginWords.ContainsKey(word))
        {
            originWord = dictOriginWords[word];
        }

        int indexOfWord = Common.indexOfWord;
        for (int i = 0; i < words.Count; i++)
        {
            string[] wordItem = words[i];
            if (originWord == wordItem[indexOfWord])
            {
                return wordItem;
            }
        }
        return null;
    }

    /// <summary>
    /// The asset holds the English lines, a '^', then the translation lines. Each English line
    /// starts with its chapter number and a space, as in "3 Once upon...". Translation line i pairs
    /// with English line i, so both blocks must have the same number of lines. maxChapterIndex ends
    /// up as the largest leading number found.
    /// </summary>
    private void InitEnglishTranslation()
    {
        maxChapterIndex = 0;

        englishParagraphs.Clear();
        translationParagraphs.Clear();

        TextAsset bindata = Resources.Load("ProdNovel" + currentNovelName) as TextAsset;
        string content = bindata.text;

        string[] Items = content.Trim().Split('^');

        string[] items = Items[0].Trim().Split('\n');
        for (int i = 0; i < items.Length; i++)
        {
            string paragraph = items[i].Trim();
            // A line without a space makes IndexOf return -1 and Substring throw, and a
            // non-numeric prefix makes int.Parse throw.
            int index = int.Parse(paragraph.Substring(0, paragraph.IndexOf(" ")));
            if (index > maxChapterIndex)
            {
                maxChapterIndex = index;
            }
            englishParagraphs.Add(paragraph);
        }

        items = Items[1].Trim().Split('\n');
        for (int i = 0; i < items.Length; i++)
        {
            translationParagraphs.Add(items[i].Trim());
        }
    }


    /// <summary>
    /// Scans currentSectionEnglish with Common.regexWord. It drops tokens shorter than three
    /// characters, excluded words and repeats. It keeps the token when it is a dictionary word, its
    /// lower-case form when that is one, or the token itself when dictOriginWords maps it (as typed
    /// or lower-cased) to a dictionary word.
    /// </summary>
    public void InitWordsCurrentSection()
    {
        wordsCurrentChapter.Clear();
        MatchCollection mc = Common.regexWord.Matches(currentSectionEnglish);
        string word;
        string originWord = string.Empty;
        for (int i = 0; i < mc.Count; i++)
        {
            word = mc[i].Value.Trim();
            if (word.Length < 3)
            {
                continue;
            }
            if (Common.wordsExcluded.Contains(word))
            {
                continue;
            }
            if (wordsCurrentChapter.Contains(word))
            {
                continue;
            }
            // The exact spelling is tried first, so "Paris" stays capitalised when the dictionary
            // has it and only falls back to "paris" otherwise.
            if (wordNames.Contains(word))
            {
                wordsCurrentChapter.Add(word);
            }
            else if (wordNames.Contains(word.ToLower()) && !wordsCurrentChapter.Contains(word.ToLower()))
            {
                wordsCurrentChapter.Add(word.ToLower());
            }
            else
            {
                originWord = string.Empty;
                if (dictOriginWords.ContainsKey(word))
                {
                    originWord = dictOriginWords[word];
                }
                else if (dictOriginWords.ContainsKey(word.ToLower()))
                {
                    originWord = dictOriginWords[word.ToLower()];
                }
                // The text form, not the mapped word, is stored; GetWordDetail performs the
                // mapping again when the word button is built.
                if (wordNames.Contains(originWord) && !wordsCurrentChapter.Contains(word))
                {
                    wordsCurrentChapter.Add(word);
                }
            }
        }
        wordsCurrentChapter.Sort();
    }

    /// <summary>
    /// 上方文字和返回按钮动画
    /// </summary>
    public void PlayHeadersInAnimation()
    {
        // SetTexts runs first so the header and switch label are correct before they slide in.
        SetTexts();
        GameObject[] controls = { returnButton, headerText, languageSwithButton };
        for (int i = 0; i < controls.Length; i++)
        {
            controls[i].SetActive(true);
            Vector2 vector2 = controls[i].transform.position;
            // Mirrors the control about the top edge: at y 1800 on a 1920-pixel screen it starts
            // at 2040, above the screen, and DOMoveY brings it back to 1800.
            controls[i].transform.position = new Vector2(vector2.x, Screen.height * 2 - vector2.y);
            controls[i].GetComponent<RectTransform>().DOMoveY(vector2.y, Common.durationGameControlsInAnimation);
        }
    }


    public void HideUIControls()
    {
        for (int i = 0; i < uIControls.Length; i++)
        {
            uIControls[i].SetActive(false);
        }
    }

    /// <summary>
    /// Must run after the slide-in has placed the panel, which is why PlayInAnimation calls it from
    /// the tween's completion callback.
    /// </summary>
    private void InitTransforms()
    {
        positionEnglishScrollView = englishScrollView.transform.position;
        positionTranslationScrollView = translationScrollView.transform.position;
        positionNewWordsScrollView = newWordsScrollView.transform.position;
    }

    /// <summary>
    /// Refreshes every label and font size; it also empties the note text and the note input field,
    /// so callers that keep a note visible must not call it after loading the note.
    /// </summary>
    public void SetTexts()
    {
        headerText.GetComponent<Text>().text = GetHeaderText();
        Common.SetFontSize(headerText, 0.56f);
        SetLanguageSwitchButtonText();
        Common.SetFontSize(languageSwithButton, 0.42f);

        wordGameButton.GetComponentInChildren<Text>().text = "生词单词闯关";
        Common.SetFontSizeByPixel(wordGameButton, 53);
        listeningGameButton.GetComponentInChildren<Text>().text = "生词听力闯关";
        Common.SetFontSizeByPixel(listeningGameButton, 53);
        symbolGameButton.GetComponentInChildren<Text>().text = "生词音标闯关";
        Common.SetFontSizeByPixel(symbolGameButton, 53);

        englishButton.GetComponentInChildren<Text>().text = "原 文";
        Common.SetFontSizeByPixel(englishButton, 55);
        translationButton.GetComponentInChildren<Text>().text = "译 文";
        Common.SetFontSizeByPixel(translationButton, 55);
        newWordsButton.GetComponentInChildren<Text>().text = "单 词";
        Common.SetFontSizeByPixel(newWordsButton, 55);
        noteButton.GetComponentInChildren<Text>().text = "笔 记";
        Common.SetFontSizeByPixel(noteButton, 55);

        allNoteButton.GetComponentInChildren<Text>().text = "全部笔记";
        Common.SetFontSizeByPixel(allNoteButton, 53);
        noteSyncButton.GetComponentInChildren<Text>().text = "同步笔记";
        Common.SetFontSizeByPixel(noteSyncButton, 53);
        noteEditButton.GetComponentInChildren<Text>().text = "编辑笔记";
        Common.SetFontSizeByPixel(noteEditButton, 53);

        noteText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSizeByPixel(noteText, 53);
        noteInputField.GetComponent<InputField>().text = string.Empty;
        Common.SetInputFieldFontSize(noteInputField, 0.2f);

        SetNewWordsBookButtonText();
    }

    /// <summary>
    /// 获取头部文本
    /// </summary>
    /// <returns></returns>
    private string GetHeaderText()
    {
        // Produces a header of the form "第 2 章 第 3 节" for chapter 2, section 3.
        return "第 " + currentChapterIndex + " 章 第 " + currentSectionIndex + " 节";
    }

    /// <summary>
    /// 设置按钮动画
    /// </summary>
    private void PlaySettingsButtonInAnimation()
    {
        settingsButton.SetActive(true);
        // Scaling from zero with Ease.OutBack gives a slight overshoot before the button settles
        // at full size.
        settingsButton.transform.localScale = new Vector2(0, 0);
        settingsButton.GetComponent<RectTransform>().DOScale(1f, 0.8f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// 底部面板动画
    /// </summary>
    private void PlayBottomPanelInAnimation()
    {
        bottomPanel.SetActive(true);
        Vector2 vector2 = bottomPanel.transform.position;
        // Starts at the mirror of its own y below the bottom edge and moves back to where the
        // layout placed it.
        bottomPanel.transform.position = new Vector2(vector2.x, -vector2.y);
        bottomPanel.GetComponent<RectTransform>().DOMove(vector2, Common.durationGameControlsInAnimation);
    }

    /// <summary>
    /// 设置语言切换按钮文本
    /// </summary>
    private void SetLanguageSwitchButtonText()
    {
        // The label names the mode a click will switch to: while the stored value is "English" it
        // offers the bilingual mode, and otherwise English only; OnLanguageSwitchClick uses the
        // same mapping.
        languageSwithButton.SetActive(true);
        string language = PlayerPrefs.GetString("NovelLanguageSwitch");
        if (language == "English")
        {
            languageSwithButton.GetComponentInChildren<Text>().text = "英/中";
        }
        else
        {
            languageSwithButton.GetComponentInChildren<Text>().text = "英";
        }
    }

    public void SetNewWordsBookButtonText()
    {
        // The count comes from the newWords property, so on the first call it also loads the list
        // from PlayerPrefs.
        newWordsBookButton.GetComponentInChildren<Text>().text = "生词本(" + newWords.Count + ")";
        Common.SetFontSize(newWordsBookButton, 0.42f);
    }

    /// <summary>
    /// 初始化option按钮
    /// </summary>
    public void InitOptionButtonPositions()
    {
        // Splits the option panel into four equal columns: a 1080-wide panel gives buttons 270
        // wide at left insets 0, 270, 540 and 810, each as tall as the panel.
        float width = optionPanel.GetComponent<RectTransform>().rect.width;
        float height = optionPanel.GetComponent<RectTransform>().rect.height;

        GameObject[] optionButtons = { englishButton, translationButton, newWordsButton, noteButton };
        float buttonWidth = width / optionButtons.Length;
        float buttonHeight = height;
        for (int i = 0; i < optionButtons.Length; i++)
        {
            GameObject optionButton = optionButtons[i];
            RectTransform rect = optionButton.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, buttonWidth * i, buttonWidth);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, buttonHeight);
        }
    }

    private void SetOptionButtons()
    {
        // In night mode the selected and unselected colours are the same, so the active tab is not
        // shown by colour.
        int indexNightMode = PlayerPrefs.GetInt("NightMode");
        Color colorClicked = indexNightMode == 1 ? Common.colorNight : Common.colorWordImage;
        Color colorUnClicked = indexNightMode == 1 ? Common.colorNight : Common.colorGray;
        if (option == "English")
        {
            englishButton.GetComponent<Image>().color = colorClicked;
            translationButton.GetComponent<Image>().color = colorUnClicked;
            newWordsButton.GetComponent<Image>().color = colorUnClicked;
            noteButton.GetComponent<Image>().color = colorUnClicked;
        }
        if (option == "Translation")
        {
            translationButton.GetComponent<Image>().color = colorClicked;
            englishButton.GetComponent<Image>().color = colorUnClicked;
            newWordsButton.GetComponent<Image>().color = colorUnClicked;
            noteButton.GetComponent<Image>().color = colorUnClicked;
        }
        if (option == "NewWords")
        {
            translationButton.GetComponent<Image>().color = colorUnClicked;
            englishButton.GetComponent<Image>().color = colorUnClicked;
            newWordsButton.GetComponent<Image>().color = colorClicked;
            noteButton.GetComponent<Image>().color = colorUnClicked;
        }
        if (option == "Note")
        {
            translationButton.GetComponent<Image>().color = colorUnClicked;
            englishButton.GetComponent<Image>().color = colorUnClicked;
            newWordsButton.GetComponent<Image>().color = colorUnClicked;
            noteButton.GetComponent<Image>().color = colorClicked;
        }
    }

    /// <summary>
    /// 设置option中滑动框可见性
    /// </summary>
    private void SetScrollViewsVisibility()
    {
        if (option == "English")
        {
            englishScrollView.SetActive(true);
            translationScrollView.SetActive(false);
            newWordsScrollView.SetActive(false);
            noteScrollView.SetActive(false);
        }
        if (option == "Translation")
        {
            englishScrollView.SetActive(false);
            translationScrollView.SetActive(true);
            newWordsScrollView.SetActive(false);
            noteScrollView.SetActive(false);
        }
        if (option == "NewWords")
        {
            englishScrollView.SetActive(false);
            translationScrollView.SetActive(false);
            newWordsScrollView.SetActive(true);
            noteScrollView.SetActive(false);
        }
        if (option == "Note")
        {
            englishScrollView.SetActive(false);
            translationScrollView.SetActive(false);
            newWordsScrollView.SetActive(false);
            noteScrollView.SetActive(true);
        }
    }

    /// <summary>
    /// 初始化小节参数
    /// </summary>
    private void InitSectionParams()
    {
        // Resetting the counters makes the next Translation or Note click in the new section load
        // its text again.
        countInTranslation = 0;
        countInNote = 0;
        // Readers on the Translation tab stay there across sections; every other tab returns to
        // English.
        option = option == "Translation" ? option : "English";
        isNoteEdited = false;
        isNoteInEdit = false;
    }

    /// <summary>
    /// 设置底部button位置
    /// </summary>
    private void SetNewWordsBottomButtonsPosition()
    {
        // Each button is 1/3.5 of the panel width, so the three take 6/7 of it and the rest is
        // shared by four equal gaps. For width 1050, buttons are 300 wide, gaps 37.5, and the left
        // insets are 37.5, 375 and 712.5; height is 90% of the panel, centred vertically.
        GameObject[] buttons = { symbolGameButton, wordGameButton, listeningGameButton };

        float width = newWordsBottomPanel.GetComponent<RectTransform>().rect.width;
        float height = newWordsBottomPanel.GetComponent<RectTransform>().rect.height;

        float buttonWidth = width / 3.5f;
        float buttonHeight = height * 0.9f;
        float leftGap = (width - buttonWidth * 3f) / 4f;
        float bottomGap = (height - buttonHeight) / 2f;

        RectTransform rect;
        for (int i = 0; i < buttons.Length; i++)
        {
            rect = buttons[i].GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, leftGap + (leftGap + buttonWidth) * i, buttonWidth);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, bottomGap, buttonHeight);
        }
    }

    public void PlayInAnimation()
    {
        // Read again in OnReturnClick to report how long the screen was used.
        startTime = DateTime.Now; // 开始使用时间

        gameManager.display = display;
        gameManager.HideBannerAd();
        gameManager.SetRecorderAlpha();
        gameManager.AdjustRecordControlsPosition();

        gameObject.SetActive(true);

        SetNewWordsBottomButtonsPosition();

        // Everything starts hidden; the header, bottom panel and settings button come back through
        // their own in-animations once the slide finishes.
        HideUIControls();
        bottomPanel.SetActive(false);
        translationScrollView.SetActive(false);
        newWordsScrollView.SetActive(false);
        newWordsBottomPanel.SetActive(false);
        noteInputPanel.SetActive(false);
        noteScrollView.SetActive(false);

        InitOptionButtonPositions();

        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
        Common.SetControlSize(settingsButton, Screen.width / 9f);

        // Places the panel one full screen to the left of centre, so DOMoveX to Screen.width / 2
        // slides it fully into view.
        Vector2 positionStart = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = positionStart;

        gameObject.GetComponent<RectTransform>().
            DOMoveX(Screen.width / 2, 0.3f)
            .OnComplete(() =>
            {
                // All loading happens only after the 0.3 second slide ends, so the paragraph and
                // word lists are not ready while the panel is still moving.
                gameManager.novelChapterSelectPanel.SetActive(false);
                
                // 初始化参数和容器
                InitTransforms();
                InitWordContainers();
                InitEnglishTranslation();

                PlayHeadersInAnimation();
                PlayBottomPanelInAnimation();
                PlaySettingsButtonInAnimation();

                EnterChapter();
            });
    }

    /// <summary>
    /// The section boundaries depend on the chapter's paragraph list, so the two Init calls must
    /// run in this order before EnterSection reads them.
    /// </summary>
    private void EnterChapter()
    {
        SetScrollViewsVisibility();
        InitParagraphIndexesCurrentChapter();
        InitParagraphIndexesSectionsStart();
        currentSectionIndex = 1;
        EnterSection();
    }

    private void EnterChapterBackward()
    {
        SetScrollViewsVisibility();
        InitParagraphIndexesCurrentChapter();
        InitParagraphIndexesSectionsStart();
        // With one more boundary than sections, Count - 1 is the last section, so stepping back
        // from a chapter's first section lands on the previous chapter's end.
        currentSectionIndex = paragraphIndexesSectionsStart.Count - 1;
        EnterSection();
    }

    /// <summary>
    /// 进入小节
    /// </summary>
    public void EnterSection()
    {
        // Empty texts are the signal ShowEnglish and ShowTranslation use to render again, so
        // clearing must come before them.
        ClearControls();

        InitSectionParams();

        // InitSectionParams runs first because SetControlsColor recolours the tabs from the
        // updated option.
        SetControlsColor();

        SetScrollViewsVisibility();
        SetCurrentSectionEnglish();
        SetCurrentSectionTranslation();
        SetCurrentSectionEnglishWithTranslation();
        // Runs after SetCurrentSectionEnglish because it scans the text that call builds.
        InitWordsCurrentSection();

        SetTexts();

        ShowEnglish();
        ShowTranslation();
    }

    /// <summary>
    /// Night mode is the PlayerPrefs integer "NightMode" equal to 1; any other value, including an
    /// absent key, takes the day branch.
    /// </summary>
    public void SetControlsColor()
    {
        int nightMode = PlayerPrefs.GetInt("NightMode");
        if (nightMode == 1)// 夜间
        {
            headerPanel.GetComponent<Image>().color = Common.colorNight;

            // 背景设为黑色
            gameObject.GetComponent<Image>().color = Common.colorNight;

            englishScrollView.GetComponent<Image>().color = Common.colorNight;

            translationScrollView.GetComponent<Image>().color = Common.colorNight;

            noteScrollView.GetComponent<Image>().color = Common.colorNight;

            // 单词本背景
            newWordsImage.GetComponent<Image>().color = Common.colorNight;

            // 笔记输入表格
            noteInputField.GetComponent<Image>().color = Common.colorNight;

            // 底部背景
            bottomPanel.GetComponent<Image>().color = Common.colorNight;

            // 世界名著生词页面底部
            newWordsBottomPanel.GetComponent<Image>().color = Common.colorNight;

            allNoteButton.GetComponent<Image>().color = Common.colorNight;


            noteSyncButton.GetComponent<Image>().color = Common.colorNight;

            noteEditButton.GetComponent<Image>().color = Common.colorNight;

            // 笔记Text
            noteText.GetComponent<Text>().color = Common.colorTextWhite;

            // 笔记输入placeholder
            noteInputField.GetComponent<InputField>().placeholder.GetComponentInChildren<Text>().color = Common.colorTextWhite;

            // 笔记输入框字体
            noteInputField.GetComponent<InputField>().textComponent.GetComponent<Text>().color = Common.colorTextWhite;

            // 回退
            Common.ResetAlpha(returnButton, 0.5f);

            // 查询键
            Common.ResetAlpha(searchButton, 0.5f);
            Common.ResetTextAlpha(englishButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetTextAlpha(translationButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetTextAlpha(newWordsButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetTextAlpha(noteButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetTextAlpha(allNoteButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetTextAlpha(noteSyncButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetTextAlpha(noteEditButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetTextAlpha(noteEditButton.GetComponentInChildren<Text>(), 0.5f);

            // 查看生词本
            Common.ResetTextAlpha(newWordsBookButton.GetComponentInChildren<Text>(), 0.5f);

            // 底部生词闯关按钮

            Common.ResetTextAlpha(wordGameButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetTextAlpha(listeningGameButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetTextAlpha(symbolGameButton.GetComponentInChildren<Text>(), 0.5f);

            // 上一节、上一章等按钮
            Common.ResetAlpha(lastChapterButton, 0.35f);
            Common.ResetAlpha(nextChapterButton, 0.35f);
            Common.ResetAlpha(lastSectionButton, 0.35f);
            Common.ResetAlpha(nextSectionButton, 0.35f);

            // 第*节 第*章
            Common.ResetTextAlpha(headerText.GetComponent<Text>(), 0.5f);

            // 语言切换
            Common.ResetTextAlpha(languageSwithButton.GetComponentInChildren<Text>(), 0.5f);

            // 设置
            settingsButton.GetComponent<Image>().sprite = Resources.Load("menu1", typeof(Sprite)) as Sprite;
        }
        else
        {
            headerPanel.GetComponent<Image>().color = Common.colorWordImage;

            // 背景设为白色
            gameObject.GetComponent<Image>().color = Common.colorReadingBG;

            // 英文滑动框
            englishScrollView.GetComponent<Image>().color = Common.colorReadingBG;

            // 译文滑动框
            translationScrollView.GetComponent<Image>().color = Common.colorReadingBG;

            // 笔记滑动框
            noteScrollView.GetComponent<Image>().color = Common.colorReadingBG;

            // 单词本背景
            newWordsImage.GetComponent<Image>().color = Common.colorReadingBG;

            // 笔记输入表格
            noteInputField.GetComponent<Image>().color = Color.white;

            // 底部背景
            bottomPanel.GetComponent<Image>().color = Common.colorWordImage;

            // 世界名著生词页面底部
            newWordsBottomPanel.GetComponent<Image>().color = Common.colorWordImage;

            // 笔记全部笔记、编辑笔记
            allNoteButton.GetComponent<Image>().color = Common.colorWordImage;


            noteSyncButton.GetComponent<Image>().color = Common.colorWordImage;

            noteEditButton.GetComponent<Image>().color = Common.colorWordImage;

            // 笔记Text
            noteText.GetComponent<Text>().color = Common.colorTextBlack;

            // 笔记输入placeholder
            noteInputField.GetComponent<InputField>().placeholder.GetComponentInChildren<Text>().color = Common.colorTextBlack;

            // 笔记输入框字体
            noteInputField.GetComponent<InputField>().textComponent.GetComponent<Text>().color = Common.colorTextBlack;

            // 回退、查询键
            Common.ResetAlpha(returnButton, 1f);

            Common.ResetAlpha(searchButton, 1);

            Common.ResetTextAlpha(englishButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetTextAlpha(translationButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetTextAlpha(newWordsButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetTextAlpha(noteButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetTextAlpha(allNoteButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetTextAlpha(noteSyncButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetTextAlpha(noteEditButton.GetComponentInChildren<Text>(), 1f);

            // 查看生词本
            Common.ResetTextAlpha(newWordsBookButton.GetComponentInChildren<Text>(), 1f);

            // 底部生词闯关按钮

            Common.ResetTextAlpha(wordGameButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetTextAlpha(listeningGameButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetTextAlpha(symbolGameButton.GetComponentInChildren<Text>(), 1f);

            // 上一节、上一章等按钮
            Common.ResetAlpha(lastChapterButton, 1);
            Common.ResetAlpha(nextChapterButton, 1);
            Common.ResetAlpha(lastSectionButton, 1);
            Common.ResetAlpha(nextSectionButton, 1);

            Common.ResetTextAlpha(headerText.GetComponent<Text>(), 1f);

            Common.ResetTextAlpha(languageSwithButton.GetComponentInChildren<Text>(), 1f);

            settingsButton.GetComponent<Image>().sprite = Resources.Load("menu", typeof(Sprite)) as Sprite;
        }

        // Tabs and word buttons are recoloured after the panel colours so they follow the same
        // mode.
        SetOptionButtons();
        SetWordItemsColor();
    }

    private void SetWordItemsColor()
    {
        for (int i = 0; i < wordItems.Count; i++)
        {
            wordItems[i].GetComponent<NovelWordItemButton>().SetImageColor();
        }
    }

    /// <summary>
    /// 初始化当前章节的段落下标列表
    /// </summary>
    private void InitParagraphIndexesCurrentChapter()
    {
        // Parses the leading number of every paragraph in the novel on each chapter change; an
        // unknown chapter number leaves the list empty, and the next method then fails on element
        // 0.
        paragraphIndexesCurrentChapter.Clear();
        for (int i = 0; i < englishParagraphs.Count; i++)
        {
            string paragraph = englishParagraphs[i].Trim();
            int index = int.Parse(paragraph.Substring(0, paragraph.IndexOf(" ")));
            if (index == currentChapterIndex)
            {
                paragraphIndexesCurrentChapter.Add(i);
            }
        }
    }

    /// <summary>
    /// 初始化当前章节的小节开始位置下标列表
    /// </summary>
    private void InitParagraphIndexesSectionsStart()
    {
        // Paragraphs are added to a running text until it grows past Common.lengthSection; the
        // paragraph that crosses the limit becomes the start of the next section. With lengths
        // 400, 300, 500, 200, 100 for paragraphs 10 to 14 and a limit of 600, the boundaries are
        // 10, 11 and 13, and 14 is added after the loop, giving sections [10], [11, 12] and [13,
        // 14].
        paragraphIndexesSectionsStart.Clear();
        int start = paragraphIndexesCurrentChapter[0];
        int end = paragraphIndexesCurrentChapter[paragraphIndexesCurrentChapter.Count - 1];

        paragraphIndexesSectionsStart.Add(start);

        // 段落文字数量是否达到标准
        StringBuilder sb = new StringBuilder();
        for (int i = start; i <= end; i++)
        {
            sb.Append(englishParagraphs[i]);

            // 已经达到小节的标准，则添加标记，然后清空文本
            if (sb.Length > Common.lengthSection)
            {
                sb.Remove(0, sb.Length);
                paragraphIndexesSectionsStart.Add(i);
            }
        }

        // 若在循环结束之后最后一个小节的起始位置小于本章结束位置,则添加结束位置
        // 若在循环结束之后最后一个小节的起始位置大于本章结束位置,则不添加结束位置
        if (paragraphIndexesSectionsStart[paragraphIndexesSectionsStart.Count - 1] < end)
        {
            paragraphIndexesSectionsStart.Add(end);
        }
    }

    /// <summary>
    /// Builds the section from the boundary pair for currentSectionIndex. Each paragraph loses its
    /// leading chapter number and gets a colour tag and a six-space indent, followed by a
    /// tab-indented number counting from 1 within the section.
    /// </summary>
    private void SetCurrentSectionEnglish()
    {
        StringBuilder sb = new StringBuilder();
        int startIndex = paragraphIndexesSectionsStart[currentSectionIndex - 1];
        int endIndex = paragraphIndexesSectionsStart[currentSectionIndex];
        int paragraphIndex = 0;
        int i;

        string paragraph = string.Empty;

        string fontName = PlayerPrefs.GetString("ReadingFont");
        if (fontName == string.Empty)
        {
            fontName = Common.fonts[0];
        }
        string fontSizeName = PlayerPrefs.GetString("FontSize");
        if (fontSizeName == string.Empty)
        {
            fontSizeName = Common.fontSizes[1];
        }
        int fontSizeEnglish = Common.GetEnglishFontSize(fontName, fontSizeName);
        string englishColor = Common.GetEnglishColor();
        string translationColor = Common.GetTranslationFontColor();
        string indexColor = Common.GetFormattedIndexFontColor();
        if (Common.IsIPhone())
        {
            fontSizeEnglish = 42;
        }

        for (i = startIndex; i < endIndex; i++)
        {
            paragraphIndex++;
            paragraph = englishParagraphs[i];
            paragraph = "<color=#" + englishColor + ">      " + paragraph.Substring(paragraph.IndexOf(" ")).Trim() + "</color>";
            string indexString = "<color=#" + indexColor + ">" + paragraphIndex + "</color>";
            sb.Append(paragraph + "\n\t\t\t\t\t\t\t\t" + indexString + "\n");
        }
        // The loop stops before the closing boundary; when that boundary is the chapter's last
        // paragraph, it is added here so the chapter's final paragraph is not dropped.
        if (i == paragraphIndexesCurrentChapter[paragraphIndexesCurrentChapter.Count - 1])
        {
            paragraphIndex++;
            paragraph = englishParagraphs[i];
            paragraph = "<color=#" + englishColor + ">      " + paragraph.Substring(paragraph.IndexOf(" ")).Trim() + "</color>";
            string indexString = "<color=#" + indexColor + ">" + paragraphIndex + "</color>";
            sb.Append(paragraph + "\n\t\t\t\t\t\t\t\t" + indexString + "\n");
        }


        currentSectionEnglish = sb.ToString();
        Common.SetFontSizeByPixel(englishText, fontSizeEnglish);
    }

    /// <summary>
    /// Mirrors SetCurrentSectionEnglish for the translation lines, which carry no chapter number,
    /// so the whole line is kept.
    /// </summary>
    private void SetCurrentSectionTranslation()
    {
        StringBuilder sb = new StringBuilder();
        int startIndex = paragraphIndexesSectionsStart[currentSectionIndex - 1];
        int endIndex = paragraphIndexesSectionsStart[currentSectionIndex];
        int paragraphIndex = 0;
        int i;

        string paragraph = string.Empty;

        string fontSizeName = PlayerPrefs.GetString("FontSize");
        if (fontSizeName == string.Empty)
        {
            fontSizeName = Common.fontSizes[1];
        }
        int fontSizeTranslation = Common.GetTranslationFontSize(fontSizeName);
        string englishColor = Common.GetEnglishColor();
        string indexColor = Common.GetFormattedIndexFontColor();

        for (i = startIndex; i < endIndex; i++)
        {
            paragraphIndex++;
            paragraph = translationParagraphs[i];
            // Every space, carriage return and line feed is removed, including those inside the
            // line, so a line "你 好" becomes "你好".
            paragraph = "    <color=#" + englishColor + ">" + paragraph.Replace("\n", string.Empty).Replace("\r", string.Empty).Replace(" ", string.Empty).Trim() + "</color>";
            string indexString = "<color=#" + indexColor + ">" + paragraphIndex + "</color>";
            sb.Append(paragraph + "\n\t\t\t\t\t\t\t\t\t" + indexString + "\n");
        }
        if (i == paragraphIndexesCurrentChapter[paragraphIndexesCurrentChapter.Count - 1])
        {
            paragraphIndex++;
            paragraph = translationParagraphs[i];
            paragraph = "    <color=#" + englishColor + ">" + paragraph.Replace("\n", string.Empty).Replace("\r", string.Empty).Replace(" ", string.Empty).Trim() + "</color>";
            string indexString = "<color=#" + indexColor + ">" + paragraphIndex + "</color>";
            sb.Append(paragraph + "\n\t\t\t\t\t\t\t\t\t" + indexString + "\n");
        }

        currentSectionTranslation = sb.ToString();
        Common.SetFontSizeByPixel(translationText, fontSizeTranslation);
    }
    /// <summary>
    /// Each paragraph is written as its English line with a second line of translation beneath it,
    /// and a blank line between pairs; no paragraph numbers are added in this mode.
    /// </summary>
    private void SetCurrentSectionEnglishWithTranslation()
    {
        StringBuilder sb = new StringBuilder();
        int startIndex = paragraphIndexesSectionsStart[currentSectionIndex - 1];
        int endIndex = paragraphIndexesSectionsStart[currentSectionIndex];

        string fontName = PlayerPrefs.GetString("ReadingFont");
        if (fontName == string.Empty)
        {
            fontName = Common.fonts[0];
        }
        string fontSizeName = PlayerPrefs.GetString("FontSize");
        if (fontSizeName == string.Empty)
        {
            fontSizeName = Common.fontSizes[1];
        }
        int fontSize = Common.GetEnglishFontSize(fontName, fontSizeName);
        if (Common.IsIPhone())
        {
            fontSize = 42;
        }
        string englishColor = Common.GetEnglishColor();
        string transationColor = Common.GetTranslationFontColor();

        int i;
        for (i = startIndex; i < endIndex; i++)
        {
            string english = englishParagraphs[i];
            string translation = translationParagraphs[i].Replace("\n", string.Empty).Replace("\r", string.Empty).Replace(" ", string.Empty).Trim();
            string paragraph = "<color=#" + englishColor + ">      " + english.Substring(english.IndexOf(" ")).Trim() + "</color>";
            string paragraphWhite = paragraph;
            paragraph = paragraphWhite + "\n<color=#" + transationColor + ">      " + translation + "</color>";
            sb.Append(paragraph + "\n\n");
        }
        if (i == paragraphIndexesCurrentChapter[paragraphIndexesCurrentChapter.Count - 1])
        {
            string english = englishParagraphs[i];
            string translation = translationParagraphs[i].Replace("\n", string.Empty).Replace("\r", string.Empty).Replace(" ", string.Empty).Trim();
            // The final paragraph gets an extra line break inside the English colour tag, which
            // adds space above the chapter's last pair.
            string paragraph = "<color=#" + englishColor + ">\n      " + english.Substring(english.IndexOf(" ")).Trim() + "</color>";
            string paragarphWhite = paragraph;
            paragraph = paragarphWhite + "\n<color=#" + transationColor + ">      " + translation + "</color>";
            sb.Append(paragraph + "\n\n");
        }

        currentSectionEnglishWithTranslation = sb.ToString();
        Common.SetFontSizeByPixel(englishText, fontSize);
    }

    /// <summary>
    /// Renders only when the text is empty, which is true right after EnterSection has called
    /// ClearControls.
    /// </summary>
    private void ShowEnglish()
    {
        string englisth = englishText.GetComponent<Text>().text;
        if (englisth == string.Empty)
        {
            SetEnglishText();
            Common.ResetScrollPosition(englishScrollView);
        }
    }

    private void SetEnglishText()
    {
        string languageSwitch = PlayerPrefs.GetString("NovelLanguageSwitch");
        // An unset switch value is treated as the bilingual mode.
        languageSwitch = languageSwitch == string.Empty ? "Both" : languageSwitch;
        if (languageSwitch == "English")
        {
            // The highlight tags are written back into the stored section string through ref, not
            // only into the displayed text.
            MarkNewWordsEnglish(ref currentSectionEnglish);
            englishText.GetComponent<Text>().text = "\n" + currentSectionEnglish;
        }
        else
        {
            MarkNewWordsEnglish(ref currentSectionEnglishWithTranslation);
            englishText.GetComponent<Text>().text = "\n" + currentSectionEnglishWithTranslation;
        }

        string fontsName = PlayerPrefs.GetString("ReadingFont");
        // The font comes from a template object returned by Common.GetFontText for the saved font
        // name.
        englishText.GetComponent<Text>().font = Common.GetFontText(fontsName).GetComponent<Text>().font;
    }

    /// <summary>
    /// Collects match positions, sorts them, and inserts tags from the last position to the first
    /// so earlier offsets stay valid. For "a cat" with a match at 2 of length 3, "&lt;/color&gt;"
    /// goes in at 5 and then the opening tag at 2; inserting the closing tag first keeps position +
    /// length correct.
    /// </summary>
    private void MarkNewWordsEnglish(ref string english)
    {

        InitDictNewWordsPosition(english);

        positionsNewWords.Clear();
        foreach (KeyValuePair<int, int> kv in dictNewWordsPosition)
        {
            positionsNewWords.Add(kv.Key);
        }
        positionsNewWords.Sort();

        int nightMode = PlayerPrefs.GetInt("NightMode");
        // Night mode uses a different red so highlights stay readable on the dark background.
        string color = nightMode == 1 ? Common.redColorStringNight : Common.redColorString;
        string colorString = "<color=" + color + ">";
        sb.Remove(0, sb.Length);
        sb.Append(english);
        for (int i = positionsNewWords.Count - 1; i >= 0; i--)
        {
            int position = positionsNewWords[i];
            int length = dictNewWordsPosition[position];
            sb.Insert(position + length, "</color>").Insert(position, colorString);
        }
        english = sb.ToString();
    }



    /// <summary>
    /// Runs one regex per new word form over the text and records the offset and length of each
    /// whole-word match. Matches with a letter right before or after them are skipped, so "cat"
    /// does not mark "catch". Because the forms arrive in descending order and an offset is kept
    /// only once, "cats" claims an offset before "cat" can.
    /// </summary>
    private void InitDictNewWordsPosition(string english)
    {
        dictNewWordsPosition.Clear();

        List<string> newWordsNotes = GetAllNewWords();

        Regex r;
        MatchCollection mc;
        for (int i = 0; i < newWordsNotes.Count; i++)
        {
            string newWord = newWordsNotes[i];
            r = new Regex(newWord);
            mc = r.Matches(english);
            for (int j = 0; j < mc.Count; j++)
            {
                int index = mc[j].Index;
                int length = mc[j].Length;
                if (index > 1)
                {
                    if (Common.IsLetter(english[index - 1]))
                    {
                        continue;
                    }
                }

                if (index + length < english.Length - 1)
                {
                    if (Common.IsLetter(english[index + length]))
                    {
                        continue;
                    }
                }
                if (!dictNewWordsPosition.ContainsKey(index))
                {
                    dictNewWordsPosition.Add(index, length);
                }


            }
        }
    }

    /// <summary>
    /// 获取所有单词
    /// </summary>
    /// <returns></returns>
    private List<string> GetAllNewWords()
    {
        // For each saved word it adds the word, the keys in dictOriginWords that map to it, its
        // first-letter-capitalised form (Common.GetWordUpperFirstLetter), and the keys mapping to
        // that form. Contains checks keep each form once.
        List<string> words = new List<string>();
        for (int i = 0; i < newWords.Count; i++)
        {
            string word = newWords[i];
            if (!words.Contains(word))
            {
                words.Add(word);
            }
            foreach (KeyValuePair<string, string> kv in dictOriginWords)
            {
                if (kv.Value == word && !words.Contains(kv.Key))
                {
                    words.Add(kv.Key);
                }
            }

            word = Common.GetWordUpperFirstLetter(word);
            if (!words.Contains(word))
            {
                words.Add(word);
            }

            foreach (KeyValuePair<string, string> kv in dictOriginWords)
            {
                if (kv.Value == word && !words.Contains(kv.Key))
                {
                    words.Add(kv.Key);
                }
            }
        }

        // Sort then Reverse gives descending order, so a longer word such as "cats" comes before
        // its prefix "cat" when both start at the same offset.
        words.Sort();
        words.Reverse();
        return words;
    }


    private void ShowTranslation()
    {
        string translation = translationText.GetComponent<Text>().text;
        if (translation == string.Empty)
        {
            SetTranslationText();
            Common.ResetScrollPosition(translationScrollView);
        }
    }

    private void SetTranslationText()
    {
        translationText.GetComponent<Text>().text = '\n' + currentSectionTranslation;
        // This fixed 48 replaces the size set by SetCurrentSectionTranslation, because it runs
        // afterwards.
        Common.SetFontSizeByPixel(translationText, 48);
    }

    #region Button响应
    /// <summary>
    /// 语言切换按钮
    /// </summary>
    public void OnLanguageSwitchClick()
    {
        // Flips the saved switch, relabels the button with the mode a further click would choose,
        // and renders the section again in the new mode.
        Common.PlaySoundAudio("button_click");
        string language = PlayerPrefs.GetString("NovelLanguageSwitch");
        if (language == "English")
        {
            PlayerPrefs.SetString("NovelLanguageSwitch", "Both");
            languageSwithButton.GetComponentInChildren<Text>().text = "英";
            gameManager.GetComponent<Network>().SubmitClickStatToServer("NovelReading_LanguageSwitchEn");
        }
        else
        {
            PlayerPrefs.SetString("NovelLanguageSwitch", "English");
            languageSwithButton.GetComponentInChildren<Text>().text = "英/中";
            gameManager.GetComponent<Network>().SubmitClickStatToServer("NovelReading_LanguageSwitchENCN");
        }
        SetEnglishText();
    }

    /// <summary>
    /// 下一节
    /// </summary>
    public void OnNextSectionClick()
    {
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("NovelReading_NextSection");

        // Non-VIP readers are stopped when the chapter number is above the stored
        // "NovelChapterLockedFrom"; GetInt yields 0 when the key is absent.
        int chapterLockedFrom = PlayerPrefs.GetInt("NovelChapterLockedFrom");
        if (!Common.IsVIP() && currentChapterIndex > chapterLockedFrom)
        {
            string userType = PlayerPrefs.GetString("UserType");
            string typeName = Common.GetUserTypeName(userType);
            string description = "当前用户类型为" + typeName + "用户，升级为会员用户可解锁所有世界名著章节。";
            ShowVIPRegister(description);
            return;
        }

        // The end of the novel is the last section (Count - 1) of chapter maxChapterIndex.
        if (currentChapterIndex == maxChapterIndex && currentSectionIndex == paragraphIndexesSectionsStart.Count - 1)
        {
            string message = "已到达本文结尾处";
            Common.ShowMessage(gameManager.messageText, message, Color.blue, 50, 3f);
            return;
        }
        // From a chapter's last section, Next moves to section 1 of the following chapter via
        // EnterChapter, which rebuilds the boundaries.
        if (currentSectionIndex >= paragraphIndexesSectionsStart.Count - 1)
        {
            currentChapterIndex++;
            ClearWordItems();
            EnterChapter();
            return;
        }
        currentSectionIndex++;
        SetTexts();
        ClearWordItems();
        ClearControls();
        EnterSection();
    }

    /// <summary>
    /// 上一节
    /// </summary>
    public void OnLastSectionClick()
    {
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("NovelReading_LastSection");

        // Chapter 1, section 1 is treated as the start of the novel; the chapter numbers are
        // assumed to begin at 1.
        if (currentChapterIndex == 1 && currentSectionIndex == 1)
        {
            string message = "已到达本文开始处";
            Common.ShowMessage(gameManager.messageText, message, Color.blue, 50, 3f);
            return;
        }
        // From section 1, Back moves to the previous chapter's last section through
        // EnterChapterBackward.
        if (currentSectionIndex == 1)
        {
            currentChapterIndex--;
            ClearWordItems();
            EnterChapterBackward();
            return;
        }
        currentSectionIndex--;
        SetTexts();
        ClearWordItems();
        ClearControls();
        EnterSection();
    }

    /// <summary>
    /// 下一章
    /// </summary>
    public void OnNextChapterClick()
    {
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("NovelReading_NextChapter");

        // Here the check is >=, so with a stored value of 3 a non-VIP reader cannot leave chapter
        // 3 with this button; with the key absent (0), every next-chapter move is blocked for
        // non-VIP readers.
        int indexNovelChapterLockedFrom = PlayerPrefs.GetInt("NovelChapterLockedFrom");
        if (!Common.IsVIP() && currentChapterIndex >= indexNovelChapterLockedFrom)
        {
            string userType = PlayerPrefs.GetString("UserType");
            string typeName = Common.GetUserTypeName(userType);
            string description = "当前用户类型为" + typeName + "用户，升级为会员用户可解锁所有世界名著章节。";
            ShowVIPRegister(description);
            return;
        }

        if (currentChapterIndex == maxChapterIndex)
        {
            string message = "已到达最后一章";
            Common.ShowMessage(gameManager.messageText, message, Color.blue, 50, 3f);
            return;
        }
        // SetTexts runs before EnterChapter resets currentSectionIndex, and EnterSection calls
        // SetTexts again afterwards, so the header ends up correct.
        currentChapterIndex++;
        SetTexts();
        ClearWordItems();
        ClearControls();
        EnterChapter();
    }

    /// <summary>
    /// 上一章
    /// </summary>
    public void OnLastChapterClick()
    {
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("NovelReading_LastChapter");
        if (currentChapterIndex == 1)
        {
            string message = "已到达第一章";
            Common.ShowMessage(gameManager.messageText, message, Color.blue, 50, 3f);
            return;
        }
        // Going back a chapter opens it at section 1, unlike OnLastSectionClick, which opens the
        // previous chapter at its last section.
        currentChapterIndex--;
        SetTexts();
        ClearWordItems();
        ClearControls();
        EnterChapter();
    }

    private void ShowVIPRegister(string description)
    {
        // The VIP panel is told it was opened from this screen, both as "NovelReading" and as this
        // panel's display name.
        VIPTipRegister tipPanel = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        tipPanel.gameManager = gameManager;
        tipPanel.from = "NovelReading";
        tipPanel.displayFrom = display;
        tipPanel.SetTexts(description, 0.19f);
        tipPanel.PlayInAnimation();
    }

    /// <summary>
    /// 原文按钮
    /// </summary>
    public void OnEnglishClick()
    {
        // While the letter overlay is open, a tab click only closes it, without switching tab.
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("NovelReading_English");

        // Clicking the active tab still plays the sound and sends the click statistic before it
        // returns.
        if (option == "English")
        {
            return;
        }
        option = "English";
        SetControlsColor();
        languageSwithButton.SetActive(true);
        newWordsBookButton.SetActive(false);

        languageSwithButton.SetActive(true);
        englishScrollView.SetActive(true);
        translationScrollView.SetActive(false);
        newWordsScrollView.SetActive(false);
        searchButton.SetActive(false);
        bottomPanel.SetActive(true);
        newWordsBottomPanel.SetActive(false);
        noteScrollView.SetActive(false);
        noteInputPanel.SetActive(false);

        PlaySettingsButtonInAnimation();

        gameManager.AdjustRecordControlsPosition();

        // The English text is rebuilt on every switch to this tab, so the language setting and any
        // new words added on other tabs are reflected.
        SetEnglishText();
    }

    /// <summary>
    /// 译文按钮
    /// </summary>
    public void OnTranslationClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("NovelReading_Translation");

        if (option == "Translation")
        {
            return;
        }
        option = "Translation";
        // The counter makes only the first Translation visit in a section call ShowTranslation;
        // InitSectionParams sets it back to 0 on each section change.
        countInTranslation++;
        SetControlsColor();
        languageSwithButton.SetActive(false);
        newWordsBookButton.SetActive(false);

        englishScrollView.SetActive(false);
        translationScrollView.SetActive(true);
        newWordsScrollView.SetActive(false);
        searchButton.SetActive(false);
        bottomPanel.SetActive(true);
        newWordsBottomPanel.SetActive(false);
        noteScrollView.SetActive(false);
        noteInputPanel.SetActive(false);

        gameManager.FadeOutRecorder();

        PlaySettingsButtonInAnimation();

        gameManager.AdjustRecordControlsPosition();

        if (countInTranslation == 1)
        {
            ShowTranslation();
        }
    }

    /// <summary>
    /// 笔记按钮
    /// </summary>
    public void OnNoteClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("NovelReading_Note");


        if (option == "Note")
        {
            return;
        }
        // The note is loaded only on the first Note visit per section, so typing shown in noteText
        // survives switching tabs within the section.
        countInNote++;
        option = "Note";
        SetControlsColor();
        languageSwithButton.SetActive(false);
        newWordsBookButton.SetActive(false);

        englishScrollView.SetActive(false);
        translationScrollView.SetActive(false);
        newWordsScrollView.SetActive(false);
        searchButton.SetActive(false);
        bottomPanel.SetActive(false);
        newWordsBottomPanel.SetActive(false);
        noteScrollView.SetActive(true);
        noteInputPanel.SetActive(true);
        settingsButton.SetActive(false);

        gameManager.FadeOutRecorder();

        if (countInNote == 1)
        {
            SetNoteText();
        }
    }

    public void SetNoteText()
    {
        // The value "norecord" is treated as having no note and shows an empty text.
        string noteString = PlayerPrefs.GetString("NovelNote" + currentNovelName);
        if (noteString != "norecord")
        {
            noteText.GetComponent<Text>().text = noteString;
        }
        else
        {
            noteText.GetComponent<Text>().text = string.Empty;
        }
        Common.ResetScrollPosition(noteScrollView);
    }

    /// <summary>
    /// Any end of edit marks the note edited and not yet synced. In edit mode the input field
    /// replaces the whole note; otherwise the input is appended on a new line, so an existing "A"
    /// plus input "B" becomes "A\nB". In both cases the result is saved to PlayerPrefs and the
    /// input field is emptied.
    /// </summary>
    public void OnNoteInputFieldEndEdit()
    {
        isNoteSynced = false;
        isNoteEdited = true;
        if (isNoteInEdit)
        {
            isNoteInEdit = false;
            string note = noteInputField.GetComponent<InputField>().text;
            noteText.GetComponent<Text>().text = note;
            noteInputField.GetComponent<InputField>().text = string.Empty;
            PlayerPrefs.SetString("NovelNote" + currentNovelName, note);
            return;
        }
        string newNote = noteInputField.GetComponent<InputField>().text;
        noteInputField.GetComponent<InputField>().text = string.Empty;
        string existNote = noteText.GetComponent<Text>().text;
        if (existNote == string.Empty)
        {
            existNote = newNote;
        }
        else
        {
            existNote = existNote + '\n' + newNote;
        }
        noteText.GetComponent<Text>().text = existNote;
        PlayerPrefs.SetString("NovelNote" + currentNovelName, existNote);
    }

    /// <summary>
    /// 编辑笔记按钮
    /// </summary>
    public void OnNoteEditClick()
    {
        gameManager.GetComponent<Network>().SubmitClickStatToServer("NovelReading_NoteEdit");
        isNoteInEdit = true;
        // Copies the current note into the input field so the reader edits the full text, which
        // OnNoteInputFieldEndEdit then saves as a replacement.
        string noteInTextCannel = noteText.GetComponent<Text>().text;
        noteInputField.GetComponent<InputField>().text = noteInTextCannel;
    }

    /// <summary>
    /// 全部笔记按钮
    /// </summary>
    public void OnAllNoteClick()
    {
    }

    /// <summary>
    /// Sends the whole note for the current novel to the server for VIP users. The note and the
    /// novel name are encoded with Common.GetFormattedParamInUrl and placed in a GET URL, and "Red"
    /// tells the callback which message colour to use.
    /// </summary>
    public void OnSyncClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("NovelReading_Sync");

        if (!Common.IsVIP())
        {
            string userType = PlayerPrefs.GetString("UserType");
            string typeName = Common.GetUserTypeName(userType);
            string description = "当前用户类型为" + typeName + "用户，升级为会员用户可同步名著笔记至云服务器。";
            ShowVIPRegister(description);
            return;
        }

        string uniqueID = PlayerPrefs.GetString("UserId");
        if (uniqueID == string.Empty)
        {
            return;
        }

        string noteContent = PlayerPrefs.GetString("NovelNote" + currentNovelName);
        if (noteContent == "norecord")
        {
            string message = "尚未输入笔记。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = "无法连接到网络，同步笔记失败，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }

        // The flag is set before the request, so a failed request is not retried by SyncNote() on
        // return.
        isNoteSynced = true;
        noteContent = Common.GetFormattedParamInUrl(noteContent);
        string url = Common.GetNovelNoteSyncUrl(uniqueID, Common.GetFormattedParamInUrl(currentNovelName), noteContent);
        gameManager.GetComponent<Network>().GetFromWWW(url, "Red", SyncNote);
    }

    /// <summary>
    /// Called from OnReturnClick; it sends the note only when it was edited since the section was
    /// entered and has not been sent since. Unlike OnSyncClick, it does not check VIP status.
    /// </summary>
    private void SyncNote()
    {
        string uniqueID = PlayerPrefs.GetString("UserId");
        if (uniqueID == string.Empty)
        {
            return;
        }

        string noteContent = PlayerPrefs.GetString("NovelNote" + currentNovelName);
        if (noteContent == "norecord")
        {
            return;
        }

        if (!isNoteEdited)
        {
            return;
        }

        if (isNoteSynced)
        {
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = "无法连接到网络，同步笔记失败，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }

        isNoteSynced = true;
        noteContent = Common.GetFormattedParamInUrl(noteContent);
        string url = Common.GetNovelNoteSyncUrl(uniqueID, Common.GetFormattedParamInUrl(currentNovelName), noteContent);
        gameManager.GetComponent<Network>().GetFromWWW(url, "Red", SyncNote);
    }

    /// <summary>
    /// Shows a confirmation only when the trimmed response is exactly "success"; any other response
    /// shows nothing.
    /// </summary>
    private void SyncNote(WWW www, string color)
    {
        string response = www.text.Trim();
        if (response == "success")
        {
            string message = "同步名著笔记成功！";
            if (color == "Red")
            {
                Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            }
            if (color == "White")
            {
                Common.ShowMessage(gameManager.messageText, message, Color.white, 50, 3f);
            }
        }
    }


    /// <summary>
    /// 生词按钮
    /// </summary>
    public void OnNewWordsClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("NovelReading_NewWords");
        if (option == "NewWords")
        {
            return;
        }
        option = "NewWords";
        SetControlsColor();
        languageSwithButton.SetActive(false);
        // Only the NewWords tab shows the new words book button and the game panel; the reading
        // bottom panel and settings button are hidden.
        newWordsBookButton.SetActive(true);

        englishScrollView.SetActive(false);
        translationScrollView.SetActive(false);
        newWordsScrollView.SetActive(true);
        bottomPanel.SetActive(false);
        newWordsBottomPanel.SetActive(true);
        noteScrollView.SetActive(false);
        noteInputPanel.SetActive(false);
        settingsButton.SetActive(false);

        gameManager.FadeOutRecorder();

        PlaySearchButtonInAnimation();

        // The word buttons are built only when the list is empty, which holds after each
        // navigation destroys them, so revisiting the tab within a section reuses them.
        if (wordItems.Count == 0)
        {
            PlayNewWordsScrollViewInAnimation();
        }
    }

    /// <summary>
    /// 单词表动画
    /// </summary>
    private void PlayNewWordsScrollViewInAnimation()
    {
        // The view starts mirrored below the screen and slides up to the horizontal centre; the
        // buttons are created only when the 0.3 second move completes.
        Vector2 vector = (Vector2)newWordsScrollView.transform.position;
        Vector2 vectorStop = new Vector2(Screen.width / 2, vector.y);
        Vector2 vectorStart = new Vector2(Screen.width / 2, -vector.y);

        newWordsScrollView.transform.position = vectorStart;
        newWordsScrollView.GetComponent<RectTransform>().DOMove(vectorStop, 0.3f).SetEase(Ease.OutSine)
        .OnComplete(() =>
        {
            InstatiateWordItems();
        });
    }

    private void PlaySearchButtonInAnimation()
    {
        searchButton.SetActive(true);
        Vector2 vector = searchButton.transform.position;
        // Starts mirrored to the left of the screen edge and slides back to its layout x in 0.5
        // seconds.
        searchButton.transform.position = new Vector2(-vector.x, vector.y);
        searchButton.GetComponent<RectTransform>().DOMoveX(vector.x, 0.5f);
    }

    /// <summary>
    /// 刷新状态
    /// </summary>
    public void Refresh()
    {
        // Updates each button's new-word marker and the book count, so changes to the shared
        // newWords list become visible.
        for (int i = 0; i < wordItems.Count; i++)
        {
            wordItems[i].GetComponent<NovelWordItemButton>().SetNewWordImage();
        }
        newWordsBookButton.GetComponentInChildren<Text>().text = string.Format("生词本({0})", newWords.Count);
    }

    /// <summary>
    /// Builds one button per section word that GetWordDetail can resolve. The buttons are stacked
    /// from the bottom of the content, each row width / 6.3 high, so a 1008-wide container gives
    /// 160-pixel rows and ten words need 1600 pixels. The content height is then set to exactly the
    /// rows created.
    /// </summary>
    private void InstatiateWordItems()
    {
        ClearWordItems();
        List<string> wordNames = wordsCurrentChapter;

        RectTransform rect;
        float buttonWidth = newWordsImage.GetComponent<RectTransform>().rect.width;
        float buttonHeight = buttonWidth;


        float containerWidth = (float)buttonWidth * 1f;

        float containerHeight = buttonWidth / 6.3f;

        int indexWord = Common.indexOfWord;
        int indexPhonogram = Common.indexOfPhonogram;
        int indexTranslation = Common.indexOfTranslation;
        int indexLevel = Common.indexOfLevel;
        int indexNo = 0;
        for (int i = 0; i < wordNames.Count; i++)
        {
            string wordName = wordNames[i];
            string wordPhonogram = string.Empty;
            string wordTranslation = string.Empty;

            string[] wordDetail = GetWordDetail(wordName);
            if (wordDetail == null)
            {
                continue;
            }

            // indexNo counts only the words that resolved, so skipped words leave no gaps in the
            // stack or in the numbering.
            indexNo++;
            wordName = wordDetail[indexWord];
            wordPhonogram = wordDetail[indexPhonogram];
            wordTranslation = wordDetail[indexTranslation];

            GameObject wordItem = Instantiate(novelWordItemButton) as GameObject;
            wordItems.Add(wordItem);
            wordItem.transform.SetParent(newWordsImage.transform);
            wordItem.SetActive(true);

            NovelWordItemButton component = wordItem.GetComponent<NovelWordItemButton>();
            component.gameManager = gameManager;
            // The button receives the same list and dictionary instances this panel holds, not
            // copies, so toggling a new word there changes newWords here.
            component.newWords = newWords;
            component.words = words;
            // Text is the headword, a newline, then phonogram and translation separated by a
            // space.
            component.word = wordName + '\n' + wordPhonogram + " " + wordTranslation;
            component.order = indexNo;
            component.SetTexts();
            component.SetImageColor();
            component.SetNewWordImage();

            //单词按钮
            rect = wordItem.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, containerWidth);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight / 2);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, containerWidth);
            // The vertical size set two lines above is replaced here; each button ends up
            // containerHeight tall.
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, containerHeight * (indexNo - 1), containerHeight);
        }

        float containerHeightActual = containerHeight * indexNo;
        float containerYScrollViewHeight = newWordsScrollView.GetComponent<RectTransform>().rect.height;
        newWordsImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, containerHeightActual);
        Common.ResetScrollPosition(newWordsScrollView);
    }

    public void SetNewWordsScrollPosition(int index)
    {
        // Converts an item index into a scrollbar value: index 5 of 20 gives 1 - 0.000001 - 0.25,
        // about 0.749999.
        float scrollValue = 1 - 0.000001f - (float)index / wordItems.Count;
        newWordsScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = scrollValue;
    }

    /// <summary>
    /// 生词本按钮
    /// </summary>
    public void OnNewWordsBookClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");
        // The new words book receives this panel's newWords list itself, so its edits show up
        // here.
        ReadingNewWords readingNewWordsPanel = gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords>();
        readingNewWordsPanel.displayFrom = display;
        readingNewWordsPanel.gameManager = gameManager;
        readingNewWordsPanel.newWords = newWords;
        readingNewWordsPanel.readingType = "Novel";
        readingNewWordsPanel.novelName = currentNovelName;
        readingNewWordsPanel.PlayInAnimation();
    }

    public void OnWordGameClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");

        // With no saved new words the game cannot start; the message is shown on this panel's own
        // messageText, not the game manager's.
        if (newWords.Count == 0)
        {
            string message = "生词本没有生词，请添加生词。";
            Common.ShowMessage(messageText, message, 0.6f, 3f);
            return;
        }

        gameManager.scene = "NovelNewWords";
        newWordsSelect = "Word";
        // All three game buttons set their mode index to 999 before EnterNewWordsGame.
        gameManager.modeIndex = 999;
        EnterNewWordsGame();
    }

    public void OnListeningGameClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");
        if (newWords.Count == 0)
        {
            string message = "生词本没有生词，请添加生词。";
            Common.ShowMessage(messageText, message, 0.6f, 3f);
            return;
        }

        gameManager.scene = "NovelNewWords";
        newWordsSelect = "Listening";
        gameManager.modeListeningIndex = 999;
        EnterNewWordsGame();
    }

    public void OnSymbolGameClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");
        if (newWords.Count == 0)
        {
            string message = "生词本没有生词，请添加生词。";
            Common.ShowMessage(messageText, message, 0.6f, 3f);
            return;
        }

        gameManager.scene = "NovelNewWords";
        newWordsSelect = "Symbol";
        gameManager.modeSymbolGameIndex = 999;
        EnterNewWordsGame();
    }

    /// <summary>
    /// Leftover state of all three new-word modes is cleared first, whichever game is chosen. The
    /// chosen mode is created only when still null, then given the shared newWords list and grouped
    /// randomly before the level picker opens.
    /// </summary>
    private void EnterNewWordsGame()
    {
        gameManager.newWordsType = newWordsSelect;

        // 清除之前页面残留，防止奖状留下的副作用
        if (gameManager.modeNewWords != null)
        {
            gameManager.modeNewWords.ClearOnReturn();
        }
        if (gameManager.modeListeningNewWords != null)
        {
            gameManager.modeListeningNewWords.ClearOnReturn();
        }
        if (gameManager.modeSymbolGameNewWords != null)
        {
            gameManager.modeSymbolGameNewWords.ClearOnReturn();
        }

        if (newWordsSelect == "Word")
        {
            if (gameManager.modeNewWords == null)
            {
                gameManager.InitModeNewWords(gameManager.modeIndex);
            }
            gameManager.modeNewWords.newWords = newWords;
            gameManager.modeNewWords.RandomGroupNewWords();

            NewWordsChooseLevel(gameManager.modeNewWords);
            return;
        }
        if (newWordsSelect == "Listening")
        {
            if (gameManager.modeListeningNewWords == null)
            {
                gameManager.InitModeListeningNewWords(gameManager.modeListeningIndex);
            }

            gameManager.modeListeningNewWords.newWords = newWords;
            gameManager.modeListeningNewWords.RandomGroupNewWords();

            NewWordsChooseLevel(gameManager.modeListeningNewWords);
            return;
        }

        if (newWordsSelect == "Symbol")
        {
            gameManager.symbolType = "Game";
            if (gameManager.modeSymbolGameNewWords == null)
            {
                gameManager.InitModeSymbolGameNewWords(gameManager.modeSymbolGameIndex);
            }
            gameManager.modeSymbolGameNewWords.words = words;
            gameManager.modeSymbolGameNewWords.newWords = newWords;
            gameManager.modeSymbolGameNewWords.SetNewWordsRemain();
            // The symbol game needs words left after SetNewWordsRemain; with none it shows a
            // message and returns before grouping.
            if (gameManager.modeSymbolGameNewWords.newWordsRemain.Count == 0)
            {
                string message = "生词音标不能随机组合，请添加更多生词。";
                Common.ShowMessage(messageText, message, 0.6f, 3f);
                return;
            }
            gameManager.modeSymbolGameNewWords.RandomGroupNewWords();

            NewWordsChooseLevel(gameManager.modeSymbolGameNewWords);
            return;
        }
    }

    /// <summary>
    /// 单词难度选择
    /// </summary>
    /// <param name="mode"></param>
    private void NewWordsChooseLevel(Mode mode)
    {
        gameManager.newWordsType = newWordsSelect;
        gameManager.newWordsLevelChoosePanel.SetActive(true);
        NewWordsLevelChoose nc = gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>();
        nc.gameManager = gameManager;
        nc.displayFrom = display;
        nc.newWordsSelect = newWordsSelect;
        nc.mode = mode;
        nc.SetLevelChooseHeaderText();
        nc.PlayInAnimation();
    }

    /// <summary>
    /// 查询按钮
    /// </summary>
    public void OnSearchClick()
    {
        if (!isSearchImageShowing)
        {
            ShowSearchLettersImage();
        }
        else
        {
            HideSearchLettersImage();
        }
    }

    /// <summary>
    /// Collects the distinct upper-case first letters of the section's words, skipping '(', in
    /// sorted order; every word here has at least three characters, so element 0 exists.
    /// </summary>
    private List<char> GetFirstLetters()
    {
        List<char> letters = new List<char>();
        List<string> levelWords = wordsCurrentChapter;
        for (int j = 0; j < levelWords.Count; j++)
        {
            string word = levelWords[j];
            char firstCharUpper = word.ToUpper().ToCharArray()[0];
            if (firstCharUpper == '(')
            {
                continue;
            }
            if (!letters.Contains(firstCharUpper))
            {
                letters.Add(firstCharUpper);
            }
        }
        letters.Sort();

        return letters;
    }

    /// <summary>
    /// 显示单词分类图片
    /// </summary>
    public void ShowSearchLettersImage()
    {
        // With no letters the overlay stays closed and isSearchImageShowing stays false.
        List<char> letters = GetFirstLetters();
        if (letters.Count == 0)
        {
            return;
        }

        searchLettersImage.SetActive(true);
        isSearchImageShowing = true;

        RectTransform rect;
        float width = gameObject.GetComponent<RectTransform>().rect.width;
        float height = gameObject.GetComponent<RectTransform>().rect.height;

        float buttonWidthSide = searchButton.GetComponent<RectTransform>().rect.width;
        // Seven button widths fit beside 1.2 search-button widths; the gap is 1/8 of a button. Six
        // letters fill each row, starting to the right of the search button, with rows stacked
        // upward from the bottom.
        float buttonWidthCentral = (width - buttonWidthSide * 1.2f) / 7f;
        float buttonGap = buttonWidthCentral / 8f;
        float leftGap = buttonGap;
        float buttonHeight = buttonWidthCentral;
        // letters.Count / 6 + 1 rows are walked and the inner check stops at the last letter: 14
        // letters give rows of 6, 6 and 2.
        for (int i = 0; i <= letters.Count / 6; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                if (i * 6 + j >= letters.Count)
                {
                    break;
                }
                GameObject button = Instantiate(searchLetterButton) as GameObject;
                button.transform.SetParent(searchLettersImage.transform);
                searchLetterButtons.Add(button);

                SearchLetterButton component = button.GetComponent<SearchLetterButton>();
                component.gameManager = gameManager;
                component.parent = display;
                component.letter = letters[i * 6 + j];
                component.SetLetter();

                rect = button.GetComponent<RectTransform>();
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidthCentral);
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (buttonWidthSide * 1.2f) + (buttonWidthCentral + leftGap) * j, buttonWidthCentral);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (leftGap + buttonHeight) * i + (buttonHeight / 5), buttonHeight);
            }
        }

        rect = searchLettersImage.GetComponent<RectTransform>();
        // Rows are counted from the buttons created, so 14 buttons give (14 - 1) / 6 = 2, meaning
        // three rows of height plus one fifth of a button as bottom padding.
        int rows = (searchLetterButtons.Count - 1) / 6;
        float imageHeight = (buttonHeight + leftGap) * (rows + 1) + (buttonHeight / 5);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, imageHeight);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, gameObject.GetComponent<RectTransform>().rect.width);
        // The bottom inset depends on the search button's screen y, so the overlay stays next to
        // wherever that button sits.
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, height - searchButton.transform.position.y - buttonWidthSide, imageHeight);
    }

    public void HideSearchLettersImage()
    {
        searchLettersImage.SetActive(false);
        isSearchImageShowing = false;
        ClearSearchLetterButtons();
    }

    /// <summary>
    /// Serialises newWords and returns early only when the result equals both the locally saved
    /// value and the last value confirmed by the server. Otherwise it saves locally and, for VIP
    /// users with a network connection, posts the list to the server.
    /// </summary>
    public void SyncNewWords()
    {
        newWordsString = Common.GetNewWordsString(newWords);

        string newWordsOld = PlayerPrefs.GetString("NewWordsNovel");

        // 若新单词与原单词不同步，则执行更新

        if (newWordsString == newWordsOld && newWordsString == PlayerPrefs.GetString("SyncedNewWordsNovel"))
        {
            return;
        }
        PlayerPrefs.SetString("NewWordsNovel", newWordsString);

        // Non-members keep the local save only.
        if (!Common.IsVIP())
        {
            return;
        }

        // 同步生词本到服务器
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }
        string url = Common.GetNewWordsSyncUrl();
        string uniqueID = PlayerPrefs.GetString("UserId");
        string action = "syncnewwordsnovel";

        WWWForm form = new WWWForm();
        form.AddField("action", action);
        form.AddField("userid", uniqueID);
        form.AddField("newwords", newWordsString);
        gameManager.GetComponent<Network>().PostFromWWW(url, form, SyncNewWordsCallback);
    }

    private void SyncNewWordsCallback(WWW www)
    {
        string response = www.text.Trim();
        if (response == "success")
        {
            // Storing the posted string as "SyncedNewWordsNovel" makes the next SyncNewWords with
            // unchanged words return early; a failed or non-"success" response leaves it
            // unchanged, so the next call posts again.
            PlayerPrefs.SetString("NewWordsNovel", newWordsString);
            PlayerPrefs.SetString("SyncedNewWordsNovel", newWordsString);

            string message = "世界名著生词本已经成功同步备份至云服务器。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
        }
    }

    /// <summary>
    /// 生词本设置
    /// </summary>
    public void OnSettingsClick()
    {
        // Ignored while the VIP panel is showing, so the settings panel cannot open over it.
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("NovelReading_Settings");
        ReadingSettings readingSettings = gameManager.readingSettingsPanel.GetComponent<ReadingSettings>();
        readingSettings.gameManager = gameManager;
        readingSettings.displayFrom = display;
        readingSettings.Show();
    }


    public void ClearSearchLetterButtons()
    {
        for (int i = 0; i < searchLetterButtons.Count; i++)
        {
            // Destroy is deferred by Unity to the end of the frame, but the list is emptied at
            // once so the next overlay starts from zero buttons.
            Destroy(searchLetterButtons[i]);
        }
        searchLetterButtons.Clear();
    }

    /// <summary>
    /// 清空UI控件
    /// </summary>
    private void ClearControls()
    {
        // Empty text tells ShowEnglish and ShowTranslation to render again and makes the next Note
        // visit reload the saved note.
        noteText.GetComponent<Text>().text = string.Empty;
        noteInputField.GetComponent<InputField>().text = string.Empty;
        englishText.GetComponent<Text>().text = string.Empty;
        translationText.GetComponent<Text>().text = string.Empty;
    }

    /// <summary>
    /// 清尽单词按钮
    /// </summary>
    public void ClearWordItems()
    {
        for (int i = 0; i < wordItems.Count; i++)
        {
            Destroy(wordItems[i]);
        }
        wordItems.Clear();
    }

    /// <summary>
    /// 清理内存
    /// </summary>
    public void ClearContainers()
    {
        // Empties the static containers so a later visit, possibly to another novel, reloads them.
        // Setting dictOriginWords and newWords to null makes their getters reload from Resources
        // and PlayerPrefs; calling Clear through the dictOriginWords property first loads the
        // dictionary if it was already null.
        words.Clear();
        wordNames.Clear();
        wordsCurrentChapter.Clear();
        englishParagraphs.Clear();
        translationParagraphs.Clear();
        paragraphIndexesCurrentChapter.Clear();
        paragraphIndexesSectionsStart.Clear();
        dictOriginWords.Clear();
        dictOriginWords = null;
        newWords.Clear();
        newWords = null;
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public void OnReturnClick()
    {
        // Back is handled in priority order: close the settings panel, close the letter overlay,
        // leave the Note tab (saving the trimmed note), leave any other non-English tab; only from
        // the English tab does it leave the screen.
        if (!IsClickValid())
        {
            return;
        }

        ReadingSettings readingSettings = gameManager.readingSettingsPanel.GetComponent<ReadingSettings>();
        if (readingSettings.isShowing)
        {
            readingSettings.Hide();
            return;
        }

        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        if (option == "Note")
        {
            // The local variable has the same name as the field, so the field is reached through
            // this.
            string noteText = this.noteText.GetComponent<Text>().text.Trim();
            PlayerPrefs.SetString("NovelNote" + currentNovelName, noteText);
            OnEnglishClick();
            return;
        }
        if (option != "English")
        {
            OnEnglishClick();
            return;
        }

        // Both syncs run before ClearContainers because they read the note, newWords and
        // dictOriginWords, which are then emptied or nulled.
        SyncNote();
        SyncNewWords();
        ClearContainers();
        ClearWordItems();
        ClearControls();
        currentSectionEnglish = string.Empty;
        currentSectionEnglishWithTranslation = string.Empty;
        currentSectionTranslation = string.Empty;
        gameManager.display = displayFrom;
        gameManager.SetRecorderAlpha();
        gameManager.AdjustRecordControlsPosition();
        gameManager.novelChapterSelectPanel.SetActive(true);

        gameManager.GetComponent<Network>().SubmitPlayTimeStatToServer(startTime, display, Common.GetFormattedParamInUrl(currentNovelName));
        // Slides the panel one full screen to the left and deactivates it only when the tween
        // completes.
        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
        {
            gameManager.HideBannerAd();
            gameObject.SetActive(false);
        });

    }

    /// <summary>
    /// Returns false while the VIP panel reports isShowing, and true otherwise.
    /// </summary>
    private bool IsClickValid()
    {
        VIPTipRegister vipPanel = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        bool vipIsShowing = vipPanel.isShowing;
        if (vipIsShowing)
        {
            return false;
        }
        return true;
    }
    #endregion

}
