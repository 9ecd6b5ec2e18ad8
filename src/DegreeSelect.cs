/*
 * Shows the degree picker: a scrolling two-column grid of DegreeButton objects whose members
 * depend on GameManager.scene and its symbol and note types. PlayInAnimation (slide in) and Show
 * (instant) run the same sequence. Both hide every child button, then reactivate and lay out the
 * chosen set while writing each button's gameManager, degree and displayFrom. They then set the
 * header and button labels and dim the buttons the current scene refuses. OnScrollViewValueChanged
 * toggles the up and down hint arrows, and OnReturnClick shows the calling panel, records
 * lastScene and slides out; lastScene decides whether the next opening resets the scroll.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DegreeSelect : MonoBehaviour 
{
    public GameManager gameManager;

    public GameObject headerText;
    public GameObject returnButton;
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
    /// <summary>
    /// Names the panel to return to. OnReturnClick shows ListeningSelect, SymbolSelect or
    /// ReadingSelect for the matching value and later copies this value into GameManager.display.
    /// </summary>
    public string displayFrom;

    /// <summary>
    /// Set to the scene on return. When the picker next opens for the same scene, the scroll
    /// position is kept.
    /// </summary>
    public string lastScene = string.Empty;

    /// <summary>
    /// The full set of 19 buttons. Index i goes to column i % 2 and row i / 2, so this order is the
    /// on-screen order. A new array is built on every read.
    /// </summary>
    public GameObject[] buttons
    {
        get
        {
            return new GameObject[] {
                primaryButton,
                primarayGradeButton,
                juniorButton,
                juniorGradeButton,
                highButton,
                highGradeButton,
                L4Button,
                L6Button,
                PGEEButton,
                SATButton,
                BECButton,
                TOEICButton,
                TEM4Button,
                TEM8Button,
                IELTSButton,
                TOEFLButton,
                GREButton,
                GMATButton,
                NCEButton
            };
        }
    }

    /// <summary>
    /// 15 entries for symbol accents: no grade buttons and no NCE.
    /// </summary>
    public GameObject[] buttonsSymbolAccent
    {
        get
        {
            return new GameObject[] {
                primaryButton,
                juniorButton,
                highButton,
                L4Button,
                L6Button,
                PGEEButton,
                SATButton,
                BECButton,
                TOEICButton,
                TEM4Button,
                TEM8Button,
                IELTSButton,
                TOEFLButton,
                GREButton,
                GMATButton
            };
        }
    }

    /// <summary>
    /// 16 entries for phrases: the accent set plus NCE.
    /// </summary>
    public GameObject[] buttonsPhrase
    {
        get
        {
            return new GameObject[] {
                primaryButton,
                juniorButton,
                highButton,
                L4Button,
                L6Button,
                PGEEButton,
                SATButton,
                BECButton,
                TOEICButton,
                TEM4Button,
                TEM8Button,
                IELTSButton,
                TOEFLButton,
                GREButton,
                GMATButton,
                NCEButton
            };
        }
    }

    /// <summary>
    /// 14 entries for reading: no Primary, no grade buttons and no NCE.
    /// </summary>
    public GameObject[] buttonsReading
    {
        get
        {
            return new GameObject[] {
                juniorButton,
                highButton,
                L4Button,
                L6Button,
                PGEEButton,
                SATButton,
                BECButton,
                TOEICButton,
                TEM4Button,
                TEM8Button,
                IELTSButton,
                TOEFLButton,
                GREButton,
                GMATButton
            };
        }
    }

    /// <summary>
    /// 10 entries for the listening exam, in the order they are laid out.
    /// </summary>
    public GameObject[] buttonsListeningExam
    {
        get
        {
            return new GameObject[] {
                juniorButton,
                highButton,
                L4Button,
                L6Button,
                BECButton,
                TOEICButton,
                TEM4Button,
                TEM8Button,
                IELTSButton,
                TOEFLButton
            };
        }
    }

    /// <summary>
    /// Same 14 members as buttonsReading, used for notes whose type is Reading.
    /// </summary>
    public GameObject[] buttonsReadingNote
    {
        get
        {
            return new GameObject[] {
                juniorButton,
                highButton,
                L4Button,
                L6Button,
                PGEEButton,
                SATButton,
                BECButton,
                TOEICButton,
                TEM4Button,
                TEM8Button,
                IELTSButton,
                TOEFLButton,
                GREButton,
                GMATButton
            };
        }
    }

    // Use this for initialization
    void Start () 
    {
        // Sizes the return button from the screen width in Common's unit.
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }
	
	// Update is called once per frame
	void Update () 
    {
		
	}

    void HideButtons()
    {
        // The true argument includes inactive children, so buttons shown by an earlier opening are
        // found too. This must run before layout, which reactivates only the selected set.
        var buttons = gameObject.GetComponentsInChildren<Button>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].name == "ReturnButton")
            {
                continue;
            }
            buttons[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The first matching test wins, so order matters. Symbol with the Accent type is tested first,
    /// then Phrase. A Note scene with the Reading note type is tested before the plain Reading
    /// test. Anything else, including other note types, gets the full list.
    /// </summary>
    GameObject[] GetButtons()
    {
        if (gameManager.scene.Contains("Symbol") && gameManager.symbolType == "Accent")
        {
            return buttonsSymbolAccent;
        }
        if (gameManager.scene.Contains("Phrase"))
        {
            return buttonsPhrase;
        }
        if (gameManager.scene.Contains("Note") && gameManager.noteType == "Reading")
        {
            return buttonsReadingNote;
        }
        if (gameManager.scene.Contains("Reading"))
        {
            return buttonsReading;
        }
        if(gameManager.scene.Contains("ListeningExam"))
        {
            return buttonsListeningExam;
        }
        return buttons;
    }

    void SetTexts()
    {
        // The header gets fixed text for ListeningExam and Note, the scene name without spaces for
        // NewWords scenes, and the scene name plus a suffix otherwise.
        var titleText = string.Empty;
        if(gameManager.scene== "ListeningExam")
        {
            titleText = "听力真题闯关";
        }
        else if(gameManager.scene == "Note")
        {
            titleText = "笔记本";
        }
        else if (gameManager.scene.Contains("NewWords"))
        {
            titleText = Common.GetSceneName().Replace(" ", string.Empty);
        }
        else
        {
            titleText = Common.GetSceneName().Replace(" ", string.Empty) + "闯关";
        }
        headerText.GetComponent<Text>().text = titleText;
        // Titles longer than six characters get the smaller 0.6 scale.
        var scale = titleText.Length > 6 ? 0.6f : 0.7f;
        Common.SetFontSize(headerText, scale);
    }

    void InitButtonsPosition()
    {
        var parentRectTransform = gameObject.GetComponent<RectTransform>();
        var parentWidth = parentRectTransform.rect.width;
        var parentHeight = parentRectTransform.rect.height;
        // Example for a 1000-wide panel: buttons are 370 wide and about 137 high. The horizontal
        // gap is (1000 - 740) / 5 = 52 and the vertical gap is about 68.5.
        var buttonWidth = parentWidth * 0.37f;
        var buttonHeight = buttonWidth / 2.7f;
        var buttonXGap = (parentWidth - buttonWidth * 2) / 5.0f;
        var buttonYGap = buttonHeight / 2.0f;

        var buttons = GetButtons();
        for (int i = 0; i < buttons.Length; i++)
        {
            var button = buttons[i];
            button.SetActive(true);
            button.GetComponent<DegreeButton>().gameManager = gameManager;
            // Removing Button and Grade from the name gives a grade button and its plain
            // counterpart the same degree. Only hasGrade tells them apart in DegreeButton.OnClick.
            button.GetComponent<DegreeButton>().degree = button.name.Replace("Button", string.Empty).Replace("Grade", string.Empty);
            button.GetComponent<DegreeButton>().displayFrom = "DegreeSelect";
            var rect = button.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
            // Even indices sit 2 gaps from the left (104) and odd ones 3 gaps plus one button in
            // (526), which leaves 104 on the right. The five gaps split as 2 outer, 1 middle and 2
            // outer.
            float paddingX = i % 2 == 0 ? buttonXGap * 2 : buttonXGap * 3 + buttonWidth;
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, paddingX, buttonWidth);
            // Integer division i / 2 gives the row, and each row moves down one button height plus
            // one gap.
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, (i / 2) * (buttonHeight + buttonYGap), buttonHeight);
        }
        // Rows are the count rounded up to whole pairs, so 19 buttons make 10 rows. The panel
        // height drops the gap after the last row: 10 × (h + gap) − gap.
        int rows = (buttons.Length % 2 == 0) ? buttons.Length / 2 : (buttons.Length + 1) / 2;
        float buttonsPanelHeight = rows * (buttonHeight + buttonYGap) - buttonYGap;
        buttonsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonsPanelHeight);
    }

    /// <summary>
    /// Same grid as InitButtonsPosition, except that the button height comes from the panel height
    /// instead of the button width.
    /// </summary>
    void InitButtonsPositionListeningExam()
    {
        var parentRectTransform = gameObject.GetComponent<RectTransform>();
        var parentWidth = parentRectTransform.rect.width;
        var parentHeight = parentRectTransform.rect.height;
        var buttonWidth = parentWidth * 0.37f;
        // Example: a 1380-high panel gives buttons 100 high with 50 gaps. The 10 exam buttons make
        // 5 rows and a panel 700 high.
        var buttonHeight = parentHeight / 13.8f;
        var buttonXGap = (parentWidth - buttonWidth * 2) / 5.0f;
        var buttonYGap = buttonHeight / 2.0f;
        var buttons = GetButtons();
        for (int i = 0; i < buttons.Length; i++)
        {
            var button = buttons[i];
            button.SetActive(true);
            button.GetComponent<DegreeButton>().gameManager = gameManager;
            button.GetComponent<DegreeButton>().degree = button.name.Replace("Button", string.Empty).Replace("Grade", string.Empty);
            button.GetComponent<DegreeButton>().displayFrom = "DegreeSelect";
            var rect = button.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
            float paddingX = i % 2 == 0 ? buttonXGap * 2 : buttonXGap * 3 + buttonWidth;
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, paddingX, buttonWidth);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, (i / 2) * (buttonHeight + buttonYGap), buttonHeight);
        }
        int rows = (buttons.Length % 2 == 0) ? buttons.Length / 2 : (buttons.Length + 1) / 2;
        float buttonsPanelHeight = rows * (buttonHeight + buttonYGap) - buttonYGap;
        buttonsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonsPanelHeight);
    }

    void SetButtonTexts()
    {
        // Every button is labelled, including those outside the current set. Grade buttons use the
        // smaller 0.43 scale and the rest use the one-argument SetFontSize.
        var buttonGradeFontSize = 0.43f;
        primaryButton.GetComponentInChildren<Text>().text = "小 学";
        Common.SetFontSize(primaryButton);
        primarayGradeButton.GetComponentInChildren<Text>().text = "小学按年级";
        Common.SetFontSize(primarayGradeButton, buttonGradeFontSize);
        juniorButton.GetComponentInChildren<Text>().text = "初 中";
        Common.SetFontSize(juniorButton);
        juniorGradeButton.GetComponentInChildren<Text>().text = "初中按年级";
        Common.SetFontSize(juniorGradeButton, buttonGradeFontSize);
        highButton.GetComponentInChildren<Text>().text = "高 中";
        Common.SetFontSize(highButton);

        highGradeButton.GetComponentInChildren<Text>().text = "高中按年级";
        Common.SetFontSize(highGradeButton, buttonGradeFontSize);
        L4Button.GetComponentInChildren<Text>().text = "四 级";
        Common.SetFontSize(L4Button);
        L6Button.GetComponentInChildren<Text>().text = "六 级";
        Common.SetFontSize(L6Button);
        PGEEButton.GetComponentInChildren<Text>().text = "考 研";
        Common.SetFontSize(PGEEButton);
        SATButton.GetComponentInChildren<Text>().text = "SAT";
        Common.SetFontSize(SATButton);
        BECButton.GetComponentInChildren<Text>().text = "BEC";
        Common.SetFontSize(BECButton);
        TOEICButton.GetComponentInChildren<Text>().text = "托业";
        Common.SetFontSize(TOEICButton);
        TEM4Button.GetComponentInChildren<Text>().text = "专四";
        Common.SetFontSize(TEM4Button);
        TEM8Button.GetComponentInChildren<Text>().text = "专八";
        Common.SetFontSize(TEM8Button);
        IELTSButton.GetComponentInChildren<Text>().text = "雅 思";
        Common.SetFontSize(IELTSButton);
        TOEFLButton.GetComponentInChildren<Text>().text = "托 福";
        Common.SetFontSize(TOEFLButton);
        GREButton.GetComponentInChildren<Text>().text = "GRE";
        Common.SetFontSize(GREButton);
        GMATButton.GetComponentInChildren<Text>().text = "GMAT";
        Common.SetFontSize(GMATButton);
        NCEButton.GetComponentInChildren<Text>().text = "新概念";
        Common.SetFontSize(NCEButton);
    }

    public void PlayInAnimation()
    {
        // Hiding must come before layout, since layout reactivates only the buttons of the chosen
        // set.
        HideButtons();
        if(gameManager.scene== "ListeningExam")
        {
            InitButtonsPositionListeningExam();
        }
        else
        {
            InitButtonsPosition();
        }
        SetTexts();
        SetButtonTexts();
        gameManager.display = "DegreeSelect";

        gameManager.HideBannerAd();
        gameObject.SetActive(true);
        upImage.SetActive(false);
        // The down arrow starts visible except in ListeningExam, where OnScrollViewValueChanged
        // also returns early and the arrows are not used.
        if(gameManager.scene== "ListeningExam")
        {
            downImage.SetActive(false);
        }
        else
        {
            downImage.SetActive(true);
        }
        // The dimming matches DegreeButton.OnClick: TOEIC opens nothing in Reading, and Junior and
        // TOEIC open nothing in ListeningExam. Other scenes restore full alpha on those buttons
        // and on TEM4 and TEM8.
        if (gameManager.scene == "Reading")
        {
            Common.ResetAlpha(juniorButton, 1f);
            Common.ResetTextAlpha(juniorButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetAlpha(TOEICButton, 0.5f);
            Common.ResetTextAlpha(TOEICButton.GetComponentInChildren<Text>(), 0.5f);
        }
        else if(gameManager.scene== "ListeningExam")
        {
            Common.ResetAlpha(juniorButton, 0.5f);
            Common.ResetTextAlpha(juniorButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetAlpha(TOEICButton, 0.5f);
            Common.ResetTextAlpha(TOEICButton.GetComponentInChildren<Text>(), 0.5f);
        }
        else
        {
            Common.ResetAlpha(juniorButton, 1f);
            Common.ResetTextAlpha(juniorButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetAlpha(TOEICButton, 1f);
            Common.ResetTextAlpha(TOEICButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetAlpha(TEM4Button, 1f);
            Common.ResetTextAlpha(TEM4Button.GetComponentInChildren<Text>(), 1f);

            Common.ResetAlpha(TEM8Button, 1f);
            Common.ResetTextAlpha(TEM8Button.GetComponentInChildren<Text>(), 1f);
        }
        // The panel centre starts one screen width left of centre and tweens to Screen.width / 2
        // over 0.3 s. Both values use integer division.
        var pos = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = pos;

        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(delegate () 
        {            
            // The scroll reset waits for the slide to finish. It is skipped when the picker
            // reopens for the scene it was last closed from, so the place in the list is kept.
            if (lastScene == gameManager.scene)
            {
                return;
            }
            Common.ResetScrollPosition(scrollView);
        });
    }

    /// <summary>
    /// Same setup as PlayInAnimation, but it places the panel at the screen centre at once and
    /// applies the lastScene scroll rule immediately.
    /// </summary>
    public void Show()
    {
        HideButtons();
        if (gameManager.scene == "ListeningExam")
        {
            InitButtonsPositionListeningExam();
        }
        else
        {
            InitButtonsPosition();
        }
        SetTexts();
        SetButtonTexts();
        gameManager.display = "DegreeSelect";

        gameManager.HideBannerAd();
        gameObject.SetActive(true);
        upImage.SetActive(false);
        if (gameManager.scene == "ListeningExam")
        {
            downImage.SetActive(false);
        }
        else
        {
            downImage.SetActive(true);
        }
        if (gameManager.scene == "Reading")
        {
            Common.ResetAlpha(juniorButton, 1f);
            Common.ResetTextAlpha(juniorButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetAlpha(TOEICButton, 0.5f);
            Common.ResetTextAlpha(TOEICButton.GetComponentInChildren<Text>(), 0.5f);
        }
        else if (gameManager.scene == "ListeningExam")
        {
            Common.ResetAlpha(juniorButton, 0.5f);
            Common.ResetTextAlpha(juniorButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetAlpha(TOEICButton, 0.5f);
            Common.ResetTextAlpha(TOEICButton.GetComponentInChildren<Text>(), 0.5f);
        }
        else
        {
            Common.ResetAlpha(juniorButton, 1f);
            Common.ResetTextAlpha(juniorButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetAlpha(TOEICButton, 1f);
            Common.ResetTextAlpha(TOEICButton.GetComponentInChildren<Text>(), 1f);

            Common.ResetAlpha(TEM4Button, 1f);
            Common.ResetTextAlpha(TEM4Button.GetComponentInChildren<Text>(), 1f);

            Common.ResetAlpha(TEM8Button, 1f);
            Common.ResetTextAlpha(TEM8Button.GetComponentInChildren<Text>(), 1f);
        }
        var pos = new Vector2(Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = pos;

        if (lastScene == gameManager.scene)
        {
            return;
        }
        Common.ResetScrollPosition(scrollView);
    }

    public void OnScrollViewValueChanged()
    {
        if(gameManager.scene== "ListeningExam")
        {
            return;
        }
        // Unity's vertical scrollbar value is 1 at the top and 0 at the bottom. Below 0.1 only the
        // up arrow shows, above 0.9 only the down arrow, and in between both.
        var scrollPosition = scrollView.GetComponent<ScrollRect>().verticalScrollbar.value;
        if (scrollPosition < 0.1f)
        {
            Common.ShowImage(upImage);
            Common.HideImage(downImage);
        }
        else if (scrollPosition > 0.9f)
        {
            Common.HideImage(upImage);
            Common.ShowImage(downImage);
        }
        else
        {
            Common.ShowImage(upImage);
            Common.ShowImage(downImage);
        }
    }

    public void OnReturnClick()
    {
        // The calling panel is shown before this one slides away. A displayFrom other than these
        // three values shows no panel.
        if (displayFrom == "ListeningSelect")
        {
            gameManager.listeningSelectPanel.GetComponent<ListeningSelect>().Show();
        }
        if (displayFrom == "SymbolSelect")
        {
            gameManager.symbolSelectPanel.GetComponent<SymbolSelect>().Show();
        }
        if (displayFrom == "ReadingSelect")
        {
            gameManager.readingSelectPanel.GetComponent<ReadingSelect>().Show();
        }
        // Recorded before the slide so that the next opening can compare scenes.
        lastScene = gameManager.scene;
        gameObject.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(delegate () 
        {
            // display switches to the caller only after the tween, so GameManager.display still
            // reads DegreeSelect while the panel slides out.
            gameManager.display = displayFrom;
            gameObject.SetActive(false);
        });   
    }
}
