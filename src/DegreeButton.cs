/*
 * Routes a tap on one degree button to the next panel. It first turns the button's degree into an
 * index and writes a family of mode indices and the symbol onto the shared GameManager. It then
 * picks a destination from GameManager.scene, its own degree, hasGrade and displayFrom, and
 * GameManager's competition and symbol types. Each destination panel gets the GameManager and the
 * context it reads, then PlayInAnimation. Some paths first call a GameManager Init method so that
 * the mode object they read exists. DegreeSelect writes gameManager, degree and displayFrom when
 * it lays the buttons out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DegreeButton : MonoBehaviour
{
    public GameManager gameManager;
    /// <summary>
    /// Must match an entry in Common.degrees. DegreeSelect derives it from the GameObject name by
    /// removing Button and Grade.
    /// </summary>
    public string degree;

    /// <summary>
    /// Only the value Me changes routing in OnClick. Buttons laid out by DegreeSelect get
    /// DegreeSelect here.
    /// </summary>
    public string displayFrom;

    /// <summary>
    /// DegreeSelect does not set this. When true, grade-capable degrees go to textbook selection
    /// instead of opening content directly.
    /// </summary>
    public bool hasGrade;

    /// <summary>
    /// Copied onto GameManager.symbol on every click, before any branching.
    /// </summary>
    public string symbol;

    void Start()
    {
        // Hooks the Button's click to OnClick once, when the component starts. OnClick reads this
        // component's own fields.
        gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            OnClick(gameObject);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClick(GameObject go)
    {
        Common.PlaySoundAudio("button_click");
        // The degree's position in Common.degrees is the base index for every mode family below.
        var index = Common.degrees.IndexOf(degree);
        // Each mode family owns a block of 100 indices, so a degree at position 3 gives 3, 103,
        // 203, 303, 403, 503 and 603. They are written before branching so that every destination
        // sees the same degree.
        gameManager.modeIndex = index;
        gameManager.modeListeningIndex = 100 + index;
        gameManager.modePhraseIndex = 200 + index;
        gameManager.modeReadingIndex = 300 + index;
        gameManager.modeSymbolIndex = 400 + index;
        gameManager.modeSymbolGameIndex = 500 + index;
        gameManager.modeSymbolAccentIndex = 600 + index;
        gameManager.symbol = symbol;
        // ListeningExam is tested first, so neither the NCE nor the hasGrade routing below applies
        // in that scene.
        if (gameManager.scene == "ListeningExam")
        {
            // Junior and TOEIC do nothing in the listening exam. DegreeSelect shows those two
            // buttons at half alpha in that scene.
            if (degree == "Junior" || degree == "TOEIC")
            {
                return;
            }
            // The click statistic is sent only for degrees that pass the check above.
            gameManager.GetComponent<Network>().SubmitClickStatToServer("ListeningExamSelect_" + degree);
            var listeningExamPaperSelectPanel = gameManager.listeningExamPaperSelectPanel.GetComponent<ListeningExamPaperSelect>();
            listeningExamPaperSelectPanel.gameManager = gameManager;
            listeningExamPaperSelectPanel.type = "Exam";
            listeningExamPaperSelectPanel.degree = degree;
            listeningExamPaperSelectPanel.displayFrom = displayFrom;
            listeningExamPaperSelectPanel.PlayInAnimation();
        }
        else if (gameManager.scene == "Note")
        {
            // In the Note scene, grade buttons go to textbook selection for their degree. Other
            // buttons open the notes panel with GameManager.noteType.
            if (hasGrade)
            {
                var textbookSelectPanel = gameManager.textbookSelectPanel.GetComponent<TextbookSelect>();
                textbookSelectPanel.gameManager = gameManager;
                textbookSelectPanel.displayFrom = "DegreeSelect";
                textbookSelectPanel.degree = degree;
                textbookSelectPanel.PlayInAnimation();
            }
            else
            {
                var notesPanel = gameManager.notesPanel.GetComponent<Notes>();
                notesPanel.gameManager = gameManager;
                notesPanel.noteType = gameManager.noteType;
                notesPanel.hasGrade = false;
                notesPanel.displayFrom = "DegreeSelect";
                notesPanel.PlayInAnimation();
            }
        }
        else
        {
            // Reads this component's own hasGrade into a local that shadows the field. The
            // branches below use the local.
            var hasGrade = gameObject.GetComponent<DegreeButton>().hasGrade;
            // NCE is tested before any scene check in this branch, so an NCE button opens NCE
            // selection in every scene except ListeningExam and Note.
            if (degree == "NCE")
            {
                var nceSelectPanel = gameManager.nceSelectPanel.GetComponent<NCESelect>();
                nceSelectPanel.gameManager = gameManager;
                nceSelectPanel.degree = degree;
                nceSelectPanel.displayFrom = "DegreeSelect";
                nceSelectPanel.PlayInAnimation();
            }
            else if (gameManager.scene == "ReadingNewWords")
            {
                // InitModeReading must run first, because the following lines read
                // gameManager.modeReading, including its newWords.
                gameManager.InitModeReading(gameManager.modeReadingIndex);
                gameManager.readingPanel.GetComponent<Reading>().gameManager = gameManager;
                gameManager.readingPanel.GetComponent<Reading>().mode = gameManager.modeReading;
                var readingNewWordsPanel = gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords>();
                readingNewWordsPanel.displayFrom = "DegreeSelect";
                readingNewWordsPanel.gameManager = gameManager;
                readingNewWordsPanel.newWords = gameManager.modeReading.newWords;
                // The scene is ReadingNewWords here, so this always yields Reading.
                readingNewWordsPanel.readingType = gameManager.scene.Replace("NewWords", string.Empty);
                readingNewWordsPanel.PlayInAnimation();
            }
            else if (gameManager.scene.Contains("NewWords"))
            {
                if (hasGrade)
                {
                    var textbookSelectPanel = gameManager.textbookSelectPanel.GetComponent<TextbookSelect>();
                    textbookSelectPanel.gameManager = gameManager;
                    textbookSelectPanel.displayFrom = "DegreeSelect";
                    textbookSelectPanel.degree = degree;
                    textbookSelectPanel.PlayInAnimation();
                }
                else
                {
                    // Builds the word, symbol-game, listening and phrase new-word modes from the
                    // indices set at the top, so all four are ready before the add panel opens.
                    gameManager.InitModeNewWords(gameManager.modeIndex);
                    gameManager.InitModeSymbolGameNewWords(gameManager.modeSymbolGameIndex);
                    gameManager.InitModeListeningNewWords(gameManager.modeListeningIndex);
                    gameManager.InitModePhraseNewWords(gameManager.modePhraseIndex);
                    var newWordsAddPanel = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
                    newWordsAddPanel.gameManager = gameManager;
                    newWordsAddPanel.hasGrade = false;
                    newWordsAddPanel.displayFrom = "DegreeSelect";
                    // Stores the scene without NewWords under the NewWordsSelect key. For example,
                    // PhraseNewWords is saved as Phrase.
                    PlayerPrefs.SetString("NewWordsSelect", gameManager.scene.Replace("NewWords", string.Empty));
                    newWordsAddPanel.PlayInAnimation();
                }
            }
            else if (gameManager.scene == "Competition")
            {
                // These are independent ifs. Each competition type passes its own index family as
                // degreeIndex, for example Symbol gets modeSymbolGameIndex (500 + index). An
                // unmatched type opens nothing.
                if (gameManager.competitionType == "Symbol")
                {
                    var symbolCompetitionPanel = gameManager.symbolCompetitionPanel.GetComponent<SymbolCompetition>();
                    symbolCompetitionPanel.gameManager = gameManager;
                    symbolCompetitionPanel.degreeIndex = gameManager.modeSymbolGameIndex;
                    symbolCompetitionPanel.displayFrom = "WordCompetitionSelect";
                    symbolCompetitionPanel.PlayInAnimation();
                }
                if (gameManager.competitionType == "Word")
                {
                    var wordCompetitionPanel = gameManager.wordCompetitionPanel.GetComponent<WordCompetition>();
                    wordCompetitionPanel.gameManager = gameManager;
                    wordCompetitionPanel.degreeIndex = gameManager.modeIndex;
                    wordCompetitionPanel.displayFrom = "WordCompetitionSelect";
                    wordCompetitionPanel.PlayInAnimation();
                }
                if (gameManager.competitionType == "Listening")
                {
                    var listeningCompetitionPanel = gameManager.listeningCompetitionPanel.GetComponent<ListeningCompetition>();
                    listeningCompetitionPanel.gameManager = gameManager;
                    listeningCompetitionPanel.degreeIndex = gameManager.modeListeningIndex;
                    listeningCompetitionPanel.displayFrom = "WordCompetitionSelect";
                    listeningCompetitionPanel.PlayInAnimation();
                }
                if (gameManager.competitionType == "Phrase")
                {
                    var phraseCompetitionPanel = gameManager.phraseCompetitionPanel.GetComponent<PhraseCompetition>();
                    phraseCompetitionPanel.gameManager = gameManager;
                    phraseCompetitionPanel.degreeIndex = gameManager.modePhraseIndex;
                    phraseCompetitionPanel.displayFrom = "WordCompetitionSelect";
                    phraseCompetitionPanel.PlayInAnimation();
                }
            }
            else if (displayFrom == "Me")
            {
                if (hasGrade)
                {
                    return;
                }
                // The Phrase scene opens the orals list and every other scene opens the words
                // list. Both receive the scene name as completedSelect.
                if (gameManager.scene == "Phrase")
                {
                    var myOralsPanel = gameManager.myOralsPanel.GetComponent<MyOrals>();
                    myOralsPanel.gameManager = gameManager;
                    myOralsPanel.completedSelect = gameManager.scene;
                    myOralsPanel.displayFrom = "DegreeSelect";
                    myOralsPanel.PlayInAnimation();
                }
                else
                {
                    var myWordsPanel = gameManager.myWordsPanel.GetComponent<MyWords>();
                    myWordsPanel.gameManager = gameManager;
                    myWordsPanel.completedSelect = gameManager.scene;
                    myWordsPanel.displayFrom = "DegreeSelect";
                    myWordsPanel.PlayInAnimation();
                }
            }
            else if (hasGrade && (degree == "Primary" || degree == "Junior" || degree == "High"))
            {
                var textbookSelectPanel = gameManager.textbookSelectPanel.GetComponent<TextbookSelect>();
                textbookSelectPanel.gameManager = gameManager;
                textbookSelectPanel.degree = degree;
                textbookSelectPanel.displayFrom = "DegreeSelect";
                textbookSelectPanel.PlayInAnimation();
            }
            else if (gameManager.scene == "Symbol" && gameManager.symbolType == "Words")
            {
                // InitModeSymbol builds gameManager.modeSymbol, which the panel reads for both its
                // mode and its symbol.
                gameManager.InitModeSymbol(gameManager.modeSymbolIndex);
                var symbolWordsPanel = gameManager.symbolWordsPanel.GetComponent<SymbolWords>();
                symbolWordsPanel.gameManager = gameManager;
                symbolWordsPanel.displayFrom = "SymbolDetailSelect";
                symbolWordsPanel.mode = gameManager.modeSymbol;
                symbolWordsPanel.symbol = gameManager.modeSymbol.symbol;
                symbolWordsPanel.PlayInAnimation();
            }
            else
            {
                // Default path: InitMode builds the mode for the current indices, then the level
                // starts and its index is sent as a click statistic.
                // TOEIC is dimmed on the reading screen and has no reading mode; returning here
                // keeps it from opening.
                if (gameManager.scene == "Reading" && degree == "TOEIC")
                {
                    return;
                }
                gameManager.InitMode();
                // Reading uses modeReading while every other scene uses mode. Each sends its own
                // modeIndex as the statistic.
                if (gameManager.scene == "Reading")
                {
                    gameManager.ReadingChooseLevel(gameManager.modeReading);
                    gameManager.GetComponent<Network>().SubmitClickStatToServer("Mode" + gameManager.modeReading.modeIndex);
                }
                else
                {
                    gameManager.ChooseLevel(gameManager.mode);
                    gameManager.GetComponent<Network>().SubmitClickStatToServer("Mode" + gameManager.mode.modeIndex);
                }
            }
        }
    }
}
