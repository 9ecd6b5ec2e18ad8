/*
 * Builds and handles one row in a list of saved notes. The row shows its order number and a
 * rich-text summary whose layout depends on noteType: the item, plus the start of its note read
 * from PlayerPrefs under a key made from the type and the item. The public fields must be filled
 * before SetTexts and SetImageColor are called. Start wires the button so that a click copies
 * those fields onto the shared Note panel and plays its in-animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NoteWordItemButton : MonoBehaviour {

	public GameManager gameManager;
	public List<string[]> words;
	public GameObject orderText;
	public GameObject wordText;
	public string word;
    public string translation;
    public string selectedDict;
	public int oralIndex;
	public int order;
	public string noteType;
	public string courseType; //only for Course
	public bool hasGrade;
    public string degree;
    public string textbook;
    public int grade;
    public int term;
    // Use this for initialization
    void Start () {
		// The listener reads the fields when the row is clicked, not when it is added, so later
		// field changes still take effect.
		gameObject.GetComponent<Button>().onClick.AddListener (() => OnClick(gameObject));
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The order label is sized with Common.SetFontSizeByPixel at 50; the word label gets the rich
	/// text built below.
	/// </summary>
	public void SetTexts(){
		orderText.GetComponent<Text>().text = order.ToString ();
		Common.SetFontSizeByPixel (orderText, 50);
		wordText.GetComponent<Text>().text = GetWordText ();
	}

	/// <summary>
	/// Each noteType has its own layout. An unmatched type returns an empty string.
	/// </summary>
	string GetWordText(){
		string text = string.Empty;
		if(noteType == "Word"){
			// translation must contain a '#'. The part before it goes on one line and the part
			// after on the next, so "n. apple#苹果" shows as two lines. Without a '#', index [1]
			// throws.
			text = "<size=52><b>"+word+"</b></size> <size=42>"+translation.Split('#')[0]+"\n"+translation.Split('#')[1]+"\n<color=#ee4577ff>笔记："+GetPartWordNote(word)+"</color></size>";
		}
		if (noteType == "Phrase"){
			text = "<size=52><b>"+word+"</b></size> <size=42>"+translation+"\n<color=#ee4577ff>笔记："+GetPartPhraseNote(word)+"</color></size>";
		}
		if (noteType == "Oral") {
			// Only the display is cut to 200 characters; the note lookup still gets the full word.
			string w = word.Length > 200 ? word.Substring (0, 200) : word;
			text = "<size=52>" + w + "</size>\n<size=42><color=#ee4577ff>笔记："+GetPartOralNote(word)+"</color></size>";
		}
		if (noteType == "Reading") {
			// A Reading word holds an integer index on its first line, then the text: "3\nOnce
			// upon..." gives index 3 and body "Once upon...". With no newline, IndexOf returns -1
			// and Substring throws.
			int readingIndex = int.Parse (word.Substring (0, word.IndexOf('\n')).Trim ());
			string w1 = word.Substring (word.IndexOf('\n')).Trim ();
			w1 = w1.Length > 100 ? w1.Substring (0, 100) : w1;
			text = "<size=48>" + w1 + ".....</size>\n<size=42><color=#ee4577ff>笔记："+GetPartReadingNote(readingIndex)+"</color></size>";
		}
		if (noteType == "Novel") {
			string novelName = word;
			// The novel name must be a key in dictNovelModeParams; the author is the first
			// space-separated token of its value.
			string bookAuthor = gameManager.dictNovelModeParams [novelName].Split (' ') [0];
			text = "<size=52>"+novelName+"</size>\n<size=42>"+bookAuthor+"</size>\n<size=48><color=#ee4577ff>笔记："+GetPartNovelNote(novelName)+"</color></size>";
		}
		if (noteType == "Joke") {
			text = "<size=52>笑话 "+word+"</size>\n<size=48><color=#ee4577ff>笔记："+GetPartJokeNote(word)+"</color></size>";
		}
		if(noteType == "ListeningCourse" ||noteType == "OralCourse"){
			string note = GetPartCourseNote (courseType);
			string courseName = Common.GetCourseName (courseType);
			// Falls back to the listening exam name when courseType gives no course name.
			if (courseName == string.Empty)
				courseName = Common.GetListeningExamName (courseType);
			text = "<size=52>" + courseName + "</size>\n<size=42><color=#ee4577ff>笔记："+note+"</color></size>";
			// When no note is saved, only the course name is shown.
			if (note == string.Empty)
				text = "<size=52>" + courseName + "</size>";
		}
		return text;
	}

	public void SetImageColor(){
		// Odd and even orders get slightly different tints, (253,241,247) and (243,241,247), so
		// neighbouring rows alternate.
		if (order % 2 == 1) {
			gameObject.GetComponent<Image> ().color = new Color ((float)253/(float)255, (float)241/(float)255, (float)247/(float)255);
		} else {
			gameObject.GetComponent<Image> ().color = new Color ((float)243/(float)255, (float)241/(float)255, (float)247/(float)255);
		}
	}

	/// <summary>
	/// Every branch reuses the single Note component on notePanel and overwrites its fields before
	/// PlayInAnimation, so those fields must be set before that call. Novel and Joke leave words at
	/// whatever the previous open set.
	/// </summary>
	private void OnClick(GameObject go){
		if (noteType == "Word") {
			Note note = gameManager.notePanel.GetComponent<Note> ();
			note.gameManager = gameManager;
			note.isFromSearch = false;
			note.words = words;
			note.noteType = noteType;
			note.mode = null;
			// Only Word passes the textbook fields, which Note needs to rebuild the graded note
			// key.
			note.hasGrade = hasGrade;
			note.degree = degree;
			note.textbook = textbook;
			note.grade = grade;
			note.term = term;
			note.option = word;
			note.displayFrom = "Notes";
			note.PlayInAnimation ();
		}
		if (noteType == "Phrase") {
			Note note = gameManager.notePanel.GetComponent<Note> ();
			note.gameManager = gameManager;
			note.isFromSearch = false;
			note.words = words;
			note.noteType = noteType;
			note.mode = null;
			note.option = word;
			note.displayFrom = "Notes";
			note.PlayInAnimation ();
		}

		if (noteType == "Oral") {
			Note note = gameManager.notePanel.GetComponent<Note> ();
			note.gameManager = gameManager;
			note.isFromSearch = false;
			note.words = words;
			note.noteType = noteType;
			note.mode = null;
			note.option = word;
			note.oralIndex = oralIndex;
			note.displayFrom = "Notes";
			note.PlayInAnimation ();
		}

		if (noteType == "Reading") {
			Note note = gameManager.notePanel.GetComponent<Note> ();
			note.gameManager = gameManager;
			note.isFromSearch = false;
			note.words = words;
			note.noteType = noteType;
			note.mode = null;
			note.option = word;
			note.displayFrom = "Notes";
			note.PlayInAnimation ();
		}

		if (noteType == "Novel" || noteType == "Joke") {
			Note note = gameManager.notePanel.GetComponent<Note> ();
			note.gameManager = gameManager;
			note.isFromSearch = false;
			note.noteType = noteType;
			note.mode = null;
			note.option = word;
			note.displayFrom = "Notes";
			note.PlayInAnimation ();
		}

		if (noteType == "ListeningCourse" || noteType == "OralCourse") {
			Note note = gameManager.notePanel.GetComponent<Note> ();
			note.gameManager = gameManager;
			note.isFromSearch = false;
			note.words = words;
			note.noteType = noteType;
			note.mode = null;
			note.courseType = courseType;
			note.displayFrom = "Notes";
			note.PlayInAnimation ();
		}
	}

	string GetPartWordNote(string word){
		string note = string.Empty;
		//是自编教材或者不是自编教材的词典
		if (hasGrade) {
			// With hasGrade, the key adds textbook, grade and term, so one word in two textbooks
			// keeps separate notes. modeIndex % 100 keeps the last two digits: 1203 gives 3.
			note = PlayerPrefs.GetString ("WordNote" + gameManager.modeIndex % 100 + textbook + grade + term + word);
		} else {
			note = PlayerPrefs.GetString ("WordNote" + gameManager.modeIndex % 100 + word);
		}
		// Line breaks and tabs are removed so the preview fits the row. Over 60 characters, it is
		// cut to 60 plus "......".
		note = note.Replace("\n",string.Empty).Replace("\t",string.Empty);
		note = note.Length > 60 ? note.Substring (0, 60) + "......" : note;
		return note;
	}

	string GetPartPhraseNote(string phrase){
		string note = PlayerPrefs.GetString ("PhraseNote" + gameManager.modePhraseIndex + phrase).Replace("\n",string.Empty).Replace("\t",string.Empty);
		note = note.Length > 60 ? note.Substring (0, 60) + "......" : note; 
		return note;
	}

	string GetPartOralNote(string oral){
		// The key uses the oralIndex field, not the oral argument, and line breaks are kept.
		string note = PlayerPrefs.GetString ("OralNote" + oralIndex);
		note = note.Length > 60 ? note.Substring (0, 60) + "......" : note;
		return note;
	}

	string GetPartReadingNote(int readingIndex){
		// The two indices are joined with no separator, so mode 1 with reading 23 and mode 12 with
		// reading 3 both give "ReadingNote123".
		string note = PlayerPrefs.GetString ("ReadingNote" + gameManager.modeReadingIndex.ToString()+readingIndex.ToString()).Replace("\n",string.Empty).Replace("\t",string.Empty);
		note = note.Length > 100 ? note.Substring (0, 100) + "......" : note;
		return note;
	}

	string GetPartNovelNote(string novelName){
		string note = PlayerPrefs.GetString ("NovelNote" + novelName);
		// Novel, joke and course previews are cut at 100 characters instead of 60.
		note = note.Length > 100 ? note.Substring (0, 100) + "......" : note;
		return note;
	}

	string GetPartJokeNote(string jokeIndex){
		string note = PlayerPrefs.GetString ("JokeNote" + jokeIndex);
		note = note.Length > 100 ? note.Substring (0, 100) + "......" : note;
		return note;
	}

	string GetPartCourseNote(string courseType){
		string note = PlayerPrefs.GetString ("CourseNote" + courseType);
		note = note.Length > 100 ? note.Substring (0, 100) + "......" : note;
		return note;
	}
}
