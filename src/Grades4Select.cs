/*
 * Shows a modal panel of eight term buttons and configures each GradeButton with this panel's
 * degree and textbook. Normally the buttons cover grades three to six. For Junior with textbook lj
 * they cover grades six to nine instead, with a single ninth-grade button. Show sets labels,
 * divider line and layout before activating the panel and darkening the background. OnCloseClick
 * hides it and brightens the background again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Grades4Select : MonoBehaviour {

    public GameManager gameManager;

    public GameObject headerText;
    public GameObject lineImage;
    public GameObject buttonsPanel;
    public GameObject closeButton;
    public GameObject grade30Button;
    public GameObject grade31Button;
    public GameObject grade40Button;
    public GameObject grade41Button;
    public GameObject grade50Button;
    public GameObject grade51Button;
    public GameObject grade60Button;
    public GameObject grade61Button;

    public string degree;
    public string textbook;
    public string header;
    public bool isShowing;

    void Start() {
    }

    void Update() {

    }

    /// <summary>
    /// Array order drives the grade and term assigned in InitButtonsPosition. A new array is built
    /// on each read.
    /// </summary>
    public GameObject[] buttons {
        get { return new GameObject[] { grade30Button, grade31Button, grade40Button, grade41Button, grade50Button, grade51Button, grade60Button, grade61Button}; }
    }

    void SetTexts() {
        // The Junior lj condition must stay identical to the one in InitButtonsPosition: this one
        // sets the labels, that one sets the grade numbers. In this case grade61Button is hidden,
        // leaving its slot empty.
        if (degree == "Junior" && textbook == "lj") {
            headerText.GetComponent<Text>().text = header.Split('(')[0];
            Common.SetFontSize(headerText, 0.55f);

            grade30Button.GetComponentInChildren<Text>().text = "六年级上";
            grade31Button.GetComponentInChildren<Text>().text = "六年级下";
            grade40Button.GetComponentInChildren<Text>().text = "七年级上";
            grade41Button.GetComponentInChildren<Text>().text = "七年级下";
            grade50Button.GetComponentInChildren<Text>().text = "八年级上";
            grade51Button.GetComponentInChildren<Text>().text = "八年级下";
            grade60Button.GetComponentInChildren<Text>().text = "九年级";
            grade61Button.GetComponentInChildren<Text>().text = "九年级";
            grade61Button.SetActive(false);

        } else {
            headerText.GetComponent<Text>().text = header.Split('(')[0];
            Common.SetFontSize(headerText, 0.55f);

            grade30Button.GetComponentInChildren<Text>().text = "三年级上";
            grade31Button.GetComponentInChildren<Text>().text = "三年级下";
            grade40Button.GetComponentInChildren<Text>().text = "四年级上";
            grade41Button.GetComponentInChildren<Text>().text = "四年级下";
            grade50Button.GetComponentInChildren<Text>().text = "五年级上";
            grade51Button.GetComponentInChildren<Text>().text = "五年级下";
            grade60Button.GetComponentInChildren<Text>().text = "六年级上";
            grade61Button.GetComponentInChildren<Text>().text = "六年级下";
            // Re-activates grade61Button in case an earlier Show for Junior lj hid it.
            grade61Button.SetActive(true);
        }
    }

    void InitButtonsPosition() {
        float ButtonsPanelWidth = buttonsPanel.GetComponent<RectTransform>().rect.width;
        float ButtonsPanelHeight = buttonsPanel.GetComponent<RectTransform>().rect.height;
        float buttonWidth = ButtonsPanelWidth * 0.4f;
        float buttonHeight = buttonWidth / 2.7f;
        float xSpace = (ButtonsPanelWidth - buttonWidth * 2) / 5;
        // Four rows share the height with five gaps: ySpace=(H-4*buttonHeight)/5.
        float ySpace = (ButtonsPanelHeight - buttonHeight * buttons.Length / 2) / (buttons.Length / 2 + 1);
        for (int i = 0; i < buttons.Length; i++) {
            GradeButton gradeButton = buttons[i].GetComponent<GradeButton>();
            gradeButton.gameManager = gameManager;
            gradeButton.degree = this.degree;
            gradeButton.textbook = this.textbook;

            // i/2 picks the grade and i%2 the term. For example, i=5 gives grade 5, term 1, or
            // grade 8, term 1 for Junior lj. The hidden grade61Button in the lj case is still
            // given grade 9, term 1.
            gradeButton.grade = i / 2 + 3;
            if (degree == "Junior" && textbook == "lj") {
                gradeButton.grade = i / 2 + 6;
            }
            gradeButton.term = i % 2;

            RectTransform rt = buttons[i].GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);

            // Even indices go in the left column at 2*xSpace. Odd ones go at 3*xSpace+buttonWidth,
            // so the outer margins are equal.
            var distanceToLeft = (i % 2 == 0) ? (xSpace * 2) : (xSpace * 3 + buttonWidth);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, distanceToLeft, buttonWidth);
            // Rows start 0.68 of a gap from the top. For H=700 and buttonHeight=100, ySpace=60 and
            // the row tops are 40.8, 200.8, 360.8 and 520.8.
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
    /// Labels and visibility are set first, then sizes and positions; the panel is activated only
    /// after layout is done.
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
    /// Leaves the background dark; only OnCloseClick and GradeButton.OnClick brighten it.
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
