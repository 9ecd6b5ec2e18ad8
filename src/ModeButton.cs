/*
 * Routes a click on a menu button to one of many handlers chosen by the inspector-set option
 * string, after a click sound and after hiding the oral and listening selection panels. Most
 * handlers follow the same path: report a click statistic through the Network component on
 * gameManager, write the selection onto gameManager (scene plus a type field such as symbolType,
 * grammarType, newWordsType, noteType or competitionType), then fetch the next panel from
 * gameManager, give it the gameManager reference and a displayFrom value, and open it. Several
 * handlers share one panel, such as the degree select panel, and differ only in the state they
 * write before opening it. An option that matches no case does nothing beyond the sound and hiding
 * the two panels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ModeButton : MonoBehaviour
{
	/// <summary>
	/// Shared hub for panels, flags and the Network component; it must be assigned before any
	/// click, since OnClick and every handler read from it.
	/// </summary>
	public GameManager gameManager;
	/// <summary>
	/// Matched case-sensitively against the case labels in OnClick, so it must be spelled exactly
	/// as one of them to reach a handler.
	/// </summary>
	public string option;
	/// <summary>
	/// Passed on as the degree of the grade select panels opened by the textbook handlers.
	/// </summary>
	public string degree;
	/// <summary>
	/// Forwarded to the course panel and the exam paper panel; the other handlers pass a fixed
	/// string literal instead of this field.
	/// </summary>
	public string displayFrom;
	static Dictionary<string, int> mb;

	// Use this for initialization
	void Start ()
	{
		// The listener is added in Start, which Unity runs once per component, so each button
		// routes its clicks through OnClick once.
		gameObject.GetComponent<Button>().onClick.AddListener(() => OnClick(gameObject));
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnClick (GameObject go)
	{
		// These three steps run for every option, including one with no matching case, before the
		// switch picks a handler.
		Common.PlaySoundAudio ("button_click");
		gameManager.oralSelectPanel.SetActive (false);
		gameManager.listeningSelectPanel.SetActive (false);
		// A C# string switch uses ordinal equality, so "symbollearning" or a value with extra
		// spaces falls through every case.
		switch (option) {
		case "SymbolLearning":
			OnSymbolLearningClick ();
			break;
		case "SymbolGame":
			OnSymbolGameClick ();
			break;
		case "SymbolAccent":
			OnSymbolAccentClick ();
			break;		
		case "GrammarLearning":
			OnGrammarLearningClick ();
			break;
		case "GrammarGame":
			OnGrammarGameClick ();
			break;
		case "WordClassify":
			OnWordClassifyClick ();
			break;
		case "Synonym":
			OnSynonymClick ();
			break;
		case "Antonym":
			OnAntonymClick ();
			break;
		case "OralGame":
			OnOralGameClick ();
			break;
		case "Oral8000":
			OnOral8000Click ();
			break;		
		case "OralBusiness":
			OnOralBusinessClick ();
			break;
		case "OralTravel":
			OnOralTravelClick ();
			break;
        // The five oral course options all go through ShowCoursePanel and differ only in the
        // course type string it receives.
        case "OralUSA":
            OnOralUSAClick();
            break;
        case "Oral10Days":
            OnOral10DaysAClick();
            break;
        case "ListeningGame":
			OnListeningGameClick ();
			break;
		case "ListeningExam":
			OnListeningExamClick ();
			break;		
		case "ListeningExercise":
			OnListeningExerciseClick ();
			break;
		case "ListeningVOASlow":
			OnListeningVOASlowClick ();
			break;
		case "ListeningClassic":
			OnListeningClassicClick ();
			break;		
        case "ListeningExerciseJunior":
			OnListeningExerciseJuniorClick ();
			break;
		case "ListeningExerciseMiddle":
			OnListeningExerciseMiddleClick ();
			break;		
		case "ListeningExerciseSenior":
			OnListeningExerciseSeniorClick ();
			break;
		case "SymbolNewWords":
			OnSymbolNewWordsClick ();
			break;
		case "WordNewWords":
			OnWordNewWordsClick ();
			break;
		case "ListeningNewWords":
			OnListeningNewWordsClick ();
			break;
		case "PhraseNewWords":
			OnPhraseNewWordsClick ();
			break;
		
		case "OralNewWords":
			OnOralNewWordsClick ();
			break;
		case "ReadingNewWords":
			OnReadingNewWordsClick ();
			break;	
		case "NovelNewWords":
			OnNovelNewWordsClick ();
			break;	
		case "JokeNewWords":
			OnJokeNewWordsClick ();
			break;	
		
		case "CourseNewWords":
			OnCourseNewWordsClick ();
			break;
		case "ListeningExamNewWords":
			OnListeningExamNewWordsClick ();
			break;
		case "WordNote":
			OnWordNoteClick ();
			break;
		case "PhraseNote":
			OnPhraseNoteClick ();
			break;
		case "OralNote":
			OnOralNoteClick ();
			break;
		case "ReadingNote":
			OnReadingNoteClick ();
			break;	

		case "NovelNote":
			OnNovelNoteClick ();
			break;	

		case "JokeNote":
			OnJokeNoteClick ();
			break;	

		case "CourseNote":
			OnCourseNoteClick ();
			break;	

		case "SymbolCompetition":
			OnSymbolCompetitionClick ();
			break;
		case "WordCompetition":
			OnWordCompetitionClick ();
			break;							
		case "ListeningCompetition":
			OnListeningCompetitionClick ();
			break;
		case "PhraseCompetition":
			OnPhraseCompetitionClick ();
			break;		
		case "OralCompetition":
			OnOralCompetitionClick ();
			break;		
		}
	}

	/// <summary>
	/// Shared by the oral course options and the classic and VOA listening options. The statistic
	/// key is built from the course type, so "Oral8000" is sent as "CourseSelect_Oral8000", and the
	/// scene is set to "Course" for all of them. Unlike most handlers it forwards this button's own
	/// displayFrom to the course panel.
	/// </summary>
	void ShowCoursePanel(string courseType)
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("CourseSelect_" + courseType);
		gameManager.scene = "Course";
		CourseSelect courseSelect = gameManager.courseSelectPanel.GetComponent<CourseSelect>();
		courseSelect.gameManager = gameManager;
		courseSelect.displayFrom = displayFrom;
		courseSelect.courseType = courseType;
		courseSelect.PlayInAnimation ();
	}

	/// <summary>
	/// The parameter hides the degree field, so the panel gets the level passed by the caller:
	/// "Junior" sends "ListeningExerciseSelect_Junior" and sets degree to "Junior". The paper type
	/// is fixed to "Exercise", and gameManager.scene is left as it was.
	/// </summary>
	void ShowListeningExercisePaperPanel(string degree)
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("ListeningExerciseSelect_" + degree);
		ListeningExamPaperSelect listeningExamPaperSelect = gameManager.listeningExamPaperSelectPanel.GetComponent<ListeningExamPaperSelect>();
		listeningExamPaperSelect.gameManager = gameManager;
		listeningExamPaperSelect.type = "Exercise";
		listeningExamPaperSelect.degree = degree;
		listeningExamPaperSelect.displayFrom = displayFrom;
		listeningExamPaperSelect.PlayInAnimation ();
    }

    /// <summary>
    /// Unlike the symbol game and accent handlers, this one sets symbolType to "Words" and opens
    /// the option select panel with Show rather than through the degree select panel's animation.
    /// </summary>
    public void OnSymbolLearningClick()
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("SymnbolSelect_SymbolLearning");
		gameManager.scene = "Symbol";
		gameManager.symbolType = "Words";
		SymbolOptionSelect symbolOptionSelect = gameManager.symbolOptionSelectPanel.GetComponent<SymbolOptionSelect>();
		symbolOptionSelect.gameManager = gameManager;
		symbolOptionSelect.Show ();
	}

	/// <summary>
	/// Symbol game and symbol accent open the same degree select panel with the same displayFrom,
	/// so only symbolType ("Game" or "Accent") and the statistic key tell them apart.
	/// </summary>
	public void OnSymbolGameClick()
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("SymnbolSelect_SymbolGame");
		gameManager.scene = "Symbol";
		gameManager.symbolType = "Game";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "SymbolSelect";
		degreeSelect.PlayInAnimation ();
	}

	public void OnSymbolAccentClick()
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("SymnbolSelect_SymbolAccent");
		gameManager.scene = "Symbol";
		gameManager.symbolType = "Accent";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "SymbolSelect";
		degreeSelect.PlayInAnimation ();
	}
	
	/// <summary>
	/// Neither grammar handler sends a click statistic; they differ only in grammarType ("Learning"
	/// or "Game") before the item select panel opens.
	/// </summary>
	public void OnGrammarLearningClick()
	{
		gameManager.scene = "Grammar";
		gameManager.grammarType = "Learning";
		GrammarItemSelect grammarItemSelect = gameManager.grammarItemSelectPanel.GetComponent<GrammarItemSelect>();
		grammarItemSelect.gameManager = gameManager;
		grammarItemSelect.displayFrom = "GrammarSelect";
		grammarItemSelect.PlayInAnimation ();
	}

	public void OnGrammarGameClick()
	{
		gameManager.scene = "Grammar";
		gameManager.grammarType = "Game";
		GrammarItemSelect grammarItemSelect = gameManager.grammarItemSelectPanel.GetComponent<GrammarItemSelect>();
		grammarItemSelect.gameManager = gameManager;
		grammarItemSelect.displayFrom = "GrammarSelect";
		grammarItemSelect.PlayInAnimation ();
	}

	public void OnWordClassifyClick()
	{
		// The word classify, synonym and antonym handlers only show a fixed message through
		// Common.ShowMessage; they change no scene or type state.
		string msg = "单词归类（按词性）将在下个版本加入，敬请期待！";
		Common.ShowMessage (gameManager.messageText, msg, Common.colorPartWord, 50, 3);
	}

	public void OnSynonymClick()
	{
		string msg = "同义词将在下个版本加入，敬请期待！";
		Common.ShowMessage (gameManager.messageText, msg, Common.colorPartWord, 50, 3);
	}

	public void OnAntonymClick()
	{
		string msg = "反义词将在下个版本加入，敬请期待！";
		Common.ShowMessage (gameManager.messageText, msg, Common.colorPartWord, 50, 3);
	}	
	
	/// <summary>
	/// isNewWordsFromWelcome is cleared before OralChooseLevel runs, and the Oral component of
	/// oralPanel is the one passed to it.
	/// </summary>
	public void OnOralGameClick()
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("OralSelect_OralGame");
		gameManager.scene = "Oral";
		gameManager.isNewWordsFromWelcome = false;
		gameManager.OralChooseLevel (gameManager.oralPanel.GetComponent<Oral> ());
	}

	public void OnOral8000Click()
	{
		ShowCoursePanel ("Oral8000");
	}
	public void OnOralTravelClick()
	{
		ShowCoursePanel ("OralTravel");
	}
	public void OnOralBusinessClick()
	{
		ShowCoursePanel ("OralBusiness");
	}
	public void OnOralUSAClick()
	{
		ShowCoursePanel ("OralUSA");
	}
    public void OnOral10DaysAClick()
    {
        ShowCoursePanel("Oral10Days");
    }

    /// <summary>
    /// The game and exam listening handlers open the same degree select panel from
    /// "ListeningSelect"; only the scene value ("Listening" or "ListeningExam") separates them.
    /// </summary>
    void OnListeningGameClick()
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("LisengingSelect_ListeningGame");
		gameManager.scene = "Listening";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "ListeningSelect";
		degreeSelect.PlayInAnimation ();
	}

	void OnListeningExamClick()
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("LisengingSelect_ListeningExam");
		gameManager.scene = "ListeningExam";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "ListeningSelect";
		degreeSelect.PlayInAnimation ();
	}
	/// <summary>
	/// Opens the exercise select panel rather than the degree select panel; the three level buttons
	/// for exercises are handled by ShowListeningExercisePaperPanel.
	/// </summary>
	void OnListeningExerciseClick()
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("LisengingSelect_ListeningExercise");
		gameManager.scene = "ListeningExercise";
		ListeningExerciseSelect listeningExerciseSelect = gameManager.listeningExerciseSelectPanel.GetComponent<ListeningExerciseSelect>();
		listeningExerciseSelect.gameManager = gameManager;
		listeningExerciseSelect.displayFrom = "ListeningSelect";
		listeningExerciseSelect.PlayInAnimation ();
	}

	public void OnListeningClassicClick()
	{
		ShowCoursePanel ("ListeningClassic");
	}

	public void OnListeningVOASlowClick()
	{
		ShowCoursePanel ("ListeningVOASlow");
	}
    public void OnListeningExerciseJuniorClick()
	{
		ShowListeningExercisePaperPanel ("Junior");
	}

	public void OnListeningExerciseMiddleClick()
	{
		ShowListeningExercisePaperPanel ("Middle");
	}	
	
	public void OnListeningExerciseSeniorClick()
	{
		ShowListeningExercisePaperPanel ("Senior");
	}

	/// <summary>
	/// The symbol, word, listening and phrase new-words handlers all open the degree select panel
	/// from "NewWordsSelect"; scene and newWordsType carry the choice, for example "WordNewWords"
	/// with type "Words".
	/// </summary>
	public void OnSymbolNewWordsClick()
	{
		Common.PlaySoundAudio ("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NewWordsSelect_Word");
		gameManager.scene = "SymbolNewWords";
		gameManager.newWordsType = "Symbol";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "NewWordsSelect";
		degreeSelect.PlayInAnimation ();
	}

	public void OnWordNewWordsClick()
	{
		Common.PlaySoundAudio ("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NewWordsSelect_Word");
		gameManager.scene = "WordNewWords";
		gameManager.newWordsType = "Words";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "NewWordsSelect";
		degreeSelect.PlayInAnimation ();
	}

	public void OnListeningNewWordsClick()
	{
		Common.PlaySoundAudio ("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NewWordsSelect_Listening");
		gameManager.scene = "ListeningNewWords";
		gameManager.newWordsType = "Listening";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "NewWordsSelect";
		degreeSelect.PlayInAnimation ();
	}	
	
	public void OnPhraseNewWordsClick()
	{
		Common.PlaySoundAudio ("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NewWordsSelect_Phrase");
		gameManager.scene = "PhraseNewWords";
		gameManager.newWordsType = "Phrase";

		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "NewWordsSelect";
		degreeSelect.PlayInAnimation ();
	}

	/// <summary>
	/// Oral new words skips the degree select panel: it stores "Oral" under the PlayerPrefs key
	/// "NewWordsSelect" and opens the new-words add panel directly.
	/// </summary>
	public void OnOralNewWordsClick()
	{
		Common.PlaySoundAudio ("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NewWordsSelect_Oral");
		gameManager.scene = "OralNewWords";
		gameManager.newWordsType = "Oral";
		PlayerPrefs.SetString ("NewWordsSelect", "Oral"); 
		NewWordsAdd newWordsAdd = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd> ();
		newWordsAdd.gameManager = gameManager;
		newWordsAdd.displayFrom = "NewWordsSelect";
		newWordsAdd.PlayInAnimation ();
	}

	/// <summary>
	/// Sets only the scene before opening the degree select panel; newWordsType is not written
	/// here, so it keeps the value a previous handler left on gameManager.
	/// </summary>
	public void OnReadingNewWordsClick()
	{
		Common.PlaySoundAudio ("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NewWordsSelect_Reading");
		gameManager.scene = "ReadingNewWords";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "NewWordsSelect";
		degreeSelect.PlayInAnimation ();
	}

	/// <summary>
	/// The reading new-words panel is given the novel reading panel's newWords list and a reading
	/// type taken from the scene: "NovelNewWords" with "NewWords" removed gives "Novel".
	/// </summary>
	public void OnNovelNewWordsClick()
	{
		Common.PlaySoundAudio ("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NewWordsSelect_Novel");
		gameManager.scene = "NovelNewWords";
		ReadingNewWords readingNewWords = gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords>();
		readingNewWords.displayFrom = "NewWordsSelect";
		readingNewWords.gameManager = gameManager;
		NovelReading novelReading = gameManager.novelReadingPanel.GetComponent<NovelReading>();
		novelReading.gameManager = gameManager;
		readingNewWords.newWords = novelReading.newWords;
		readingNewWords.readingType = gameManager.scene.Replace("NewWords", string.Empty);
		readingNewWords.PlayInAnimation ();
	}

	public void OnJokeNewWordsClick()
	{
		Common.PlaySoundAudio ("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NewWordsSelect_Joke");
		gameManager.scene = "JokeNewWords";

		// InitModeJoke runs before modeReading is read, so the Reading panel's mode and the
		// new-words list both come from whatever it leaves in gameManager.modeReading.
		gameManager.InitModeJoke ();
		gameManager.readingPanel.GetComponent<Reading> ().gameManager = gameManager;
		gameManager.readingPanel.GetComponent<Reading> ().mode = gameManager.modeReading;

		ReadingNewWords readingNewWords = gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords>();
		readingNewWords.displayFrom = "NewWordsSelect";
		readingNewWords.gameManager = gameManager;
		readingNewWords.newWords = gameManager.modeReading.newWords;
		// With the scene "JokeNewWords", removing "NewWords" leaves the reading type "Joke".
		readingNewWords.readingType = gameManager.scene.Replace("NewWords", string.Empty);
		readingNewWords.PlayInAnimation ();
	}

	/// <summary>
	/// Same wiring as the novel and joke handlers, with the list taken from the course panel;
	/// "CourseNewWords" yields the reading type "Course".
	/// </summary>
	public void OnCourseNewWordsClick()
	{
		Common.PlaySoundAudio ("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NewWordsSelect_Course");
		gameManager.scene = "CourseNewWords";
		gameManager.coursePanel.GetComponent<Course> ().gameManager = gameManager;
		ReadingNewWords readingNewWords = gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords>();
		readingNewWords.displayFrom = "NewWordsSelect";
		readingNewWords.gameManager = gameManager;
		readingNewWords.newWords = gameManager.coursePanel.GetComponent<Course> ().newWords;
		readingNewWords.readingType = gameManager.scene.Replace("NewWords", string.Empty);
		readingNewWords.PlayInAnimation ();
	}
	
	/// <summary>
	/// The list comes from the listening exam panel, and "ListeningExamNewWords" yields the reading
	/// type "ListeningExam".
	/// </summary>
	public void OnListeningExamNewWordsClick()
	{
		Common.PlaySoundAudio ("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NewWordsSelect_ListeningExam");
		gameManager.scene = "ListeningExamNewWords";
		gameManager.listeningExamPanel.GetComponent<ListeningExam> ().gameManager = gameManager;
		ReadingNewWords readingNewWords = gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords>();
		readingNewWords.displayFrom = "NewWordsSelect";
		readingNewWords.gameManager = gameManager;
		readingNewWords.newWords = gameManager.listeningExamPanel.GetComponent<ListeningExam> ().newWords;
		readingNewWords.readingType = gameManager.scene.Replace("NewWords", string.Empty);
		readingNewWords.PlayInAnimation ();
	}

	/// <summary>
	/// Word and phrase notes go through the degree select panel from "NoteSelect", with noteType
	/// set to "Word" or "Phrase" beforehand.
	/// </summary>
	public void OnWordNoteClick()
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NoteSelect_Word");
		gameManager.scene = "Note";
		gameManager.noteType = "Word";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "NoteSelect";
		degreeSelect.PlayInAnimation ();
	}

	public void OnPhraseNoteClick()
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NoteSelect_Phrase");
		gameManager.scene = "Note";
		gameManager.noteType = "Phrase";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		degreeSelect.displayFrom = "NoteSelect";
		degreeSelect.PlayInAnimation ();
	}

	public void OnOralNoteClick()
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NoteSelect_Oral");
		gameManager.scene = "Note";
		gameManager.noteType = "Oral";

		Notes notes = gameManager.notesPanel.GetComponent<Notes> ();
		// Each negative mode index is replaced by its own fixed start value before the notes panel
		// opens, for example a modeListeningIndex of -1 becomes 100; values of zero or more are
		// kept as they are.
		if (gameManager.modeIndex < 0) {
			gameManager.modeIndex = 0;
		}
		if (gameManager.modeListeningIndex < 0) {
			gameManager.modeListeningIndex = 100;
		}
		if (gameManager.modePhraseIndex < 0) {
			gameManager.modePhraseIndex = 200;
		}
		if (gameManager.modeReadingIndex < 0) {
			gameManager.modeReadingIndex = 300;
		}
		notes.gameManager = gameManager;
		notes.displayFrom = "NoteSelect";
		notes.noteType = gameManager.noteType;
		// The oral, novel and joke notes all open the Notes panel directly with hasGrade false and
		// noteType copied from gameManager.
		notes.hasGrade = false;
		notes.PlayInAnimation ();
	}

	public void OnReadingNoteClick()
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NoteSelect_Reading");
		gameManager.scene = "Note";
		gameManager.noteType = "Reading";
		DegreeSelect degreeSelect = gameManager.degreeSelectPanel.GetComponent<DegreeSelect>();
		degreeSelect.gameManager = gameManager;
		// Unlike the other note handlers, this one clears isNewWordsFromWelcome and passes
		// "ModeSelect" as displayFrom to the degree select panel.
		gameManager.isNewWordsFromWelcome = false;
		degreeSelect.displayFrom = "ModeSelect";
		degreeSelect.PlayInAnimation ();
	}

	public void OnNovelNoteClick()
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NoteSelect_Novel");
		gameManager.scene = "Note";
		gameManager.noteType = "Novel";

		Notes notes = gameManager.notesPanel.GetComponent<Notes> ();
		notes.gameManager = gameManager;
		notes.displayFrom = "NoteSelect";
		notes.noteType = gameManager.noteType;
		notes.hasGrade = false;
		notes.PlayInAnimation ();
	}

	public void OnJokeNoteClick()
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NoteSelect_Novel");
		gameManager.scene = "Note";
		gameManager.noteType = "Joke";

		Notes notes = gameManager.notesPanel.GetComponent<Notes> ();
		notes.gameManager = gameManager;
		notes.displayFrom = "NoteSelect";
		notes.noteType = gameManager.noteType;
		notes.hasGrade = false;
		notes.PlayInAnimation ();
	}
	
	public void OnCourseNoteClick()
	{
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("NoteSelect_Course");
		gameManager.scene = "Note";
		gameManager.noteType = "Course";
		// Course notes use the separate CourseNotes panel, whose noteType is set to
		// "ListeningCourse" even though gameManager.noteType is "Course".
		CourseNotes notes = gameManager.courseNotesPanel.GetComponent<CourseNotes> ();
		notes.gameManager = gameManager;
		notes.displayFrom = "NoteSelect";
		notes.noteType = "ListeningCourse";
		notes.PlayInAnimation ();
	}	
	
	/// <summary>
	/// The grade panel depends on the start grade that Common.GetGradeStartFrom returns for the
	/// textbook: 3 opens Grades4Select and 1 opens Grades6Select, and any other value opens no
	/// panel. The header is the text of the first Text component found on this button or its
	/// children.
	/// </summary>
	void OnPrimaryTextbookOptionClick(string textbook)
	{
		int gradeStartFrom = Common.GetGradeStartFrom (Common.textbooksPrimary, textbook);
		if (gradeStartFrom == 3) {
			Grades4Select grades4Select = gameManager.grades4SelectPanel.GetComponent<Grades4Select> ();
			grades4Select.gameManager = gameManager;
			grades4Select.degree = degree;
			grades4Select.textbook = textbook;
			grades4Select.header = gameObject.GetComponentInChildren<Text>().text;
			grades4Select.Show ();
		}
		if (gradeStartFrom == 1) {
			Grades6Select grades6Select = gameManager.grades6SelectPanel.GetComponent<Grades6Select> ();
			grades6Select.gameManager = gameManager;
			grades6Select.degree = degree;
			grades6Select.textbook = textbook;
			grades6Select.header = gameObject.GetComponentInChildren<Text>().text;
			grades6Select.Show ();
		}
	}

	/// <summary>
	/// Opens the three-grade panel for any textbook, with the same degree, textbook and header
	/// wiring as the primary textbook case.
	/// </summary>
	void OnJunoirTextbookOptionClick(string textbook)
	{
		Grades3Select grades3Select = gameManager.grades3SelectPanel.GetComponent<Grades3Select> ();
		grades3Select.gameManager = gameManager;
		grades3Select.degree = degree;
		grades3Select.textbook = textbook;
		grades3Select.header = gameObject.GetComponentInChildren<Text>().text;
		grades3Select.Show ();
	}	
	
	/// <summary>
	/// The symbol, word, listening and phrase competitions share one select panel and differ only
	/// in competitionType; the symbol case also sets symbolType to "Game". No click statistic is
	/// sent for competitions.
	/// </summary>
	void OnSymbolCompetitionClick()
	{
		WordCompetitionSelect wordCompetitionSelect = gameManager.wordCompetitionSelectPanel.GetComponent<WordCompetitionSelect> ();
		gameManager.scene = "Competition";
		gameManager.competitionType = "Symbol";
		gameManager.symbolType = "Game";
		wordCompetitionSelect.gameManager = gameManager;
		wordCompetitionSelect.displayFrom = "CompetitionSelect";
		wordCompetitionSelect.PlayInAnimation ();
	}
	
	void OnWordCompetitionClick()
	{
		WordCompetitionSelect wordCompetitionSelect = gameManager.wordCompetitionSelectPanel.GetComponent<WordCompetitionSelect> ();
		gameManager.scene = "Competition";
		gameManager.competitionType = "Word";
		wordCompetitionSelect.gameManager = gameManager;
		wordCompetitionSelect.displayFrom = "CompetitionSelect";
		wordCompetitionSelect.PlayInAnimation ();
	}
	
	void OnListeningCompetitionClick()
	{
		WordCompetitionSelect wordCompetitionSelect = gameManager.wordCompetitionSelectPanel.GetComponent<WordCompetitionSelect> ();
		gameManager.scene = "Competition";
		gameManager.competitionType = "Listening";
		wordCompetitionSelect.gameManager = gameManager;
		wordCompetitionSelect.displayFrom = "CompetitionSelect";
		wordCompetitionSelect.PlayInAnimation ();
	}
	
	void OnPhraseCompetitionClick()
	{
		WordCompetitionSelect wordCompetitionSelect = gameManager.wordCompetitionSelectPanel.GetComponent<WordCompetitionSelect> ();
		gameManager.scene = "Competition";
		gameManager.competitionType = "Phrase";
		wordCompetitionSelect.gameManager = gameManager;
		wordCompetitionSelect.displayFrom = "CompetitionSelect";
		wordCompetitionSelect.PlayInAnimation ();
	}
	
	/// <summary>
	/// Oral competition opens its own panel instead of the shared competition select panel.
	/// </summary>
	void OnOralCompetitionClick()
	{
		OralCompetition oralCompetition = gameManager.oralCompetitionPanel.GetComponent<OralCompetition> ();
		gameManager.scene = "Competition";
		gameManager.competitionType = "Oral";
		oralCompetition.gameManager = gameManager;
		oralCompetition.displayFrom = "CompetitionSelect";
		oralCompetition.PlayInAnimation ();
	}
}
