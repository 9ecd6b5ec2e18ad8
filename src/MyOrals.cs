/*
 * Lists the completed oral sentences or phrases, chosen by completedSelect being "Oral" or
 * "Phrase", as a vertical scrolling list built one page at a time. PlayInAnimation sets the header
 * and slides the panel in; when the slide completes it parses a text resource into display strings
 * of the form "english\nchinese", builds the first page and a trailing "more" button, and scrolls
 * to the top. Each click on that button appends the next page, starting at oralItems.Count, and
 * rebuilds the button below it. Leaving by return or by the new-words button destroys every item
 * and empties the lists, so each visit reparses the resource.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MyOrals : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject returnButton;
    public GameObject itemsPanel;
    public GameObject bottomPanel;
    public GameObject oralItemImage;
    public GameObject phraseItemImage;
    public GameObject moreButton;
    public GameObject moreButtonObj;
    public GameObject scrollView;
    public string displayFrom;
    public GameObject headerText;
    public GameObject newWordsAddButton;
    /// <summary>
    /// Set when a "more" click starts and cleared at the end of either build method, so repeated
    /// clicks are ignored until a page is built.
    /// </summary>
    private bool isMoreClicked;
    /// <summary>
    /// Any value other than "Oral" or "Phrase" leaves the header text unchanged and builds no
    /// items.
    /// </summary>
    public string completedSelect;

    private List<string> orals = new List<string>();
    private List<string[]> phrases = new List<string[]>();
    private List<string> phraseWords = new List<string>();
    /// <summary>
    /// Holds the item objects for whichever list is shown, so its Count is both the number built
    /// and the index where the next page starts.
    /// </summary>
    private List<GameObject> oralItems = new List<GameObject>();

    // Use this for initialization
    private void Start()
    {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetTexts()
    {
        if (completedSelect == "Oral")
        {
            headerText.GetComponent<Text>().text = "已完成的口语";
        }

        if (completedSelect == "Phrase")
        {
            // Spaces are stripped from the mode name before it is appended to the header.
            headerText.GetComponent<Text>().text = "已完成的短语-" + Common.GetModeName(gameManager.modePhraseIndex).Replace(" ", string.Empty);
        }

        Common.SetFontSize(headerText, 0.7f);
        Common.SetFontSize(newWordsAddButton, 0.5f);
    }

    public void PlayInAnimation()
    {
        SetTexts();

        gameManager.display = "MyOrals";
        gameObject.SetActive(true);
        bottomPanel.SetActive(false);
        Vector2 vector = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = vector;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() =>
        {
            // Everything below runs only after the slide-in finishes; an empty list returns before
            // any "more" button is made, so nothing is shown in the scroll area.
            gameManager.mePanel.SetActive(false);

            if (completedSelect == "Oral")
            {
                InitWordContainers();
                if (orals.Count == 0)
                {
                    return;
                }

                int start = 0;
                InstatiateOralItems(start);
                SetScrollPosition(start);
            }
            
            if (completedSelect == "Phrase")
            {
                InitPhraseWordContainers();
                if (phraseWords.Count == 0)
                {
                    return;
                }

                int start = 0;
                InstatiatePhraseItems(start);
                SetScrollPosition(start);
            }
        });
    }

    /// <summary>
    /// Builds up to Common.countMyOralsItems items starting at orals[start]; rows are a fifth of
    /// the panel width tall, and row i sits heightAndMarginTop * i from the top, e.g. a 1000-wide
    /// panel gives 200-high rows with item 12 at 2400.
    /// </summary>
    private void InstatiateOralItems(int start)
    {
        int count = start;
        RectTransform rectTransform;
        float itemsWidth = itemsPanel.GetComponent<RectTransform>().rect.width;
        float adWidth = itemsWidth;
        float heightAndMarginTop = itemsWidth / 5;

        int i = start;
        for (; i < start + Common.countMyOralsItems; i++)
        {
            if (i > orals.Count - 1)
            {
                break;
            }

            // count runs one ahead of the index, so order is 1-based: the first item of a page
            // starting at 0 gets order 1.
            count++;

            string oral = orals[i];

            GameObject oralItem = Instantiate(oralItemImage);
            oralItems.Add(oralItem);
            oralItem.transform.SetParent(itemsPanel.transform);
            oralItem.SetActive(true);
            OralItem oralItemScript = oralItem.GetComponent<OralItem>();
            oralItemScript.gameManager = gameManager;
            oralItemScript.order = count;
            oralItemScript.oral = oral;
            oralItemScript.SetImageColor();
            oralItemScript.SetTexts();
            oralItemScript.SetNewWordImage();

            rectTransform = oralItem.GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, adWidth);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, adWidth / 2);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, adWidth);
            // This call sets the final height to heightAndMarginTop, replacing the adWidth / 2
            // height set two lines earlier.
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightAndMarginTop * i, heightAndMarginTop);
        }

        // The old button is destroyed so only one "more" button exists, always in the row just
        // after the last item.
        if (moreButtonObj != null)
        {
            Destroy(moreButtonObj);
        }

        moreButtonObj = Instantiate(moreButton);
        EventTriggerListener.Get(moreButtonObj).onClick = OnMoreButtonClick;
        moreButtonObj.transform.SetParent(itemsPanel.transform);
        // i equals orals.Count once every entry has been built, which switches the label to the
        // no-more text.
        moreButtonObj.GetComponentInChildren<Text>().text = i == orals.Count ? "没有更多口语了" : "点击加载更多口语";

        Common.SetFontSizeByPixel(moreButtonObj, 50);

        rectTransform = moreButtonObj.GetComponent<RectTransform>();
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, adWidth);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightAndMarginTop);
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, itemsWidth);
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightAndMarginTop * i, heightAndMarginTop);

        // The panel covers all rows plus the button row but never less than the viewport, e.g. 3
        // items of 200 give 800, raised to the scroll view height if that is larger.
        float height = heightAndMarginTop * (i + 1);
        float scrollViewHeight = scrollView.GetComponent<RectTransform>().rect.height;
        height = height < scrollViewHeight ? scrollViewHeight : height;
        itemsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

        isMoreClicked = false;
    }

    /// <summary>
    /// Same paging and layout as InstatiateOralItems, driven by phraseWords.
    /// </summary>
    private void InstatiatePhraseItems(int start)
    {
        int count = start;
        RectTransform rectTransform;
        float itemsWidth = itemsPanel.GetComponent<RectTransform>().rect.width;
        float adWidth = itemsWidth;
        float heightAndMarginTop = itemsWidth / 5;

        int i = start;
        for (; i < start + Common.countMyOralsItems; i++)
        {
            if (i > phraseWords.Count - 1)
            {
                break;
            }

            count++;

            string phrase = phraseWords[i];

            GameObject gamePhraseObj = Instantiate(phraseItemImage);
            oralItems.Add(gamePhraseObj);
            gamePhraseObj.transform.SetParent(itemsPanel.transform);
            gamePhraseObj.SetActive(true);
            PhraseItem gamePhraseItemScript = gamePhraseObj.GetComponent<PhraseItem>();
            gamePhraseItemScript.gameManager = gameManager;
            gamePhraseItemScript.order = count;
            gamePhraseItemScript.phrase = phrase;
            // modePhraseIndex minus 200 must be a valid index into newWordsPhrase, e.g. 201
            // selects entry 1.
            gamePhraseItemScript.newPhrases = gameManager.newWordsPhrase[gameManager.modePhraseIndex - 200];
            gamePhraseItemScript.SetImageColor();
            gamePhraseItemScript.SetTexts();
            gamePhraseItemScript.SetNewWordImage();

            rectTransform = gamePhraseObj.GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, adWidth);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, adWidth / 2);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, adWidth);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightAndMarginTop * i, heightAndMarginTop);
        }

        if (moreButtonObj != null)
        {
            Destroy(moreButtonObj);
        }

        moreButtonObj = Instantiate(moreButton);
        EventTriggerListener.Get(moreButtonObj).onClick = OnMoreButtonClick;
        moreButtonObj.transform.SetParent(itemsPanel.transform);
        moreButtonObj.GetComponentInChildren<Text>().text = i == phraseWords.Count ? "没有更多短语了" : "点击加载更多短语";
        // Integer maths scales 60 px from a 1080-wide screen: 720 gives 40, and 750 gives 45000 /
        // 1080 = 41 after truncation.
        int fontSIze = 60 * Screen.width / 1080;
        moreButtonObj.GetComponentInChildren<Text>().fontSize = fontSIze;

        rectTransform = moreButtonObj.GetComponent<RectTransform>();
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, adWidth);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightAndMarginTop);
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, itemsWidth);
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightAndMarginTop * i, heightAndMarginTop);

        float height = heightAndMarginTop * (i + 1);
        float scrollViewHeight = scrollView.GetComponent<RectTransform>().rect.height;
        height = height < scrollViewHeight ? scrollViewHeight : height;
        itemsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        isMoreClicked = false;
    }

    /// <summary>
    /// Maps an item index to a vertical scrollbar value measured from 0.999999 downward, e.g. index
    /// 10 of 20 built gives 0.499999, and index 0 gives the top.
    /// </summary>
    public void SetScrollPosition(int index)
    {
        float position = 0.999999f - (float)index / oralItems.Count;
        scrollView.GetComponent<ScrollRect>().verticalScrollbar.value = position;
    }

    public void OnMoreButtonClick(GameObject go)
    {
        if (isMoreClicked)
        {
            return;
        }
        isMoreClicked = true;
        Common.PlaySoundAudio("button_click");

        // The new page starts after every item already built; when nothing is left, the loop
        // breaks at once and only the button is rebuilt.
        int start = oralItems.Count;
        if (completedSelect == "Oral")
        {
            InstatiateOralItems(start);
        }
        
        if (completedSelect == "Phrase")
        {
            InstatiatePhraseItems(start);
        }
        
        // Runs after the new items are added, so the divisor in SetScrollPosition includes them.
        SetScrollPosition(start);
    }

    private float GetScrollbarPosition()
    {
        float scrollbarPosition;
        if (oralItems.Count == orals.Count)
        {
            scrollbarPosition = 0.999999f;
        }
        else
        {
            scrollbarPosition = 0.999999f - (float)(oralItems.Count - Common.countMyWordsItems) / oralItems.Count;
        }
        return scrollbarPosition;
    }

    private void InitWordContainers()
    {
        orals.Clear();

        // Records are split on '#' and fields on '|' as english, chinese, level; each record needs
        // at least three fields and a level that int.Parse accepts.
        string text = ((TextAsset)Resources.Load("ProdOralEnglish")).text;
        string[] lines = text.Trim().Split(new char[] { '#' });
        string[] words;
        string english = string.Empty;
        string chinese = string.Empty;
        int OralMaxLevel = PlayerPrefs.GetInt("OralMaxLevel");
        for (int i = 0; i < lines.Length; i++)
        {
            words = lines[i].Split(new char[] { '|' });
            int oralLevel = int.Parse(words[2]);
            // Only levels from 0 up to one below OralMaxLevel are kept, e.g. OralMaxLevel 5 keeps
            // levels 0 to 4; an unset pref reads as 0 and keeps nothing.
            if (oralLevel >= OralMaxLevel || oralLevel < 0)
            {
                continue;
            }
            english = words[0];
            chinese = words[1];
            orals.Add(english + "\n" + chinese);
        }

        Common.SortWordsByLength(orals);
    }

    private void InitPhraseWordContainers()
    {
        phraseWords.Clear();

        // The resource name depends on the degree name for the current modeIndex, and its fields
        // are separated by '$'.
        string text = ((TextAsset)Resources.Load("ProdPhrase" + Common.GetDegreeName(gameManager.modeIndex))).text;
        string[] lines = text.Trim().Split(new char[] { '#' });
        string[] words;
        for (int i = 0; i < lines.Length; i++)
        {
            words = lines[i].Split(new char[] { '$' });
            phrases.Add(words);
        }

        string phrase;
        string phraseChinese;
        int phraseLevel;
        int indexEnglish = Common.indexOfPhrase;
        int indexChinese = Common.indexOfPhraseTranslation;
        int indexLevel = Common.indexOfPhraseLevel;
        for (int i = 0; i < phrases.Count; i++)
        {
            phrase = phrases[i][indexEnglish];
            phraseChinese = phrases[i][indexChinese];
            phraseLevel = int.Parse(phrases[i][indexLevel]);
            // Only phrases with a level above zero are listed; field positions come from the
            // shared Common indexes.
            if (phraseLevel <= 0)
            {
                continue;
            }
            phraseWords.Add(phrase + "\n" + phraseChinese);
        }

        // Phrases are sorted with the default string order, while orals use
        // Common.SortWordsByLength.
        phraseWords.Sort();
    }

    /// <summary>
    /// Saves which list was open under "NewWordsSelect", refreshes all three new-word sets, opens
    /// the new-words panel with "MyOral" as its return target, then hides this panel at once
    /// without a tween and tears down its items.
    /// </summary>
    public void OnNewWordsAddClick()
    {
        Common.PlaySoundAudio("button_click");
        PlayerPrefs.SetString("NewWordsSelect", completedSelect);
        gameManager.InitModeNewWords(gameManager.modeIndex);
        gameManager.InitModeListeningNewWords(gameManager.modeListeningIndex);
        gameManager.InitModePhraseNewWords(gameManager.modePhraseIndex);
        NewWordsAdd newWordsAddScript = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
        newWordsAddScript.gameManager = gameManager;
        newWordsAddScript.displayFrom = "MyOral";
        newWordsAddScript.PlayInAnimation();
        gameObject.SetActive(false);

        ClearContainers();
        DestroyOralItems();
        if (moreButtonObj != null)
        {
            Destroy(moreButtonObj);
        }
    }

    public void OnReturnClick()
    {
        // display changes immediately, while the objects are destroyed and the lists emptied only
        // after the slide-out completes.
        gameManager.display = displayFrom;
        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            ClearContainers();
            DestroyOralItems();
            if (moreButtonObj != null)
            {
                Destroy(moreButtonObj);
            }
        });
    }

    private void ClearContainers()
    {
        orals.Clear();
        phrases.Clear();
        phraseWords.Clear();
    }

    private void DestroyOralItems()
    {
        // Destroys items of both kinds, since oral and phrase objects share this one list.
        for (int i = 0; i < oralItems.Count; i++)
        {
            Destroy(oralItems[i]);
        }
        oralItems.Clear();
    }
}
