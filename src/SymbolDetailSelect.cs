/*
 * Shows the detail view for one phonetic symbol: a header, an example-word image, and a scrollable
 * two-column grid of 19 exam and level buttons. The caller sets option and index, then calls Show
 * or PlayInAnimation. Both rebuild the view: they hide stray child buttons, lay out and configure
 * each DegreeButton with the current symbol, set the texts and load the image. PlayInAnimation
 * slides the panel in from the left, while Show places it at once. OnReturnClick slides it back
 * out and restores gameManager.display to displayFrom.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SymbolDetailSelect : MonoBehaviour {
    public GameManager gameManager;
    public GameObject headerText;
    public GameObject returnButton;
    public GameObject symbolDescriptionButton;
    public GameObject titleText;
    public GameObject scrollView;
    public GameObject buttonsPanel;
    public GameObject primaryButton;
    public GameObject primarayGradeButton;
    public GameObject juniorButton;
    public GameObject juniorGradeButton;
    public GameObject highButton;
    public GameObject highGradeButton;
    public GameObject L4Button;
    public GameObject L6Button;
    public GameObject PGEEButton;
    public GameObject SATButton;
    public GameObject BECButton;
    public GameObject TOEICButton;
    public GameObject TEM4Button;
    public GameObject TEM8Button;
    public GameObject IELTSButton;
    public GameObject TOEFLButton;
    public GameObject GREButton;
    public GameObject GMATButton;
    public GameObject NCEButton;
    public GameObject upImage;
    public GameObject downImage;
    public string displayFrom;
    public string option;
    /// <summary>
    /// Indexes into Common.GetSymbolOptionItems(option), so it must be in range for that list.
    /// Appended to option, it also forms the resource and sound name used by SetDescriptionButton
    /// and OnDescriptionButtonClick.
    /// </summary>
    public int index = 0; // 当前音标项目的索引，从0开始

    private void Start() {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit); // 设置返回按钮高宽尺寸
    }

    private void Update() {

    }

    /// <summary>
    /// A fresh array is built on each read. Its order sets the grid: even positions go in the left
    /// column, odd positions in the right, and position / 2 gives the row.
    /// </summary>
    public GameObject[] buttons {
        get {
            return new GameObject[] { primaryButton, primarayGradeButton, juniorButton,
                juniorGradeButton, highButton, highGradeButton, L4Button, L6Button,
                PGEEButton, SATButton, BECButton, TOEICButton, TEM4Button, TEM8Button,
                IELTSButton, TOEFLButton, GREButton, GMATButton, NCEButton };
        }
    }

    /// <summary>
    /// Only active buttons are returned by GetComponentsInChildren, and every one except the return
    /// and description buttons is deactivated. InitButtonsPosition then reactivates the 19 grid
    /// buttons, so any other child button stays hidden.
    /// </summary>
    private void HideButtons() {
        Button[] buttons = gameObject.GetComponentsInChildren<Button>();
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].name == "ReturnButton" || buttons[i].name == "SymbolDescriptionButton") // 排除返回按钮
                continue;
            buttons[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置标题文本和内容标题文本
    /// </summary>
    private void SetTexts() {
        string label = Common.GetSymbolOptionItems(option)[index]; // 音标
        string symbolOptionItem = Common.GetSymbolOptionName(option) + " " + label;

        // 设置单词类别文本
        headerText.GetComponent<Text>().text = symbolOptionItem;
        // The header combines the option name, a space and the symbol. If that combined text is
        // longer than 6 characters, it gets the smaller 0.6 size instead of 0.7.
        float headerFonSize = symbolOptionItem.Length > 6 ? 0.6f : 0.7f;
        Common.SetFontSize(headerText, headerFonSize);

        // 设置内容标题文本
        titleText.GetComponent<Text>().text = "包含音标" + label + "的单词：";
        Common.SetFontSize(titleText, 0.6f);
    }

    /// <summary>
    /// 初始化按钮坐标、自适应高宽和字体大小
    /// </summary>
    private void InitButtonsPosition() {
        string label = Common.GetSymbolOptionItems(option)[index]; // 音标
        // 设置面板尺寸、按钮尺寸、间距、按钮序号、按钮坐标参数
        RectTransform panel = gameObject.GetComponent<RectTransform>();
        float panelWidth = panel.rect.width;
        float panelHeight = panel.rect.height;
        // The sizes are proportional to the panel width. For a panel 1000 wide, each button is 370
        // wide and about 137 high, space1 is (1000 - 740) / 5 = 52, and the vertical gap is about
        // 68.5.
        float width = panelWidth * 0.37f;
        float height = width / 2.7f;
        float space1 = (panelWidth - width * 2) / 5f;
        float space2 = height / 2f;
        for (int i = 0; i < buttons.Length; i++)
        {
            GameObject button = buttons[i];
            button.SetActive(true);
            button.GetComponent<DegreeButton>().gameManager = gameManager;
            // The degree comes from the GameObject's name, not the field name. A name like
            // JuniorGradeButton becomes Junior, so the grade and non-grade buttons of a level get
            // the same degree value.
            button.GetComponent<DegreeButton>().degree = button.name.Replace("Button", string.Empty).Replace("Grade", string.Empty);
            button.GetComponent<DegreeButton>().displayFrom = "SymbolDetailSelect";
            button.GetComponent<DegreeButton>().symbol = label;

            RectTransform root = button.GetComponent<RectTransform>();
            root.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            root.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
            // The left column starts 2 × space1 from the left edge and the right column 1 × space1
            // after it. With the numbers above, x = 104 and x = 526, which leaves a 104 margin on
            // each side.
            float posX = i % 2 == 0 ? space1 * 2 : space1 * 3 + width;
            root.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, posX, width);
            // Integer division turns the index into a row. For example, i = 5 sits in row 2, at
            // top inset 2 × (height + space2).
            root.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, i / 2 * (height + space2), height);
        }
        // 设置按钮面板高度
        int rows = buttons.Length % 2 == 0 ? buttons.Length / 2 : (buttons.Length + 1) / 2;
        float panelHeight2 = rows * (height + space2) - space2;
        buttonsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, panelHeight2);
    }

    /// <summary>
    /// 设置按钮上的文本
    /// </summary>
    private void SetButtonTexts() {
        // Only the five-character "by grade" labels get this explicit smaller size. The other
        // labels use the overload without a size argument.
        float buttonFontSize = 0.43f;
        primaryButton.GetComponentInChildren<Text>().text = "小 学";
        Common.SetFontSize(primaryButton); // "小 学"

        primarayGradeButton.GetComponentInChildren<Text>().text = "小学按年级";
        Common.SetFontSize(primarayGradeButton, buttonFontSize);

        juniorButton.GetComponentInChildren<Text>().text = "初 中";
        Common.SetFontSize(juniorButton); // "初 中"

        juniorGradeButton.GetComponentInChildren<Text>().text = "初中按年级";
        Common.SetFontSize(juniorGradeButton, buttonFontSize);

        highButton.GetComponentInChildren<Text>().text = "高 中";
        Common.SetFontSize(highButton); // "高 中"

        highGradeButton.GetComponentInChildren<Text>().text = "高中按年级";
        Common.SetFontSize(highGradeButton, buttonFontSize);

        L4Button.GetComponentInChildren<Text>().text = "四 级";
        Common.SetFontSize(L4Button); // "四 级"

        L6Button.GetComponentInChildren<Text>().text = "六 级";
        Common.SetFontSize(L6Button); // "六 级"

        PGEEButton.GetComponentInChildren<Text>().text = "考 研";
        Common.SetFontSize(PGEEButton); // "考 研"

        SATButton.GetComponentInChildren<Text>().text = "SAT";
        Common.SetFontSize(SATButton); // "SAT"

        BECButton.GetComponentInChildren<Text>().text = "BEC";
        Common.SetFontSize(BECButton); // "BEC"

        TOEICButton.GetComponentInChildren<Text>().text = "托业";
        Common.SetFontSize(TOEICButton); // "托业"

        TEM4Button.GetComponentInChildren<Text>().text = "专四";
        Common.SetFontSize(TEM4Button); // "专四"

        TEM8Button.GetComponentInChildren<Text>().text = "专八";
        Common.SetFontSize(TEM8Button); // "专八"

        IELTSButton.GetComponentInChildren<Text>().text = "雅 思";
        Common.SetFontSize(IELTSButton); // "雅 思"

        TOEFLButton.GetComponentInChildren<Text>().text = "托 福";
        Common.SetFontSize(TOEFLButton); // "托 福"

        GREButton.GetComponentInChildren<Text>().text = "GRE";
        Common.SetFontSize(GREButton); // "GRE"

        GMATButton.GetComponentInChildren<Text>().text = "GMAT";
        Common.SetFontSize(GMATButton); // "GMAT"

        NCEButton.GetComponentInChildren<Text>().text = "新概念";
        Common.SetFontSize(NCEButton); // "新概念"
    }

    /// <summary>
    /// 显示当前音标的词条例词
    /// </summary>
    private void SetDescriptionButton() {
        // The sprite is loaded from Resources under the key option + index.
        // OnDescriptionButtonClick plays a sound with the same key, so the two assets must share
        // that name.
        symbolDescriptionButton.GetComponent<Image>().sprite = Resources.Load(option + index, typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// 滚动视图显示和隐藏下方提示图
    /// </summary>
    public void OnScrollViewValueChanged() {
        float sliderValue = scrollView.GetComponent<ScrollRect>().verticalScrollbar.value;
        // The two thresholds keep the hint steady. Below 0.1 it is hidden, above 0.9 it is shown,
        // and in between it keeps its last state, so it does not flicker during mid-range
        // scrolling.
        if (sliderValue < 0.1f)
            downImage.SetActive(false);
        else if (sliderValue > 0.9f)
            downImage.SetActive(true);
    }

    /// <summary>
    /// 例词被点击事件
    /// </summary>
    public void OnDescriptionButtonClick() {
        Common.PlaySoundAudio(option + index);
    }

    /// <summary>
    /// 切换到当前视图的移动动画
    /// </summary>
    public void PlayInAnimation() {
        // HideButtons must run before InitButtonsPosition, because the latter reactivates the grid
        // buttons that HideButtons just switched off.
        HideButtons();
        InitButtonsPosition();
        SetTexts();
        SetButtonTexts();
        SetDescriptionButton();

        gameManager.display = "SymbolDetailSelect";
        gameManager.HideBannerAd(); // 隐藏旗标广告
        gameObject.SetActive(true);
        // The position is in screen space and centres the panel one screen-width to the left,
        // fully off screen. On a 1080-wide screen, x tweens from -540 to 540 over 0.3 seconds.
        Vector2 offScreen = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = offScreen;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {
            // The previous list panel is hidden only after the slide finishes, so it stays visible
            // behind the panel while it moves in.
            gameManager.symbolOptionItemSelectPanel.SetActive(false);
            Common.ResetScrollPosition(scrollView);
        });
    }

    /// <summary>
    /// 切换到当前视图
    /// </summary>
    public void Show() {
        HideButtons();
        InitButtonsPosition();
        SetTexts();
        SetButtonTexts();
        SetDescriptionButton();

        gameManager.display = "SymbolDetailSelect";
        gameManager.HideBannerAd(); // 隐藏旗标广告
        gameObject.SetActive(true);
        // Show puts the panel straight at the screen centre with no tween, so the previous panel
        // can be hidden at once.
        Vector2 offScreen = new Vector2(Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = offScreen;
        gameManager.symbolOptionItemSelectPanel.SetActive(false);
        Common.ResetScrollPosition(scrollView);
    }

    /// <summary>
    /// 返回到音标项目选择列表视图
    /// </summary>
    public void OnReturnClick() {
        // The list is reactivated before the slide starts so it is already visible underneath as
        // this panel moves away.
        gameManager.symbolOptionItemSelectPanel.SetActive(true); // 显示候选音标项目选择列表视图
        gameManager.welcomePanel.GetComponent<Welcome>().playInAnimation = false; // 禁用欢迎面板大按钮的移动动画效果
        gameObject.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => {
            // The display state reverts only when the slide ends. It takes whatever displayFrom
            // the caller set, and the panel is deactivated only after it is fully off screen.
            gameManager.display = displayFrom;
            gameObject.SetActive(false); // 隐藏当前视图
        });
    }
}
