/*
 * Runs a timed listening quiz. It loads word records from a text resource and picks a set of
 * distinct levels that each hold exactly four words. Each level's list is padded with random
 * distractor words, and for each level it lays out option buttons showing translations, then plays
 * the audio of a word still to be found. The static level-keyed list and flag dictionaries are
 * shared state, where a true flag marks a real word not yet picked. A correct pick clears its flag
 * and removes its button. When a level has no true flags the next level starts, and after the last
 * one the time is saved, submitted and shown on the result panel.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class ListeningCompetition : MonoBehaviour
{
	public GameManager gameManager;
	/// <summary>
	/// Display name handed back to gameManager by PlayOutAnimation and passed on to the
	/// quit-confirmation panel.
	/// </summary>
	public string displayFrom;
	public GameObject returnButton;
	public GameObject headerText;
	public GameObject rankingButton;
	public GameObject descriptionText;
	public GameObject countDownText;
	public GameObject wordText;
	public GameObject remainText;
	public GameObject pauseImage;
	public GameObject playAudioButton;
	public GameObject diskImage;
	public GameObject pauseButton;
	public GameObject translationScrollView;
	public GameObject rootWordPanel;
	public GameObject optionButton;
	public GameObject translationText;
	public GameObject newScoreText;
	public GameObject tipQuitCompetitionPanel;


	/// <summary>
	/// Selects the resource file, the params key, the PlayerPrefs best-time key and the ranking and
	/// result panels' degree.
	/// </summary>
	public int degreeIndex;
	/// <summary>
	/// Overwritten by InitWordContainers from gameManager params. Records above it are dropped, and
	/// GenerateRandomLevels draws levels only from 0 up to one less than it.
	/// </summary>
	public int countFrequentLevel;

	/// <summary>
	/// Index into randomLevels of the level being played; advanced in AdjustPositionOfRestButtons.
	/// </summary>
	private int round;
	private int currentLevel;

	/// <summary>
	/// Gap between option buttons, computed in AddButtons and reused to shift buttons by one slot
	/// when one is removed.
	/// </summary>
	public float edgeVertical;
	public float heightButton;
	/// <summary>
	/// Parallel lists: entry i is the button whose OptionButton.index is i and its home position,
	/// used to snap it back after a shake.
	/// </summary>
	List<GameObject> optionButtons = new List<GameObject>();
	List<Vector2> positionsOptionButton = new List<Vector2>();

	/// <summary>
	/// Aliases of the entries for currentLevel in the two static dictionaries, so writing a flag
	/// here also changes the shared dictionary.
	/// </summary>
	private List<string> wordNamesCurrentLevel;
	private Dictionary<string, bool> dictWordNamesCurrentLevel;
	private string currentWord;
	/// <summary>
	/// Static, so these containers are shared by all instances and outlive a single competition;
	/// the properties below create them on first use.
	/// </summary>
	private static List<int> m_RandomLevels;
	private static List<string[]> m_Words;

	/// <summary>
	/// Cleared while the disk spins and after a correct pick; set back to true when the disk
	/// rotation finishes.
	/// </summary>
	public bool isButtonClickValid = true;
	private static Dictionary<int, List<string>> m_DictWordNamesCurrentLevels;
	private static Dictionary<int, Dictionary<string, bool>> m_DictDictWordNamesCurrentLevels;
	private Vector2 positionWordText;
	private Vector2 positionPlayAudioButton;
	/// <summary>
	/// Elapsed time compared against the stored best and handed to the result panel when the last
	/// level ends.
	/// </summary>
	public double totalMilliseconds;
	/// <summary>
	/// Stops PlayButtonsInAnimation from starting a second fade-in while one is running.
	/// </summary>
	private bool isOptionButtonAnimating;
	/// <summary>
	/// Stops AdjustPositionOfRestButtons from starting while a previous shift is still tweening.
	/// </summary>
	public bool isRestButtonsPositionAdjusted;
	public bool isDiskAnimating;
	/// <summary>
	/// When true, option clicks and the replay button are ignored; toggled by Pause and Resume.
	/// </summary>
	private bool pause;
	public System.DateTime startTime;

	// Use this for initialization
	void Start ()
	{
		// Sizes the return button as a fixed fraction of screen width.
		Common.SetControlSize (returnButton, Screen.width / Common.widthReturnButtonUnit);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public List<int> randomLevels {
		get {
			if (m_RandomLevels == null) {
				m_RandomLevels = new List<int> ();
			}
			return m_RandomLevels;
		}
	}

	public List<string[]> words {
		get {
			if (m_Words == null) {
				m_Words = new List<string[]> ();
			}
			return m_Words;
		}
	}

	public Dictionary<int, List<string>> dictWordNamesCurrentLevels {
		get {
			if (m_DictWordNamesCurrentLevels == null) {
				m_DictWordNamesCurrentLevels = new Dictionary<int, List<string>> ();
			}
			return m_DictWordNamesCurrentLevels;
		}
	}

	public Dictionary<int, Dictionary<string, bool>> dictDictWordNamesCurrentLevels {
		get {
			if (m_DictDictWordNamesCurrentLevels == null) {
				m_DictDictWordNamesCurrentLevels = new Dictionary<int, Dictionary<string, bool>> ();
			}
			return m_DictDictWordNamesCurrentLevels;
		}
	}


	/// <summary>
	/// Fills words with every record of the degree's resource whose level does not exceed
	/// countFrequentLevel. Records are separated by '#' and fields by '$'. Each kept record stays
	/// as its field array, so later lookups index it with Common.indexOfWord, Common.indexOfLevel
	/// and Common.indexOfTranslation.
	/// </summary>
	public void InitWordContainers ()
	{
		words.Clear ();
		// The key is built from degreeIndex, e.g. degree 2 reads "CountFrequentLevel2".
		countFrequentLevel = gameManager.dictListeningModeParams ["CountFrequentLevel" + degreeIndex];
		TextAsset textAsset = (TextAsset)Resources.Load ("CompListening" + Common.GetDegreeName (degreeIndex));
		string[] records = textAsset.text.Split ('#');
		string[] currentRecords;
		string currentName;
		int currentLevel;
		int indexWorld = Common.indexOfWord;
		int indexLevel = Common.indexOfLevel;
		for (int i = 0; i < records.Length; i++) {
			currentRecords = records [i].Split ('$');
			currentName = currentRecords [indexWorld];
			currentLevel = int.Parse (currentRecords [indexLevel]);
			// With countFrequentLevel 30, levels 0 to 30 are kept, but GenerateRandomLevels can
			// only choose 0 to 29, so level-30 words serve only as distractors.
			if (currentLevel > countFrequentLevel) {
				continue;
			}

			words.Add (currentRecords);
		}
	}

	/// <summary>
	/// Creates one empty word list and one flag dictionary per chosen level, then adds each real
	/// word of those levels with flag true. It relies on randomLevels being distinct and on word
	/// names being unique within a level, since Dictionary.Add throws on a repeated key.
	/// </summary>
	private void InitParamsContainers ()
	{
		dictWordNamesCurrentLevels.Clear ();
		dictDictWordNamesCurrentLevels.Clear ();
		for (int i = 0; i < randomLevels.Count; i++) {
			int level = randomLevels [i];
			List<string> wordLevels = new List<string> ();
			dictWordNamesCurrentLevels.Add (level, wordLevels);
			Dictionary<string, bool> wordDictLevels = new Dictionary<string, bool> ();
			dictDictWordNamesCurrentLevels.Add (level, wordDictLevels);
		}
		int indexWord = Common.indexOfWord;
		int indexLevel = Common.indexOfLevel;
		for (int i = 0; i < words.Count; i++) {
			string[] currentWords = words [i];
			string currentWord = currentWords [indexWord];
			int level = int.Parse (currentWords [indexLevel]);
			if (randomLevels.Contains (level)) {
				dictWordNamesCurrentLevels [level].Add (currentWord);
				dictDictWordNamesCurrentLevels [level].Add (currentWord, true);
			}
		}
	}

	/// <summary>
	/// Pads every chosen level's list up to Common.countListeningOptionButton with random words
	/// from the whole pool, flagged false as distractors. For example, four real words and six
	/// buttons add two distractors. The loop only ends if words holds at least that many distinct
	/// names.
	/// </summary>
	private void AddRandomWordsToCurrentLevels ()
	{
		foreach (KeyValuePair<int, List<string>> keyValuePair in dictWordNamesCurrentLevels) {
			int level = keyValuePair.Key;
			List<string> wordLevels = keyValuePair.Value;
			while (wordLevels.Count < Common.countListeningOptionButton) {
				int currentIndex = UnityEngine.Random.Range (0, words.Count);
				string[] currentWords = words [currentIndex];
				string currentWord = currentWords [Common.indexOfWord];
				// Skipping names already present keeps the list unique and keeps the flag
				// dictionary's Add from throwing.
				if (wordLevels.Contains (currentWord)) {
					continue;
				}
				wordLevels.Add (currentWord);
				dictDictWordNamesCurrentLevels [level].Add (currentWord, false);
			}
		}
	}

	/// <summary>
	/// Stores the home positions used to restore the play button after a shake.
	/// </summary>
	private void InitTransforms ()
	{
		positionWordText = wordText.transform.position;
		positionPlayAudioButton = playAudioButton.transform.position;
	}

	/// <summary>
	/// Draws random levels in [0, countFrequentLevel) until Common.countCompetitionLevels distinct
	/// ones are found, accepting only levels with exactly four words. Must run after
	/// InitWordContainers, which sets both countFrequentLevel and words.
	/// </summary>
	public void GenerateRandomLevels ()
	{
		randomLevels.Clear ();
		while (randomLevels.Count < Common.countCompetitionLevels) {
			int randomLevel = UnityEngine.Random.Range (0, countFrequentLevel);
			if (randomLevels.Contains (randomLevel)) {
				continue;
			}
			if (GetWordsCountOfLevel (randomLevel) != 4) {
				continue;
			}
			randomLevels.Add (randomLevel);
		}
	}

	/// <summary>
	/// Linear scan that parses the level field of every record on each call.
	/// </summary>
	private int GetWordsCountOfLevel (int level)
	{
		int count = 0;
		for (int i = 0; i < words.Count; i++) {
			if (int.Parse (words [i] [Common.indexOfLevel]) == level) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Resets per-run text: builds the header from the scene and mode names with spaces removed,
	/// clears the translation, hides the remaining counter and puts the pause button back to its
	/// unpaused caption and state.
	/// </summary>
	void SetTexts ()
	{
		string suffix = Common.GetModeName (degreeIndex);
		headerText.GetComponent<Text>().text = (Common.GetSceneName () + "擂台-" + suffix).Replace (" ", string.Empty);
		Common.SetFontSize (headerText, 0.8f);
		Common.SetFontSize (countDownText, 0.7f);
		Common.SetFontSize (wordText, 0.8f);
		translationText.GetComponent<Text>().text = string.Empty;
		Common.SetFontSize (translationText, 0.09f);
		remainText.SetActive (false);
		pauseButton.GetComponentInChildren<Text>().text = "暂 停";
		pause = false;
		Common.SetFontSize (pauseButton);

	}

	/// <summary>
	/// Sizes controls from unit = Screen.width / 10.5. On a 1050-pixel-wide screen the unit is 100,
	/// so the ranking button is 100, the pause image 90, the pause button 150 by 100, and the play
	/// button and disk 160.
	/// </summary>
	private void InitControlsSize ()
	{
		float unit = Screen.width / 10.5f;
		Common.SetControlSize (rankingButton, unit);
		Common.SetControlSize (pauseImage, 0.9f * unit);
		RectTransform recPauseButton = pauseButton.GetComponent<RectTransform> ();
		recPauseButton.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, unit * 1.5f);
		recPauseButton.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, unit);
		Common.SetControlSize (playAudioButton, unit * 1.6f);
		Common.SetControlSize (diskImage, unit * 1.6f);
	}

	/// <summary>
	/// Entry point for a competition. It disables clicks, hides the pause image and audio controls,
	/// and slides the panel from x = -width/2 to width/2 over 0.3 s. Only after that slide does it
	/// build the data and start the first level.
	/// </summary>
	public void PlayInAnimation ()
	{
		startTime = System.DateTime.Now;
		SetTexts ();
		isButtonClickValid = false;
		tipQuitCompetitionPanel.SetActive (false);
		diskImage.SetActive (false);
		playAudioButton.SetActive (false);
		pauseImage.SetActive (false);
		gameManager.display = "ListeningCompetition";
		gameObject.SetActive (true);
		InitControlsSize ();
		Vector2 positionStart = new Vector2 (-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = positionStart;
		// The order matters: words and countFrequentLevel feed GenerateRandomLevels, its levels
		// key the containers, and padding needs the containers to exist.
		gameObject.GetComponent<RectTransform> ().DOMoveX (Screen.width / 2, 0.3f).OnComplete (() => {
			round = 0;
			InitWordContainers ();
			GenerateRandomLevels ();
			InitParamsContainers ();
			AddRandomWordsToCurrentLevels ();
			InitTransforms ();
			EnterLevel ();
		});
	}

	/// <summary>
	/// Points the current-level aliases at this round's entries, clears the word and translation
	/// text, asks gameManager to download audio for every option word including distractors, then
	/// builds and fades in the buttons.
	/// </summary>
	private void EnterLevel ()
	{
		currentLevel = randomLevels [round];
		wordNamesCurrentLevel = dictWordNamesCurrentLevels [currentLevel];
		dictWordNamesCurrentLevel = dictDictWordNamesCurrentLevels [currentLevel];
		wordText.GetComponent<Text>().text = string.Empty;
		translationText.GetComponent<Text>().text = string.Empty;
		// count down text
		countDownText.GetComponent<CountDown>().gameManager = gameManager;
		// download audio 
		gameManager.DownloadWordAudio (wordNamesCurrentLevel);
		// layout
		InitLayout ();

		PlayButtonsInAnimation ();
		// The countdown starts only in round 0, so one timer runs across all levels.
		if (round == 0) {
			countDownText.GetComponent<CountDown>().StartCountDown ();
		}
	}

	/// <summary>
	/// Replays the current word. It is ignored while paused, and clicks stay blocked until the two
	/// disk turns finish.
	/// </summary>
	public void OnPlayAudioButtonClick ()
	{
		if (pause) {
			return;
		}
		isButtonClickValid = false;
		PlayDiskInAnimation (0.1f, 2);
		gameManager.PlayWordAudio (currentWord, 0.5f, true);

	}

	/// <summary>
	/// Swaps the play button for the disk and fades the disk from alpha 0 to 0.6 before rotating
	/// it.
	/// </summary>
	public void PlayDiskInAnimation (float durationIn, int rotateCount)
	{
		isDiskAnimating = true;
		playAudioButton.SetActive (false);
		diskImage.SetActive (true);
		Common.ResetAlpha (diskImage, 0.0f);
		diskImage.GetComponent<Image> ().DOFade (0.6f, durationIn).OnComplete (() => {
			RotateDiskImage (rotateCount);
		});

	}

	public void RotateDiskImage (int rotateCount)
	{
		// Each loop adds one linear 360-degree turn to the current local rotation. When all loops
		// end, the play button returns and clicks are re-enabled.
		diskImage.GetComponent<RectTransform> ().DORotate (new Vector3 (0.0f, 0.0f, 360.0f), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetEase (Ease.Linear).SetLoops (rotateCount).OnComplete (() => {
			isDiskAnimating = false;
			diskImage.SetActive (false);
			playAudioButton.SetActive (true);
			isButtonClickValid = true;
		});
	}

	/// <summary>
	/// Leaves currentWord unchanged when no true flag remains in any chosen level. Otherwise it
	/// samples random positions until it lands on a name still flagged true.
	/// </summary>
	private void SetCurrentWordRandomly ()
	{
		if (GetRemainCount () == 0) {
			return;
		}
		while (true) {
			int randomIndex = UnityEngine.Random.Range (0, dictWordNamesCurrentLevel.Count);
			string word = wordNamesCurrentLevel [randomIndex];
			if (dictWordNamesCurrentLevel [word]) {
				currentWord = word;
				break;
			}
		}
				
	}

	public void InitLayout ()
	{
		AddButtons ();
		SetButtonTexts ();


	}

	/// <summary>
	/// Hands display back to the caller, clears the description and destroys the buttons and level
	/// data.
	/// </summary>
	public void PlayOutAnimation ()
	{
		gameManager.display = displayFrom;
		descriptionText.GetComponent<Text>().text = string.Empty;
		ClearContainers ();
	}

	/// <summary>
	/// Because dictWordNamesCurrentLevel is the same object as one entry of the shared dictionary,
	/// clearing it empties that entry too. randomLevels and words are left for the next
	/// PlayInAnimation to rebuild.
	/// </summary>
	public void ClearContainers ()
	{
		DestroyButtons ();
		dictDictWordNamesCurrentLevels.Clear ();
		dictWordNamesCurrentLevel.Clear ();
		dictWordNamesCurrentLevels.Clear ();
	}

	/// <summary>
	/// Lays out one button per option in a centred column. Buttons are panel width / 1.45 wide and
	/// panel height / 8 high, with equal gaps above, between and below. For an 800-high panel and
	/// four buttons, the height is 100, edgeVertical is (800 - 400) / 5 = 80, and button i's top
	/// inset is 80 + 180·i.
	/// </summary>
	private void AddButtons ()
	{
		positionsOptionButton.Clear ();
		optionButtons.Clear ();
		float widthPanel = Common.GetWidth (rootWordPanel.GetComponent<RectTransform> ());
		float hightPanel = Common.GetHight (rootWordPanel.GetComponent<RectTransform> ());
		float widthButton = widthPanel / 1.45f;
		float heightButton = hightPanel / 8f;
		float horizontal = (widthPanel - widthButton) / 2.0f;
		edgeVertical = (hightPanel - heightButton * Common.countListeningOptionButton) / (Common.countListeningOptionButton + 1);
		for (int i = 0; i < Common.countListeningOptionButton; i++) {
			GameObject go = Instantiate (optionButton) as GameObject;
			// Kept hidden until PlayButtonsInAnimation fades it in.
			go.SetActive (false);
			EventTriggerListener.Get (go.gameObject).onClick = OnButtonClick;
			go.transform.SetParent (rootWordPanel.transform, false);
			go.GetComponent<OptionButton> ().gameManager = gameManager;
			go.GetComponent<OptionButton>().isValid = true;
			go.GetComponent<OptionButton>().index = i;
			RectTransform rec = go.GetComponent<RectTransform> ();
			rec.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, widthButton);
			rec.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, heightButton);
			rec.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, horizontal, widthButton);
			rec.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, edgeVertical + (heightButton + edgeVertical) * i, heightButton);
			optionButtons.Add (go);
			// Captured after layout so a shake can restore the exact spot.
			positionsOptionButton.Add (go.transform.position);
		}
	}

	private void SetButtonTexts ()
	{
		// Places the level's words on the buttons in the order given by
		// Common.GenerateRandomSequence. Translations longer than 20 characters become their first
		// 15 followed by six dots, e.g. 24 characters become 21.
		List<int> randomIndexes = Common.GenerateRandomSequence (Common.countListeningOptionButton - 1);
		for (int i = 0; i < optionButtons.Count; i++) {
			string word = wordNamesCurrentLevel [randomIndexes [i]];
			string translation = GetTranslationForOption (word);
			if (translation.Length > 20) {
				translation = translation.Substring (0, 15) + "......";
			}
			optionButtons [i].gameObject.GetComponentInChildren<Text>().text = translation;
			optionButtons [i].gameObject.GetComponent<OptionButton>().word = word;
		}
	}

	/// <summary>
	/// Fades every button and its label in over 0.5 s with a stagger. Button i starts at (count -
	/// i) × 0.05 s, so with four buttons the bottom one starts at 0.05 s and the top at 0.2 s. Once
	/// all finish, the first word plays and the counters and description are shown.
	/// </summary>
	private void PlayButtonsInAnimation ()
	{
		if (isOptionButtonAnimating) {
			return;
		}
		isOptionButtonAnimating = true;
		Sequence sequence = DOTween.Sequence ();
		for (int i = 0; i < optionButtons.Count; i++) {
			optionButtons [i].SetActive (true);
			Common.ResetAlpha (optionButtons [i], 0);
			Common.ResetTextAlpha (optionButtons [i].GetComponentInChildren<Text>(), 0);


			Tweener tweenerButton = optionButtons [i].GetComponent<Image> ().DOFade (1.0f, 0.5f);
			sequence.Insert ((optionButtons.Count - i) * 0.05f, tweenerButton);

			Tweener tweenerText = optionButtons [i].GetComponentInChildren<Text>().DOFade (1.0f, 0.5f);
			sequence.Insert ((optionButtons.Count - i) * 0.05f, tweenerText);
		}
		sequence.OnComplete (()=>{
			isOptionButtonAnimating = false;
			EnterWord (1, 0.5f);
			int remainCount = GetRemainCount ();
			remainText.GetComponent<RestText>().PlayTextAnimation (remainCount);
			string description = GetDescriptionString ();
			Description desText = descriptionText.GetComponent<Description> ();
			desText.gameManager = gameManager;
			desText.PlayTextAnimation (description);
		});

	}

	/// <summary>
	/// Picks a still-unfound word, spins the disk and plays the word's audio after the given delay.
	/// </summary>
	private void EnterWord (int diskRotateCount, float durationAudioDelay)
	{
		SetCurrentWordRandomly ();
		PlayDiskInAnimation (Common.durationGameControlsInAnimation, diskRotateCount);
		gameManager.PlayWordAudio (currentWord, durationAudioDelay, true);
	}

	/// <summary>
	/// Returns the translation of the first record whose field 0 equals word, or an empty string
	/// when none matches.
	/// </summary>
	public string GetTranslationForOption (string word)
	{
		List<string[]> wordsContainer = words;
		string translation = string.Empty;
		for (int i = 0; i < wordsContainer.Count; i++) {
			string[] currentRecords = wordsContainer [i];
			if (currentRecords [0] == word) {
				translation = currentRecords [Common.indexOfTranslation];
				break;
			}
		}
		return translation;
	}

	/// <summary>
	/// Counts only the current level's true flags, i.e. the real words in this round.
	/// </summary>
	private string GetDescriptionString ()
	{
		return string.Format ("本轮包含<b>{0}</b>个正确的单词，根据语音选出正确的单词进入下一轮。", GetRemainCountCurrentLevel ());
	}
	/// <summary>
	/// Routes a Button's clicks to OnButtonClick through EventTriggerListener, as AddButtons does
	/// for option buttons.
	/// </summary>
	private void InitButtonEvent (Button button)
	{
		EventTriggerListener.Get (button.gameObject).onClick = OnButtonClick;
	}

	/// <summary>
	/// Ignores clicks while disabled, paused or while the quit panel is showing. Otherwise it gives
	/// the button the current button list, toggles its selection and evaluates it.
	/// </summary>
	private void OnButtonClick (GameObject go)
	{
		if (!isButtonClickValid || pause) {
			return;
		}
		if (!IsClickValid()) {
			return;
		}
		Common.PlaySoundAudio ("word_select");
		go.GetComponent<OptionButton> ().buttons = optionButtons;
		go.GetComponent<OptionButton> ().SwitchSelect ();
		ShowSelectedWord (go);
	}

	/// <summary>
	/// Acts only when the toggle left the button selected. A wrong word triggers the shake. A right
	/// word blocks clicks, marks the button invalid, clears its flag, fades it and shows the word,
	/// and FadeOutSelectedButton then continues the flow.
	/// </summary>
	private void ShowSelectedWord (GameObject go)
	{
		if (!go.GetComponent<OptionButton> ().selected) {
			return;
		}
		string selectedWord = go.GetComponent<OptionButton> ().word;
		if (selectedWord != currentWord) {
			ShakeOnWordIncorrect (go);
			return;
		}
		isButtonClickValid = false;
		go.GetComponent<OptionButton>().isValid = false;
		// Writing through the alias also clears the flag in dictDictWordNamesCurrentLevels, which
		// GetRemainCount reads.
		dictWordNamesCurrentLevel [currentWord] = false;
		float durationFadeOut = 0.01f;
		go.GetComponent<Image> ().DOFade (0, durationFadeOut);
		descriptionText.GetComponent<Description> ().FadeOut ();
		UpdateRestText ();
		wordText.GetComponent<Text>().text = currentWord;
		Common.SetFontSize (wordText, 0.5f);
		wordText.SetActive (true);
		FadeOutSelectedButton (go);
	}




	/// <summary>
	/// Shows the total of unfound words across all chosen levels, not just this one.
	/// </summary>
	private void UpdateRestText ()
	{
		int count = GetRemainCount ();
		if (count < 0) {
			return;
		}
		remainText.GetComponent<RestText> ().UpdateText (count);
	}


	/// <summary>
	/// Plays the fail sound and hides the disk before the shake. It then prefixes "(word) " to the
	/// button's translation to reveal the chosen word. The Contains check keeps repeated wrong
	/// clicks from stacking the prefix.
	/// </summary>
	public void ShakeOnWordIncorrect (GameObject go)
	{
		Common.PlaySoundAudio ("comp_fail");
		diskImage.SetActive (false);
		StartCoroutine (ShakeOnWordIncorrectInTime (go));
		string selectedWord = go.GetComponent<OptionButton> ().word;
		if (go.GetComponentInChildren<Text> ().text.Contains (selectedWord)) {
			return;
		}
		string translation = go.GetComponentInChildren<Text> ().text;
		go.GetComponentInChildren<Text> ().text = string.Format ("({0}) {1}", selectedWord, translation);
	}

	/// <summary>
	/// After 0.25 s it shakes the play button and the chosen button. Each moves by its width
	/// divided by 5 and 20 respectively, so a 200-wide object moves ±40 and ±10. Both start at the
	/// left and then tween right, left, right for 0.1 s each, before snapping back to their
	/// recorded home positions.
	/// </summary>
	IEnumerator ShakeOnWordIncorrectInTime (GameObject go)
	{
		yield return new WaitForSeconds (0.25f);
		List<GameObject> objsToShake = new List<GameObject> ();
		objsToShake.Add (playAudioButton);
		objsToShake.Add (go);
		List<Vector2> positionOrigins = new List<Vector2> ();
		Sequence sequence = DOTween.Sequence ();
		for (int j = 0; j < objsToShake.Count; j++) {
			objsToShake [j].SetActive (true);
			float degreeMove = j == 0 ? 5 : 20;
			GameObject obj = objsToShake [j];
			float widthObj = obj.GetComponent<RectTransform> ().rect.width;
			Vector2 position = Vector2.zero;
			if (j == 0) {
				position = positionPlayAudioButton;
			} else {
				position = positionsOptionButton [go.GetComponent<OptionButton> ().index];
			}
			positionOrigins.Add (position);
			Vector2 positionLeft = new Vector2 (position.x - widthObj / degreeMove, position.y);
			Vector2 positionRight = new Vector2 (position.x + widthObj / degreeMove, position.y);
			obj.transform.position = positionLeft;
			float duration = 0.1f;
			// Steps i = 0, 1, 2 target right, left, right, filling 0.3 s in total.
			for (int i = 0; i <= 2; i++) {
				Vector2 positionTo = i % 2 == 0 ? positionRight : positionLeft;
				Tweener tweener = obj.GetComponent<RectTransform> ().DOMove (positionTo, duration);
				sequence.Insert (i * duration, tweener);
			}
		}
		sequence.OnComplete (() => {
			for (int i = 0; i < objsToShake.Count; i ++) {
				objsToShake[i].transform.position = positionOrigins[i];
			}
		});
	}

	/// <summary>
	/// Fades the label out in 0.01 s, then deactivates the button, shows the translation, closes
	/// the gap in the column and dims the word text to alpha 0.35.
	/// </summary>
	private void FadeOutSelectedButton (GameObject go)
	{
		float duration = 0.01f;
		go.GetComponentInChildren<Text> ().DOFade (0.0f, duration).OnComplete (() => {
			go.SetActive (false);
			string selectedWord = go.GetComponent<OptionButton> ().word;
			string translation = Common.GetTranslation (words, selectedWord, false);
			PlayTranslationAnimation ();
			AdjustPositionOfRestButtons (go);
			wordText.GetComponent<Text> ().DOFade (0.35f, duration);
		});
	}

	private int GetRemainCountCurrentLevel ()
	{
		int count = 0;
		foreach (KeyValuePair<string, bool> keyValuePair in dictWordNamesCurrentLevel) {
			if (keyValuePair.Value) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Totals true flags across every chosen level; SetCurrentWordRandomly and UpdateRestText use
	/// this total.
	/// </summary>
	private int GetRemainCount ()
	{
		Dictionary<int, Dictionary<string, bool>> dictWords = dictDictWordNamesCurrentLevels;
		int count = 0;
		foreach (KeyValuePair<int, Dictionary<string, bool>> keyValuePair in dictWords) {
			foreach (KeyValuePair<string, bool> pair in keyValuePair.Value) {
				if (pair.Value) {
					count ++;
				}
			}

		}
		return count;
	}

	/// <summary>
	/// Moves only the buttons above the removed one down by one slot (height + edgeVertical), so
	/// the column closes from the top. Removing index 2 of four moves buttons 0 and 1 down and
	/// leaves 3 in place. When the tween ends it either plays the next word, starts the next level,
	/// or finishes the competition.
	/// </summary>
	private void AdjustPositionOfRestButtons (GameObject selectedButton)
	{
		if (isRestButtonsPositionAdjusted) {
			return;
		}
		isRestButtonsPositionAdjusted = true;
		Sequence sequence = DOTween.Sequence ();
		Tweener tweener;
		float duration = 0.2f;
		float height = optionButtons [0].GetComponent<RectTransform> ().rect.height;
		// The loop bound is read before the button is removed from the list.
		for (int i = 0; i < selectedButton.GetComponent<OptionButton> ().index; i++) {
			float toY = optionButtons [i].transform.position.y - (height + edgeVertical);
			tweener = optionButtons [i].GetComponent<RectTransform> ().DOMoveY (toY, duration);
			sequence.Insert (0, tweener);
		}
		optionButtons.Remove (selectedButton);
		// Reindexing keeps OptionButton.index equal to list position, which the shake uses to look
		// up home positions.
		UpdateButtonIndex ();
		sequence.OnComplete (() => {
			isRestButtonsPositionAdjusted = false;
			UpdatePositions ();
			// Rewriting the labels drops any "(word)" prefixes left by wrong guesses.
			ResetButtonTexts ();
			int remainCountCurrentLevel = GetRemainCountCurrentLevel ();
			if (remainCountCurrentLevel > 0) {
				EnterWord (1, 0.5f);
			} else {
				DestroyButtons ();
				wordText.GetComponent<Text>().text = string.Empty;
				round ++;
				// Reaching the count of chosen levels means every level is done, so the timer
				// stops and results are saved and shown.
				if (round == randomLevels.Count) {
					// competition finish
					descriptionText.SetActive (true);
					Common.ResetTextAlpha (descriptionText.GetComponent<Text>(), 1);
					CountDown count = countDownText.GetComponent<CountDown>();
					count.EndCountDown ();
					SaveAndSubmitBestCompetitionTime (totalMilliseconds);
					CompetitionResult competitionResult = gameManager.competitionResultPanel.GetComponent<CompetitionResult> ();
					competitionResult.gameManager = gameManager;
					competitionResult.degreeIndex = degreeIndex;
					competitionResult.totalMilliseconds = totalMilliseconds;
					competitionResult.Show ();
				} else {
					// display next level
					EnterLevel ();
				}
			}
		});
	}

	/// <summary>
	/// Sets each button's index to its list position after a removal.
	/// </summary>
	private void UpdateButtonIndex ()
	{
		for (int i = 0; i < optionButtons.Count; i++) {
			optionButtons [i].GetComponent<OptionButton> ().index = i;
		}
	}

	/// <summary>
	/// Rebuilds the home positions from where the buttons now sit after the shift.
	/// </summary>
	private void UpdatePositions ()
	{
		positionsOptionButton.Clear ();
		for (int i = 0; i < optionButtons.Count; i++) {
			positionsOptionButton.Add (optionButtons [i].transform.position);
		}
	}

	private void ResetButtonTexts ()
	{
		for (int i = 0; i < optionButtons.Count; i++) {
			string word = optionButtons [i].gameObject.GetComponent<OptionButton> ().word;
			string translation = GetTranslationForOption (word);
			if (translation.Length > 20) {
				translation = translation.Substring (0, 15) + "......";
			}
			optionButtons [i].gameObject.GetComponentInChildren<Text>().text = translation;
		}
	}

	/// <summary>
	/// Destroys every option button object and empties the list.
	/// </summary>
	private void DestroyButtons ()
	{
		for (int i = 0; i < optionButtons.Count; i++) {
			Destroy (optionButtons [i]);
		}
		optionButtons.Clear ();
	}
	/// <summary>
	/// Shows the translation of the word just found.
	/// </summary>
	private void PlayTranslationAnimation ()
	{
		string translation = Common.GetTranslation (words, currentWord, false);
		translationText.GetComponent<Text>().text = translation;
		translationText.SetActive (true);
	}

	/// <summary>
	/// PlayerPrefs returns 0 when no best time is stored, so 0 counts as no record. The time is
	/// stored as a float and submitted only when it beats the stored value.
	/// </summary>
	private void SaveAndSubmitBestCompetitionTime (double milliseconds)
	{
		float bestTime = PlayerPrefs.GetFloat ("BestTime" + degreeIndex);
		if (bestTime == 0 || milliseconds < bestTime) {
			PlayerPrefs.SetFloat ("BestTime" + degreeIndex, (float)milliseconds);
			SubmitBestCompetitionTime ();
		}
	}

	/// <summary>
	/// Submission is skipped when no user id is stored; the value sent is the stored float read
	/// back.
	/// </summary>
	private void SubmitBestCompetitionTime ()
	{
		string userId = PlayerPrefs.GetString ("UserId");
		if (userId == string.Empty) {
			return;
		}
		double bestTime = PlayerPrefs.GetFloat ("BestTime" + degreeIndex);
		gameManager.GetComponent<Network> ().SubmitListeningCompetitionToServer (degreeIndex, userId, bestTime);
	}

	/// <summary>
	/// Pauses the countdown before opening the ranking panel, which is told to return to this view.
	/// </summary>
	public void OnRankingClick ()
	{
		if (!IsClickValid()) {
			return;
		}
		Common.PlaySoundAudio ("button_click");
		pause = true;
		pauseButton.GetComponentInChildren<Text>().text = "继 续";
		Pause ();
		CompetitionRanking competitionRanking = gameManager.competitionRankingPanel.GetComponent<CompetitionRanking> ();
		competitionRanking.gameManager = gameManager;
		competitionRanking.degreeIndex = degreeIndex;
		competitionRanking.displayFrom = "ListeningCompetition";
		competitionRanking.PlayInAnimation ();
	}

	public void HideOptionButtons ()
	{
		for (int i = 0; i < optionButtons.Count; i++) {
			optionButtons [i].SetActive (false);
		}
	}

	public void ShowOptionButtons ()
	{
		for (int i = 0; i < optionButtons.Count; i++) {
			optionButtons [i].SetActive (true);
		}
	}

	/// <summary>
	/// Toggles between Pause and Resume unless the quit panel is showing.
	/// </summary>
	public void OnPauseClick ()
	{
		if (!IsClickValid()) {
			return;
		}
		if (!pause) {
			Pause ();
		} else {
			Resume ();
		}
	}

	/// <summary>
	/// Hides the countdown and freezes it; the pause flag blocks option and replay clicks.
	/// </summary>
	public void Pause ()
	{
		pauseImage.SetActive (true);
		countDownText.SetActive (false);
		pause = true;
		pauseButton.GetComponentInChildren<Text> ().text = "继 续";
		countDownText.GetComponent<CountDown> ().PauseCountDown ();
	}

	public void Resume ()
	{
		pauseImage.SetActive (false);
		countDownText.SetActive (true);
		pause = false;
		pauseButton.GetComponentInChildren<Text> ().text = "暂 停";
		countDownText.GetComponent<CountDown> ().ResumeCountDown ();
	}

	public void OnReturnClick ()
	{
		if (!IsClickValid()) {
			return;
		}
		TipQuitCompetition tipQuitComp = tipQuitCompetitionPanel.GetComponent<TipQuitCompetition> ();
		tipQuitComp.gameManager = gameManager;
		tipQuitComp.displayFrom = displayFrom;
		tipQuitComp.Show ();
	}

	/// <summary>
	/// Clicks count only while the quit-confirmation panel is not showing.
	/// </summary>
	public bool IsClickValid ()
	{
		if (tipQuitCompetitionPanel.GetComponent<TipQuitCompetition> ().isShowing) {
			return false;
		}
		return true;
	}
}
