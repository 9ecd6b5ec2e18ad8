/*
 * Runs one reading page with four views: a passage, its questions, its word lists and a
 * per-passage note. The option string and the On...Click handlers switch between these views.
 * InitParams and InitLayout reset state, text and colors when a passage opens. Word items, answer
 * buttons and search-letter buttons are built on demand and destroyed by the Clear methods, so the
 * next visit rebuilds them. A tap on an answer goes through OnButtonClick and
 * FadeOutSelectedButton, which animate the choice, add or deduct score and save question progress
 * in PlayerPrefs under a key built from mode index and level. OnReturnClick saves and syncs the
 * note and the new-words list, reports stats through the Network component and slides the page
 * away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Reading : MonoBehaviour
{
    /// <summary>
    /// The mode supplies the passage text, questions, answer options, word lists, new words and the
    /// level and question indexes that most methods here read and advance.
    /// </summary>
    public GameManager gameManager;
    public Mode mode;

    public GameObject headerPanel;
    public GameObject englishScrollView;
    public GameObject headerText;
    public GameObject returnButton;
    public GameObject englishText;
    public GameObject lastButton;
    public GameObject nextButton;
    public GameObject readingWordItemButton;
    public GameObject answerOptionButton;

    public GameObject bottomPanel;
    public GameObject newWordsBottomPanel;
    public GameObject answerOptionsPanel;
    public GameObject symbolGameButton;
    public GameObject wordGameButton;
    public GameObject listeningGameButton;
    public GameObject messageText;

    public GameObject newWordsScrollView;
    public GameObject newWordsImage;
    public GameObject newWordsBookButton;

    public GameObject searchButton;
    public GameObject searchLetterButton;
    public GameObject searchLettersImage;

    public GameObject optionPanel;
    public GameObject englishButton;
    public GameObject questionsButton;
    public GameObject questionsScrollView;
    public GameObject questionsText;
    public GameObject newWordsButton;
    public GameObject questionScrollView;
    public GameObject questionText;
    public GameObject newScoreText;
    public GameObject scoreText;
    public GameObject completedImage;
    public GameObject questionsCompletedImage;

    public GameObject newWordsOptionPanel;
    public GameObject degreeWordsButton;
    public GameObject allWordsButton;

    public GameObject allWordsScrollView;
    public GameObject allWordsImage;

    public GameObject noteScrollView;
    public GameObject noteText;
    public GameObject noteButton;
    public GameObject noteInputPanel;
    public GameObject noteInputField;
    public GameObject allNoteButton;
    public GameObject noteSyncButton;
    public GameObject noteEditButton;
    public GameObject settingsButton;

    /// <summary>
    /// Screen positions captured by InitTransforms. The shake animation reads the question view's y
    /// from here, and the completed-questions slide-in returns the questions view to its stored
    /// position.
    /// </summary>
    private Vector2 positionEnglishScrollView;
    private Vector2 positionQuestionScrollView;
    private Vector2 positionQuestionsScrolllView;
    private Vector2 positionNewWordsScrollView;

    /// <summary>
    /// Copied back into gameManager.display when the page is left through OnReturnClick.
    /// </summary>
    public string displayFrom;
    public bool isShowing;
    /// <summary>
    /// While true, most click handlers only close the letter panel and do nothing else, so one tap
    /// never both closes the panel and acts.
    /// </summary>
    public bool isSearchImageShowing;

    /// <summary>
    /// Items of the per-level word list; allWordItems holds those of the full list. Each list is
    /// built once per passage and emptied by its Clear method, so the next visit rebuilds it.
    /// </summary>
    public List<GameObject> wordItems = new List<GameObject>();
    public List<GameObject> allWordItems = new List<GameObject>();
    /// <summary>
    /// Letter buttons of the search panel, destroyed and emptied each time the panel closes.
    /// </summary>
    public List<GameObject> searchLetterButtons = new List<GameObject>();

    /// <summary>
    /// Answer buttons grouped by row, two per row. positions holds the resting screen position of
    /// the button at the same row and column, and serves as the tween target and the shake origin.
    /// </summary>
    public List<List<GameObject>> answerOptionButtons = new List<List<GameObject>>();
    public List<List<Vector2>> positions = new List<List<Vector2>>();

    /// <summary>
    /// One of "Word", "Listening" or "Symbol"; decides which game EnterNewWordsGame starts and is
    /// passed to the level chooser.
    /// </summary>
    public string newWordsSelect;
    /// <summary>
    /// True shows the per-level word list, false the full list; it also decides which of the two
    /// option buttons is highlighted.
    /// </summary>
    public bool isDegreeWords = true;

    /// <summary>
    /// Lets only one correct button fly to the question at a time.
    /// </summary>
    private bool isOptionButtonAnimating;
    /// <summary>
    /// Keeps a second "+score" animation from starting while one is still running.
    /// </summary>
    private bool isNewScoreAnimationPlaying;

    /// <summary>
    /// Counts visits to the note view since InitParams; the note is loaded from PlayerPrefs only on
    /// the first visit.
    /// </summary>
    private int countInNote;
    /// <summary>
    /// Holds "English", "Questions", "NewWords" or "Note". It decides which view is shown, which
    /// option button is highlighted and what the return button does.
    /// </summary>
    private string option;
    /// <summary>
    /// When true, the next end-edit of the input field replaces the whole note instead of appending
    /// to it.
    /// </summary>
    private bool isNoteInEdit;
    /// <summary>
    /// isNoteSynced and isNoteEdited together decide whether the parameterless SyncNote sends the
    /// note when the page is left.
    /// </summary>
    private bool isNoteSynced;
    private bool isNoteEdited;

    /// <summary>
    /// scoreIn is read in Show and scoreOut in OnReturnClick; achievements are submitted only when
    /// they differ.
    /// </summary>
    public int scoreIn;
    public int scoreOut;
    /// <summary>
    /// The last serialized new-words list. It is kept so the sync callback records exactly the
    /// string that was posted.
    /// </summary>
    private string newWordsString;
    /// <summary>
    /// Set in InitLayout and sent with the play-time stat when the page is left.
    /// </summary>
    public DateTime startTime;

    /// <summary>
    /// Scales the return button to a fraction of the screen width given by
    /// Common.widthReturnButtonUnit.
    /// </summary>
    void Start()
    {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }


    void Update()
    {
        
    }

    /// <summary>
    /// The controls that HideUIControls deactivates; the getter builds a new array on each read.
    /// </summary>
    public GameObject[] uIControls
    {
        get
        {
            return new GameObject[] 
            { 
                returnButton,  headerText, lastButton, nextButton, newWordsBookButton, scoreText, settingsButton
            };
        }
    }

    /// <summary>
    /// Relabels the page and drops the return button, header and score text in from above. Each one
    /// is placed at Screen.height * 2 - y, its position mirrored across the top edge, and tweens
    /// back to y. On a 1920-pixel-high screen a control at y = 1800 starts at 2040, 120 pixels
    /// above the top.
    /// </summary>
    public void PlayHeadersInAnimation()
    {

        SetTexts();

        GameObject[] headers = new GameObject[]{returnButton, headerText, scoreText};
        Vector2 position;

        for (int i = 0; i < headers.Length; i++)
        {
            headers[i].SetActive(true);
            position = headers[i].transform.position;
            headers[i].transform.position = new Vector2(position.x, Screen.height * 2 - position.y);            
            headers[i].GetComponent<RectTransform>().DOMoveY(position.y, Common.durationGameControlsInAnimation);     
        }
    }

    /// <summary>
    /// Brings the previous and next buttons up from below. Each y is mirrored across the bottom
    /// edge: a button at y = 100 starts at -100 and tweens back to 100.
    /// </summary>
    public void PlayBottomsInAnimation()
    {
        GameObject[] bottoms = new GameObject[] { lastButton, nextButton };
        Vector2 position;

        for (int i = 0; i < bottoms.Length; i++)
        {
            bottoms[i].SetActive(true);

            position = bottoms[i].transform.position;
            bottoms[i].transform.position = new Vector2(position.x, -position.y);
            bottoms[i].GetComponent<RectTransform>().DOMoveY(position.y, Common.durationGameControlsInAnimation);
        }                     
    }

    /// <summary>
    /// Pops the settings button from zero scale to full size over 0.8 s with an overshooting ease,
    /// so it appears anew on each call.
    /// </summary>
    public void PlaySettingsButtonInAnimation()
    {
        settingsButton.SetActive(true);
        settingsButton.transform.localScale = new Vector2(0, 0);
        settingsButton.GetComponent<RectTransform>().DOScale(1, 0.8f).SetEase(Ease.OutBack);
    }

    public void HideUIControls()
    {
        for (int i = 0; i < uIControls.Length; i++)
        {
            uIControls[i].SetActive(false);
        }  
    }

    /// <summary>
    /// Must run while the views sit at their laid-out positions. Later animations move them off
    /// screen and move them back to the positions stored here.
    /// </summary>
    public void InitTransforms()
    {                  
        positionEnglishScrollView =  englishScrollView.transform.position;
        positionQuestionScrollView =  questionScrollView.transform.position;
        positionQuestionsScrolllView = questionsScrollView.transform.position;     
        positionNewWordsScrollView = newWordsScrollView.transform.position;               
    }

    /// <summary>
    /// The header is the scene name, then the mode name with spaces removed, a hyphen and the
    /// current level. The Joke scene gets the scene name alone.
    /// </summary>
    private string GetHeaderText()
    {
        string text = Common.GetSceneName();
        if (gameManager.scene != "Joke")
        {
            text += Common.GetModeName(mode.modeIndex).Replace(" ", string.Empty) + "-" + mode.currentLevel;
        }

        return text;
    }

    /// <summary>
    /// Sets every fixed label and its font size for the current mode and scene, along with the note
    /// text, the input field, the new-words count and the completed badge.
    /// </summary>
    public void SetTexts()
    {
        headerText.GetComponent<Text>().text = GetHeaderText();
        Common.SetFontSize(headerText, 0.56f);

        lastButton.GetComponentInChildren<Text>().text = "上一篇";
        Common.SetFontSize(lastButton, 0.50f);

        nextButton.GetComponentInChildren<Text>().text = "下一篇";
        Common.SetFontSize(nextButton, 0.50f);

        wordGameButton.GetComponentInChildren<Text>().text = "生词单词闯关";
        Common.SetFontSizeByPixel(wordGameButton, 53);

        listeningGameButton.GetComponentInChildren<Text>().text = "生词听力闯关";
        Common.SetFontSizeByPixel(listeningGameButton, 53);

        symbolGameButton.GetComponentInChildren<Text>().text = "生词音标闯关";
        Common.SetFontSizeByPixel(symbolGameButton, 53);

        englishButton.GetComponentInChildren<Text>().text = "阅读原文";
        Common.SetFontSizeByPixel(englishButton, 55);

        SetQuestionsButtonText();

        newWordsButton.GetComponentInChildren<Text>().text = "本篇单词";
        Common.SetFontSizeByPixel(newWordsButton, 55);

        noteButton.GetComponentInChildren<Text>().text = "本篇笔记";
        Common.SetFontSizeByPixel(noteButton, 55);

        allWordsButton.GetComponentInChildren<Text>().text = "全部单词";
        Common.SetFontSizeByPixel(allWordsButton, 55);

        degreeWordsButton.GetComponentInChildren<Text>().text = Common.GetModeName(mode.modeIndex).Replace(" ", string.Empty) + "单词";
        Common.SetFontSizeByPixel(degreeWordsButton, 55);

        allNoteButton.GetComponentInChildren<Text>().text = "全部笔记";
        Common.SetFontSizeByPixel(allNoteButton, 53);

        noteSyncButton.GetComponentInChildren<Text>().text = "同步笔记";
        Common.SetFontSizeByPixel(noteSyncButton, 53);

        noteEditButton.GetComponentInChildren<Text>().text = "编辑笔记";
        Common.SetFontSizeByPixel(noteEditButton, 53);

        noteText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSizeByPixel(noteText, 53);

        noteInputField.GetComponent<InputField>().text = string.Empty;
        Common.SetInputFieldFontSize(noteInputField, 0.2f);

        SetNewWordsBookButtonText();
        // The badge reads saved progress here, so it follows the current level whenever labels are
        // refreshed, including after the previous or next level is chosen.
        ShowComopletedImage();

        // This block must stay after the labels above: for Joke and Story scenes it overwrites the
        // four option labels with shorter ones.
        if (gameManager.scene == "Joke" || gameManager.scene == "Story")
        {
            englishButton.GetComponentInChildren<Text>().text = "原文";
            questionsButton.GetComponentInChildren<Text>().text = "译文";
            newWordsButton.GetComponentInChildren<Text>().text = "单词";
            noteButton.GetComponentInChildren<Text>().text = "笔记";
        }
    }

    /// <summary>
    /// Lays out the three game buttons in a row. Each is 1/3.5 of the panel width and 90% of its
    /// height, with equal gaps at both ends and between buttons. A 700-pixel panel gives 200-pixel
    /// buttons and gaps of (700 - 600) / 4 = 25, so the left edges fall at 25, 250 and 475. The
    /// vertical inset is 5% of the panel height.
    /// </summary>
    private void SetNewWordsBottomButtonsPosition()
    {
        GameObject[] buttons = new GameObject[] { symbolGameButton, wordGameButton, listeningGameButton };

        float panelWidth = newWordsBottomPanel.GetComponent<RectTransform>().rect.width;
        float panelHeight = newWordsBottomPanel.GetComponent<RectTransform>().rect.height;

        float buttonWidth = panelWidth / 3.5f;
        float buttonHeight = panelHeight * 0.9f;

        float insetX = (panelWidth - buttonWidth * 3) / 4;
        float insetY = (panelHeight - buttonHeight) / 2;

        RectTransform rect;

        for (int i = 0; i < buttons.Length; i++)
        {          
            rect = buttons[i].GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);                       
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, insetX + (insetX + buttonWidth)*i, buttonWidth);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, insetY, buttonHeight);
        }
    }

    /// <summary>
    /// Mode index 306 gets a different label; the font size is set again for the new text.
    /// </summary>
    private void SetQuestionsButtonText()
    {
        questionsButton.GetComponentInChildren<Text>().text = "答题得分";
        Common.SetFontSizeByPixel(questionsButton, 55);
        if (mode.modeIndex == 306)
        {
            questionsButton.GetComponentInChildren<Text>().text = "题目及答案";
            Common.SetFontSizeByPixel(questionsButton, 55);
        }
    }

    /// <summary>
    /// The score shows only in the Reading scene; a null gameManager falls through and shows it
    /// too. The value comes from PlayerPrefs "Score", which reads 0 if it was never saved.
    /// </summary>
    public void SetScoreText()
    {
        if (gameManager != null && gameManager.scene != "Reading")
        {
            scoreText.SetActive(false);         
            return;
        }

        scoreText.SetActive(true);

        int value = PlayerPrefs.GetInt("Score");
        scoreText.GetComponent<Text>().text = value.ToString();
        Common.SetFontSize(scoreText, 0.7f);
    }

    /// <summary>
    /// Splits the option panel into four columns of equal width and full height. A 1000-pixel panel
    /// gives 250-pixel buttons with left edges at 0, 250, 500 and 750.
    /// </summary>
    public void InitOptionButtonPositions()
    {        
        float panelWidth = optionPanel.GetComponent<RectTransform>().rect.width;
        float panelHeight = optionPanel.GetComponent<RectTransform>().rect.height;

        GameObject[] buttons = new GameObject[] { englishButton, questionsButton, newWordsButton, noteButton };
        float width = panelWidth / buttons.Length;
        float height = panelHeight;

        for (int i = 0; i < buttons.Length; i++)
        {
            GameObject go = buttons[i];
            RectTransform rect = go.GetComponent<RectTransform>();

            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, i * width, width);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, height);
        }    
    }

    /// <summary>
    /// The same split with two buttons, each half the panel width.
    /// </summary>
    public void InitNewWordsOptionButtonPositions()
    {
        float panelWidth = newWordsOptionPanel.GetComponent<RectTransform>().rect.width;
        float panelHeight = newWordsOptionPanel.GetComponent<RectTransform>().rect.height;

        GameObject[] buttons = new GameObject[] { degreeWordsButton, allWordsButton };
        float width = panelWidth / buttons.Length;
        float height = panelHeight;

        for (int i = 0; i < buttons.Length; i++)
        {
            GameObject go = buttons[i];
            RectTransform rect = go.GetComponent<RectTransform>();

            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, i * width, width);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, height);
        }  
    }

    /// <summary>
    /// Gives the current option's button the selected color and the other three gray. In night mode
    /// both colors are Common.colorNight, so no button stands out. An option value other than the
    /// four names leaves every color unchanged.
    /// </summary>
    private void SetOptionButtons()
    {
        int nightMode = PlayerPrefs.GetInt("NightMode");
        Color colorSelected = nightMode == 1 ? Common.colorNight : Common.colorWordImage;
        Color colorNightOrGray = nightMode == 1 ? Common.colorNight : Common.colorGray;

        if (option == "English")
        {
            englishButton.GetComponent<Image>().color = colorSelected;          
            questionsButton.GetComponent<Image>().color = colorNightOrGray;
            newWordsButton.GetComponent<Image>().color = colorNightOrGray;
            noteButton.GetComponent<Image>().color = colorNightOrGray;
        }

        if (option == "Questions")
        {
            questionsButton.GetComponent<Image>().color = colorSelected;
            englishButton.GetComponent<Image>().color = colorNightOrGray;           
            newWordsButton.GetComponent<Image>().color = colorNightOrGray;
            noteButton.GetComponent<Image>().color = colorNightOrGray;
        }

        if (option == "NewWords")
        {
            questionsButton.GetComponent<Image>().color = colorNightOrGray;
            englishButton.GetComponent<Image>().color = colorNightOrGray;
            newWordsButton.GetComponent<Image>().color = colorSelected;
            noteButton.GetComponent<Image>().color = colorNightOrGray;
        }

        if (option == "Note")
        {
            questionsButton.GetComponent<Image>().color = colorNightOrGray;
            englishButton.GetComponent<Image>().color = colorNightOrGray;
            newWordsButton.GetComponent<Image>().color = colorNightOrGray;
            noteButton.GetComponent<Image>().color = colorSelected;
        }
    }

    /// <summary>
    /// Shows only the scroll view that belongs to option. The all-words view is hidden in every
    /// branch, so the NewWords option starts on the per-level list.
    /// </summary>
    private void SetScrollViewsVisibility()
    {
        if (option == "English")
        {
            englishScrollView.SetActive(true);
            questionScrollView.SetActive(false);
            questionsScrollView.SetActive(false);
            newWordsScrollView.SetActive(false);
            allWordsScrollView.SetActive(false);
            noteScrollView.SetActive(false);
        }

        if (option == "Questions")
        {
            englishScrollView.SetActive(false);
            questionScrollView.SetActive(true);
            questionsScrollView.SetActive(false);
            newWordsScrollView.SetActive(false);
            allWordsScrollView.SetActive(false);
            noteScrollView.SetActive(false);
        }

        if (option == "NewWords")
        {
            englishScrollView.SetActive(false);
            questionScrollView.SetActive(false);
            questionsScrollView.SetActive(false);
            newWordsScrollView.SetActive(true);
            allWordsScrollView.SetActive(false);
            noteScrollView.SetActive(false);
        }

        if (option == "Note")
        {
            englishScrollView.SetActive(false);
            questionScrollView.SetActive(false);
            questionsScrollView.SetActive(false);
            newWordsScrollView.SetActive(false);
            allWordsScrollView.SetActive(false);
            noteScrollView.SetActive(true);
        }
    }

    /// <summary>
    /// Night mode paints both buttons Common.colorNight and returns before the selection check.
    /// Otherwise the selected list gets Common.colorWordDegree and the other gray.
    /// </summary>
    private void SetNewWordsOptionButtons()
    {
        int nightMode = PlayerPrefs.GetInt("NightMode");
        if (nightMode == 1)
        {
            degreeWordsButton.GetComponent<Image>().color = Common.colorNight;
            allWordsButton.GetComponent<Image>().color = Common.colorNight;
            return;
        }

        if (isDegreeWords)
        {
            degreeWordsButton.GetComponent<Image>().color = Common.colorWordDegree;
            allWordsButton.GetComponent<Image>().color = Common.colorGray;
        }
        else
        {
            degreeWordsButton.GetComponent<Image>().color = Common.colorGray;
            allWordsButton.GetComponent<Image>().color = Common.colorWordDegree;
        }
    }

    /// <summary>
    /// Shows exactly one of the two word lists, following isDegreeWords.
    /// </summary>
    private void SetNewWordsScrollViewsVisibility()
    {
        if (isDegreeWords)
        {
            newWordsScrollView.SetActive(true);
            allWordsScrollView.SetActive(false);
        }
        else
        {
            newWordsScrollView.SetActive(false);         
            allWordsScrollView.SetActive(true);
        }
    }

    /// <summary>
    /// Resets per-passage state; call it before InitLayout, which shows views according to option.
    /// Zeroing countInNote makes the next visit to the note view reload the note from PlayerPrefs.
    /// </summary>
    public void InitParams()
    {
        countInNote = 0;
        option = "English";
        isDegreeWords = true;
        isNoteEdited = false;
        isNoteInEdit = false;
    }

    /// <summary>
    /// Prepares the page for a newly opened passage and marks the start of the play-time measure.
    /// </summary>
    public void InitLayout()
    {
        startTime = DateTime.Now;

        // Runs before ShowEnglish, so ShowEnglish finds the passage text empty and resets its
        // scroll to the top.
        ClearControls();
        SetTexts();
        SetScoreText();
        SetControlsColor();

        SetNewWordsBottomButtonsPosition();
        SetScrollViewsVisibility();
        SetNewWordsOptionButtons();
        ShowEnglish();
    }

    /// <summary>
    /// Shows the completed badge when the saved question index for this mode and level has reached
    /// the level's question count. With five questions, a saved index of 5 shows it and 4 hides it.
    /// The Joke scene and mode indexes 306 and 313 always hide it.
    /// </summary>
    private void ShowComopletedImage()
    {
        if (gameManager.scene == "Joke")
        {
            completedImage.SetActive(false);
            questionsCompletedImage.SetActive(false);
            return;
        }

        if (mode.modeIndex == 306
            || mode.modeIndex == 313)
        {
            completedImage.SetActive(false);
            questionsCompletedImage.SetActive(false);
            return;
        }     

        // An unsaved key reads 0, so an untouched level shows the badge only if it has no
        // questions.
        int currentQuestionIndex = PlayerPrefs.GetInt("Reading" + mode.modeIndex + mode.currentLevel);      
        if (currentQuestionIndex >= mode.questionsCurrentLevel.Count) 
        {
            completedImage.SetActive(true);
        }
        else
        {
            completedImage.SetActive(false);
        }
    }

    /// <summary>
    /// A NightMode value of 1 gives night backgrounds, white note text and half alpha on icons and
    /// labels. Any other value, including an unset key, gives day colors at full alpha. The
    /// settings sprite is loaded from Resources on every call.
    /// </summary>
    public void SetControlsColor()
    {
        int nightMode = PlayerPrefs.GetInt("NightMode");
        if (nightMode == 1)
        {
            headerPanel.GetComponent<Image>().color = Common.colorNight;
            gameObject.GetComponent<Image>().color = Common.colorNight;          
            englishScrollView.GetComponent<Image>().color = Common.colorNight;
            questionsScrollView.GetComponent<Image>().color = Common.colorNight;
            questionScrollView.GetComponent<Image>().color = Common.colorNight;
            noteScrollView.GetComponent<Image>().color = Common.colorNight;
            answerOptionsPanel.GetComponent<Image>().color = Common.colorNight;
            noteInputField.GetComponent<Image>().color = Common.colorNight;

            bottomPanel.GetComponent<Image>().color = Common.colorNight;
            newWordsBottomPanel.GetComponent<Image>().color = Common.colorNight;
            allNoteButton.GetComponent<Image>().color = Common.colorNight;
            noteSyncButton.GetComponent<Image>().color = Common.colorNight;
            noteEditButton.GetComponent<Image>().color = Common.colorNight;

            noteText.GetComponent<Text>().color = Common.colorTextWhite;
            noteInputField.GetComponent<InputField>().placeholder.GetComponentInChildren<Text>().color = Common.colorTextWhite;
            noteInputField.GetComponent<InputField>().textComponent.GetComponent<Text>().color = Common.colorTextWhite;

            Common.ResetAlpha(returnButton, 0.5f);
            Common.ResetAlpha(searchButton, 0.5f);

            Common.ResetTextAlpha(englishButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(questionsButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(newWordsButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(noteButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(allNoteButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(noteSyncButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(noteEditButton.GetComponentInChildren<Text>(), 0.5f);

            Common.ResetTextAlpha(newWordsBookButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(wordGameButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(listeningGameButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(symbolGameButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(lastButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(nextButton.GetComponentInChildren<Text>(), 0.5f);
            Common.ResetTextAlpha(headerText.GetComponent<Text>(), 0.5f);
            Common.ResetTextAlpha(scoreText.GetComponent<Text>(), 0.5f);

            settingsButton.GetComponent<Image>().sprite = Resources.Load("menu1", typeof(Sprite)) as Sprite;
        }
        else
        {
            headerPanel.GetComponent<Image>().color = Common.colorWordImage;
            gameObject.GetComponent<Image>().color = Common.colorReadingBG;
            englishScrollView.GetComponent<Image>().color = Common.colorReadingBG;
            questionsScrollView.GetComponent<Image>().color = Common.colorReadingBG;
            questionScrollView.GetComponent<Image>().color = Common.colorReadingBG;
            noteScrollView.GetComponent<Image>().color = Common.colorReadingBG;
            answerOptionsPanel.GetComponent<Image>().color = Common.colorReadingBG;
            newWordsImage.GetComponent<Image>().color = Common.colorReadingBG;
            noteInputField.GetComponent<Image>().color = Color.white;

            bottomPanel.GetComponent<Image>().color = Common.colorWordImage;
            newWordsBottomPanel.GetComponent<Image>().color = Common.colorWordImage;
            allNoteButton.GetComponent<Image>().color = Common.colorWordImage;
            noteSyncButton.GetComponent<Image>().color = Common.colorWordImage;
            noteEditButton.GetComponent<Image>().color = Common.colorWordImage;

            noteText.GetComponent<Text>().color = Common.colorTextBlack;
            noteInputField.GetComponent<InputField>().placeholder.GetComponentInChildren<Text>().color = Common.colorTextBlack;
            noteInputField.GetComponent<InputField>().textComponent.GetComponent<Text>().color = Common.colorTextBlack;

            Common.ResetAlpha(returnButton, 1.0f);
            Common.ResetAlpha(searchButton, 1.0f);

            Common.ResetTextAlpha(englishButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(questionsButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(newWordsButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(noteButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(allNoteButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(noteSyncButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(noteEditButton.GetComponentInChildren<Text>(), 1);

            Common.ResetTextAlpha(newWordsBookButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(wordGameButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(listeningGameButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(symbolGameButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(lastButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(nextButton.GetComponentInChildren<Text>(), 1);
            Common.ResetTextAlpha(headerText.GetComponent<Text>(), 1);
            Common.ResetTextAlpha(scoreText.GetComponent<Text>(), 1);

            settingsButton.GetComponent<Image>().sprite = Resources.Load("menu", typeof(Sprite)) as Sprite;
        }

        // Option highlights and word items are recolored after the backgrounds, so they match the
        // mode just applied.
        SetOptionButtons();

        SetWordItemsColor();        
    }

    /// <summary>
    /// Asks every created word item in both lists to recolor itself. Either list may be empty
    /// before its view is first opened.
    /// </summary>
    private void SetWordItemsColor()
    {
        for (int i = 0; i < wordItems.Count; i++)
        {
            wordItems[i].GetComponent<ReadingWordItem>().SetImageColor();
        }

        for (int i = 0; i < allWordItems.Count; i++)
        {
            allWordItems[i].GetComponent<ReadingWordItem>().SetImageColor();
        }
    }

    /// <summary>
    /// Shared pattern of the view handlers: when the letter panel is open, the tap only closes it.
    /// Tapping the current view plays the click sound and stops before the click stat is sent.
    /// </summary>
    public void OnEnglishClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");

        if (option == "English")
        {
            return;
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Reading_English");

        option = "English";
        SetControlsColor();

        scoreText.SetActive(true);
        newWordsBookButton.SetActive(false);

        englishScrollView.SetActive(true);
        questionScrollView.SetActive(false);
        questionsScrollView.SetActive(false);
        newWordsScrollView.SetActive(false);
        allWordsScrollView.SetActive(false);

        searchButton.SetActive(false);

        bottomPanel.SetActive(true);                      
        answerOptionsPanel.SetActive(false);      
        newWordsBottomPanel.SetActive(false);
        newWordsOptionPanel.SetActive(false);
        noteScrollView.SetActive(false);
        noteInputPanel.SetActive(false);
    
        // With no passage text loaded, the view switches but the text, badge, settings button and
        // recorder position are left as they are.
        if (mode.currentReadingEnglish == null)
        {
            return;
        }
        SetEnglishText();

        ShowComopletedImage();

        PlaySettingsButtonInAnimation();
        gameManager.AdjustRecordControlsPosition();
    }

    /// <summary>
    /// Reads font and size from PlayerPrefs, falling back to Common.fonts[0] and
    /// Common.fontSizes[1] when unset. The mode's passage, with new words marked, is wrapped in a
    /// rich-text color tag from Common.GetEnglishColor, with a newline before and after.
    /// </summary>
    public void SetEnglishText()
    {
        string colorGrade = Common.GetEnglishColor();
        string font = PlayerPrefs.GetString("ReadingFont");
        if (font == string.Empty)
        {
            font = Common.fonts[0];
        }

        string fontSize = PlayerPrefs.GetString("FontSize");
        if (fontSize == string.Empty)
        {
            fontSize = Common.fontSizes[1];
        }

        int size = Common.GetEnglishFontSize(font, fontSize);

        englishText.GetComponent<Text>().text = "\n" + "<color=#" + colorGrade + ">" + mode.GetMarkNewWordsEnglish() + "\n</color>";
        Common.SetFontSizeByPixel(englishText, size);
        englishText.GetComponent<Text>().font = Common.GetFontText(font).GetComponent<Text>().font;
    }

    /// <summary>
    /// Opens the word view: the score and settings button are hidden, the recorder fades and the
    /// search button slides in. The first visit of a passage builds the items only after the
    /// slide-in ends; later visits reuse the existing items.
    /// </summary>
    public void OnNewWordsClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");

        if (option == "NewWords")
        {
            return;
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Reading_NewWords");

        option = "NewWords";
        SetControlsColor();

        SetNewWordsScrollViewsVisibility();

        scoreText.SetActive(false);
        newWordsBookButton.SetActive(true);

        englishScrollView.SetActive(false);
        questionScrollView.SetActive(false);
        questionsScrollView.SetActive(false);
        newWordsScrollView.SetActive(true);
        allWordsScrollView.SetActive(false);

        bottomPanel.SetActive(false);      
        answerOptionsPanel.SetActive(false);      
        newWordsBottomPanel.SetActive(true);
        newWordsOptionPanel.SetActive(true);
        SetNewWordsScrollViewsVisibility();
        noteScrollView.SetActive(false);
        noteInputPanel.SetActive(false);

        settingsButton.SetActive(false);

        // The Joke scene hides the switch between the level list and the full list.
        if (gameManager.scene == "Joke")
        {
            newWordsOptionPanel.SetActive(false);
        }

        gameManager.FadeOutRecorder();

        PlaySearchButtonInAnimation();

        // An empty item list means this is the first visit since the last clear, so the view
        // slides in and builds its items.
        if (wordItems.Count == 0)
        {
            PlayNewWordsScrollViewInAnimation();
        }
    }

    /// <summary>
    /// Switches to the per-level list. Unlike the full-list handler, the click stat is sent even
    /// when this list is already selected. Items are built only when the list is empty.
    /// </summary>
    public void OnDegreeWordsClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Reading_DegreeWords");

        if (isDegreeWords)
        {
            return;
        }

        isDegreeWords = true;

        SetNewWordsOptionButtons();
        SetNewWordsScrollViewsVisibility();

        if (wordItems.Count > 0)
        {
            return;
        }

        InstatiateWordItems();      
    }

    /// <summary>
    /// Switches to the full list. Items are built and scrolled to the top only the first time;
    /// later switches reuse them and keep their scroll position.
    /// </summary>
    public void OnAllWordsClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");

        if (!isDegreeWords)
        {
            return;
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Reading_AllWords"); 

        isDegreeWords = false;

        SetNewWordsOptionButtons();
        SetNewWordsScrollViewsVisibility();

        if (allWordItems.Count > 0)
        {
            return;
        }

        InstatiateAllWordItems();
        Common.ResetScrollPosition(allWordsScrollView);
    }

    /// <summary>
    /// Opens the questions view. The Joke scene shows the translation instead. Otherwise the quiz
    /// resumes at the saved question index, or the answered list is shown when all questions are
    /// done or the mode index is 313.
    /// </summary>
    public void OnQuestionsClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");

        if (option == "Questions")
        {
            return;
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Reading_Questions"); 

        option = "Questions";
        SetControlsColor();

        scoreText.SetActive(true);
        newWordsBookButton.SetActive(false);

        englishScrollView.SetActive(false);
        questionScrollView.SetActive(true);
        questionsScrollView.SetActive(false);
        newWordsScrollView.SetActive(false);
        allWordsScrollView.SetActive(false);

        searchButton.SetActive(false);

        bottomPanel.SetActive(false);
        answerOptionsPanel.SetActive(true);

        newWordsBottomPanel.SetActive(false);
        newWordsOptionPanel.SetActive(false);
        noteScrollView.SetActive(false);
        noteInputPanel.SetActive(false);

        settingsButton.SetActive(false);

        gameManager.AdjustRecordControlsPosition();

        if (gameManager.scene == "Joke")
        {
            ShowTranslation();
            return;
        }

        string key = "Reading" + mode.modeIndex + mode.currentLevel;
        int currentQuestionIndex = PlayerPrefs.GetInt(key);

        if (currentQuestionIndex >= mode.questionsCurrentLevel.Count || mode.modeIndex == 313)
        {
            ShowCompletedQuestions();
        }
        else
        {
            // The saved index is copied into the mode before EnterReadingIndex is called.
            mode.currentQuestionIndex = currentQuestionIndex;
            mode.EnterReadingIndex();
        }    
    }

    /// <summary>
    /// Opens the note view and its input panel, hiding score, settings button and recorder.
    /// </summary>
    public void OnNoteClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");

        if (option == "Note")
        {
            return;
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Reading_Note");

        countInNote++;
        option = "Note";

        SetControlsColor();

        scoreText.SetActive(false);
        newWordsBookButton.SetActive(false);

        englishScrollView.SetActive(false);
        questionScrollView.SetActive(false);
        questionsScrollView.SetActive(false);
        newWordsScrollView.SetActive(false);
        allWordsScrollView.SetActive(false);

        searchButton.SetActive(false);

        bottomPanel.SetActive(false);
        answerOptionsPanel.SetActive(false);
        newWordsBottomPanel.SetActive(false);
        newWordsOptionPanel.SetActive(false);

        noteScrollView.SetActive(true);
        noteInputPanel.SetActive(true);

        settingsButton.SetActive(false);

        gameManager.FadeOutRecorder();

        // The note is loaded only on the first visit since InitParams. Later visits keep whatever
        // text the view shows.
        if (countInNote == 1)
        {
            SetNoteText();
        }
    }

    /// <summary>
    /// Joke notes are keyed by reading index alone. Other notes join mode index and reading index:
    /// mode index 3 and reading index 15 give "ReadingNote315".
    /// </summary>
    private string GetNoteKey()
    {
        string key = string.Empty;
        if (gameManager.scene == "Joke")
        {
            key = "JokeNote" + mode.currentReadingIndex;
        }
        else
        {
            key = "ReadingNote" + mode.modeIndex + mode.currentReadingIndex;
        }
        
        return key;
    }

    /// <summary>
    /// A stored value of "norecord" is shown as an empty note; the scroll is reset to the top
    /// either way.
    /// </summary>
    public void SetNoteText()
    {
        string key = GetNoteKey();   

        string note = PlayerPrefs.GetString(key);
        if (note != "norecord")
        {
            noteText.GetComponent<Text>().text = note;
        }
        else
        {
            noteText.GetComponent<Text>().text = string.Empty;
        }

        Common.ResetScrollPosition(noteScrollView);
    }

    /// <summary>
    /// Runs when the input field finishes editing. Both branches mark the note as edited but
    /// unsynced, so the parameterless SyncNote sends it when the page is left.
    /// </summary>
    public void OnNoteInputFieldEndEdit()
    {
        isNoteSynced = false;
        isNoteEdited = true;

        // In edit mode the input replaces the whole note, and edit mode ends.
        if (isNoteInEdit)
        {
            isNoteInEdit = false;
            string comments = noteInputField.GetComponent<InputField>().text;
            noteText.GetComponent<Text>().text = comments;
            noteInputField.GetComponent<InputField>().text = string.Empty;

            PlayerPrefs.SetString(GetNoteKey(), comments);
        }
        else
        {
            // Otherwise the input is appended as a new line. A note "first" plus input "second"
            // gives "first\nsecond", and an empty note takes the input alone. The result is saved
            // to PlayerPrefs each time.
            string comments = noteInputField.GetComponent<InputField>().text;
            noteInputField.GetComponent<InputField>().text = string.Empty;

            string text = noteText.GetComponent<Text>().text;
            if (text == string.Empty)
            {
                text = comments;
            }
            else
            {
                text = text + "\n" + comments;
            }
            noteText.GetComponent<Text>().text = text;

            PlayerPrefs.SetString(GetNoteKey(), text);
        }       
    }

    /// <summary>
    /// Puts the current note into the input field and turns on edit mode, so the next end-edit
    /// replaces the note rather than appending to it.
    /// </summary>
    public void OnNoteEditClick()
    {
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Reading_NoteEdit"); 

        isNoteInEdit = true;
        string comments = noteText.GetComponent<Text>().text;
        noteInputField.GetComponent<InputField>().text = comments;
    }

    /// <summary>
    /// The scroll resets only when the text is empty, as after ClearControls. Showing the same
    /// passage again keeps the reader's place.
    /// </summary>
    private void ShowEnglish()
    {
        if (englishText.GetComponent<Text>().text == string.Empty)
        {
            Common.ResetScrollPosition(englishScrollView);
        }
        SetEnglishText();   
    }

    /// <summary>
    /// Shows the answered-question list in place of the question and answer panel. The text is
    /// built only while questionsText is empty, so it stays until ClearControls empties it. It uses
    /// the same font choice as the passage.
    /// </summary>
    private void ShowCompletedQuestions()
    {
        questionScrollView.SetActive(false);
        answerOptionsPanel.SetActive(false);

        questionsScrollView.SetActive(true);

        bottomPanel.SetActive(true);       

        if (questionsText.GetComponent<Text>().text == string.Empty)
        {
            string text = mode.GetQuestionsText();
            questionsText.GetComponent<Text>().text = text;

            string font = PlayerPrefs.GetString("ReadingFont");
            if (font == string.Empty)
            {
                font = Common.fonts[0];
            }

            string fontSize = PlayerPrefs.GetString("FontSize");
            if (fontSize == string.Empty)
            {
                fontSize = Common.fontSizes[1];
            }

            int size = Common.GetEnglishFontSize(font, fontSize);
            Common.SetFontSizeByPixel(questionsText, size);

            Common.ResetScrollPosition(questionsScrollView);
        }     
    }

    /// <summary>
    /// Like ShowCompletedQuestions, but fills the questions view with the mode's translation. Both
    /// use questionsText, so whichever text fills it first stays until it is cleared.
    /// </summary>
    private void ShowTranslation()
    {
        questionScrollView.SetActive(false);
        answerOptionsPanel.SetActive(false);

        questionsScrollView.SetActive(true);

        bottomPanel.SetActive(true);

        if (questionsText.GetComponent<Text>().text == string.Empty)
        {
            string text = mode.currentReadingTranslation;
            questionsText.GetComponent<Text>().text = text;

            string font = PlayerPrefs.GetString("ReadingFont");
            if (font == string.Empty)
            {
                font = Common.fonts[0];
            }

            string fontSize = PlayerPrefs.GetString("FontSize");
            if (fontSize == string.Empty)
            {
                fontSize = Common.fontSizes[1];
            }

            int size = Common.GetEnglishFontSize(font, fontSize);
            Common.SetFontSizeByPixel(questionsText, size);

            Common.ResetScrollPosition(questionsScrollView);
        }
    }

    /// <summary>
    /// Builds the answer buttons for the current question in a two-column grid with ceil(count / 2)
    /// rows: 5 options give 3 rows and 4 give 2. Each button is 1/3.5 of the panel width and 1/4 of
    /// its height, with equal gaps. A 700x400 panel with 3 rows gives 200x100 buttons, a horizontal
    /// gap of (700 - 400) / 3 = 100 and a vertical gap of (400 - 300) / 4 = 25. The left edges fall
    /// at 100 and 400 and the tops at 25, 150 and 275.
    /// </summary>
    public void AddAnswerOptionButtons()
    {
        ClearAnswerOptionButtons();

        int count = mode.answerOptionsCurrentIndex.Count;
        int col = 2;

        int row = count / col + 1;
        if (count % col == 0)
        {
            row = count / col;
        }
        
        // positions is rebuilt row by row alongside answerOptionButtons, so the two stay parallel.
        positions.Clear();

        float panelWidth = answerOptionsPanel.GetComponent<RectTransform>().rect.width;
        float panelHeight = answerOptionsPanel.GetComponent<RectTransform>().rect.height;

        float buttonWidth = panelWidth / 3.5f;
        float buttonHeight = panelHeight / 4;

        float insetX = (panelWidth - buttonWidth * col) / (col + 1);
        float insetY = (panelHeight - buttonHeight * row) / (row + 1);

        for (int i = 0; i < row; i++)
        {
            List<GameObject> buttonsList = new List<GameObject>();
            List<Vector2> positionsList = new List<Vector2>();

            for (int j = 0; j < col; j++)
            {
                int k = i * col + j;
                // With an odd count the last row holds one button and its second slot is skipped.
                if (k + 1 > count)
                {
                    continue;
                }

                // Created inactive; PlayAnswerOptionButtonsInAnimation activates each one after
                // moving it off screen.
                GameObject go = Instantiate(answerOptionButton);
                go.SetActive(false);
                EventTriggerListener.Get(go.gameObject).onClick = OnButtonClick;

                go.transform.SetParent(answerOptionsPanel.transform, false);
                go.GetComponent<AnswerOptionButton>().gameManager = gameManager;
                // Every button gets the shared outer list. ClearAnswerOptionButtons empties that
                // list in place, so later buttons get the same list object.
                go.GetComponent<AnswerOptionButton>().buttons = answerOptionButtons;
                // The first character of the option text is its letter and the key into
                // dictAnswersCurrentIndex.
                go.GetComponent<AnswerOptionButton>().option = mode.answerOptionsCurrentIndex[k].Substring(0, 1);
                go.GetComponent<AnswerOptionButton>().row = i;
                go.GetComponent<AnswerOptionButton>().col = j;

                go.GetComponent<AnswerOptionButton>().SetImage();
                go.GetComponent<AnswerOptionButton>().SetText();

                buttonsList.Add(go);

                RectTransform rect = go.GetComponent<RectTransform>();

                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, insetX + (insetX + buttonWidth) * j, buttonWidth);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, insetY + (insetY + buttonHeight) * i, buttonHeight);

                // Recorded after layout, so this is the button's resting screen position.
                positionsList.Add(go.transform.position);
            }
            answerOptionButtons.Add(buttonsList);
            positions.Add(positionsList);
        }        
    }

    /// <summary>
    /// Expects AddAnswerOptionButtons to have built at least one button. Each button is first moved
    /// below the screen by mirroring its resting y, then tweens back in 0.5 s. Rows start 0.25 s
    /// apart: row 0 at 0, row 1 at 0.25 and row 2 at 0.5, so a three-row grid lands at 1.0 s.
    /// </summary>
    public void PlayAnswerOptionButtonsInAnimation()
    {
        float width = Screen.height / 3;

        Vector2 size = answerOptionButtons[0][0].GetComponent<RectTransform>().rect.size;

        for (int i = 0; i < answerOptionButtons.Count; i++)
        {
            List<GameObject> list = answerOptionButtons[i];
            for (int j = 0; j < list.Count; j++)
            {
                list[j].transform.position = new Vector2(positions[i][j].x, -positions[i][j].y);
            }
        }

        Sequence sequence = DOTween.Sequence();

        for (int i = 0; i < answerOptionButtons.Count; i++)
        {
            List<GameObject> list = answerOptionButtons[i];
            Tweener tweener;
            for (int j = 0; j < list.Count; j++ )
            {                
                list[j].SetActive(true);              
                tweener = list[j].GetComponent<RectTransform>().DOMove(positions[i][j], 0.5f);
                tweener.SetEase(Ease.OutQuart);
                sequence.Insert(i * 0.25f, tweener);
            }
        }
    }

    /// <summary>
    /// Shows the question and answer area and restores full text alpha, since the question text is
    /// faded to zero when the previous question ends. Then it animates the buttons in.
    /// </summary>
    public void PlayQuestionScrollViewInAnimation()
    {
        questionText.SetActive(true);
        questionScrollView.SetActive(true);
        answerOptionsPanel.SetActive(true);     
        Common.ResetTextAlpha(questionText.GetComponent<Text>(), 1);
        PlayAnswerOptionButtonsInAnimation();
    }

    /// <summary>
    /// Slides the per-level word view up from its mirrored position to the horizontal center in 0.3
    /// s. The items are built in the completion callback, after the move.
    /// </summary>
    private void PlayNewWordsScrollViewInAnimation()
    {
        Vector2 newWordsPosition = newWordsScrollView.transform.position;
        Vector2 to = new Vector2(Screen.width / 2, newWordsPosition.y);
        Vector2 from = new Vector2(Screen.width / 2, -newWordsPosition.y);
        newWordsScrollView.transform.position = from;

        newWordsScrollView.GetComponent<RectTransform>().DOMove(to, 0.3f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            InstatiateWordItems();          
        });       
    }

    /// <summary>
    /// Handles a tap on an answer button and is ignored once the current question is complete. A
    /// wrong choice shakes if the toggle left it selected, and deducts score. A correct choice
    /// fades and either fades out at once in fast mode, or grows 1.5 times, flies to the question
    /// and highlights its answer text there before fading out.
    /// </summary>
    private void OnButtonClick(GameObject go)
    {
        if (mode.IsCurrentIndexComplete())
        {
            return;
        }

        Common.PlaySoundAudio("word_select");
        go.GetComponent<AnswerOptionButton>().SwitchSelect();

        string optionSelected = go.GetComponent<AnswerOptionButton>().option;
        if (!IsOptionSelectedCorrect(optionSelected))
        {
            ShakeSelectedButton(go);       
            PlayNewScoreAnimationOnWrongSelect(go);
            return;
        }

        // Marks this correct answer as taken; IsOptionSelectedCorrect returns false for it from
        // now on.
        mode.dictAnswersCurrentIndex[optionSelected] = false;

        float fade = 0.5f;
        go.GetComponentInChildren<Text>().color = Common.colorPartYellow;
        go.GetComponent<Image>().DOFade(0, fade).OnComplete(() =>
        {
            int fastMode = PlayerPrefs.GetInt("FastMode");
            if (fastMode == 1)
            {
                FadeOutSelectedButton(go);
                return;
            }

            go.transform.localScale = go.transform.localScale * 1.5f;

            if (isOptionButtonAnimating)
            {
                return;
            }
            isOptionButtonAnimating = true;

            go.GetComponent<RectTransform>().DOMove(questionScrollView.transform.position, 0.5f).OnComplete(() =>
            {
                isOptionButtonAnimating = false;
                string formattedText = mode.GetFormattedQuestionText(mode.currentQuestion);

                // Looks up the full option text by its letter and wraps every occurrence of it in
                // the formatted question in a color tag.
                string repaceOld = GetCorrctAnswer(optionSelected);
                string repaceNew = "<color=#ffc700ff>" + repaceOld + "</color>";
                formattedText = formattedText.Replace(repaceOld, repaceNew);
                questionText.GetComponent<Text>().text = formattedText;

                FadeOutSelectedButton(go);
            });
        });
    }

    /// <summary>
    /// True only when the letter is a key whose value is still true. Missing letters and answers
    /// already taken give false.
    /// </summary>
    private bool IsOptionSelectedCorrect(string optionSelected)
    {
        if (mode.dictAnswersCurrentIndex.ContainsKey(optionSelected))
        {
            if (mode.dictAnswersCurrentIndex[optionSelected])
            {
                return true;
            }  
        }

        return false;
    }

    /// <summary>
    /// In fast mode (FastMode 1) the text fades in 0.25 s with no star or letter burst; otherwise
    /// it fades in 0.5 s with both. When the question is complete, the other buttons and the
    /// question text fade, then the index advances and is saved. The next question follows, or the
    /// answered list and the medal check.
    /// </summary>
    private void FadeOutSelectedButton(GameObject go)
    {
        int fastMode = PlayerPrefs.GetInt("FastMode");

        float fade = fastMode == 1 ? 0.25f : 0.5f;
        go.GetComponentInChildren<Text>().DOFade(0, fade).OnComplete(() =>
        {    
            go.SetActive(false);

            if (fastMode == 0)
            {        
                string audio = "word_explosion1";
                PlayPentagramAnimation(go, 20, audio, null);
                PlayLetterAnimation(go, null);
            }

            // This check runs before the saved index advances, so it compares against progress
            // from before this question.
            if (FirstAccessLevelIndex())
            {
                PlayNewScoreAnimation(go);
            }           

            bool isCompeted = mode.IsCurrentIndexComplete();
            if (!isCompeted)
            {
                return;
            }

            FadeOutAnswerOptionButtons(go);          

            questionText.GetComponent<Text>().DOFade(0, 1.5f).OnComplete(() =>
            {
                questionText.GetComponent<Text>().text = string.Empty;

                // The increment and save wait for the 1.5 s fade. The key is the same one
                // OnQuestionsClick and FirstAccessLevelIndex read.
                mode.currentQuestionIndex++;
                string key = "Reading" + mode.modeIndex + mode.currentLevel;
                PlayerPrefs.SetInt(key, mode.currentQuestionIndex);               

                if (mode.currentQuestionIndex < mode.questionsCurrentLevel.Count)
                {
                    mode.EnterReadingIndex();                  
                }
                else
                {
                    ClearAnswerOptionButtons();
                    PlayCompletedQuestionInAnimation();
                    PlayMedalAnimation();
                }
            });           
        });
    }

    /// <summary>
    /// Like ShowCompletedQuestions, but uses Common.readingFontSize and slides the view up in 0.3 s
    /// from the mirror of its stored position. The slide plays only when the text was empty.
    /// </summary>
    private void PlayCompletedQuestionInAnimation()
    {
        questionScrollView.SetActive(false);
        answerOptionsPanel.SetActive(false);
      
        questionsScrollView.SetActive(true);      
  
        bottomPanel.SetActive(true);

        if (questionsText.GetComponent<Text>().text == string.Empty)
        {
            string text = mode.GetQuestionsText();
            questionsText.GetComponent<Text>().text = text;

            Common.SetFontSizeByPixel(questionsText, Common.readingFontSize);

            questionsScrollView.SetActive(true);
           
            Vector2 to = positionQuestionsScrolllView;
            Vector2 from = new Vector2(to.x, -to.y);

            questionsScrollView.transform.position = from;
            questionsScrollView.GetComponent<RectTransform>().DOMove(to, 0.3f).SetEase(Ease.OutSine);

            Common.ResetScrollPosition(questionsScrollView);
        }      
    }

    /// <summary>
    /// Runs only when FirstAccessLevelIndex holds. A medal is awarded when the completed-level
    /// count equals half or all of the mode's levels. With 20 levels that is 10 or 20; with 21 it
    /// is 10 or 21, since the half uses integer division. Mode index 306 awards only at full
    /// completion. Each award adds one to a PlayerPrefs counter keyed by the medal type.
    /// </summary>
    public void PlayMedalAnimation()
    {
        if (!FirstAccessLevelIndex())
        {
            return;
        }

        List<int> levels = GetCompletedLevels();
        int levelCount = gameManager.dictReadingingModeParams["CountLevel" + mode.modeIndex];

        if (levels.Count == levelCount / 2 || levels.Count == levelCount)
        {
            if (mode.modeIndex == 306 && levels.Count == levelCount / 2)
            {
                return;
            }

            Medal medal = gameManager.medalPanel.GetComponent<Medal>();
            medal.gameManager = gameManager;
            medal.medalType = mode.medalType;
            medal.medalMessage = GetMedalMessage(levels.Count, levelCount);
            medal.PlayInAnimation();

            int count = PlayerPrefs.GetInt(mode.medalType);
            PlayerPrefs.SetInt(mode.medalType, count + 1);
        }       
    }

    /// <summary>
    /// Returns the half message when the count equals half the levels and the full message when it
    /// equals all of them. The full check runs second, so it wins when both match, as with zero
    /// levels. Any other count gives an empty string.
    /// </summary>
    public string GetMedalMessage(int countCompletedLevels, int countLevel)
    {
        string mode = Common.GetModeName(this.mode.modeIndex).Replace(" ", string.Empty);       
        string medalName = Common.GetMedalName(this.mode.medalType);

        string medalMessage = string.Empty;
        if (countCompletedLevels == countLevel / 2)
        {
            medalMessage = string.Format("已完成一半{0}阅读理解关卡，恭喜您获得{1}勋章一枚！", mode, medalName);
        }
        if (countCompletedLevels == countLevel)
        {
            medalMessage = string.Format("已完成全部{0}阅读理解关卡，恭喜您获得{1}勋章一枚！", mode, medalName);
        }

        return medalMessage;
    }

    /// <summary>
    /// Returns the 1-based numbers of the completed levels; PlayMedalAnimation uses only the count.
    /// </summary>
    private List<int> GetCompletedLevels()
    {
        int levelCount = gameManager.dictReadingingModeParams["CountLevel" + mode.modeIndex];

        List<int> list = new List<int>();
        for (int i = 0; i < levelCount; i++)
        {
            int index = PlayerPrefs.GetInt("Reading" + mode.modeIndex + (i + 1));

            // A level counts as complete when its saved question index reaches that level's
            // question count, read from the "{modeIndex}{i}" entry. Level keys here are
            // 1-based (i + 1), but the count keys are 0-based (i).
            if (index >= gameManager.dictReadingingModeParams[mode.modeIndex.ToString() + i])
            {
                list.Add(i + 1);
            }
        }

        return list;
    }

    /// <summary>
    /// Spawns a copy of the score label at the tapped button at five times size. Over 2 s it moves
    /// to the score text while shrinking to normal size, then shrinks to nothing over 0.7 s, for
    /// 2.7 s in all. On completion the score is updated through gameManager. ScoreText gets the
    /// values before and after for its own animation, and the copy is destroyed.
    /// </summary>
    public void PlayNewScoreAnimation(GameObject selectedButton)
    {
        if (isNewScoreAnimationPlaying)
        {
            return;
        }

        isNewScoreAnimationPlaying = true;

        Vector2 vect = new Vector2(1f, 1f)* 5f;
        Vector2 toPosition;

        Sequence sequence = DG.Tweening.DOTween.Sequence();
        Tweener tweener;

        int newScore = Common.GetReadingNewScore(mode.modeIndex);
        GameObject newScoreText = Instantiate(this.newScoreText);
        newScoreText.transform.SetParent(gameObject.transform);

        newScoreText.GetComponent<Text>().color = Common.colorPartYellow;
        newScoreText.transform.position = selectedButton.transform.position;
        newScoreText.transform.localScale = vect;
       
        newScoreText.GetComponent<Text>().text = "+ " + newScore.ToString();
        Common.SetFontSize(newScoreText, 0.8f);

        toPosition = scoreText.transform.position;

        tweener = newScoreText.GetComponent<RectTransform>().DOMove(toPosition, 2f);
        tweener.SetEase(Ease.InOutSine);
        sequence.Insert(0, tweener);

        tweener = newScoreText.GetComponent<RectTransform>().DOScale(1, 2f);
        tweener.SetEase(Ease.InOutSine);
        sequence.Insert(0, tweener);

        tweener = newScoreText.GetComponent<RectTransform>().DOScale(0, 0.7f);
        sequence.Insert(2f, tweener);

        sequence.OnComplete(() =>
        {
            isNewScoreAnimationPlaying = false;
            ScoreText scoreText = this.scoreText.GetComponent<ScoreText>();

            scoreText.lastScore = PlayerPrefs.GetInt("Score");
            gameManager.UpdateScore(newScore, false);
            scoreText.score = PlayerPrefs.GetInt("Score");
            scoreText.PlayScoreAnimation();

            Destroy(newScoreText);
        });          
    }

    /// <summary>
    /// Deducts score for a wrong choice, at most once per button (tracked by wrongSelected) and
    /// only when FirstAccessLevelIndex holds. The label shows "- " and the absolute amount; the
    /// signed value goes to UpdateScore.
    /// </summary>
    public void PlayNewScoreAnimationOnWrongSelect(GameObject selectedButton)
    {
        if (!FirstAccessLevelIndex())
        {
            return;
        }

        if (selectedButton.GetComponent<AnswerOptionButton>().wrongSelected)
        {
            return;
        }
        selectedButton.GetComponent<AnswerOptionButton>().wrongSelected = true;

        Vector2 vect = new Vector2(1f, 1f) * 5f;
        Vector2 toPosition;

        Sequence sequence = DG.Tweening.DOTween.Sequence();
        Tweener tweener;

        int newScore = GetNewScoreOnWrongSelect();
        GameObject newScoreText = Instantiate(this.newScoreText);
        newScoreText.transform.SetParent(gameObject.transform);

        newScoreText.GetComponent<Text>().color = Common.colorPartYellow;
        newScoreText.transform.position = selectedButton.transform.position;
        newScoreText.transform.localScale = vect;

        newScoreText.GetComponent<Text>().text = "- " + Mathf.Abs(newScore).ToString();
        Common.SetFontSize(newScoreText, 0.8f);

        toPosition = scoreText.transform.position;

        tweener = newScoreText.GetComponent<RectTransform>().DOMove(toPosition, 2f);
        tweener.SetEase(Ease.InOutSine);
        sequence.Insert(0, tweener);

        tweener = newScoreText.GetComponent<RectTransform>().DOScale(1, 2f);
        tweener.SetEase(Ease.InOutSine);
        sequence.Insert(0, tweener);

        tweener = newScoreText.GetComponent<RectTransform>().DOScale(0, 0.7f);
        sequence.Insert(2f, tweener);

        sequence.OnComplete(() =>
        {
            ScoreText scoreText = this.scoreText.GetComponent<ScoreText>();

            scoreText.lastScore = PlayerPrefs.GetInt("Score");
            gameManager.UpdateScore(newScore, false);
            scoreText.score = PlayerPrefs.GetInt("Score");
            scoreText.PlayScoreAnimation();

            Destroy(newScoreText);
        });
    }

    /// <summary>
    /// The count includes the current button, whose wrongSelected flag is set before this runs. The
    /// first wrong choice costs the base score alone, and each later one adds -50: with base s and
    /// three wrong buttons the result is s - 100.
    /// </summary>
    private int GetNewScoreOnWrongSelect()
    {
        int score = Common.GetReadingNewScoreOnWrongSelect(mode.modeIndex);
        int scorePunished = -50;
        int count = 0;

        for (int i = 0; i < answerOptionButtons.Count; i++)
        {
            List<GameObject> list = answerOptionButtons[i];
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].GetComponent<AnswerOptionButton>().wrongSelected)
                {
                    count++;
                }
            }
        }

        return score + scorePunished * (count - 1);
    }

    /// <summary>
    /// True when the mode's question index is at or past the saved index for this level. With a
    /// saved index of 2, question 2 gives true and question 1 gives false.
    /// </summary>
    public bool FirstAccessLevelIndex()
    {
        int currentQuestionIndex = PlayerPrefs.GetInt("Reading" + mode.modeIndex + mode.currentLevel);

        if (mode.currentQuestionIndex >= currentQuestionIndex)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fades the image and text of every other answer button, in 0.5 s in fast mode and 1 s
    /// otherwise. The tapped button is skipped because it has already faded.
    /// </summary>
    private void FadeOutAnswerOptionButtons(GameObject go)
    {
        int fastMode = PlayerPrefs.GetInt("FastMode");
        float fade = fastMode == 1 ? 0.5f : 1f;

        for (int i = 0; i < answerOptionButtons.Count; i++)
        {
            List<GameObject> list = answerOptionButtons[i];
            for (int j = 0; j < list.Count; j++)
            {
                GameObject item = list[j];
                if (item == go)
                {
                    continue;
                }
                item.GetComponent<Image>().DOFade(0, fade);
                item.GetComponentInChildren<Text>().DOFade(0, fade);
            }
        }
    }

    /// <summary>
    /// Returns the first option whose first character equals the letter, or null when none matches.
    /// </summary>
    private string GetCorrctAnswer(string answer)
    {
        for (int i = 0; i < mode.answerOptionsCurrentIndex.Count; i++)
        {
            if (mode.answerOptionsCurrentIndex[i].Substring(0, 1) == answer)
            {
                return mode.answerOptionsCurrentIndex[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Lists the letters of options that are keys in dictAnswersCurrentIndex, taken or not, in
    /// option order.
    /// </summary>
    private List<string> GetCorrctAnswers()
    {
        List<string> optionSelected = new List<string>();

        for (int i = 0; i < mode.answerOptionsCurrentIndex.Count; i++)
        {
            string option = mode.answerOptionsCurrentIndex[i].Substring(0, 1);
            if (mode.dictAnswersCurrentIndex.ContainsKey(option))
            {
                optionSelected.Add(option);
            }           
        }

        return optionSelected;
    }

    /// <summary>
    /// Shakes only if the toggle in OnButtonClick left the button selected; a tap that deselects a
    /// wrong choice does not shake.
    /// </summary>
    public void ShakeSelectedButton(GameObject go)
    {
        if (!go.GetComponent<AnswerOptionButton>().selected)
        {
            return;
        }

        StartCoroutine(ShakeOnWordIncorrectInTime(go));
    }

    /// <summary>
    /// After 0.25 s, shakes the question view by a twentieth of its width and the button by a tenth
    /// of its width. Each makes seven 0.1 s moves alternating right and left, ending at 0.7 s. Both
    /// then snap to their resting positions: screen center and stored y for the view, and the
    /// positions entry for the button.
    /// </summary>
    private IEnumerator ShakeOnWordIncorrectInTime(GameObject go)
    {
        yield return new WaitForSeconds(0.25f);

        List<GameObject> objsToShake = new List<GameObject>();
        objsToShake.Add(questionScrollView);
        objsToShake.Add(go);
      
        List<Vector2> positionOrigins = new List<Vector2>();

        Sequence sequence = DG.Tweening.DOTween.Sequence();

        for (int j = 0; j < objsToShake.Count; j++)
        {
            objsToShake[j].SetActive(true);

            float shakeRange = j == 0 ? 20 : 10;
            
            GameObject obj = objsToShake[j];
            float widthObj = obj.GetComponent<RectTransform>().rect.width;

            Vector2 position;
            if (j == 0)
            {
                position = new Vector2(Screen.width / 2, positionQuestionScrollView.y);
            }
            else
            {
                position = positions[go.GetComponent<AnswerOptionButton>().row][go.GetComponent<AnswerOptionButton>().col];
            }

            positionOrigins.Add(position);
            Vector2 positionLeft = new Vector2(position.x - widthObj / shakeRange, position.y);
            Vector2 positionRight = new Vector2(position.x + widthObj / shakeRange, position.y);

            obj.transform.position = positionLeft;
            float duration = 0.1f;
            for (int i = 0; i <= 6; i++)
            {
                Vector2 positionTo = i % 2 == 0 ? positionRight : positionLeft;

                Tweener tweener = obj.GetComponent<RectTransform>().DOMove(positionTo, duration);

                sequence.Insert(i * duration, tweener);
            }          
        }

        sequence.OnComplete(() =>
        {
            for (int i = 0; i < objsToShake.Count; i++)
            {
                objsToShake[i].transform.position = positionOrigins[i];
            }
        });
    }

    /// <summary>
    /// Spawns 2 * starCount + 1 stars at the button, with horizontal offsets of width * i for i
    /// from -starCount to starCount, where width is a fifth of the screen. With 20 stars on a
    /// 1080-pixel screen the offsets run from -4320 to 4320 in steps of 216. Only the last star
    /// gets the callback. The sound plays only while the Reading display is current.
    /// </summary>
    private void PlayPentagramAnimation(GameObject go, int starCount, string audio, TweenCallback callback)
    {
        if (gameManager.display == "Reading")
        {
            Common.PlaySoundAudio(audio);
        }

        GameObject pentagramImage = gameManager.gamePanel.GetComponent<Game>().pentagramImage;
        Vector2 position = go.transform.position;
        float width = Screen.width / 5;
        for (int i = -starCount; i < starCount + 1; i++)
        {
            GameObject star = Instantiate(pentagramImage);
            star.transform.SetParent(gameObject.transform);
            star.SetActive(false);
            star.transform.position = position;

            TweenCallback cb = (i == starCount) ? callback : null;
            star.GetComponent<Pentagram>().Shoot(width * i, cb);
        }
    }

    /// <summary>
    /// Spawns one flying text per character of the button label, offset from the middle. Five
    /// letters give i - 5 / 2 = i - 2, so the offsets run from -2 to 2 fifths of the screen width.
    /// </summary>
    private void PlayLetterAnimation(GameObject go, TweenCallback callback)
    {
        GameObject letterText = gameManager.gamePanel.GetComponent<Game>().letterText;
        string letters = go.GetComponentInChildren<Text>().text;
        for (int i = 0; i < letters.Length; i++)
        {
            GameObject lt = Instantiate(letterText);
            lt.transform.SetParent(gameObject.transform);

            lt.GetComponent<Text>().text = letters[i].ToString();
            Common.SetFontSize(lt, 0.8f);

            float scrollWidth = go.GetComponent<RectTransform>().rect.width;
            float wordWidth = scrollWidth / letters.Length;
            lt.transform.position = go.transform.position;
            float width = Screen.width / 5;
            lt.GetComponent<LetterText>().Shoot(width * (i - letters.Length / 2), callback);
        }
    }

    /// <summary>
    /// Shows the current number of new words in the notebook button.
    /// </summary>
    public void SetNewWordsBookButtonText()
    {
        newWordsBookButton.GetComponentInChildren<Text>().text = "生词本(" + mode.newWords.Count + ")";       
        Common.SetFontSizeByPixel(newWordsBookButton, 53);
    }

    /// <summary>
    /// Deactivates the page and clears isShowing.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        isShowing = false;
    }    

    /// <summary>
    /// Records the score on entry for the comparison on return. The settings button is sized to a
    /// ninth of the screen width, and the score stays hidden until SetScoreText runs.
    /// </summary>
    public void Show()
    {
        gameManager.SetRecorderAlpha();
        completedImage.SetActive(false);
        gameManager.AdjustRecordControlsPosition();

        scoreIn = PlayerPrefs.GetInt("Score");
        gameObject.SetActive(true);     
        isShowing = true;

        scoreText.SetActive(false);
        Common.SetControlSize(settingsButton, Screen.width / 9f);
    }

    /// <summary>
    /// Moves to the previous level with no membership check and relabels the page. All created
    /// items are destroyed, so each view rebuilds for the new passage.
    /// </summary>
    public void OnLastClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Reading_Last");

        mode.EnterLastLevel();
        SetTexts();      

        ClearAllWordItems();
        ClearWordItems();
        ClearSearchLetterButtons();
        ClearAnswerOptionButtons();
    }

    public void OnNextClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Reading_Next");

        // A non-member cannot advance from a level at or past ReadingLevelLockedFrom - 1. With a
        // stored 6, level 5 is the last one reachable. An unset key reads 0, which blocks
        // advancing from every level.
        if (!Common.IsVIP() && mode.currentLevel >= PlayerPrefs.GetInt("ReadingLevelLockedFrom") - 1)
        {
            string userType = PlayerPrefs.GetString("UserType");
            string description = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有阅读理解关卡。";
            ShowVIPRegister(description);
            return;
        }         

        mode.EnterNextLevel();
        SetTexts();    
   
        ClearAllWordItems();
        ClearWordItems();
        ClearSearchLetterButtons();
        ClearAnswerOptionButtons();
    }

    /// <summary>
    /// Opens the membership panel with the given text, marking this page as its origin.
    /// </summary>
    private void ShowVIPRegister(string description)
    {
        VIPTipRegister panel = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        panel.gameManager = gameManager;
        panel.from = "Reading";
        panel.displayFrom = "Reading";
        panel.SetTexts(description, 0.19f);
        panel.PlayInAnimation();   
    }

    /// <summary>
    /// Slides the search button in from its position mirrored across the left edge: x = 900 starts
    /// at -900.
    /// </summary>
    private void PlaySearchButtonInAnimation()
    {
        searchButton.SetActive(true);

        Vector2 position = searchButton.transform.position;

        searchButton.transform.position = new Vector2(-position.x, position.y);

        searchButton.GetComponent<RectTransform>().DOMoveX(position.x, 0.5f);
    }

    /// <summary>
    /// Updates the new-word marks on the per-level items and the notebook count; full-list items
    /// are left as they are.
    /// </summary>
    public void Refresh()
    {
        for (int i = 0; i < wordItems.Count; i++)
        {
            wordItems[i].GetComponent<ReadingWordItem>().SetNewWordImage();
        }

        newWordsBookButton.GetComponentInChildren<Text>().text = string.Format("生词本({0})", mode.newWords.Count);
    }

    /// <summary>
    /// Builds the per-level word list. Words without details are skipped, and order counts only the
    /// kept words, so rows have no gaps. Each row is a 6.3th of the panel width: a 630-pixel panel
    /// gives 100-pixel rows, and 12 kept words give 1200 pixels of content. The half-width height
    /// set first is overridden by the inset call.
    /// </summary>
    private void InstatiateWordItems()
    {
        ClearWordItems();

        List<string> words = mode.readingWordsCurrentLevel;

        RectTransform rectImage;     
        float panelWidth = newWordsImage.GetComponent<RectTransform>().rect.width;
        float wordItemWidth = panelWidth;
        float wordItemHeight = panelWidth / 6.3f; 

        int indexOfWord = Common.indexOfWord;
        int indexOfPhonogram = Common.indexOfPhonogram;
        int indexOfTranslation = Common.indexOfTranslation;
        int indexOfLevel = Common.indexOfLevel;
        int indexOfFrequent = Common.indexOfFrequent;

        int order = 0;

        for (int i = 0; i < words.Count; i++)
        {
            string word = words[i];                     
            int frequent = 0;
            string phonogram = string.Empty;
            string translation = string.Empty;
            string[] wordDetail = mode.GetWordDetail(word);
            if (wordDetail == null)
            {
                continue;
            }

            order++;

            word = wordDetail[indexOfWord];
            // The frequency field is parsed with int.Parse; a non-numeric value throws.
            frequent = int.Parse(wordDetail[indexOfFrequent]);
            phonogram = wordDetail[indexOfPhonogram];
            translation = wordDetail[indexOfTranslation];

            GameObject go = Instantiate(readingWordItemButton);
            wordItems.Add(go);
            go.transform.SetParent(newWordsImage.transform);

            go.SetActive(true);
            ReadingWordItem wordItem = go.GetComponent<ReadingWordItem>();
            wordItem.gameManager = gameManager;

            // Only per-level items get the mode's word list; both lists share the mode's new
            // words.
            wordItem.words = mode.words;
            wordItem.newWords = mode.newWords;
            wordItem.completedSelect = "Reading";

            wordItem.word = word + "\n" + phonogram + " " + translation;
            wordItem.frequent = frequent;
            wordItem.order = order;

            wordItem.SetTexts();
            wordItem.SetImageColor();
            wordItem.SetNewWordImage();

            rectImage = go.GetComponent<RectTransform>();
            rectImage.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, wordItemWidth);
            rectImage.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, wordItemWidth / 2);
            rectImage.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, wordItemWidth);
            rectImage.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, wordItemHeight * (order - 1), wordItemHeight);
        }

        float height = wordItemHeight * order;
        float scrollHeight = newWordsScrollView.GetComponent<RectTransform>().rect.height;
        newWordsImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);       
        Common.ResetScrollPosition(newWordsScrollView);
    }

    /// <summary>
    /// Builds the full word list the same way, but hides each item's frequency label and does not
    /// reset the scroll (OnAllWordsClick does).
    /// </summary>
    private void InstatiateAllWordItems()
    {
        ClearAllWordItems();

        List<string> words = mode.allReadingWordsCurrentLevel;

        RectTransform rectImage;
        float panelWidth = allWordsImage.GetComponent<RectTransform>().rect.width;
        float wordItemWidth = panelWidth;
        float wordItemHeight = panelWidth / 6.3f;

        int indexOfWord = Common.indexOfWord;
        int indexOfPhonogram = Common.indexOfPhonogram;
        int indexOfTranslation = Common.indexOfTranslation;
        int indexOfLevel = Common.indexOfLevel;
        int indexOfFrequent = Common.indexOfFrequent;

        int order = 0;

        for (int i = 0; i < words.Count; i++)
        {
            string word = words[i];          
            int frequent = 0;
            string phonogram = string.Empty;
            string translation = string.Empty;
            string[] wordDetail = mode.GetWordDetail(word);
            if (wordDetail == null)
            {
                continue;
            }

            order++;

            word = wordDetail[indexOfWord];
            frequent = int.Parse(wordDetail[indexOfFrequent]);
            phonogram = wordDetail[indexOfPhonogram];
            translation = wordDetail[indexOfTranslation];

            GameObject go = Instantiate(readingWordItemButton);
            allWordItems.Add(go);
            go.transform.SetParent(allWordsImage.transform);

            go.SetActive(true);
            ReadingWordItem wordItem = go.GetComponent<ReadingWordItem>();
            wordItem.gameManager = gameManager;

            wordItem.newWords = mode.newWords;
            wordItem.completedSelect = "Reading";

            wordItem.word = word + "\n" + phonogram + " " + translation;
            wordItem.frequent = frequent;
            wordItem.order = order;

            wordItem.SetTexts();
            wordItem.SetImageColor();
            wordItem.SetNewWordImage();

            wordItem.frequentText.SetActive(false);
        
            rectImage = go.GetComponent<RectTransform>();
            rectImage.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, wordItemWidth);
            rectImage.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, wordItemWidth / 2);
            rectImage.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, wordItemWidth);
            rectImage.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, wordItemHeight * (order - 1), wordItemHeight);
        }

        float height = wordItemHeight * order;
        float scrollHeight = allWordsScrollView.GetComponent<RectTransform>().rect.height;
        allWordsImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    /// <summary>
    /// Maps an item index to a scrollbar value of 0.999999 - index / count. Index 5 of 20 gives
    /// 0.749999, and index 0 stays just under 1.
    /// </summary>
    public void SetNewWordsScrollPosition(int index)
    {
        float positionV = 0.999999f - index / (float)wordItems.Count;
        newWordsScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = positionV;
    }

    /// <summary>
    /// The same mapping for the full list.
    /// </summary>
    public void SetAllWordsScrollPosition(int index)
    {
        float positionV = 0.999999f - index / (float)allWordItems.Count;
        allWordsScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = positionV;
    }

    /// <summary>
    /// Opens the new-words notebook. Removing "NewWords" from the scene name turns
    /// "ReadingNewWords" into "Reading" and leaves "Reading" unchanged.
    /// </summary>
    public void OnNewWordsBookClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Reading_NewWordsBook");

        ReadingNewWords panel = gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords>();
        panel.displayFrom = "Reading";
        panel.gameManager = gameManager;
        panel.newWords = mode.newWords;
        panel.readingType = gameManager.scene.Replace("NewWords", string.Empty);
        panel.PlayInAnimation();
    }

    /// <summary>
    /// Needs at least one new word. Switches the scene to its new-words variant, Joke to
    /// JokeNewWords and Reading to ReadingNewWords, and other scenes stay as they are. The Joke
    /// case also sets the word-game mode index to 999.
    /// </summary>
    public void OnWordGameClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");

        if (mode.newWords.Count == 0)
        {
            string text = "生词本没有生词，请添加生词。";
            Common.ShowMessage(messageText, text, 0.6f, 3f);
            return;
        }

        if (gameManager.scene == "Joke")
        {
            gameManager.scene = "JokeNewWords";
            gameManager.modeIndex = 999;
        }
        if (gameManager.scene == "Reading")
        {
            gameManager.scene = "ReadingNewWords";
        }
       
        newWordsSelect = "Word";       
        EnterNewWordsGame();
    }

    /// <summary>
    /// The listening version of OnWordGameClick; the Joke case sets the listening mode index.
    /// </summary>
    public void OnListeningGameClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");
       
        if (mode.newWords.Count == 0)
        {
            string text = "生词本没有生词，请添加生词。";
            Common.ShowMessage(messageText, text, 0.6f, 3f);
            return;
        }

        if (gameManager.scene == "Joke")
        {
            gameManager.scene = "JokeNewWords";
            gameManager.modeListeningIndex = 999;
        }
        if (gameManager.scene == "Reading")
        {
            gameManager.scene = "ReadingNewWords";
        }

        newWordsSelect = "Listening";     
        EnterNewWordsGame();
    }

    /// <summary>
    /// The symbol version of OnWordGameClick; the Joke case sets the symbol-game mode index.
    /// </summary>
    public void OnSymbolGameClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        Common.PlaySoundAudio("button_click");
       
        if (mode.newWords.Count == 0)
        {
            string text = "生词本没有生词，请添加生词。";
            Common.ShowMessage(messageText, text, 0.6f, 3f);
            return;
        }

        if (gameManager.scene == "Joke")
        {
            gameManager.scene = "JokeNewWords";
            gameManager.modeSymbolGameIndex = 999;
        }
        if (gameManager.scene == "Reading")
        {
            gameManager.scene = "ReadingNewWords";
        }

        newWordsSelect = "Symbol";      
        EnterNewWordsGame();
    }

    /// <summary>
    /// Clears the state of each of the three new-words modes that already exists, then creates the
    /// chosen one if missing. It hands that mode the current new words, groups them at random and
    /// opens the level chooser.
    /// </summary>
    private void EnterNewWordsGame()
    {
        gameManager.newWordsType = newWordsSelect;
        if (gameManager.modeNewWords != null)
        {
            gameManager.modeNewWords.ClearOnReturn();
        }
        if (gameManager.modeListeningNewWords != null)
        {
            gameManager.modeListeningNewWords.ClearOnReturn();
        }
        if (gameManager.modeSymbolGameNewWords != null)
        {
            gameManager.modeSymbolGameNewWords.ClearOnReturn();
        }

        if (newWordsSelect == "Word")
        {
            if (gameManager.modeNewWords == null)
            {
                gameManager.InitModeNewWords(gameManager.modeIndex);
            }
            gameManager.modeNewWords.newWords = mode.newWords;        
            gameManager.modeNewWords.RandomGroupNewWords();         
            NewWordsChooseLevel(gameManager.modeNewWords);
        }

        if (newWordsSelect == "Listening")
        {
            if (gameManager.modeListeningNewWords == null)
            {
                gameManager.InitModeListeningNewWords(gameManager.modeListeningIndex);
            }
            gameManager.modeListeningNewWords.newWords = mode.newWords;         
            gameManager.modeListeningNewWords.RandomGroupNewWords();
            NewWordsChooseLevel(gameManager.modeListeningNewWords);
        }

        if (newWordsSelect == "Symbol")
        {
            gameManager.symbolType = "Game";
            if (gameManager.modeSymbolGameNewWords == null)
            {
                gameManager.InitModeSymbolGameNewWords(gameManager.modeSymbolGameIndex);
            }
            gameManager.modeSymbolGameNewWords.newWords = mode.newWords;
            gameManager.modeSymbolGameNewWords.SetNewWordsRemain();
            // The symbol game needs a non-empty newWordsRemain after SetNewWordsRemain. Otherwise
            // a message shows and no chooser opens.
            if (gameManager.modeSymbolGameNewWords.newWordsRemain.Count == 0)
            {
                string text = "生词音标不能随机组合，请添加更多生词。";
                Common.ShowMessage(messageText, text, 0.6f, 3f);
                return;
            }
            gameManager.modeSymbolGameNewWords.RandomGroupNewWords();
            NewWordsChooseLevel(gameManager.modeSymbolGameNewWords);
        }
    }

    /// <summary>
    /// The parameter hides the field, so the chooser gets the game mode passed in, not the reading
    /// mode.
    /// </summary>
    private void NewWordsChooseLevel(Mode mode)
    {
        gameManager.newWordsType = newWordsSelect;

        gameManager.newWordsLevelChoosePanel.SetActive(true);
        NewWordsLevelChoose empl = gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>();
        empl.gameManager = gameManager;
        empl.displayFrom = "Reading";
        empl.newWordsSelect = newWordsSelect;
        empl.mode = mode;
        empl.SetLevelChooseHeaderText();
        empl.PlayInAnimation();
    }

    /// <summary>
    /// Toggles the letter panel.
    /// </summary>
    public void OnSearchClick()
    {
        if (!isSearchImageShowing)
        {
            ShowSearchLettersImage();
        }
        else
        {
            HideSearchLettersImage();
        }       
    }

    /// <summary>
    /// Collects the distinct uppercase first letters of the per-level words, skipping words that
    /// start with '(', and sorts them. "apple", "Ant", "(to) be" and "cat" give A and C.
    /// </summary>
    private List<char> GetFirstLetters()
    {
        List<char> letters = new List<char>();

        List<string> words = mode.readingWordsCurrentLevel;
        for (int i = 0; i < words.Count; i++)
        {
            string word = words[i];
            char firstLetter = word.ToUpper().ToCharArray()[0];
            if (firstLetter == '(')
            {
                continue;
            }
            if (!letters.Contains(firstLetter))
            {
                letters.Add(firstLetter);
            }
        }

        letters.Sort();

        return letters;
    }

    /// <summary>
    /// Lays out the letter buttons in six columns to the right of the search button and returns
    /// without showing anything when there are no letters. The cell width is (bgWidth - 1.2 *
    /// searchButtonWidth) / 7 and the gap a cell width / 8. A 1080-pixel page with a 100-pixel
    /// search button gives cells of about 137.1, gaps of about 17.1 and a first column at 120.
    /// </summary>
    public void ShowSearchLettersImage()
    {
        List<char> letters = GetFirstLetters();
        if (letters.Count == 0)
        {
            return;
        }

        searchLettersImage.SetActive(true);
        isSearchImageShowing = true;

        GameObject go;
        RectTransform rectTransform;

        float bgWidth = gameObject.GetComponent<RectTransform>().rect.width;
        float bgHeight = gameObject.GetComponent<RectTransform>().rect.height;
        float searchButtonWidth = searchButton.GetComponent<RectTransform>().rect.width;

        float width = (bgWidth - searchButtonWidth * 1.2f) / 7;
        float gap = width / 8;
        float insetX = gap;
        float insetY = width;

        // The row loop runs letters.Count / 6 + 1 times; with an exact multiple of six the extra
        // pass breaks at once.
        for (int i = 0; i <= letters.Count / 6; i++)
        {
            for (int j = 0; j < 6; j++ )
            {
                if (i * 6 + j >= letters.Count)
                {
                    break;
                }

                go = Instantiate(this.searchLetterButton);
                go.transform.SetParent(searchLettersImage.transform);
                searchLetterButtons.Add(go);

                SearchLetterButton searchLetterButton = go.GetComponent<SearchLetterButton>();

                searchLetterButton.gameManager = gameManager;
                searchLetterButton.parent = "Reading";
                searchLetterButton.letter = letters[i * 6 + j];
                searchLetterButton.SetLetter();

                rectTransform = go.GetComponent<RectTransform>();
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, insetY);
                rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, searchButtonWidth * 1.2f + (width + gap)*j, width);
                rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, (insetX + insetY) * i + insetY/5, insetY);  
            }
        }

        rectTransform = searchLettersImage.GetComponent<RectTransform>();
        // The panel height comes from the buttons actually made: 6 letters give (6 - 1) / 6 = 0,
        // one row, and 7 give two rows. The panel's top is placed from the search button's y and
        // width.
        int index = (searchLetterButtons.Count - 1) / 6;
        float height = (insetY+insetX)*(index + 1) + insetY/5; 
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height); 
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, gameObject.GetComponent<RectTransform>().rect.width);
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, bgHeight - searchButton.transform.position.y - searchButtonWidth, height);  
    }

    /// <summary>
    /// Closes the letter panel and destroys its buttons.
    /// </summary>
    public void HideSearchLettersImage()
    {
        searchLettersImage.SetActive(false);
        isSearchImageShowing = false;

        ClearSearchLetterButtons();
    }

    public void ClearSearchLetterButtons()
    {
        for (int i = 0; i < searchLetterButtons.Count; i++ )
        {
            Destroy(searchLetterButtons[i]);
        }

        searchLetterButtons.Clear();
    }
    
    /// <summary>
    /// Saves the per-level new-words list and, for members online, posts it. It is skipped outside
    /// the Joke scenes when the reading mode index is negative. The action field depends on the
    /// scene.
    /// </summary>
    public void SyncNewWords()
    {
        if (!gameManager.scene.Contains("Joke") && gameManager.modeReadingIndex < 0)
        {
            return;
        }

        newWordsString = Common.GetNewWordsString(mode.newWords);
        string key = mode.GetKey();
        string newWords = PlayerPrefs.GetString(key);

        // A list that equals both the stored copy and the last synced one is neither saved nor sent.
        if (newWordsString == newWords && newWordsString == PlayerPrefs.GetString("Synced" + key))
        { 
            return;
        }

        // The local copy is saved for everyone before the membership and network checks; an
        // offline change is retried later, as the synced copy still differs.
        PlayerPrefs.SetString(key, newWordsString);

        if (!Common.IsVIP())
        {
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string text = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, text, Color.red, 50, 3f);
            return;
        }

        string url = Common.GetNewWordsSyncUrl();
        string userID = PlayerPrefs.GetString("UserId");
        string action = "syncnewwordsreading";

        if (gameManager.scene.Contains("Joke"))
        {
            action = "syncnewwordsjoke";
        }

        WWWForm form = new WWWForm();
        form.AddField("action", action);
        form.AddField("userid", userID);
        form.AddField("degreeindex", gameManager.modeReadingIndex);
        form.AddField("newwords", newWordsString);

        gameManager.GetComponent<Network>().PostFromWWW(url, form, SyncNewWordsCallback);
    }

    /// <summary>
    /// Only a reply of exactly "success" after trimming records the synced copy. Any other reply
    /// leaves the copy unchanged, so the next SyncNewWords sends the list again.
    /// </summary>
    void SyncNewWordsCallback(WWW www)
    {
        string msg = www.text.Trim();
        if (msg == "success")
        {
            PlayerPrefs.SetString("Synced" + mode.GetKey(), newWordsString);
            string text = "生词本已经成功同步备份至云服务器。";
            Common.ShowMessage(gameManager.messageText, text, Color.red, 50, 3f);
        }
    }

    /// <summary>
    /// Opens the panel with all reading notes; no click sound plays here.
    /// </summary>
    public void OnAllNoteClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Reading_AllNote"); 
        
        Notes empl = gameManager.notesPanel.GetComponent<Notes>();
        empl.gameManager = gameManager;
        empl.noteType = "Reading";
        empl.hasGrade = false;
        empl.displayFrom = "Reading";
        empl.PlayInAnimation();
    }

    /// <summary>
    /// Manual note sync. It needs membership, a user id, a saved note and a network connection.
    /// </summary>
    public void OnSyncClick()
    {
        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("Reading_Sync"); 

        if (!Common.IsVIP())
        {
            string userType = PlayerPrefs.GetString("UserType");
            string description = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户同步备份阅读笔记至云服务器。";
            ShowVIPRegister(description);
            return;
        }

        string userId = PlayerPrefs.GetString("UserId");
        if (userId == string.Empty)
        {
            return;
        }

        string comments = PlayerPrefs.GetString(GetNoteKey());
        if (comments == "norecord")
        {
            string text = "尚未输入笔记。";
            Common.ShowMessage(gameManager.messageText, text, Color.red, 50, 3f);
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string text = "无法连接到网络，同步笔记失败，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, text, Color.red, 50, 3f);
            return;
        }

        // Set before the request, so the parameterless SyncNote does not send the note again when
        // the page is left.
        isNoteSynced = true;

        comments = Common.GetFormattedParamInUrl(comments);
        string url = Common.GetReadingNoteSyncUrl(userId, mode.modeIndex, mode.currentReadingIndex, comments);
        if (gameManager.scene == "Joke")
        {
            url = Common.GetJokeNoteSyncUrl(userId, mode.currentReadingIndex, comments);
        }

        // "Red" is one of the two color tags that the SyncNote(WWW, string) overload checks.
        gameManager.GetComponent<Network>().GetFromWWW(url, "Red", SyncNote);
    }

    /// <summary>
    /// Sends the note when the page is left. It needs a user id, a saved note, an edit since
    /// InitParams and no sync yet; its messages are white.
    /// </summary>
    private void SyncNote()
    {
        string userId = PlayerPrefs.GetString("UserId");
        if (userId == string.Empty)
        {
            return;
        }

        string comments = PlayerPrefs.GetString(GetNoteKey());
        if (comments == "norecord")
        {
            return;
        }

        if (!isNoteEdited)
        {
            return;
        }

        if (isNoteSynced)
        {
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string text = "无法连接到网络，同步笔记失败，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, text, Color.white, 50, 3f);
            return;
        }

        isNoteSynced = true;

        comments = Common.GetFormattedParamInUrl(comments);
        string url = string.Empty;
        if (gameManager.scene == "Joke")
        {
            url = Common.GetJokeNoteSyncUrl(userId, mode.currentReadingIndex, comments);
        }
        else
        {
            url = Common.GetReadingNoteSyncUrl(userId, mode.modeIndex, mode.currentReadingIndex, comments);
        }

        gameManager.GetComponent<Network>().GetFromWWW(url, "White", SyncNote);
    }

    /// <summary>
    /// Shows a success message in red or white, following the tag; any other reply shows nothing.
    /// </summary>
    void SyncNote(WWW www, string color)
    {
        string msg = www.text.Trim();
        if (msg == "success")
        {
            string text = "同步笔记成功！";
            if (color == "Red")
            {
                Common.ShowMessage(gameManager.messageText, text, Color.red, 50, 3f);
            }

            if (color == "White")
            {
                Common.ShowMessage(gameManager.messageText, text, Color.white, 50, 3f);
            }
        }
    }

    /// <summary>
    /// Opens the reading settings unless the membership panel is showing.
    /// </summary>
    public void OnSettingsClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        Common.PlaySoundAudio("button_click");
        gameManager.GetComponent<Network>().SubmitClickStatToServer("Reading_Settings");

        ReadingSettings readingSettings = gameManager.readingSettingsPanel.GetComponent<ReadingSettings>();
        readingSettings.gameManager = gameManager;
        readingSettings.displayFrom = "Reading";
        readingSettings.Show();
    }

    /// <summary>
    /// Destroys both word lists and the answer buttons.
    /// </summary>
    public void ClearButtons()
    {
        ClearWordItems();
        ClearAllWordItems();
        ClearAnswerOptionButtons();
    }

    private void ClearWordItems()
    {
        for (int i = 0; i < wordItems.Count; i++ )
        {
            Destroy(wordItems[i]);
        }

        wordItems.Clear();
    }

    private void ClearAllWordItems()
    {
        for (int i = 0; i < allWordItems.Count; i++)
        {
            Destroy(allWordItems[i]);
        }

        allWordItems.Clear();
    }

    /// <summary>
    /// Destroys each button, empties each row and then empties the outer list in place, since
    /// answer buttons hold this same list object.
    /// </summary>
    protected void ClearAnswerOptionButtons()
    {
        for (int i = 0; i < answerOptionButtons.Count; i++)
        {
            List<GameObject> buttonsList = answerOptionButtons[i];

            for (int j = 0; j < buttonsList.Count; j++)
            {
                Destroy(buttonsList[j]);
            }
            buttonsList.Clear();
        }

        answerOptionButtons.Clear(); 
    }

    /// <summary>
    /// Emptying these makes ShowEnglish, ShowCompletedQuestions and ShowTranslation treat them as
    /// unloaded and fill them again.
    /// </summary>
    private void ClearControls()
    {
        noteText.GetComponent<Text>().text = string.Empty;
        noteInputField.GetComponent<InputField>().text = string.Empty;
        englishText.GetComponent<Text>().text = string.Empty;
        questionText.GetComponent<Text>().text = string.Empty;
        questionsText.GetComponent<Text>().text = string.Empty;
    }

    /// <summary>
    /// Return works in layers: an open settings panel closes, then an open letter panel. The note
    /// view saves the displayed note and goes back to the passage, and any other non-passage view
    /// also goes back. Only from the passage view does the page close.
    /// </summary>
    public void OnReturnClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        ReadingSettings readingSettings = gameManager.readingSettingsPanel.GetComponent<ReadingSettings>();
        if (readingSettings.isShowing)
        {
            readingSettings.Hide();
            return;
        }

        if (isSearchImageShowing)
        {
            HideSearchLettersImage();
            return;
        }

        if (option == "Note")
        {
            string comments = noteText.GetComponent<Text>().text.Trim();
            // Saves the displayed note, trimmed, under the note key before leaving the view.
            PlayerPrefs.SetString(GetNoteKey(), comments);

            OnEnglishClick();
            return;
        }

        if (option != "English")
        {
            OnEnglishClick();
            return;
        }

        ClearWordItems();
        ClearAllWordItems();
        ClearAnswerOptionButtons();

        ClearControls();
        positions.Clear();

        // Both syncs read from PlayerPrefs, not from the text just cleared, so clearing first does
        // not lose the note.
        SyncNote();
        SyncNewWords();

        englishText.GetComponent<Text>().text = string.Empty;

        // Saves the current level and hands control back to level selection before the page slides
        // away.
        mode.SaveLastLevel();
        gameManager.ReadingChooseLevel(gameManager.mode);

        gameManager.display = displayFrom;
        gameManager.SetRecorderAlpha();
        gameManager.FadeOutRecorder();

        // Achievements are submitted only when the score changed since Show.
        scoreOut = PlayerPrefs.GetInt("Score");
        if (scoreIn != scoreOut)
        {
            gameManager.GetComponent<Network>().SubmitReadingAchievementToServer();
        }

        // The degree comes from the mode index modulo 100: mode index 306 gives entry 6.
        gameManager.GetComponent<Network>().SubmitPlayTimeStatToServer(startTime, "Reading",
            Common.degrees[mode.modeIndex%100]);

        // Slides the page left to minus half the screen width in 0.3 s, then hides the banner ad
        // and deactivates the page.
        transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
        {
            gameManager.HideBannerAd();
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// False while the membership panel is showing, so the settings and return taps are ignored
    /// behind it.
    /// </summary>
    private bool IsClickValid()
    {
        if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
        {
            return false;
        }

        return true;
    }
}
