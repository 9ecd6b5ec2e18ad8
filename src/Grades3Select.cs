/*
 * Shows a modal panel of six buttons for grades seven to nine, one per term, and configures each
 * GradeButton with this panel's degree and textbook. Show fills the labels, sizes the divider
 * line, lays the buttons out in two columns, activates the panel and darkens the background.
 * OnCloseClick hides it and brightens the background again, while Hide alone leaves the background
 * dark.
 */
using UnityEngine;
using UnityEngine.UI;

public class Grades3Select : MonoBehaviour {

    public GameManager gameManager;

    public GameObject headerText;
    public GameObject lineImage;
    public GameObject buttonsPanel;
    public GameObject closeButton;
    public GameObject grade70Button;
    public GameObject grade71Button;
    public GameObject grade80Button;
    public GameObject grade81Button;
    public GameObject grade90Button;
    public GameObject grade91Button;

    public string degree;
    public string textbook;
    public string header;
    public bool isShowing;

    void Start() {
      
    }

    void Update() {
        
    }

    /// <summary>
    /// Array order matters: InitButtonsPosition derives grade and term from the index. A new array
    /// is built on each read.
    /// </summary>
    public GameObject[] buttons {
        get { return new GameObject[] { grade70Button, grade71Button, grade80Button, grade81Button, grade90Button, grade91Button }; }
    }

    void SetTexts() {
        // Shows only the text before the first '(' of header, so Abc(def) shows Abc. A header
        // without '(' is shown whole.
        headerText.GetComponent<Text>().text = header.Split('(')[0];
        Common.SetFontSize(headerText, 0.55f);

        grade70Button.GetComponentInChildren<Text>().text = "七年级上";
        grade71Button.GetComponentInChildren<Text>().text = "七年级下";
        grade80Button.GetComponentInChildren<Text>().text = "八年级上";
        grade81Button.GetComponentInChildren<Text>().text = "八年级下";
        grade90Button.GetComponentInChildren<Text>().text = "九年级上";
        grade91Button.GetComponentInChildren<Text>().text = "九年级下";

        // For rj, ninth grade has a single button: grade90Button is relabelled and grade91Button
        // hidden. InitButtonsPosition still configures and places the hidden button, so its slot
        // stays empty. The else branch re-activates it after an earlier rj showing.
        if (textbook == "rj") {
            grade90Button.GetComponentInChildren<Text>().text = "九年级";
            grade91Button.SetActive(false);
        } else {
            grade91Button.SetActive(true);
        }
    }

    void InitButtonsPosition() {
        float ButtonsPanelWidth = buttonsPanel.GetComponent<RectTransform>().rect.width;
        float ButtonsPanelHeight = buttonsPanel.GetComponent<RectTransform>().rect.height;
        float buttonWidth = ButtonsPanelWidth * 0.4f;
        float buttonHeight = buttonWidth / 2.7f;
        // The two 0.4-wide buttons leave 0.2 of the width, split into fifths. For W=1000,
        // xSpace=40, the left column starts at 80 and the right at 520, leaving 80 on each side.
        float xSpace = (ButtonsPanelWidth - buttonWidth * 2) / 5;
        // Three rows share the height with four gaps. For H=600 and buttonHeight≈148.1,
        // ySpace≈38.9.
        float ySpace = (ButtonsPanelHeight - buttonHeight * buttons.Length / 2) / (buttons.Length / 2 + 1);
        for (int i = 0; i < buttons.Length; i++) {
            GradeButton gradeButton = buttons[i].GetComponent<GradeButton>();
            gradeButton.gameManager = gameManager;
            gradeButton.degree = this.degree;
            gradeButton.textbook = this.textbook;
            // Index 0..5 maps to grades 7,7,8,8,9,9 and terms 0,1,0,1,0,1. For example, i=3 gives
            // grade 8, term 1.
            gradeButton.grade = i / 2 + 7;
            gradeButton.term = i % 2;

            RectTransform rt = buttons[i].GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);

            var distanceToLeft = (i % 2 == 0) ? (xSpace * 2) : (xSpace * 3 + buttonWidth);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, distanceToLeft, buttonWidth);
            // The first row starts 0.68 of a gap below the top, and each later row is
            // buttonHeight+ySpace lower. With the numbers above, the row tops are about 26.5,
            // 213.5 and 400.5.
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, i / 2 * (buttonHeight + ySpace) + ySpace * 0.68f, buttonHeight);
        }
    }

    void SetHeightLineImage() {
        float headerHeight = headerText.GetComponent<RectTransform>().rect.height;
        float lineImageWidth = buttonsPanel.GetComponent<RectTransform>().rect.width * 0.8f;
        // Line thickness is a twenty-fifth of the header height here; the other panels use a
        // thirtieth.
        float lineImageHeight = headerHeight / 25;

        RectTransform rt = lineImage.GetComponent<RectTransform>();
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lineImageWidth);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, lineImageHeight);
    }

    public void Show() {
        SetTexts();
        SetHeightLineImage();
        InitButtonsPosition();

        // The close button is sized to a ninth of this panel's width.
        Common.SetControlSize(closeButton, gameObject.GetComponent<RectTransform>().rect.width / 9f);

        isShowing = true;
        gameObject.SetActive(true);
        gameManager.DarkenBackground();
    }

    /// <summary>
    /// Does not brighten the background; the callers OnCloseClick and GradeButton.OnClick do that
    /// themselves.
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
