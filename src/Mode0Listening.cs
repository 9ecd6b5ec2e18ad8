using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Runs one listening round: the word's audio plays, and the player picks the option button whose
/// translation matches it. A correct pick marks the word answered, moves that button onto the word
/// slot and types out its translation. The buttons below close the gap. When no unanswered words
/// remain, the level counter advances and either the remaining buttons explode or the pass panel
/// opens. The word containers are static, so every instance of this class reads and clears the same
/// lists.
/// </summary>
public class Mode0Listening : Mode, IEventHandler
{
	/// <summary>
	/// Vertical gap between option buttons, set in AddButtons. AdjustPositionOfRestButtons reuses
	/// it to shift a button down by exactly one slot (button height plus this gap).
	/// </summary>
	public float edgeVertical;
	public float heightButton = 0.0f;
	/// <summary>
	/// Holds the typing sequence most recently started by PlayTranslationAndSentencesAnimation.
	/// </summary>
	public Sequence lastTranslationAnimationSequence;
	public Vector2 positionPassText;
	public Vector2 localScalePassText;
	public Vector2 positionNextButton;
	public Vector2 positionWordText;
	public Vector2 localScaleWordText;
	/// <summary>
	/// Set when a tip is confirmed. FadeOutSelectedButton reads it to bump the tip counter, and
	/// InitParams and RestoreParams clear it.
	/// </summary>
	public bool wordTipped;
	public bool isTranslationTiped = false;
	/// <summary>
	/// The flags below are reentry guards. Each animation method returns at once while its flag is
	/// true, and clears the flag in its own completion callback.
	/// </summary>
	public bool isNewScoreAnimationPlaying;
	public bool isRestButtonsPositionAdjusted;
    public bool isWordAnimationPlaying = false;
	public bool isTranslationAnimationPlaying = false;
	public bool isPassPanelInAnimationPlaying = false;
	public bool isWordCrushAnimationPlaying = false;

	// Transform
	Vector2 positionPlayAudioButton;

	/// <summary>
	/// Static backing stores, created lazily by the properties below and shared by all instances of
	/// this class.
	/// </summary>
	static List<string[]> m_Words;
	static List<string> m_WordNames;
	static List<string> m_WordNamesCurrentLevel;
	static List<string> m_AllWordNamesCurrentLevel;
	static List<string> m_WordNamesCurrentLevelPlusX;
	static Dictionary<string, bool> m_DictWordNamesCurrentLevel;
	static List<Vector2> m_PositionsOptionButton;
	static List<GameObject> m_OptionButtons;

	public Mode0Listening()
	{
	}

	public override int modeIndex {
		get {
			// Mode index 100 feeds several derived values: SetNewWords reads newWordsListening[0],
			// GetKey appends "100" to each PlayerPrefs key, and ShowVIPRegister reads degrees[100
			// % 100] = degrees[0].
			return 100;
		}
	}

	public override int idleWordCount {
		get;
		set;
	}

	public override string medalType {
		get {
			return "Copper";
		}
	}

	public override string display {
		get {
			return "Listening";
		}
	}

	/// <summary>
	/// Gate for option clicks. OnPlayAudioClick closes it, OnDiskRotationCompete opens it, and a
	/// correct pick closes it again until the next word's disk finishes.
	/// </summary>
	public virtual bool isButtonClickValid {
		get;
		set;
	}

	public override string currentWord {
		get;
		set;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public override List<string[]> words {
		get {
			// Lazy creation, so callers never see null and the list survives across instances.
			if (m_Words == null) {
				m_Words = new List<string[]>();
			}
			return m_Words;
		}
	}

	public override List<string> wordNames {
		get {
			if (m_WordNames == null) {
				m_WordNames = new List<string>();
			}
			return m_WordNames;
		}
	}

	public override List<string> wordNamesCurrentLevel {
		get {
			if (m_WordNamesCurrentLevel == null) {
				m_WordNamesCurrentLevel = new List<string>();
			}
			return m_WordNamesCurrentLevel;
		}
	}

	public override List<string> allWordNamesCurrentLevel {
		get {
			if (m_AllWordNamesCurrentLevel == null) {
				m_AllWordNamesCurrentLevel = new List<string>();
			}
			return m_AllWordNamesCurrentLevel;
		}
	}

	public override List<string> wordNamesCurrentLevelPlusX {
		get {
			if (m_WordNamesCurrentLevelPlusX == null) {
				m_WordNamesCurrentLevelPlusX = new List<string>();
			}
			return m_WordNamesCurrentLevelPlusX;
		}
	}

	public override Dictionary<string, bool> dictWordNamesCurrentLevel {
		get {
			if (m_DictWordNamesCurrentLevel == null) {
				m_DictWordNamesCurrentLevel = new Dictionary<string, bool>();
			}
			return m_DictWordNamesCurrentLevel;
		}
	}

	public override List<Vector2> positionsOptionButton {
		get {
			if (m_PositionsOptionButton == null) {
				m_PositionsOptionButton = new List<Vector2>();
			}
			return m_PositionsOptionButton;
		}
	}

	public override List<GameObject> optionButtons {
		get {
			if (m_OptionButtons == null) {
				m_OptionButtons = new List<GameObject>();
			}
			return m_OptionButtons;
		}
	}

	/// <summary>
	/// Records in the text asset are separated by '#' and fields by '$'. For example,
	/// "cat$1$...#dog$0$..." gives two string arrays. Trim stops leading or trailing whitespace
	/// from forming a stray empty record. wordNames keeps only words whose level field parses to a
	/// value above zero. int.Parse throws if that field is not numeric. SetNewWords runs last, so
	/// newWords points at this mode's list.
	/// </summary>
	public override void InitWordContainers()
	{
		// Words
		words.Clear();
        string content = (Resources.Load("ProdListening" + Common.GetDegreeName(modeIndex)) as TextAsset).text;
        string[] wordRecords = content.Trim().Split('#');
		foreach (string wordRecord in wordRecords) {
            string[] word = wordRecord.Split('$');
			words.Add(word);
		}
		// WordNames
        string text;
        int level;
        int indexOfWord = Common.indexOfWord;
        int indexOfLevel = Common.indexOfLevel;
        int indexOfFrequent = Common.indexOfFrequent;
		wordNames.Clear();
		for (int i = 0; i < words.Count; i++) {
			text = words[i][indexOfWord];
			level = int.Parse(words[i][indexOfLevel]);
			// Records with level 0 or below stay in words, so they can still serve as distractors
			// or translation lookups, but they never become playable names.
			if (level <= 0) {
				continue;
			}
			wordNames.Add(text);
		}
		SetNewWords();
	}

	/// <summary>
	/// Rebuilds the per-level containers from words using currentLevel. Each level word goes into
	/// both the list and the dictionary with value true, meaning still unanswered. The two
	/// therefore have equal counts, which SetCurrentWordRandomly depends on. Dictionary.Add throws
	/// if one word appears twice at the same level.
	/// </summary>
	public override void InitWordContainersCurrentLevel()
	{
		wordNamesCurrentLevel.Clear();
		allWordNamesCurrentLevel.Clear();
		dictWordNamesCurrentLevel.Clear();
		wordNamesCurrentLevelPlusX.Clear();

        string text;
		int level;
		int frequent;
		var indexOfWord = Common.indexOfWord;
		var indexOfLevel = Common.indexOfLevel;
		var indexOfFrequent = Common.indexOfFrequent;
        var indexOfSplitValid = Common.indexOfSplitValid;

        for (int i = 0; i < words.Count; i++) {
            text = words[i][indexOfWord];
            level = int.Parse(words[i][indexOfLevel]);
            frequent = int.Parse(words[i][indexOfFrequent]);
			if (level == currentLevel) {
                wordNamesCurrentLevel.Add(text);
                dictWordNamesCurrentLevel.Add(text, true);
            }
            // Words from a later level (current plus the configured offset) are collected without
            // duplicates, so InitLayout can download their audio ahead of time.
            if (level == currentLevel + Common.downloadAndioLevelCountPlus) {
                if (!wordNamesCurrentLevelPlusX.Contains(text)) {
                    wordNamesCurrentLevelPlusX.Add(text);
                }
            }
        }

        // The option pool starts with the level's own words and is then topped up with random
        // distinct words from any record. This requires words to hold at least
        // countListeningOptionButton distinct names.
        allWordNamesCurrentLevel.AddRange(wordNamesCurrentLevel);
        while (true) {
            // Stops once Count reaches the button count. With 3 level words and 5 buttons, two
            // random distractors are added. With 7 level words and 5 buttons, none are added and
            // the pool stays at 7.
            if (allWordNamesCurrentLevel.Count > Common.countListeningOptionButton - 1) {
                break;
            }
            int size = Random.Range(0, words.Count);
            string word = words[size][indexOfWord];
            if (!allWordNamesCurrentLevel.Contains(word)) {
                allWordNamesCurrentLevel.Add(word);
            }
        }
	}

	/// <summary>
	/// Linear scan that returns the parsed frequency field of the first matching record, or 0 when
	/// the word is absent.
	/// </summary>
	public override int IsFrequentWord(string word)
	{
		int indexOfWord = Common.indexOfWord;
		int indexOfFrequent = Common.indexOfFrequent;
		for (int i = 0; i < words.Count; i++) {
			if (word == words[i][indexOfWord]) {
				return int.Parse(words[i][indexOfFrequent]);
			}
		}
		return 0;
	}

	int GetTotalLength()
	{
		int totalLength = 0;
		for (int i = 0; i < wordNames.Count; i++) {
			totalLength += wordNames[i].Length;
		}
		return totalLength;
	}

	/// <summary>
	/// True when the serialized in-memory new-words list differs from the string last saved under
	/// this mode's key.
	/// </summary>
	public override bool IsNewWordsUpdated()
	{
		string newWordsString = Common.GetNewWordsString(newWords);
        string newWordsStringSaved = PlayerPrefs.GetString("NewWordsListening" + GetKey());
		return newWordsString != newWordsStringSaved;
	}

	public override void SetNewWords()
	{
        newWords = gameManager.newWordsListening[modeIndex - 100];
	}

	/// <summary>
	/// Uploads the new-words list only for users whose stored type is "VIP" and only when a
	/// listening mode is selected (index not negative). When offline, a red message is shown for 3
	/// seconds instead. The grade variant switches the action name and adds textbook, grade and
	/// term fields. The post passes a null callback, so nothing here reads the server response.
	/// </summary>
	public override void SyncNewWords()
	{
        string userType = PlayerPrefs.GetString("UserType");
        if (userType != "VIP") {
            return;
        }

		if (gameManager.modeListeningIndex < 0) {
			return;
		}
		// Network Reachability
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
			return;
		}

        string wordsString = Common.GetNewWordsString(newWords);
        string uid = PlayerPrefs.GetString("UserId");
		string uri = Common.GetNewWordsSyncUrl();
		string action = "syncnewwordslistening";
		if (hasGrade) {
            action = "syncgradenewwordslistening";
		}
		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid", uid);
		form.AddField("degreeindex", modeIndex.ToString());
		if (hasGrade) {
			form.AddField("textbook", textbook);
			form.AddField("grade", grade);
			form.AddField("term", term);
		}
		form.AddField("newwords", wordsString);
		gameManager.GetComponent<Network>().PostFromWWW(uri, form, null);
	}

	public override void SaveNewWords()
	{
		string wordsString = Common.GetNewWordsString(newWords);
        PlayerPrefs.SetString("NewWordsListening" + GetKey(), wordsString);
	}

	/// <summary>
	/// Captures the base positions first, because the shake animation later restores the audio
	/// button to positionPlayAudioButton. Then it hides controls, removes old buttons and wires the
	/// panel to this mode. The panel starts one full screen width to the left and slides to the
	/// center in 0.3s. Other panels are hidden and the level is built only after the slide ends, so
	/// they remain visible behind it during the motion.
	/// </summary>
	public override void PlayPanelInAnimation()
	{
		gameManager.display = display;
		gameManager.AdjustRecordControlsPosition();
		InitTransforms();
		HideUIControls();
		DestroyButtons();
        gameManager.ShowBannerAd();
		SetNewWordsFlag();

		Listening panel = gameManager.listeningPanel.GetComponent<Listening>();
		panel.Show();
		panel.coinImage.SetActive(false);
		panel.gameManager = gameManager;
        panel.mode = this;
        panel.SetTexts();

		// Screen.width / 2 is integer division. On a 1081-pixel-wide screen the center x is -540,
		// which is a whole screen width left of the final x of 540.
		Vector2 positionOutOfScreen = new Vector2(-Screen.width / 2, Screen.height / 2);
		gameManager.listeningPanel.transform.position = positionOutOfScreen;
		gameManager.listeningPanel
			.GetComponent<RectTransform>()
			.DOMoveX(Screen.width / 2, 0.3f)
			.OnComplete(() => {
				gameManager.levelChoosePanel.SetActive(false);
				gameManager.readingLevelChoosePanel.SetActive(false);
				gameManager.newWordsLevelChoosePanel.SetActive(false);
				gameManager.oralLevelChoosePanel.SetActive(false);
				gameManager.newWordsAddPanel.SetActive(false);
				gameManager.newWordsPanel.SetActive(false);
				gameManager.symbolWordsPanel.SetActive(false);

				gameManager.gamePanel.GetComponent<Game>().Hide();
				gameManager.symbolAccentPanel.GetComponent<SymbolAccent>().Hide();
				gameManager.symbolGamePanel.GetComponent<SymbolGame>().Hide();
				gameManager.oralPanel.GetComponent<Oral>().Hide();
				gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().Hide();
				gameManager.phrasePanel.GetComponent<Phrase>().Hide();
				gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
                gameManager.oralPassPanel.GetComponent<OralPass>().Hide();
				gameManager.readingPanel.GetComponent<Reading>().Hide();

				panel.InitOriginPositionOfAnimateBonusText();
				// InitParams must come before InitLayout, because it rebuilds the level containers
				// that the audio download and SetButtonTexts read.
				InitParams();
				InitLayout();
				PlayLayoutInAnimation();
			});
	}

	/// <summary>
	/// Marks the panel as ordinary listening rather than new-words review. Subclasses can override
	/// this.
	/// </summary>
	protected virtual void SetNewWordsFlag()
	{
        gameManager.listeningPanel.GetComponent<Listening>().isNewWords = false;
	}

	void HideUIControls()
	{
		gameManager.listeningPanel.GetComponent<Listening>().HideUIControls();
	}

	void InitTransforms()
	{
		Listening panel = gameManager.listeningPanel.GetComponent<Listening>();
        positionWordText = panel.wordButton.transform.position;
		localScaleWordText = panel.wordButton.transform.localScale;
        positionPlayAudioButton = panel.playAudioButton.transform.position;
	}

	/// <summary>
	/// Audio for the later level is requested before the current level's audio. Buttons are created
	/// before texts are assigned, because SetButtonTexts writes into optionButtons.
	/// </summary>
	public override void InitLayout()
	{
        gameManager.DownloadWordAudio(wordNamesCurrentLevelPlusX);
        gameManager.DownloadWordAudio(wordNamesCurrentLevel);
		AddButtons();
		SetButtonTexts();
	}

	public override void InitParams()
	{
        InitWordContainersCurrentLevel();
		currentWord = null;
		wordTipped = false;
		isButtonClickValid = false;
		isNewWord = false;
		isNewWordLastWord = false;
		isNoted = false;
		isNotedLastWord = false;
        isTranslationTiped = false;
		isNewScoreAnimationPlaying = false;
		isRestButtonsPositionAdjusted = false;
        isWordAnimationPlaying = false;
		isTranslationAnimationPlaying = false;
		isPassPanelInAnimationPlaying = false;
		isWordCrushAnimationPlaying = false;
	}

	void PlayLayoutInAnimation()
	{
		PlayButtonsInAnimation();
		Listening listeningPanel = gameManager.listeningPanel.GetComponent<Listening>();
		listeningPanel.PlayHeadersInAnimation();
		listeningPanel.PlayCoinAnimation();
	}

	/// <summary>
	/// Lays out the buttons as a centered vertical stack inside rootWordPanel. Example: a 580x800
	/// parent with 4 buttons gives width 400, height 100, side inset 90 and gap (800 - 400) / 5 =
	/// 80, so the top insets are 80, 260, 440 and 620. The height divisor is fixed at 8 whatever
	/// the button count. Buttons start inactive and PlayButtonsInAnimation switches them on.
	/// </summary>
	void AddButtons()
	{
		positionsOptionButton.Clear();
		DestroyButtons();
		Listening panel = gameManager.listeningPanel.GetComponent<Listening>();
		float parentWidth = panel.rootWordPanel.GetComponent<RectTransform>().rect.width;
        float parentHeight = panel.rootWordPanel.GetComponent<RectTransform>().rect.height;
        float buttonWidth = parentWidth / 1.45f;
        float buttonHeight = parentHeight / (4 * 2.0f);
        float horizontalEdge = (parentWidth - buttonWidth) / 2.0f;
        edgeVertical = (parentHeight - buttonHeight * Common.countListeningOptionButton) / (Common.countListeningOptionButton + 1);
        for (int i = 0; i < Common.countListeningOptionButton; i++) {
			GameObject buttonObj = Instantiate<GameObject>(panel.optionButton);
			buttonObj.SetActive(false);
			EventTriggerListener.Get(buttonObj.gameObject).onClick = OnButtonClick;
			// worldPositionStays is false, so the prefab keeps its local layout relative to the
			// new parent instead of preserving its world placement.
			buttonObj.transform.SetParent(panel.rootWordPanel.transform, false);
			buttonObj.GetComponent<OptionButton>().gameManager = gameManager;
			buttonObj.GetComponent<OptionButton>().isValid = true;
			buttonObj.GetComponent<OptionButton>().index = i;
			// SizeDelta
			RectTransform trans = buttonObj.GetComponent<RectTransform>();
			trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
			trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
			// Position
			trans.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, horizontalEdge, buttonWidth);
			trans.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, edgeVertical + (buttonHeight + edgeVertical) * i, buttonHeight);
			// Add
			optionButtons.Add(buttonObj);
			// The world position is read right after positioning and becomes this slot's target
			// for the drop-in tween, the shake origin and the score-text start.
			positionsOptionButton.Add(buttonObj.transform.position);
		}
	}

	/// <summary>
	/// orders supplies indices into allWordNamesCurrentLevel, so the word-to-button assignment is
	/// shuffled. Each button stores its word for comparison with currentWord. Translations longer
	/// than 20 characters become their first 15 characters plus six dots. A 25-character text
	/// therefore shows as 21 characters.
	/// </summary>
	void SetButtonTexts()
	{
		List<int> orders = Common.GenerateRandomSequence(allWordNamesCurrentLevel.Count - 1);
		for (int i = 0; i < optionButtons.Count; i++) {
			string word = allWordNamesCurrentLevel[orders[i]];
			string translation = GetTranslationForOption(word);
            if (translation.Length > 20) {
                translation = translation.Substring(0, 15) + "......";
            }
			optionButtons[i].gameObject.GetComponentInChildren<Text>().text = translation;
			optionButtons[i].gameObject.GetComponent<OptionButton>().word = word;
		}
	}

	/// <summary>
	/// Each button is parked above the screen at its own slot x. Button i starts at y =
	/// Screen.height + h + (spacing + h) * (count - 1 - i). With height 900, spacing 300, h 100 and
	/// 4 buttons, button 0 starts at 2200 and button 3 at 1000. All four 1-second OutQuart tweens
	/// start together at 0.02s, so the buttons land at the same moment. Only after they land do the
	/// remaining panel controls animate in and the first word start.
	/// </summary>
	void PlayButtonsInAnimation()
	{
		float spacingVertical = Screen.height / 3;
        float height = optionButtons[0].GetComponent<RectTransform>().rect.height;
        for (int i = 0; i < optionButtons.Count; i++) {
            optionButtons[i].transform.position = new Vector2(
				positionsOptionButton[i].x, 
				Screen.height + height + (spacingVertical + height) * (optionButtons.Count - 1 - i));
		}
		Sequence seq = DOTween.Sequence();
		for (int i = 0; i < optionButtons.Count; i++) {
			optionButtons[i].SetActive(true);
            Tweener tweener = optionButtons[i].GetComponent<RectTransform>()
                .DOMove(positionsOptionButton[i], 1.0f).SetEase(Ease.OutQuart);
            seq.Insert(0.02f, tweener);
		}
        seq.OnComplete(() => {
			Listening panel = gameManager.listeningPanel.GetComponent<Listening>();
			panel.PlayOperationButtonsInAnimation();
            panel.InitDictPositions();
            panel.InitMorePositions();
            panel.PlayDictionaryButtonInAnimation();
            panel.PlayMoreButtonInAnimation();
            panel.PlayFloatingButtonsInAnimation();
            panel.PlayBottomsInAnimation();
            panel.SetVisibilityOnReadingNewWords();
			// The first word uses three disk rotations and a 1.5s audio delay. Later words use two
			// rotations and 1s (see FadeOutSelectedButton).
			EnterWord(3, 1.5f);
			InitRemainText();
            string descriptionMessage = string.Format("本关包含<b>{0}</b>个正确的单词，根据语音选出正确的单词释义即可过关。", wordNamesCurrentLevel.Count);
            var description = panel.descriptionText.GetComponent<Description>();
            description.gameManager = gameManager;
            description.PlayTextAnimation(descriptionMessage);
		});
	}

	public override void EnterGame(int level)
	{
        currentLevel = level;
		PlayPanelInAnimation();
	}

	protected virtual void InitRemainText()
	{
		Listening panel = gameManager.listeningPanel.GetComponent<Listening>();
        panel.remainText.GetComponent<RestText>().PlayTextAnimation(wordNamesCurrentLevel.Count);
	}

	/// <summary>
	/// Rejection sampling: random indices are drawn until one names a word whose dictionary value
	/// is still true. This relies on the list and the dictionary having the same count. When
	/// nothing remains it returns early and currentWord keeps its previous value.
	/// </summary>
	void SetCurrentWordRandomly()
	{
        if (GetRemainCount() == 0) {
            return;
        }
		while (true) {
            int size = Random.Range(0, dictWordNamesCurrentLevel.Count);
            string wordName = wordNamesCurrentLevel[size];
			if (dictWordNamesCurrentLevel[wordName]) {
				currentWord = wordName;
				return;
			}
		}
	}

	/// <summary>
	/// Counts dictionary entries still true, that is, words not yet answered in this level.
	/// </summary>
	public override int GetRemainCount()
	{
		int remainCount = 0;
		foreach (var item in dictWordNamesCurrentLevel) {
			if (item.Value) {
				remainCount++;
			}
		}
		return remainCount;
	}

    /// <summary>
    /// Refuses to play only when there is no local pronunciation and the device is offline, in
    /// which case it shows a 4-second message. The display check keeps audio from playing once
    /// another panel has taken over.
    /// </summary>
    public override void PlayOptionWordAudio(float duration)
	{
        // Network Reachability
        if (!gameManager.HasPronunciation(currentWord) && Application.internetReachability == NetworkReachability.NotReachable) {
            string message = "播放单词的发音需要连接到网络，\n请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 4.0f);
            return;
        }
		if (gameManager.display == "Listening" || gameManager.display == "ListeningNewWords") {
            gameManager.PlayWordAudio(currentWord, duration, true);
		}
	}

	public override void OnPlayAudioClick()
	{
		isButtonClickValid = false;
	}

	public override void OnDiskRotationCompete()
	{
		isButtonClickValid = true;
	}

	void InitButtonEvent(Button button)
	{
		EventTriggerListener.Get(button.gameObject).onClick = OnButtonClick;
	}

	/// <summary>
	/// Two gates apply: the disk-driven flag and the panel's own click check. The button receives
	/// the current optionButtons list before SwitchSelect, and ShowSelectedWord then acts only if
	/// the button ends up selected.
	/// </summary>
	void OnButtonClick(GameObject go)
	{
        if (!isButtonClickValid) {
            return;
        }
		if (!gameManager.listeningPanel.GetComponent<Listening>().IsClickValid()) {
			return;
		}
		Common.PlaySoundAudio("word_select");
        isPassPanelInAnimationPlaying = false;
		// Set Button
		go.GetComponent<OptionButton>().buttons = optionButtons;
		go.GetComponent<OptionButton>().SwitchSelect();
        ShowSelectedWord(go);
	}

	/// <summary>
	/// A wrong word triggers the shake and the word reveal and returns. A correct word disables
	/// clicks and the button, and marks the word answered before any animation, so later remaining
	/// counts already exclude it. The button image then fades out over 0.5s. When the fade ends,
	/// the button is enlarged 1.5x, optionally awards score, shrinks back while moving onto the
	/// word slot, and finally hands off to FadeOutSelectedButton.
	/// </summary>
	void ShowSelectedWord(GameObject go)
	{
		if (!go.GetComponent<OptionButton>().selected) {
			return;
		}
        string word = go.GetComponent<OptionButton>().word;
        // If word selected is incorrect
        if (word != currentWord) {
            ShakeOnWordIncorrect(go);
            return;
        }
		// If word selected is correct
        isButtonClickValid = false;
        go.GetComponent<OptionButton>().isValid = false;
		UpdateDictWordNames();
		Listening listeningPanel = gameManager.listeningPanel.GetComponent<Listening>();
		listeningPanel.descriptionText.GetComponent<Description>().FadeOut();
		// Fade Out Button
        float duration = 0.5f;
        go.GetComponent<Image>()
			.DOFade(0, duration)
			.OnComplete(() => {
			// Zoom Out Button
                int fastMode = PlayerPrefs.GetInt("FastMode");
			// The scale change comes before the reentry guard, so it applies even when the guard
			// then stops the rest of the callback.
			go.transform.localScale = go.transform.localScale * 1.5f;
			if (isWordAnimationPlaying) {
				return;
			}
			isWordAnimationPlaying = true;
			// Increase Score
			if (!gameManager.scene.Contains("NewWords")) {
				if (FirstAccessLevel()) {
                    string passedWordsStr = PlayerPrefs.GetString("ListeningPassedWords" + GetKey());
					string[] passedWords = passedWordsStr.Split(' ');
					bool contained = Common.IsContained(currentWord, passedWords);
					if (!contained) {
						PlayNewScoreAnimation(go);
					}
				}
			}
			// Move Button To Top
			go.GetComponent<RectTransform>().DOScale(go.transform.localScale / 1.5f, 0.5f);
			go.GetComponent<RectTransform>()
				.DOMove(listeningPanel.wordButton.transform.position, 0.5f)
				.OnComplete(() => {
					isWordAnimationPlaying = false;
					// Update Rest Text
					UpdateRestText();
					// Fade In Word And Translation
					listeningPanel.wordButton.GetComponentInChildren<Text>().text = currentWord;
					Common.ResetTextAlpha(listeningPanel.wordButton.GetComponentInChildren<Text>(), 1);
					// The font size rate shrinks as the word gets longer: "apple" (5 letters)
					// gives 0.5, a 12-letter word 0.35, a 15-letter word 0.25, and 20 or more
					// letters 0.22.
					float fontSizeRate = currentWord.Length < 10 ? 0.5f : (currentWord.Length < 14 ? 0.35f : (currentWord.Length < 20 ? 0.25f : 0.22f));
					Common.SetFontSize(listeningPanel.wordButton, fontSizeRate);
					listeningPanel.wordButton.SetActive(true);

					listeningPanel.wordButton.transform.localScale = localScaleWordText / 2.0f;
					listeningPanel.wordButton.GetComponent<RectTransform>().DOScale(localScaleWordText, 0.5f);
					// Change New Word And Note Image
					listeningPanel.SetNewWordImage();
					listeningPanel.SetNoteImage();
					// Keeps this word's new-word and note states for code that refers to the
					// previous word.
					isNewWordLastWord = isNewWord;
					isNotedLastWord = isNoted;
					FadeOutSelectedButton(go);
				});
		});
	}

	/// <summary>
	/// The ContainsKey check means a currentWord outside this level's dictionary is ignored and
	/// does not throw.
	/// </summary>
	protected virtual void UpdateDictWordNames()
	{
		if (dictWordNamesCurrentLevel.ContainsKey(currentWord)) {
			dictWordNamesCurrentLevel[currentWord] = false;
		}
	}

	protected virtual void UpdateRestText()
	{
		var remainCount = GetRemainCount();
        if (remainCount < 0) {
            return;
        }
		gameManager.listeningPanel.GetComponent<Listening>().remainText.GetComponent<RestText>().UpdateText(remainCount);
	}

	/// <summary>
	/// Prefixes the button text with the word it actually stands for, once. The Contains check
	/// stops repeated wrong clicks from stacking prefixes. For example, "fruit" becomes "(apple)
	/// fruit". ResetButtonTexts later restores the plain translation.
	/// </summary>
	public void ShakeOnWordIncorrect(GameObject go)
	{
		StartCoroutine(ShakeOnWordIncorrectInTime(go));
		// Show Word Text
		string word = go.GetComponent<OptionButton>().word;
		if (go.GetComponentInChildren<Text>().text.Contains(word)) {
			return;
		}
		string transation = go.GetComponentInChildren<Text>().text;
		go.GetComponentInChildren<Text>().text = string.Format("({0}) {1}", word, transation);
	}

	/// <summary>
	/// After 0.25s, the audio button and the wrongly chosen button each start at their left offset
	/// and get seven 0.1s moves alternating right and left, lasting 0.7s in total. The amplitude is
	/// width/5 for the audio button and width/20 for the option button, so both move ±20 for widths
	/// of 100 and 400. Origins come from the saved slot positions, not the current ones, so the
	/// final reset lands on the slot even if a shake was already running.
	/// </summary>
	IEnumerator ShakeOnWordIncorrectInTime(GameObject go)
	{
        yield return new WaitForSeconds(0.25f);
		List<GameObject> objsToShake = new List<GameObject>();
		objsToShake.Add(gameManager.listeningPanel.GetComponent<Listening>().playAudioButton);
		objsToShake.Add(go);
		List<Vector2> positionOrigins = new List<Vector2>();
		Sequence seq = DOTween.Sequence();
		for (int i = 0; i < objsToShake.Count; i++) {
			objsToShake[i].SetActive(true);
			float ratio = i == 0 ? 5 : 20;
			var obj = objsToShake[i];
			float widthObj = obj.GetComponent<RectTransform>().rect.width;
			Vector2 position = i == 0 ? positionPlayAudioButton : positionsOptionButton[go.GetComponent<OptionButton>().index];
			positionOrigins.Add(position);
			Vector2 positionLeft = new Vector2(position.x - widthObj / ratio, position.y);
			Vector2 positionRight = new Vector2(position.x + widthObj / ratio, position.y);
			obj.transform.position = positionLeft;
			float duration = 0.1f;
			for (int j = 0; j <= 6; j++) {
				Vector2 positionTo = (j % 2 == 0) ? positionRight : positionLeft;
                Tweener tweener = obj.GetComponent<RectTransform>()
                    .DOMove(positionTo, duration);
                seq.Insert((j) * duration, tweener);
			}
		}
		seq.OnComplete(() => {
			for (int i = 0; i < objsToShake.Count; i++) {
				objsToShake[i].transform.position = positionOrigins[i];
			}
		});
	}

	/// <summary>
	/// Fast mode (value 1) shortens every step. The text fades, then the button is hidden, its
	/// translation is typed, the buttons below close the gap, and explosion effects play unless
	/// fast mode is on. The word text then dims to 0.1. After that, either the next word starts or
	/// the level is finished. The level-end branch sets isFirstPass before currentLevel is
	/// incremented, because FirstAccessLevel compares currentLevel with the saved maximum.
	/// </summary>
	void FadeOutSelectedButton(GameObject go)
	{
        int fastMode = PlayerPrefs.GetInt("FastMode");
        float duration = fastMode == 1 ? 0.25f : 0.5f;
		Listening listeningPanel = gameManager.listeningPanel.GetComponent<Listening>();
		go.GetComponentInChildren<Text>()
			.DOFade(0, duration)
			.OnComplete(() => {
			// Disable Selected Button
				go.SetActive(false);
			// Play Pentagram Animation And Letter FlyIn Animation
				string word = go.GetComponent<OptionButton>().word;
                string translation = GetTranslation(word, false);
				PlayTranslationAndSentencesAnimation(word, translation);
				AdjustPositionOfRestButtons(go);
                if (fastMode == 0) {
                    string audio = "word_explosion1";
                    PlayPentagramAnimation(go, 20, audio, null);
                    PlayLetterAnimation(go, null, true);
                }
				if (wordTipped) {
					// This counter key has no mode suffix, so it is shared by every listening
					// mode.
					int total = PlayerPrefs.GetInt("ListeningTipCount");
					PlayerPrefs.SetInt("ListeningTipCount", total + 1);
				}
				// Fade Out Word And Translation
                duration = fastMode == 1 ? 1.0f : 1.5f;
                listeningPanel.wordButton.GetComponentInChildren<Text>()
					.DOFade(0.1f, duration)
					.OnComplete(() => {
                    // SavePassedMaxLevel writes only when the current level is at or beyond the
                    // saved maximum. After the increment below, it saves the newly reached level.
                    SavePassedMaxLevel();
					int remainCount = GetRemainCount();
                    if (remainCount > 0) {
						EnterWord(2, 1.0f);
					} else {
                        // Next Level
                        isFirstPass = FirstAccessLevel();
                        currentLevel++;
						SavePassedMaxLevel();
                        if (fastMode == 1) {
                            DestroyButtons();
                            PlayPassPanelInAnimation();
                        } else {
                            // Word Crush Animation
						    PlayRemainWordsCrushAnimation();
                        }
					}
				});
		});
	}

	/// <summary>
	/// Picks the next unanswered word, spins the disk (which in turn re-enables clicks) and plays
	/// the word with the given delay.
	/// </summary>
	void EnterWord(int diskRotateCount, float durationAudioDelay) {
			SetCurrentWordRandomly();
			Listening panel = gameManager.listeningPanel.GetComponent<Listening>();
            panel.PlayDiskInAnimation(Common.durationGameControlsInAnimation, diskRotateCount);
			// Play Listening Audio
			PlayOptionWordAudio(durationAudioDelay);
	}

	/// <summary>
	/// Only the entry matching the selected index does any work. Every button above it (lower
	/// index, so higher on screen) moves down by one slot, height + edgeVertical. For example, with
	/// 4 buttons and a pick at index 2, buttons 0 and 1 drop by 180 in the earlier layout. The
	/// picked button leaves the list and indices are renumbered at once. Positions and texts are
	/// refreshed only after the tweens finish.
	/// </summary>
	void AdjustPositionOfRestButtons(GameObject selectedButton)
	{
		if (isRestButtonsPositionAdjusted) {
            return;
		}
		isRestButtonsPositionAdjusted = true;
		Sequence seq = DOTween.Sequence();
		int fastMode = PlayerPrefs.GetInt("FastMode");
		float duration = fastMode == 0 ? 1.0f : 0.5f;
		for (int i = 0; i < Common.countListeningOptionButton; i++) {
			if (i != selectedButton.GetComponent<OptionButton>().index) {
				continue;
			}
			var height = optionButtons[0].GetComponent<RectTransform>().rect.height;
			for (int j = 0; j < selectedButton.GetComponent<OptionButton>().index; j++) {
				float yTo = optionButtons[j].transform.position.y - (height + edgeVertical);
				var tweener = optionButtons[j].GetComponent<RectTransform>().DOMoveY(yTo, duration);
				seq.Insert(0, tweener);
			}
			optionButtons.Remove(selectedButton);
		}
		// Renumbering right away keeps each OptionButton.index equal to its list position, which
		// the shake and score code use to look up positionsOptionButton.
		UpdateButtonIndex();
        seq.OnComplete(() => {
			isRestButtonsPositionAdjusted = false;
			UpdatePositions();
			ResetButtonTexts();
		});
	}

	void UpdateButtonIndex()
	{
		for (int i = 0; i < optionButtons.Count; i++) {
			optionButtons[i].GetComponent<OptionButton>().index = i;
		}
	}

	/// <summary>
	/// Rebuilds the slot list from the buttons' settled positions, so its indices line up with the
	/// renumbered buttons.
	/// </summary>
	void UpdatePositions()
	{
		positionsOptionButton.Clear();
		for (int i = 0; i < optionButtons.Count; i++) {
			positionsOptionButton.Add(optionButtons[i].transform.position);
		}
	}

	/// <summary>
	/// Rewrites every remaining button's text from its word, which also removes any "(word)"
	/// prefixes left by wrong picks. It uses the same 20/15 truncation as SetButtonTexts.
	/// </summary>
	void ResetButtonTexts()
	{
		for (int i = 0; i < optionButtons.Count; i++) {
			string word = optionButtons[i].gameObject.GetComponent<OptionButton>().word;
			string translation = GetTranslationForOption(word);
			if (translation.Length > 20) {
				translation = translation.Substring(0, 15) + "......";
			}
			optionButtons[i].gameObject.GetComponentInChildren<Text>().text = translation;
		}
	}

	/// <summary>
	/// Score equals word length times the mode's unit, so "apple" with a unit of 2 gives +10. The
	/// text starts at the button's slot at scale 5, then moves to the score label while shrinking
	/// to 1 over 2s, then shrinks to 0 over 0.7s starting at 2s. Only on completion is the score
	/// updated: the label receives the old and new totals so it can animate between them, and the
	/// temporary text is destroyed.
	/// </summary>
	protected virtual void PlayNewScoreAnimation(GameObject selectedButton)
	{
		if (isNewScoreAnimationPlaying) {
			return;
		}
		isNewScoreAnimationPlaying = true;
        Vector2 initialScale = new Vector2(1.0f, 1.0f) * 5.0f;
        Vector2 toPosition;
		Sequence seq = DOTween.Sequence();
		Listening listeningPanel = gameManager.listeningPanel.GetComponent<Listening>();
        int newScore = currentWord.Length * Common.GetListeningNewScoreUnit(modeIndex);
        GameObject newScoreText = Instantiate(listeningPanel.newScoreText);
        newScoreText.transform.SetParent(gameManager.listeningPanel.transform);
        Tweener tweener;
        Vector2 fromPosition = positionsOptionButton[selectedButton.GetComponent<OptionButton>().index];
        newScoreText.transform.position = fromPosition;
        newScoreText.transform.localScale = initialScale;
        newScoreText.GetComponent<Text>().text = "+ " + newScore;
        Common.SetFontSize(newScoreText, 0.8f);

        toPosition = listeningPanel.scoreText.transform.position;
        tweener = newScoreText.GetComponent<RectTransform>()
            .DOMove(toPosition, 2.0f)
            .SetEase(Ease.InOutSine);
        seq.Insert(0f, tweener);

        tweener = newScoreText.GetComponent<RectTransform>()
            .DOScale(1.0f, 2.0f)
            .SetEase(Ease.InOutSine);
        seq.Insert(0f, tweener);

        tweener = newScoreText.GetComponent<RectTransform>()
            .DOScale(0, 0.7f);
        seq.Insert(2.0f, tweener);

        seq.OnComplete(() => {
			isNewScoreAnimationPlaying = false;
			ScoreText scoreTextComponent = listeningPanel.scoreText.GetComponent<ScoreText>();
			scoreTextComponent.lastScore = PlayerPrefs.GetInt("Score");
			gameManager.UpdateScore(newScore, false);
			scoreTextComponent.score = PlayerPrefs.GetInt("Score");
			scoreTextComponent.PlayScoreAnimation();
			Destroy(newScoreText);
		});
	}

	/// <summary>
	/// Skipped when the panel is no longer showing, so nothing explodes after the player has left.
	/// </summary>
	void PlayRemainWordsCrushAnimation()
	{
		if (!gameManager.listeningPanel.GetComponent<Listening>().isShowing) {
			return;
		}
		StartCoroutine(PlayRemainWordsCrushAnimationInTime());
	}

	/// <summary>
	/// Explodes one remaining button every 0.5s. The null check ends the loop early if the buttons
	/// were destroyed meanwhile, since destroyed Unity objects compare equal to null. The pass
	/// panel follows after one further second.
	/// </summary>
	IEnumerator PlayRemainWordsCrushAnimationInTime()
	{
        int count = 0;
		for (int i = 0; i < optionButtons.Count; i++) {
            float duration = 0.5f;
			yield return new WaitForSeconds(duration);
            count++;
			if (optionButtons[i] == null) {
				break;
			}
			optionButtons[i].SetActive(false);
			TweenCallback callback = null;
			string audio = "word_explosion2";
			PlayPentagramAnimation(optionButtons[i], 20, audio, callback);
			PlayLetterAnimation(optionButtons[i], null, false);

		}
		yield return new WaitForSeconds(1.0f);
		PlayPassPanelInAnimation();
	}

	/// <summary>
	/// The vertical scrollbar value 1 puts the scroll view at its top. The text is cleared and then
	/// typed out at 0.015s per character, so 40 characters take 0.6s.
	/// </summary>
	void PlayTranslationAndSentencesAnimation(string word, string translation)
	{
		if (isTranslationAnimationPlaying) {
			return;
		}
		isTranslationAnimationPlaying = true;
		Listening listeningPanel = gameManager.listeningPanel.GetComponent<Listening>();
		listeningPanel.translationScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = 1.0f;
		listeningPanel.translationText.SetActive(true);
		listeningPanel.translationText.GetComponent<Text>().text = string.Empty;
		Sequence seq = DOTween.Sequence();
		lastTranslationAnimationSequence = seq;
		Common.ResetTextAlpha(listeningPanel.translationText.GetComponent<Text>(), 1);

		Tweener tweener = listeningPanel.translationText.GetComponent<Text>()
			.DOText(translation, 0.015f * translation.Length);
		seq.Append(tweener);

		seq.OnComplete(() => {
			Common.ResetTextAlpha(listeningPanel.translationText.GetComponent<Text>(), 1.0f);
			isTranslationAnimationPlaying = false;
		});
	}

	/// <summary>
	/// Spawns 2 * starCount + 1 stars. starCount 20 gives 41 stars, with horizontal offsets from
	/// -20 to 20 times Screen.width / 5 (integer division). Only the last star receives the
	/// callback, so it fires at most once. The sound plays only while a listening display is
	/// active.
	/// </summary>
	void PlayPentagramAnimation(GameObject go, int starCount, string audio, TweenCallback callback)
	{
		if (gameManager.display == "Listening" || gameManager.display == "ListeningNewWords") {
			Common.PlaySoundAudio(audio);
		}
		var pentagram = gameManager.listeningPanel.GetComponent<Listening>().pentagramImage;
		Vector2 fromPosition = go.transform.position;
		var parent = gameManager.listeningPanel.transform;
		float ratioPosition = (Screen.width / 5);
		for (int i = -starCount; i < starCount + 1; i++) {
			GameObject newPentagram = Instantiate(pentagram);
			newPentagram.transform.SetParent(parent);
			newPentagram.SetActive(false);
			newPentagram.transform.position = fromPosition;
			var cb = (i == starCount) ? callback : null;
			newPentagram.GetComponent<Pentagram>().Shoot(ratioPosition * i, cb);
		}
	}

	/// <summary>
	/// english selects the button's English word. Otherwise the button's current label is used.
	/// Each character becomes one shot letter, offset by (i - Length / 2) * Screen.width / 5, so
	/// "apple" gives offsets -2 through 2 around the center. Every letter receives the same
	/// callback.
	/// </summary>
	void PlayLetterAnimation(GameObject go, TweenCallback callback, bool english)
	{
        GameObject letterText = gameManager.listeningPanel.GetComponent<Listening>().letterText;
        string letters = english ? go.GetComponent<OptionButton>().word : go.GetComponentInChildren<Text>().text;
		for (int i = 0; i < letters.Length; i++) {
			GameObject newLetter = Instantiate<GameObject>(letterText);
			newLetter.transform.SetParent(gameManager.listeningPanel.transform);
			newLetter.GetComponent<Text>().text = letters[i].ToString();
            Common.SetFontSize(newLetter, 0.8f);
            var width = go.GetComponent<RectTransform>().rect.width / letters.Length;
            newLetter.transform.position = go.transform.position;
            float ratioPosition = (Screen.width / 5);
            newLetter.GetComponent<LetterText>().Shoot(ratioPosition * (i - letters.Length / 2), callback);
		}
	}

	/// <summary>
	/// Both the star burst and the letters receive the completion callback, which clears the guard
	/// flag.
	/// </summary>
	void PlayWordCrushAnimation()
	{
		Listening listeningPanel = gameManager.listeningPanel.GetComponent<Listening>();
		if (isWordCrushAnimationPlaying) {
			return;
		}
		TweenCallback callback = OnWordCrushAnimationComplete;
		isWordCrushAnimationPlaying = true;
		string audio = "word_explosion1";
		PlayPentagramAnimation(listeningPanel.wordButton, 20, audio, callback);
		PlayLetterAnimation(listeningPanel.wordButton, callback, true);
	}

	void OnWordCrushAnimationComplete()
	{
		isWordCrushAnimationPlaying = false;
	}

	void ShowDictControls()
	{
		gameManager.listeningPanel.GetComponent<Listening>().ShowDictControls();
	}

	void OnRemainWordsCrushAnimationComplete()
	{
	}

	void FadeOutTranslationText()
	{
		// Dims the translation to half opacity over 1.5s.
		gameManager.listeningPanel.GetComponent<Listening>().translationText.GetComponent<Text>().DOFade(0.5f, 1.5f);
	}

	// Determines whether this is first time to enter the level.
	public override bool FirstAccessLevel()
	{
		// Saved maximum defaults to 1, so on a fresh profile level 1 counts as first access.
		int passedMaxLevel = GetSavedPassedMaxLevel();
		return currentLevel == passedMaxLevel;
	}

	/// <summary>
	/// Medals are awarded only on a first pass, and only at four milestones. currentLevel has
	/// already been incremented by then, so +1 means that level was just finished. With 10 frequent
	/// levels and 30 levels in total, the milestones are 6, 11, 21 and 31. Each award also
	/// increments a PlayerPrefs counter named after the medal type.
	/// </summary>
	public override void PlayMedalAnimation()
	{
		if (!isFirstPass) {
			return;
		}
		if (currentLevel == countFrequentLevel / 2 + 1 ||
        currentLevel == countFrequentLevel + 1 ||
            currentLevel == (countLevel + countFrequentLevel) / 2 + 1 ||
            currentLevel == countLevel + 1) {
			Medal panel = gameManager.medalPanel.GetComponent<Medal>();
			panel.gameManager = gameManager;
			panel.medalType = medalType;
			panel.medalMessage = GetMedalMessage();
			panel.PlayInAnimation();
            int medalCount = PlayerPrefs.GetInt(medalType);
            PlayerPrefs.SetInt(medalType, medalCount + 1);
		}
	}

	/// <summary>
	/// The checks run in sequence, so a later matching milestone overwrites an earlier message.
	/// When no milestone matches, the result is empty.
	/// </summary>
	public string GetMedalMessage()
	{
        string modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
		string medal = Common.GetMedalName(medalType);
		string message = string.Empty;
		if (currentLevel == countFrequentLevel / 2 + 1) {
			message = string.Format("已完成一半{0}听力高频单词关卡，恭喜您获得{1}勋章一枚！", modeName, medal);
		}
		if (currentLevel == countFrequentLevel + 1) {
			message = string.Format("已完成全部{0}听力高频单词关卡，恭喜您获得{1}勋章一枚！", modeName, medal);
		}
		if (currentLevel == (countFrequentLevel + countLevel) / 2 + 1) {
			message = string.Format("已完成一半{0}听力非高频单词关卡，恭喜您获得{1}勋章一枚！", modeName, medal);
		}
		if (currentLevel == countLevel + 1) {
			message = string.Format("已完成全部{0}听力单词关卡，恭喜您获得{1}勋章一枚！", modeName, medal);
		}
		return message;
	}

	/// <summary>
	/// Guarded by panel visibility and its own flag. The flag is cleared again by OnButtonClick and
	/// InitParams. The new-words count text is cleared after the spell button fades out, one second
	/// later.
	/// </summary>
	void PlayPassPanelInAnimation()
	{
		if (!gameManager.listeningPanel.GetComponent<Listening>().isShowing) {
			return;
		}
		if (isPassPanelInAnimationPlaying) {
			return;
		}
		isPassPanelInAnimationPlaying = true;
        InitWordPassPanel();
		gameManager.wordPassPanel.GetComponent<WordPass>().PlayInAnimation();
		gameManager.listeningPanel.GetComponent<Listening>().dictButton.GetComponent<Image>().DOFade(0, 1.0f);
		gameManager.listeningPanel.GetComponent<Listening>().moreButton.GetComponent<Image>().DOFade(0, 1.0f);
        gameManager.listeningPanel.GetComponent<Listening>().phonogramSpellButton.GetComponentInChildren<Text>().DOFade(0, 1.0f);
		gameManager.listeningPanel.GetComponent<Listening>().wordSpellButton.GetComponentInChildren<Text>()
			.DOFade(0, 1.0f)
			.OnComplete(() => {
			gameManager.listeningPanel.GetComponent<Listening>().newWordsCountText.GetComponent<Text>().text = string.Empty;
		});
	}

	/// <summary>
	/// Must run before PlayInAnimation so the pass panel knows which mode and manager to call back.
	/// </summary>
	protected virtual void InitWordPassPanel()
	{
        WordPass panel = gameManager.wordPassPanel.GetComponent<WordPass>();
        panel.gameManager = gameManager;
        panel.mode = this;
	}

	/// <summary>
	/// Clears the tip flags when returning from the panel.
	/// </summary>
	protected void RestoreParams()
	{
		isTranslationTiped = false;
		wordTipped = false;
	}

    public override void ShowLevelsCompleteMessage()
    {
        string message = GetLevelsCompleteMessage();
        Listening panel = gameManager.listeningPanel.GetComponent<Listening>();
        panel.descriptionText.GetComponent<Description>().gameManager = gameManager;
        panel.descriptionText.GetComponent<Description>().PlayTextAnimation(message);
        panel.wordButton.GetComponentInChildren<Text>().text = string.Empty;
        panel.translationText.GetComponent<Text>().text = string.Empty;
    }

    /// <summary>
    /// Virtual, so a subclass can word the final completion message differently.
    /// </summary>
    protected virtual string GetLevelsCompleteMessage()
	{
        string modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty);
		string message = string.Format("恭喜您完成所有{0}听力关卡，接下来挑战其他难度的单词吧！", modeName);
		return message;
	}

	/// <summary>
	/// Matches on field 0, returning "phonogram#translation" with full-width comma and semicolon
	/// converted to ASCII. An unknown word yields "#".
	/// </summary>
	public override string GetPhonogramAndTranslation(string word)
	{
		string translation = string.Empty;
		string phonogram = string.Empty;
		foreach (string[] word_ in words) {
			if (word_[0] == word) {
                translation = word_[Common.indexOfTranslation].Replace("，", ",").Replace("；", ";");
				phonogram = word_[Common.indexOfPhonogram];
				break;
			}
		}
		return phonogram + "#" + translation;
	}

	public override string GetPhonogram(string word)
	{
		string phonogram = string.Empty;
		foreach (string[] word_ in words) {
			if (word_[0] == word) {
				phonogram = word_[Common.indexOfPhonogram];
				break;
			}
		}
		return phonogram;
	}

	/// <summary>
	/// Uses the same full-width to ASCII punctuation conversion as the other lookups here.
	/// </summary>
	public override string GetTranslation(string word, bool mark)
	{
        return Common.GetTranslation(words, word, mark).Replace("，", ",").Replace("；", ";");
	}

	/// <summary>
	/// Same lookup as GetTranslationForOption, with a label prefix added. An unknown word leaves
	/// only the prefix.
	/// </summary>
	public string GetTranslationForTip(string word)
	{
		List<string[]> words = this.words;
		string phonogram = string.Empty;
		string translation = string.Empty;
		foreach (string[] word_ in words) {
			if (word_[0] == word) {
                translation = word_[Common.indexOfTranslation].Replace("，", ",").Replace("；", ";");
				break;
			}
		}
		return string.Format("翻译：{0}", translation);
	}

	/// <summary>
	/// Returns an empty string for an unknown word, which then shows as a blank option button.
	/// </summary>
	public string GetTranslationForOption(string word)
	{
		List<string[]> words = this.words;
		string phonogram = string.Empty;
		string translation = string.Empty;
		foreach (string[] word_ in words) {
			if (word_[0] == word) {
                translation = word_[Common.indexOfTranslation].Replace("，", ",").Replace("；", ";");
				break;
			}
		}
		return translation;
	}

	/// <summary>
	/// Extracts runs of CJK Unified Ideographs (U+4E00–U+9FFF) and drops repeated runs. Because the
	/// size check comes before each add, up to five distinct runs are kept. They are joined with a
	/// full-width comma, so runs A, B, A, C become "A，B，C".
	/// </summary>
	string GetFormattedTranslation(string translation)
	{
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[\u4E00-\u9FFF]+");
		var matches = regex.Matches(translation);
        List<string> matchValue = new List<string>();
        var sb = new System.Text.StringBuilder(string.Empty);
		// Remove repeated
		for (int i = 0; i < matches.Count; i++) {
			var match = matches[i];
			if (matchValue.Count > 4) {
				break;
			}
			if (matchValue.Contains(match.Value)) {
				continue;
			}
			matchValue.Add(match.Value);
		}
		for (int i = 0; i < matchValue.Count; i++) {
			sb.Append(matchValue[i]);
			if (i == matchValue.Count - 1) {
				continue;
			}
            sb.Append("，");
		}
		string result = sb.ToString();
		return result.Replace(";", "；\n").Replace("；", "；\n");
	}

	/// <summary>
	/// Returns empty for a null word or one not among the playable names. Otherwise it takes the
	/// raw sentence field and highlights the word inside it.
	/// </summary>
	string GetSentences(string word)
	{
		if (word == null) {
			return string.Empty;
		}
		if (!wordNames.Contains(word)) {
			return string.Empty;
		}
		// Sentences
		string sentences = GetRawSentence(word);
        if (sentences == null) {
            Debug.LogError(string.Format("Sentence of {0} is null", word));
        }
        MarkWordInSentences(word, ref sentences);
		return sentences;
	}

	/// <summary>
	/// Reads field 2 and does not stop at the first hit, so the last matching record wins. The
	/// result is null when there is no match.
	/// </summary>
	string GetRawSentence(string word)
	{
		string sentences = null;
		List<string[]> words = this.words;
		for (int i = 0; i < words.Count; i++) {
			if (words[i][0] == word) {
				sentences = words[i][2];
			}
		}
		return sentences;
	}

	/// <summary>
	/// The word is used as a case-insensitive regex pattern, so regex metacharacters in it act as
	/// pattern syntax. Matches are wrapped from last to first, so each insertion, which lengthens
	/// the string, leaves earlier match indexes valid. In "Apple apple", the match at 6 is wrapped
	/// before the one at 0.
	/// </summary>
	void MarkWordInSentences(string word, ref string sentence)
	{
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(word, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		var matches = regex.Matches(sentence);
        for (int i = matches.Count - 1; i >= 0; i--) {
            var expressions = new System.Text.StringBuilder();
			var match = matches[i];
			expressions.Append("<b><i><color=#ffc700ff>");
			expressions.Append(match.Value);
			expressions.Append("</color></i></b>");
			sentence = sentence.Remove(match.Index, match.Length);
			sentence = sentence.Insert(match.Index, expressions.ToString());
		}
	}

	/// <summary>
	/// Concatenates each part image's chosen fragment. Any empty fragment returns null at once. The
	/// joined string is returned only if it is a known playable word.
	/// </summary>
	string GetCorrectSelectedWord()
	{
        string word;
        var sb = new System.Text.StringBuilder();
		for (int i = 0; i < partWordImages.Count; i++) {
			word = partWordImages[i].gameObject.GetComponent<PartWordImage>().selectedPartWord;
			if (word == string.Empty) {
				return null;
			}
			sb.Append(word);
		}
		string result = sb.ToString();
		if (wordNames.Contains(result)) {
			return result;
		}
		return null;
	}

	/// <summary>
	/// DestroyImmediate removes the objects within the same frame, before AddButtons creates new
	/// ones in the same container.
	/// </summary>
	protected void DestroyButtons()
	{
		for (int i = 0; i < optionButtons.Count; i++) {
			DestroyImmediate(optionButtons[i]);
		}
		optionButtons.Clear();
	}

	public override void ClearContainers()
	{
		words.Clear();
		wordNames.Clear();
		wordNamesCurrentLevel.Clear();
		allWordNamesCurrentLevel.Clear();
        wordNamesCurrentLevelPlusX.Clear();
	}

    /// <summary>
    /// Resets this mode's tip count when the stored date falls on an earlier day than today. It
    /// then opens either the not-enough-score panel or the tip panel, comparing the score against
    /// the absolute tip cost.
    /// </summary>
    public void OnTipClick()
    {
        if (GetRemainCount() == 0) {
            return;
        }
        var date = Common.ParseDateTime("LastListeningTipDate" + GetKey());
        if (date.Date < System.DateTime.Now.Date) {
            PlayerPrefs.SetString("LastListeningTipDate" + GetKey(), System.DateTime.Now.ToString());
            PlayerPrefs.SetInt("ListeningTipCount" + GetKey(), 0);
        }
        int score = PlayerPrefs.GetInt("Score");
        if (score < Mathf.Abs(Common.GetTipCost(modeIndex))) {
            GameObject panel = gameManager.tipPanelScoreNotEnough;
            panel.SetActive(true);
            panel.GetComponent<TipScoreNotEnough>().gameManager = gameManager;
            panel.GetComponent<TipScoreNotEnough>().Show();
        } else {
            GameObject panel = gameManager.tipPanel;
            panel.GetComponent<Tip>().gameManager = gameManager;
            panel.GetComponent<Tip>().mode = this;
            panel.GetComponent<Tip>().Show();
        }
    }

	/// <summary>
	/// The description fades even when the click is then gated off. If MarkTipButton throws, the
	/// method returns, so no cost animation plays and no score is deducted.
	/// </summary>
	public void OnTipConfirmClick()
	{
		gameManager.listeningPanel.GetComponent<Listening>().descriptionText.GetComponent<Description>().FadeOut();
        try {
            if (!isButtonClickValid || !gameManager.listeningPanel.GetComponent<Listening>().IsClickValid()) {
                return;
            }
            wordTipped = true;
            MarkTipButton();
        } catch (System.Exception) {
            return;
        }
        PlayTipCostAnimation();
	}

	/// <summary>
	/// Shows "-cost" flying from the confirm button to the score label over 2s. UpdateScore
	/// receives the negated configured cost, so a positive cost lowers the score while the label
	/// always shows the absolute value.
	/// </summary>
	void PlayTipCostAnimation()
    {
        Sequence seq = DOTween.Sequence();
        GameObject tipCostText = Instantiate<GameObject>(gameManager.listeningPanel.GetComponent<Listening>().newScoreText);
        tipCostText.transform.SetParent(gameManager.listeningPanel.transform);
        Tweener tweener;
        GameObject confirmButton = gameManager.tipPanel.GetComponent<Tip>().confirmButton;
        tipCostText.transform.position = confirmButton.transform.position;
        tipCostText.transform.localScale = confirmButton.transform.localScale * 6f;
        tipCostText.GetComponent<Text>().text = "-" + Mathf.Abs(Common.GetTipCost(modeIndex));
        Common.SetFontSize(tipCostText, 0.5f);

        Vector2 toPosition = gameManager.listeningPanel.GetComponent<Listening>().scoreText.transform.position;
        tweener = tipCostText.GetComponent<RectTransform>()
            .DOMove(toPosition, 2.0f)
            .SetEase(Ease.InOutSine);
        seq.Insert(0f, tweener);

        tweener = tipCostText.GetComponent<RectTransform>()
            .DOScale(1.0f, 2.0f)
            .SetEase(Ease.InOutSine);
        seq.Insert(0f, tweener);

        seq.OnComplete(() => {
			ScoreText scoreTextComponent = gameManager.listeningPanel.GetComponent<Listening>().scoreText.GetComponent<ScoreText>();
			scoreTextComponent.lastScore = PlayerPrefs.GetInt("Score");
			gameManager.UpdateScore(-Common.GetTipCost(modeIndex), false);
			scoreTextComponent.score = PlayerPrefs.GetInt("Score");
			scoreTextComponent.PlayScoreAnimation();
			Destroy(tipCostText);
		});
	}

	/// <summary>
	/// A two-stage tip. If the word slot does not yet show the answer, it is written there at half
	/// opacity. On the next tip the matching option is clicked through OnButtonClick, which still
	/// applies both click gates.
	/// </summary>
	void MarkTipButton()
	{
		var panel = gameManager.listeningPanel.GetComponent<Listening>();
		if (panel.wordButton.GetComponentInChildren<Text>().text != currentWord) {
			panel.wordButton.GetComponentInChildren<Text>().text = currentWord;
			Common.ResetTextAlpha(panel.wordButton.GetComponentInChildren<Text>(), 0.5f);
			panel.wordButton.SetActive(true);
			return;
		}
		for (int i = 0; i < optionButtons.Count; i++) {
			if (optionButtons[i].GetComponent<OptionButton>().word == currentWord) {
				// Simulate A User Selection
				OnButtonClick(optionButtons[i]);
				break;
			}
		}
	}

	/// <summary>
	/// An unset lock level (0) defaults to 8, and graded modes use half of it plus one, so 8
	/// becomes 5. Non-VIP players at or beyond the lock get the register prompt unless countLevel
	/// equals lock - 1. currentLevel - 1 == countLevel means the last level was just passed.
	/// Otherwise the level is rebuilt in the same order as after the panel slides in.
	/// </summary>
	public override void EnterNextLevel()
    {
		int levelLockedFrom = PlayerPrefs.GetInt("LevelLockedFrom");
		if (levelLockedFrom == 0) {
			levelLockedFrom = 8;
		}
        if (hasGrade) {
            levelLockedFrom = levelLockedFrom / 2 + 1;
        }
		if (!Common.IsVIP() && currentLevel >= levelLockedFrom && countLevel != levelLockedFrom - 1) {
			ShowVIPRegister();
			return;
		}
        if (currentLevel - 1 == countLevel) {
            ShowLevelsCompleteMessage();
            return;
        }
        DestroyButtons();
		HideUIControls();
        InitParams();
        InitLayout();
		PlayLayoutInAnimation();
	}

	/// <summary>
	/// The from tag combines the display name with degrees[0], since modeIndex % 100 is 0.
	/// </summary>
	void ShowVIPRegister()
	{
        string type = PlayerPrefs.GetString("UserType");
        string message = "当前用户类型为" + Common.GetUserTypeName(type) + "用户，升级为会员用户可解锁所有关卡。";
		var panel = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
		panel.gameManager = gameManager;
        panel.from = display + "_" + Common.degrees[modeIndex % 100];
		panel.displayFrom = display;
		panel.SetTexts(message, 0.19f);
		panel.PlayInAnimation();
	}

    /// <summary>
    /// Progress is saved before the buttons are destroyed. SavePassedWords reads the answered
    /// entries of this level's dictionary.
    /// </summary>
    public override void ClearOnReturn()
    {
        isButtonClickValid = true;
        gameManager.listeningPanel.GetComponent<Listening>().newWordsCountText.GetComponent<Text>().text = string.Empty;
        gameManager.listeningPanel.GetComponent<Listening>().playAudioButton.SetActive(false);
        RestoreParams();
        SaveLastLevel();
        SavePassedMaxLevel();
        SavePassedWords();
        DestroyButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
    }

    /// <summary>
    /// All PlayerPrefs keys here append "100", keeping this mode's progress apart from other modes.
    /// </summary>
    public override string GetKey()
    {
        return modeIndex.ToString();
    }

    public override void SaveLastLevel()
    {
        PlayerPrefs.SetInt("ListeningLastLevel" + GetKey(), currentLevel);
    }

    /// <summary>
    /// Writes only when the current level is at or beyond the saved maximum. With 5 saved,
    /// replaying level 3 writes nothing.
    /// </summary>
    void SavePassedMaxLevel()
    {
        int passedMaxLevel = GetSavedPassedMaxLevel();
        // Update Only When Passed At First Time
        if (currentLevel < passedMaxLevel) {
            return;
        }
        PlayerPrefs.SetInt("ListeningMaxLevel" + GetKey(), currentLevel);
    }

    /// <summary>
    /// Uses the same frontier guard. It replaces the stored list with this level's answered words,
    /// which ShowSelectedWord later checks to avoid paying twice.
    /// </summary>
    void SavePassedWords()
    {
        int passedMaxLevel = GetSavedPassedMaxLevel();
        // Update Only When Passed At First Time
        if (currentLevel < passedMaxLevel) {
            return;
        }
        string passedWords = GetPassedWords();
        PlayerPrefs.SetString("ListeningPassedWords" + GetKey(), passedWords);
    }

    /// <summary>
    /// Answered words are the false entries. For {a: false, b: true, c: false} the result is "a c",
    /// space-joined and trimmed.
    /// </summary>
    string GetPassedWords()
    {
        var sb = new System.Text.StringBuilder();
        foreach (var item in dictWordNamesCurrentLevel) {
            if (item.Value) {
                continue;
            }
            sb.Append(item.Key);
            sb.Append(" ");
        }
        return sb.ToString().Trim();
    }

    public override int GetSavedPassedMaxLevel()
    {
        // An unset key reads as 0 and is reported as level 1.
        int level = PlayerPrefs.GetInt("ListeningMaxLevel" + GetKey());
        level = (level == 0) ? 1 : level;
        return level;
    }

    public override int GetSavedLastLevel()
    {
        // Same default as the maximum level: an unset value becomes level 1.
        int level = PlayerPrefs.GetInt("ListeningLastLevel" + GetKey());
        level = (level == 0) ? 1 : level;
        return level;
    }
}
