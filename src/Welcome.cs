/*
 * Runs the main menu screen. InitWelcomePanel lays out and hides the menu, then Show starts a
 * chained intro in which each DOTween completion starts the next stage: logo letters, version
 * text, the main buttons, the eight bottom buttons, then the close button. Once the main buttons
 * finish, scroll changes toggle up and down hint images. Most click handlers check that no upgrade
 * tip is showing, play a click sound and report a stat. They then record scene state on the shared
 * GameManager, hand that manager and "Welcome" to the target panel, and start its entry animation.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Welcome : MonoBehaviour
{
    public GameObject scrollView;

    public GameObject upImage;
    public GameObject downImage;
    public GameObject buttonsPanel;

    public GameObject symbolButton;
    public GameObject wordGameButton;
    public GameObject listeningGameButton;
    public GameObject oralGameButton;
    public GameObject phraseGameButton;
    public GameObject grammarButton;
    public GameObject writingButton;
    public GameObject readingButton1;
    public GameObject closeButton;
    public GameObject adminButton;

    public GameObject ying;
    public GameObject yu;
    public GameObject xiao1;
    public GameObject xiao2;
    public GameObject le;
    public GameObject dog;
    public GameObject logoImage;

    public GameObject versionNameText;

    // bottom buttons
    public GameObject rankingButton;
    public GameObject competitionButton;
    public GameObject storeButton;
    public GameObject settingsButton;
    public GameObject meButton;
    public GameObject newWordsButton;
    public GameObject readingButton;
    public GameObject notesButton;

    /// <summary>
    /// Both arrays are static and are filled lazily by the buttons and bottomButtons getters; once
    /// built, they keep the references captured on first access.
    /// </summary>
    private static GameObject[] m_BottomButtons;
    private static GameObject[] m_Buttons;

    /// <summary>
    /// Passed as displayFrom to each panel opened from this menu.
    /// </summary>
    private string display = "Welcome";

    /// <summary>
    /// Gate for OnScrollViewValueChanged. InitWelcomePanel clears it, and it stays false until the
    /// main buttons' fade-in sequence completes, so scroll events during layout or intro never
    /// touch the hint images.
    /// </summary>
    private bool buttonsInAnimationFinished = false;

    /// <summary>
    /// When false, Show skips the logo letter animation and goes straight to the dog shake and
    /// version text. The buttons' completion step also skips InitRecorder and InitWordSearch.
    /// </summary>
    public bool playInAnimation = true;

    public GameManager gameManager
    {
        get;
        set;
    }

    public int modeIndex
    {
        get;
        set;
    }

    void Start()
    {
        // Both stay hidden until the intro reveals them, the logo in FadeInLogoDog and the close
        // button in PlayCloseButtonInAnimation.
        logoImage.SetActive(false);
        closeButton.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// This order is the top-to-bottom layout order in InitButtonsPosition and the stagger order in
    /// PlayButtonsInAnimation. writingButton and adminButton are not in the array, so neither loop
    /// positions, activates or animates them.
    /// </summary>
    public GameObject[] buttons
    {
        get
        {
            if (m_Buttons == null)
            {
                m_Buttons = new[]
                {
                    symbolButton,
                    wordGameButton,
                    phraseGameButton,
                    grammarButton,
                    listeningGameButton,
                    oralGameButton,
                    readingButton1,
                };
            }

            return m_Buttons;
        }
    }

    /// <summary>
    /// This order is the left-to-right placement in SetBottomButtonsPosition and drives the
    /// centre-out stagger in PlayBottomButtonsInAnimation. The spacing formula in
    /// SetBottomButtonsPosition assumes exactly eight entries.
    /// </summary>
    public GameObject[] bottomButtons
    {
        get
        {
            if (m_BottomButtons == null)
            {
                m_BottomButtons = new[]
                {
                    rankingButton,
                    competitionButton,
                    newWordsButton,
                    readingButton,
                    notesButton,
                    storeButton,
                    meButton,
                    settingsButton,
                };
            }

            return m_BottomButtons;
        }
    }

    /// <summary>
    /// Must run before Show. It clears the scroll gate, hides both hint images at zero alpha, and
    /// sizes and places the close, main and bottom buttons. It leaves the main and bottom buttons
    /// inactive so the intro can reveal them.
    /// </summary>
    public void InitWelcomePanel()
    {
        // Reset to false at the beginning of every init!!!!
        buttonsInAnimationFinished = false;

        upImage.SetActive(false);
        downImage.SetActive(false);
        Common.ResetAlpha(upImage, 0);
        Common.ResetAlpha(downImage, 0);

        SetCloseButton();

        InitButtonsPosition();
        SetButtonText();

        SetBottomButtonsPosition();
    }

    void InitButtonsPosition()
    {
        // get outside panel width and height
        var width = buttonsPanel.GetComponent<RectTransform>().rect.width;
        var height = buttonsPanel.GetComponent<RectTransform>().rect.height;

        // Buttons take 80% of the panel width, with a 6.2:1 aspect ratio and half a button height
        // between rows. With a panel width of 1000: buttonWidth is 800, buttonHeight is about
        // 129.03, leftMargin is 100 and verticalSpace is about 64.52.
        var buttonWidth = width * 0.8f;
        var buttonHeight = buttonWidth / 6.2f;

        var leftMargin = (width - buttonWidth) / 2;
        var verticalSpace = buttonHeight / 2;

        // set position for button
        RectTransform btn;
        for (var i = 0; i < buttons.Length; i++)
        {
            btn = buttons[i].GetComponent<RectTransform>();
            // set size
            btn.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            btn.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);

            // set position
            btn.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, leftMargin, buttonWidth);
            // Each row is one button height plus one gap below the previous one, so in the example
            // button i starts about 193.55·i from the top.
            btn.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, i * (buttonHeight + verticalSpace), buttonHeight);
        }

        // set height for button panel
        var panelHeight = buttons.Length * (buttonHeight + verticalSpace) - verticalSpace;
        // The content height covers every row minus the trailing gap: 7 × 193.55 − 64.52 ≈ 1290.3
        // in the example, so the scroll content ends at the bottom of the last button.
        buttonsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, panelHeight);

        // The scroll position is reset after the content is resized, so the view starts from a
        // known place.
        Common.ResetScrollPosition(scrollView);
    }

    /// <summary>
    /// Called on each scroll change and also once from the main buttons' completion step. It
    /// returns early while the intro gate is closed or while gameManager.quitValid is set.
    /// </summary>
    public void OnScrollViewValueChanged()
    {
        if (!buttonsInAnimationFinished)
        {
            return;
        }

        if (gameManager.quitValid)
        {
            return;
        }

        // Below 0.1 only upImage shows, above 0.9 only downImage shows, and in between both show;
        // for example, 0.5 shows both.
        var normalizedPosition = scrollView.GetComponent<ScrollRect>().verticalScrollbar.value;

        if (normalizedPosition < 0.1f)
        {
            Common.ShowImage(upImage);
            Common.HideImage(downImage);
        }
        else if (normalizedPosition > 0.9f)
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

    /// <summary>
    /// Each menu button gets its label and font size here and is then left inactive. writingButton
    /// is labelled and hidden too, but since it is not in buttons, the intro never activates it.
    /// </summary>
    void SetButtonText()
    {
        symbolButton.GetComponentInChildren<Text>().text = "音          标";
        Common.SetFontSize(symbolButton);
        symbolButton.SetActive(false);

        wordGameButton.GetComponentInChildren<Text>().text = "单          词";
        Common.SetFontSize(wordGameButton);
        wordGameButton.SetActive(false);

        listeningGameButton.GetComponentInChildren<Text>().text = "听          力";
        Common.SetFontSize(listeningGameButton);
        listeningGameButton.SetActive(false);

        oralGameButton.GetComponentInChildren<Text>().text = "口          语";
        Common.SetFontSize(oralGameButton);
        oralGameButton.SetActive(false);

        phraseGameButton.GetComponentInChildren<Text>().text = "短          语";
        Common.SetFontSize(phraseGameButton);
        phraseGameButton.SetActive(false);

        grammarButton.GetComponentInChildren<Text>().text = "语          法";
        Common.SetFontSize(grammarButton);
        grammarButton.SetActive(false);

        writingButton.GetComponentInChildren<Text>().text = "写          作";
        Common.SetFontSize(writingButton);
        writingButton.SetActive(false);

        readingButton1.GetComponentInChildren<Text>().text = "阅          读";
        Common.SetFontSize(readingButton1);
        readingButton1.SetActive(false);

        // The admin button is labelled either way and is shown only when the stored UserId equals
        // one of two fixed values; otherwise it is hidden.
        var userId = PlayerPrefs.GetString("UserId");
        adminButton.GetComponentInChildren<Text>().text = "Admin";
        Common.SetFontSize(adminButton, 0.5f);

        if (userId == "admin@mail.example" || userId == "10000000000")
        {
            adminButton.SetActive(true);
        }
        else
        {
            adminButton.SetActive(false);
        }
    }

    /// <summary>
    /// Entry point of the intro chain, called after InitWelcomePanel has laid out the screen.
    /// </summary>
    public void Show()
    {
        if (playInAnimation)
        {
            PlayLogoAnimation();
        }
        else
        {
            OnLogoAnimationComplete();
        }
    }

    void SetVersionNameText()
    {
        var version = "版本：" + Common.GetVersionName();
        versionNameText.GetComponent<Text>().text = version;
        Common.SetFontSize(versionNameText, 0.75f);
    }

    void ShowButtons()
    {
        for (var i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetActive(true);
        }
    }

    void ShowBottomButtons()
    {
        for (var i = 0; i < bottomButtons.Length; i++)
        {
            bottomButtons[i].SetActive(true);
        }
    }

    /// <summary>
    /// The logo and dog fade in over 2 s as standalone tweens, running alongside the letter
    /// sequence rather than inside it.
    /// </summary>
    void FadeInLogoDog()
    {
        logoImage.SetActive(true);
        Common.ResetAlpha(logoImage, 0);
        logoImage.GetComponent<Image>().DOFade(1, 2f);

        Common.ResetAlpha(dog, 0);
        dog.GetComponent<Image>().DOFade(1, 2f);
    }

    /// <summary>
    /// The close button is a square 1/10.6 of the panel width, inset from the top-right corner by
    /// 1/4.5 of its size; a 1060-wide panel gives a 100×100 button inset about 22.2 from each edge.
    /// </summary>
    void SetCloseButton()
    {
        var width = gameObject.GetComponent<RectTransform>().rect.width;

        var buttonWidth = width / 10.6f;
        var buttonHeight = buttonWidth;

        var btn = closeButton.GetComponent<RectTransform>();
        btn.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
        btn.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);

        // set position
        btn.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, buttonWidth / 4.5f, buttonWidth);
        btn.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, buttonHeight / 4.5f, buttonHeight);
    }

    void SetBottomButtonsPosition()
    {
        var width = gameObject.GetComponent<RectTransform>().rect.width;
        var height = gameObject.GetComponent<RectTransform>().rect.height;

        // Bottom buttons are squares sized like the close button. For a 1060-wide panel, each is
        // 100 wide.
        var buttonWidth = width / 10.6f;
        var buttonHeight = buttonWidth;

        // The eight buttons span the whole width with seven equal gaps: (1060 − 800) / 7 ≈ 37.14,
        // so button i sits at about 137.14·i and the last one ends at 1060.
        var horizontalSpace = (width - buttonWidth * 8) / 7;

        for (var i = 0; i < bottomButtons.Length; i++)
        {
            // Deactivated here so they stay hidden until PlayBottomButtonsInAnimation turns them
            // on.
            bottomButtons[i].SetActive(false);
            var btn = bottomButtons[i].GetComponent<RectTransform>();
            btn.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            btn.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);

            btn.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (buttonWidth + horizontalSpace) * i, buttonWidth);
            // A top inset of height − buttonHeight puts each button's bottom edge on the panel's
            // bottom edge.
            btn.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, height - buttonHeight, buttonHeight);
        }
    }

    /// <summary>
    /// Each bottom button grows from zero scale and fades in over 0.8 s with an OutBack ease. Their
    /// start times fan outwards from the middle of the row.
    /// </summary>
    void PlayBottomButtonsInAnimation()
    {
        var seq = DOTween.Sequence();
        var buttonsCount = bottomButtons.Length;
        for (var i = 0; i < buttonsCount; i++)
        {
            var button = bottomButtons[i];
            button.SetActive(true);
            Common.ResetAlpha(button, 0);

            // zoom in
            button.transform.localScale = new Vector2(0, 0);

            var duration = 0.8f;

            var tweener1 = button.GetComponent<RectTransform>().DOScale(1, duration).SetEase(Ease.OutBack);

            // With 8 buttons the half is 4. Indices 0–3 get offsets 3, 2, 1, 0, and indices 4–7
            // get 0, 1, 2, 3. So buttons 3 and 4 start at once and buttons 0 and 7 start last, at
            // 0.36 s.
            if (i < buttonsCount / 2)
            {
                float current = buttonsCount / 2 - 1 - i;
                seq.Insert(current * 0.12f, tweener1);
            }
            else
            {
                float current = i - buttonsCount / 2;
                seq.Insert(current * 0.12f, tweener1);
            }

            // fade in
            var tweener2 = button.GetComponent<Image>().DOFade(1, duration).SetEase(Ease.OutBack);
            if (i < buttonsCount / 2)
            {
                float current = buttonsCount / 2 - 1 - i;
                seq.Insert(current * 0.12f, tweener2);
            }
            else
            {
                float current = i - buttonsCount / 2;
                seq.Insert(current * 0.12f, tweener2);
            }
        }

        // Music is enabled, and the close button appears, only after the whole bottom-row sequence
        // finishes.
        seq.OnComplete(delegate ()
        {
            gameManager.musicEnable = true;
            PlayCloseButtonInAnimation();
        });
    }

    /// <summary>
    /// Hides the word search button and gives it and the word search panel the shared gameManager.
    /// It also stores both objects' current world positions on the gameManager as their origin
    /// positions.
    /// </summary>
    public void InitWordSearch()
    {
        var wordSearchButton = gameManager.wordSearchButton;
        wordSearchButton.SetActive(false);

        wordSearchButton.GetComponent<WordSearchButton>().gameManager = gameManager;
        gameManager.wordSearchPanel.GetComponent<WordSearchPanel>().gameManager = gameManager;

        var originPositionWordSearchButton = (Vector2)wordSearchButton.transform.position;
        gameManager.originPositionWordSearchButton = originPositionWordSearchButton;
        gameManager.originPositionWordSearchPanel = (Vector2)gameManager.wordSearchPanel.transform.position;
    }

    /// <summary>
    /// Hides the recorder image, button and play button, wires gameManager into the Recorder and
    /// RecordPlay components, and gives Recorder the image to use.
    /// </summary>
    public void InitRecorder()
    {
        gameManager.recorderImage.SetActive(false);
        gameManager.recorderButton.SetActive(false);
        gameManager.recordPlayButton.SetActive(false);

        gameManager.recorderButton.GetComponent<Recorder>().gameManager = gameManager;
        gameManager.recorderButton.GetComponent<Recorder>().recorderImage = gameManager.recorderImage;

        gameManager.recordPlayButton.GetComponent<RecordPlay>().gameManager = gameManager;

        var originPositionRecordButton = (Vector2)gameManager.recorderButton.transform.position;
        var originPositionRecordPlayButton = (Vector2)gameManager.recordPlayButton.transform.position;
        var originPositionRecordImage = (Vector2)gameManager.recorderImage.transform.position;

        // Appends three entries in a fixed order: record button, play button, then image. Each
        // call appends again rather than replacing earlier entries.
        gameManager.originPositionsRecord.AddRange(new[] { originPositionRecordButton, originPositionRecordPlayButton, originPositionRecordImage });
    }

    /// <summary>
    /// The version text slides in from the left and fades in over 0.5 s; when the fade completes,
    /// the main buttons start.
    /// </summary>
    private void FadeVersionNameTextIn()
    {
        SetVersionNameText();

        Common.ResetTextAlpha(versionNameText.GetComponent<Text>(), 0);

        var originPosition = (Vector2)versionNameText.transform.position;

        // set initial position
        var width = versionNameText.GetComponent<RectTransform>().rect.width;
        // The y position is kept; x is set to the negative of the text's rect width, so the text
        // starts left of the origin.
        versionNameText.transform.position = new Vector2(-1 * width, originPosition.y);

        versionNameText.GetComponent<RectTransform>().DOMove(originPosition, 0.5f);
        versionNameText.GetComponent<Text>().DOFade(1, 0.5f).OnComplete(delegate ()
        {
            PlayButtonsInAnimation();
        });
    }

    public void PlayButtonsInAnimation()
    {
        var seq = DOTween.Sequence();

        Tweener tweenerItem;

        var duration = 0.6f;
        for (var i = 0; i < buttons.Length; i++)
        {
            var btn = buttons[i];
            btn.SetActive(true);

            // With seven buttons, only index 6 (readingButton1) takes this branch. It is activated
            // at whatever alpha it already has, without a fade.
            if (i > 5)
            {
                // only the first 6 buttons have animation
                continue;
            }

            Common.ResetAlpha(btn, 0);
            Common.ResetTextAlpha(btn.GetComponentInChildren<Text>(), 0);

            // fade in
            tweenerItem = btn.GetComponent<Image>().DOFade(1, duration);
            // Each of the first six buttons starts 0.05 s after the previous one, with image and
            // label fading together. Index 5 starts at 0.25 s, so the sequence lasts 0.85 s.
            seq.Insert(i * 0.05f, tweenerItem);

            tweenerItem = btn.GetComponentInChildren<Text>().DOFade(1, duration);
            seq.Insert(i * 0.05f, tweenerItem);
        }

        // On completion the bottom row starts, and recorder and word search setup runs only when
        // playInAnimation is set. The scroll gate opens only at the end, after which downImage is
        // shown.
        seq.OnComplete(delegate ()
        {
            OnScrollViewValueChanged();
            PlayBottomButtonsInAnimation();

            if (playInAnimation)
            {
                InitRecorder();
                InitWordSearch();
            }
            gameManager.AdjustRecordControlsPosition();

            buttonsInAnimationFinished = true;
            Common.ShowImage(downImage);
        });
    }

    /// <summary>
    /// Five letter images each start at 8× their resting scale and shrink back while fading in over
    /// 0.45 s. Each starts 0.45 s after the previous, so they land one at a time and the sequence
    /// ends at 2.25 s.
    /// </summary>
    public void PlayLogoAnimation()
    {
        FadeInLogoDog();

        var seq = DOTween.Sequence();

        // animation of 'ying, yu, xiao1, xiao2, le'
        var words = new[] { ying, yu, xiao1, xiao2, le };

        // All five are reset to zero alpha before any tween starts. The second loop activates them
        // all at once, but each stays invisible until its own fade begins.
        for (var i = 0; i < words.Length; i++)
        {
            words[i].SetActive(false);
            Common.ResetAlpha(words[i], 0);
        }

        for (var i = 0; i < words.Length; i++)
        {
            // initial status
            var word = words[i];
            word.SetActive(true);

            var image = word;
            // The target scale is whatever localScale the letter has at call time.
            var finalScale = (Vector2)image.transform.localScale;
            var initScale = finalScale * 8;
            image.transform.localScale = initScale;

            var tweener = image.GetComponent<RectTransform>().DOScale(finalScale, 0.45f);
            seq.Insert(0.45f * i, tweener);

            tweener = image.GetComponent<Image>().DOFade(1, 0.45f);
            seq.Insert(0.45f * i, tweener);
        }

        seq.OnComplete(delegate ()
        {
            OnLogoAnimationComplete();
        });
    }

    void OnLogoAnimationComplete()
    {
        // The dog shakes in position and rotation for 0.5 s. FadeVersionNameTextIn starts right
        // away rather than waiting for the shake to end.
        dog.GetComponent<RectTransform>().DOShakePosition(0.5f, 5f, 10, 90, false);
        dog.GetComponent<RectTransform>().DOShakeRotation(0.5f, 10, 10, 90);

        FadeVersionNameTextIn();
    }

    void PlayCloseButtonInAnimation()
    {
        closeButton.SetActive(true);
        closeButton.transform.localScale = new Vector2(0, 0);
        // The close button pops from zero scale with an OutBack ease, over the shared
        // game-controls duration.
        closeButton.GetComponent<RectTransform>().DOScale(1, Common.durationGameControlsInAnimation).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Clicks are blocked only while the upgrade tip panel reports isShowing.
    /// </summary>
    bool IsClickValid()
    {
        if (gameManager.upgradeTipPanel.GetComponent<UpgradeTip>().isShowing)
        {
            return false;
        }

        return true;
    }

    public void OnSymbolGameClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Welcome_Symbol");

        // Scene names set here and in the other handlers tell the next panel which activity was
        // chosen.
        gameManager.scene = "Symbol";

        var symbolSelect = gameManager.symbolSelectPanel.GetComponent<SymbolSelect>();
        symbolSelect.gameManager = gameManager;

        gameManager.isNewWordsFromWelcome = false;

        symbolSelect.displayFrom = display;
        symbolSelect.PlayInAnimation();
    }

    public void OnWordGameClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Welcome_Word");

        gameManager.scene = "Word";

        // Word and Phrase both open the same degree select panel; only gameManager.scene, "Word"
        // or "Phrase", tells them apart.
        var degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
        degreeSelect.gameManager = gameManager;

        gameManager.isNewWordsFromWelcome = false;

        degreeSelect.displayFrom = display;
        degreeSelect.PlayInAnimation();
    }

    public void OnListeningGameClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Welcome_Listening");

        gameManager.scene = "Listening";

        var listeningSelect = gameManager.listeningSelectPanel.GetComponent<ListeningSelect>();
        listeningSelect.gameManager = gameManager;

        gameManager.isNewWordsFromWelcome = false;

        listeningSelect.displayFrom = display;
        listeningSelect.PlayInAnimation();
    }

    public void OnPhraseClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Welcome_Phrase");
        gameManager.scene = "Phrase";

        var degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
        degreeSelect.gameManager = gameManager;

        gameManager.isNewWordsFromWelcome = false;

        degreeSelect.displayFrom = display;
        degreeSelect.PlayInAnimation();
    }

    public void OnGrammarClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Welcome_Grammar");
        gameManager.scene = "Grammar";

        var grammarSelect = gameManager.grammarSelectPanel.GetComponent<GrammarSelect>();
        grammarSelect.gameManager = gameManager;

        gameManager.isNewWordsFromWelcome = false;

        grammarSelect.displayFrom = display;
        grammarSelect.PlayInAnimation();
    }


    public void OnOralGameClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Welcome_Oral");
        // Oral clears the scene to an empty string instead of naming an activity.
        gameManager.scene = "";

        gameManager.isNewWordsFromWelcome = false;

        var oralSelect = gameManager.oralSelectPanel.GetComponent<OralSelect>();
        oralSelect.gameManager = gameManager;

        oralSelect.displayFrom = display;
        oralSelect.PlayInAnimation();
    }

    public void OnCompetitionClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Welcome_Competition");


        // Competition sets a scene but leaves isNewWordsFromWelcome at whatever value it last had.
        gameManager.scene = "WordCompetition";


        var competitionSelect = gameManager.competitionSelectPanel.GetComponent<CompetitionSelect>();
        competitionSelect.gameManager = gameManager;

        competitionSelect.displayFrom = display;
        competitionSelect.PlayInAnimation();
    }

    public void OnNewWordsClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Welcome_NewWords");


        gameManager.scene = "";
        // New Words is one of two handlers that set isNewWordsFromWelcome to true; Me is the
        // other.
        gameManager.isNewWordsFromWelcome = true;

        var newWordsSelect = gameManager.newWordsSelectPanel.GetComponent<NewWordsSelect>();
        newWordsSelect.gameManager = gameManager;

        newWordsSelect.displayFrom = display;
        newWordsSelect.PlayInAnimation();
    }

    public void OnNoteClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Welcome_Note");

        // Note sets its scene but leaves isNewWordsFromWelcome unchanged.
        gameManager.scene = "Note";

        var noteSelect = gameManager.noteSelectPanel.GetComponent<NoteSelect>();
        noteSelect.gameManager = gameManager;


        noteSelect.displayFrom = display;
        noteSelect.PlayInAnimation();
    }

    public void OnReadingClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Welcome_Reading");

        // Reading clears isNewWordsFromWelcome but leaves gameManager.scene unchanged.
        gameManager.isNewWordsFromWelcome = false;

        var readingSelect = gameManager.readingSelectPanel.GetComponent<ReadingSelect>();
        readingSelect.gameManager = gameManager;

        readingSelect.displayFrom = display;
        readingSelect.PlayInAnimation();
    }

    public void OnStoreClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Welcome_Store");

        // The store button opens the panel held in gameManager.freePanel, through its Free
        // component.
        var freePanel = gameManager.freePanel.GetComponent<Free>();
        freePanel.gameManager = gameManager;

        freePanel.displayFrom = display;
        freePanel.PlayInAnimation();
    }

    public void OnRankingClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Welcome_Ranking");
        // Ranking and Settings change neither scene nor isNewWordsFromWelcome.
        var rankingPanel = gameManager.rankingPanel.GetComponent<Ranking>();
        rankingPanel.gameManager = gameManager;

        rankingPanel.displayFrom = display;
        rankingPanel.PlayInAnimation();
    }

    public void OnSettingsClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Welcome_Settings");

        var settings = gameManager.settingsPanel.GetComponent<Settings>();
        settings.gameManager = gameManager;

        settings.displayFrom = display;
        settings.PlayInAnimation();
    }

    public void OnMeClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Welcome_Me");



        // Me sets isNewWordsFromWelcome to true but leaves gameManager.scene unchanged.
        gameManager.isNewWordsFromWelcome = true;

        var mePanel = gameManager.mePanel.GetComponent<Me>();
        mePanel.gameManager = gameManager;

        mePanel.displayFrom = display;
        mePanel.PlayInAnimation();
    }

    public void OnCloseClick()
    {
        // Close skips the upgrade-tip check, click sound and stat report, and quits directly.
        gameManager.QuitGame();
    }

    public void OnAdminClick()
    {
        // Admin also skips the upgrade-tip check, click sound and stat report before opening the
        // admin panel.
        var adminPanel = gameManager.adminPanel.GetComponent<Admin>();
        adminPanel.gameManager = gameManager;

        adminPanel.displayFrom = display;
        adminPanel.PlayInAnimation();
    }
}
