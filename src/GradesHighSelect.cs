/*
 * Shows a modal panel of up to twelve part buttons for the High degree, labelled by
 * Common.GetHighGradePartName, and configures each GradeButton with this panel's degree and
 * textbook. Parts are passed to GradeButton through term, with grade fixed at 0. Show sets labels
 * and visibility, sizes the divider, lays out two columns of six rows, activates the panel and
 * darkens the background. OnCloseClick hides it and restores the background.
 */
using UnityEngine;
using UnityEngine.UI;

public class GradesHighSelect : MonoBehaviour {

    public GameManager gameManager;

    public GameObject headerText;
    public GameObject lineImage;
    public GameObject buttonsPanel;
    public GameObject closeButton;
    public GameObject part1Button;
    public GameObject part2Button;
    public GameObject part3Button;
    public GameObject part4Button;
    public GameObject part5Button;
    public GameObject part6Button;
    public GameObject part7Button;
    public GameObject part8Button;
    public GameObject part9Button;
    public GameObject part10Button;
    public GameObject part11Button;
    public GameObject part12Button;

    public string degree;
    public string textbook;
    public string header;
    public bool isShowing;

    void Start() {

    }

    void Update() {

    }

    /// <summary>
    /// Array order gives each button its part number in InitButtonsPosition.
    /// </summary>
    public GameObject[] buttons {
        get {
            return new GameObject[] { part1Button, part2Button, part3Button, part4Button, part5Button, part6Button, part7Button, part8Button,
                                      part9Button, part10Button, part11Button, part12Button };
        }
    }

    void SetTexts() {
        headerText.GetComponent<Text>().text = header.Split('(')[0];
        Common.SetFontSize(headerText, 0.55f);

        string text = string.Empty;

        for (int i = 0; i < buttons.Length; i++) {
            // The name is looked up with the zero-based index i, while InitButtonsPosition stores
            // term as i+1. So button i shows name i and selects part i+1.
            text = Common.GetHighGradePartName(textbook, i);
            buttons[i].GetComponentInChildren<Text>().text = text;
            Common.SetFontSize(buttons[i]);
        }

        // part12Button is hidden for every textbook. For wys, parts 9 to 11 are hidden too,
        // leaving eight buttons. The else branch re-activates them after an earlier wys showing.
        part12Button.SetActive(false);

        if (textbook == "wys") {
            part9Button.SetActive(false);
            part10Button.SetActive(false);
            part11Button.SetActive(false);
        } else {
            part9Button.SetActive(true);
            part10Button.SetActive(true);
            part11Button.SetActive(true);
        }
    }

    void InitButtonsPosition() {
        float ButtonsPanelWidth = buttonsPanel.GetComponent<RectTransform>().rect.width;
        float ButtonsPanelHeight = buttonsPanel.GetComponent<RectTransform>().rect.height;
        float buttonWidth = ButtonsPanelWidth * 0.4f;
        // Unlike the grade panels, button height is a ninth of the panel height. For six rows this
        // makes ySpace=(H-6H/9)/7=H/21. For H=630, buttonHeight=70, ySpace=30 and the row tops are
        // 20.4, 120.4 and so on up to 520.4.
        float buttonHeight = ButtonsPanelHeight / 9;
        float xSpace = (ButtonsPanelWidth - buttonWidth * 2) / 5;
        float ySpace = (ButtonsPanelHeight - buttonHeight * buttons.Length / 2) / (buttons.Length / 2 + 1);
        for (int i = 0; i < buttons.Length; i++) {
            GradeButton gradeButton = buttons[i].GetComponent<GradeButton>();
            gradeButton.gameManager = gameManager;
            gradeButton.degree = this.degree;
            gradeButton.textbook = this.textbook;
            // grade is always 0 here; the part number travels in term as 1..12, and hidden buttons
            // still receive theirs.
            gradeButton.grade = 0;
            gradeButton.term = i + 1;

            RectTransform rt = buttons[i].GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);

            var distanceToLeft = (i % 2 == 0) ? (xSpace * 2) : (xSpace * 3 + buttonWidth);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, distanceToLeft, buttonWidth);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, i / 2 * (buttonHeight + ySpace) + ySpace * 0.68f, buttonHeight);
        }
    }

    void SetHeightLineImage() {
        float headerHeight = headerText.GetComponent<RectTransform>().rect.height;
        float lineImageWidth = buttonsPanel.GetComponent<RectTransform>().rect.width * 0.8f;
        // Line thickness is a thirtieth of the header height.
        float lineImageHeight = headerHeight / 30;

        RectTransform rt = lineImage.GetComponent<RectTransform>();
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lineImageWidth);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, lineImageHeight);
    }

    /// <summary>
    /// Labels and visibility are set before layout, and the panel becomes active only after the
    /// sizes and positions are in place.
    /// </summary>
    public void Show() {
        SetTexts();
        SetHeightLineImage();
        InitButtonsPosition();

        Common.SetControlSize(closeButton, gameObject.GetComponent<RectTransform>().rect.width / 9f);

        isShowing = true;
        gameObject.SetActive(true);
        gameManager.DarkenBackground();
    }

    /// <summary>
    /// Does not restore the background; OnCloseClick and GradeButton.OnClick do that.
    /// </summary>
    public void Hide() {
        isShowing = false;
        gameObject.SetActive(false);
    }

    public void OnCloseClick() {
        Hide();
        gameManager.BrightenBackground();
    }

}
