/*
 * Builds and runs the oral level selection screen. InitLevelChoosePanel reads the saved progress
 * from the Oral component, creates level buttons in batches of countLevelOnInit laid out in a
 * square grid inside levelChooseImage, scrolls to the last played level and fades the buttons in.
 * A trailing banner loads the next batch on click while levels remain, and a pulsing overlay marks
 * the highest passed level. EnterGame clears the grid and starts the chosen level on Oral, while
 * OnReturnClick clears it and goes back to either the oral select or new-words select panel
 * depending on the scene.
 */
using System.Collections.Generic;
using DG.Tweening;
using ReadingPen.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class OralLevelChoose : MonoBehaviour
{
    public GameObject headerText;
    public GameObject returnButton;
    public GameObject messageText;
    public GameObject oralLevelButton;
    public GameObject levelChooseScrollView;
    public GameManager gameManager;
    public Oral oral;
    public GameObject ongoingLevelButton;
    public GameObject animationLevelButton;
    public GameObject levelChooseImage;
    public GameObject moreLevelsButton;

    /// <summary>
    /// Only one load-more banner exists at a time; each batch destroys the old one and creates a
    /// new one below the last row if levels remain.
    /// </summary>
    private GameObject moreLevelsButtonObj;
    /// <summary>
    /// Button size is cached by the last layout pass and reused to size the pulsing overlay.
    /// </summary>
    private float widthButton;
    private float heightButton;
    public bool isGameEntered = false;
    private int passedMaxLevel;
    /// <summary>
    /// Batch size for both the first load and each load-more click.
    /// </summary>
    private int countLevelOnInit;

    // Use this for initialization
    void Start()
    {
        // Return
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetLevelChooseHeaderText()
    {
        // The header text depends on whether the scene is the plain oral scene or the new-sentence
        // variant.
        string tempString = gameManager.scene == "Oral" ? "口  语" : "口语生句";
        Common.SetFontSize(headerText.gameObject, 0.6f);
        headerText.gameObject.GetComponentInChildren<Text>().text = tempString;
    }

    public void InitLevelChoosePanel()
    {
        // levelButtons accumulates across load-more batches, so it is reset here before the first
        // batch.
        levelButtons.Clear();
        int startLevel = 0;

        passedMaxLevel = oral.GetSavedPassedMaxLevel();
        countLevelOnInit = Common.GetCountLevelOnInit();
        // Rounds up to whole batches past the highest passed level so it is visible. With a batch
        // size of 20, passed level 45 gives 20 * (45 / 20 + 1) = 60, and passed level 39 gives 40.
        // The batch size must be nonzero for the integer division.
        int countToInstatiate = countLevelOnInit * (passedMaxLevel / countLevelOnInit + 1);

        int tempTotalLevel = oral.countLevel;
        countToInstatiate = tempTotalLevel < countToInstatiate ? tempTotalLevel : countToInstatiate;
        // Buttons are created inactive because FadeInLevelButtons activates them after zeroing
        // their alpha.
        InstatiateLevelButtons(startLevel, countToInstatiate, false);

        int lastLevel = oral.GetSavedLastLevel();
        // Scrolling must follow creation, since the scroll value is computed from
        // levelButtons.Count.
        SetLevelChooseScrollPosition(lastLevel);

        // Animations
        PlayOngoingLevelButtonAnimation();
        FadeInLevelButtons();
        FadeInMessageText();
    }

    public bool playInAnimation = true;

    private void InstatiateLevelButtons(int startLevel, int count, bool visible)
    {
        float widthLevelChooseScrollView = levelChooseScrollView.GetComponent<RectTransform>().rect.width;
        // Layout is relative to the scroll view width: a 1/32 margin and square buttons 3/16 wide.
        // At width 640 that is a margin of 20 and 120-pixel buttons, so five per row end at 620.
        float xStart = widthLevelChooseScrollView / 32.0f;
        widthButton = (3.0f / 16.0f) * widthLevelChooseScrollView;
        heightButton = widthButton;
        float yStart = xStart;

        int countLevel = oral.countLevel;
        // Appended batches continue below existing rows; rowOffset is exact when startLevel is a
        // multiple of the row length.
        int rowOffset = startLevel / Common.levelButtonCountByRow;
        // Rows are rounded up, so with five per row a count of 20 needs 4 rows and 22 needs 5.
        int maxRow = (int)Mathf.Ceil((float)count / (float)Common.levelButtonCountByRow);

        int j = 0;
        int level = 0;
        for (j = 0; j < maxRow; j++)
        {
            for (int i = 0; i < Common.levelButtonCountByRow; i++)
            {
                // level is zero-based here; the button shows and stores level + 1.
                level = j * Common.levelButtonCountByRow + i + startLevel;
                if (level >= countLevel)
                {
                    break;
                }

                GameObject levelButtonGO = GameObject.Instantiate(oralLevelButton);
                levelButtons.Add(levelButtonGO);
                levelButtonGO.transform.SetParent(levelChooseImage.transform);
                levelButtonGO.SetActive(visible);

                OralLevelButton oralLevelButtonScript = levelButtonGO.GetComponent<OralLevelButton>();
                oralLevelButtonScript.gameManager = gameManager;
                oralLevelButtonScript.level = level + 1;
                // The highest passed level itself counts as passed, so it is open and clickable.
                oralLevelButtonScript.passed = (level + 1) <= passedMaxLevel;
                oralLevelButtonScript.SetLevelButton();

                // The ongoing button is the one whose number equals the highest passed level; when
                // that is 0 no button matches.
                if (level + 1 == passedMaxLevel)
                {
                    ongoingLevelButton = levelButtonGO;
                }

                RectTransform rect = levelButtonGO.GetComponent<RectTransform>();
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, xStart + widthButton * i, widthButton);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightButton * (j + rowOffset), heightButton);
            }
            // The outer break repeats the inner check, so creation stops at the total level count.
            // In that case j stays on the last filled row.
            if (level >= countLevel)
            {
                break;
            }
        }
        // add more banner button
        if (moreLevelsButtonObj != null)
        {
            GameObject.Destroy(moreLevelsButtonObj);
        }
        // After a full batch j equals the row after the last one, so the banner sits directly
        // beneath the grid.
        if (levelButtons.Count != countLevel)
        {
            moreLevelsButtonObj = GameObject.Instantiate(moreLevelsButton);
            moreLevelsButtonObj.GetComponent<Button>().onClick.AddListener(() => OnMoreLevelsButtonClick(this.moreLevelsButtonObj));
            moreLevelsButtonObj.transform.SetParent(levelChooseImage.transform);

            moreLevelsButtonObj.GetComponentInChildren<Text>().text = "点击加载更多关卡";
            Common.SetFontSizeByPixel(moreLevelsButtonObj, 60);

            RectTransform rect = moreLevelsButtonObj.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthLevelChooseScrollView);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, widthLevelChooseScrollView);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightButton * (j + rowOffset), heightButton);
        }

        // levelChooseImage高度勿需小于levelChooseScrollView
        float tempHeight = heightButton * (j + rowOffset + 1);
        float ht = levelChooseScrollView.GetComponent<RectTransform>().rect.height;
        tempHeight = tempHeight < ht ? ht : tempHeight;
        levelChooseImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, tempHeight);
    }

    public void SetLevelChooseScrollPosition(int level)
    {
        // Levels up to 20 all scroll to the start. Otherwise, for level 30 with 60 buttons and
        // five per row, the value is 0.999999 - 29 / 65, about 0.553.
        int tempLevel = level <= 20 ? 1 : level;
        float value = 0.999999f - (tempLevel - 1) / (float)(levelButtons.Count + Common.levelButtonCountByRow);
        levelChooseScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = value;
    }

    public virtual int GetAdjustLevelToSetScrollPosition(int level)
    {
        // specific for every screen scene
        int tempLevel = level / 5 * 5 + (level - 200) / 20;
        return tempLevel;
    }

    public void RefreshAfterVIPRegister()
    {
        // 防止此面板在VIP界面之后先行初始化，而导致的调序错误
        if (gameManager == null)
            return;
        // refresh
        for (int i = 0; i < levelButtons.Count; i++)
        {
            levelButtons[i].GetComponent<OralLevelButton>().SetLevelButton();
        }
    }

    private void FadeInLevelButtons()
    {
        Sequence sequence = DOTween.Sequence();
        float totalTime = 0.8f;
        for (int i = 0; i < levelButtons.Count; i++)
        {
            GameObject levelButtonGO = levelButtons[i];

            // Alpha is zeroed before activation so buttons do not appear at full opacity for a
            // frame before the fade starts.
            Common.ResetAlpha(levelButtonGO, 0f);
            Common.ResetTextAlpha(levelButtonGO.GetComponentInChildren<Text>(), 0f);

            levelButtonGO.SetActive(true);
            Tweener tweener = levelButtonGO.GetComponent<Image>().DOFade(1.0f, totalTime);
            // Starts are staggered by column only, so every row fades in together. With five per
            // row, columns begin at 0, 0.16, 0.32, 0.48 and 0.64 seconds, each fading over 0.8
            // seconds.
            sequence.Insert(i % Common.levelButtonCountByRow * totalTime / 5.0f, tweener);
            tweener = levelButtonGO.GetComponentInChildren<Text>().DOFade(1.0f, totalTime);
            sequence.Insert(i % Common.levelButtonCountByRow * totalTime / 5.0f, tweener);
        }
        sequence.OnComplete(() => {
        });
    }

    public void OnMoreLevelsButtonClick(GameObject go)
    {
        int startLevel = levelButtons.Count;
        // The next batch starts after the existing buttons and is created visible, since no
        // fade-in runs for it.
        InstatiateLevelButtons(startLevel, countLevelOnInit, true);
        SetLevelChooseScrollPosition(startLevel);

        // Re-aligns the pulsing overlay with the ongoing button after the grid has been extended
        // and scrolled; both objects must exist here.
        animationLevelButton.transform.position = ongoingLevelButton.transform.position;
    }

    private void FadeInMessageText()
    {
        messageText.SetActive(true);
        string groupAdResource = string.Format("  关卡总数：299  口语句子总数：999");
        Common.SetFontSize(messageText, 0.48f);
        messageText.GetComponent<Text>().text = groupAdResource;
        Common.FadeInText(messageText, 1.0f);
    }

    public void EnterGame(int selectLevel)
    {
        Common.PlaySoundAudio("button_click");

        // The grid and message are cleared before Oral receives the selected level and plays its
        // entry animation.
        isGameEntered = true;

        ClearLevelButtons();
        ClearLevelChooseMessage();

        oral.gameManager = gameManager;
        oral.currentLevel = selectLevel;
        oral.PlayInAnimation();
    }

    private void ShowVIPRegister()
    {
        string userType = PlayerPrefs.GetString("UserType");
        string displayUserType = Common.GetUserTypeName(userType);
        string tip = "当前用户类型为" + displayUserType + "用户，升级为会员用户可解锁所有口语生句关卡。";

        // set texts
        VIPTipRegister VIPTipRegisterGO = this.gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        VIPTipRegisterGO.gameManager = this.gameManager;
        VIPTipRegisterGO.from = "OralLevelChoose";
        VIPTipRegisterGO.displayFrom = "OralLevelChoose";

        VIPTipRegisterGO.SetTexts(tip, 0.19f);

        VIPTipRegisterGO.PlayInAnimation();
    }

    private void PlayOngoingLevelButtonAnimation()
    {
        // No overlay is shown when the saved level exceeds the total, when no ongoing button was
        // found or when that level is locked for non-VIP users.
        int savedLevel = oral.GetSavedPassedMaxLevel();
        if (savedLevel > oral.countLevel)
        {
            return;
        }
        if (ongoingLevelButton == null)
        {
            return;
        }
        if (ongoingLevelButton.GetComponent<OralLevelButton>().IsLockNonVIP())
        {
            return;
        }
        ongoingLevelButton.GetComponent<Image>().sprite = Resources.Load("bg_levelanimationbutton", typeof(Sprite)) as Sprite;
        // The ongoing button gets the animation sprite and a gold label colour beneath the
        // overlay.
        ongoingLevelButton.GetComponentInChildren<Text>().color = new Color(255.0f / 0xff, 198.0f / 0xff, 0.0f);

        // remove last animation
        if (animationLevelButton != null)
        {
            // Destroying the previous overlay keeps repeated initialisation from stacking pulsing
            // copies.
            GameObject.Destroy(animationLevelButton);
        }
        animationLevelButton = GameObject.Instantiate(oralLevelButton);
        animationLevelButton.transform.SetParent(levelChooseImage.transform);
        OralLevelButton oralLevelButtonScript = animationLevelButton.GetComponent<OralLevelButton>();

        oralLevelButtonScript.gameManager = gameManager;
        oralLevelButtonScript.level = ongoingLevelButton.GetComponent<OralLevelButton>().level;
        oralLevelButtonScript.passed = ongoingLevelButton.GetComponent<OralLevelButton>().passed;
        oralLevelButtonScript.isInOngoingLevelButtonAnimation = true;

        RectTransform rect = animationLevelButton.GetComponent<RectTransform>();
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
        animationLevelButton.GetComponent<Image>().sprite = Resources.Load("bg_levelongoingbutton", typeof(Sprite)) as Sprite;

        Text animationText = animationLevelButton.GetComponentInChildren<Text>();
        animationText.text = passedMaxLevel.ToString();
        // The overlay's text is fully transparent, so only its sprite pulses over the real
        // button's number.
        Common.ResetTextAlpha(animationText, 0);

        animationLevelButton.transform.position = ongoingLevelButton.transform.position;

        Vector2 startScale = new Vector2(0.1f, 0.1f);
        Vector2 endScale = ongoingLevelButton.transform.localScale * 1.1f;
        animationLevelButton.transform.localScale = startScale;

        // The scale goes from 0.1 to 1.1 times the ongoing button's scale in one second and loops
        // without end until the overlay is destroyed.
        animationLevelButton.GetComponent<RectTransform>().DOScale(endScale, 1.0f).SetLoops(-1);
    }

    public List<GameObject> levelButtons = new List<GameObject>();
    public void OnReturnClick()
    {
        // Returns are ignored while the VIP upgrade panel is showing.
        if (!IsClickValid())
        {
            return;
        }
        ClearLevelButtons();
        oral.ClearContainers();
        this.gameObject.SetActive(false);

        gameManager.display = "OralSelect";
        gameManager.AdjustRecordControlsPosition();
        // Unless new-sentence mode was entered from the welcome screen, the scene falls back to
        // plain oral, so only that path returns to the new-words select panel.
        if (!gameManager.isNewWordsFromWelcome)
        {
            if (gameManager.scene == "OralNewWords")
                gameManager.scene = "Oral";
        }
        if (gameManager.scene == "OralNewWords")
        {
            gameManager.newWordsSelectPanel.GetComponent<NewWordsSelect>().gameManager = gameManager;
            gameManager.newWordsSelectPanel.GetComponent<NewWordsSelect>().Show();
        }
        else
        {
            gameManager.oralSelectPanel.GetComponent<OralSelect>().gameManager = gameManager;
            gameManager.oralSelectPanel.GetComponent<OralSelect>().Show();
        }
    }

    /// <summary>
    /// Also destroys the pulsing overlay, since it is parented into the same grid and would
    /// otherwise outlive the buttons.
    /// </summary>
    private void ClearLevelButtons()
    {
        for (int i = 0; i < levelButtons.Count; i++)
        {
            GameObject.Destroy(levelButtons[i]);
        }
        levelButtons.Clear();
        if (animationLevelButton != null)
        {
            GameObject.Destroy(animationLevelButton);
        }
    }

    private void ClearLevelChooseMessage()
    {
        messageText.GetComponent<Text>().text = string.Empty;
    }

    private bool IsClickValid()
    {
        // VIP register
        if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return false;
        }
        return true;
    }
}
