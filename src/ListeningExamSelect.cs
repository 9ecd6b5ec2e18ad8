/*
 * Drives the listening past-exam chooser, a panel that slides in with a header and six exam
 * buttons. Each button click logs a click stat and hands a degree string to the
 * ListeningExamPaperSelect panel. That panel also receives this panel's displayFrom, so the return
 * chain passes on unchanged. PlayInAnimation registers the panel in gameManager.display, and
 * OnReturnClick slides it back out and restores displayFrom once the tween finishes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ListeningExamSelect : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject headerText;
    public GameObject returnButton;
    public GameObject buttonsPanel;
    public GameObject listeningExamJuniorButton;
    public GameObject listeningExasmHighButton;
    public GameObject listeningExamL4Button;
    public GameObject listeningExamL6Button;
    public GameObject listeningExamIELTSButton;
    public GameObject listeningExamTOFELButton;

    public string displayFrom;
    private string display = "ListeningExamSelect";

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Builds a new array on every access, so callers holding it across frames see no later field
    /// changes. The order here is the top-to-bottom slot index used by InitButtonsPosition.
    /// </summary>
    public GameObject[] buttons
    {
        get {
            return new GameObject[] {
                listeningExamJuniorButton,
                listeningExasmHighButton,
                listeningExamL4Button,
                listeningExamL6Button,
                listeningExamIELTSButton,
                listeningExamTOFELButton,
            };
        }
    }

    void SetTexts()
    {
        headerText.GetComponent<Text>().text = "听力真题闯关";
        Common.SetFontSize(headerText, 0.7f);
    }

    /// <summary>
    /// 初始化按钮位置
    /// </summary>
    void InitButtonsPosition()
    {
        float buttonsPanelWidth = buttonsPanel.GetComponent<RectTransform>().rect.width;
        float buttonsPanelHeight = buttonsPanel.GetComponent<RectTransform>().rect.height;

        // Width is 80% of the panel, and height is the panel height divided by 5.5 rather than by
        // the six buttons.
        float buttonWidth = buttonsPanelWidth * 0.8f;
        float buttonHeight = buttonsPanelHeight / 5.5f;

        // Horizontal inset is half of the leftover width, so buttons are centred; a 1000-wide
        // panel gives buttonWidth 800 and gap 100.
        float gap = (buttonsPanelWidth - buttonWidth) / 2;
        // With six buttons, six heights of panel/5.5 exceed the panel height, so gapV is negative
        // and buttons overlap slightly. For a height of 1100, buttonHeight is 200 and gapV is
        // (1100 - 1200) / 5 = -20, giving tops at 0, 180, 360, 540, 720 and 900.
        float gapV = (buttonsPanelHeight - buttonHeight * buttons.Length) / (buttons.Length - 1);

        for (int i = 0; i < buttons.Length; i++)
        {
            GameObject button = buttons[i];
            // Each ModeButton gets this panel's gameManager reference during layout.
            button.GetComponent<ModeButton>().gameManager = gameManager;
            RectTransform rectTransform = button.GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
            // These two inset calls anchor the button to the parent's left and top edges at the
            // computed offsets, keeping the sizes set just above.
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, gap, buttonWidth);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, i * (buttonHeight + gapV), buttonHeight);
        }
    }

    /// <summary>
    /// 主页模式选择文字
    /// </summary>
    void SetButtonTexts()
    {
        listeningExamJuniorButton.GetComponentInChildren<Text>().text = "中  考";
        Common.SetFontSize(listeningExamJuniorButton);

        listeningExasmHighButton.GetComponentInChildren<Text>().text = "高  考";
        Common.SetFontSize(listeningExasmHighButton);

        listeningExamL4Button.GetComponentInChildren<Text>().text = "四  级";
        Common.SetFontSize(listeningExamL4Button);

        listeningExamL6Button.GetComponentInChildren<Text>().text = "六  级";
        Common.SetFontSize(listeningExamL6Button);

        listeningExamIELTSButton.GetComponentInChildren<Text>().text = "雅  思";
        Common.SetFontSize(listeningExamIELTSButton);

        listeningExamTOFELButton.GetComponentInChildren<Text>().text = "托  福";
        Common.SetFontSize(listeningExamTOFELButton);
    }

    /// <summary>
    /// 对可选择模块从左到右的入场动画
    /// </summary>
    public void PlayInAnimation()
    {
        // Labels and font sizes are reapplied on every entry, not only once.
        SetTexts();
        SetButtonTexts();

        gameManager.display = display;

        gameManager.HideBannerAd();
        gameObject.SetActive(true);
        // Screen.width is an int, so /2 truncates; a width of 1081 gives -540 and a tween target
        // of 540. The position is set after SetActive so the panel starts off to the left before
        // the tween.
        Vector2 pos = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = pos;

        // The panel's x moves by one screen width over 0.3 seconds; the completion callback does
        // nothing.
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {
        });
    }

    /// <summary>
    /// 听力真题-中考
    /// </summary>
    public void OnListeningExamJuniorClick()
    {
    }

    /// <summary>
    /// 听力真题-高考
    /// </summary>
    public void OnListeningExamHighClick()
    {
        ShowListeningExamPaperPanel("High");
    }

    /// <summary>
    /// 听力真题-四级
    /// </summary>
    public void OnListeningExamL4Click()
    {
        ShowListeningExamPaperPanel("L4");
    }

    /// <summary>
    /// 听力真题-六级
    /// </summary>
    public void OnListeningExamL6Click()
    {
        ShowListeningExamPaperPanel("L6");
    }

    /// <summary>
    /// 听力真题-雅思
    /// </summary>
    public void OnListeningExamIELTSClick()
    {
        ShowListeningExamPaperPanel("IELTS");
    }

    /// <summary>
    /// 听力真题-托福
    /// </summary>
    public void OnListeningExamTOEFLClick()
    {
        ShowListeningExamPaperPanel("TOEFL");
    }

    /// <summary>
    /// 进入真题页面
    /// </summary>
    void ShowListeningExamPaperPanel(string degree)
    {
        // The stat key joins the prefix with the degree, for example "ListeningExamSelect_L4".
        gameManager.GetComponent<Network>().SubmitClickStatToServer(string.Format("ListeningExamSelect_{0}", degree));

        ListeningExamPaperSelect examPaperSelectPanel = gameManager.listeningExamPaperSelectPanel.GetComponent<ListeningExamPaperSelect>();
        // All fields are assigned before PlayInAnimation so they are in place when that method
        // runs; this panel stays active underneath.
        examPaperSelectPanel.gameManager = gameManager;
        examPaperSelectPanel.type = "Exam";
        examPaperSelectPanel.degree = degree;
        examPaperSelectPanel.displayFrom = displayFrom;
        examPaperSelectPanel.PlayInAnimation();
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void OnReturnClick()
    {
        // The listening select panel is re-enabled before the slide-out, so it is already visible
        // while this panel moves away. gameManager.display and deactivation wait for the tween's
        // completion.
        gameManager.listeningSelectPanel.SetActive(true);
        gameObject.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => {
            gameManager.display = displayFrom;
            gameObject.SetActive(false);
        });
    }
}
