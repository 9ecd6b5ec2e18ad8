/*
 * Drives the level-passed panel for Oral modes. An Oral sets oral and gameManager, then calls
 * PlayInAnimation, which fills the title, tip and button labels, builds one PassedOral button per
 * sentence of the finished level inside a scroll view, and slides the panel up into place. Next
 * fades it out and, once the fade ends, either shows the all-levels-complete message or asks oral
 * to enter the next level. The other buttons open the ranking, the new-sentence book and sharing,
 * each reporting a click statistic first. passedOralButtons tracks the spawned buttons so they can
 * be refreshed or destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class OralPass : MonoBehaviour
{
    // Controls

    public GameManager gameManager;
    public GameObject scrollView;
    public GameObject passOralsTitleText;
    public GameObject tipText;
    public GameObject passedOralButton;
    public GameObject passedOralPanel;
    public GameObject nextButton;
    public GameObject rankingButton;
    public GameObject passImage;
    public GameObject shareButton;
    public GameObject newOralsAddButton;
    public GameObject newOralsCountText;
    public bool isShowing;
    /// <summary>
    /// Set on the first Next click and cleared only when the fade-out finishes, so repeated taps
    /// during the fade are ignored.
    /// </summary>
    private bool nextClicked;

    // Containers

    public Oral oral;
    private List<Vector2> positions = new List<Vector2>();
    /// <summary>
    /// Buttons instantiated by SetOralButtons; emptied by DestroyPassedOralButtons.
    /// </summary>
    private List<GameObject> passedOralButtons = new List<GameObject>();

    // Post actions

    private void Start()
    {
        SetControlSize();
    }

    private void Update()
    {

    }

    public void Show()
    {
        gameObject.SetActive(true);
        isShowing = true;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        isShowing = false;
    }

    /// <summary>
    /// Sizes controls from the panel width: the pass image is 70% wide and a quarter of that tall,
    /// and the ranking button is a square at 70% of that height. A 1000-pixel panel gives a 700×175
    /// image and a 122.5 square button.
    /// </summary>
    private void SetControlSize()
    {
        float parentWidth = gameObject.GetComponent<RectTransform>().rect.width;
        float passImageSize = parentWidth * 0.7f;
        float passImageHeight = passImageSize / 4;
        float passImageLeft = (parentWidth - passImageSize) / 2;

        // pass

        RectTransform rt = passImage.GetComponent<RectTransform>();
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, passImageSize);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, passImageHeight);


        RectTransform rect = rankingButton.GetComponent<RectTransform>();
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, passImageHeight * 0.7f);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, passImageHeight * 0.7f);
    }

    public void PlayInAnimation()
    {


        SetText();
        SetButtonText();
        SetOralButtons();

        // The finish sound plays in the Oral and OralNewWords displays only when background music
        // is switched off.
        if ((gameManager.display == "Oral") ||
            (gameManager.display == "OralNewWords"))
        {
            string backgroundMusic = PlayerPrefs.GetString("BackgroundMusic");
            if (backgroundMusic == "Off")
            {
                Common.PlaySoundAudio("word_over");
            }
        }

        this.isShowing = true;
        gameObject.SetActive(true);
        scrollView.SetActive(true);

        float parentWidth = gameManager.oralPanel.GetComponent<RectTransform>().rect.width;
        float parentHeight = gameManager.oralPanel.GetComponent<RectTransform>().rect.height;
        float passHeight = gameManager.oralPassPanel.GetComponent<RectTransform>().rect.height;

        // A value of 1 is the top of a Unity vertical scrollbar, so the list opens at its first
        // sentence.
        scrollView.GetComponent<ScrollRect>().verticalScrollbar.value = 1;

        // Starts half a panel-height below the bottom edge and moves to the centre of the oral
        // panel in 0.42 s, then calls the mode's medal animation (empty in OralNewWords).
        Vector3 from = new Vector3(parentWidth / 2, -passHeight / 2, 0);
        Vector3 to = new Vector3(parentWidth / 2, parentHeight / 2, 0);

        gameObject.transform.position = from;
        gameObject.transform.DOMove(to, 0.42f).OnComplete(() =>
        {
            oral.PlayMedalAnimation();
        });
    }

    private void SetText()
    {
        List<string> oralEnglishs = oral.oralEnglishsCurrentLevel;

        string text = string.Format("本关记忆{0}句口语", oralEnglishs.Count);
        passOralsTitleText.GetComponent<Text>().text = text;
        Common.SetFontSizeByPixel(passOralsTitleText.gameObject, 68);

        // Random.Range with ints excludes the upper bound, so the index stays inside the tip
        // array.
        int randomIndex = UnityEngine.Random.Range(0, Common.GetTipString().Length);
        text = "小贴士：" + Common.GetTipString()[randomIndex];
        tipText.GetComponent<Text>().text = text;

        // Tips longer than 50 characters get the smaller 0.21 ratio.
        float adjustRatio = text.Length > 50 ? 0.21f : 0.22f;
        Common.SetFontSize(tipText, adjustRatio);

        SetNewOralsCountText();
    }

    public void SetNewOralsCountText()
    {
        // Reads the count from the Oral panel's component rather than from oral.
        newOralsCountText.GetComponent<Text>().text = gameManager.oralPanel.GetComponent<Oral>().newOrals.Count.ToString();
        Common.SetFontSizeByPixel(newOralsCountText, 53);
    }

    /// <summary>
    /// Old buttons are destroyed first so reopening doesn't stack duplicates. Each button spans the
    /// scroll view width, is width / 2.5 tall and sits i × that height from the top; the content
    /// panel gets the total height but never less than the view. For a 500-wide, 800-tall view with
    /// 3 sentences: 200-tall buttons at 0, 200 and 400, and an 800-tall panel.
    /// </summary>
    public void SetOralButtons()
    {
        List<string> oralEnglishs = oral.oralEnglishsCurrentLevel;

        string english;

        float parentWidth = scrollView.GetComponent<RectTransform>().rect.width;
        float parentHeight = scrollView.GetComponent<RectTransform>().rect.height;

        float buttonWidth = parentWidth;
        float buttonHeight = parentWidth / 2.5f;

        DestroyPassedOralButtons();

        // Generate Buttons

        for (int i = 0; i < oralEnglishs.Count; i++)
        {
            english = oralEnglishs[i];

            GameObject button = Instantiate(passedOralButton);
            this.passedOralButtons.Add(button);
            button.transform.SetParent(passedOralPanel.transform);
            button.SetActive(true);

            // Set texts

            PassedOral _button = button.GetComponent<PassedOral>();
            _button.gameManager = gameManager;
            _button.oral = oral;
            _button.english = english; ;
            _button.index = i;
            _button.SetImageColor();

            _button.SetNewOralImage();
            _button.SetButtonText();
            _button.SetNoteImage();

            RectTransform rt = button.GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonWidth / 2);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, buttonWidth);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, buttonHeight * i, buttonHeight);
        }

        float passedOralPanelHeight = buttonHeight * oralEnglishs.Count;
        passedOralPanelHeight = passedOralPanelHeight < parentHeight ? parentHeight : passedOralPanelHeight;
        passedOralPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, passedOralPanelHeight);
    }

    private void SetButtonText()
    {
        // Shows "完  成" when currentLevel is one past countLevel, for example countLevel 4 and
        // currentLevel 5; OnNextClick uses the same test to choose between finishing and the next
        // level.
        string clickText = (oral.currentLevel - 1) == oral.countLevel ? "完  成" : "下一关";
        nextButton.GetComponentInChildren<Text>().text = clickText;
        Common.SetFontSizeByPixel(nextButton, 70);

        newOralsAddButton.GetComponentInChildren<Text>().text = "生句本";
        Common.SetFontSizeByPixel(newOralsAddButton, 55);

        shareButton.GetComponentInChildren<Text>().text = "分  享";
        Common.SetFontSizeByPixel(shareButton, 55);
    }

    // Events

    public void OnNextClick()
    {
        if (this.nextClicked)
        {
            return;
        }
        this.nextClicked = true;

        Common.PlaySoundAudio("button_click");
        // The list is hidden at once, before the fade starts.
        scrollView.SetActive(false);

        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(() =>
        {
            nextClicked = false;

            gameObject.SetActive(false);
            isShowing = false;
            // Alpha goes back to 1 after the fade so the panel is visible the next time it is
            // activated.
            Common.ResetPanelAlpha(gameObject, 1f);

            DestroyPassedOralButtons();

            // Last level, finish all courses.
            if ((oral.currentLevel - 1) == oral.countLevel)
            {
                oral.ShowLevelsCompleteMessage();
            }
            else
            {
                oral.EnterNextLevel();
            }
        });
    }

    public void OnRankingClick()
    {
        Common.PlaySoundAudio("button_click");
        // The statistic name is this class name plus a suffix; the ranking panel gets the mode's
        // runtime class name, such as OralNewWords, as where it came from.
        gameManager.GetComponent<Network>().SubmitClickStatToServer(this.GetType().Name + "_Ranking");

        Ranking _rankingPanel = gameManager.rankingPanel.GetComponent<Ranking>();
        _rankingPanel.gameManager = gameManager;
        _rankingPanel.displayFrom = oral.GetType().Name;
        _rankingPanel.PlayInAnimation();
    }

    public void RefreshWordNoteButton()
    {
        for (int i = 0; i < this.passedOralButtons.Count; i++)
        {
            // Redraws each spawned button's note image.
            this.passedOralButtons[i].GetComponent<PassedOral>().SetNoteImage();
        }
    }

    public void OnNewOralsAddClick()
    {
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer(this.GetType().Name + "_NewOralsAdd");

        // Stores "Oral" under NewWordsSelect before opening the panel.
        PlayerPrefs.SetString("NewWordsSelect", "Oral");
        NewWordsAdd _newWordsAddPanel = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
        _newWordsAddPanel.gameManager = gameManager;
        _newWordsAddPanel.displayFrom = "NewWordsSelect";
        _newWordsAddPanel.PlayInAnimation();
    }

    public void OnShareClick()
    {
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer(this.GetType().Name + "_Share");

        int score = PlayerPrefs.GetInt("Score");

        // Android and the editor share a screenshot through the game manager; the iPhone check is
        // separate and passes the stored score to the native share bridge.
        if (Common.IsAndroid() || Common.IsEditor())
        {
            // Ready to share.
            gameManager.ShareScreenshot(true);
        }

        if (Common.IsIPhone())
        {
            IOSBridge.Share(score);
        }
    }

    private void FadeOutPassedOralButtons()
    {
        for (int i = 0; i < passedOralButtons.Count; i++)
        {
            passedOralButtons[i].GetComponentInChildren<Image>().DOFade(0.0f, 0.3f);
        }
    }

    public void DestroyPassedOralButtons()
    {
        for (int i = 0; i < this.passedOralButtons.Count; i++)
        {
            Destroy(this.passedOralButtons[i]);
        }
        // Cleared after destroying so later loops never touch destroyed objects.
        this.passedOralButtons.Clear();
    }
}
