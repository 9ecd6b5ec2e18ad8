/*
 * Shows a course-notes screen with two tabs, listening and oral, each holding a scroll view of
 * note rows built from the course buttons of the game manager's listening or oral select panel.
 * PlayInAnimation lays out the tab bar and slides the panel in from the left, then slides the
 * current scroll view into place. InitLayout creates the rows for the tab named by noteType only
 * after both tweens finish. Tab clicks switch noteType and build a tab's rows only the first time.
 * Built rows stay in two lists until OnReturnClick destroys both and slides the panel out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CourseNotes : MonoBehaviour {
    public GameManager gameManager;
    public GameObject headerText;
    public GameObject returnButton;
    public GameObject listeningScrollView;
    public GameObject oralScrollView;
    public GameObject listeningItemImage;
    public GameObject oralItemImage;
    public GameObject noteSelectPanel;
    public GameObject listeningButton;
    public GameObject oralButton;
    public GameObject noteOptionButton;

    /// <summary>
    /// Selects the tab; only "ListeningCourse" and "OralCourse" are recognised by the layout,
    /// lookup and tab-colour methods, so set it before PlayInAnimation.
    /// </summary>
    public string noteType;
    /// <summary>
    /// Display name written back to gameManager.display when the panel is closed.
    /// </summary>
    public string displayFrom;

    List<Vector2> positions = new List<Vector2>();
    /// <summary>
    /// Rows created for each tab; a non-empty list tells the tab click handlers that the tab is
    /// already built.
    /// </summary>
    public List<GameObject> listeningCourseOptionButtons = new List<GameObject>();
    public List<GameObject> oralCourseOptionButtons = new List<GameObject>();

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
        headerText.GetComponent<Text>().text = "课程笔记";
        Common.SetFontSize(headerText, 0.6f);

        listeningButton.GetComponentInChildren<Text>().text = "听 力";
        Common.SetFontSize(listeningButton, 0.5f);
        oralButton.GetComponentInChildren<Text>().text = "口 语";
        Common.SetFontSize(oralButton, 0.5f);
    }

    /// <summary>
    /// Splits the select panel evenly between the two tab buttons at full height, side by side from
    /// the left edge; e.g. a 600-wide panel gives each tab 300, with insets 0 and 300.
    /// </summary>
    void InitOptionButtonPositions() {
        // 选项按钮设置
        float w = noteSelectPanel.GetComponent<RectTransform>().rect.width;
        float h = noteSelectPanel.GetComponent<RectTransform>().rect.height;

        GameObject[] buttons = new GameObject[] {
            listeningButton, oralButton
        };
        // 根据个数计算每个按钮的宽度及染起点
        float buttonWidth = w / buttons.Length;
        float buttonHeight = h;
        for (int i=0; i<buttons.Length; i++) {
            GameObject go = buttons[i];
            RectTransform rt = go.GetComponent<RectTransform>();
            
            // Set size
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);

            // Set start of position by index
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, i * buttonWidth, buttonWidth);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, buttonHeight);
        }
    }

    /// <summary>
    /// Set-up runs before the slide so the tabs are laid out and coloured when they appear; the
    /// panel starts one screen width left of centre and reaches the centre in 0.3 seconds.
    /// </summary>
    public void PlayInAnimation() {
        gameManager.HideBannerAd();

        SetTexts();

        InitOptionButtonPositions();

        SetNoteSelectButton();

        gameManager.display = "CourseNotes";

        gameObject.SetActive(true);
        Vector2 from = new Vector2(0 - Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = from;
        gameObject.GetComponent<RectTransform>().DOMoveX(0 + Screen.width / 2, 0.3f).OnComplete(() => {
            PlayScrollViewInAnimation();
        });
    }

    void PlayScrollViewInAnimation() {
        GameObject scrollView = GetScrollView();

        // The scroll view keeps its current height and moves to the horizontal centre; row
        // creation is chained to the end of this tween.
        Vector2 to = new Vector2(Screen.width / 2, scrollView.transform.position.y);
        Vector2 from = new Vector2(to.x, 0 - Screen.height / 2);

        scrollView.GetComponent<RectTransform>().DOMove(to, Common.durationScrollViewIn).SetEase(Ease.InOutCubic).OnComplete(() => {
            InitLayout();
        });
    }

    /// <summary>
    /// Shows the scroll view for the current tab and rebuilds its rows; the clear step inside each
    /// Init method keeps a repeat call from stacking duplicates.
    /// </summary>
    void InitLayout() {
        if (noteType == "ListeningCourse") {
            listeningScrollView.SetActive(true);
            oralScrollView.SetActive(false);

            // 加载Option Button
            InitListeningCourseItemsImage();
        }

        if (noteType == "OralCourse") {
            listeningScrollView.SetActive(false);
            oralScrollView.SetActive(true);

            // 加载Option Button
            InitOralItemsImage();
        }
    }

    void InitListeningCourseItemsImage() {
        ClearListeningCourseOptionButtons();

        InstatiateListeningItems();      
    }

    /// <summary>
    /// Index 0 of the listening select buttons is skipped and the rest share the view height; e.g.
    /// 5 buttons in an 800-high view give 4 rows of 200 at tops 0, 200, 400 and 600, and 800 of
    /// content.
    /// </summary>
    void InstatiateListeningItems() {
        float panelWidth = listeningScrollView.GetComponent<RectTransform>().rect.width;
        float panelHeight = listeningScrollView.GetComponent<RectTransform>().rect.height;

        float buttonWidth = panelWidth;

        // 听力课程
        GameObject[] listeningOptions = gameManager.listeningSelectPanel.GetComponent<ListeningSelect>().buttons;
        float buttonHeight = panelHeight / (listeningOptions.Length - 1);

        GameObject optionButton;
        int i = 0;
        for (int j = 1; j < listeningOptions.Length; j++) {
            optionButton = listeningOptions[j];

            // The order is 1-based, hence the i - 1 in the top inset.
            i++;

            GameObject go = Instantiate(noteOptionButton);
            listeningCourseOptionButtons.Add(go);
            // Parenting comes before the inset calls so positions are measured from the item
            // image's edges.
            go.transform.SetParent(listeningItemImage.transform);

            go.SetActive(true);
            var button = go.GetComponent<NoteWordItemButton>();
            button.gameManager = gameManager;           
            button.noteType = noteType;

            // The course identifier comes from the ModeButton on the matching select button.
            button.courseType = optionButton.GetComponent<ModeButton>().option;
            button.order = i;
            button.SetTexts();
            button.SetImageColor();

            var rt = go.GetComponent<RectTransform>();
            // Set size
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
            // Set start of position by index
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, buttonWidth);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, buttonHeight * (i - 1), buttonHeight);
        }

        float height = buttonHeight * listeningCourseOptionButtons.Count;
        listeningItemImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    void InitOralItemsImage() {
        ClearOralOptionButtons();
                
        InstatiateOralItems();     
    }

    /// <summary>
    /// Every oral select button is visited and those whose object name contains "Game" are skipped;
    /// the row height still divides by the button count minus one, e.g. four buttons with one game
    /// button give three rows, each a third of the view.
    /// </summary>
    void InstatiateOralItems() {
        float panelWidth = oralScrollView.GetComponent<RectTransform>().rect.width;
        float panelHeight = oralScrollView.GetComponent<RectTransform>().rect.height;

        float buttonWidth = panelWidth;

        // 口语课程
        GameObject[] listeningOptions = gameManager.oralSelectPanel.GetComponent<OralSelect>().buttons;
        float buttonHeight = panelHeight / (listeningOptions.Length - 1);

        GameObject optionButton;
        int i = 0;
        for (int j = 0; j < listeningOptions.Length; j++) {
            optionButton = listeningOptions[j];

            if (optionButton.name.Contains("Game")) {
                continue;
            }

            // Only kept buttons are counted, so skipped ones leave no gap in order or position.
            i++;

            GameObject go = Instantiate(noteOptionButton);
            oralCourseOptionButtons.Add(go);
            go.transform.SetParent(oralItemImage.transform);

            go.SetActive(true);
            var button = go.GetComponent<NoteWordItemButton>();
            button.gameManager = gameManager;
            button.noteType = noteType;

            button.courseType = optionButton.GetComponent<ModeButton>().option;
            button.order = i;
            button.SetTexts();
            button.SetImageColor();

            var rt = go.GetComponent<RectTransform>();
            // Set size
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
            // Set start of position by index
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, buttonWidth);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, buttonHeight * (i - 1), buttonHeight);
        }

        float height = buttonHeight * oralCourseOptionButtons.Count;
        oralItemImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    /// <summary>
    /// Returns the live row list of the current tab, or null for any other noteType.
    /// </summary>
    public List<GameObject> GetOptionButtons() {
        if (noteType == "ListeningCourse") {
            return listeningCourseOptionButtons;
        }

        if (noteType == "OralCourse") {
            return oralCourseOptionButtons;
        }

        return null;
    }

    /// <summary>
    /// Re-renders only the first row whose word equals the given one; a word with no match changes
    /// nothing.
    /// </summary>
    public void RefreshOptionButton(string word) {
        var optionButtons = GetOptionButtons();
        for (int i=0; i<optionButtons.Count; i++) {
            if (optionButtons[i].GetComponent<NoteWordItemButton>().word == word) {
                optionButtons[i].GetComponent<NoteWordItemButton>().SetTexts();
                return;
            }
        }
    }

    GameObject GetScrollView() {
        if (noteType == "ListeningCourse") {
            return listeningScrollView;
        }

        if (noteType == "OralCourse") {
            return oralScrollView;
        }

        return null;
    }

    /// <summary>
    /// Does nothing when the tab is already selected; otherwise it recolours the tabs and swaps the
    /// visible scroll view, building rows only if this tab has none, so earlier rows are reused.
    /// </summary>
    public void OnListeningClick() {
        if (noteType == "ListeningCourse") {
            return;
        }

        noteType = "ListeningCourse";
        Common.PlaySoundAudio("button_click");
        SetTexts();

        SetNoteSelectButton();

        if (listeningCourseOptionButtons.Count > 0) {
            return;
        }

        InitLayout();      
    }

    public void OnOralClick() {
        if (noteType == "OralCourse") {
            return;
        }

        noteType = "OralCourse";
        Common.PlaySoundAudio("button_click");
        SetTexts();

        SetNoteSelectButton();

        if (oralCourseOptionButtons.Count > 0) {
            return;
        }

        InitLayout();
    }

    /// <summary>
    /// The chosen tab gets the highlight colour and the other gets gray; the scroll views are
    /// toggled here too, so switching to an already built tab still shows the right list.
    /// </summary>
    void SetNoteSelectButton() {
        if (noteType == "ListeningCourse") {
            listeningButton.GetComponent<Image>().color = Common.colorWordImage;
            oralButton.GetComponent<Image>().color = Common.colorGray;
            listeningScrollView.SetActive(true);
            oralScrollView.SetActive(false);
        }

        if (noteType == "OralCourse") {
            listeningButton.GetComponent<Image>().color = Common.colorGray;
            oralButton.GetComponent<Image>().color = Common.colorWordImage;
            listeningScrollView.SetActive(false);
            oralScrollView.SetActive(true);
        }
    }

    /// <summary>
    /// Destroys each row and then empties the list, so the tab handlers' count checks treat the tab
    /// as unbuilt.
    /// </summary>
    void ClearListeningCourseOptionButtons() {
        for (int i = 0; i < listeningCourseOptionButtons.Count; i++) {
            Destroy(listeningCourseOptionButtons[i]);
        }
        listeningCourseOptionButtons.Clear();
    }

    void ClearOralOptionButtons() {
        for (int i = 0; i < oralCourseOptionButtons.Count; i++) {
            Destroy(oralCourseOptionButtons[i]);
        }
        oralCourseOptionButtons.Clear();
    }

    /// <summary>
    /// Both tabs are cleared so the next opening rebuilds them; deactivation and hiding the banner
    /// wait until the slide-out tween completes.
    /// </summary>
    public void OnReturnClick() {
        ClearListeningCourseOptionButtons();
        ClearOralOptionButtons();

        gameManager.display = displayFrom;
        GameObject go = gameObject.transform.GetComponent<RectTransform>().gameObject;
        go.GetComponent<RectTransform>().DOMoveX(0 - Screen.width / 2, 0.3f).OnComplete(() => {
            go.SetActive(false);
            gameManager.HideBannerAd();
        });
    }
}
