/*
 * Shows the list of grammar lessons in learning or game mode. PlayInAnimation or Show reads the
 * directory text resource into two maps. One maps lesson number to title; the other maps a section
 * key such as "2.1" to its section title. One GrammarItemButton per lesson is then built and given
 * the shared detail map, so a tapped row can filter its own sections without reading the file
 * again. PlayInAnimation animates the panel and scroll view before building rows, while Show
 * builds them at once. OnReturnClick clears both maps and the rows, stops course audio and submits
 * the play time.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using DG.Tweening;

public class GrammarItemSelect : MonoBehaviour
{
    public GameManager gameManager;

    public GameObject returnButton;
    public GameObject headerText;

    public GameObject scrollView;
    public GameObject itemPanel;

    public GameObject grammarItemButton;

    private List<GameObject> buttons = new List<GameObject>();

    /// <summary>
    /// Maps lesson number (starting at 1) to lesson title. It is refilled each time the panel
    /// opens.
    /// </summary>
    private Dictionary<int, string> dictDirectory = new Dictionary<int, string>();

    /// <summary>
    /// Maps section key to section title across all lessons. The same instance is handed to every
    /// row and then on to GrammarItemDetailSelect.
    /// </summary>
    private Dictionary<string, string> dictDirectoryDetail = new Dictionary<string, string>();

    public string displayFrom;
    public string option;
    public string degree;

    public DateTime startTime;

    // Use this for initialization
    void Start()
    {
        Common.SetControlSize(this.returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void SetTexts()
    {
        string grammarType = string.Empty;

        // The header reads 语法学习 for Learning and 语法闯关 for Game. Any other grammarType leaves it
        // empty.
        if (this.gameManager.grammarType == "Learning")
        {
            grammarType = "语法学习";
        }

        if (this.gameManager.grammarType == "Game")
        {
            grammarType = "语法闯关";
        }

        this.headerText.GetComponent<Text>().text = grammarType;
        Common.SetFontSize(this.headerText, 0.6f);
    }

    private void SetDictDirectory()
    {
        // Both maps are cleared first, so reopening the panel does not hit duplicate-key
        // exceptions from Add.
        this.dictDirectory.Clear();
        this.dictDirectoryDetail.Clear();

        var loadText = (TextAsset)Resources.Load("Grammar/GrammarDirectory");
        string directory = loadText.text;

        // The first pattern finds lesson headers: one or two digits, a dot and a space ("2. ").
        // The second finds section keys ("2.1"). A section key has no dot and space straight after
        // its digits, so it does not match the first pattern.
        Regex regex1 = new Regex(@"\d{1,2}\. ");
        Regex regex2 = new Regex(@"\d{1,2}\.\d{1,2}");

        MatchCollection matchCollection1 = regex1.Matches(directory);

        for (int i = 0; i < matchCollection1.Count; i++)
        {
            string s = string.Empty;

            // Each lesson block runs from its header to the next header, or to the end of the text
            // for the last lesson.
            if (i != matchCollection1.Count - 1)
            {
                s = directory.Substring(matchCollection1[i].Index, matchCollection1[i + 1].Index - matchCollection1[i].Index).Trim();
            }
            else
            {
                s = directory.Substring(matchCollection1[i].Index).Trim();
            }

            string[] vecString = s.Split('\n');

            // Only the token after the first space of the header line becomes the title. For
            // example, "2. Nouns" gives "Nouns".
            string item = vecString[0].Split(' ')[1].Trim();

            // The header "2. " becomes key 2 after the dot is removed and the rest trimmed. A
            // repeated lesson number makes Add throw.
            this.dictDirectory.Add(int.Parse(matchCollection1[i].Value.Replace(".", string.Empty).Trim()), item);

            for (int j = 1; j < vecString.Length; j++)
            {
                Match match = regex2.Match(vecString[j]);

                // Every later line of the block is a section. For "2.1 Plural forms" the key is
                // "2.1" and the value is the trimmed text after it.
                this.dictDirectoryDetail.Add(match.Value, vecString[j].Substring(match.Index + match.Value.Length).Trim());
            }
        }
    }

    public void PlayInAnimation()
    {
        this.startTime = DateTime.Now;

        this.SetTexts();
        this.SetDictDirectory();

        this.gameManager.display = "GrammarItemSelect";
        this.gameManager.HideBannerAd();

        this.gameObject.SetActive(true);

        // Placed one half-width left of the screen, then slid to the centre in 0.3 s. The previous
        // panel is hidden once the slide ends.
        Vector2 position = new Vector2(-Screen.width / 2, Screen.height / 2);
        this.gameObject.transform.position = position;

        RectTransform rectTransform = this.gameObject.GetComponent<RectTransform>();

        rectTransform.DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {
            this.gameManager.grammarSelectPanel.SetActive(false);
            this.PlayScrollViewInAnimation();
        });
    }

    public void Show()
    {
        this.startTime = DateTime.Now;

        this.SetTexts();
        this.SetDictDirectory();

        this.gameManager.display = "GrammarItemSelect";
        this.gameManager.HideBannerAd();

        this.gameObject.SetActive(true);
        this.gameManager.grammarSelectPanel.SetActive(false);

        // Unlike PlayInAnimation, rows are built at once and Common.ResetScrollPosition is not
        // called.
        this.InstatiateCourseItems();
    }

    private void PlayScrollViewInAnimation()
    {
        Vector2 scrollViewDestination = new Vector2(Screen.width / 2, this.scrollView.transform.position.y);
        Vector2 scrollViewOrigin = new Vector2(scrollViewDestination.x, -Screen.height / 2);

        RectTransform scrollViewTransform = this.scrollView.GetComponent<RectTransform>();

        scrollViewTransform.DOMove(scrollViewDestination, Common.durationScrollViewIn).SetEase(Ease.OutSine).OnComplete(() => {
            this.InstatiateCourseItems();
            Common.ResetScrollPosition(this.scrollView);
        });
    }

    private void InstatiateCourseItems()
    {
        this.ClearOptionButtons();

        RectTransform rectTransform;

        float width = this.itemPanel.GetComponent<RectTransform>().rect.width;
        float optionButtonWidth = width;
        float optionButtonHeight = width / 4.8f;

        foreach (var kv in this.dictDirectory)
        {
            // Lesson numbers start at 1, so subtracting 1 gives the zero-based row. That row is
            // used both for stripe parity and for the top inset.
            int itemIndex = kv.Key - 1;
            string item = kv.Value;

            GameObject go = Instantiate(this.grammarItemButton);
            this.buttons.Add(go);

            go.transform.SetParent(this.itemPanel.transform);
            go.SetActive(true);

            GrammarItemButton btnComponent = go.GetComponent<GrammarItemButton>();

            btnComponent.gameManager = this.gameManager;

            btnComponent.dictDirectoryDetail = this.dictDirectoryDetail;

            btnComponent.buttons = this.buttons;

            btnComponent.itemIndex = itemIndex;
            btnComponent.itemName = item;

            btnComponent.option = this.option;

            btnComponent.SetImageColor();
            btnComponent.SetTexts();

            rectTransform = go.GetComponent<RectTransform>();

            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, optionButtonWidth);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, optionButtonHeight);

            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, optionButtonWidth);
            // Placement comes from the lesson number, not from enumeration order. Lesson 3 sits
            // two row heights below the top.
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, optionButtonHeight * itemIndex, optionButtonHeight);
        }

        float height = optionButtonHeight * this.dictDirectory.Count;

        float minHeight = this.scrollView.GetComponent<RectTransform>().rect.height;
        // Keeps the content at least as tall as the scroll view, so a short list still fills it.
        height = height < minHeight ? minHeight : height;

        itemPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    public void RefreshAfterVIPRegister()
    {
        if (this.buttons.Count == 0)
        {
            return;
        }

        for (int i = 0; i < this.buttons.Count; i++)
        {
            // SendMessage with DontRequireReceiver calls SetLockImage only on rows that define it
            // and raises no error on the rest.
            this.buttons[i].SendMessage("SetLockImage", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void ClearOptionButtons()
    {
        for (int i = 0; i < this.buttons.Count; i++)
        {
            Destroy(this.buttons[i]);
        }

        this.buttons.Clear();
    }

    public void OnReturnClick()
    {
        if (!this.IsClickValid())
        {
            return;
        }

        this.gameManager.grammarSelectPanel.SetActive(true);

        // The maps are cleared on return, and the next open rereads the resource.
        this.dictDirectory.Clear();
        this.dictDirectoryDetail.Clear();

        this.ClearOptionButtons();

        //停止课程音频播放
        this.gameManager.audioCourse.GetComponent<AudioSource>().time = 0;
        this.gameManager.audioCourse.GetComponent<AudioSource>().Stop();

        this.gameManager.display = this.displayFrom;

        //提交课时统计数据
        this.gameManager.GetComponent<Network>().SubmitPlayTimeStatToServer(this.startTime, this.gameManager.scene, this.option);

        RectTransform rectTransform = this.gameObject.transform.GetComponent<RectTransform>();

        rectTransform.DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => {
            this.gameObject.SetActive(false);
        });
    }

    private bool IsClickValid()
    {
        // Return is refused while the VIP tip is showing.
        if (this.gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return false;
        }

        return true;
    }
}
