/*
 * Shows a panel of four textbook volume buttons. Each button gets a TextbookOptionButton set up
 * with the game manager, the degree, the textbook key "nce" and its 0-based index. PlayInAnimation
 * slides the panel in from the left, while Show places it at once. In the Phrase scene the fourth
 * button is drawn at half alpha. Return shows the degree selection panel first and then slides
 * this one away.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NCESelect : MonoBehaviour {
    public GameManager gameManager;
    public GameObject headerText;
    public GameObject returnButton;
    public GameObject scrollView;
    public GameObject buttonsPanel;
    public GameObject nce1Button;
    public GameObject nce2Button;
    public GameObject nce3Button;
    public GameObject nce4Button;
    public string displayFrom;
    public string degree;
    private Dictionary<string, GameObject> dictButtons = new Dictionary<string, GameObject>();

    // Use this for initialization
    void Start () {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    // Update is called once per frame
    void Update () {
    }

    GameObject[] buttons
    {
        get
        {
            return new GameObject[] { nce1Button, nce2Button, nce3Button, nce4Button };
        }
    }

    private void SetTexts()
    {
        headerText.GetComponent<Text>().text = "新概念英语";
        Common.SetFontSize(headerText, 0.7f);
    }

    /// <summary>
    /// Lays the buttons out in a centred column. Example: panel width 1000 gives buttons 800 × ~129
    /// with a ~99.3 gap, so button i sits i × ~228.3 from the top.
    /// </summary>
    private void InitButtonsPosition()
    {
        // 设置buttons的拉伸
        RectTransform rt;
        float w = gameObject.GetComponent<RectTransform>().rect.width;
        float h = gameObject.GetComponent<RectTransform>().rect.height;
        float buttonWidth = w*0.8f;
        float buttonHeight = buttonWidth/6.2f;
        float xLeft = (w - buttonWidth) / 2;
        float yBlank = buttonHeight/1.3f;
        // 设置button的大小和位置
        GameObject button;
        for (int i = 0; i < buttons.Length; i++)
        {
            button = buttons[i];
            button.SetActive(true);
            button.GetComponent<TextbookOptionButton>().gameManager = gameManager;
            button.GetComponent<TextbookOptionButton>().degree = degree;
            button.GetComponent<TextbookOptionButton>().textbook = "nce";
            // The 0-based position in buttons is passed on as the index.
            button.GetComponent<TextbookOptionButton>().index = i;
            rt = button.GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, xLeft, buttonWidth);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, i * (buttonHeight + yBlank), buttonHeight);
        }
        // 设置ScrollView上的ButtonPanel大小
        float height = (buttons.Length) * (buttonHeight + yBlank) - yBlank;
        // No gap is added after the last button. Example: 4 × 228.3 - 99.3 ≈ 814.
        buttonsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    private void SetButtonTexts()
    {
        GameObject button;
        for (int i = 0; i < buttons.Length; i++)
        {
            button = buttons[i];
            // Volumes are labelled from 1 while the indexes start at 0.
            button.GetComponentInChildren<Text>().text = "新概念第 " + (i + 1) + " 册";
            Common.SetFontSize(button);
        }
    }

    public void PlayInAnimation()
    {
        InitButtonsPosition();
        SetTexts();
        SetButtonTexts();
        gameManager.display = "NCESelect";
        gameManager.HideBannerAd();
        gameObject.SetActive(true);
        // In the Phrase scene only the fourth button's look is dimmed; its click setup is
        // unchanged.
        if (gameManager.scene == "Phrase")
        {
            Common.ResetAlpha(nce4Button, 0.5f);
            Common.ResetTextAlpha(nce4Button.GetComponentInChildren<Text>(), 0.5f);
        } else
        {
            Common.ResetAlpha(nce4Button, 1f);
            Common.ResetTextAlpha(nce4Button.GetComponentInChildren<Text>(), 1f);
        }
        // 设置位置
        Vector2 position = new Vector2(-Screen.width / 2, Screen.height / 2);
        // The panel starts one screen width to the left, and the scroll position is reset only
        // once the slide has finished.
        gameObject.transform.position = position;
        gameObject.GetComponent<RectTransform>().DOMoveX((Screen.width / 2), 0.3f, false).OnComplete(() =>
        {
            Common.ResetScrollPosition(scrollView);
        });
    }
    /// <summary>
    /// Does the same setup as PlayInAnimation but places the panel centred at once, with no slide.
    /// </summary>
    public void Show()
    {
        InitButtonsPosition();
        SetTexts();
        SetButtonTexts();
        gameManager.display = "NCESelect";
        gameManager.HideBannerAd();
        gameObject.SetActive(true);
        if (gameManager.scene == "Phrase")
        {
            Common.ResetAlpha(nce4Button, 0.5f);
            Common.ResetTextAlpha(nce4Button.GetComponentInChildren<Text>(), 0.5f);
        }
        else
        {
            Common.ResetAlpha(nce4Button, 1f);
            Common.ResetTextAlpha(nce4Button.GetComponentInChildren<Text>(), 1f);
        }
        // 设置位置
        Vector2 position = new Vector2(Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = position;
        Common.ResetScrollPosition(scrollView);
    }

    public void OnReturnClick()
    {
        // The degree panel is shown before this panel slides out, so it is already in place behind
        // it; the display name is restored only after the tween.
        gameManager.degreeSelectPanel.GetComponent<DegreeSelect>().Show();
        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f, false).OnComplete(() =>
        {
            gameManager.display = displayFrom;
            gameObject.SetActive(false);
        });
    }

}
