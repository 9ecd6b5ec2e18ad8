/*
 * Lists the sections of one grammar lesson. GrammarItemButton fills part, partName,
 * dictDirectoryDetail and displayFrom, then calls PlayInAnimation. That slides the panel in from
 * the left, hides the lesson list and slides the scroll view into place. Only then does it build
 * one GrammarItemDetailButton per section whose key starts with the lesson number. The private
 * buttons list is shared by reference with every row and is emptied whenever rows are rebuilt or
 * the panel closes. OnReturnClick reverses the slide and reports how long the panel was open.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

using DG.Tweening;

public class GrammarItemDetailSelect : MonoBehaviour
{
    public GameManager gameManager;

    public GameObject returnButton;
    public GameObject headerText;

    public GameObject scrollView;
    public GameObject itemPanel;

    public GameObject grammarItemDetailButton;

    /// <summary>
    /// Owned by this panel. Rows receive this same list, so clearing it also empties the list they
    /// loop over on click.
    /// </summary>
    private List<GameObject> buttons = new List<GameObject>();

    public string displayFrom;
    public string option;

    public string partName;

    public int part;

    public Dictionary<string, string> dictDirectoryDetail;

    /// <summary>
    /// Set on each PlayInAnimation and sent with the play-time stat on return.
    /// </summary>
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
        this.headerText.GetComponent<Text>().text = "第" + this.part + "讲 " + this.partName;
        Common.SetFontSize(this.headerText, 0.56f);
    }

    public void PlayInAnimation()
    {
        // Restarts the timing window that OnReturnClick submits.
        this.startTime = DateTime.Now;

        this.SetTexts();

        this.gameManager.display = "GrammarItemDetailSelect";
        this.gameManager.HideBannerAd();

        this.gameObject.SetActive(true);

        // Starts centred vertically but one half-width left of the screen, which is fully
        // off-screen. It then moves to the centre in 0.3 s.
        Vector2 position = new Vector2(-Screen.width / 2, Screen.height / 2);
        this.gameObject.transform.position = position;

        RectTransform rectTransform = this.gameObject.GetComponent<RectTransform>();

        // The previous panel is hidden only after the slide ends, so it stays visible behind the
        // moving panel.
        rectTransform.DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {
            this.gameManager.grammarItemSelectPanel.SetActive(false);
            this.PlayScrollViewInAnimation();
        });
    }

    private void PlayScrollViewInAnimation()
    {
        Vector2 scrollViewDestination = new Vector2(Screen.width / 2, this.scrollView.transform.position.y);
        Vector2 scrollViewOrigin = new Vector2(scrollViewDestination.x, -Screen.height / 2);

        RectTransform scrollViewTransform = this.scrollView.GetComponent<RectTransform>();

        // Rows are built only after the scroll view finishes moving. Common.ResetScrollPosition
        // then runs on the scroll view.
        scrollViewTransform.DOMove(scrollViewDestination, Common.durationScrollViewIn).SetEase(Ease.OutSine).OnComplete(() => {
            this.InstatiateCourseItems();
            Common.ResetScrollPosition(this.scrollView);
        });
    }

    /// <summary>
    /// Filters by the prefix of part plus a dot. For part 2, "2.1" and "2.10" match but "12.1" does
    /// not, because StartsWith compares from the first character.
    /// </summary>
    private Dictionary<string, string> GetDictGrammarItemDetail()
    {
        Dictionary<string, string> dictGrammarItemDetail = new Dictionary<string, string>();

        foreach(var kv in this.dictDirectoryDetail)
        {
            string key = kv.Key;

            if (key.StartsWith(this.part + "." + ""))
            {
                dictGrammarItemDetail.Add(kv.Key, kv.Value);
            }
        }

        return dictGrammarItemDetail;
    }

    private void InstatiateCourseItems()
    {
        this.ClearOptionButtons();

        RectTransform rectTransform;

        float width = this.itemPanel.GetComponent<RectTransform>().rect.width;
        float optionButtonWidth = width;
        // Rows are 4.8 times wider than they are tall. A 960 px panel gives 200 px rows.
        float optionButtonHeight = width / 4.8f;

        Dictionary<string, string> dictGrammarItemDetail = this.GetDictGrammarItemDetail();

        // Starts at -1 so the first row gets index 0 after the increment. Rows are stacked in the
        // dictionary's enumeration order.
        int index = -1;
        foreach (var kv in dictGrammarItemDetail)
        {
            string itemIndex = kv.Key;
            string itemName = kv.Value;

            index += 1;

            GameObject go = Instantiate(this.grammarItemDetailButton);
            this.buttons.Add(go);

            go.transform.SetParent(this.itemPanel.transform);
            go.SetActive(true);

            GrammarItemDetailButton btnComponent = go.GetComponent<GrammarItemDetailButton>();

            btnComponent.gameManager = this.gameManager;

            btnComponent.buttons = this.buttons;

            btnComponent.part = this.part;
            btnComponent.partName = this.partName;

            btnComponent.index = index;

            btnComponent.itemIndex = itemIndex;
            btnComponent.dict = dictGrammarItemDetail;

            btnComponent.option = this.option;

            btnComponent.SetImageColor();
            btnComponent.SetLockImage();
            btnComponent.SetTexts();

            rectTransform = go.GetComponent<RectTransform>();

            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, optionButtonWidth);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, optionButtonHeight);

            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, optionButtonWidth);
            // Each row is pinned to the top edge at index times the row height, so rows stack
            // without overlapping.
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, optionButtonHeight * index, optionButtonHeight);
        }

        float height = optionButtonHeight * dictGrammarItemDetail.Count;

        float minHeight = this.scrollView.GetComponent<RectTransform>().rect.height;
        // The content is never shorter than the visible scroll area. For example, 3 rows of 200 px
        // in an 800 px view still give a height of 800.
        height = height < minHeight ? minHeight : height;

        itemPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    public void RefreshAfterVIPRegister()
    {
        // There is nothing to refresh before any rows exist.
        if (this.buttons.Count == 0)
        {
            return;
        }

        for (int i = 0; i < this.buttons.Count; i++)
        {
            this.buttons[i].GetComponent<GrammarItemDetailButton>().SetLockImage();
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

        // Reactivated first so it is already in place under this panel as it slides away.
        this.gameManager.grammarItemSelectPanel.SetActive(true);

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
        // Return is ignored while the VIP tip is open, so this panel cannot slide away from under
        // it.
        if (this.gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return false;
        }

        return true;
    }
}
