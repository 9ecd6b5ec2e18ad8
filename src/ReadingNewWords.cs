/*
 * Shows the player's new-word list as a paged, scrollable panel and launches the three new-word
 * games from it. PlayInAnimation reloads the shared dictionary from the ProdWords text asset and
 * slides the panel in. When the slide finishes, it filters and formats the entries matching
 * newWords and builds the first page of rows. The more button appends further pages, and a letter
 * overlay offers first-letter search. The game buttons record the scene and mode on gameManager
 * before handing off to the level chooser, and OnReturnClick syncs the source panel, slides out
 * and refreshes it.
 */
using System;
using System.Text;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ReadingNewWords : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject headerText;
    public GameObject returnButton;
    public GameObject loadingTipImage;
    public GameObject itemsPanel;
    public GameObject scrollView;
    public GameObject bottomPanel;
    public GameObject moreButton;
    public GameObject moreButtonObj;
    public GameObject readingNewWordItemButton;
    public GameObject symbolGameButton;
    public GameObject wordGameButton;
    public GameObject listeningGameButton;
    public GameObject newWordsCountText;
    public GameObject searchButton;
    public GameObject searchLetterButton;
    public GameObject searchLettersImage;
    public GameObject messageText;
    public string displayFrom;
    /// <summary>
    /// Rows built so far; its Count is both the start index of the next page and the divisor used
    /// for the scroll position.
    /// </summary>
    public List<GameObject>newWordItems = new List<GameObject>();
    /// <summary>
    /// Set from outside; it drives the filter, the count label, the search letters and the lists
    /// handed to the games, and is passed by reference rather than copied here.
    /// </summary>
    public List<string> newWords;
    /// <summary>
    /// Holds entries of the form "word\nphonogram translation|count", sorted, one per dictionary
    /// record whose word is in newWords.
    /// </summary>
    private List<string> formattedNewWords = new List<string>();
    private bool dictsOut;

    // word type: Word, Symbol, Listening
    public string newWordsSelect;
    public List<GameObject> searchLetterButtons = new List<GameObject>();
    public bool isSearchImageShowing;
    /// <summary>
    /// True from the start of PlayInAnimation until its tween completes; OnReturnClick is ignored
    /// while it is set.
    /// </summary>
    private bool isPlayInAnimation;
  
    // Reading, Symbol, Novel, Joke, Course, ListeningExam
    public string readingType;
    public string novelName;

    private List<Vector2> positions = new List<Vector2>();
    Color colorWordImage = new Color(70f/255f, 129f/255f, 248f/255f, 1);

    // Use this for initialization
    void Start()
    {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Static, so every instance shares one list; ClearContainers and InitWordContainer rebuild it
    /// in place, and item rows hold a reference to this same list.
    /// </summary>
    private static List<string[]> m_Words;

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

    /// <summary>
    /// Loads the ProdWords asset and splits it into records on '#' and fields on '$'; Trim keeps
    /// outer whitespace out of the first and last record. For example, "a$b#c$d" gives
    /// [["a","b"],["c","d"]].
    /// </summary>
    void InitWordContainer()
    {        
        words.Clear();
        string nrstring = ((TextAsset) Resources.Load("ProdWords")).text;
        string[] nrfile = nrstring.Trim().Split('#');
        for (int n = 0; n < nrfile.Length; n++)
        {
            string[] nritems = nrfile[n].Split('$');
            words.Add(nritems);
        }
    }
    
    /// <summary>
    /// Keeps only the dictionary records whose word field is contained in newWords, so a new word
    /// missing from the dictionary gets no row. The Contains check makes this cost records × new
    /// words.
    /// </summary>
    void InitFormattedNewWordContainers()
    {
        this.formattedNewWords.Clear();

        int indexOfWord = Common.indexOfWord;
        int indexOfTranslation = Common.indexOfTranslation;
        int indexOfPhonogram = Common.indexOfPhonogram;
        int indexOfFrequent = Common.indexOfFrequent;

        string[] word;
        for (int i = 0; i < words.Count; i++)
        {
            word = words[i];
            var wordToAdd = word[indexOfWord];
            if (!newWords.Contains(wordToAdd))
            {
                continue;
            }
            var phonogram = word[indexOfPhonogram];
            // '|' inside the phonogram is turned into spaces because '|' is the separator between
            // the display text and the count in each formatted entry.
            phonogram = phonogram.Replace("|", " ");
            var translation = word[indexOfTranslation];
            // int.Parse throws a FormatException if this field is not an integer.
            var count = int.Parse(word[indexOfFrequent]);

            // For example, word "cat", phonogram "a|b", translation "t" and count "5" give "cat\na
            // b t|5".
            formattedNewWords.Add(wordToAdd + "\n" + phonogram + " " + translation + "|" + count);

        }
        // The default string comparer orders whole entries, which in practice means by word text,
        // since it comes first.
        formattedNewWords.Sort();
    }

    void SetTexts()
    {
        // GetHeaderText returns the empty string for a readingType it does not list.
        headerText.GetComponent<Text>().text = GetHeaderText();
        Common.SetFontSize(headerText, 0.6f);
        wordGameButton.GetComponentInChildren<Text>().text = "生词单词闯关";
        Common.SetFontSizeByPixel(wordGameButton, 53);
        listeningGameButton.GetComponentInChildren<Text>().text = "生词听力闯关";
        Common.SetFontSizeByPixel(listeningGameButton, 53);
        symbolGameButton.GetComponentInChildren<Text>().text = "生词音标闯关";
        Common.SetFontSizeByPixel(symbolGameButton, 53);       
    }

    string GetHeaderText()
    {
        string text = string.Empty;
        if (readingType == "Reading")
        {
            text = "阅读理解生词-" + Common.GetModeName(gameManager.modeReading.modeIndex).Replace(" ", string.Empty);
        }
        if (readingType == "Symbol")
        {
            text = "音标生词-" + Common.GetModeName(gameManager.modeSymbol.modeIndex).Replace(" ", string.Empty);
        }
        if (readingType == "Novel")
        {
            text = "世界名著生词";
        }
        if (readingType == "Joke")
        {
            text = "幽默生词";
        }
        if (readingType == "Course")
        {
            text = "课程生词";
        }
        if (readingType == "ListeningExam")
        {
            text = "听力真题生词";
        }
        
        return text;
    }

    /// <summary>
    /// Lays the three game buttons side by side with four equal gaps. Each button is panel width /
    /// 3.5 wide and 90% of the panel's height, so it is centred vertically. For example, a 700-wide
    /// panel gives 200-wide buttons, gaps of 25 and left insets of 25, 250 and 475, in the order
    /// symbol, word, listening.
    /// </summary>
    void SetBottomButtonsPosition()
    {
        GameObject[] buttons = new GameObject[] { symbolGameButton, wordGameButton, listeningGameButton };
        float panelWidth = bottomPanel.GetComponent<RectTransform>().rect.width;
        float panelHeight = bottomPanel.GetComponent<RectTransform>().rect.height;
        float buttonWidth = panelWidth / 3.5f;
        float buttonHeight = panelHeight * 0.9f;
        float gapWidth = (panelWidth - buttonWidth * 3) / 4;
        float gapHeight = (panelHeight - buttonHeight) / 2;
        for (int i = 0; i < buttons.Length; i++)
        {
            RectTransform r = buttons[i].GetComponent<RectTransform>();
            r.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            r.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
            r.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, gapWidth + (gapWidth + buttonWidth) * i, buttonWidth);
            r.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, gapHeight, buttonHeight);
        }
    }

    /// <summary>
    /// The order here matters. ClearContainers empties the shared list before InitWordContainer
    /// refills it, and the rows are built only in the tween callback, once the panel has arrived.
    /// </summary>
    public void PlayInAnimation()
    {
        gameManager.display = "ReadingNewWords";

        gameObject.SetActive(true);
        isPlayInAnimation = true;

        newWordsSelect = PlayerPrefs.GetString("NewWordsSelect");

        Common.PlayLoadingTipAnimation(loadingTipImage);
        gameManager.HideBannerAd();
        gameManager.FadeOutRecorder();

        SetTexts();
        SetBottomButtonsPosition();
        ClearContainers();
        InitWordContainer();

        // Starts the panel half a screen left of the origin, so the 0.3 s DOMoveX to Screen.width
        // / 2 slides it in from the left.
        Vector2 p0 = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = p0;

        {
            gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() =>
            {
                SetNewWordsCountText();

                // Always starts from the first page, because ClearContainers destroyed any earlier
                // rows.
                var startItemsIndex = 0;
                InitFormattedNewWordContainers();
                InstatiateWordItems(startItemsIndex);
                SetNewWordsScrollPosition(startItemsIndex);
                // The search button and the return button become usable only after the list
                // exists; isPlayInAnimation is cleared last.
                this.searchButton.SetActive(true);

                Common.StopLoadingTipAnimation(loadingTipImage);
                isPlayInAnimation = false;
            });
        }
    }

    public void SetNewWordsCountText()
    {
        newWordsCountText.GetComponent<Text>().text = "生词数:" + newWords.Count;
        Common.SetFontSizeByPixel(newWordsCountText, 53);
    }

    /// <summary>
    /// Builds up to Common.countMyWordsItems rows starting at index start, stopping at the end of
    /// formattedNewWords. tmpIndex ends at the last built index, or start - 1 if none were built.
    /// Row i sits height * i above the panel's bottom edge, the more button one row above the last
    /// built row, and the content is (tmpIndex + 2) rows tall but never shorter than the scroll
    /// view. For example, with start 0 and three entries, rows go at 0, h and 2h, the button at 3h,
    /// and the content is 4h.
    /// </summary>
    void InstatiateWordItems(int start)
    {
        var tmpIndex = start - 1;

        var menuPanelWebRect = itemsPanel.GetComponent<RectTransform>();
        float panelWidth = menuPanelWebRect.rect.width;
        float width = panelWidth;
        // The row height is one seventh of the panel width.
        float height = panelWidth / 7;

        int indexOfWord = Common.indexOfWord;
        int indexOfFrequent = Common.indexOfFrequent;
        for (int i = start; i < start + Common.countMyWordsItems; i++)
        {
            // The loop stops at formattedNewWords.Count, which can be fewer than newWords.Count.
            if (i > formattedNewWords.Count - 1)
            {
                break;
            }
            else
            {
                tmpIndex = tmpIndex + 1;
            }

            // Index [0] is the multi-line display text and [1] is the frequency count appended in
            // InitFormattedNewWordContainers.
            var wordToAdd = formattedNewWords[i].Split('|')[0];
            var tmpCount = int.Parse(formattedNewWords[i].Split('|')[1]);

            var tmpItem = Instantiate(readingNewWordItemButton);
            newWordItems.Add(tmpItem);
            tmpItem.transform.SetParent(this.itemsPanel.transform);
            tmpItem.SetActive(true);

            var search = tmpItem.GetComponent<ReadingNewWordItem>();
            search.gameManager = gameManager;
            search.words = words;
            search.newOptions = newWords;
            search.newWordsSelect = newWordsSelect;
            // word receives the whole text before '|', including the phonogram and translation
            // line, not just the bare word.
            search.word = wordToAdd;
            // tmpIndex + 1 equals i + 1 here, giving a 1-based row number.
            search.SetTexts(tmpIndex + 1, wordToAdd, tmpCount);
            search.SetImageColor();

            var wordRect = tmpItem.GetComponent<RectTransform>();
            wordRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            wordRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, width / 2);
            wordRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
            // This call also sets the row height to height, replacing the width / 2 set just
            // above.
            wordRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, height * i, height);
        }

        // The more button is destroyed and recreated on every page, so only one exists and it
        // always sits after the newest row.
        if (this.moreButtonObj != null)
            Destroy(this.moreButtonObj);
        moreButtonObj = Instantiate(moreButton);
        this.moreButtonObj.GetComponent<Button>().onClick.AddListener(() => { OnMoreButtonClick(this.moreButtonObj); });
        this.moreButtonObj.transform.SetParent(this.itemsPanel.transform);
        // The label reads "no more new words" once every formatted entry has a row, and otherwise
        // invites a tap to load more.
        string text = newWordItems.Count == formattedNewWords.Count ? "没有更多生词了" : "点击加载更多生词";
        this.moreButtonObj.GetComponentInChildren<Text>().text = text;
        Common.SetFontSizeByPixel(this.moreButtonObj, 53);
        var wordRect2 = this.moreButtonObj.GetComponent<RectTransform>();
        wordRect2.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        wordRect2.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        wordRect2.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, panelWidth);
        wordRect2.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, height * (tmpIndex + 1), height);

        float contentHeight = height * (tmpIndex + 2);
        float scrollHeight = scrollView.GetComponent<RectTransform>().rect.height;
        contentHeight = contentHeight < scrollHeight ? scrollHeight : contentHeight;
        this.itemsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, contentHeight);
    }

    /// <summary>
    /// The next page starts at the number of rows already built. When nothing is left, no rows are
    /// added and only the more button is rebuilt.
    /// </summary>
    void OnMoreButtonClick(GameObject go)
    {
        if (!IsClickValid())            
        {
            return;
        }

        int startIndex = 0;
        startIndex = this.newWordItems.Count;
        InstatiateWordItems(startIndex);
        SetNewWordsScrollPosition(startIndex);
    }

    public void SetNewWordsScrollPosition(int index)
    {
        // A vertical scrollbar value of 1 is the top. Subtracting index / row count scrolls to the
        // first row of the page just added; for example, index 20 of 40 rows gives just under 0.5.
        float position = 1 - 0.000001f - (float)index / (float)newWordItems.Count;
        scrollView.GetComponent<ScrollRect>().verticalScrollbar.value = position;
    }

    /// <summary>
    /// Clearing words empties the static list that existing item rows also reference.
    /// </summary>
    void ClearContainers()
    {
        words.Clear();
        DestroyNewWordItems();
    }

    void DestroyNewWordItems()
    {
        for (int i = 0; i < newWordItems.Count; i++)
        {
            Destroy(this.newWordItems[i]);
        }
        this.newWordItems.Clear();
    }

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
    /// Returns the distinct uppercase first characters of newWords in sorted order; for example,
    /// "bee", "Apple" and "ant" give A and B.
    /// </summary>
    List<char> GetFirstLetters()
    {
        var firstLetters = new List<char>();

        for (var i = 0; i < this.newWords.Count; i++)
        {
            var word = this.newWords[i];
            var firstLetter = word.ToUpper().ToCharArray()[0];
            if (!firstLetters.Contains(firstLetter))
            {
                firstLetters.Add(firstLetter);
            }
        }
        firstLetters.Sort();

        return firstLetters;
    }

    /// <summary>
    /// Lays out one button per first letter in a grid of six per row, filled upward from the bottom
    /// of the overlay. The overlay does not open when there are no new words.
    /// </summary>
    public void ShowSearchLettersImage()
    {
        var firstLetters = GetFirstLetters();

        if (firstLetters.Count == 0)
        {
            return;
        }
        
        this.searchLettersImage.SetActive(true);
        this.isSearchImageShowing = true;

        float panelWidth = gameObject.GetComponent<RectTransform>().rect.width;
        float panelHeight = gameObject.GetComponent<RectTransform>().rect.height;
        float searchButtonWidth = this.searchButton.GetComponent<RectTransform>().rect.width;

        // Each cell is (panel width - 1.2 × search button width) / 7 wide, and the gap is one
        // eighth of that. For example, with a panel of 800 and a search button of 100, cells are
        // about 97.1 wide with gaps of about 12.1.
        float tmpButtonWidth = (panelWidth - searchButtonWidth * 1.2f) / 7.0f;
        float buttonHGap = tmpButtonWidth / (5*1.6f);
        float buttonVGap = buttonHGap;
        float tmpButtonHeight =  tmpButtonWidth ;
        
	    // The outer bound Count / 6 is inclusive, and the inner break stops at the last letter;
	    // for example, 13 letters give rows of 6, 6 and 1.
	    for(int i=0; i <= firstLetters.Count/6; i++)
	    {
            for(int j=0; j < 6; j++)
		    {
                var index = i * 6 + j;
                if(index  >=  firstLetters.Count)
                {
                    break;
                }

                var tmpSearchButton = Instantiate(this.searchLetterButton);
                tmpSearchButton.transform.SetParent(this.searchLettersImage.transform);
                searchLetterButtons.Add(tmpSearchButton);
                var search = tmpSearchButton.GetComponent<SearchLetterButton>();
                search.gameManager = gameManager;
                search.parent = "ReadingNewWords";
                search.letter = firstLetters[i * 6 + j];
                search.SetLetter();
                var wordRect = tmpSearchButton.GetComponent<RectTransform>();
                wordRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, tmpButtonWidth);
                wordRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, tmpButtonHeight);
                wordRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, searchButtonWidth * 1.2f + (tmpButtonWidth + buttonHGap) * j, tmpButtonWidth);
                wordRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (buttonVGap + tmpButtonHeight) * i + (tmpButtonHeight / 5), tmpButtonHeight);
            }       
	    }

        var panelRect = searchLettersImage.GetComponent<RectTransform>();
        // For example, 13 buttons give (13 - 1) / 6 = 2, so the overlay is three rows tall plus a
        // bottom margin of one fifth of a cell.
        int lineNumber = (searchLetterButtons.Count - 1) / 6;
        float contentHeight = (tmpButtonHeight + buttonVGap) * (lineNumber + 1) + (tmpButtonHeight / 5);
        panelRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, contentHeight);
        panelRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, gameObject.GetComponent<RectTransform>().rect.width);
        panelRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, panelHeight - this.searchButton.transform.position.y - searchButtonWidth, contentHeight);
    }

    /// <summary>
    /// Destroying the letter buttons means the next show rebuilds them from the current newWords,
    /// and the row count in ShowSearchLettersImage counts only fresh buttons.
    /// </summary>
    public void HideSearchLettersImage()
    {
        this.searchLettersImage.SetActive(false);
        this.isSearchImageShowing = false;
        ClearSearchLetterButtons();
    }

    public void ClearSearchLetterButtons()
    {
        for (int i = 0; i < searchLetterButtons.Count; i++)
        {
            Destroy(this.searchLetterButtons[i]);
        }
        this.searchLetterButtons.Clear();
    }

    /// <summary>
    /// While the letter overlay is open, a tap only closes it. An empty list shows a message
    /// instead of starting a game.
    /// </summary>
    public void OnWordGameClick()
    {
        Common.PlaySoundAudio("button_click");

        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }
        
        if(newWords.Count == 0)
        {
            string message = "生词本没有生词，请添加生词。";
            Common.ShowMessage(messageText, message, 0.6f, 3);
            return;
        }
        
        gameObject.SetActive(false);

        var scene = gameManager.scene;
        // The "NewWords" suffix is appended only once, and the Reading test uses the scene value
        // read before the append.
        if (!scene.Contains("NewWords"))
        {
            gameManager.scene = scene + "NewWords";
        }
        if (!scene.Contains("Reading"))
        {
            // Outside a Reading scene, the word mode index becomes 999 before the mode is created
            // in EnterNewWordsGame.
            gameManager.modeIndex = 999;
        }

        newWordsSelect = "Word";
        EnterNewWordsGame();
    }

    /// <summary>
    /// Same flow as OnWordGameClick, but it sets the listening mode index and selects the listening
    /// game.
    /// </summary>
    public void OnListeningGameClick()
    {
        Common.PlaySoundAudio("button_click");

        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        if (newWords.Count == 0)
        {            
            string message = "生词本没有生词，请添加生词。";
            Common.ShowMessage(messageText, message, 0.6f, 3);
            return;
        }

        gameObject.SetActive(false);

        var scene = gameManager.scene;
        if (!scene.Contains("NewWords"))
        {
            gameManager.scene = scene + "NewWords";
        }
        if (!scene.Contains("Reading"))
        {
            gameManager.modeListeningIndex = 999;
        }

        newWordsSelect = "Listening";
        EnterNewWordsGame();
    }

    /// <summary>
    /// Same flow as OnWordGameClick, but it sets the symbol game mode index and selects the symbol
    /// game.
    /// </summary>
    public void OnSymbolGameClick()
    {
        Common.PlaySoundAudio("button_click");

        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        if (newWords.Count == 0)
        {
            string message = "生词本没有生词，请添加生词。";
            Common.ShowMessage(messageText, message, 0.6f, 3);
            return;
        }

        gameObject.SetActive(false);

        var scene = gameManager.scene;
        if (!scene.Contains("NewWords"))
        {
            gameManager.scene = scene + "NewWords";
        }
        if (!scene.Contains("Reading"))
        {
            gameManager.modeSymbolGameIndex = 999;
        }

        newWordsSelect = "Symbol";
        EnterNewWordsGame();
    }

    /// <summary>
    /// Clears the state of every existing mode first. It then creates the selected mode if it does
    /// not yet exist, using the index the click handler just set, gives it newWords, groups the
    /// words randomly and opens the level chooser.
    /// </summary>
    void EnterNewWordsGame()
    {
        gameManager.newWordsType = newWordsSelect;

        if (gameManager.mode != null)
            gameManager.mode.ClearOnReturn();
        if (gameManager.modeNewWords != null)
            gameManager.modeNewWords.ClearOnReturn();
        if (gameManager.modeListeningNewWords != null)
            gameManager.modeListeningNewWords.ClearOnReturn();
        if (gameManager.modeSymbolGameNewWords != null)
            gameManager.modeSymbolGameNewWords.ClearOnReturn();

        if (newWordsSelect == "Word")
        {
            if (gameManager.modeNewWords == null)
            {
                gameManager.InitModeNewWords(gameManager.modeIndex);
            }
            gameManager.modeNewWords.newWords = newWords;
            gameManager.modeNewWords.RandomGroupNewWords();

            NewWordsChooseLevel(gameManager.modeNewWords);
        }
        else if(newWordsSelect == "Listening")
        {
            if (gameManager.modeListeningNewWords == null)
            {
                gameManager.InitModeListeningNewWords(gameManager.modeListeningIndex);
            }
            gameManager.modeListeningNewWords.newWords = newWords;
            gameManager.modeListeningNewWords.RandomGroupNewWords();

            NewWordsChooseLevel(gameManager.modeListeningNewWords);
        }
        else if (newWordsSelect == "Symbol")
        {
            // The symbol type is set to "Game" before the symbol mode is created or used.
            gameManager.symbolType = "Game";

            if (gameManager.modeSymbolGameNewWords == null)
            {
                gameManager.InitModeSymbolGameNewWords(gameManager.modeSymbolGameIndex);
            }
            gameManager.modeSymbolGameNewWords.newWords = newWords;
            gameManager.modeSymbolGameNewWords.SetNewWordsRemain();
            // The symbol game needs words left over after SetNewWordsRemain; if none remain, the
            // level panel never opens and this screen is shown again.
            if (gameManager.modeSymbolGameNewWords.newWordsRemain.Count == 0)
            {
                // Re-shows this panel, which the click handler had already hidden, so the message
                // is visible.
                gameObject.SetActive(true);
                string message = "生词音标不能随机组合，请添加更多生词。";
                Common.ShowMessage(messageText, message, 0.6f, 3);
                return;
            }
            gameManager.modeSymbolGameNewWords.RandomGroupNewWords();
           
            NewWordsChooseLevel(gameManager.modeSymbolGameNewWords);
           
        }
    }

    /// <summary>
    /// Configures the shared level chooser panel so that it returns to this screen. PlayInAnimation
    /// runs last, after all of its fields are set.
    /// </summary>
    void NewWordsChooseLevel(Mode mode)
    {
        gameManager.newWordsType = newWordsSelect;
        gameManager.newWordsLevelChoosePanel.SetActive(true);
        NewWordsLevelChoose newWords = gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>();
        newWords.gameManager = gameManager;
        newWords.displayFrom = "ReadingNewWords";
        newWords.newWordsSelect = newWordsSelect;
        newWords.mode = mode;
        newWords.PlayInAnimation();
    }

    /// <summary>
    /// Lets any guarded button close the letter overlay on its first tap instead of acting.
    /// </summary>
    public bool IsClickValid()
    {
        // 返回键收起字母列表
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return false;
        }

        return true;
    }
    /// <summary>
    /// Ignored while the slide-in is running. Rows and the more button are destroyed before
    /// leaving.
    /// </summary>
    public void OnReturnClick()
    {
        if(isPlayInAnimation)
        {
            return;
        }

        if (!IsClickValid())
        {
            return;
        }

        ClearContainers();
        if (moreButtonObj != null)
            Destroy(moreButtonObj);

        // The "NewWords" suffix stays on the scene when the list was opened from the welcome
        // screen.
        if(!gameManager.isNewWordsFromWelcome)
        {
            gameManager.scene = gameManager.scene.Replace("NewWords", string.Empty);
        }

        gameManager.display = displayFrom;

        // SyncNewWords runs right away for every scene name contained in the scene, and the Joke
        // scene uses the reading panel.
        if (gameManager.scene.Contains("Reading"))
        {
            gameManager.readingPanel.GetComponent<Reading>().SyncNewWords(); 
        }
        if (gameManager.scene.Contains("Novel"))
        {
            gameManager.novelReadingPanel.GetComponent<NovelReading>().SyncNewWords();
        }
        if (gameManager.scene.Contains("Joke"))
        {
            gameManager.readingPanel.GetComponent<Reading>().SyncNewWords();
        }
        if (gameManager.scene.Contains("Course"))
        {
            gameManager.coursePanel.GetComponent<Course>().SyncNewWords();
        }
        if (gameManager.scene.Contains("ListeningExam"))
        {
            gameManager.listeningExamPanel.GetComponent<ListeningExam>().SyncNewWords();
        }

        {
            transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
            {
                gameObject.SetActive(false);
                // Refresh, unlike the sync, needs the scene to equal the name exactly, so it runs
                // only after the suffix was removed or was never added.
                if (gameManager.scene == "Reading")
                {
                    gameManager.readingPanel.GetComponent<Reading>().Refresh();
                }
                if (gameManager.scene == "Joke")
                {
                    gameManager.readingPanel.GetComponent<Reading>().Refresh();
                }
                if (gameManager.scene == "Novel")
                {
                    gameManager.novelReadingPanel.GetComponent<NovelReading>().Refresh();
                }
                if (gameManager.scene == "Course")
                {
                    gameManager.coursePanel.GetComponent<Course>().Refresh();
                }
                if (gameManager.scene == "ListeningExam")
                {
                    gameManager.listeningExamPanel.GetComponent<ListeningExam>().Refresh();
                }
                
                // When the list was opened from a word pass screen, its new-word count and
                // passed-word buttons are redrawn, since the list may have changed.
                if (displayFrom == "Game" 
                    || displayFrom == "GameNewWords" 
                    || displayFrom == "Word" 
                    || displayFrom == "WordNewWords" 
                    || displayFrom == "Listening"
                    || displayFrom == "ListeningNewWords")
                {
                    gameManager.wordPassPanel.GetComponent<WordPass>().SetNewWordsCountText();
                    gameManager.wordPassPanel.GetComponent<WordPass>().RefreshPassedWordButton();
                }
            });
        }
    }
}
