/*
 * Lists the courses of one course type. PlayInAnimation records a start time, titles the screen
 * and slides it in from the left, then slides the scroll view in. Only after that does it build
 * one CourseOptionButton per name from Common.GetCourses. All rows share this class's list, which
 * lets a row reset its siblings' colours and lets RefreshAfterVIPRegister update every lock icon.
 * Returning reopens the listening or oral select panel, destroys the rows, stops course audio and
 * submits the play-time stat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CourseSelect : MonoBehaviour {
    public GameManager gameManager;
    public GameObject returnButton;
    public GameObject headerText;
    public GameObject scrollView;
    public GameObject itemPanel;
    public GameObject courseOptionButton;

    public string displayFrom;
    public string courseType; // Course类型

    /// <summary>
    /// Set on each opening and sent with the play-time stat on return.
    /// </summary>
    public DateTime startTime;

    List<GameObject> buttons = new List<GameObject>();

    // Use this for initialization
    void Start () {
        // 设定控件尺寸
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }
	
    // Update is called once per frame
    void Update () {
    }

    // 加载文本
    void SetTexts() {
        // 标题文字
        headerText.GetComponent<Text>().text = Common.GetCourseName(courseType);
        Common.SetFontSize(headerText, 0.6f);
    }

    public void PlayInAnimation() {
        startTime = DateTime.Now;
        SetTexts();

        gameManager.display = "CourseSelect";
        gameManager.HideBannerAd();

        gameObject.SetActive(true);
        Vector2 from = new Vector2(0 - Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = from;
        gameObject.GetComponent<RectTransform>().DOMoveX(0 + Screen.width / 2, 0.3f).OnComplete(() => {
            PlayScrollViewInAnimation();
        });
    }

    void PlayScrollViewInAnimation() {
        Vector2 to = new Vector2(Screen.width / 2, scrollView.transform.position.y);
        Vector2 from = new Vector2(to.x, 0 - Screen.height / 2);

        scrollView.GetComponent<RectTransform>().DOMove(to, Common.durationScrollViewIn).SetEase(Ease.InOutCubic).OnComplete(() => {
            InstatiateCourseItems();
            Common.ResetScrollPosition(scrollView);
        });
    }

    /// <summary>
    /// Rows are as wide as the item panel and 1/4.5 of that tall, e.g. a 900-wide panel gives
    /// 200-high rows at tops 0, 200, 400 and so on.
    /// </summary>
    void InstatiateCourseItems() {
        buttons.Clear();

        float panelWidth = itemPanel.GetComponent<RectTransform>().rect.width;

        float buttonWidth = panelWidth;
        float buttonHeight = panelWidth / 4.5f;

        string[] courses = Common.GetCourses(courseType);
        int j = 0;
        for (; j < courses.Length; j++) {
            string courseName = courses[j];

            GameObject go = Instantiate(courseOptionButton);
            buttons.Add(go);
            go.transform.SetParent(itemPanel.transform);

            go.SetActive(true);
            var button = go.GetComponent<CourseOptionButton>();
            button.gameManager = gameManager;
            // Every row gets the same list object, still filling during this loop, so it holds all
            // rows by the time one is clicked.
            button.buttons = buttons;

            button.courseIndex = j;
            button.courseName = courseName;
            button.courseType = courseType;

            button.SetImageColor();
            // The ten-day oral course labels rows by day number in single-line mode instead of
            // course number and name.
            if (courseType == "Oral10Days") {
                button.SetText("第 " + (j + 1).ToString() + " 天");
            } else {
                button.SetTexts();
            }

            var rt = go.GetComponent<RectTransform>();
            // Set size
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
            // Set start of position by index
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, buttonWidth);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, buttonHeight * j, buttonHeight);
        }

        float height = buttonHeight * j;
        float gameHeight = scrollView.GetComponent<RectTransform>().rect.height;
        // Content is never shorter than the scroll view; e.g. 3 rows of 200 in a 1200-high view
        // give 1200, while 10 rows give 2000.
        height = height < gameHeight ? gameHeight : height;
        itemPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    /// <summary>
    /// Rechecks the lock on each row after a VIP change; there is nothing to do when no rows exist.
    /// </summary>
    public void RefreshAfterVIPRegister() {
        if (buttons.Count == 0) {
            return;
        }

        for (int i=0; i<buttons.Count; i++) {
            buttons[i].GetComponent<CourseOptionButton>().SetLockImage();
        }
    }

    void ClearOptionButtons() {
        for (int i = 0; i < buttons.Count; i++) {
            Destroy(buttons[i]);
        }
        buttons.Clear();
    }

    public void OnReturnClick() {
        // Ignored while the VIP tip panel is showing.
        if (!IsClickValid()) {
            return;
        }

        // Any type not starting with "Listening" returns to the oral select panel.
        if (courseType.StartsWith("Listening")) {
            gameManager.listeningSelectPanel.SetActive(true);
        } else {
            gameManager.oralSelectPanel.SetActive(true);
        }
        ClearOptionButtons();

        gameManager.audioCourse.GetComponent<AudioSource>().time = 0;
        gameManager.audioCourse.GetComponent<AudioSource>().Stop();
        gameManager.display = displayFrom;

        gameManager.GetComponent<Network>().SubmitPlayTimeStatToServer(startTime, gameManager.scene, courseType);

        GameObject go = gameObject.transform.GetComponent<RectTransform>().gameObject;
        // The panel is deactivated only when the slide-out tween finishes.
        go.GetComponent<RectTransform>().DOMoveX(0 - Screen.width / 2, 0.3f).OnComplete(() => {
            go.SetActive(false);
        });
    }

    bool IsClickValid() {
        if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing) {
            return false;
        }

        return true;
    }
}
