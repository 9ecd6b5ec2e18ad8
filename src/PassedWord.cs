/*
 * Renders one row of a word list: a button showing the word with its phonogram and translation,
 * plus side buttons to add it to the new-word list, open a note, spell it or look it up, and a
 * frequent-word star. The caller sets gameManager, mode, word and index, then calls the Set*
 * methods, which read mode and PlayerPrefs to fill in text, colors and sprites. Click handlers
 * pass the word to shared panels on gameManager (word detail, note, spell) before starting their
 * in-animation. Toggling the new-word button edits mode.newWords and flies a copy of the word
 * between the row and the panel's new-word button, refreshing the count text when it lands.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class PassedWord : MonoBehaviour {
	public GameManager gameManager;
	public Mode mode;
	public List<string> newWords;
	public string word;
	public GameObject passedWordPanel;
	public GameObject newWordAddButton;
	public GameObject noteButton;
	public GameObject spellButton;
	public GameObject frequentImage;
	public GameObject wordText;
	public string selectedDict;
	/// <summary>
	/// Cached by SetNewWordImage; OnNewWordAddClick decides whether to add or remove from this flag
	/// rather than by checking mode.newWords.
	/// </summary>
	bool isNewWord;
	bool isNoted;
	/// <summary>
	/// Row position; its parity picks the background color in SetImageColor.
	/// </summary>
	public int index;
	Color colorText = new Color (184.0f / 255, 92.0f / 255, 125.0f / 255, 1.0f);

	// Use this for initialization
	void Start () {
		GetComponent<Button> ().onClick.AddListener(() => 
		{
			OnClick(gameObject);
		});
		// Layout is derived from the row height, so the RectTransform must already have its final
		// height when Start runs.
		SetControlsSize ();
	}
	
	// Update is called once per frame
	void Update () {

	}
	/// <summary>
	/// Small buttons are a third of the row height h, and the vertical gap is (h − 2·h/3)/3 = h/9.
	/// For h = 90, the buttons are 30×30 and the gap is 10, so the add button sits 10 from the top
	/// and the note and spell buttons sit 50 (2·10 + 30) from the top.
	/// </summary>
	public void SetControlsSize() {
		float controlSize = GetComponent<RectTransform> ().rect.height;
		float smallControlSize = controlSize / 3;
		float xGap1 = smallControlSize;
		float yGap1 = (controlSize - smallControlSize * 2) / 3;
		RectTransform rectTransform = newWordAddButton.GetComponent<RectTransform>();
		rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, xGap1);
		rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, smallControlSize);
		// A side inset of a fifth of the small size (6 for h = 90); add and note stack on the
		// right, and spell sits on the left level with note.
		rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, smallControlSize/5, xGap1); 
		rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, yGap1, smallControlSize); 

		rectTransform = noteButton.GetComponent<RectTransform>();
		rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, xGap1);
		rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, smallControlSize);
		rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, smallControlSize/5, xGap1); 
		rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, yGap1 * 2 + smallControlSize, smallControlSize); 

		rectTransform = spellButton.GetComponent<RectTransform>();
		rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, xGap1);
		rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, smallControlSize);
		rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, smallControlSize/5, xGap1); 
		rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, yGap1 * 2 + smallControlSize, smallControlSize);

		// The star is a square of 0.63·h pinned to the top-left corner with no inset.
		float controlSize1 = controlSize * 0.63f;
		float xGap2 = controlSize * 0.63f;
		rectTransform = frequentImage.GetComponent<RectTransform>();
		rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, xGap2);
		rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, controlSize1);
		rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, xGap2); 
		rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, controlSize1);
	}
	public void SetButtonText(bool mark){
		string buttonText = GetButtonText (mark); 
		gameObject.GetComponentInChildren<Text> ().text = buttonText;
		Common.SetFontSizeByPixel (gameObject, 56);
	}
	/// <summary>
	/// The lookup string must hold '#': the part before it is the phonogram and the part after it
	/// is the translation (index 1 is read).
	/// </summary>
	string GetButtonText(bool mark){
		string phonogramAndTranslation = mode.GetPhonogramAndTranslation (word);
		string phonogram = phonogramAndTranslation.Split ('#') [0];
		// EN of 0, which is also what GetInt returns for an unset key, takes the second variant;
		// any other value takes the first. For "x|y" with EN 0, the result is "y".
		if (phonogram.Contains ("|")) {
			phonogram = PlayerPrefs.GetInt ("EN") == 0 ? phonogram.Split ('|') [1] : phonogram.Split ('|') [0];
		}
		//处理元音字母颜色
		if (gameManager.scene == "Symbol" && gameManager.symbolType == "Game") {
			FormatPhonogram (ref phonogram);
		}
		string translation = phonogramAndTranslation.Split ('#') [1];
		string buttonText = string.Empty;
		// mark wraps only the word in a color tag; two spaces separate word and phonogram, and the
		// translation goes on the next line.
		if (mark) {
			buttonText = string.Format("<color=#e93c59ff>{0}</color>  {1}\n{2}", word, phonogram, translation);
		} else {
			buttonText = string.Format("{0}  {1}\n{2}", word, phonogram, translation);
		}
		return buttonText;
	}
	/// <summary>
	/// Drops the phonogram's first and last characters, then reads "vowel,index" pairs separated by
	/// '|' from mode.dictSymbolsCurrentLevel for this word and wraps each vowel at its index in a
	/// color tag.
	/// </summary>
	void FormatPhonogram(ref string phonogram){
		int en = PlayerPrefs.GetInt ("EN");
		phonogram = phonogram.Substring(1, phonogram.Length - 2);
		string sequence = mode.dictSymbolsCurrentLevel [word];
		string[] symbols = sequence.Split ('|');
		// Going from the last pair to the first keeps earlier indices valid, because each inserted
		// tag lengthens the string only after that pair's index, as long as the pairs are listed
		// in ascending index order.
		for(int i=symbols.Length-1; i>=0; i--){
			string[] symbol = symbols [i].Split (',');
			string vowel = symbol [0];
			int index = int.Parse (symbol[1]);
			// Replaces vowel.Length characters at the index with the tagged vowel text taken from
			// the pair.
			phonogram = phonogram.Remove (index, vowel.Length);
			phonogram = phonogram.Insert (index, "<color=#e93c59ff>" + vowel + "</color>");
		}
		// Puts the brackets back and adds a one-character label picked by EN; here EN 1 picks the
		// first label.
		phonogram = (en == 1 ? "英" : "美") + " [" + phonogram + "]";
	}
	/// <summary>
	/// Shows the star only when IsFrequentWord returns 1 and modeIndex isn't 15; any other result
	/// hides it.
	/// </summary>
	public void SetFrequentImageVisibility(){
		//五角星图标
		int isFrequentWord = mode.IsFrequentWord (word);
		if(mode.modeIndex != 15){
			if (isFrequentWord == 1) {
				frequentImage.SetActive (true);
			} else {
				frequentImage.SetActive (false);
			}
		}
		else{
			frequentImage.SetActive (false);
		}
	}
	public void SetImageColor(){
		//背景边框颜色，单双行分别设置
		if (index % 2 == 1) {
			gameObject.GetComponent<Image> ().color = new Color (1.0f/255*256, 250.0f/255, 250.0f/255);
		} else {
			gameObject.GetComponent<Image> ().color = new Color (1.0f, 245.0f/255, 245.0f/255);
		}
	}
	/// <summary>
	/// Uses the "newword" sprite if mode.newWords holds the word and "newword1" otherwise, and
	/// stores the matching isNewWord.
	/// </summary>
	public void SetNewWordImage(){
		//生词按钮的颜色，已经选中为新词（+），否则为新词未选中（-）
		if (mode.newWords.Contains (word)) {
			newWordAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword", typeof(Sprite)) as Sprite;
			isNewWord = true;
		} else {
			newWordAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword1", typeof(Sprite)) as Sprite;
			isNewWord = false;
		}
	}
	/// <summary>
	/// The key is "WordNote" + modeIndex % 100 + word, e.g. modeIndex 612 and word "cat" give
	/// "WordNote12cat". A missing key reads as empty, and both empty and "norecord" count as having
	/// no note.
	/// </summary>
	public void SetNoteImage(){
		//笔记按钮的颜色，已经记录为筆記（+），否则为筆記未選中（-）
		string path = "WordNote" + mode.modeIndex % 100 + word;
		string note = PlayerPrefs.GetString (path);
		if (note != string.Empty) {
			if (note != "norecord") {
				noteButton.GetComponent<Image> ().sprite = Resources.Load ("note", typeof(Sprite)) as Sprite;
				isNoted = true;
				return;
			}
		}
		noteButton.GetComponent<Image> ().sprite = Resources.Load ("note1", typeof(Sprite)) as Sprite;
		isNoted = false;
	}
	/// <summary>
	/// Logs the click, plays the audio, and fills WordDetail's fields before PlayInAnimation.
	/// </summary>
	void OnClick(GameObject go){
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("WordPass_Word");
		//WordDetail
		gameManager.PlayWordAudio (word, 0, true);
		WordDetail wordDetail = gameManager.wordDetailPanel.GetComponent<WordDetail> ();
		wordDetail.gameManager = gameManager;
		wordDetail.newWords = this.newWords;
		wordDetail.isFromSearch = false;
		wordDetail.displayFrom = mode.display;
		wordDetail.word = this.word; 
		wordDetail.PlayInAnimation ();
	}
	public void OnPlayAudioClick(){
		gameManager.PlayWordAudio (word, 0, true);
	}
	/// <summary>
	/// In the Symbol scene's Accent type, the word is also removed from or added to
	/// gameManager.newWordsSymbol at modeIndex − 600. The sprite changes at once, but the count
	/// text only updates when the tween ends.
	/// </summary>
	public void OnNewWordAddClick(){
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("WordPass_NewWordsAdd");
		if (isNewWord) {
			isNewWord = false;
			mode.newWords.Remove (word);
			if (gameManager.scene == "Symbol" && gameManager.symbolType == "Accent") {
				gameManager.newWordsSymbol [mode.modeIndex - 600].Remove (word);
			}
			newWordAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword1", typeof(Sprite)) as Sprite;
			PlayDeselectedWordAnimation ();
		} else {
			isNewWord = true;
			// Guards against duplicates when isNewWord was false for a word the list already
			// holds.
			if (!mode.newWords.Contains (word)) {
				mode.newWords.Add (word);
				if (gameManager.scene == "Symbol" && gameManager.symbolType == "Accent") {
					gameManager.newWordsSymbol [mode.modeIndex - 600].Add (word);
				}
			}
			newWordAddButton.GetComponent<Image> ().sprite = Resources.Load ("newword", typeof(Sprite)) as Sprite;
			PlaySelectedWordAnimation ();
		}
	}
	/// <summary>
	/// noteType is the scene name with "NewWords" removed, e.g. "SymbolNewWords" becomes "Symbol";
	/// option is this word and words is the whole mode list.
	/// </summary>
	public void OnNoteClick(){
		string phonogramAndTranslation = mode.GetPhonogramAndTranslation (word);
		Note note = gameManager.notePanel.GetComponent<Note> ();
		note.gameManager = gameManager;
		note.isFromSearch = false;
		note.mode = mode; 
		note.words = mode.words;
		note.option = word;
		note.noteType = gameManager.scene.Replace ("NewWords", string.Empty);
		note.displayFrom = mode.display;
		note.PlayInAnimation ();
	}
	public void OnSpellClick(){
		Spell spell = gameManager.spellPanel.GetComponent<Spell> ();
		spell.gameManager = gameManager;
		spell.word = word;
		spell.PlayInAnimation ();
	}
	/// <summary>
	/// Clones wordText under wordPassPanel at the row's position with 3× scale and flies it to the
	/// new-word button.
	/// </summary>
	void PlaySelectedWordAnimation(){
		GameObject selectedWord = (GameObject)Instantiate (wordText);
		selectedWord.GetComponent<Text>().text = word;
		selectedWord.GetComponent<Text> ().color = colorText;
		selectedWord.SetActive (true);
		selectedWord.transform.SetParent (gameManager.wordPassPanel.GetComponent<RectTransform> ());
		selectedWord.transform.position = gameObject.transform.position;
		Vector2 scale = new Vector2 (1f, 1f) * 3;
		selectedWord.transform.localScale = scale;
		Common.SetFontSize (selectedWord, 0.5f);

		GameObject newWordsAddButton = gameManager.wordPassPanel.GetComponent<WordPass> ().newWordsAddButton;
		Vector2 targetPosition = newWordsAddButton.transform.position;
		// Duration is vertical distance × 1.5 / Screen.height, e.g. 600 px on a 1200 px screen
		// gives 0.75 s.
		float lastTime = (gameObject.transform.position.y - targetPosition.y) * 1.5f / Screen.height;
		selectedWord.GetComponent<RectTransform>().DOMove(targetPosition, lastTime, false).OnComplete(()=>{
			gameManager.wordPassPanel.GetComponent<WordPass>().newWordsCountText.GetComponent<Text>().text = mode.newWords.Count.ToString();
			// After landing, the clone shrinks to zero over 0.5 s and is then destroyed.
			selectedWord.GetComponent<RectTransform>().DOScale(0,0.5f).OnComplete(()=>{
				Destroy(selectedWord);
			});
		});
	}
	/// <summary>
	/// The reverse flight, from the new-word button down to the row, with a factor of 2 instead of
	/// 1.5. The clone is destroyed on arrival without shrinking.
	/// </summary>
	void PlayDeselectedWordAnimation(){
		GameObject selectedWord = (GameObject)Instantiate (wordText);
		selectedWord.GetComponent<Text>().text = word;
		selectedWord.GetComponent<Text> ().color = colorText;
		selectedWord.SetActive (true);
		selectedWord.transform.SetParent (gameManager.wordPassPanel.GetComponent<RectTransform> ());
		GameObject newWordsAddButton = gameManager.wordPassPanel.GetComponent<WordPass> ().newWordsAddButton;
		selectedWord.transform.position = newWordsAddButton.transform.position;
		Vector2 scale = new Vector2 (1f, 1f) * 3;
		selectedWord.transform.localScale = scale;
		Common.SetFontSize (selectedWord, 0.5f);

		Vector2 targetPosition = gameObject.transform.position;
		float lastTime = (targetPosition.y - newWordsAddButton.transform.position.y) * 2f / Screen.height;
		selectedWord.GetComponent<RectTransform>().DOMove(targetPosition, lastTime, false).OnComplete(()=>{
			gameManager.wordPassPanel.GetComponent<WordPass>().newWordsCountText.GetComponent<Text>().text = mode.newWords.Count.ToString();
			Destroy(selectedWord);
		});
	}
	/// <summary>
	/// Builds the URL from selectedDict (set by ResetDict) and the word, then opens it in a web
	/// view.
	/// </summary>
	public void OnDictClick(){
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("WordPass_Dict");
		string url = Common.GetDictURL (selectedDict, word);
		Common.OpenWebView (url);
	}
	public void ResetDict(string dict){
		selectedDict = dict;
	}
}
