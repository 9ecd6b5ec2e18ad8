/*
 * Builds and runs the level-selection panel for the current mode. InitLevelChoosePanel clears old
 * buttons, creates a first batch of level buttons in rows under levelChooseImage, scrolls toward
 * the last saved level, puts a pulsing copy over the passed-max level's button, fades the buttons
 * in and shows a count message. While fewer buttons exist than the mode has levels, a load-more
 * button appends another batch in the rows below. levelButtons, ongoingLevelButton,
 * animationLevelButton and moreLevelsButtonObj are the shared state that ClearLevelButtons tears
 * down, and EnterGame and OnReturnClick call it before handing control elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelChoose : MonoBehaviour
{
    public GameObject headerText;
    public GameObject returnButton;
    public GameObject messageText;
    public GameObject countrySwitchButton;

    public GameObject levelButton;
    public GameObject levelChooseScrollView;

    public GameManager gameManager;

    public Mode mode;

    public List<GameObject> levelButtons = new List<GameObject>();

    /// <summary>
    /// Set by InstatiateLevelButtons to the button whose 1-based level equals passedMaxLevel; it
    /// stays unassigned when that level is outside the created range, for example when
    /// passedMaxLevel is 0.
    /// </summary>
    public GameObject ongoingLevelButton;
    /// <summary>
    /// Extra pulsing copy made by PlayOngoingLevelButtonAnimation; it is not in levelButtons, so
    /// the fade-in never touches it, and ClearLevelButtons destroys it separately.
    /// </summary>
    public GameObject animationLevelButton;

    public GameObject levelChooseImage;

    public GameObject moreLevelsButton;
    /// <summary>
    /// At most one exists: each batch destroys the previous one and creates a new one below the new
    /// last row.
    /// </summary>
    private GameObject moreLevelsButtonObj;

    public bool playInAnimation = true;

    // Size of a level button
    private float widthButton;
    /// <summary>
    /// Written by InstatiateLevelButtons and read by PlayOngoingLevelButtonAnimation, so the copy
    /// is sized correctly only after a batch has been built.
    /// </summary>
    private float heightButton;

    /// <summary>
    /// Levels 1 through this value are marked passed; it also decides how many buttons the first
    /// batch holds.
    /// </summary>
    private int passedMaxLevel;
    /// <summary>
    /// Batch size for both the first build and every load-more click.
    /// </summary>
    private int countLevelOnInit;

    // Use this for initialization
    void Start ()
    {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }
	
	// Update is called once per frame
	void Update ()
    {
    }

    /// <summary>
    /// Joins the scene and mode names with a dash and drops double spaces. Graded modes prepend the
    /// textbook name, append part, grade or term names chosen by modeIndex % 100, then turn each
    /// dash into a line break.
    /// </summary>
    public void SetLevelChooseHeaderText()
    {
        string headerString = (Common.GetSceneName() + "-" + Common.GetModeName(mode.modeIndex)).Replace("  ", string.Empty);
        if (mode.hasGrade == true)
        {
            if (mode.modeIndex % 100 == 15)
            {
                // Mode 15 strips one fixed substring from the joined name before appending its own
                // part name.
                headerString = Common.GetTextBookName(mode.textbook) + headerString.Replace("新概念", string.Empty) + Common.GetNCEGradePartName(mode.term);
            }
            else if (mode.modeIndex % 100 == 1)
            {
                // Mode 1 passes term - 1 rather than term to its part-name lookup.
                headerString = Common.GetTextBookName(mode.textbook) + headerString + Common.GetHighGradePartName(mode.textbook, mode.term - 1);
            }
            else
            {
                headerString = Common.GetTextBookName(mode.textbook) + headerString + Common.GetGradeName(mode.grade) + Common.GetTermName(mode.term);
            }
            headerString = headerString.Replace("-", "\r\n");
        }

        // The font ratio shrinks with length: up to 7 characters gives 0.53, 8 or 9 gives 0.48, 10
        // or more gives 0.39. The inserted "\r\n" counts as two characters.
        float ratio = headerString.Length > 7 ? (headerString.Length > 9 ? 0.39f : 0.48f) : 0.53f;
        Common.SetFontSize(headerText.gameObject, ratio);
        headerText.gameObject.GetComponentInChildren<Text>().text = headerString;

        if (gameManager.scene == "Symbol" && gameManager.symbolType == "Game")
        {
            countrySwitchButton.SetActive(true);
            // The label names the accent a click switches to, matching OnCountrySwitchClick. A
            // missing "EN" key reads as 0.
            string buttonText = PlayerPrefs.GetInt("EN") == 1 ? "美音" : "英音";
            countrySwitchButton.GetComponentInChildren<Text>().text = buttonText;
            Common.SetFontSizeByPixel(countrySwitchButton, 58);
        }
        else
        {
            countrySwitchButton.SetActive(false);
        }
    }

    public void InitLevelChoosePanel()
    {
        ClearLevelButtons();

        int startLevel = 0;
        countLevelOnInit = Common.GetCountLevelOnInit();

        passedMaxLevel = mode.GetSavedPassedMaxLevel();

        // Rounds passedMaxLevel down to a whole batch and adds one more batch, so the passed-max
        // button is always created. With 40 per batch, passedMaxLevel 45 gives 40 * (1 + 1) = 80
        // and passedMaxLevel 80 gives 120. The result is then capped at the mode's total.
        int countLevel = countLevelOnInit * (passedMaxLevel / countLevelOnInit + 1);
        int modeCountLevel = mode.countLevel;
        countLevel = countLevel < modeCountLevel ? countLevel : modeCountLevel;

        // Buttons are created inactive and are switched on by FadeInLevelButtons. Building comes
        // first because scrolling needs levelButtons.Count, and the animation needs
        // ongoingLevelButton and the button size.
        InstatiateLevelButtons(startLevel, countLevel, false);

        // 根据上次的进度 定位滚动条位置
        int lastLevel = mode.GetSavedLastLevel();
        SetLevelChooseScrollPosition(lastLevel);

        PlayOngoingLevelButtonAnimation();

        // 动画 淡入
        FadeInLevelButtons();

        // 弹出文字提示
        FadeInMessageText();
    }

    /// <summary>
    /// Lays out buttons from startLevel onward, row by row, as squares 0.1875 of the image width,
    /// placed from the image's left and top edges. The mode's total level count stops creation
    /// early. It then rebuilds the load-more button and resizes the scroll content.
    /// </summary>
    private void InstatiateLevelButtons(int startLevel, int count, bool visible)
    {
        GameObject levelButtonInstance;
        RectTransform rectTransform;

        float widthLevelChooseImage = levelChooseImage.GetComponent<RectTransform>().rect.width;
        float insetUnit = widthLevelChooseImage / 32;

        widthButton = 0.1875f * widthLevelChooseImage;
        heightButton = widthButton;

        int modeCountLevel = mode.countLevel;

        // Row index where this batch begins, by integer division, so later batches stack under
        // earlier rows.
        int levelIndexStart = startLevel / Common.levelButtonCountByRow;

        int y;

        int level = 0;
        // Rows needed, rounded up: with, say, 5 per row, 42 levels give 9 rows.
        int countOut = (int)Mathf.Ceil((float)count / (float)Common.levelButtonCountByRow);
        for (y = 0; y < countOut; ++y)
        {
            for (int i = 0; i < Common.levelButtonCountByRow; ++i)
            {
                // 产生一行关卡按钮
                // Create a line of level buttons.

                level = y * Common.levelButtonCountByRow + i + startLevel;
                // The inner break ends only the current row. The check after the row stops the
                // outer loop and leaves y on that row, which later decides where the load-more
                // button goes and how tall the content is.
                if (level >= modeCountLevel)
                {
                    break;
                }

                levelButtonInstance = GameObject.Instantiate(levelButton);
                levelButtons.Add(levelButtonInstance);
                levelButtonInstance.transform.SetParent(levelChooseImage.transform);
                levelButtonInstance.SetActive(visible);
                LevelButton levelButtonComp = levelButtonInstance.GetComponent<LevelButton>();
                levelButtonComp.gameManager = gameManager;
                levelButtonComp.mode = mode;
                levelButtonComp.level = level + 1;
                // Button levels are 1-based, so loop index 0 is level 1.
                levelButtonComp.passed = level + 1 <= passedMaxLevel;
                levelButtonComp.SetLevelButton();

                if (level + 1 == passedMaxLevel)
                {
                    ongoingLevelButton = levelButtonInstance;
                }

                rectTransform = levelButtonInstance.GetComponent<RectTransform>();
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
                rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, insetUnit + widthButton * i, widthButton);
                // The top inset uses the overall row (y + levelIndexStart), not the row within
                // this batch.
                rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightButton * (y + levelIndexStart), heightButton);
            }
            if (level >= modeCountLevel)
            {
                break;
            }
        }

        if (moreLevelsButtonObj != null)
        {
            Destroy(moreLevelsButtonObj);
        }

        if (levelButtons.Count != modeCountLevel)
        {
            // 加载更多关卡的按钮
            moreLevelsButtonObj = GameObject.Instantiate(moreLevelsButton);
            // The lambda reads the field when clicked, so it always refers to the current
            // load-more button.
            moreLevelsButtonObj.GetComponent<Button>().onClick.AddListener(() => { OnMoreLevelsButtonClick(moreLevelsButtonObj); });
            moreLevelsButtonObj.transform.SetParent(levelChooseImage.transform);
            moreLevelsButtonObj.GetComponentInChildren<Text>().text = "点击加载更多关卡";

            Common.SetFontSizeByPixel(moreLevelsButtonObj, 60);
            rectTransform = moreLevelsButtonObj.GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthLevelChooseImage);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, widthLevelChooseImage);
            // Placed one row below the last full row of this batch.
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightButton * (y + levelIndexStart), heightButton);
        }

        // 设置 LevelChooseImage 的大小 使其能够被滚动区域拖动
        float heightLevelChooseImageForScroll = heightButton * (y + levelIndexStart + 1);
        float heightLevelChooseScrollView = levelChooseScrollView.GetComponent<RectTransform>().rect.height;
        heightLevelChooseImageForScroll = heightLevelChooseImageForScroll < heightLevelChooseScrollView ? heightLevelChooseScrollView : heightLevelChooseImageForScroll;
        levelChooseImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightLevelChooseImageForScroll);
    }

    /// <summary>
    /// Every button starts at alpha 0 and fades to 1 over 0.8 s. Each column is delayed by 0.16 s
    /// (column * 0.8 / 5), so every row sweeps from left to right at once: column 3 starts at 0.48
    /// s. Batches from load-more are created visible and skip this fade.
    /// </summary>
    private void FadeInLevelButtons()
    {
        Sequence sequenceFade = DOTween.Sequence();
        float duration = 0.8f;

        GameObject levelButtonObj;

        for (int i = 0; i < levelButtons.Count; ++i)
        {
            levelButtonObj = levelButtons[i];
            levelButtonObj.SetActive(true);
            Common.ResetAlpha(levelButtonObj, 0);
            // 只有当隐藏 Text 然后重新显示 Text 的时候 才会重新设置 fontSize
            Common.ResetTextAlpha(levelButtonObj.GetComponentInChildren<Text>(), 0);
            levelButtonObj.SetActive(true);
            sequenceFade.Insert((i % Common.levelButtonCountByRow) * duration / 5, levelButtonObj.GetComponent<Image>().DOFade(1, duration));
            sequenceFade.Insert((i % Common.levelButtonCountByRow) * duration / 5, levelButtonObj.GetComponentInChildren<Text>().DOFade(1, duration));
        }
        sequenceFade.OnComplete(delegate () { return; });
    }

    /// <summary>
    /// Reapplies SetLevelButton to each existing button so its state reflects the new membership.
    /// It returns early when the panel was never set up or has no buttons.
    /// </summary>
    public void RefreshAfterVIPRegister()
    {
        // 以游客身份 或 会员身份 进入关卡 不刷新
        if (gameManager == null)
        {
            return;
        }

        if (levelButtons.Count == 0)
        {
            return;
        }

        for (int i = 0; i < levelButtons.Count; ++i)
        {
            levelButtons[i].GetComponent<LevelButton>().SetLevelButton();
        }
    }

    /// <summary>
    /// A ScrollRect vertical scrollbar value of 1 is the top with the default direction. Levels up
    /// to 20 scroll to the top; a higher level maps linearly. For example, level 41 with 80 buttons
    /// and 5 per row gives 0.999999 - 40/85 ≈ 0.53. The value depends on levelButtons.Count, so
    /// call this after the buttons exist.
    /// </summary>
    public void SetLevelChooseScrollPosition(int level)
    {
        int adjustedLevel = level <= 20 ? 1 : level;
        float value = 0.999999f - (float)(adjustedLevel - 1) / (float)(levelButtons.Count + Common.levelButtonCountByRow);
        levelChooseScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = value;
    }

    // 计算用于设置滚动条位置的关卡
    public virtual int GetAdjustLevelToSetScrollPosition(int level)
    {
        // Integer division truncates toward zero. Level 247 gives 245 + 2 = 247, level 100 gives
        // 100 + (-5) = 95, and level 190 gives 190 + 0 = 190.
        int adjustedLevel = (level / 5) * 5 + ((level - 200) / 20);
        return adjustedLevel;
    }

    public void OnMoreLevelsButtonClick(GameObject go)
    {
        // The count before adding is also the zero-based index of the next level, so the new batch
        // continues where the last ended.
        int levelIndex = levelButtons.Count;
        InstatiateLevelButtons(levelIndex, countLevelOnInit, true);
        SetLevelChooseScrollPosition(levelIndex);

        if (animationLevelButton != null && ongoingLevelButton != null)
        {
            // Places the pulsing copy back over the ongoing button after the content was rebuilt
            // and resized.
            animationLevelButton.transform.position = ongoingLevelButton.transform.position;
        }
    }

    /// <summary>
    /// The Phrase scene and mode 15 show only level and item totals and return early. Graded modes
    /// add the frequent-word level range and counts, and other modes also append a note from
    /// GetWordsContainedInfoString.
    /// </summary>
    private void FadeInMessageText()
    {
        messageText.SetActive(true);

        int countFrequentLevel = mode.countFrequentLevel;
        int countFrequentWord = mode.countFrequentWord;
        int countWord = mode.countWord;
        int modeCountLevel = mode.countLevel;

        string messageString = string.Empty;

        if (gameManager.scene == "Phrase")
        {
            messageString = string.Format("关卡总数：{0}  短语总数：{1}", modeCountLevel, countWord);
            messageText.GetComponent<Text>().text = messageString;
            Common.SetFontSizeByPixel(messageText, 56);
            Common.FadeInText(messageText, 1);
            return;
        }

        if (mode.modeIndex % 100 == 15)
        {
            messageString = string.Format("关卡总数：{0}  单词总数：{1}", modeCountLevel, countWord);
            messageText.GetComponent<Text>().text = messageString;
            Common.SetFontSizeByPixel(messageText, 56);
            Common.FadeInText(messageText, 1);
            return;
        }

        if (mode.hasGrade == true)
        {
            messageString = string.Format("高频单词关卡：1 - {0}， 关卡总数：{1}\n    高频单词数：{2}， 单词总数：{3}", countFrequentLevel, modeCountLevel, countFrequentWord, countWord);
        }
        else
        {
            messageString = string.Format("高频单词关卡：1 - {0}， 关卡总数：{1}\n  高频单词数：{2}， 单词总数：{3}\n(注：{4})", countFrequentLevel, modeCountLevel, countFrequentWord, countWord, GetWordsContainedInfoString());
        }

        messageText.GetComponent<Text>().text = messageString;
        Common.SetFontSizeByPixel(messageText, 56);
        Common.FadeInText(messageText, 1);
    }

    /// <summary>
    /// Picks, by modeIndex % 100, a note on which other word lists this one includes or excludes.
    /// Indexes with no case return an empty string.
    /// </summary>
    private string GetWordsContainedInfoString()
    {
        string infoString = string.Empty;
        int modeIndex = mode.modeIndex % 100;
        if (modeIndex == 0 || modeIndex == 10)
        {
            infoString = "初中单词包含小学单词";
        }
        if (modeIndex == 1)
        {
            infoString = "高中单词不包含初中单词";
        }
        if (modeIndex == 2)
        {
            infoString = "四级单词不包含初中、高中单词";
        }
        if (modeIndex == 3)
        {
            infoString = "六级单词不包含初中、高中和四级单词";
        }
        if (modeIndex == 4)
        {
            infoString = "考研单词不包含初中、高中单词";
        }
        if (modeIndex == 5)
        {
            infoString = "SAT单词不包含初中、高中单词";
        }
        if (modeIndex == 6)
        {
            infoString = "雅思单词不包含初中、高中、四级\n和六级单词";
        }
        if (modeIndex == 7)
        {
            infoString = "托福单词不包含初中、高中、四级\n和六级单词";
        }
        if (modeIndex == 8)
        {
            infoString = "GRE单词不包含初中、高中、四级\n和六级单词";
        }
        if (modeIndex == 9)
        {
            infoString = "GMAT单词不包含初中、高中、四级\n和六级单词";
        }
        if (modeIndex == 11)
        {
            infoString = "专四单词不包含初中、高中、四级\n和六级单词";
        }
        if (modeIndex == 12)
        {
            infoString = "专八单词不包含初中、高中、四级\n、六级和专四单词";
        }
        if (modeIndex == 13)
        {
            infoString = "BEC单词不包含初中、高中单词";
        }
        if (modeIndex == 14)
        {
            infoString = "托业单词不包含初中、高中单词";
        }

        return infoString;
    }

    public void EnterGame(int level)
    {
        // The panel is emptied before the mode takes over, so no stale buttons or message remain.
        ClearLevelButtons();
        ClearLevelChooseMessage();
        mode.EnterGame(level);
    }

    public void OnCountrySwitchClick()
    {
        // EN 1 means the UK accent and 0 the US accent. Each click flips it, relabels the button
        // with the other choice and shows a confirmation.
        int EN = PlayerPrefs.GetInt("EN");
        // switch to US
        if (EN == 1)
        {
            PlayerPrefs.SetInt("EN", 0);
            countrySwitchButton.GetComponentInChildren<Text>().text = "英音";
            Common.ShowMessage(gameManager.messageText, "已切换到美音", Common.colorPartWord, 52, 2.5f);
        }
        // switch to UK
        else
        {
            PlayerPrefs.SetInt("EN", 1);
            countrySwitchButton.GetComponentInChildren<Text>().text = "美音";
            Common.ShowMessage(gameManager.messageText, "已切换到英音", Common.colorPartWord, 52, 2.5f);
        }
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, but the list is cleared at once, so a
    /// rebuild in the same frame starts from index 0.
    /// </summary>
    public void ClearLevelButtons()
    {
        //清空
        for (int i = 0; i < levelButtons.Count; ++i)
        {
            Destroy(levelButtons[i]);
        }
        levelButtons.Clear();
        if (animationLevelButton != null)
        {
            Destroy(animationLevelButton);
        }

        if (moreLevelsButtonObj != null)
        {
            Destroy(moreLevelsButtonObj);
        }
    }

    public void ClearLevelChooseMessage()
    {
        messageText.GetComponent<Text>().text = string.Empty;
    }

    /// <summary>
    /// Skips when the saved level is at the end, when there is no ongoing button, or when it is
    /// locked for non-members. Otherwise it recolours the ongoing button and lays a copy over it.
    /// The copy is the last child, so it draws on top, and it scales from 0.1 to 1.1 times the
    /// button's scale every second, looping endlessly.
    /// </summary>
    void PlayOngoingLevelButtonAnimation()
    {
        if (mode.IsSavedLevelAtTheEnd())
        {
            return;
        }

        if (ongoingLevelButton == null)
        {
            return;
        }

        if (ongoingLevelButton.GetComponent<LevelButton>().IsLockNonVIP())
        {
            return;
        }

        // 颜色动画方式不可取 只能使用图片动画
        ongoingLevelButton.GetComponent<Image>().sprite = (Sprite)Resources.Load("bg_levelanimationbutton", typeof(Sprite));
        ongoingLevelButton.GetComponentInChildren<Text>().color = new Color32(255, 198, 0, 255);

        // init animationLevelButton
        if (animationLevelButton != null)
        {
            Destroy(animationLevelButton);
        }

        animationLevelButton = GameObject.Instantiate(levelButton);
        animationLevelButton.transform.SetParent(levelChooseImage.transform);
        LevelButton animationLevelButtonComp = animationLevelButton.GetComponent<LevelButton>();
        animationLevelButtonComp.gameManager = gameManager;
        animationLevelButtonComp.mode = mode;
        animationLevelButtonComp.level = ongoingLevelButton.GetComponent<LevelButton>().level;
        animationLevelButtonComp.passed = ongoingLevelButton.GetComponent<LevelButton>().passed;
        // The flag and the mode reference let LevelButton and the mode treat this copy differently
        // from a normal button.
        animationLevelButtonComp.isInOngoingLevelButtonAnimation = true;

        RectTransform rectTransform = animationLevelButton.GetComponent<RectTransform>();
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);

        mode.animationLevelButton = animationLevelButton;
        animationLevelButton.GetComponent<Image>().sprite = (Sprite)Resources.Load("bg_levelongoingbutton", typeof(Sprite));
        Text animationLevelButtonText = animationLevelButton.GetComponentInChildren<Text>();
        animationLevelButtonText.text = passedMaxLevel.ToString();
        // The copy's number starts fully transparent, so only its image shows while it pulses.
        Common.ResetTextAlpha(animationLevelButtonText, 0);
        animationLevelButton.transform.position = ongoingLevelButton.transform.position;

        Vector2 animationLevelButtonBeginScale = new Vector2(0.1f, 0.1f);
        Vector2 animationLevelButtonEndScale = ongoingLevelButton.transform.localScale * 1.1f;
        animationLevelButton.transform.localScale = animationLevelButtonBeginScale;
        animationLevelButton.GetComponent<RectTransform>().DOScale(animationLevelButtonEndScale, 1).SetLoops(-1);
    }

    /// <summary>
    /// Ignored while the membership tip is showing. If the locked-level tip is open, the first
    /// press only closes it. Otherwise it hides and empties the panel, clears the containers of the
    /// mode and of any new-words modes outside reading scenes, and reopens the selection panel this
    /// mode came from.
    /// </summary>
    public void OnReturnClick()
    {
        if (IsClickValid() == false)
        {
            return;
        }

        GameObject tipLevelChoosePanel = gameManager.tipLevelChoosePanel;
        if (tipLevelChoosePanel.GetComponent<LevelChooseTip>().isShowing == true)
        {
            tipLevelChoosePanel.GetComponent<LevelChooseTip>().Hide();
            return;
        }

        gameObject.SetActive(false);
        gameManager.AdjustRecordControlsPosition();
        ClearLevelButtons();
        ClearLevelChooseMessage();

        // 清空容器
        mode.ClearContainers();

        // 清空容器
        if (gameManager.scene.Contains("Reading") == false && gameManager.modeNewWords != null)
        {
            gameManager.modeNewWords.ClearContainers();
        }

        if (gameManager.scene.Contains("Reading") == false && gameManager.modeListeningNewWords != null)
        {
            gameManager.modeListeningNewWords.ClearContainers();
        }

        if (gameManager.scene.Contains("Reading") == false && gameManager.modePhraseNewWords != null)
        {
            gameManager.modePhraseNewWords.ClearContainers();
        }

        if (mode.hasGrade == true)
        {
            if (mode.modeIndex % 100 == 15)
            {
                gameManager.nceSelectPanel.GetComponent<NCESelect>().Show();
            }
            else
            {
                gameManager.textbookSelectPanel.GetComponent<TextbookSelect>().Show();
            }

        }
        else if (gameManager.scene == "ReadingNewWords")
        {
            // Resets the scene to "Reading" so later scene checks treat it as the reading flow
            // again.
            gameManager.scene = "Reading";
            gameManager.readingPanel.SetActive(true);
        }
        else
        {
            gameManager.degreeSelectPanel.GetComponent<DegreeSelect>().Show();
        }
    }

    private bool IsClickValid()
    {
        if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing == true)
        {
            return false;
        }

        return true;
    }
}
