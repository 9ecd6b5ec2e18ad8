/*
 * Routes a click on one textbook button to the next screen for that textbook's school level.
 * TextbookSelect sets gameManager, degree and textbook on the button before it is used. OnClick
 * checks the textbook against Common.GetTextbooks(degree) and then branches on the degree string.
 * Primary, Junior and High open a grade-picker panel and pass it the manager, degree, textbook and
 * this button's label as its header. NCE skips grade picking: index becomes term index + 1 with
 * grade 0, and mode components are built on the GameManager object before either the new-words
 * panel or level choice opens.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TextbookOptionButton : MonoBehaviour {

	public GameManager gameManager;
	
	public string textbook;
	
	public string degree;
	
	public string displayFrom;
	
	/// <summary>
	/// Zero-based position that only the NCE path reads; it becomes the term as index + 1, and
	/// index 3 skips the phrase modes.
	/// </summary>
	public int index;
	
	// Use this for initialization
	void Start () {
		// The listener is added in Start, so it is only attached after the object has first been
		// enabled. The lambda passes this button's own GameObject, but OnClick never reads its
		// argument.
		gameObject.GetComponent<Button>().onClick.AddListener(()=>{
			OnClick(gameObject);
	 	}); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnClick(GameObject go) {
		Common.PlaySoundAudio("button_click");
		List<string>  textbooks = Common.GetTextbooks(degree);
		// A textbook that is not in the current degree's list does nothing. A degree other than
		// the four compared below also does nothing.
		if (Common.IsTextbookContained(textbooks, textbook)) {
			if (degree == "Primary") {
				OnPrimaryTextbookOptionClick(textbook);
			}
			if (degree == "Junior") {
				OnJunoirTextbookOptionClick(textbook);
			}
			if (degree == "High") {
				OnHighTextbookOptionClick(textbook);
			}
			if (degree == "NCE") {
				OnNCETextbookOptionClick(textbook);
			}
		}
	}
		
	private void OnPrimaryTextbookOptionClick(string textbook) {
		// The start grade is looked up in Common.textbooksPrimary, not in the degree's list. Only
		// start grades 3 and 1 open a panel; any other value leaves the click with no effect.
		int grade = Common.GetGradeStartFrom(Common.textbooksPrimary, textbook);
		if (grade == 3) {
			Grades4Select panel = gameManager.grades4SelectPanel.GetComponent<Grades4Select>();
			panel.gameManager = gameManager;
			panel.degree = degree;
			panel.textbook = textbook;
			// The header is copied from the first Text under this button, which
			// TextbookSelect.SetButtonTexts filled with the display name.
			panel.header = gameObject.GetComponentInChildren<Text>().text;
			panel.Show();
		}
		if (grade == 1) {
			Grades6Select panel = gameManager.grades6SelectPanel.GetComponent<Grades6Select>();
			panel.gameManager = gameManager;
			panel.degree = degree;
			panel.textbook = textbook;
			panel.header = gameObject.GetComponentInChildren<Text>().text;
			panel.Show();
		}
	}	
	
	private void OnJunoirTextbookOptionClick(string textbook) {
		// Compares the field, which holds the same value as the argument. The lj textbook gets the
		// four-grade panel and every other junior textbook gets the three-grade one.
		if (this.textbook == "lj") {
			Grades4Select panel = gameManager.grades4SelectPanel.GetComponent<Grades4Select>();
			panel.gameManager = gameManager;
			panel.degree = degree;
			panel.textbook = textbook;
			panel.header = gameObject.GetComponentInChildren<Text>().text;
			panel.Show();
		} else {
			Grades3Select panel = gameManager.grades3SelectPanel.GetComponent<Grades3Select>();
			panel.gameManager = gameManager;
			panel.degree = degree;
			panel.textbook = textbook;
			panel.header = gameObject.GetComponentInChildren<Text>().text;
			panel.Show();
		}
	}
	
	private void OnHighTextbookOptionClick(string textbook) {
		GradesHighSelect panel = gameManager.gradesHighSelectPanel.GetComponent<GradesHighSelect>();
		panel.gameManager = gameManager;
		panel.degree = degree;
		panel.textbook = textbook;
		panel.header = gameObject.GetComponentInChildren<Text>().text;
		panel.Show();
	}
	
	private void OnNCETextbookOptionClick(string textbook) {
		// Uses Contains rather than equality, so any scene name that includes NewWords takes this
		// branch. Every new-words mode component is rebuilt here, one per game kind, before the
		// add panel opens.
		if (gameManager.scene.Contains("NewWords")) {
			InitModeNewWords();
			InitModeListeningNewWords();
			InitNCEModeNewWords();
			InitModeSymbolGameNewWords();
			// 第四册没有短语
			if (index != 3) {
				InitModePhraseNewWords();
			}
			
			NewWordsAdd panel = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
			panel.gameManager = gameManager;
			panel.textbook = this.textbook;
			// Grade 0 and term index + 1 match the values given to the mode components; for
			// example, index 2 gives term 3.
			panel.grade = 0;
			panel.term = index + 1;
			panel.hasGrade = true;
			panel.displayFrom = "DegreeSelect";
			
			// Stores the current new-words type in PlayerPrefs under the NewWordsSelect key, so it
			// survives between sessions.
			PlayerPrefs.SetString("NewWordsSelect", gameManager.newWordsType);
			
			panel.PlayInAnimation();
		} else {
			// Each matching scene replaces gameManager.mode with its own component and builds the
			// matching new-words mode. Symbol needs symbolType Game to match. A scene that matches
			// none leaves gameManager.mode as it was when ChooseLevel is called.
			if (gameManager.scene == "Word") {
				InitModeWord();
				InitModeNewWords();
			}
			if (gameManager.scene == "Listening") {
				InitModeListening();
				InitModeListeningNewWords();
			}
			if (gameManager.scene == "Symbol" && gameManager.symbolType == "Game") {
				InitModeSymbolGame();
				InitModeSymbolGameNewWords();
			}
			if (gameManager.scene == "Phrase") {
				if (index == 3) {
					// Returns before ChooseLevel, so a Phrase click on index 3 opens nothing.
					return;
				}
				InitModePhrase();
				InitModePhraseNewWords();
			}
			
			gameManager.ChooseLevel(gameManager.mode);
		}
	}
	
	private void InitNCEModeNewWords() {
		// AddComponent attaches a new component on every call and the field is pointed at it.
		// InitWordContainers runs last, after textbook, grade and term are set.
		gameManager.modeNewWords = gameManager.gameObject.AddComponent<Mode15GradeNewWords>();
		gameManager.modeNewWords.gameManager = gameManager;
		gameManager.modeNewWords.textbook = textbook;
		gameManager.modeNewWords.grade = 0;
		gameManager.modeNewWords.term = index + 1;
		gameManager.modeNewWords.InitWordContainers();
	}

	private void InitModeNewWords() {
		gameManager.modeNewWords = gameManager.gameObject.AddComponent<Mode15GradeNewWords>();
		gameManager.modeNewWords.gameManager = gameManager;
		gameManager.modeNewWords.textbook = textbook;
		gameManager.modeNewWords.grade = 0;
		gameManager.modeNewWords.term = index + 1;
		gameManager.modeNewWords.InitWordContainers();
	}
	
	private void InitModeWord() {
		gameManager.mode = gameManager.gameObject.AddComponent<Mode15Grade>();
		gameManager.mode.gameManager = gameManager;
		gameManager.mode.textbook = textbook;
		gameManager.mode.grade = 0;
		gameManager.mode.term = index + 1;
		// The key suffix joins modeIndex, textbook, a literal 0 for grade and the term as text.
		// With modeIndex rendering as 2, textbook xs and index 1, the suffix is 2xs02 and the
		// first key read is CountFrequentLevel2xs02. The dictionary indexer throws
		// KeyNotFoundException if a key is absent.
		string tag = gameManager.modeIndex + textbook + 0 + (index + 1).ToString();
		gameManager.mode.countFrequentLevel = gameManager.dictWordGradeModeParams["CountFrequentLevel" + tag];
		gameManager.mode.countLevel = gameManager.dictWordGradeModeParams["CountLevel" + tag];
		gameManager.mode.countFrequentWord = gameManager.dictWordGradeModeParams["CountFrequentWord" + tag];
		gameManager.mode.countWord = gameManager.dictWordGradeModeParams["CountWord" + tag];
		gameManager.mode.InitWordContainers();
	}
	
	private void InitModeListeningNewWords() {
		gameManager.modeListeningNewWords = gameManager.gameObject.AddComponent<Mode15ListeningGradeNewWords>();
		gameManager.modeListeningNewWords.gameManager = gameManager;
		gameManager.modeListeningNewWords.textbook = textbook;
		gameManager.modeListeningNewWords.grade = 0;
		gameManager.modeListeningNewWords.term = index + 1;
		gameManager.modeListeningNewWords.InitWordContainers();
	}
	
	private void InitModeListening() {
		gameManager.mode = gameManager.gameObject.AddComponent<Mode15ListeningGrade>();
		gameManager.mode.gameManager = gameManager;
		gameManager.mode.textbook = textbook;
		gameManager.mode.grade = 0;
		gameManager.mode.term = index + 1;
		// Same key scheme as InitModeWord, but the prefix comes from modeListeningIndex and the
		// counts are read from the listening parameter table.
		string tag = gameManager.modeListeningIndex + textbook + 0 + (index + 1).ToString();
		gameManager.mode.countFrequentLevel = gameManager.dictListeningGradeModeParams["CountFrequentLevel" + tag];
		gameManager.mode.countLevel = gameManager.dictListeningGradeModeParams["CountLevel" + tag];
		gameManager.mode.countFrequentWord = gameManager.dictListeningGradeModeParams["CountFrequentWord" + tag];
		gameManager.mode.countWord = gameManager.dictListeningGradeModeParams["CountWord" + tag];
		gameManager.mode.InitWordContainers();
	}
	
	private void InitModeSymbolGameNewWords() {
		gameManager.modeSymbolGameNewWords = gameManager.gameObject.AddComponent<Mode15SymbolGameGradeNewWords>();
		gameManager.modeSymbolGameNewWords.gameManager = gameManager;
		gameManager.modeSymbolGameNewWords.textbook = textbook;
		gameManager.modeSymbolGameNewWords.grade = 0;
		gameManager.modeSymbolGameNewWords.term = index + 1;
		gameManager.modeSymbolGameNewWords.InitWordContainers();
	}
	
	private void InitModeSymbolGame() {
		gameManager.mode = gameManager.gameObject.AddComponent<Mode15SymbolGameGrade>();
		gameManager.mode.gameManager = gameManager;
		gameManager.mode.textbook = textbook;
		gameManager.mode.grade = 0;
		gameManager.mode.term = index + 1;
		// Same key scheme, with the prefix from modeSymbolGameIndex and the counts from the
		// symbol-game parameter table.
		string tag = gameManager.modeSymbolGameIndex + textbook + 0 + (index + 1).ToString();
		gameManager.mode.countFrequentLevel = gameManager.dictSymbolGameGradeModeParams["CountFrequentLevel" + tag];
		gameManager.mode.countLevel = gameManager.dictSymbolGameGradeModeParams["CountLevel" + tag];
		gameManager.mode.countFrequentWord = gameManager.dictSymbolGameGradeModeParams["CountFrequentWord" + tag];
		gameManager.mode.countWord = gameManager.dictSymbolGameGradeModeParams["CountWord" + tag];
		gameManager.mode.InitWordContainers();
	}
	
	private void InitModePhrase() {
		gameManager.mode = gameManager.gameObject.AddComponent<Mode15PhraseGrade>();
		gameManager.mode.gameManager = gameManager;
		gameManager.mode.textbook = textbook;
		gameManager.mode.grade = 0;
		gameManager.mode.term = index + 1;
		// Phrase modes take only the level and word counts; the two frequent counts are not set
		// here.
		string tag = gameManager.modePhraseIndex + textbook + 0 + (index + 1).ToString();
		gameManager.mode.countLevel = gameManager.dictPhraseGradeModeParams["CountLevel" + tag];
		gameManager.mode.countWord = gameManager.dictPhraseGradeModeParams["CountWord" + tag];
		gameManager.mode.InitWordContainers();
	}
	
	private void InitModePhraseNewWords() {
		gameManager.modePhraseNewWords = gameManager.gameObject.AddComponent<Mode15PhraseGradeNewWords>();
		gameManager.modePhraseNewWords.gameManager = gameManager;
		gameManager.modePhraseNewWords.textbook = textbook;
		gameManager.modePhraseNewWords.grade = 0;
		gameManager.modePhraseNewWords.term = index + 1;
		gameManager.modePhraseNewWords.InitWordContainers();
	}
}
