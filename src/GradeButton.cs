/*
 * Turns a click on one grade or term button into the setup of whichever learning screen the game
 * manager is in. A selection panel writes degree, textbook, grade and term into each button before
 * showing it. OnClick then hides every selection panel and, based on gameManager.scene, either
 * fills a follow-up panel or builds mode components and hands gameManager.mode to ChooseLevel.
 * Each InitMode method picks a component class by degree, adds it to the game manager's
 * GameObject, copies this button's selection into it and calls InitWordContainers last.
 */
using UnityEngine;
using UnityEngine.UI;

public class GradeButton : MonoBehaviour {

    public GameManager gameManager;

    /// <summary>
    /// degree, textbook, grade and term are written by the Grades*Select panels in their
    /// InitButtonsPosition. degree must be Primary, Junior or High for the InitMode switches to add
    /// a component.
    /// </summary>
    public string degree;
    public string textbook;
    public string displayFrom;
    public int grade;
    public int term;
    public string symbol;

    void Start() {

        // The lambda captures this button's GameObject. OnClick receives it as go but does not
        // read it.
        gameObject.GetComponent<Button>().onClick.AddListener(() => OnClick(gameObject));
        Common.SetFontSizeByPixel(gameObject, 58);
    }

    void Update() {

    }
     
    /// <summary>
    /// Hides all five selection panels, whichever one was open, and undoes the DarkenBackground
    /// that their Show called.
    /// </summary>
    public void OnClick(GameObject go) {
        Common.PlaySoundAudio("button_click");
        gameManager.grades3SelectPanel.GetComponent<Grades3Select>().Hide();
        gameManager.grades4SelectPanel.GetComponent<Grades4Select>().Hide();
        gameManager.grades6SelectPanel.GetComponent<Grades6Select>().Hide();
        gameManager.gradesHighSelectPanel.GetComponent<GradesHighSelect>().Hide();
        gameManager.symbolOptionSelectPanel.GetComponent<SymbolOptionSelect>().Hide();
        gameManager.BrightenBackground();

        // The Note scene only passes the selection on to the Notes panel. No mode component is
        // created, and ChooseLevel is skipped below.
        if (gameManager.scene == "Note") {
            Notes notes = gameManager.notesPanel.GetComponent<Notes>();
            notes.gameManager = gameManager;
            notes.noteType = gameManager.noteType;
            notes.hasGrade = true;
            notes.degree = degree;
            notes.textbook = textbook;
            notes.grade = grade;
            notes.term = term;
            notes.displayFrom = "TextbookSelect";
            notes.PlayInAnimation();
        } else if (gameManager.scene.Contains("NewWords")) {
            InitModeNewWords();
            InitModeListeningNewWords();
            InitModeSymbolGameNewWords();
            gameManager.InitModePhraseNewWords(gameManager.modePhraseIndex);

            NewWordsAdd newWordsAdd = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
            newWordsAdd.gameManager = gameManager;
            newWordsAdd.textbook = textbook;
            newWordsAdd.grade = grade;
            newWordsAdd.term = term;
            newWordsAdd.hasGrade = true;
            newWordsAdd.displayFrom = "TextbookSelect";
            // Saves the scene name with NewWords removed, so a scene named ListeningNewWords
            // stores Listening.
            PlayerPrefs.SetString("NewWordsSelect", gameManager.scene.Replace("NewWords", string.Empty));
            newWordsAdd.PlayInAnimation();
        } else if (gameManager.scene == "Symbol" && gameManager.symbolType == "Words") {
            // InitModeSymbol must run before the panel is filled, because symbolWords.mode and
            // symbolWords.symbol are read from the freshly created gameManager.modeSymbol.
            InitModeSymbol();
            SymbolWords symbolWords = gameManager.symbolWordsPanel.GetComponent<SymbolWords>();
            symbolWords.gameManager = gameManager;
            symbolWords.displayFrom = "TextbookSelect";
            symbolWords.mode = gameManager.modeSymbol;
            symbolWords.symbol = gameManager.modeSymbol.symbol;
            symbolWords.PlayInAnimation();
        } else if (gameManager.scene == "Symbol" && gameManager.symbolType == "Game") {
            // The game scenes build the main mode into gameManager.mode and also the matching
            // new-words mode. Only gameManager.mode is later passed to ChooseLevel.
            InitModeSymbolGame();
            InitModeSymbolGameNewWords();
        } else
        if (gameManager.scene == "Word") {
            InitModeWord();
            InitModeNewWords();
        } else if (gameManager.scene == "Listening") {
            InitModeListening();
            InitModeListeningNewWords();
        }


        // ChooseLevel also runs for a scene that no branch above matched. In that case
        // gameManager.mode is whatever it held before this click.
        if (gameManager.scene != "Note" 
            && !gameManager.scene.Contains("NewWords")
            && !(gameManager.scene == "Symbol" && gameManager.symbolType == "Words")) {

            gameManager.ChooseLevel(gameManager.mode);
        }
    }

    /// <summary>
    /// Chooses the symbol mode class by degree. For any other degree no component is added, and the
    /// fields below are written into whatever gameManager.modeSymbol already held.
    /// </summary>
    void InitModeSymbol() {
        switch (degree) {
            case "Primary":
                gameManager.modeSymbol = gameManager.gameObject.AddComponent<Mode10SymbolGrade>();
                break;
            case "Junior":
                gameManager.modeSymbol = gameManager.gameObject.AddComponent<Mode0SymbolGrade>();
                break;
            case "High":
                gameManager.modeSymbol = gameManager.gameObject.AddComponent<Mode1SymbolGrade>();
                break;
        }
        gameManager.modeSymbol.gameManager = gameManager;
        gameManager.modeSymbol.textbook = textbook;
        gameManager.modeSymbol.grade = grade;
        gameManager.modeSymbol.term = term;
        // The symbol is taken from the game manager, not from this button's own symbol field.
        gameManager.modeSymbol.symbol = gameManager.symbol;
        gameManager.modeSymbol.InitWordContainers();
    }

    /// <summary>
    /// Same pattern as InitModeSymbol without a symbol. Each call adds another component to the
    /// game manager's GameObject, and InitWordContainers runs only after textbook, grade and term
    /// are set.
    /// </summary>
    void InitModeNewWords() {
        switch (degree) {
            case "Primary":
                gameManager.modeNewWords = gameManager.gameObject.AddComponent<Mode10GradeNewWords>();
                break;
            case "Junior":
                gameManager.modeNewWords = gameManager.gameObject.AddComponent<Mode0GradeNewWords>();
                break;
            case "High":
                gameManager.modeNewWords = gameManager.gameObject.AddComponent<Mode1GradeNewWords>();
                break;
        }
        gameManager.modeNewWords.gameManager = gameManager;
        gameManager.modeNewWords.textbook = textbook;
        gameManager.modeNewWords.grade = grade;
        gameManager.modeNewWords.term = term;
        gameManager.modeNewWords.InitWordContainers();
    }

    /// <summary>
    /// Replaces gameManager.mode with a new word-mode component, then loads its four count
    /// parameters from dictWordGradeModeParams.
    /// </summary>
    void InitModeWord() {
        switch (degree) {
            case "Primary":
                gameManager.mode = gameManager.gameObject.AddComponent<Mode10Grade>();
                break;
            case "Junior":
                gameManager.mode = gameManager.gameObject.AddComponent<Mode0Grade>();
                break;
            case "High":
                gameManager.mode = gameManager.gameObject.AddComponent<Mode1Grade>();
                break;
        }
        gameManager.mode.gameManager = gameManager;
        gameManager.mode.textbook = textbook;
        gameManager.mode.grade = grade;
        gameManager.mode.term = term;

        // The key joins mode index, textbook, grade and term as text. For example, index 2,
        // textbook rj, grade 7 and term 0 give 2rj70, so the first lookup reads
        // CountFrequentLevel2rj70.
        string key = gameManager.modeIndex + textbook + grade + term;
        gameManager.mode.countFrequentLevel = gameManager.dictWordGradeModeParams["CountFrequentLevel" + key];
        gameManager.mode.countLevel = gameManager.dictWordGradeModeParams["CountLevel" + key];
        gameManager.mode.countFrequentWord = gameManager.dictWordGradeModeParams["CountFrequentWord" + key];
        gameManager.mode.countWord = gameManager.dictWordGradeModeParams["CountWord" + key];

        // Called only after the four counts are assigned.
        gameManager.mode.InitWordContainers();
    }

    /// <summary>
    /// Called from the NewWords branch and the Listening branch, so both paths leave
    /// modeListeningNewWords set for the current selection.
    /// </summary>
    void InitModeListeningNewWords() {
        switch (degree) {
            case "Primary":
                gameManager.modeListeningNewWords = gameManager.gameObject.AddComponent<Mode10ListeningGradeNewWords>();
                break;
            case "Junior":
                gameManager.modeListeningNewWords = gameManager.gameObject.AddComponent<Mode0ListeningGradeNewWords>();
                break;
            case "High":
                gameManager.modeListeningNewWords = gameManager.gameObject.AddComponent<Mode1ListeningGradeNewWords>();
                break;
        }
        gameManager.modeListeningNewWords.gameManager = gameManager;
        gameManager.modeListeningNewWords.textbook = textbook;
        gameManager.modeListeningNewWords.grade = grade;
        gameManager.modeListeningNewWords.term = term;
        gameManager.modeListeningNewWords.InitWordContainers();
    }

    /// <summary>
    /// Same steps as InitModeWord, but with the listening classes, modeListeningIndex and
    /// dictListeningGradeModeParams.
    /// </summary>
    void InitModeListening() {
        switch (degree) {
            case "Primary":
                gameManager.mode = gameManager.gameObject.AddComponent<Mode10ListeningGrade>();
                break;
            case "Junior":
                gameManager.mode = gameManager.gameObject.AddComponent<Mode0ListeningGrade>();
                break;
            case "High":
                gameManager.mode = gameManager.gameObject.AddComponent<Mode1ListeningGrade>();
                break;
        }
        gameManager.mode.gameManager = gameManager;
        gameManager.mode.textbook = textbook;
        gameManager.mode.grade = grade;
        gameManager.mode.term = term;

        string key = gameManager.modeListeningIndex + textbook + grade + term;
        gameManager.mode.countFrequentLevel = gameManager.dictListeningGradeModeParams["CountFrequentLevel" + key];
        gameManager.mode.countLevel = gameManager.dictListeningGradeModeParams["CountLevel" + key];
        gameManager.mode.countFrequentWord = gameManager.dictListeningGradeModeParams["CountFrequentWord" + key];
        gameManager.mode.countWord = gameManager.dictListeningGradeModeParams["CountWord" + key];

        gameManager.mode.InitWordContainers();
    }

    /// <summary>
    /// Called from both the NewWords branch and the Symbol game branch.
    /// </summary>
    void InitModeSymbolGameNewWords() {
        switch (degree) {
            case "Primary":
                gameManager.modeSymbolGameNewWords = gameManager.gameObject.AddComponent<Mode10SymbolGameGradeNewWords>();
                break;
            case "Junior":
                gameManager.modeSymbolGameNewWords = gameManager.gameObject.AddComponent<Mode0SymbolGameGradeNewWords>();
                break;
            case "High":
                gameManager.modeSymbolGameNewWords = gameManager.gameObject.AddComponent<Mode1SymbolGameGradeNewWords>();
                break;
        }
        gameManager.modeSymbolGameNewWords.gameManager = gameManager;
        gameManager.modeSymbolGameNewWords.textbook = textbook;
        gameManager.modeSymbolGameNewWords.grade = grade;
        gameManager.modeSymbolGameNewWords.term = term;
        gameManager.modeSymbolGameNewWords.InitWordContainers();
    }

    /// <summary>
    /// Same steps as InitModeWord, but with the symbol-game classes. The key is built from
    /// modeSymbolGameIndex in the same layout.
    /// </summary>
    void InitModeSymbolGame() {
        switch (degree) {
            case "Primary":
                gameManager.mode = gameManager.gameObject.AddComponent<Mode10SymbolGameGrade>();
                break;
            case "Junior":
                gameManager.mode = gameManager.gameObject.AddComponent<Mode0SymbolGameGrade>();
                break;
            case "High":
                gameManager.mode = gameManager.gameObject.AddComponent<Mode1SymbolGameGrade>();
                break;
        }
        gameManager.mode.gameManager = gameManager;
        gameManager.mode.textbook = textbook;
        gameManager.mode.grade = grade;
        gameManager.mode.term = term;

        string key = gameManager.modeSymbolGameIndex + textbook + grade + term;
        gameManager.mode.countFrequentLevel = gameManager.dictSymbolGameGradeModeParams["CountFrequentLevel" + key];
        gameManager.mode.countLevel = gameManager.dictSymbolGameGradeModeParams["CountLevel" + key];
        gameManager.mode.countFrequentWord = gameManager.dictSymbolGameGradeModeParams["CountFrequentWord" + key];
        gameManager.mode.countWord = gameManager.dictSymbolGameGradeModeParams["CountWord" + key];

        gameManager.mode.InitWordContainers();
    }

}
