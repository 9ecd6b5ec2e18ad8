/*
 * Drives one row in a list of course sentences: it shows the sentence with new words highlighted,
 * seeks the course audio to that sentence when tapped, and lets the user remove or restore the
 * sentence in the shared newSentenceIndexes list. Playback and panel state come from the Course
 * component reached through the GameManager reference set from outside. Whether index is in
 * newSentenceIndexes decides how SetControls draws the row, and night mode is read from
 * PlayerPrefs each time colors are set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class NewSentenceItemImage : MonoBehaviour {

	public GameManager gameManager;

	public GameObject sentenceButton;
	public GameObject orderText;
	
	public GameObject deleteButton;
	public int order;
	public int index;
	public string sentence;
	public List<int> newSentenceIndexes;

	public List<string> allNewWords;

	// Use this for initialization
	void Start () {		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(GameObject go){

	}

	public void OnSentenceClick(){
		Course courseScript = gameManager.coursePanel.GetComponent<Course>();
		// Taps are ignored while the course is still downloading.
		if(courseScript.isDownloading)
			return;
		
		courseScript.updateValid = true;
		float time = 0.0f;
		// The time stored in seconds for this sentence's index becomes the audio position; the
		// slider shows it as a fraction of the total, so 30 s of a 120 s course gives 0.25.
		time = courseScript.seconds[index];
		gameManager.audioCourse.GetComponent<AudioSource>().time = time;
		float progress = time / courseScript.totalTime;
		courseScript.courseSlider.GetComponent<Slider>().value = progress;
		// Seek position, slider value and current index are all set before OnPlayClick, so they
		// are already in place when playback is started.
		courseScript.currentNewSentenceIndexPlaying = index;
		courseScript.OnPlayClick();
	}

	public void SetTexts(){
		orderText.GetComponent<Text>().text = order.ToString();
		Common.SetFontSizeByPixel(orderText, 53);
		
		// FormatSentence rewrites the sentence field itself, adding color tags, before it is
		// shown.
		FormatSentence();
		sentenceButton.GetComponentInChildren<Text>().text = sentence;
		// Size depends on the length after tags were added: under 80 characters gives 48, 80 to
		// 119 gives 45, and 120 or more gives 40; a 100-character sentence gets 45.
		int fontSize = (sentence.Length < 80) ? 48 : (
			(sentence.Length < 120) ? 45 : 40);
		Common.SetFontSizeByPixel(sentenceButton, fontSize);

		deleteButton.GetComponentInChildren<Text>().text = "删除";
		Common.SetFontSizeByPixel(deleteButton, 50);
	}
	
	void FormatSentence(){
		for(int i=0;i<allNewWords.Count;i++){
			string newWord = allNewWords[i];
			// The \b anchors match whole words only, so a new word inside a longer word is not
			// highlighted.
			Regex r = new Regex(@"\b"+newWord+@"\b");
			MatchCollection matchCollection = r.Matches(sentence);
			// Matches are replaced from last to first, so inserting the longer tagged text does
			// not shift the positions of matches still waiting to be replaced.
			for(int j=matchCollection.Count-1;j>=0;j--){
				string newString = "<color="+Common.redColorString+">" + newWord + "</color>";
				sentence = sentence.Remove(matchCollection[j].Index, matchCollection[j].Length).Insert(matchCollection[j].Index, newString);
			}
		}
	}

	public void SetImageColor(){
		int isNightMode = PlayerPrefs.GetInt("NightMode");
		// Night mode gives the night background and white text; otherwise rows stripe by order
		// parity like the other list items.
		if(isNightMode==1){
			gameObject.GetComponent<Image>().color = Common.colorNight;
			orderText.GetComponent<Text>().color = Common.colorTextWhite;
			sentenceButton.GetComponentInChildren<Text>().color = Common.colorTextWhite;
			deleteButton.GetComponentInChildren<Text>().color = Common.colorTextWhite;
		}
		else{
			orderText.GetComponent<Text>().color = Common.colorTextBlack;
			sentenceButton.GetComponentInChildren<Text>().color = Common.colorTextBlack;
			sentenceButton.GetComponentInChildren<Text>().color = Common.colorTextBlack;
			if(order % 2 == 1){
				gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f);
			}
			else{
				gameObject.GetComponent<Image>().color = new Color(0.89411765f, 0.9647059f, 0.972549f);
			}
		}
	}
	
	public void OnDeleteClick(){
		string text = deleteButton.GetComponentInChildren<Text>().text;
		if(text == "删除"){
			// Remove(int) removes the value index from the list, not the element at that position.
			newSentenceIndexes.Remove(index);
		}
		else{
			if(!newSentenceIndexes.Contains(index)){
				newSentenceIndexes.Add(index);
			}
		}
		// The row is redrawn from list membership rather than from the label, which keeps label
		// and list in step.
		SetControls();
	}
	
	public void SetControls(){
		if(!newSentenceIndexes.Contains(index)){
			deleteButton.GetComponentInChildren<Text>().text = "恢复";
			gameObject.GetComponent<Image>().color = Common.colorGray;
			Text[] items = gameObject.GetComponentsInChildren<Text>();
			for(int i=0;i<items.Length;i++){
				items[i].color = Color.white;
			}
		}
		else{
			deleteButton.GetComponentInChildren<Text>().text = "删除";
			SetImageColor();
			Text[] items = gameObject.GetComponentsInChildren<Text>();
			// After SetImageColor, every text is recolored again: half-transparent white at night,
			// the default text color by day.
			Color color = PlayerPrefs.GetInt("NightMode") == 1 ? new Color(1f, 1f, 1f, 0.5f) : Common.colorDefaultText;
			for(int i=0;i<items.Length;i++){
				items[i].color = color;
			}
		}
	}
}
