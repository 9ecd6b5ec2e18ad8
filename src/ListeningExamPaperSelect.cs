/*
 * Paper selection screen for listening exams or exercises, chosen by type and degree.
 * PlayInAnimation sets the header text and slides the panel in from the left. It then moves the
 * scroll view to center and, when that tween ends, builds one option button per non-empty paper.
 * The buttons list is shared by reference with every created row and is used later to refresh lock
 * icons after a VIP purchase and to destroy the rows on return. OnReturnClick reopens the screen
 * that matches type, stops course audio, sends the play time measured from startTime and slides
 * the panel out.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class ListeningExamPaperSelect : MonoBehaviour {
    public GameManager gameManager;
    public GameObject returnButton;
    public GameObject headerText;
    public GameObject scrollView;
    public GameObject itemPanel;

    public GameObject listeningExamPaperOptionButton;

    public string displayFrom;
    public string degree;
    public string type;
    public DateTime startTime;

    private List<GameObject> buttons = new List<GameObject>();

    void Start() {
        // return button
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    // Update is called once per frame
    void Update() {

    }

    private void SetTexts() {
        if (type == "Exercise") {
            headerText.GetComponent<Text>().text = Common.GetListeningExerciseName(degree);
        }
        if (type == "Exam") {
            headerText.GetComponent<Text>().text = Common.GetListeningExamName(degree);
        }
        Common.SetFontSize(headerText, 0.6f);
    }

    public void PlayInAnimation() {
        // startTime is stamped on every entry, so each visit reports its own duration when the
        // player returns.
        startTime = System.DateTime.Now;
        this.SetTexts();
        this.gameManager.display = "ListeningExamPaperSelect";
        this.gameManager.HideBannerAd();
        gameObject.SetActive(true);

        // The panel's center starts half a screen width left of the screen's left edge, fully off
        // screen, and DOMoveX brings it to the center in 0.3 seconds.
        var startPos = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = startPos;

        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() => {
            this.PlayScrollViewInAnimation();
        });
    }

    private void PlayScrollViewInAnimation() {
        var startPos = new Vector2(Screen.width / 2, scrollView.transform.position.y);
        var endPos = new Vector2(startPos.x, -Screen.height / 2);

        // Building the rows and resetting the scroll position both wait for this tween, so the
        // list is filled only once the scroll view is in place.
        scrollView.GetComponent<RectTransform>().DOMove(startPos, Common.durationScrollViewIn).SetEase(Ease.OutSine).OnComplete(() => {
            this.InstatiateCourseItems();
            Common.ResetScrollPosition(scrollView);
        });
    }

    private string[] GetPapers() {
        if (type == "Exercise") {
            return Common.GetListeningExercisePapers(degree);
        }
        if (type == "Exam") {
            return Common.GetListeningExamPapers(degree);
        }
        return null;
    }

    private void InstatiateCourseItems() {
        // Only the list is emptied here. Row objects from an earlier visit are destroyed by
        // ClearOptionButtons on return.
        buttons.Clear();

        float width = itemPanel.GetComponent<RectTransform>().rect.width;
        float paddingHorizontal = 0f;
        float itemWidth = width - paddingHorizontal;
        // Rows are the full panel width and a 4.5th of it tall, so a 900-unit-wide panel gives 900
        // by 200 rows.
        float itemHeight = width / 4.5f;

        int count = 0;
        var papers = this.GetPapers();
        for (int i = 0; i < papers.Length; i++) {
            var paper = papers[i];
            // Empty entries are skipped without using up a display number, so order (count) can
            // fall behind paperIndex (i).
            if (paper == string.Empty) {
                continue;
            }
            // 最多支持 100 关
            if (i > 99) {
                continue;
            }
            count++;

            var obj = Instantiate(listeningExamPaperOptionButton);
            buttons.Add(obj);
            obj.transform.SetParent(itemPanel.transform);
            obj.gameObject.SetActive(true);

            var script = obj.GetComponent<ListeningExamPaperOptionButton>();
            script.gameManager = gameManager;
            script.type = this.type;
            // Each button gets the same list instance, including rows added later in this loop,
            // which its OnClick uses to restyle its siblings.
            script.buttons = this.buttons;
            script.degree = degree;
            script.order = count;
            script.paperIndex = i;
            script.paperName = paper;
            // These calls run before the button's own Start, which comes later and sizes the lock
            // icon from the height set below.
            script.SetImageColor();
            script.SetTexts();

            RectTransform rect = obj.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemWidth);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemHeight);

            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, itemWidth);
            // Rows are stacked from the top by display position, so the third row sits 2 *
            // itemHeight down.
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemHeight * (count - 1), itemHeight);
        }

        float panelHeight = itemHeight * (count);
        float scrollViewHeight = scrollView.GetComponent<RectTransform>().rect.height;
        // The panel is never shorter than the scroll view: 5 rows of 200 give 1000, which is
        // raised to a 1200-unit view height.
        panelHeight = panelHeight < scrollViewHeight ? scrollViewHeight : panelHeight;
        itemPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, panelHeight);
    }

    /// <summary>
    /// Each row reads the VIP flag and lock threshold again, so icons match the status after a
    /// purchase.
    /// </summary>
    public void RefreshAfterVIPRegister() {
        if (this.buttons.Count == 0) {
            return;
        }
        for (int i = 0; i < this.buttons.Count; i++) {
            var script = this.buttons[i].GetComponent<ListeningExamPaperOptionButton>();
            script.SetLockImage();
        }
    }

    private void ClearOptionButtons() {
        for (int i = 0; i < this.buttons.Count; i++) {
            Destroy(this.buttons[i]);
        }
        this.buttons.Clear();
    }

    public void OnReturnClick() {
        // Clicks are ignored while the VIP tip panel reports isShowing.
        if (!this.IsClickValid()) {
            return;
        }
        if (type == "Exam") {
            gameManager.degreeSelectPanel.GetComponent<DegreeSelect>().Show();
        }
        if (type == "Exercise") {
            gameManager.listeningExerciseSelectPanel.SetActive(true);
        }

        // Audio
        gameManager.audioCourse.GetComponent<AudioSource>().time = 0f;
        gameManager.audioCourse.GetComponent<AudioSource>().Stop();
        this.ClearOptionButtons();

        gameManager.display = displayFrom;
        // The reported play time runs from the startTime stamped in PlayInAnimation to this call.
        gameManager.GetComponent<Network>().SubmitPlayTimeStatToServer(this.startTime, gameManager.scene, degree);

        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => {
            // The panel is deactivated only after it has slid fully off screen to the left.
            this.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 显示 VIP 购买提示时，背后的界面必须不可点击
    /// </summary>
    private bool IsClickValid() {
        var script = this.gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        if (script.isShowing) {
            return false;
        }
        return true;
    }
}
