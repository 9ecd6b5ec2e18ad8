/*
 * Runs the on-screen controls of a word and phonetic-symbol game screen. It sizes buttons from the
 * screen width and plays DOTween entry animations that start each control off-screen and move it
 * back to where the scene placed it. It opens and folds two fan-out menus (dictionary and more)
 * from positions recorded once, and routes each button to a shared panel reached through
 * gameManager, copying the current word and textbook context from mode onto that panel. The menus
 * share the dictsOut/moreOut flags and the recorded position lists, so InitDictPositions and
 * InitMorePositions must run before the matching Show call. OnReturnClick closes one open layer
 * per press and leaves the screen only when nothing is left open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Both gameManager and mode are set from outside and are read by nearly every method, so they must
/// be assigned before Show, any entry animation or any click handler runs.
/// </summary>
public class SymbolGame : MonoBehaviour
{
    public GameManager gameManager { get; set; }
    public Mode mode { get; set; }

    public GameObject levelText;
    public GameObject returnButton;
    public GameObject meButton;
    public GameObject coinImage;
    public GameObject scoreText;
    public GameObject remainText;
    public GameObject descriptionText;
    public GameObject wordText;
    public GameObject wordButton;
    public GameObject phonogramText;
    public GameObject shakePhonogramText;
    public GameObject tipButton;
    public GameObject storeButton;
    public GameObject shareButton;
    public GameObject newWordsAddButton;
    public GameObject animateBonusText;
    public GameObject newScoreText;
    public GameObject letterText;
    public GameObject pentagramImage;
    public GameObject dictTipText;
    public GameObject newWordButton;
    public GameObject noteButton;
    public GameObject newWordsCountText;
    public GameObject bottomPanel;
    public GameObject wordSpellButton;
    public GameObject phonogramSpellButton;

    // dict
    public GameObject dictButton;
    public GameObject dictYoudaoButton;
    public GameObject dictJinshanButton;
    public GameObject dictBingButton;
    public GameObject dictOxfordButton;
    public GameObject dictCambridgeButton;
    /// <summary>
    /// Layout positions of dictControls in the same index order, filled once by InitDictPositions.
    /// Index 0 is the dictionary toggle button itself: every sub-button fans out from that point
    /// and folds back to it.
    /// </summary>
    private List<Vector2> dictPositions = new List<Vector2>();
    /// <summary>
    /// True while the dictionary sub-buttons are fanned out. ShowDictControls and HideDictControls
    /// check it first, so a repeated call does nothing.
    /// </summary>
    public bool dictsOut;

    public GameObject moreButton;
    public GameObject rankingButton;
    public GameObject competitionButton;
    public GameObject readingButton;
    public GameObject settingsButton;
    /// <summary>
    /// Layout positions of moreControls in index order, filled once by InitMorePositions. Index 0,
    /// the more button, is the origin the fan-out starts from and returns to.
    /// </summary>
    private List<Vector2> morePositions = new List<Vector2>();
    /// <summary>
    /// True while the more sub-buttons are out. It is kept by ShowMoreControls and HideMoreControls
    /// and read by OnMoreButtonClick and OnReturnClick.
    /// </summary>
    public bool moreOut;

    public GameObject rootWordPanel;
    public GameObject symbolWordButton;

    /// <summary>
    /// Point the bonus text flies to in PlayBonusAnimation. It is captured by
    /// InitOriginPositionOfAnimateBonusText and stays the zero vector if that is never called.
    /// </summary>
    public Vector2 originPositionOfAnimateBonusText;
    public bool isDiskAnimating;

    /// <summary>
    /// Written back to gameManager.display when OnReturnClick leaves the screen.
    /// </summary>
    public string displayFrom; // "HomePage"，"LevelChoose"
    public bool isShowing;
    /// <summary>
    /// Chooses the exit path in OnReturnClick: back to the new-words level chooser when true, or
    /// back to level choice for the mode when false.
    /// </summary>
    public bool isNewWords; // New word panel enter SymbolGame

    /// <summary>
    /// Score saved in PlayerPrefs when Show runs. OnReturnClick compares it with scoreOut to decide
    /// whether an achievement is sent.
    /// </summary>
    public int scoreIn;
    public int scoreOut;

    /// <summary>
    /// Start of the visit, reset in Show and passed to the play-time statistic on return.
    /// </summary>
    public DateTime startTime;

    private void Start()
    {
        InitControlsSize();
    }

    private void Update()
    {

    }

    /// <summary>
    /// Builds a new array from the current field values on every read. This set is what
    /// HideUIControls deactivates, besides the two menu lists.
    /// </summary>
    public GameObject[] uIControls
    {
        get
        {
            return new GameObject[] {
                levelText,
                returnButton,
                meButton,
                coinImage,
                scoreText,
                remainText,
                descriptionText,
                tipButton,
                storeButton,
                shareButton,
                newWordsAddButton,
                wordButton,
                wordText,
                phonogramText,
                shakePhonogramText,
                dictTipText,
                newWordButton,
                noteButton,
                newWordsCountText,
                wordSpellButton,
                phonogramSpellButton
            };
        }
    }

    /// <summary>
    /// Order matters: index 0 is the toggle button and indices 1 to 5 are the sub-buttons in
    /// fan-out order. The last element is the one that slides back visibly when the menu folds.
    /// </summary>
    public GameObject[] dictControls
    {
        get
        {
            return new GameObject[]
            {
                dictButton,
                dictYoudaoButton,
                dictJinshanButton,
                dictBingButton,
                dictOxfordButton,
                dictCambridgeButton
            };
        }
    }

    /// <summary>
    /// Same layout rule as dictControls: index 0 is the more button and the rest fan out from it.
    /// storeButton also appears in uIControls, so HideUIControls deactivates it from both lists.
    /// </summary>
    public GameObject[] moreControls
    {
        get
        {
            return new GameObject[]
            {
                moreButton,
                rankingButton,
                competitionButton,
                readingButton,
                storeButton,
                settingsButton
            };
        }
    }

    /// <summary>
    /// The order must match the three labels set by index in PlayOperationButtonsInAnimation: tip,
    /// new-words add, then share.
    /// </summary>
    public GameObject[] operationButtons
    {
        get
        {
            return new GameObject[]
            {
                tipButton,
                newWordsAddButton,
                shareButton
            };
        }
    }

    /// <summary>
    /// Every size here derives from one unit of Screen.width / 10.5. For a 1080-pixel-wide screen
    /// the unit is about 102.9 px, so operation buttons become about 154 by 103 px. The return
    /// button uses its own divisor from Common.
    /// </summary>
    public void InitControlsSize()
    {
        var unit = Screen.width / 10.5f;
        for (var i = 0; i < moreControls.Length; i++)
        {
            Common.SetControlSize(moreControls[i], unit);
        }
        for (var i = 0; i < dictControls.Length; i++)
        {
            Common.SetControlSize(dictControls[i], unit);
        }
        Common.SetControlSize(newWordButton, unit);
        Common.SetControlSize(noteButton, unit);
        Common.SetControlSize(meButton, unit);
        for (var i = 0; i < operationButtons.Length; i++)
        {
            // Operation buttons are sized directly as 1.5 units wide by 1 unit tall, while the
            // other buttons go through Common.SetControlSize with one unit.
            var control = operationButtons[i].GetComponent<RectTransform>();
            control.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, unit * 1.5f);
            control.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, unit);
        }
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    /// <summary>
    /// Deactivates the header, operation, floating and bottom controls plus both menus. Panels such
    /// as bottomPanel, rootWordPanel and animateBonusText are not in these lists and keep their
    /// state.
    /// </summary>
    public void HideUIControls()
    {
        for (int i = 0; i < uIControls.Length; i++)
        {
            uIControls[i].SetActive(false);
        }

        for (int i = 0; i < dictControls.Length; i++)
        {
            dictControls[i].SetActive(false);
        }

        for (int i = 0; i < moreControls.Length; i++)
        {
            moreControls[i].SetActive(false);
        }
    }

    /// <summary>
    /// Records positions only on the first call, so later calls cannot overwrite them with
    /// positions taken while buttons are moving or folded. The first call must happen while the
    /// sub-buttons still sit at their scene layout positions.
    /// </summary>
    public void InitDictPositions()
    {
        if (dictPositions.Count != 0)
        {
            return;
        }
        for (var i = 0; i < dictControls.Length; i++)
        {
            dictPositions.Add(dictControls[i].transform.position);
        }
    }

    public void InitOriginPositionOfAnimateBonusText()
    {
        // Must be read before the first bonus animation moves the text away from its layout
        // position.
        originPositionOfAnimateBonusText = animateBonusText.transform.position;
    }

    /// <summary>
    /// Same once-only capture as InitDictPositions, applied to the more menu.
    /// </summary>
    public void InitMorePositions()
    {
        if (morePositions.Count != 0)
        {
            return;
        }
        for (var i = 0; i < moreControls.Length; i++)
        {
            morePositions.Add(moreControls[i].transform.position);
        }
    }

    /// <summary>
    /// Sets the three labels by index, then slides each button in from the right.
    /// </summary>
    public void PlayOperationButtonsInAnimation()
    {
        operationButtons[0].GetComponentInChildren<Text>().text = "提 示";
        operationButtons[1].GetComponentInChildren<Text>().text = "生 词";
        operationButtons[2].GetComponentInChildren<Text>().text = "分 享";
        for (var i = 0; i < operationButtons.Length; i++)
        {
            var operationButton = operationButtons[i];
            operationButton.SetActive(true);
            Common.SetFontSize(operationButton, 0.5f);
            // The current position is taken as the end point, so this must run while the button
            // rests at its layout position. Running it during an earlier slide would make a
            // mid-flight point the new target.
            var endPosition = (Vector2)operationButton.transform.position;
            var width = operationButton.GetComponent<RectTransform>().rect.width;
            // Screen.width plus half the button width puts the button just past the right edge
            // before it slides back.
            operationButton.transform.position = new Vector2(
                Screen.width + width / 2,
                endPosition.y
            );
            operationButton.GetComponent<RectTransform>().DOMoveX(
                endPosition.x,
                Common.durationGameControlsInAnimation
            );
        }
    }

    /// <summary>
    /// Texts are set first so the headers arrive already filled in. ScoreText receives gameManager
    /// before its object becomes active.
    /// </summary>
    public void PlayHeadersInAnimation()
    {
        SetTexts();
        scoreText.GetComponent<ScoreText>().gameManager = gameManager;
        var components = new GameObject[] { returnButton, meButton, levelText, coinImage, scoreText };
        for (var i = 0; i < components.Length; i++)
        {
            components[i].SetActive(true);
            var endPosition = (Vector2)components[i].transform.position;
            // Adds Screen.height to the resting y, so each header drops from above. A header
            // resting at y 1800 on a 1920-high screen starts at y 3720.
            components[i].transform.position = new Vector2(endPosition.x, Screen.height + endPosition.y);
            components[i].GetComponent<RectTransform>().DOMoveY(
                    endPosition.y,
                    Common.durationGameControlsInAnimation
            );
        }
    }

    /// <summary>
    /// Splits the bottom panel width into sevenths: a margin of 1/7, buttons 2/7 wide and 1/7 tall.
    /// The phonogram button covers 1/7 to 3/7 and the word button covers 4/7 to 6/7. For a 700 px
    /// panel, the buttons are 200 by 100 at left insets 100 and 400, each with a top inset of 10.
    /// </summary>
    public void PlayBottomsInAnimation()
    {
        var bottomPanelWidth = bottomPanel.GetComponent<RectTransform>().rect.width;
        var sideMargin = bottomPanelWidth / 7;
        var widthButton = sideMargin * 2;
        var heightButton = sideMargin;

        var control = phonogramSpellButton.GetComponent<RectTransform>();
        control.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
        control.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
        control.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, sideMargin, widthButton);
        control.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, sideMargin / 10, heightButton);

        control = wordSpellButton.GetComponent<RectTransform>();
        control.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
        control.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
        control.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, sideMargin * 4, widthButton);
        control.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, sideMargin / 10, heightButton);

        wordSpellButton.SetActive(true);
        wordSpellButton.GetComponentInChildren<Text>().text = "单词拼写";
        // The text alpha is forced to 0 first so the fade always runs from invisible to 0.6 over
        // 0.5 s, even if an earlier call left it visible.
        Common.ResetTextAlpha(wordSpellButton.GetComponentInChildren<Text>(), 0f);
        wordSpellButton.GetComponentInChildren<Text>().DOFade(0.6f, 0.5f);
        Common.SetFontSizeByPixel(wordSpellButton, 58);

        phonogramSpellButton.SetActive(true);
        phonogramSpellButton.GetComponentInChildren<Text>().text = "音标拼写";
        Common.ResetTextAlpha(phonogramSpellButton.GetComponentInChildren<Text>(), 0f);
        phonogramSpellButton.GetComponentInChildren<Text>().DOFade(0.6f, 0.5f);
        Common.SetFontSizeByPixel(phonogramSpellButton, 58);
    }

    /// <summary>
    /// Keeps the endless coin spin so the next PlayCoinAnimation can kill it instead of stacking a
    /// second spin on the same transform.
    /// </summary>
    private Tweener coinTweener;

    /// <summary>
    /// The coin is resized to 1/18 of the screen width on every call before the spin restarts.
    /// </summary>
    public void PlayCoinAnimation()
    {
        coinImage.SetActive(true);
        Common.SetControlSize(coinImage, Screen.width / 18f);

        // LocalAxisAdd adds a full turn each loop, and SetLoops(-1) repeats it without end. Each
        // call kills the tween of the call before.
        if (coinTweener != null) {
            coinTweener.Kill();
        }
        coinTweener = coinImage.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0),
            Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd)
            .SetEase(Ease.Linear);
        coinTweener.SetLoops(-1);
    }

    /// <summary>
    /// Resets both floating buttons to their unmarked sprites and transparent alpha, then bounces
    /// them in from scale 0.
    /// </summary>
    public void PlayFloatingButtonsInAnimation()
    {
        // The insertion times stagger the two buttons: the note button starts at 0 and the
        // new-word button starts halfway through the note button's bounce.
        var sequence = DOTween.Sequence();

        noteButton.SetActive(true);
        mode.isNoted = false;
        Common.ResetAlpha(noteButton, Common.transparentAlpha);
        noteButton.GetComponent<Image>().sprite = Resources.Load("note1", typeof(Sprite)) as Sprite;
        noteButton.transform.localScale = new Vector2(0, 0);

        Tweener t1 = noteButton.GetComponent<RectTransform>().DOScale(1, Common.durationGameControlsInAnimation).SetEase(Ease.OutBounce);
        sequence.Insert(0, t1);

        // In the ReadingNewWords scene only the note button is brought in. The new-word button,
        // its flag and its count text are left as they were.
        if (gameManager.scene == "ReadingNewWords")
        {
            return;
        }

        newWordButton.SetActive(true);
        mode.isNewWord = false;
        Common.ResetAlpha(newWordButton, Common.transparentAlpha);
        newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
        newWordButton.transform.localScale = new Vector2(0, 0);

        // The count text is refreshed only after the bounce finishes, so the number appears once
        // the button has landed.
        Tweener t2 = newWordButton.GetComponent<RectTransform>().DOScale(1, Common.durationGameControlsInAnimation)
            .SetEase(Ease.OutBounce)
            .OnComplete(() =>
            {
                SetNewWordCountText();
            });
        sequence.Insert(Common.durationGameControlsInAnimation / 2, t2);
    }

    /// <summary>
    /// Chooses the new-word sprite for the current word from list membership. When the state
    /// differs from the previous word's (isNewWordLastWord), the button spins a full turn on Y and
    /// swaps the sprite at the end. When the state is unchanged, the sprite swaps at once.
    /// </summary>
    public void SetNewWordImage()
    {
        if (mode.newWords.Contains(mode.correctSelectedWord))
        {
            mode.isNewWord = true;
            if (!mode.isNewWordLastWord)
            {
                newWordButton.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        newWordButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
                    });
            }
            else
            {
                newWordButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            }
        }
        else
        {
            mode.isNewWord = false;
            if (mode.isNewWordLastWord)
            {
                newWordButton.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
                    });
            }
            else
            {
                newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            }
        }
    }

    /// <summary>
    /// Derives the note state from PlayerPrefs and uses the same spin-or-swap rule as
    /// SetNewWordImage, based on isNotedLastWord.
    /// </summary>
    public void SetNoteImage()
    {
        // The % operator binds tighter than +, so modeIndex 515 with the word "apple" gives the
        // key "WordNote15apple".
        string noteKey = "WordNote" + mode.modeIndex % 100 + mode.correctSelectedWord;
        string noteValue = PlayerPrefs.GetString(noteKey);
        // A missing key reads as an empty string, so both a missing key and the "norecord" value
        // count as no note.
        if (noteValue != string.Empty && noteValue != "norecord")
        {
            mode.isNoted = true;
            if (!mode.isNotedLastWord)
            {
                noteButton.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        noteButton.GetComponent<Image>().sprite = Resources.Load("note", typeof(Sprite)) as Sprite;
                    });
            }
            else
            {
                noteButton.GetComponent<Image>().sprite = Resources.Load("note", typeof(Sprite)) as Sprite;
            }
        }
        else
        {
            mode.isNoted = false;
            if (mode.isNotedLastWord)
            {
                noteButton.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        noteButton.GetComponent<Image>().sprite = Resources.Load("note1", typeof(Sprite)) as Sprite;
                    });
            }
            else
            {
                noteButton.GetComponent<Image>().sprite = Resources.Load("note1", typeof(Sprite)) as Sprite;
            }
        }
    }

    /// <summary>
    /// Toggles the selected word in or out of mode.newWords, then refreshes the count.
    /// </summary>
    public void OnNewWordClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_NewWord");
        // A null or empty selection shows a tip and changes nothing.
        if (mode.correctSelectedWord == null || mode.correctSelectedWord == string.Empty)
        {
            ShowDictTipText("请在选择单词之后加入生词本。");
            return;
        }
        string correctSelectedWord = mode.correctSelectedWord;
        var sound = PlayerPrefs.GetInt("Sound") == 1 ? true : false;
        mode.PlayWordAudio();
        // The branch follows the mode.isNewWord flag, which SetNewWordImage and this method keep
        // in step with the list.
        if (mode.isNewWord)
        {
            mode.isNewWord = false;
            mode.newWords.Remove(correctSelectedWord);
            newWordButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            PlayDeselectedWordAnimation(correctSelectedWord);
        }
        else
        {
            mode.isNewWord = true;
            // The Contains check keeps this path from adding a word twice.
            if (!mode.newWords.Contains(correctSelectedWord))
            {
                mode.newWords.Add(correctSelectedWord);
            }
            newWordButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            PlaySelectedWordAnimation(correctSelectedWord);
        }
        SetNewWordCountText();
    }

    /// <summary>
    /// Flies a temporary copy of the newScoreText template from the word button to the new-words
    /// add button over 0.6 s. It then shrinks to 0 over 1 s and is destroyed. The copy is parented
    /// to this object so it draws within the game screen.
    /// </summary>
    private void PlaySelectedWordAnimation(string correctSelectedWord)
    {
        GameObject wordText = Instantiate(newScoreText);
        wordText.GetComponent<Text>().text = correctSelectedWord;
        wordText.GetComponent<Text>().color = Common.colorPartWord;
        wordText.SetActive(true);
        wordText.transform.SetParent(this.gameObject.transform);
        wordText.transform.position = wordButton.transform.position;

        // The 4x scale is held for the whole move and only removed by the final shrink.
        var enlargeSize = new Vector2(1, 1) * 4;
        wordText.transform.localScale = enlargeSize;
        Common.SetFontSize(wordText, 0.5f);

        var endPosition = (Vector2)newWordsAddButton.transform.position;
        float speedRatio = 0.6f;
        wordText.GetComponent<RectTransform>().DOMove(endPosition, speedRatio)
            .OnComplete(() =>
        {
            wordText.GetComponent<RectTransform>().DOScale(0, 1)
            .OnComplete(() =>
            {
                Destroy(wordText);
            });
        });
    }

    /// <summary>
    /// Reverse of PlaySelectedWordAnimation: the copy travels from the add button back to the word
    /// button and is destroyed on arrival, with no shrink step.
    /// </summary>
    private void PlayDeselectedWordAnimation(string correctSelectedWord)
    {
        GameObject wordText = Instantiate(newScoreText);
        wordText.GetComponent<Text>().text = correctSelectedWord;
        wordText.GetComponent<Text>().color = Common.colorPartWord;
        wordText.SetActive(true);
        wordText.transform.SetParent(this.gameObject.transform);
        wordText.transform.position = newWordsAddButton.transform.position;

        var enlargeSize = new Vector2(1, 1) * 4;
        wordText.transform.localScale = enlargeSize;
        Common.SetFontSize(wordText, 0.5f);

        var endPosition = (Vector2)wordButton.transform.position;
        float speedRatio = 0.6f;
        wordText.GetComponent<RectTransform>().DOMove(endPosition, speedRatio)
            .OnComplete(() =>
        {
            Destroy(wordText);
        });
    }

    /// <summary>
    /// Configures the shared note panel for the selected word before opening it. Every field is
    /// assigned on each call because the panel is reused by other screens.
    /// </summary>
    public void OnNoteClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Game_Note");
        if (mode.correctSelectedWord == null || mode.correctSelectedWord == string.Empty)
        {
            ShowDictTipText("请在选择单词之后添加笔记。");
            return;
        }
        string correctSelectedWord = mode.correctSelectedWord;
        string phonogramAndTranslation = mode.GetPhonogramAndTranslation(correctSelectedWord);

        Note note = gameManager.notePanel.GetComponent<Note>();
        note.gameManager = gameManager;
        note.isFromSearch = false;
        note.mode = mode;
        note.hasGrade = mode.hasGrade;
        note.textbook = mode.textbook;
        note.grade = mode.grade;
        note.term = mode.term;
        note.noteType = "Symbol";
        note.option = correctSelectedWord;
        note.words = mode.words;
        note.displayFrom = "SymbolGame";
        note.PlayInAnimation();
    }

    /// <summary>
    /// Skips any scene whose name contains one of these substrings. For example, "ReadingNewWords"
    /// contains "Reading", so the count stays hidden there.
    /// </summary>
    public void SetNewWordCountText()
    {
        if (gameManager.scene.Contains("Reading") || gameManager.scene.Contains("Novel") || gameManager.scene.Contains("Course")
            || gameManager.scene.Contains("ListeningExam") || gameManager.scene.Contains("ListeningExercise"))
        {
            return;
        }
        newWordsCountText.SetActive(true);
        newWordsCountText.GetComponent<Text>().text = mode.newWords.Count.ToString();
        Common.SetFontSize(newWordsCountText, 0.8f);
    }

    /// <summary>
    /// Uses the word shown on wordButton rather than mode.correctSelectedWord. An empty label shows
    /// the fixed "choose a word" tip instead of opening the detail panel.
    /// </summary>
    public void OnWordButtonClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        if (wordButton.GetComponentInChildren<Text>().text == string.Empty)
        {
            ShowDictTipText();
            return;
        }

        mode.PlayWordAudio();
        // The detail panel gets the mode's word and new-word lists, and is marked as not coming
        // from search.
        WordDetail wordDetail = gameManager.wordDetailPanel.GetComponent<WordDetail>();
        wordDetail.gameManager = gameManager;
        wordDetail.words = mode.words;
        wordDetail.newWords = mode.newWords;
        wordDetail.isFromSearch = false;
        wordDetail.displayFrom = "SymbolGame";

        string selectedWord = wordButton.GetComponentInChildren<Text>().text;
        if (selectedWord == string.Empty)
        {
            return;
        }
        wordDetail.word = selectedWord;
        wordDetail.PlayInAnimation();
    }

    /// <summary>
    /// Starts the button half its width left of x = 0, then slides it to the x it had when the call
    /// began.
    /// </summary>
    public void PlayDictionaryButtonInAnimation()
    {
        dictButton.SetActive(true);
        Common.ResetAlpha(dictButton, 1f);
        var endPosition = (Vector2)dictButton.transform.position;
        var width = dictButton.GetComponent<RectTransform>().rect.width;
        dictButton.transform.position = new Vector2(-width / 2, endPosition.y);
        dictButton.GetComponent<RectTransform>().DOMoveX(endPosition.x, Common.durationGameControlsInAnimation);
    }

    /// <summary>
    /// Same left-edge entry as the dictionary button, applied to the more button.
    /// </summary>
    public void PlayMoreButtonInAnimation()
    {
        moreButton.SetActive(true);
        Common.ResetAlpha(moreButton, 1f);
        var endPosition = (Vector2)moreButton.transform.position;
        var width = moreButton.GetComponent<RectTransform>().rect.width;
        moreButton.transform.position = new Vector2(-width / 2, endPosition.y);
        moreButton.GetComponent<RectTransform>().DOMoveX(endPosition.x, Common.durationGameControlsInAnimation);
    }

    /// <summary>
    /// Clears isShowing along with deactivation. OnReturnClick calls this after a bare
    /// SetActive(false) for that reason.
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
        this.isShowing = false;
    }

    public void Show()
    {
        this.startTime = DateTime.Now; // show时刷新，停留在sideBar不计入时间

        // Baseline score for this visit, compared with the score read on return.
        scoreIn = PlayerPrefs.GetInt("Score");

        this.gameObject.SetActive(true);
        this.isShowing = true;
    }

    /// <summary>
    /// Fills the level title and score and clears the word text.
    /// </summary>
    public void SetTexts()
    {
        var levelTextContent = GetLevelTextString();
        levelText.GetComponent<Text>().text = levelTextContent;
        // Titles longer than 10 characters get the smaller size unit of 0.65 instead of 0.8.
        var fontSizeUnit = levelTextContent.Length > 10 ? 0.65f : 0.8f;
        Common.SetFontSize(levelText, fontSizeUnit);
        SetScoreText();
        wordText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSizeByPixel(wordText, 53);
    }

    public void SetScoreText()
    {
        var currentScore = PlayerPrefs.GetInt("Score");
        scoreText.GetComponent<Text>().text = currentScore.ToString();
        Common.SetFontSize(scoreText, 0.7f);
    }

    /// <summary>
    /// Four new-word scenes have fixed titles. Every other scene builds the title from the mode
    /// name and scene name with spaces removed, then appends "-" and the current level, so a base
    /// title T at level 3 becomes "T-3".
    /// </summary>
    private string GetLevelTextString()
    {
        string levelTextContent = string.Empty;
        if (gameManager.scene == "ReadingNewWords")
        {
            levelTextContent = "阅读理解生词-" + Common.GetModeName(gameManager.modeReadingIndex).Replace(" ", string.Empty);
        }
        else if (gameManager.scene == "NovelNewWords")
        {
            levelTextContent = "世界名著生词";
        }
        else if (gameManager.scene == "CourseNewWords")
        {
            levelTextContent = "课程生词";
        }
        else if (gameManager.scene == "ListeningExamNewWords")
        {
            levelTextContent = "听力真题生词";
        }
        else
        {
            string mainTitle = Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty) + Common.GetSceneName().Replace(" ", string.Empty);
            // Graded modes put a textbook prefix in front and a second line after CRLF naming the
            // grade part.
            if (mode.hasGrade)
            {
                // Mode 515 also removes a fixed substring from the title and names the part
                // through GetNCEGradePartName.
                if (mode.modeIndex == 515)
                {
                    mainTitle = Common.GetTextBookName(mode.textbook) + mainTitle.Replace("新概念", string.Empty) 
                        + "\r\n" + Common.GetNCEGradePartName(mode.term);
                }
                else if (mode.modeIndex == 501)
                {
                    // Mode 501 passes term - 1, so term 1 maps to part index 0.
                    mainTitle = Common.GetTextBookName(mode.textbook) + mainTitle + "\r\n" 
                        + Common.GetHighGradePartName(mode.textbook, mode.term - 1);
                }
                else
                {
                    mainTitle = Common.GetTextBookName(mode.textbook) + mainTitle + "\r\n" 
                        + Common.GetGradeName(mode.grade) + Common.GetTermName(mode.term);
                }
            }
            levelTextContent = mainTitle + "-" + mode.currentLevel.ToString();
        }
        return levelTextContent;
    }

    public void OnTipClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        // The cast throws InvalidCastException if mode does not implement IEventHandler. The tip
        // logic itself lives in the mode.
        IEventHandler eventHandler = (IEventHandler)mode;
        eventHandler.OnTipClick();
    }

    public void OnNewWordsAddClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        // Records that the new-words flow was entered from the symbol game and clears the previous
        // new-words container before the panel opens.
        PlayerPrefs.SetString("NewWordsSelect", "Symbol");
        gameManager.modeSymbolGameNewWords.ClearNewWordsContainer();
        NewWordsAdd newWordsAdd = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
        newWordsAdd.gameManager = gameManager;
        newWordsAdd.newWordsSymbol = mode.newWords;
        newWordsAdd.hasGrade = mode.hasGrade;
        newWordsAdd.textbook = mode.textbook;
        newWordsAdd.grade = mode.grade;
        newWordsAdd.term = mode.term;
        newWordsAdd.displayFrom = "SymbolGame";
        newWordsAdd.PlayInAnimation();
    }

    public void OnShareClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        ShareSelect shareSelectPanelScript = gameManager.shareSelectPanel.GetComponent<ShareSelect>();
        shareSelectPanelScript.gameManager = gameManager;
        shareSelectPanelScript.displayFrom = "SymbolGame";
        shareSelectPanelScript.PlayInAnimation();
    }

    /// <summary>
    /// Grants the share bonus at most once per calendar day, comparing date parts only. A share at
    /// 23:50 one day and another at 00:10 the next both pay out; a second share on the same day
    /// returns here.
    /// </summary>
    public void CallbackOnShare()
    {
        DateTime lastShareDate = Common.ParseDateTime("LastShareDate");
        if (DateTime.Now.Date <= lastShareDate.Date)
        {
            return;
        }
        PlayerPrefs.SetString("LastShareDate", DateTime.Now.ToString());
        ShareSelect shareSelect = gameManager.shareSelectPanel.GetComponent<ShareSelect>();
        // The bonus text starts from whichever share button matches the recorded shareType.
        Vector2 position = shareSelect.shareType == "qq" ? 
            shareSelect.qqButton.transform.position : 
            shareSelect.wechatButton.transform.position;
        PlayBonusAnimation(position, Common.shareBonus);

        string shareType = gameManager.shareSelectPanel.GetComponent<ShareSelect>().shareType;
        string shareTypeChinese = shareType == "qq" ? "QQ" : "微信";
        string description = string.Format("成功分享到{0}，赠送{1}分", shareTypeChinese, Common.shareBonus);
        descriptionText.GetComponent<Text>().text = description;
        // The statistic name ends with the share type, so each share target is counted on its own.
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_ShareCallback_" + shareType);
    }

    /// <summary>
    /// Shows "+bonus" at positionFrom, then shrinks it to half size while flying it to the recorded
    /// origin over 1.5 s. It then scales to 0 over 1 s, and only after that adds the bonus through
    /// gameManager.UpdateScore, about 2.5 s after the call.
    /// </summary>
    private void PlayBonusAnimation(Vector2 positionFrom, int bonus)
    {
        animateBonusText.GetComponent<Text>().text = "+" + bonus;
        Common.SetFontSize(animateBonusText, 0.6f);
        animateBonusText.transform.localScale = new Vector2(1, 1);
        animateBonusText.transform.position = positionFrom;
        animateBonusText.GetComponent<RectTransform>().DOScale(0.5f, 1.5f).SetEase(Ease.InCubic);
        animateBonusText.GetComponent<RectTransform>().DOMove(originPositionOfAnimateBonusText, 1.5f).SetEase(Ease.InCubic)
            .OnComplete(() =>
            {
                animateBonusText.GetComponent<RectTransform>().DOScale(0, 1).OnComplete(() =>
                {
                    gameManager.UpdateScore(bonus, true);
                });
            });
    }

    /// <summary>
    /// Opens the spell panel in word mode for the selected word and its phonogram. Only null counts
    /// as "no selection" here.
    /// </summary>
    public void OnWordSpellClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        var word = mode.correctSelectedWord;
        if (word == null)
        {
            ShowDictTipText("请选择单词");
            return;
        }
        var spell = gameManager.spellPanel.GetComponent<Spell>();
        spell.gameManager = gameManager;
        spell.isWord = true;
        spell.word = word;
        spell.phonogram = mode.GetPhonogram(word);
        spell.PlayInAnimation();
    }

    /// <summary>
    /// Opens the same spell panel in phonogram mode. The panel receives the raw phonogram from
    /// mode.GetPhonogram.
    /// </summary>
    public void OnPhonogramSpellClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        var word = mode.correctSelectedWord;
        if (word == null)
        {
            ShowDictTipText("请选择音标");
            return;
        }
        var phonogram = mode.GetPhonogram(word);
        phonogram = Common.GetFinalPhonogram(phonogram, PlayerPrefs.GetInt("EN"));
        var spell = gameManager.spellPanel.GetComponent<Spell>();
        spell.gameManager = gameManager;
        spell.isWord = false;
        spell.word = word;
        spell.phonogram = mode.GetPhonogram(word);
        spell.PlayInAnimation();
    }

    /// <summary>
    /// Each dictionary handler below only forwards a fixed key. ProcessDictClick and
    /// Common.GetDictURL turn that key and the shown word into the page to open.
    /// </summary>
    public void OnDictYoudaoClick()
    {
        ProcessDictClick("youdao");
    }

    public void OnDictJinshanClick()
    {
        ProcessDictClick("jinshan");
    }

    public void OnDictHaiciClick()
    {
        ProcessDictClick("haici");
    }

    public void OnDictBingClick()
    {
        ProcessDictClick("bing");
    }

    public void OnDictCambridgeClick()
    {
        ProcessDictClick("cambridge");
    }

    public void OnDictOxfordClick()
    {
        ProcessDictClick("oxford");
    }

    /// <summary>
    /// Shows the message at full alpha and fades it out over 3 s. It then deactivates the tip and
    /// asks mode to blink the part-word image with argument 0.
    /// </summary>
    private void ShowDictTipText(string message)
    {
        dictTipText.SetActive(true);
        Common.ResetTextAlpha(dictTipText.GetComponent<Text>(), 1f);
        dictTipText.GetComponent<Text>().text = message;
        Common.SetFontSize(dictTipText, 0.5f);
        dictTipText.GetComponent<Text>().DOFade(0f, 3f).OnComplete(() =>
        {
            dictTipText.SetActive(false);
            mode.InvokeBlinkPartWordImage(0);
        });
    }

    /// <summary>
    /// Variant with a fixed message and a 2 s fade. It leaves the tip active at alpha 0 and only
    /// triggers the blink.
    /// </summary>
    private void ShowDictTipText()
    {
        dictTipText.SetActive(true);
        Common.ResetTextAlpha(dictTipText.GetComponent<Text>(), 1f);
        dictTipText.GetComponent<Text>().text = "请选择单词";
        Common.SetFontSize(dictTipText, 0.5f);
        dictTipText.GetComponent<Text>().DOFade(0f, 2).OnComplete(() =>
        {
            mode.InvokeBlinkPartWordImage(0);
        });
    }

    /// <summary>
    /// Reads the word from wordButton's label, folds the dictionary menu, then opens the lookup
    /// page in a web view.
    /// </summary>
    private void ProcessDictClick(string dict)
    {
        if (!IsClickValid())
        {
            return;
        }
        var word = wordButton.GetComponentInChildren<Text>().text;
        if (word == null || word == string.Empty)
        {
            ShowDictTipText();
            return;
        }
        Common.PlaySoundAudio("button_click");
        string url = Common.GetDictURL(dict, word);
        HideDictControls();
        Common.OpenWebView(url);
    }

    /// <summary>
    /// Toggles the dictionary menu from the dictsOut flag.
    /// </summary>
    public void OnDictClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        if (!dictsOut)
        {
            ShowDictControls();
        }
        else
        {
            HideDictControls();
        }
    }

    /// <summary>
    /// Needs InitDictPositions to have run, since it indexes dictPositions directly.
    /// </summary>
    public void ShowDictControls()
    {
        if (dictsOut)
        {
            return;
        }

        this.dictsOut = true;
        GameObject dict;
        var startPosition = dictPositions[0];
        Vector2 endPosition;
        float durationUnit = 0.1f;

        // The last sub-button is faded to 0 when the menu folds, so its alpha is restored before
        // it moves out again.
        Common.ResetAlpha(dictControls[dictControls.Length - 1], 1f);
        // The floating buttons and count fade out while the menu covers their area.
        // HideDictControls fades them back to transparentAlpha.
        noteButton.GetComponent<Image>().DOFade(0f, 0.5f);
        newWordButton.GetComponent<Image>().DOFade(0f, 0.5f);
        newWordsCountText.GetComponent<Text>().DOFade(0f, 0.5f);

        for (var i = 1; i < dictControls.Length; i++)
        {
            dict = dictControls[i];
            dict.SetActive(true);
            dict.transform.position = startPosition;

            endPosition = dictPositions[i];
            float duration;
            if (i == 1)
            {
                duration = durationUnit;
            }
            else
            {
                // Scales the time by horizontal distance, relative to the first sub-button, so all
                // buttons travel at the same x speed. With a start x of 100, sub-button 1 at 200
                // and sub-button 3 at 400, button 3 takes 0.1 × 300 / 100 = 0.3 s.
                duration = durationUnit * (endPosition.x - startPosition.x) 
                    / (dictPositions[1].x - startPosition.x);
            }

            dict.GetComponent<RectTransform>().DOMove(endPosition, duration).OnComplete(() =>
            {
                Common.ResetAlpha(
                    dictControls[dictControls.Length - 1],
                    1f
                );
            });
        }
    }

    public void HideDictControls()
    {
        if (!dictsOut)
        {
            return;
        }
        // The flag is cleared at once, before the fold coroutine finishes, so a new Show can start
        // while buttons are still folding.
        dictsOut = false;
        noteButton.GetComponent<Image>().DOFade(Common.transparentAlpha, 0.5f);
        newWordButton.GetComponent<Image>().DOFade(Common.transparentAlpha, 0.5f);
        newWordsCountText.GetComponent<Text>().DOFade(Common.transparentAlpha, 0.5f);
        StartCoroutine(HideDictControlsInTime());
    }

    // 在duration时间内将子菜单收回，每个子菜单结束位置： 第一个子菜单开始位置，每个子菜单开始位置：第一个子菜单结束位置
    IEnumerator HideDictControlsInTime()
    {
        // Steps from the last sub-button down to index 1, waiting 0.07 s per step. The last one
        // slides back to the toggle over 0.7 s and then fades out. Each of the others is
        // deactivated at its step, so with five sub-buttons the first vanishes 0.28 s in while the
        // last is still travelling.
        float durationUnit = 0.07f;
        float maxDuration = 0.7f;
        Vector2 endPosition = dictPositions[0];
        for (var i = dictControls.Length - 1; i >= 1; i--)
        {
            var dict = dictControls[i];
            Vector2 startPosition = dictPositions[i];
            if (i == dictControls.Length - 1)
            {
                dict.GetComponent<RectTransform>().DOMove(dictPositions[0], maxDuration).OnComplete(() =>
                {
                    dictControls[dictControls.Length - 1].GetComponent<Image>().DOFade(0f, 0.4f);
                });
            }
            else
            {
                dict.SetActive(false);
            }
            yield return new WaitForSeconds(durationUnit);

        }
    }

    /// <summary>
    /// Sends the achievement submission on every press, whether the menu opens or closes.
    /// </summary>
    public void OnMoreButtonClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitAchievementToServer();
        if (!moreOut)
        {
            ShowMoreControls();
        }
        else
        {
            HideMoreControls();
        }
    }

    public void ShowMoreControls()
    {
        if (moreOut)
        {
            return;
        }

        this.moreOut = true;
        GameObject more;
        var startPosition = morePositions[0]; // more
        Vector2 endPosition;
        float durationUnit = 0.1f;

        // Dims the description and word texts to 0.2 alpha while the menu covers them.
        // HideMoreControls restores them to full alpha.
        Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 0.2f);
        Common.ResetTextAlpha(wordText.GetComponent<Text>(), 0.2f);
        Common.ResetAlpha(moreControls[moreControls.Length - 1], 1f);

        for (var i = 1; i < moreControls.Length; i++)
        {
            more = moreControls[i];
            more.SetActive(true);
            more.transform.position = startPosition;

            endPosition = morePositions[i];
            float duration;
            if (i == 1)
            {
                duration = durationUnit;
            }
            else
            {
                // Uses the same equal-speed timing rule as ShowDictControls, measured from the
                // more button.
                duration = durationUnit * 
                    (endPosition.x - startPosition.x) / (morePositions[1].x - startPosition.x);
            }

            more.GetComponent<RectTransform>().DOMove(endPosition, duration).OnComplete(() =>
            {
                Common.ResetAlpha(moreControls[moreControls.Length - 1], 1f);
            });
        }
    }

    public void HideMoreControls()
    {
        if (!moreOut)
        {
            return;
        }
        moreOut = false;
        Common.ResetTextAlpha(wordText.GetComponent<Text>(), 1f);
        Common.ResetTextAlpha(descriptionText.GetComponent<Text>(), 1f);
        StartCoroutine(HideMoreControlsInTime());
    }

    // 在duration时间内将子菜单收回，每个子菜单结束位置： 第一个子菜单开始位置，每个子菜单开始位置：第一个子菜单结束位置
    IEnumerator HideMoreControlsInTime()
    {
        // Same fold order as the dictionary menu, but the last sub-button slides back over 0.4 s.
        float durationUnit = 0.07f;
        float maxDuration = 0.4f;
        Vector2 endPosition = morePositions[0];
        for (var i = moreControls.Length - 1; i >= 1; i--)
        {
            var more = moreControls[i];
            Vector2 startPosition = morePositions[i];
            if (i == moreControls.Length - 1)
            {
                more.GetComponent<RectTransform>().DOMove(morePositions[0], maxDuration).OnComplete(() =>
                {
                    moreControls[moreControls.Length - 1].GetComponent<Image>().DOFade(0f, 0.4f);
                });
            }
            else
            {
                more.SetActive(false);
            }
            yield return new WaitForSeconds(durationUnit);

        }
    }

    /// <summary>
    /// Clicks are ignored while the word-pass, share-select or VIP-register panel is showing.
    /// </summary>
    public bool IsClickValid()
    {
        if (gameManager.wordPassPanel.GetComponent<WordPass>().isShowing
            || gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing
            || gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Closes one layer per press in a fixed priority order: share/VIP open (ignore), tip, score
    /// tip, spell panel, word-pass dictionary menu, own dictionary menu, more menu. Only when none
    /// of these is open does it save state and leave the game screen.
    /// </summary>
    public void OnReturnClick()
    {
        if (gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing
            || gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return;
        }
        if (gameManager.tipPanel.GetComponent<Tip>().isShowing)
        {
            gameManager.tipPanel.GetComponent<Tip>().Hide();
            return;
        }
        if (gameManager.tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().isShowing)
        {
            gameManager.tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().Hide();
            return;
        }
        if (gameManager.isSpellShowing)
        {
            gameManager.spellPanel.GetComponent<Spell>().OnHideClick();
            return;
        }
        WordPass wordPassPanel = gameManager.wordPassPanel.GetComponent<WordPass>();
        if (wordPassPanel.isShowing && wordPassPanel.dictsOut)
        {
            wordPassPanel.HideDictControls();
            return;
        }
        if (dictsOut)
        {
            HideDictControls();
            return;
        }
        if (moreOut)
        {
            HideMoreControls();
            return;
        }
        // New words are saved and synced only when the mode reports a change. The mode is then
        // cleared for the next entry.
        if (gameManager.mode != null)
        {
            if (mode.IsNewWordsUpdated())
            {
                mode.SaveNewWords();
                mode.SyncNewWords();
            }
            mode.ClearOnReturn();
        }
        this.gameObject.SetActive(false);
        wordPassPanel.Hide();
        // Restores the screen that opened this one, as recorded in displayFrom.
        gameManager.display = this.displayFrom;
        // Entered from the new-words panel: return to its level chooser, reset the new-words
        // selection and clear the new-words container.
        if (isNewWords)
        {
            NewWordsLevelChoose newWordsLevelChoose = gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>();
            newWordsLevelChoose.gameManager = gameManager;
            newWordsLevelChoose.displayFrom = "SymbolGame";
            newWordsLevelChoose.Show();
            this.Hide();
            PlayerPrefs.SetString("NewWordsSelect", "Symbol");
            gameManager.modeSymbolGameNewWords.ClearNewWordsContainer();
        }
        else
        {
            scoreOut = PlayerPrefs.GetInt("Score");
            // An achievement is sent only if the score changed during this visit and the screen is
            // the symbol game itself. Graded modes use the grade-specific submission.
            if (scoreIn != scoreOut && gameManager.scene == "Symbol" && gameManager.symbolType == "Game")
            {
                if (mode.hasGrade)
                {
                    gameManager.GetComponent<Network>().SubmitGradeAchievementToServer();
                }
                else
                {
                    gameManager.GetComponent<Network>().SubmitAchievementToServer();
                }
            }
            // modeIndex % 100 selects the degree entry, so mode 515 uses index 15.
            gameManager.GetComponent<Network>().SubmitPlayTimeStatToServer(startTime, 
                gameManager.scene, Common.degrees[mode.modeIndex % 100]);
            // Clears LevelChoose.playInAnimation and resets scene and symbolType before
            // ChooseLevel reopens level choice for this mode.
            gameManager.levelChoosePanel.GetComponent<LevelChoose>().playInAnimation = false;
            gameManager.scene = "Symbol";
            gameManager.symbolType = "Game";
            gameManager.ChooseLevel(mode);
        }
    }

    /// <summary>
    /// Each more-menu handler from here on folds the menu first, then opens its panel tagged with
    /// displayFrom "SymbolGame".
    /// </summary>
    public void OnFreeClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        HideMoreControls();
        Free free = gameManager.freePanel.GetComponent<Free>();
        free.gameManager = gameManager;
        free.displayFrom = "SymbolGame";
        free.PlayInAnimation();
    }

    public void OnReadingClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Listening_Reading");
        // The scene is switched to Reading before the reading selector opens.
        gameManager.scene = "Reading";
        ReadingSelect readingSelect = gameManager.readingSelectPanel.GetComponent<ReadingSelect>();
        HideMoreControls();
        readingSelect.gameManager = gameManager;
        readingSelect.displayFrom = "SymbolGame";
        readingSelect.PlayInAnimation();
    }

    public void OnRankingClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        HideMoreControls();
        string userId = PlayerPrefs.GetString("UserId");
        Ranking ranking = gameManager.rankingPanel.GetComponent<Ranking>();
        ranking.gameManager = gameManager;
        ranking.displayFrom = "SymbolGame";
        ranking.PlayInAnimation();
    }

    public void OnCompetitionClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        HideMoreControls();
        CompetitionSelect competitionSelect = gameManager.competitionSelectPanel.GetComponent<CompetitionSelect>();
        competitionSelect.gameManager = gameManager;
        competitionSelect.displayFrom = "SymbolGame";
        competitionSelect.PlayInAnimation();
    }

    public void OnSettingsClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        HideMoreControls();
        Settings settings = gameManager.settingsPanel.GetComponent<Settings>();
        settings.gameManager = gameManager;
        settings.displayFrom = "SymbolGame";
        settings.PlayInAnimation();
    }

    /// <summary>
    /// Opens the personal panel without folding the more menu, unlike the more-menu handlers.
    /// </summary>
    public void OnMeClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        Common.PlaySoundAudio("button_click");
        Me me = gameManager.mePanel.GetComponent<Me>();
        me.gameManager = gameManager;
        me.displayFrom = "SymbolGame";
        me.PlayInAnimation();
    }
}
