/*
 * Shows a modal panel of twelve term buttons covering grades one to six, and configures each
 * GradeButton with this panel's degree and textbook. Show sets the labels, sizes the divider line,
 * lays the buttons out as two columns of six rows, activates the panel and darkens the background.
 * OnCloseClick hides it and restores the background, while Hide alone does not.
 */
using UnityEngine;
using UnityEngine.UI;

public class Grades6Select : MonoBehaviour {

    public GameManager gameManager;

    public GameObject headerText;
    public GameObject lineImage;
    public GameObject buttonsPanel;
    public GameObject closeButton;
    public GameObject grade10Button;
    public GameObject grade11Button;
    public GameObject grade20Button;
    public GameObject grade21Button;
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
    /// The array order defines each button's grade and term in InitButtonsPosition. A new array is
    /// built on every read.
    /// </summary>
    public GameObject[] buttons {
        get {
            return new GameObject[] { grade10Button, grade11Button, grade20Button, grade21Button, grade30Button, grade31Button, grade40Button, grade41Button,
                                      grade50Button, grade51Button, grade60Button, grade61Button};
        }
    }

    void SetTexts() {
        // Keeps only the part of header before the first '('.
        headerText.GetComponent<Text>().text = header.Split('(')[0];
        Common.SetFontSize(headerText, 0.55f);

        grade10Button.GetComponentInChildren<Text>().text = "一年级上";
        grade11Button.GetComponentInChildren<Text>().text = "一年级下";
        grade20Button.GetComponentInChildren<Text>().text = "二年级上";
        grade21Button.GetComponentInChildren<Text>().text = "二年级下";
        grade30Button.GetComponentInChildren<Text>().text = "三年级上";
        grade31Button.GetComponentInChildren<Text>().text = "三年级下";
        grade40Button.GetComponentInChildren<Text>().text = "四年级上";
        grade41Button.GetComponentInChildren<Text>().text = "四年级下";
        grade50Button.GetComponentInChildren<Text>().text = "五年级上";
        grade51Button.GetComponentInChildren<Text>().text = "五年级下";
        grade60Button.GetComponentInChildren<Text>().text = "六年级上";
        grade61Button.GetComponentInChildren<Text>().text = "六年级下";
    }

    void InitButtonsPosition() {
        float ButtonsPanelWidth = buttonsPanel.GetComponent<RectTransform>().rect.width;
        float ButtonsPanelHeight = buttonsPanel.GetComponent<RectTransform>().rect.height;
        // Button height follows the width, not the panel height. For W=1000, buttonWidth=400 and
        // buttonHeight≈148.1.
        float buttonWidth = ButtonsPanelWidth * 0.4f;
        float buttonHeight = buttonWidth / 2.7f;
        float xSpace = (ButtonsPanelWidth - buttonWidth * 2) / 5;
        // Six rows and seven gaps: ySpace=(H-6*buttonHeight)/7. The gaps only stay non-negative
        // when the panel is at least six button heights tall, about 889 for W=1000.
        float ySpace = (ButtonsPanelHeight - buttonHeight * buttons.Length / 2) / (buttons.Length / 2 + 1);
        for (int i = 0; i < buttons.Length; i++) {
            GradeButton gradeButton = buttons[i].GetComponent<GradeButton>();
            gradeButton.gameManager = gameManager;
            gradeButton.degree = this.degree;
            gradeButton.textbook = this.textbook;
            // i=0..11 gives grades 1..6 with terms alternating 0 and 1. For example, i=9 gives
            // grade 5, term 1.
            gradeButton.grade = i / 2 + 1;
            gradeButton.term = i % 2;

            RectTransform rt = buttons[i].GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);

            // Even indices go in the left column, odd ones in the right.
            var distanceToLeft = (i % 2 == 0) ? (xSpace * 2) : (xSpace * 3 + buttonWidth);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, distanceToLeft, buttonWidth);
            // Row tops are 0.68*ySpace plus (i/2)*(buttonHeight+ySpace), so buttons 10 and 11 sit
            // in the sixth row.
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

    public void Show() {
        SetTexts();
        SetHeightLineImage();
        InitButtonsPosition();

        // The close button's size is a ninth of this panel's width.
        Common.SetControlSize(closeButton, gameObject.GetComponent<RectTransform>().rect.width / 9f);

        isShowing = true;
        gameObject.SetActive(true);
        gameManager.DarkenBackground();
    }

    /// <summary>
    /// Background brightening is left to the caller.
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
