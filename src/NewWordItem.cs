/*
 * Drives one row of the new-words list: it shows order, word and a frequent marker, opens the
 * word's detail panel on tap, toggles the word in or out of the shared newWords list, and opens a
 * dictionary page. The word field may hold several lines, and only its first line is used as the
 * key for the list, audio, details and dictionary. Taps and deletes are ignored whenever the
 * NewWords panel reports clicks as not valid, and each list change refreshes that panel's count
 * before SetControls redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NewWordItem : MonoBehaviour {

	public GameManager gameManager;

	public GameObject orderText;
	public GameObject wordText;
	public GameObject frequentText;
	public GameObject deleteButton;
	
	public string word;
	public string selectedDict;

	public int order;
	public int frequent;

	public List<string> newWords;
	public List<string[]> words;
	public string newWordsSelect;

	// Use this for initialization
	void Start () {
		// The tap listener is attached in Start, so taps are handled only once the object has
		// started.
		gameObject.GetComponent<Button>().onClick.AddListener(()=> {OnClick(gameObject);});
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetTexts(){
		deleteButton.GetComponentInChildren<Text>().text = "删除";
		Common.SetFontSizeByPixel(deleteButton, 40);
		
		orderText.GetComponent<Text>().text = order.ToString();
		Common.SetFontSizeByPixel(orderText, 40);

		wordText.GetComponent<Text>().text = word;
		Common.SetFontSizeByPixel(wordText, 40);

		// The frequent marker shows only when frequent is exactly 1; any other value hides it.
		if(frequent == 1){
			frequentText.SetActive(true);
		}
		else{
			frequentText.SetActive(false);
		}
		Common.SetFontSizeByPixel(frequentText, 32);
	}
	
	public void SetImageColor(){
		if(order % 2 == 1){
			gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f);
		}
		else{
			gameObject.GetComponent<Image>().color = new Color(0.89411765f, 0.9647059f, 0.972549f);
		}
	}

	void OnClick(GameObject go){
		NewWords newWordsScript = gameManager.newWordsPanel.GetComponent<NewWords>();
		if(!newWordsScript.IsClickValid()){
			return;
		}

		// Audio plays for the first line of word before the detail panel opens.
		gameManager.PlayWordAudio(word.Split('\n')[0], 0f, true);
		
		WordDetail wordDetailScript = gameManager.wordDetailPanel.GetComponent<WordDetail>();
		// All detail fields are assigned before PlayInAnimation, so the panel already has its data
		// when it animates in.
		wordDetailScript.gameManager = gameManager;
		wordDetailScript.newWords = newWords;
		wordDetailScript.isFromSearch = false;
		wordDetailScript.displayFrom = "NewWords";
		wordDetailScript.words = words;
		wordDetailScript.word = word.Split('\n')[0];
		wordDetailScript.PlayInAnimation();
	}

	public void OnDeleteClick(){
		NewWords newWordsScript = gameManager.newWordsPanel.GetComponent<NewWords>();
		if(!newWordsScript.IsClickValid())
			return;
		
		string text = deleteButton.GetComponentInChildren<Text>().text;
		string wordString = word.Split('\n')[0];
		if(text == "删除"){
			newWords.Remove(wordString);
		}
		else{
			if(!newWords.Contains(wordString)){
				newWords.Add(wordString);
			}
		}
		gameManager.newWordsPanel.GetComponent<NewWords>().SetNewWordsCountText();
		SetControls();
	}
	
	public void SetControls(){
		string wordString = word.Split('\n')[0];
		// Membership in newWords, not the label, decides the look: a word missing from the list
		// gets the restore label and a gray row with white text.
		if(!newWords.Contains(wordString)){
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
			for(int i=0;i<items.Length;i++){
				items[i].color = Common.colorDefaultText;
			}
			// The frequent marker gets its own reddish translucent color after the loop has set
			// every text to the default.
			frequentText.GetComponent<Text>().color = new Color(0.9019608f, 0.19607843f, 0.19607843f, 0.6901961f);
		}
	}

	public void OnDictClick(){
		// selectedDict chooses which dictionary URL Common builds for the word's first line.
		string url = Common.GetDictURL(selectedDict, word.Split('\n')[0]);
		Common.OpenWebView(url);
	}
}
