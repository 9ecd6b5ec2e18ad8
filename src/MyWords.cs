/*
 * Shows the words the player has already completed in the current mode as a sliding panel. The
 * words come from a Resources text asset: records are separated by '#' and fields by '$', and only
 * words below the player's saved max level are kept, frequent ones first. PlayInAnimation slides
 * the panel in and, once the tween ends, fills pages of WordItem buttons with a trailing "more"
 * button that loads the next page. A first-letter search overlay and a fan of dictionary-choice
 * buttons also live here. The isSearchImageShowing flag links them: while the overlay is open, any
 * click guarded by IsClickValid only closes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class MyWords : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject returnButton;
    public GameObject itemsPanel;
    public GameObject wordItemButton;
    public GameObject moreButton;
    public GameObject moreButtonObj;
    public GameObject bottomPanel;
    public GameObject scrollView;
    public GameObject newWordsAddButton;
    public GameObject dictButton;
    public GameObject dictYoudaoButton;
    public GameObject dictJinshanButton;
    public GameObject dictHaiciButton;
    public GameObject dictBingButton;
    public GameObject dictCambridge;
    public GameObject dictOxfordButton;
    public GameObject loadingTipImage;
    /// <summary>
    /// Merged list in display order; each entry is "word\nphonetic translation|frequent", later
    /// split on '|' into display text and frequency flag.
    /// </summary>
    List<string> words = new List<string>();
    /// <summary>
    /// Scratch lists filled and emptied inside InitWordContainers; only words keeps data between
    /// calls.
    /// </summary>
    List<string> frequentWords = new List<string>();
    List<string> unfrequentWords = new List<string>();
    /// <summary>
    /// Every item instantiated across all loaded pages, in word order, so its Count is also the
    /// index of the next word to load.
    /// </summary>
    public List<GameObject> wordItems = new List<GameObject>();
    /// <summary>
    /// Blocks repeated more-button clicks until InstatiateWordItems finishes and clears it.
    /// </summary>
    bool isMoreClicked;
    bool dictsOut;
    public string displayFrom;
    public GameObject headerText;
    /// <summary>
    /// Set in PlayInAnimation from gameManager.scene with "NewWords" removed; "Word" and
    /// "Listening" choose the saved-level key, the new-words source and whether search is offered.
    /// </summary>
    public string completedSelect;
    public GameObject searchButton;
    public GameObject searchLetterButton;
    public GameObject searchLettersImage;
    public List<GameObject> searchLetterButtons = new List<GameObject>();
    public bool isSearchImageShowing;
    /// <summary>
    /// Layout positions of the dictionary controls, in dictControls order, used as the fan-out
    /// targets and as the collapse point (index 0).
    /// </summary>
    List<Vector2> positions = new List<Vector2>();

    void Start()
    {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Builds a new array on each read; index 0 is the toggle button and the rest are the choices,
    /// matching the indexes in positions.
    /// </summary>
    public GameObject[] dictControls
    {
        get
        {
            return new GameObject[] { dictButton, dictYoudaoButton, dictJinshanButton, dictBingButton, dictOxfordButton, dictCambridge };
        }
    }

    /// <summary>
    /// Captures positions only on the first call, so later openings keep the original layout even
    /// after the tweens have moved the controls.
    /// </summary>
    public void InitDictPositions()
    {
        if (positions.Count != 0)
        {
            return;
        }
        for (int i = 0; i < dictControls.Length; i++)
        {
            positions.Add(dictControls[i].transform.position);
        }
    }

    private void InitDictsVisibility()
    {
        for ( int i = 0; i < dictControls.Length; i++)
        {
            dictControls[i].SetActive(false);
        }
        // Only the toggle stays visible; the choices appear when ShowDictControls fans them out.
        dictControls[0].SetActive(true);
    }

    public void SetTexts()
    {
        // The header joins the scene name and the mode name, both with spaces removed.
        headerText.GetComponent<Text>().text = "已完成的" + Common.GetSceneName().Replace(" ", string.Empty) + "-" + Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty);
        Common.SetFontSize(headerText, 0.7f);
        Common.SetFontSize(newWordsAddButton, 0.5f);
    }

    private void InitWordContainers()
    {
        words.Clear();
        frequentWords.Clear();
        unfrequentWords.Clear();
        // The asset name joins "Prod", completedSelect and the degree name for the current mode.
        string fileContents = ((TextAsset)Resources.Load("Prod" + completedSelect + Common.GetDegreeName(gameManager.modeIndex))).text;
        string[] fileContentsSplit = fileContents.Trim().Split('#');
        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;
        int indexOfTranslation = Common.indexOfTranslation;
        int indexOfPhonogram = Common.indexOfPhonogram;
        int indexOfFrequent = Common.indexOfFrequent;

        // Words whose level is at or above this saved max level are skipped. If completedSelect is
        // neither "Word" nor "Listening", level stays 0 and the check below skips every record,
        // leaving words empty.
        int level = 0;
        if (completedSelect == "Word")
        {
            level = PlayerPrefs.GetInt("MaxLevel" + gameManager.modeIndex);
        }
        if (completedSelect == "Listening")
        {
            level = PlayerPrefs.GetInt("ListeningMaxLevel" + gameManager.modeListeningIndex);
        }

        for (int i = 0; i < fileContentsSplit.Length; i++)
        {
            string[] wordSplit = fileContentsSplit[i].Split('$');
            string wordName = wordSplit[indexOfWord];
            int level2 = int.Parse(wordSplit[indexOfLevel]);
            // Example: saved max level 5; a record at level 3 is kept, while level 5 or -1 is
            // skipped.
            if (level2 >= level || level2 < 0)
            {
                continue;
            }
            string p = wordSplit[indexOfPhonogram];
            // '|' is swapped for a space because the entries built below use '|' to separate the
            // display text from the frequency flag.
            p = p.Replace("|", " ");
            string translation = wordSplit[indexOfTranslation];
            int frequent = int.Parse(wordSplit[indexOfFrequent]);
            // Only a flag of exactly 1 counts as frequent; any other value goes to the unfrequent
            // list.
            if (frequent == 1)
            {
                frequentWords.Add(wordName + "\n" + p + " " + translation + "|" + frequent);
            }
            else
            {
                unfrequentWords.Add(wordName + "\n" + p + " " + translation + "|" + frequent);
            }
        }
        // Each group is sorted by its whole entry string, which begins with the word, so words
        // come out alphabetical within their group and frequent ones are listed first.
        frequentWords.Sort();
        unfrequentWords.Sort();
        words.AddRange(frequentWords);
        words.AddRange(unfrequentWords);
        frequentWords.Clear();
        unfrequentWords.Clear();
    }

    public void PlayInAnimation()
    {
        // Must run before SetTexts and InitWordContainers, which both depend on completedSelect.
        completedSelect = gameManager.scene.Replace("NewWords", string.Empty);
        Common.PlayLoadingTipAnimation(loadingTipImage);
        SetTexts();
        InitDictPositions();
        InitDictsVisibility();
        gameManager.display = "MyWords";
        gameObject.SetActive(true);
        // The panel starts one screen width to the left and slides to the centre in 0.3 s. Loading
        // waits for the tween so the slide plays while the loading tip shows.
        bottomPanel.SetActive(false);
        // 设置位置
        Vector2 position = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = position;
        // 动画播放
        gameObject.GetComponent<RectTransform>().DOMoveX((Screen.width / 2), 0.3f, false).OnComplete(() =>
        {
            // The panel behind is hidden only after this panel fully covers it.
            gameManager.mePanel.SetActive(false);
            InitWordContainers();
            // With no words nothing is instantiated, so SetScrollPosition is never reached with an
            // empty wordItems and its division stays safe.
            if (words.Count == 0)
            {
                Common.StopLoadingTipAnimation(loadingTipImage);
                return;
            }
            // 实例化单词项
            int start = 0;
            InstatiateWordItems(start);
            // 设置ScrollView的位置到顶部
            SetScrollPosition(start);
            // 控制searchButton
            if (completedSelect == "Word" || completedSelect == "Listening")
            {
                // Search is offered only for the two modes that have saved levels.
                searchButton.SetActive(true);
            } else
            {
                searchButton.SetActive(false);
            }
            // 结束等待动画
            Common.StopLoadingTipAnimation(loadingTipImage);
        });
    }

    /// <summary>
    /// Appends one page of items, starting at word index start. Each row is d = panel width / 7
    /// tall and sits d * index from the top. Example: a width of 700 gives d = 100, so word 12 sits
    /// 1200 down. The loop stops early at the end of words, leaving i equal to the number of items
    /// placed so far.
    /// </summary>
    private void InstatiateWordItems(int start)
    {
        // order counts rows from 1, so the item for word index start gets order start + 1.
        int order = start;
        // 生成单词项
        RectTransform rt;
        float w = itemsPanel.GetComponent<RectTransform>().rect.width;
        float sw = w;
        float d = w / 7;
        int i = start;
        for (; i < start + Common.countMyWordsItems; i++)
        {
            if (i > words.Count - 1)
            {
                break;
            }
            order++;
            string word = words[i].Split('|')[0];
            int frequent = int.Parse(words[i].Split('|')[1]);
            // 设置大小和位置
            GameObject wordItem = Instantiate(wordItemButton);
            wordItems.Add(wordItem);
            wordItem.transform.SetParent(itemsPanel.transform);
            wordItem.SetActive(true);
            WordItem wordItemScript = wordItem.GetComponent<WordItem>();
            wordItemScript.gameManager = gameManager;
            wordItemScript.completedSelect = completedSelect;
            // Listening uses newWordsListening indexed by modeListeningIndex minus 100; every
            // other selection uses newWords[modeIndex].
            wordItemScript.newWords = completedSelect == "Listening" ? gameManager.newWordsListening[gameManager.modeListeningIndex - 100] : gameManager.newWords[gameManager.modeIndex];
            wordItemScript.word = word;
            wordItemScript.frequent = frequent;
            wordItemScript.order = order;
            wordItemScript.SetTexts();
            wordItemScript.SetImageColor();
            wordItemScript.SetNewWordImage();
            // Each new item uses the dictionary choice saved by ResetDict.
            wordItemScript.ResetDict(PlayerPrefs.GetString("Dict"));
            rt = wordItem.GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sw);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, sw / 2);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, sw);
            // The Top inset call also sets the height to d, replacing the sw / 2 set just above.
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, d * i, d);
        }
        // 生成more button
        if (moreButtonObj != null)
        {
            // Only one more button exists at a time; it is rebuilt after every page so it always
            // sits below the last item.
            Destroy(moreButtonObj);
        }
        moreButtonObj = Instantiate(moreButton);
        // The lambda reads the moreButtonObj field when clicked, so it passes whichever button is
        // current.
        moreButtonObj.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnMoreButtonClick(moreButtonObj);
        });
        moreButtonObj.transform.SetParent(itemsPanel.transform);
        // When i reached words.Count, the text says there are no more words; otherwise it invites
        // a click to load more.
        string text = i == words.Count ? "没有更多单词了" : "点击加载更多单词";
        moreButtonObj.GetComponentInChildren<Text>().text = text;
        Common.SetFontSizeByPixel(moreButtonObj, 50);
        rt = moreButtonObj.GetComponent<RectTransform>();
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sw);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, d);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, w);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, d * i, d);
        // 设置Scrollview子组件的总高度
        float panelHeight = d * (i + 1);
        float scrollViewHeight = scrollView.GetComponent<RectTransform>().rect.height;
        // Example: d = 100 with 20 items gives 2100 (20 rows plus the button). A shorter total is
        // raised to the scroll view height so the content always fills the view.
        panelHeight = panelHeight < scrollViewHeight ? scrollViewHeight : panelHeight;
        itemsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, panelHeight);
        // more button click状态
        isMoreClicked = false;
    }

    /// <summary>
    /// Ignored while the search overlay is open or while a page is still being built. The new page
    /// begins at wordItems.Count, and the list then scrolls to it.
    /// </summary>
    public void OnMoreButtonClick(GameObject go)
    {
        if (!IsClickValid())
        {
            return;
        }
        if (isMoreClicked)
        {
            return;
        }
        isMoreClicked = true;
        Common.PlaySoundAudio("button_click");
        int start = wordItems.Count;
        InstatiateWordItems(start);
        SetScrollPosition(start);
    }

    /// <summary>
    /// The vertical scrollbar runs from 1 at the top to 0 at the bottom. Example: index 20 of 40
    /// items gives about 0.5, and index 0 gives just under 1. The caller must make sure wordItems
    /// is not empty.
    /// </summary>
    public void SetScrollPosition(int index)
    {
        float pos = (0.999999f) - ((float)index) / wordItems.Count;
        scrollView.GetComponent<ScrollRect>().verticalScrollbar.value = pos;
    }

    /// <summary>
    /// Both branches reset the new-word lists for all three modes and open the NewWordsAdd panel,
    /// differing only in the saved NewWordsSelect value. This panel is then hidden and its
    /// generated items destroyed, whichever branch ran.
    /// </summary>
    public void OnNewWordsAddClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        if (completedSelect == "Word")
        {
            gameManager.InitModeNewWords(gameManager.modeIndex);
            gameManager.InitModeListeningNewWords(gameManager.modeListeningIndex);
            gameManager.InitModePhraseNewWords(gameManager.modePhraseIndex);
            NewWordsAdd newWordsAdd = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
            newWordsAdd.gameManager = gameManager;
            newWordsAdd.displayFrom = "MyWords";
            PlayerPrefs.SetString("NewWordsSelect", "Word");
            newWordsAdd.PlayInAnimation();
        }
        if (completedSelect == "Listening")
        {
            gameManager.InitModeNewWords(gameManager.modeIndex);
            gameManager.InitModeListeningNewWords(gameManager.modeListeningIndex);
            gameManager.InitModePhraseNewWords(gameManager.modePhraseIndex);
            NewWordsAdd newWordsAdd = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
            newWordsAdd.gameManager = gameManager;
            newWordsAdd.displayFrom = "MyWords";
            PlayerPrefs.SetString("NewWordsSelect", "Listening");
            newWordsAdd.PlayInAnimation();
        }
        // 销毁曾生成的GameObject
        gameObject.SetActive(false);
        words.Clear();
        DestroyWordItems();
        if (moreButtonObj != null)
        {
            Destroy(moreButtonObj);
        }
    }

    // 搜索功能
    public void OnSearchClick()
    {
        // Not guarded by IsClickValid, because this button itself opens and closes the overlay.
        if (!isSearchImageShowing)
        {
            ShowSearchLettersImage();
        } else
        {
            HideSearchLettersImage();
        }
    }

    // 获取首字母
    private List<char> GetFirstLetters()
    {
        // Letters come only from the items already loaded, so words on pages not yet shown add no
        // letters. Letters are uppercased, kept once each and sorted.
        List<char> letters = new List<char>();
        for (int i = 0; i < wordItems.Count; i++)
        {
            string word = wordItems[i].GetComponent<WordItem>().word;
            char letter = word.ToUpper().ToCharArray()[0];
            if (!letters.Contains(letter))
            {
                letters.Add(letter);
            }
        }
        letters.Sort();
        return letters;
    }
    // 显示首字母搜索
    public void ShowSearchLettersImage()
    {
        // Lays the letters out in rows of six to the right of the search button. Example: panel
        // width 1000 and button width 100 give a cell of (1000 - 120) / 7 ≈ 125.7 and a gap of
        // about 15.7.
        List<char> letters = GetFirstLetters();
        if (letters.Count == 0)
        {
            return;
        }
        searchLettersImage.SetActive(true);
        isSearchImageShowing = true;
        GameObject button;
        RectTransform rt;
        float w = gameObject.GetComponent<RectTransform>().rect.width;
        float h = gameObject.GetComponent<RectTransform>().rect.height;
        float w2 = searchButton.GetComponent<RectTransform>().rect.width;
        // 生成搜索字母按钮
        float left = (w-w2*1.2f) / 7.0f;
        float blank = left / 8.0f;
        float blankTop = blank;
        float height = left;
        // Example: 13 letters give rows 0 to 2, the last row holding one button; the inner break
        // ends each row early once the letters run out.
        for (int i = 0; i <= letters.Count / 6; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                if (i * 6 + j >= letters.Count)
                {
                    break;
                }
                // 生成searchLetterButton
                button = Instantiate(searchLetterButton);
                button.transform.SetParent(searchLettersImage.transform);
                searchLetterButtons.Add(button);
                SearchLetterButton searchLetterButtonScript = button.GetComponent<SearchLetterButton>();
                searchLetterButtonScript.gameManager = gameManager;
                searchLetterButtonScript.parent = "MyWords";
                searchLetterButtonScript.letter = letters[i * 6 + j];
                searchLetterButtonScript.SetLetter();
                // 设置大小和位置
                rt = button.GetComponent<RectTransform>();
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, left);
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
                // Column j starts 1.2 search-button widths in and steps one cell plus one gap per
                // column.
                rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, w2*1.2f + (left + blank) * j, left);
                rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, (blankTop + height) * i + height/5, height);
            }
        }
        // 设置searchLettersImage的高度
        rt = searchLettersImage.GetComponent<RectTransform>();
        // Index of the last row; the height adds one cell and gap per row plus the same top
        // padding of a fifth of a cell.
        int count = (searchLetterButtons.Count-1) / 6;
        float h2 = (height + blankTop) * (count+1) + height / 5;
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h2);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, gameObject.GetComponent<RectTransform>().rect.width);
        // The top inset is measured from the search button's y position, so the overlay opens
        // below the button.
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, h-searchButton.transform.position.y-w2, h2);
    }
    // 隐藏首字母搜索
    public void HideSearchLettersImage()
    {
        searchLettersImage.SetActive(false);
        isSearchImageShowing = false;
        ClearSearchLetterButtons();
    }

    /// <summary>
    /// While the overlay is open, the first guarded click only closes it and is consumed, so
    /// handlers that call this do nothing else on that click.
    /// </summary>
    public bool IsClickValid()
    {
        if(isSearchImageShowing)
        {
            HideSearchLettersImage();
            return false;
        }
        return true;
    }

    public void ClearSearchLetterButtons()
    {
        for (int i = 0; i < searchLetterButtons.Count; i++)
        {
            Destroy(searchLetterButtons[i]);
        }
        searchLetterButtons.Clear();
    }

    public void OnReturnClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }
        // The display name is restored at once; the items are destroyed only after the 0.3 s
        // slide-out, so they stay visible while the panel moves.
        gameManager.display = displayFrom;
        // 动画播放结束后再销毁
        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f, false).OnComplete(() =>
        {
            gameObject.SetActive(false);
            words.Clear();
            DestroyWordItems();
            if (moreButtonObj != null)
            {
                Destroy(moreButtonObj);
            }
        });
    }

    private void DestroyWordItems()
    {
        for (int i = 0; i < wordItems.Count; i++)
        {
            Destroy(wordItems[i]);
        }
        wordItems.Clear();
    }

    // 词典相关
    private void ResetDict(string dict)
    {
        // The choice is saved for items built later and pushed to every item already loaded.
        PlayerPrefs.SetString("Dict", dict);
        for (int i = 0; i < wordItems.Count; i++)
        {
            wordItems[i].GetComponent<WordItem>().ResetDict(dict);
        }
    }

    /// <summary>
    /// Each dictionary handler saves its key and then collapses the fan.
    /// </summary>
    public void OnDictYoudaoClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        ResetDict("youdao");
        HideDictControls();
    }

    public void OnDictJinshanClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        ResetDict("jinshan");
        HideDictControls();
    }

    public void OnDictHaiciClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        ResetDict("haici");
        HideDictControls();
    }

    public void OnDictBingClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        ResetDict("bing");
        HideDictControls();
    }

    public void OnDictOxfordClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        ResetDict("oxford");
        HideDictControls();
    }

    public void OnDictCambridgeClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        ResetDict("cambridge");
        HideDictControls();
    }

    /// <summary>
    /// Toggles the fan of dictionary choices, using dictsOut to choose between showing and hiding.
    /// </summary>
    public void OnDictClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        if (!dictsOut)
        {
            ShowDictControls();
        }
        else
        {
            HideDictControls();
        }
    }

    public void ShowDictControls()
    {
        if (dictsOut)
        {
            return;
        }
        dictsOut = true;
        GameObject dict;
        // Every choice starts on the toggle button and tweens out to its saved position.
        Vector2 startPosition = positions[0];
        Vector2 endPosition;
        float durationMax = 0.1f;
        // The last control is faded out when the fan is hidden and stays active, so its alpha is
        // restored before it is shown again.
        Common.ResetAlpha(dictControls[dictControls.Length - 1], 1.0f);
        for (int i = 1; i < dictControls.Length; i++)
        {
            dict = dictControls[i];
            dict.SetActive(true);
            dict.transform.position = startPosition;
            endPosition = positions[i];
            float duration;
            if( i == 1)
            {
                duration = durationMax;
            } else
            {
                // The time grows with the horizontal distance so every choice moves at the speed
                // of the first. Example: toggle at x 100, first choice at 200 and this one at 400
                // give 0.1 * 300 / 100 = 0.3 s.
                duration = durationMax * (endPosition.x - startPosition.x) / (positions[1].x - startPosition.x);
            }
            dict.GetComponent<RectTransform>().DOMove(endPosition, duration, false).OnComplete(() =>
            {
                Common.ResetAlpha(dictControls[dictControls.Length - 1], 1.0f);
            });
        }
    }

    public void HideDictControls()
    {
        if (!dictsOut)
        {
            return;
        }
        dictsOut = false;
        // dictsOut is cleared at once, so a quick second click cannot start another hide while the
        // coroutine runs.
        StartCoroutine(HideDictControlsInTime());
    }

    /// <summary>
    /// Collapses from the last choice back toward the toggle, one step every 0.07 s.
    /// </summary>
    IEnumerator HideDictControlsInTime()
    {
        float durationUnit = 0.07f;
        float maxDuration = 0.7f;
        Vector2 endPosition = positions[0];
        for (int i = dictControls.Length - 1; i >= 1; i--)
        {
            GameObject dict = dictControls[i];
            Vector2 startPosition = positions[i];
            if (i == dictControls.Length - 1)
            {
                // Only the last control slides back to the toggle, over 0.7 s, then fades its
                // Image out over 0.4 s.
                dict.GetComponent<RectTransform>().DOMove(positions[0], maxDuration, false).OnComplete(() =>
                {
                    dictControls[dictControls.Length - 1].GetComponent<Image>().DOFade(0, 0.4f);
                });
            }
            else
            {
                // The other choices simply disappear one by one during the stagger.
                dict.SetActive(false);
            }
            yield return new WaitForSeconds(durationUnit);
        }
    }
}
