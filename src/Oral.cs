/*
 * Runs the spoken-phrase fill-in game. It loads sentences, translations and level numbers from
 * text resources, blanks chosen words in each sentence of the current level, and builds a grid of
 * word buttons that the player taps in order to fill those blanks. PlayInAnimation slides the
 * panel in, EnterLevel builds the level's data and buttons, and EnterIndex shows one sentence.
 * OnButtonClick and FadeOutSelectedButton then advance wordIndex, then currentIndex, then
 * currentLevel, and finish at the pass panel. Progress, score, notes and tip and share dates are
 * kept in PlayerPrefs, and the flag isButtonClickValid blocks taps while DOTween animations
 * rearrange the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Text.RegularExpressions;

public class Oral : MonoBehaviour
{
	public GameManager gameManager;

	public GameObject scoreText;
	public GameObject meButton;
	public GameObject levelText;
	public GameObject coinImage;
	public GameObject remainText;
	public GameObject tipButton;
	public GameObject newOralsAddButton;
	public GameObject shareButton;
	public GameObject translationScrollView;
	public GameObject translationText;
	public GameObject englishText;
	public GameObject shakeEnglishText;
	public GameObject descriptionText;
	public GameObject rootWordPanel;
	public GameObject returnButton;
	public GameObject oralWordButton;
	public GameObject newScoreText;
	public GameObject animateBonusText;
	public GameObject moreButton;
	public GameObject rankingButton;
	public GameObject readingButton;
	public GameObject storeButton;
	public GameObject competitionButton;
	public GameObject settingsButton;
	public GameObject noteButton;
	public GameObject oralText;
	public GameObject tipText;
	public GameObject recorderButton;
	public GameObject recorderImage;
	public GameObject recordPlayButton;
	/// <summary>
	/// World position of animateBonusText, captured on each entry; PlayBonusAnimation flies the
	/// share bonus from a share button back to this point.
	/// </summary>
	public Vector2 originPositionOfAnimateBonusText;

	public string displayFrom;
	/// <summary>
	/// Level number in use, starting at 1; the current level's sentences are the rows of orals
	/// whose third column parses to this value.
	/// </summary>
	public int currentLevel;
	/// <summary>
	/// Position of the shown sentence within oralEnglishsCurrentLevel and optionWordsCurrentLevel;
	/// it is incremented before the progress saves run.
	/// </summary>
	public int currentIndex;
	/// <summary>
	/// Grid size from InitRowColCount; AddButtons builds countCol columns of countRow buttons each.
	/// </summary>
	public int countRow;
	public int countCol;
	/// <summary>
	/// Vertical gap between button rows computed in AddButtons; AdjustPositionOfRestButtons shifts
	/// buttons down by one button height plus this gap.
	/// </summary>
	public float edgeVertical;
	/// <summary>
	/// Index of the next blank to fill in optionWordsCurrentIndex; once it passes the last index,
	/// the sentence is complete and further taps are ignored.
	/// </summary>
	public int wordIndex;

	/// <summary>
	/// Set when the tip is confirmed for the shown sentence; at sentence end it adds one to the
	/// daily OralTipCount.
	/// </summary>
	public bool indexTipped;
	public bool isNewScoreAnimationPlaying;
	public bool isRestButtonsPositionAdjusted;
	public bool isWordAnimationPlaying;
	public bool isPassPanelInAnimationPlaying;
	/// <summary>
	/// Rest position of englishText, reused by the wrong-word shake as the point the shaken
	/// sentence returns to.
	/// </summary>
	public Vector2 positionEnglishText;
	/// <summary>
	/// The shown sentence with its remaining blanks and with the filled words wrapped in rich-text
	/// tags; every click rebuilds the display from it.
	/// </summary>
	public string englishString;
	public Color textColor = new Color(1f, 0.966f, 0.803f, 1f);

	public bool moreOut;
	public bool isShowing;
	private string display = "Oral";
	private Tweener coinTweener;

	/// <summary>
	/// Matches lowercase words of two or more letters with at most one inner hyphen, so capitalised
	/// words such as a sentence's first word never match; for example "well-known" matches but "I"
	/// and "Hello" do not.
	/// </summary>
	public Regex regex1 = new Regex(@"\b[a-z]+-?[a-z]+\b");
	/// <summary>
	/// Matches any run of letters in either case, including single letters; it is used only for
	/// sentences of two words or fewer.
	/// </summary>
	public Regex regex2 = new Regex(@"\b[a-zA-Z]+\b");

	#region static features

	/// <summary>
	/// Static, so every instance of Oral shares these lists unless a subclass overrides the virtual
	/// properties that expose them.
	/// </summary>
	private static List<string> m_OralEnglishsCurrentLevel;
	private static List<string[]> m_Orals;
	private static List<string> m_OralEnglishs;
	private static List<string> m_OralWords;
	private static List<List<GameObject>> m_Buttons;
	private static List<List<string>> m_OptionWordsCurrentLevel;
	private static List<string> m_RandomWords;
	private static List<string> m_NewOrals;

	#endregion
	#region mutable

	public bool isButtonClickValid = true;
	/// <summary>
	/// Placeholder written into each blank; GetEnglishStringOnClick always fills its first
	/// occurrence, which is why blanks are filled left to right.
	/// </summary>
	public string black = "_____";
	/// <summary>
	/// World positions of the buttons indexed by column and then row, matching the buttons list;
	/// UpdatePositions rebuilds it after the buttons move.
	/// </summary>
	public List<List<Vector2>> positions = new List<List<Vector2>>();
	public List<Vector2> morePositions = new List<Vector2>();

	#endregion

	void Start()
	{
		InitControlsSize();
	}

	void Update()
	{
	}

	#region features

	/// <summary>
	/// The getter returns 299 in this class; the setter stores nothing, so the value only changes
	/// through an override.
	/// </summary>
	public virtual int countLevel
	{
		get {
			return 299;
		}
		set {
		}
	}
	
	/// <summary>
	/// Holds one list of blanked words per sentence of the current level, in the same order as
	/// oralEnglishsCurrentLevel.
	/// </summary>
	public List<List<string>> optionWordsCurrentLevel {
		get {
			if (m_OptionWordsCurrentLevel == null) {
				m_OptionWordsCurrentLevel = new List<List<string>> ();
			}
			return m_OptionWordsCurrentLevel; 
		}
	}

	/// <summary>
	/// Set by SetOptionWordsCurrentIndex to the same list object held in optionWordsCurrentLevel,
	/// so clearing one clears the other.
	/// </summary>
	public List<string> optionWordsCurrentIndex { get; set; }

	public List<string> randomWords {
		get {
			if (m_RandomWords == null) {
				m_RandomWords = new List<string> ();
			}
			return m_RandomWords;
		}
	}

	public virtual List<string> oralEnglishsCurrentLevel {
		get {
			if (m_OralEnglishsCurrentLevel == null) {
				m_OralEnglishsCurrentLevel = new List<string> ();
			}
			return m_OralEnglishsCurrentLevel;
		}
	}

	public virtual List<string[]> orals {
		get {
			if (m_Orals == null) {
				m_Orals = new List<string[]> ();
			}
			return m_Orals;
		}
	}

	public virtual List<string> oralEnglishs {
		get {
			if (m_OralEnglishs == null) {
				m_OralEnglishs = new List<string> ();
			}
			return m_OralEnglishs;
		}
	}

	public virtual List<string> oralWords {
		get {
			if (m_OralWords == null) {
				m_OralWords = new List<string> ();
			}
			return m_OralWords;
		}
	}

	/// <summary>
	/// On first read it takes gameManager.newWordsOral by reference, so edits to the saved-phrase
	/// list made elsewhere are seen here.
	/// </summary>
	public List<string> newOrals {
		get {
			if (m_NewOrals == null) {
				m_NewOrals = gameManager.newWordsOral;
			}
			return m_NewOrals;
		}
		set {
			m_NewOrals = value;
		}
	}

	public virtual List<List<GameObject>> buttons {
		get {
			if (m_Buttons == null) {
				m_Buttons = new List<List<GameObject>> ();
			}
			return m_Buttons;
		}
	}

	/// <summary>
	/// Order matters: element 0 is the more button, the place the others fly out from, and the last
	/// element is the one that fades rather than simply hiding.
	/// </summary>
	public virtual GameObject[] moreControls
	{
		get {
			return new GameObject[] { moreButton, rankingButton, competitionButton, readingButton, storeButton, settingsButton };
		}
	}

	public GameObject[] operationButtons
	{
		get {
			return new GameObject[] { tipButton, newOralsAddButton, shareButton };
		}
	}

	/// <summary>
	/// Compares the serialized saved-phrase list with the copy stored under NewWordsOral;
	/// OnReturnClick saves and syncs only when they differ.
	/// </summary>
	public bool IsNewWordsUpdated()
	{
		string newWordsCurrentString = Common.GetNewWordsString(newOrals);
		string newWordsSavedString = PlayerPrefs.GetString("NewWordsOral");
		return newWordsCurrentString != newWordsSavedString;
	}

	public void SaveNewOrals()
	{
		string newWordsCurrentString = Common.GetNewWordsString(newOrals);
		PlayerPrefs.SetString("NewWordsOral", newWordsCurrentString);
	}

	/// <summary>
	/// Runs only for VIP users and needs network access; when offline it shows a message and posts
	/// nothing, otherwise it posts the serialized list with the user id and the mode index.
	/// </summary>
	public void SyncNewOrals()
	{
		string userType = PlayerPrefs.GetString("UserType");
		if (userType != "VIP") {
			return;
		}

		string newWordsString = Common.GetNewWordsString(newOrals);
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			string message = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3);
			return;
		}

		string userId = PlayerPrefs.GetString("UserId");
		string url = Common.GetNewWordsSyncUrl();
		string action = "syncnewwordsphrase";
		
		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid", userId);
		form.AddField("degreeindex", gameManager.modeIndex.ToString());
		form.AddField("newwords", newWordsString);
		gameManager.GetComponent<Network>().PostFromWWW(url, form, null);
	}

	/// <summary>
	/// Entries in ProdOralEnglish are separated by '#' and their fields by '|', with field 0 the
	/// English sentence, field 1 the translation and field 2 the level; ProdOralWords is a
	/// '|'-separated pool of filler words.
	/// </summary>
	protected virtual void InitContainers()
	{
		orals.Clear();
		oralWords.Clear();

		string strOralWord = (Resources.Load("ProdOralEnglish") as TextAsset).text;
		string[] strOralWords = strOralWord.Trim().Split('#');
		for (int i = 0; i < strOralWords.Length; i++) {
			string[] element = strOralWords [i].Split ('|');
			orals.Add (element);
			oralEnglishs.Add (element [0]);
		}

		strOralWord = (Resources.Load("ProdOralWords") as TextAsset).text;
		strOralWords = strOralWord.Trim().Split('|');
		for (int i = 0; i < strOralWords.Length; i++) {
			oralWords.Add (strOralWords [i]);
		}
	}
	
	/// <summary>
	/// Keeps the sentences whose level column equals currentLevel, in file order; int.Parse throws
	/// if that column is not a number.
	/// </summary>
	protected virtual void InitContainersCurrentLevel()
	{
		oralEnglishsCurrentLevel.Clear();
		for (int i = 0; i < orals.Count; i++) {
			int level = int.Parse(orals[i][2]);
			string oralEnglish = orals[i][0];
			if (level == currentLevel) {
				oralEnglishsCurrentLevel.Add(oralEnglish);
			}
		}
	}

	private void InitNotesCurrentLevel()
	{
		string userId = PlayerPrefs.GetString("UserId");
		if (userId == string.Empty) {
			return;
		}

		for (int i = 0; i < oralEnglishsCurrentLevel.Count; i++) {
			int wordName = oralEnglishs.IndexOf(oralEnglishsCurrentLevel[i]);
			string note = PlayerPrefs.GetString("OralNote" + wordName);
			if (note == string.Empty) {
				string url = Common.GetOralNoteUrl(userId, wordName);
				gameManager.GetComponent<Network>().GetFromWWW(url, wordName.ToString(), InitNote);
			}
		}	
	}

	private void InitNote(WWW www, string wordName)
	{
		string result = www.text.Trim();
		if (result == "norecord") {
			PlayerPrefs.SetString("OralNote" + wordName, result);
			return;
		}
		
		if (result.Contains("{") && result.Contains("}")) {
			result = result.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
			string content = result.Split(':')[1].Replace(@"\n", "\n").Replace(@"\t", "\t");
			PlayerPrefs.SetString("OralNote" + wordName, content);
		}
	}

	/// <summary>
	/// Resets the animation guard flags and the note flags so an interrupted earlier session cannot
	/// leave clicks or animations blocked.
	/// </summary>
	public void InitParams()
	{
		countLevel = 299;
		isButtonClickValid = true;
		isNewScoreAnimationPlaying = false;
		isRestButtonsPositionAdjusted = false;
		isWordAnimationPlaying = false;
		isPassPanelInAnimationPlaying = false;
		isNoted = false;
		isNotedLastWord = false;
	}
	
	private void InitTransforms()
	{
		positionEnglishText = englishText.transform.position;
	}

	public void InitOriginPositionOfAnimateBonusText()
	{
		originPositionOfAnimateBonusText = animateBonusText.transform.position;
	}
	
	/// <summary>
	/// Positions are captured only on the first call, so later calls keep the original layout
	/// instead of positions the menu tweens may have moved.
	/// </summary>
	public void InitMorePositions()
	{
		if (morePositions.Count != 0) {
			return;
		}
		
		for (int i = 0; i < moreControls.Length; i++) {
			morePositions.Add(moreControls[i].transform.position);
		}
	}

	private void SetTexts()
	{
		SetScoreText();
		
		levelText.GetComponent<Text>().text = GetLevelText();
		Common.SetFontSize(levelText, 0.8f);
		
		translationText.SetActive(false);
		englishText.SetActive(false);
		shakeEnglishText.SetActive(false);
	}
	
	/// <summary>
	/// Virtual so subclasses can label their levels differently.
	/// </summary>
	protected virtual string GetLevelText()
	{
		return "口语-" + currentLevel;
	}

	/// <summary>
	/// Reads the score from PlayerPrefs; ScoreText also gets the game manager reference it needs
	/// for its own animation.
	/// </summary>
	public void SetScoreText()
	{
		scoreText.GetComponent<ScoreText>().gameManager = gameManager;
		int score = PlayerPrefs.GetInt("Score");
		scoreText.GetComponent<Text>().text = score.ToString();
		Common.SetFontSize(scoreText, 0.7f);
	}

	/// <summary>
	/// Hides every header, operation and menu control before the panel slides in; the enter
	/// animations reactivate them one group at a time.
	/// </summary>
	public void HideUIControls()
	{
		GameObject[] gameControls = new GameObject[]{ returnButton, meButton, levelText, coinImage, scoreText, remainText, noteButton, recorderButton,  recorderImage, recordPlayButton };
		for (int i = 0; i < gameControls.Length; i++) {
			gameControls[i].SetActive(false);
		}
		
		for (int i = 0; i < operationButtons.Length; i++) {
			operationButtons[i].SetActive(false);
		}
		
		for (int i = 0; i < moreControls.Length; i++) {
			moreControls[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Sizes buttons from screen width; for example a 1080-pixel screen gives a unit of about
	/// 102.9, and the operation buttons become 1.5 units wide and one unit tall.
	/// </summary>
	public void InitControlsSize()
	{
		float unitMore = Screen.width / 10.5f;
		for (int i = 0; i < moreControls.Length; i++) {
			Common.SetControlSize(moreControls[i], unitMore);
		}

		Common.SetControlSize(noteButton, unitMore);
		Common.SetControlSize(meButton, unitMore);
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
		
		for (int i = 0; i < operationButtons.Length; i++) {
			RectTransform rectTransform = operationButtons[i].GetComponent<RectTransform>();
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, unitMore * 1.5f);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, unitMore);
		}	
	}	

	/// <summary>
	/// Each header starts raised by one screen height and drops back to its layout position.
	/// </summary>
	public void PlayHeadersInAnimation()
	{
		SetTexts();
		GameObject[] headers = new GameObject[] { returnButton, meButton, levelText, coinImage, scoreText };

		for (int i = 0; i < headers.Length; i++) {
			headers [i].SetActive(true);

			Vector2 position = headers[i].transform.position;
			headers[i].transform.position = new Vector2(position.x, Screen.height + position.y);
			headers[i].GetComponent<RectTransform>().DOMoveY(position.y, Common.durationGameControlsInAnimation);
		}
	}

	/// <summary>
	/// Kills any earlier rotation first, because the tween loops forever and a second one would
	/// stack on it.
	/// </summary>
	public void PlayCoinAnimation()
	{
		coinImage.SetActive(true);
		Common.SetControlSize(coinImage, Screen.width / 18f);
		if (coinTweener != null) {
			coinTweener.Kill();
		}
		coinTweener = coinImage.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd)
			.SetEase(Ease.Linear).SetLoops(-1);
	}

	/// <summary>
	/// Each button starts with its centre half a width past the right edge, so it slides in from
	/// fully off screen.
	/// </summary>
	public void PlayOperationButtonsInAnimation()
	{
		operationButtons[0].GetComponentInChildren<Text>().text = "提 示";
		operationButtons[1].GetComponentInChildren<Text>().text = "生 句";
		operationButtons[2].GetComponentInChildren<Text>().text = "分 享";
		for (int i = 0; i < operationButtons.Length; i++) {
			GameObject operationButton = operationButtons[i];
			operationButton.SetActive(true);
			Common.SetFontSize(operationButton, 0.5f);
			Vector2 position = operationButton.transform.position;
			float width = operationButton.GetComponent<RectTransform>().rect.width;
			operationButton.transform.position = new Vector2(Screen.width + width / 2, position.y);
			operationButton.GetComponent<RectTransform>().DOMoveX(position.x, Common.durationGameControlsInAnimation);
		}
	}
	
	/// <summary>
	/// Resets the note button to its empty-note sprite and pops it from scale 0 with an overshoot
	/// ease.
	/// </summary>
	public void PlayFloatingButtonsInAnimation()
	{
		Sequence series = DOTween.Sequence();

		noteButton.SetActive(true);
		isNoted = false;
		Common.ResetAlpha(noteButton, Common.transparentAlpha);
		noteButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("note1");
		noteButton.transform.localScale = new Vector2(0, 0);
		Tweener tweener = noteButton.GetComponent<RectTransform>().DOScale(1, Common.durationGameControlsInAnimation).SetEase(Ease.OutBack);
		series.Insert(0, tweener);
	}
	
	/// <summary>
	/// The more button starts half its width left of the screen edge and slides right to its layout
	/// position.
	/// </summary>
	public void PlayMoreButtonInAnimation()
	{
		moreButton.SetActive(true);
		Common.ResetAlpha(moreButton, 1f);
		Vector2 position = moreButton.transform.position;
		float width = moreButton.GetComponent<RectTransform>().rect.width;
		moreButton.transform.position = new Vector2(- width / 2, position.y); 
		moreButton.GetComponent<RectTransform>().DOMoveX(position.x, Common.durationGameControlsInAnimation);
	}

	public void PlayRecordButtonsInAnimation()
	{
	}

	/// <summary>
	/// Layout example: with a panel 700 wide and 3 columns, each button is 200 wide and the gaps
	/// are (700 - 600) / 4 = 25, so column i starts 25 + 225 * i from the left; rows are spaced the
	/// same way from the top using panelHeight / 8.
	/// </summary>
	private void AddButtons()
	{
		ClearButtons();
		positions.Clear();

		float panelWidth = rootWordPanel.GetComponent<RectTransform>().rect.width;
		float panelHeight = rootWordPanel.GetComponent<RectTransform>().rect.height;

		float widthButton = panelWidth / 3.5f;
		float heightButton = panelHeight / 8;
		float distanceHorizontal = (panelWidth - widthButton * countCol) / (countCol + 1);
		edgeVertical = (panelHeight - heightButton * countRow) / (countRow + 1);

		for (int i = 0; i < countCol; i++) {
			List<GameObject> subButtons = new List<GameObject> ();
			List<Vector2> subPositions = new List<Vector2>();
			
			for (int j = 0; j < countRow; j++) {
				GameObject _buttonObject = Instantiate (oralWordButton);
				_buttonObject.SetActive(false);

				// Every button shares OnButtonClick, and the row and column stored on it are what
				// later code uses to find its slot in buttons and positions.
				EventTriggerListener.Get (_buttonObject.gameObject).onClick = OnButtonClick;
				_buttonObject.transform.SetParent (rootWordPanel.transform, false);
				_buttonObject.GetComponent<OralWordButton>().gameManager = gameManager;
				_buttonObject.GetComponent<OralWordButton>().isValid = true;
				_buttonObject.GetComponent<OralWordButton>().row = j;
				_buttonObject.GetComponent<OralWordButton>().col = i;
				subButtons.Add (_buttonObject);
				
				RectTransform buttonTransform = _buttonObject.GetComponent<RectTransform>();
				buttonTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
				buttonTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
				buttonTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, distanceHorizontal + (widthButton + distanceHorizontal) * i, widthButton);
				buttonTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, edgeVertical + (heightButton + edgeVertical) * j, heightButton);

				// The position is read after the insets are set, so it is the final on-screen slot
				// that PlayButtonsInAnimation tweens towards.
				subPositions.Add(_buttonObject.transform.position);
			}

			buttons.Add (subButtons);
			positions.Add(subPositions);
		}	
	}

	#endregion

	#region common

	/// <summary>
	/// gameManager.display takes the runtime type name, so a subclass reports its own name to other
	/// panels.
	/// </summary>
	public void PlayInAnimation()
	{
		gameManager.ShowBannerAd();
		gameManager.display = GetType().Name;

		Show();

		HideUIControls();
		gameManager.AdjustRecordControlsPosition();

		// Places the panel's centre one half-screen left of the screen, so the 0.3-second tween
		// brings it fully on screen.
		Vector2 position = new Vector2(-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = position;

		translationText.GetComponent<Text>().text = string.Empty;
		englishText.GetComponent<Text>().text = string.Empty;
		shakeEnglishText.GetComponent<Text>().text = string.Empty;
		descriptionText.GetComponent<Text>().text = string.Empty;

		// Data and controls are built only after the slide finishes, so the positions captured by
		// InitTransforms and InitMorePositions are the final ones.
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(delegate()
		{
			InitParams();
			InitTransforms();
			InitOriginPositionOfAnimateBonusText();
			InitMorePositions();
			InitContainers();
			EnterLevel();

			if (gameManager.scene == "OralNewWords") {
				newOralsAddButton.SetActive(false);
			}
			else {
				newOralsAddButton.SetActive(true);
			}
		});
	}

	/// <summary>
	/// Order matters: sentences must be filtered before option words are chosen, option words must
	/// exist before the filler pool is built, and the buttons must exist before they receive text
	/// and animate.
	/// </summary>
	private void EnterLevel()
	{
		PlayHeadersInAnimation();
		PlayCoinAnimation();
		PlayOperationButtonsInAnimation();
		PlayMoreButtonInAnimation();
		PlayRecordButtonsInAnimation();
		
		noteButton.SetActive(false);
		currentIndex = 0;
		isNoted = false;
		isNotedLastWord = false;
		// Taps stay blocked until PlayTextsInAnimation completes, which its completion callback
		// signals by setting this flag back to true.
		isButtonClickValid = false;
		
		InitContainersCurrentLevel();
		InitRowColCount();
		InitOptionWordsCurrentLevel();
		InitAllOptionWords();
		AddButtons();
		SetButtonTexts();	
		PlayButtonsInAnimation();
		EnterIndex();
	}
	
	/// <summary>
	/// Resets wordIndex so the new sentence fills from its first blank, and prepares the texts
	/// while they are still hidden.
	/// </summary>
	private void EnterIndex()
	{
		wordIndex = 0;
		ResetScrollPosition();
		SetOptionWordsCurrentIndex();
		SetTranslationText();
		SetEnglishText();
		indexTipped = false;

		// For the first sentence the texts are animated from the completion of
		// PlayButtonsInAnimation instead, after the buttons have landed.
		if (currentIndex != 0) {
			PlayTextsInAnimation();
		}
	}

	/// <summary>
	/// Puts the translation scroll view's scrollbar almost at its maximum value, so each new
	/// translation starts from the same end.
	/// </summary>
	private void ResetScrollPosition()
	{
		float value = 0.999999f;

		translationScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = value;
	}
	
	/// <summary>
	/// Both texts start one half-screen left of the screen and slide back to their layout
	/// positions.
	/// </summary>
	private void PlayTextsInAnimation()
	{
		SetRemainText();

		Sequence series = DOTween.Sequence();

		translationText.SetActive(true);
		Common.ResetTextAlpha(translationText.GetComponent<Text>(), 1f);
		Vector2 positionText = translationText.transform.position;
		translationText.transform.position = new Vector2(- Screen.width / 2, positionText.y);
		Tweener tweener = translationText.GetComponent<RectTransform>().DOMove(positionText, 0.5f).SetEase(Ease.OutSine);
		series.Insert(0, tweener);
		
		positionText = englishText.transform.position;
		englishText.SetActive(true);
		Common.ResetTextAlpha(englishText.GetComponent<Text>(), 1f);
		englishText.transform.position = new Vector2(- Screen.width / 2, positionText.y);
		tweener = englishText.GetComponent<RectTransform>().DOMove(positionText, 0.5f).SetEase(Ease.OutSine);
		// The sentence starts 0.25 seconds after the translation; only when the whole sequence
		// ends are taps accepted again.
		series.Insert(0.25f, tweener).
		OnComplete(delegate() {
			isButtonClickValid = true;
		});
	}

	/// <summary>
	/// Remaining sentences in the level, including the shown one; for example 10 sentences at index
	/// 3 shows 7.
	/// </summary>
	protected virtual void SetRemainText()
	{
		int remain = oralEnglishsCurrentLevel.Count - currentIndex;
		remainText.GetComponent<RestText>().PlayTextAnimation(remain);
	}
	
	/// <summary>
	/// Needs at least one button, since it reads the height of buttons[0][0].
	/// </summary>
	private void PlayButtonsInAnimation()
	{
		float distanceVertical = Screen.height / 3;
		float heightButton = buttons[0][0].GetComponent<RectTransform>().rect.height;
		
		for(int i = 0; i < buttons.Count; i++) {
			List<GameObject> subButtons = buttons[i];
			for (int j = 0; j < subButtons.Count; j++) {
				// Row 0 starts highest: with 3 rows, row 2 starts one button height above the
				// screen top and each row above it starts a further third of a screen height plus
				// one button height higher.
				subButtons[j].transform.position = new Vector2(positions[i][j].x, Screen.height + heightButton + (distanceVertical + heightButton) * (subButtons.Count - 1 - j));
			}
		}
		
		Sequence series = DOTween.Sequence();
		for (int i = 0; i < buttons.Count; i++) {
			List<GameObject> subButtons = buttons[i];
			for (int j = 0; j < subButtons.Count; j++) {
				subButtons[j].SetActive(true);
				Tweener tweener = subButtons[j].GetComponent<RectTransform>().DOMove(positions[i][j], 1f);
				tweener.SetEase(Ease.OutQuart);
				// Every tween starts at the same moment with the same length, so buttons that
				// start higher fall faster and the whole grid lands together.
				series.Insert(0.02f, tweener);
			}
		}
		
		series.OnComplete(delegate()
		{
			PlayFloatingButtonsInAnimation();
			PlayTextsInAnimation();
		});
	}

	#endregion

	#region controls

	private bool isNoted;
	private bool isNotedLastWord;

	/// <summary>
	/// Looks up the saved note of the last completed sentence by its index in oralEnglishs and sets
	/// the note icon; the icon spins before changing only when its state differs from the previous
	/// sentence's, which the caller records in isNotedLastWord right after.
	/// </summary>
	public void SetNoteImage()
	{
		string english = oralText.GetComponent<Text>().text;
		int index = oralEnglishs.IndexOf(english);
		string note = PlayerPrefs.GetString("OralNote" + index);
		if (note != string.Empty && note != "norecord") {
			isNoted = true;
			if (isNotedLastWord) {
				noteButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("note");
			}
			else {
				noteButton.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd)
					.SetEase(Ease.Linear).
				OnComplete(delegate() {
					noteButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("note");
				});
			}
		}
		else {
			isNoted = false;
			if (!isNotedLastWord) {
				noteButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("note1");
			}
			else {
				noteButton.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd)
					.SetEase(Ease.Linear).
					OnComplete(delegate() {
						noteButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("note1");
					});
			}
		}
	}

	#endregion

	#region texts
	/// <summary>
	/// The translation is set while hidden; PlayTextsInAnimation shows it later.
	/// </summary>
	private void SetTranslationText()
	{
		string english = oralEnglishsCurrentLevel[currentIndex];
		string translation = GetTranslation(english);
		translationText.GetComponent<Text>().text = translation;
		Common.SetFontSizeByPixel(translationText, 53);
		translationText.SetActive(false);
	}

	/// <summary>
	/// Linear search on the English column; it returns null when no row matches.
	/// </summary>
	public string GetTranslation(string english)
	{
		for (int i = 0; i < orals.Count; i++) {
			string englishOral = orals[i][0];
			if (englishOral == english) {
				return orals[i][1];
			}
		}
		return null;
	}

	/// <summary>
	/// Blanks each option word in turn; because the option words are in sentence order, each
	/// replacement hits the next matching place.
	/// </summary>
	private void SetEnglishText()
	{
		string english = oralEnglishsCurrentLevel[currentIndex];
		for (int i = 0; i < optionWordsCurrentIndex.Count; i++) {
			string word = optionWordsCurrentIndex[i];
			ReplaceFirstMatchedWord(ref english, word);
		}
		
		englishString = english;
		englishText.GetComponent<Text>().text = english;
		Common.SetFontSizeByPixel(englishText, 55);
		englishText.SetActive(false);
		
		shakeEnglishText.GetComponent<Text>().text = english;
		Common.SetFontSizeByPixel(shakeEnglishText, 55);
		shakeEnglishText.SetActive(false);
	}

	/// <summary>
	/// Replaces the first spot where the word is followed by a space or punctuation mark, trying
	/// the marks in list order; for "How are you?" with "are" it finds " are " and gives "How _____
	/// you?".
	/// </summary>
	private void ReplaceFirstMatchedWord(ref string english, string optionWord)
	{
		string[] puncs = new string[] {" ", ",", ".", "?", "!", ";"};

		string[] words = english.Split(' ');
		// Sentences of more than two words also need a leading space, so a word cannot match the
		// tail of a longer word; two-word sentences skip it, which lets their first word match
		// too.
		string space = words.Length > 2 ? " " : string.Empty;
		for (int i = 0; i < puncs.Length; i++) {
			string wordAndPunc = space + optionWord + puncs[i];
			int index = english.IndexOf(wordAndPunc);
			if (index >= 0) {
				english = english.Remove(index, wordAndPunc.Length);
				string replaced = space + black + puncs[i];
				english = english.Insert(index, replaced);
				break;
			}
		}
	}

	private void SetEnglishText1()
	{
		string english = oralEnglishsCurrentLevel[currentIndex];
		string[] words = english.Split(' ');
		StringBuilder builder = new StringBuilder();

		for (int i = 0; i < words.Length; i++) {
			string wordInSentence = words[i].Replace(".", string.Empty).Replace("?", string.Empty).Replace("!", string.Empty).Trim();
			for (int j = 0; j < optionWordsCurrentIndex.Count; j++) {
				string optionWord = optionWordsCurrentIndex[j];
				if (wordInSentence == optionWord) {
					wordInSentence = black;
				}
			}
			builder.Append(wordInSentence);
		}

		englishText.GetComponent<Text>().text = builder.ToString();
		Common.SetFontSize(englishText, 0.3f);
	}

	/// <summary>
	/// For each sentence, keeps every candidate word when the defined count covers them all;
	/// otherwise it takes a random subset of that size.
	/// </summary>
	private void InitOptionWordsCurrentLevel()
	{
		optionWordsCurrentLevel.Clear();

		for (int i = 0; i < oralEnglishsCurrentLevel.Count; i++) {
			
			List<string> subOptionWordsCurrentLevel = new List<string>();
			List<string> matchedWords = GetMatchedWordsByIndex(i);
			
			int definedOptionWordsCount = GetDefinedOptionWordsCountByIndex(i);
			if (definedOptionWordsCount >= matchedWords.Count) {
				for (int j = 0; j < matchedWords.Count; j++) {
					string option = matchedWords[j];
					subOptionWordsCurrentLevel.Add(option);
				}
			}
			else {
				// The chosen indexes are sorted so the picked words keep the order they have in
				// the sentence, which the left-to-right blank filling relies on.
				List<int> indexs = Common.GenerateRandomNumbers(matchedWords.Count - 1, definedOptionWordsCount);
				indexs.Sort();
				for (int j = 0; j < indexs.Count; j++) {
					string option = matchedWords[indexs[j]];
					subOptionWordsCurrentLevel.Add(option);
				}
			}

			optionWordsCurrentLevel.Add(subOptionWordsCurrentLevel);
		}
	}
	
	/// <summary>
	/// Virtual so subclasses can use their own table of blank counts.
	/// </summary>
	protected virtual int GetDefinedOptionWordsCountByIndex(int index)
	{
		return Common.GetDefinedOptionWordsCountByIndex(currentLevel, index);
	}

	private void SetOptionWordsCurrentIndex()
	{
		optionWordsCurrentIndex = optionWordsCurrentLevel[currentIndex];
	}

	/// <summary>
	/// Builds the candidate words for the sentence at the given index of the current level, in
	/// sentence order.
	/// </summary>
	private List<string> GetMatchedWordsByIndex(int index)
	{
		string english = oralEnglishsCurrentLevel[index];
		// Drops the sentence's last character, which for sentences ending in punctuation is that
		// mark.
		english = english.Substring(0, english.Length - 1);
		string[] words = english.Split(' ');
		
		for (int i = 0; i < words.Length; i++) {
			// Words containing an apostrophe are blanked out and never become candidates, though
			// they still count towards words.Length below.
			if (words[i].Contains("'")) {
				words[i] = string.Empty;
			}
		}
		
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < words.Length; i++) {
			builder.Append(words[i] + " ");
		}
		english = builder.ToString();
		
		List<string> wordsMatched = new List<string>();
		// Longer sentences use the lowercase pattern, so capitalised words are never blanked;
		// sentences of two words or fewer accept any word.
		Regex regex = words.Length > 2 ? regex1 : regex2;
		MatchCollection matches = regex.Matches(english);
		
		for (int i = 0; i < matches.Count; i++) {
			string wordMatched = matches [i].Value.Trim ();
			
			// Sentences of more than four words also skip one-letter words and a first exclusion
			// list; shorter ones check only a second list.
			if (words.Length > 4) {
				if (wordMatched.Length <= 1) {
					continue;
				}
				else if (Common.wordsExcluded1.Contains(wordMatched)) {
					continue;
				}
			}
			else if (Common.wordsExcluded2.Contains(wordMatched)) {
				continue;
			}
			
			wordsMatched.Add(wordMatched);
		}
		
		return wordsMatched;
	}

	/// <summary>
	/// Texts are drawn row by row through a shuffled index sequence: with 2 columns, the button at
	/// column 1, row 2 takes randomWords[indexsRandom[5]]; only the first countRow * countCol
	/// indexes are used.
	/// </summary>
	private void SetButtonTexts()
	{
		List<int> indexsRandom = Common.GenerateRandomSequence(randomWords.Count - 1);
		for(int i = 0; i < buttons.Count; i++) {
			List<GameObject> subButtons = buttons[i];
			for (int j = 0; j < subButtons.Count; j++) {
				subButtons[j].gameObject.GetComponentInChildren<Text>().text = randomWords[indexsRandom[j * countCol + i]];
			}
		}
	}

	/// <summary>
	/// Puts every option word of the level in the pool first, so each needed word is available to
	/// place, then pads with random filler words until the grid is full; padding requires oralWords
	/// to be non-empty.
	/// </summary>
	private void InitAllOptionWords()
	{
		randomWords.Clear();

		int count = countRow * countCol;

		for (int i = 0; i < optionWordsCurrentLevel.Count; i++) {
			randomWords.AddRange(optionWordsCurrentLevel[i]);
		}

		while (true) {
			if (randomWords.Count >= count) {
				break;
			}
			
			int index = UnityEngine.Random.Range(0, oralWords.Count);
			randomWords.Add(oralWords[index]);
		}
	}

	/// <summary>
	/// Fills the first blank in englishString: in bold italics when correct, in red when wrong.
	/// Without a blank it returns the string unchanged.
	/// </summary>
	private string GetEnglishStringOnClick(string selectedWord, bool correct)
	{
		string english = englishString;
		int index = english.IndexOf(black);
		if (index < 0) {
			return english;
		}
		english = english.Remove(index, black.Length);

		if (correct) {
			english = english.Insert(index, "<b><i>" + selectedWord + "</i></b>");
		}
		else {
			english = english.Insert(index, "<color=#ff0000ff>" + selectedWord + "</color>");
		}

		return english;
	}
	#endregion

	#region events

	/// <summary>
	/// Taps are ignored while the pass panel or the share panel is showing.
	/// </summary>
	public bool IsClickValid()
	{
		if (gameManager.oralPassPanel.GetComponent<OralPass>().isShowing ||
		    gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing) {
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Handles a word button tap, whether from the player or from MarkTipButton.
	/// </summary>
	public void OnButtonClick(GameObject go)
	{
		if (!isButtonClickValid) {
			return;
		}

		if (!IsClickValid()) {
			return;
		}
		
		// Every blank of this sentence is filled already.
		if (wordIndex > optionWordsCurrentIndex.Count - 1) {
			return;
		}
		
		Common.PlaySoundAudio("word_select");
		isPassPanelInAnimationPlaying = false;
		// Restores the sentence without any red word left over from an earlier wrong pick.
		englishText.GetComponent<Text> ().text = englishString;
		go.GetComponent<OralWordButton>().buttons = buttons;
		go.GetComponent<OralWordButton>().SwitchSelect();

		string selectedWord = go.GetComponentInChildren<Text> ().text;
		// Words must be picked in blank order; a correct word tapped out of turn counts as wrong.
		if (selectedWord != optionWordsCurrentIndex [wordIndex]) {
			string english = GetEnglishStringOnClick(selectedWord, false);					
			shakeEnglishText.GetComponent<Text>().text = english;
			shakeEnglishText.SetActive(true);
			englishText.SetActive(false);			
			ShakeSelectedButton(go);
			return;
		}
		
		// Taps stay blocked until AdjustPositionOfRestButtons ends in UpdatePositions, so the grid
		// cannot be tapped while it is moving.
		isButtonClickValid = false;
		wordIndex++;
		go.GetComponent<OralWordButton> ().isValid = false;
		englishText.SetActive (true);
		shakeEnglishText.SetActive(false);

		float duration = 0.5f;
		// After the button image fades, fast mode fades the word out right away; otherwise the
		// enlarged button first flies to the sentence.
		go.GetComponent<Image>().DOFade(0, duration).OnComplete(delegate() {
			int fastMode = PlayerPrefs.GetInt("FastMode");
			if (fastMode == 1) {
				FadeOutSelectedButton(go);
				return;
			}

			go.transform.localScale = go.transform.localScale * 1.5f;

			// While another word is flying, this button skips its flight and its fade-out.
			if (isWordAnimationPlaying) {
				return;
			}

			isWordAnimationPlaying = true;

			go.GetComponent<RectTransform>().DOMove (englishText.transform.position, 0.5f).OnComplete (delegate() {
				isWordAnimationPlaying = false;

				FadeOutSelectedButton (go);
			});
		});
	}

	/// <summary>
	/// Fades the button text, then fills the blank, closes the gap in the column, and moves on when
	/// the sentence is complete.
	/// </summary>
	private void FadeOutSelectedButton(GameObject go)
	{
		int fastMode = PlayerPrefs.GetInt("FastMode");
		float duration = fastMode == 1 ? 0.25f : 0.5f;
		go.GetComponentInChildren<Text> ().DOFade (0, duration).OnComplete (delegate() {
			go.SetActive(false);

			string selectedWord = go.GetComponentInChildren<Text>().text;
			// The filled sentence becomes the new englishString, so the next correct word fills
			// the following blank.
			string englishString = GetEnglishStringOnClick(selectedWord, true);
			this.englishString = englishString;
			englishText.GetComponent<Text> ().text = englishString;

			AdjustPositionOfRestButtons (go);

			if (fastMode == 0) {
				string audio = "word_explosion1";
				PlayPentagramAnimation(go, 20, audio, null);
				PlayLetterAnimation(go, null);
			}

			// More blanks remain in this sentence.
			if (wordIndex <= optionWordsCurrentIndex.Count - 1) {
				return;
			}

			// One use of the tip is counted per sentence, however many tips were used in it.
			if (indexTipped) {
				int tipCount = PlayerPrefs.GetInt("OralTipCount");
				PlayerPrefs.SetInt("OralTipCount", tipCount + 1);
			}

			// Score is given only for sentences not completed before, as FirstAccessLevelIndex
			// decides.
			if (FirstAccessLevelIndex()) {
				PlayNewScoreAnimation(go);
			}

			// oralText keeps the completed sentence so OnNoteClick and SetNoteImage know which
			// sentence to use.
			string english = oralEnglishsCurrentLevel[currentIndex];
			UpdateDictOralRemain(english);
			oralText.GetComponent<Text>().text = english;
			SetNoteImage();
			isNotedLastWord = isNoted;

			// Incremented before the saves, so OralMaxIndex stores the number of completed
			// sentences, for example 3 after finishing index 2.
			currentIndex++;

			GameObject _translationText = translationText;
			GameObject _englishText = englishText;
			_translationText.GetComponent<Text>().DOFade(0, 1.5f);
			_englishText.GetComponent<Text>().DOFade(0, 1.5f).OnComplete(delegate() {

				SavePassedMaxLevel();
				SavePassedMaxIndex();

				if (currentIndex <= oralEnglishsCurrentLevel.Count - 1) {
					EnterIndex();
					return;
				}

				// Level end: the next level number is reached here, before the pass panel appears.
				currentLevel++;
				// For example, with a saved max level of 5, finishing level 5 gives 6 > 5, so
				// level 6 is saved and its index progress starts at 0.
				bool isNewMaxLevel = currentLevel > GetSavedPassedMaxLevel();
				SavePassedMaxLevel();

				currentIndex = 0;
				if (isNewMaxLevel) {
					PlayerPrefs.SetInt("OralMaxIndex", 0);
				}

				UpdateRemainTextOnLevelEnd();

				// Fast mode clears the buttons and opens the pass panel without the crush effect.
				if (fastMode == 1) {
					ClearButtons();
					PlayPassPanelInAnimation();
					return;
				}

				PlayRemainWordsCrushAnimation();
			});
		});
	}

	/// <summary>
	/// Virtual hooks for subclasses; this class shows 0 remaining at level end and does nothing per
	/// finished sentence.
	/// </summary>
	protected virtual void UpdateRemainTextOnLevelEnd()
	{
		remainText.GetComponent<RestText>().PlayTextAnimation(0);
	}

	protected virtual void UpdateDictOralRemain(string english)
	{
		
	}

	/// <summary>
	/// Ignored while an earlier score flight is playing, so overlapping calls add no score.
	/// </summary>
	public virtual void PlayNewScoreAnimation(GameObject selectedButton)
	{
		if (isNewScoreAnimationPlaying) {
			return;
		}
		isNewScoreAnimationPlaying = true;

		Vector2 newScoreTextScale = new Vector2(1, 1) * 5f;

		Vector2 positionScoreText;
		Sequence series = DOTween.Sequence();
		Tweener tweener;

		string english = oralEnglishsCurrentLevel[currentIndex];
		// Score is ten points per character of the trimmed sentence; for example "How are you?"
		// has 12 characters and gives 120.
		int newScore = english.Trim().Length * 10;

		GameObject newScoreText = UnityEngine.Object.Instantiate(this.newScoreText);
		newScoreText.transform.SetParent(base.gameObject.transform);

		newScoreText.transform.position = selectedButton.transform.position;
		newScoreText.transform.localScale = newScoreTextScale;
		newScoreText.GetComponent<Text>().text = "+ " + newScore.ToString();
		Common.SetFontSize(newScoreText, 0.8f);

		positionScoreText = scoreText.transform.position;

		tweener = newScoreText.GetComponent<RectTransform>().DOMove(positionScoreText, 2f).SetEase(Ease.InOutSine);
		series.Insert(0, tweener);

		tweener = newScoreText.GetComponent<RectTransform>().DOScale(1, 2f).SetEase(Ease.InOutSine);
		series.Insert(0, tweener);

		// Starts at 2 seconds, just as the flight ends, and shrinks the text away over 0.7
		// seconds.
		tweener = newScoreText.GetComponent<RectTransform>().DOScale(0, 0.7f);
		series.Insert(2, tweener);

		// Reads the score before and after UpdateScore so ScoreText can count from the old value
		// up to the new one.
		series.OnComplete(delegate()
		{
			isNewScoreAnimationPlaying = false;
			
			ScoreText component = scoreText.GetComponent<ScoreText>();
			component.lastScore = PlayerPrefs.GetInt("Score");
			gameManager.UpdateScore(newScore, false);
			component.score = PlayerPrefs.GetInt("Score");
			component.PlayScoreAnimation();
			
			UnityEngine.Object.Destroy(newScoreText);
		});
	}

	/// <summary>
	/// True when playing the highest level reached at or past its saved index; for example with max
	/// level 3 and max index 2, level 3 index 2 is new but index 1 is not.
	/// </summary>
	public bool FirstAccessLevelIndex()
	{
		int maxLevel = GetSavedPassedMaxLevel();
		int maxIndex = GetSavedPassedMaxIndex();
		if (currentLevel == maxLevel && currentIndex >= maxIndex) {
			return true;
		}
		return false;
	}

	public void Hide()
	{
		gameObject.SetActive(false);

		isShowing = false;
	}

	/// <summary>
	/// Records the entry time and score; OnReturnClick uses them for the play-time report and to
	/// decide whether to submit achievements.
	/// </summary>
	public void Show()
	{
		startTime = DateTime.Now;
		scoreIn = PlayerPrefs.GetInt("Score");

		gameObject.SetActive(true);
		isShowing = true;
	}

	/// <summary>
	/// Does nothing once the panel is hidden, so a late level-end callback does not start effects
	/// on a closed screen.
	/// </summary>
	public virtual void PlayRemainWordsCrushAnimation()
	{
		if (!isShowing) {
			return;
		}

		StartCoroutine(PlayRemainWordsCrushAnimationInTime());
	}

	/// <summary>
	/// Explodes the remaining buttons column by column, 0.5 seconds apart, then waits one more
	/// second and opens the pass panel.
	/// </summary>
	protected IEnumerator PlayRemainWordsCrushAnimationInTime()
	{
		int count = 0;

		for (int i = 0; i < buttons.Count; i++) {
			List<GameObject> subButtons = buttons [i];
			if (subButtons == null) {
				continue;
			}
			if (subButtons.Count == 0) {
				continue;
			}
			float duration = 0.5f;
			yield return new WaitForSeconds(duration);
			
			for (int j = 0; j < subButtons.Count; j++) {
				count++;

				if (subButtons [j] == null) {
					break;
				}

				subButtons[j].SetActive(false);
				
				TweenCallback callback = null;
				
				string audio = "word_explosion2";
				// Effects are split by column size with integer division: 3 buttons give 3, so 7
				// stars each, and 11 or more give 0, so one star each.
				int starCount = 10 / subButtons.Count;
				PlayPentagramAnimation(subButtons[j], starCount, audio, callback);
				PlayLetterAnimation(subButtons[j], null);
			}
		}
		
		yield return new WaitForSeconds(1f);
		
		PlayPassPanelInAnimation();
	}

	/// <summary>
	/// The pass panel gets this instance as its oral, so it can call back into it;
	/// isPassPanelInAnimationPlaying, cleared by OnButtonClick, stops a second opening.
	/// </summary>
	public virtual void PlayPassPanelInAnimation()
	{
		if (!isShowing) {
			return;
		}

		if (isPassPanelInAnimationPlaying) {
			return;
		}
		
		isPassPanelInAnimationPlaying = true;
		
		GameObject passPanel = gameManager.oralPassPanel;
		passPanel.GetComponent<OralPass>().gameManager = gameManager;
		passPanel.GetComponent<OralPass>().oral = this;
		passPanel.GetComponent<OralPass>().PlayInAnimation();
	}
	
	/// <summary>
	/// Shows the all-levels-complete message and clears the sentence and translation texts.
	/// </summary>
	public void ShowLevelsCompleteMessage()
	{
		string message = GetLevelsCompleteMessage();
		descriptionText.GetComponent<Description>().gameManager = gameManager;	
		descriptionText.GetComponent<Description>().PlayTextAnimation(message);
		
		englishText.GetComponent<Text>().text = string.Empty;
		shakeEnglishText.GetComponent<Text>().text = string.Empty;

		translationText.GetComponent<Text>().text = string.Empty;
	}
	
	protected virtual string GetLevelsCompleteMessage()
	{
		string message = "恭喜您完成所有口语关卡，接下来挑战其他难度的单词吧！";
		return message;
	}

	/// <summary>
	/// Writes only when the current level is at or above the saved maximum, so replaying an old
	/// level never lowers it.
	/// </summary>
	public virtual void SavePassedMaxLevel()
	{
		int levelSaved = GetSavedPassedMaxLevel();
		if (currentLevel < levelSaved) {
			return;
		}

		PlayerPrefs.SetInt("OralMaxLevel", currentLevel);
	}

	/// <summary>
	/// Saves the index only while on the highest level reached and only when it does not go
	/// backwards.
	/// </summary>
	public virtual void SavePassedMaxIndex()
	{
		int levelSaved = GetSavedPassedMaxLevel();
		if (currentLevel < levelSaved) {
			return;
		}
		
		int indexSaved = GetSavedPassedMaxIndex();
		if (currentIndex < indexSaved) {
			return;
		}

		PlayerPrefs.SetInt("OralMaxIndex", currentIndex);
	}

	/// <summary>
	/// Unset LevelLockedFrom falls back to 8. A non-VIP user at or past that level is sent to the
	/// VIP panel, unless countLevel is exactly one below it.
	/// </summary>
	public virtual void EnterNextLevel()
	{
		string userType = PlayerPrefs.GetString("UserType");
		
		int levelLockedFrom = PlayerPrefs.GetInt("LevelLockedFrom");
		if (levelLockedFrom == 0) {
			levelLockedFrom = 8;
		}
		// For example, with the default of 8, a non-VIP user who has just finished level 7 now has
		// currentLevel 8 and gets the VIP panel.
		if (userType != "VIP" && currentLevel >= levelLockedFrom && countLevel != (levelLockedFrom - 1)) {
			ShowVIPRegister();
			return;
		}
		
		ClearButtons();
		EnterLevel();
	}
	
	private void ShowVIPRegister()
	{
		string userTypeString = PlayerPrefs.GetString("UserType");
		string message = "当前用户类型为" + Common.GetUserTypeName(userTypeString) + "用户，升级为会员用户可解锁所有关卡。";
		
		VIPTipRegister panel = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
		panel.gameManager = gameManager;
		panel.from = display;
		panel.displayFrom = display;
		panel.SetTexts(message, 0.19f);
		panel.PlayInAnimation();			
	}

	/// <summary>
	/// The shake runs only when the button reports itself selected after SwitchSelect.
	/// </summary>
	public void ShakeSelectedButton(GameObject go)
	{
		if (!go.GetComponent<OralWordButton> ().selected) {
			return;
		}

		StartCoroutine(ShakeOnWordIncorrectInTime(go));
	}
	
	/// <summary>
	/// After 0.25 seconds, shakes the red-marked sentence and the tapped button left and right,
	/// then puts both back at their recorded rest positions.
	/// </summary>
	private IEnumerator ShakeOnWordIncorrectInTime(GameObject go)
	{
		yield return new WaitForSeconds(0.25f);
		
		List<GameObject> objsToShake = new List<GameObject>();
		objsToShake.Add(shakeEnglishText);
		objsToShake.Add(go);
		
		List<Vector2> positionOrigins = new List<Vector2>();
		
		Sequence series = DOTween.Sequence();
		
		for (int i = 0; i < objsToShake.Count; i++) {
			
			objsToShake[i].SetActive(true);
			
			// The sentence moves by 1/20 of its width and the button by 1/10 of its width; a
			// 200-wide button swings 20 to each side.
			float ratio = i == 0 ? 20 : 10;
			GameObject obj = objsToShake[i];
			float widthObj = obj.GetComponent<RectTransform>().rect.width;
			
			Vector2 position;
			if (i == 0) {
				position = positionEnglishText;
			}
			else {
				position = positions[go.GetComponent<OralWordButton>().col][go.GetComponent<OralWordButton>().row];
			}

			positionOrigins.Add(position);
			
			Vector2 positionLeft = new Vector2(position.x - widthObj / ratio, position.y);
			Vector2 positionRight = new Vector2(position.x + widthObj / ratio, position.y);
			obj.transform.position = positionLeft;
			
			float duration = 0.1f;
			// Seven 0.1-second moves alternate right and left, so the shake lasts 0.7 seconds.
			for (int j = 0; j <= 6; j++) {
				Vector2 positionTo = j % 2 == 0 ? positionRight : positionLeft;
				Tweener tweener = obj.GetComponent<RectTransform>().DOMove(positionTo, duration);
				series.Insert(j * duration, tweener);
			}	
		}
		
		series.OnComplete(delegate() {
			for (int i = 0; i < objsToShake.Count; i++) {
				objsToShake[i].transform.position = positionOrigins[i];
			}
		});
	}

	/// <summary>
	/// Moves the buttons above the picked one down one slot in its column and removes the picked
	/// one from the list; other columns stay put.
	/// </summary>
	private void AdjustPositionOfRestButtons(GameObject selectedButton)
	{
		if (isRestButtonsPositionAdjusted) {
			return;
		}
		isRestButtonsPositionAdjusted = true;
		
		Sequence series = DOTween.Sequence();

		Tweener tweener;
		int fastMode = PlayerPrefs.GetInt("FastMode");
		float duration = fastMode == 0 ? 1f : 0.5f;
		for (int i = 0; i < countCol; i++) {
			if (i != selectedButton.GetComponent<OralWordButton>().col) {
				continue;
			}
			
			List<GameObject> subButtons = buttons[i];
			float heightButton = subButtons[0].GetComponent<RectTransform>().rect.height;
			for (int j = 0; j < selectedButton.GetComponent<OralWordButton>().row; j++) {
				// Rows count from the top, so lower row numbers sit higher, and screen Y grows
				// upward, so subtracting moves them down.
				float positionY = subButtons[j].transform.position.y - (heightButton + edgeVertical);
				tweener = subButtons[j].GetComponent<RectTransform>().DOMoveY(positionY, duration);
				series.Insert(0, tweener);
			}
			subButtons.Remove(selectedButton);
		}

		UpdateButtonIndex ();
		
		// Clicks are re-enabled only after the move ends and the new positions are recorded.
		series.OnComplete(delegate()
		{
			isRestButtonsPositionAdjusted = false;

			UpdatePositions();
		});
	}

	/// <summary>
	/// Re-numbers row and column from list positions, so row matches the index after a removal.
	/// </summary>
	private void UpdateButtonIndex()
	{
		for (int i = 0; i < buttons.Count; i++) {
			List<GameObject> subButtons = buttons[i];
			for (int j = 0; j < subButtons.Count; j++) {
				subButtons[j].GetComponent<OralWordButton>().col = i;
				subButtons[j].GetComponent<OralWordButton>().row = j;
			}
		}
	}

	/// <summary>
	/// Rebuilds the stored slots from the buttons' current positions; the shake animation uses them
	/// as rest points.
	/// </summary>
	private void UpdatePositions()
	{
		for (int i = 0; i < buttons.Count; i++) {
			positions[i].Clear();
			
			List<GameObject> subButtons = buttons[i];
			for (int j = 0; j < subButtons.Count; j++) {
				positions[i].Add(subButtons[j].transform.position);
			}
		}
		
		isButtonClickValid = true;
	}

	/// <summary>
	/// Spawns 2 * starCount + 1 stars at the button, spread by a fifth of the screen width per
	/// step; only the last star gets the callback. For example, 20 gives 41 stars.
	/// </summary>
	private void PlayPentagramAnimation(GameObject go, int starCount, string audio, TweenCallback callback)
	{
		if (gameManager.display == "Oral" || gameManager.display == "OralNewWords") {
			Common.PlaySoundAudio(audio);
		}

		GameObject pentagramObj = gameManager.gamePanel.GetComponent<Game>().pentagramImage;
		Vector2 positionPentagram = go.transform.position;
		float xAbstract = Screen.width / 5;
		
		for(int i = -starCount; i < starCount + 1; i++) {		
			GameObject pentagram = UnityEngine.Object.Instantiate(pentagramObj);
			pentagram.transform.SetParent(base.gameObject.transform);
			pentagram.SetActive(false);
			pentagram.transform.position = positionPentagram;
			
			TweenCallback _callback = i == starCount ? callback : null;
			pentagram.GetComponent<Pentagram>().Shoot(xAbstract * i, _callback);
		}
	}

	/// <summary>
	/// Spawns one letter per character, spread around the button; the offset uses integer division,
	/// so "apple" gives steps of -2 to 2 fifths of the screen width.
	/// </summary>
	private void PlayLetterAnimation(GameObject go, TweenCallback callback)
	{
		GameObject letterObj = gameManager.gamePanel.GetComponent<Game>().letterText;

		string startStr = go.GetComponentInChildren<Text>().text;
		for (int i = 0; i < startStr.Length; i++) {
			GameObject text = UnityEngine.Object.Instantiate(letterObj);
			text.transform.SetParent(base.gameObject.transform);
			text.GetComponent<Text>().text = startStr[i].ToString();
			Common.SetFontSize(text, 0.8f);

			float widthEach = go.GetComponent<RectTransform>().rect.width / startStr.Length;
			
			text.transform.position = go.transform.position;
			float xAbstract = Screen.width / 5;
			text.GetComponent<LetterText>().Shoot(xAbstract * (i - startStr.Length / 2), callback);
		}
	}

	/// <summary>
	/// Runs only for a level not finished before. With countLevel 299, medals go at level numbers
	/// 100, 200 and 300, that is after finishing levels 99, 199 and 299.
	/// </summary>
	public virtual void PlayMedalAnimation()
	{
		if (!FirstAccessLevelIndex())
		{
			return;
		}
		
		string medalType = string.Empty;
		string medalMessage = string.Empty;

		if (currentLevel == (countLevel / 3 + 1)) {
			medalType = "Copper";
			medalMessage = "已完成三分之一口语关卡，恭喜您获得青铜勋章一枚！";
			ShowMedel(medalType, medalMessage);
		}
		
		if (currentLevel == (countLevel * 2 / 3 + 1)) {
			medalType = "Silver";
			medalMessage = "已完成三分之二口语关卡，恭喜您获得白银勋章一枚！";
			ShowMedel(medalType, medalMessage);
		}
		
		if (currentLevel == (countLevel + 1)) {
			medalType = "Gold";
			medalMessage = "已完成所有口语关卡，恭喜您获得黄金勋章一枚！";
			ShowMedel(medalType, medalMessage);
		}
	}

	/// <summary>
	/// Opens the medal panel and counts the medal under its type name in PlayerPrefs.
	/// </summary>
	private void ShowMedel(string medalType, string medalMessage)
	{
		Medal medalScript = gameManager.medalPanel.GetComponent<Medal>();
		medalScript.gameManager = gameManager;
		medalScript.medalType = medalType;
		medalScript.medalMessage = medalMessage;
		medalScript.PlayInAnimation();
		
		int count = PlayerPrefs.GetInt(medalType);
		PlayerPrefs.SetInt(medalType, count + 1);
	}

	/// <summary>
	/// A missing value reads as 0 and is reported as level 1.
	/// </summary>
	public virtual int GetSavedPassedMaxLevel()
	{
		int maxLevel = PlayerPrefs.GetInt("OralMaxLevel");
		maxLevel = maxLevel == 0 ? 1 : maxLevel;
		return maxLevel;
	}

	public virtual int GetSavedPassedMaxIndex()
	{
		int maxIndex = PlayerPrefs.GetInt("OralMaxIndex");
		return maxIndex;
	}

	public virtual int GetSavedLastLevel()
	{
		int lastLevel = PlayerPrefs.GetInt("OralLastLevel");
		lastLevel = lastLevel == 0 ? 1 : lastLevel;
		return lastLevel;
	}
	
	public virtual void SaveLastLevel()
	{
		PlayerPrefs.SetInt("OralLastLevel", currentLevel);
	}

	/// <summary>
	/// Empties every shared list, including optionWordsCurrentIndex, which shares its list object
	/// with optionWordsCurrentLevel.
	/// </summary>
	public void ClearContainers()
	{
		orals.Clear();
		oralWords.Clear();
		oralEnglishs.Clear();
		oralEnglishsCurrentLevel.Clear();
		optionWordsCurrentLevel.Clear();
		if (optionWordsCurrentIndex != null) {
			optionWordsCurrentIndex.Clear();
		}
	}

	/// <summary>
	/// DestroyImmediate removes the old buttons at once rather than at the end of the frame, before
	/// a new grid may be built in the same frame.
	/// </summary>
	public void ClearButtons()
	{
		for (int i = 0; i < buttons.Count; i++) {
			List<GameObject> subButtons = buttons[i];
			for (int j = 0; j < subButtons.Count; j++) {
				UnityEngine.Object.DestroyImmediate(subButtons[j]);
			}
			subButtons.Clear();
		}
		buttons.Clear();
	}

	/// <summary>
	/// Reads rows from element 0 and columns from element 1 of the level's grid size.
	/// </summary>
	protected virtual void InitRowColCount()
	{
		int[] count = Common.GetOralRowColCount(currentLevel);
		countRow = count[0];
		countCol = count[1];
	}

	/// <summary>
	/// Opens the tip panel, or the not-enough-score panel when the score is below the tip cost's
	/// absolute value; it does nothing once the sentence is filled.
	/// </summary>
	public void OnTipClick()
	{
		if (wordIndex > optionWordsCurrentIndex.Count - 1) {
			return;
		}

		Common.PlaySoundAudio("button_click");

		// The daily tip counter resets when the stored tip date is before today.
		DateTime dateTip = Common.ParseDateTime("LastOralTipDate");
		if (dateTip.Date < DateTime.Now.Date) {
			PlayerPrefs.SetString("LastOralTipDate", DateTime.Now.ToString());
			PlayerPrefs.SetInt("OralTipCount", 0);
		}

		int score = PlayerPrefs.GetInt("Score");
		int tipCount = PlayerPrefs.GetInt("OralTipCount");
		int cost = Common.GetOralTipCost();
		if (score < Mathf.Abs(cost)) {
			GameObject panel = gameManager.tipPanelScoreNotEnough;
			panel.SetActive(true);
			panel.GetComponent<TipScoreNotEnough>().gameManager = gameManager;
			panel.GetComponent<TipScoreNotEnough>().Show();
			return;
		}

		GameObject panel2 = gameManager.tipPanel;
		panel2.GetComponent<Tip>().gameManager = gameManager;
		panel2.GetComponent<Tip>().Show();
	}

	/// <summary>
	/// Marks the sentence as tipped and taps the correct button for the next blank; if any of this
	/// throws, the cost animation and the score deduction are skipped.
	/// </summary>
	public void OnTipConfirmClick()
	{
		try {
			Common.PlaySoundAudio("button_click");
			
			indexTipped = true;

			gameManager.GetComponent<Network> ().SubmitClickStatToServer ("Oral_Tip");
			
			MarkTipButton();
		}
		catch (Exception) {
			return;
		}

		PlayTipCostAnimation();
	}

	/// <summary>
	/// The cost text starts at the tip panel's confirm button at six times its scale, then flies to
	/// the score and shrinks; the score changes only when the flight ends.
	/// </summary>
	private void PlayTipCostAnimation()
	{
		Vector2 positionScoreText;
		Sequence series = DOTween.Sequence();
		Tweener tweener;
		
		GameObject tipCostText = UnityEngine.Object.Instantiate(newScoreText);
		tipCostText.transform.SetParent(base.gameObject.transform);
		GameObject go = gameManager.tipPanel.GetComponent<Tip>().confirmButton;
		tipCostText.transform.position = go.transform.position;
		tipCostText.transform.localScale = go.transform.localScale * 6;
		
		int tipCost = Common.GetOralTipCost();
		tipCostText.GetComponent<Text>().text = "- " + Mathf.Abs(tipCost).ToString();
		Common.SetFontSize(tipCostText, 0.5f);
		
		positionScoreText = scoreText.transform.position;
		
		tweener = tipCostText.GetComponent<RectTransform>().DOMove(positionScoreText, 2f).SetEase(Ease.InOutSine);
		series.Insert(0, tweener);
		
		tweener = tipCostText.GetComponent<RectTransform>().DOScale(1, 2f).SetEase(Ease.InOutSine);
		series.Insert(0, tweener);
		
		series.OnComplete(delegate() {
			
			ScoreText component = scoreText.GetComponent<ScoreText>();
			component.lastScore = PlayerPrefs.GetInt("Score");
			gameManager.UpdateScore(- tipCost, false);
			component.score = PlayerPrefs.GetInt("Score");
			component.PlayScoreAnimation();
			
			UnityEngine.Object.Destroy(tipCostText);
		});
	}

	/// <summary>
	/// Tapping goes through OnButtonClick, so the tip has no effect while taps are blocked.
	/// </summary>
	private void MarkTipButton()
	{
		string word = optionWordsCurrentIndex [wordIndex];
		GameObject go = FindButtonWithOptionWord (word);
		if (go == null) {
			return;
		}
		
		OnButtonClick (go);		
	}

	/// <summary>
	/// Returns the first button whose text equals the word, scanning column by column, or null when
	/// none does.
	/// </summary>
	private GameObject FindButtonWithOptionWord(string word)
	{
		for(int i = 0; i < buttons.Count; i++) {
			List<GameObject> subButtons = buttons[i];
			for (int j = 0; j < subButtons.Count; j++) {
				if (subButtons[j].GetComponentInChildren<Text>().text == word) {
					return subButtons[j];
				}
			}
		}
		return null;
	}

	public void OnNewOralsAddClick()
	{
		if (!IsClickValid()) {
			return;
		}

		Common.PlaySoundAudio("button_click");

		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("Oral_NewOralsAdd");
		
		PlayerPrefs.SetString("NewWordsSelect", "Oral");
		gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().ClearNewOralsContainer();
		
		NewWordsAdd panel = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
		panel.gameManager = gameManager;
		panel.displayFrom = GetType().Name;
		panel.PlayInAnimation();
	}

	/// <summary>
	/// A note can be added only for a completed sentence; before any completion oralText is empty
	/// and a hint is shown.
	/// </summary>
	public void OnNoteClick()
	{
		if (!IsClickValid()) {
			return;
		}

		Common.PlaySoundAudio("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("Oral_Note");
		
		string option = oralText.GetComponent<Text>().text;
		if (option == string.Empty) {
			ShowTipText();
			return;
		}
		
		string translation = GetTranslation(option);
		
		Note panel = gameManager.notePanel.GetComponent<Note>();
		panel.gameManager = gameManager;
		panel.noteType = "Oral";
		panel.isFromSearch = false;
		panel.mode = null;
		panel.option = option;
		// The note is keyed by the sentence's index in oralEnglishs, the same key SetNoteImage
		// reads.
		panel.oralIndex = oralEnglishs.IndexOf(option);
		panel.displayFrom = "Oral";
		panel.PlayInAnimation();
	}
	
	private void ShowTipText()
	{
		tipText.SetActive(true);	
		Common.ResetTextAlpha(tipText.GetComponent<Text>(), 1f);
		tipText.GetComponent<Text>().text = "请在完成该口语后添加笔记。";
		Common.SetFontSize(tipText, 0.5f);
		
		tipText.GetComponent<Text>().DOFade(0, 3f).
		OnComplete(delegate() {
			tipText.SetActive(false);
		});
	}

	public void OnShareClick()
	{
		if (!IsClickValid()) {
			return;
		}

		Common.PlaySoundAudio("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("Oral_Share");

		ShareSelect panel = gameManager.shareSelectPanel.GetComponent<ShareSelect>();
		panel.gameManager = gameManager;
		panel.displayFrom = GetType().Name;
		panel.PlayInAnimation();
	}

	/// <summary>
	/// Awards the share bonus at most once per calendar day, flying it from the QQ button or the
	/// WeChat button depending on the share type.
	/// </summary>
	public void CallbackOnShare()
	{
		DateTime dateTimeAward = Common.ParseDateTime("LastShareDate");
		if (DateTime.Now.Date <= dateTimeAward.Date) {
			return;
		}
		PlayerPrefs.SetString("LastShareDate", DateTime.Now.ToString());

		ShareSelect panel = gameManager.shareSelectPanel.GetComponent<ShareSelect>();
		Vector2 positionFrom = panel.shareType == "qq" ? panel.qqButton.transform.position : panel.wechatButton.transform.position;
		PlayBonusAnimation(positionFrom, Common.shareBonus);

		string type = gameManager.shareSelectPanel.GetComponent<ShareSelect>().shareType;
		string message = string.Format("成功分享到{0}，赠送{1}分", type == "qq" ? "QQ" : "微信", Common.shareBonus);
		descriptionText.GetComponent<Text>().text = string.Empty;

		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("Oral_ShareCallback_" + type);
	}

	/// <summary>
	/// Flies the bonus text to its stored origin while halving its scale, then shrinks it to
	/// nothing before adding the score.
	/// </summary>
	private void PlayBonusAnimation(Vector2 positionFrom, int bonus)
	{
		animateBonusText.GetComponent<Text>().text = "+" + bonus;
		Common.SetFontSize(animateBonusText, 0.6f);
		animateBonusText.transform.localScale = new Vector2(1, 1);
		animateBonusText.transform.position = positionFrom;
		
		animateBonusText.GetComponent<RectTransform>().DOScale(0.5f, 1.5f).SetEase(Ease.InOutSine);		
		
		animateBonusText.GetComponent<RectTransform>().DOMove(originPositionOfAnimateBonusText, 1.5f).SetEase(Ease.InOutSine).
		OnComplete(delegate() {
			animateBonusText.GetComponent<RectTransform>().DOScale(0f, 1f).
			OnComplete(delegate() {
				gameManager.UpdateScore(bonus, true);			
			});
		});
	}
	
	public void OnFreeClick()
	{
		if (!IsClickValid()) {
			return;
		}

		Common.PlaySoundAudio("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("Oral_Free");

		Free panel = gameManager.freePanel.GetComponent<Free>();
		panel.gameManager = gameManager;
		panel.displayFrom = GetType().Name;
		panel.PlayInAnimation();
	}
	
	public void OnMoreButtonClick()
	{
		if (!IsClickValid()) {
			return;
		}

		Common.PlaySoundAudio("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("Oral_More");
		gameManager.GetComponent<Network> ().SubmitAchievementToServer ();
		if (!moreOut) {
			ShowMoreControls();
		}
		else {
			HideMoreControls();
		}
	}
	
	/// <summary>
	/// Each menu control starts at the more button. Durations grow with horizontal distance so all
	/// move at the same speed; for example, a control three times as far as the first takes 0.3
	/// seconds.
	/// </summary>
	public void ShowMoreControls()
	{
		if (moreOut) {
			return;
		}
		moreOut = true;
		
		GameObject more;
		Vector2 positionFrom = morePositions [0];
		Vector2 positionTo;
		float duration = 0.1f;
		
		// Dims the translation so it does not compete with the opened menu.
		Common.ResetTextAlpha(translationText.GetComponent<Text>(), 0.2f);
		Common.ResetAlpha(moreControls[moreControls.Length - 1], 1f);
		
		for (int i = 1; i < moreControls.Length; i++) {			
			
			more = moreControls[i];
			more.SetActive(true);
			more.transform.position = positionFrom;
			positionTo = morePositions[i];
			
			float durationTo;
			if (i == 1) {
				durationTo = duration;
			}
			else {
				durationTo = duration * (positionTo.x - positionFrom.x) / (morePositions[1].x - positionFrom.x);
			}
			
			more.GetComponent<RectTransform>().DOMove(positionTo, durationTo).
			OnComplete(delegate() {
				Common.ResetAlpha(moreControls[moreControls.Length - 1], 1f);
			});
		}
	}
	
	public void HideMoreControls()
	{
		if (!moreOut) {
			return;
		}
		moreOut = false;
		
		Common.ResetTextAlpha(translationText.GetComponent<Text>(), 1f);
		StartCoroutine(HideMoreControlsInTime());
	}
	
	/// <summary>
	/// Closes from the last control back, 0.07 seconds apart: the last one slides home over 0.4
	/// seconds and then fades, while the others hide at once.
	/// </summary>
	private IEnumerator HideMoreControlsInTime()
	{
		float durationUnit = 0.07f;
		float maxDuration = 0.4f;
		
		Vector2 endPosition = morePositions [0];
		
		for (int i = moreControls.Length - 1; i >= 1; i--) {
			GameObject more = moreControls[i];
			Vector2 startPosition = morePositions[i];
			
			if (i == (moreControls.Length - 1)) {
				more.GetComponent<RectTransform>().DOMove(morePositions [0], maxDuration).
				OnComplete(delegate() {
					moreControls[moreControls.Length - 1].GetComponent<Image>().DOFade(0, 0.4f);
				});
			}
			else {
				more.SetActive(false);
			}
			
			yield return new WaitForSeconds(durationUnit);
		}
	}
	
	public void OnRankingClick()
	{
		if (!IsClickValid()) {
			return;
		}

		Common.PlaySoundAudio("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("Oral_Ranking");
		
		HideMoreControls();
		
		Ranking panel = gameManager.rankingPanel.GetComponent<Ranking>();
		panel.gameManager = gameManager;
		panel.displayFrom = GetType().Name;
		panel.PlayInAnimation();
	}
	
	public void OnReadingClick()
	{
		if (!IsClickValid()) {
			return;
		}

		Common.PlaySoundAudio("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("Oral_Reading");
		// Sets the scene to Reading before the reading selector opens.
		gameManager.scene = "Reading";

		HideMoreControls();
		
		ReadingSelect panel = gameManager.readingSelectPanel.GetComponent<ReadingSelect>();
		panel.gameManager = gameManager;
		panel.displayFrom = "Oral";
		panel.PlayInAnimation();
	}
	
	public void OnCompetitionClick()
	{
		if (!IsClickValid()) {
			return;
		}

		Common.PlaySoundAudio("button_click");
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("Oral_Competition");
		
		HideMoreControls();
		
		CompetitionSelect panel = gameManager.competitionSelectPanel.GetComponent<CompetitionSelect>();
		panel.gameManager = gameManager;
		panel.displayFrom = GetType().Name;
		panel.PlayInAnimation();
	}
	
	public void OnSettingsClick()
	{
		if (!IsClickValid()) {
			return;
		}

		Common.PlaySoundAudio("button_click");
		HideMoreControls();
		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("Oral_Settings");
		
		Settings panel = gameManager.settingsPanel.GetComponent<Settings>();
		panel.gameManager = gameManager;
		panel.displayFrom = display;
		panel.PlayInAnimation();
	}
	
	public void OnMeClick()
	{
		if (!IsClickValid()) {
			return;
		}

		Common.PlaySoundAudio("button_click");

		gameManager.GetComponent<Network> ().SubmitClickStatToServer ("Oral_Me");
		Me panel = gameManager.mePanel.GetComponent<Me>();
		panel.gameManager = gameManager;
		panel.displayFrom = GetType().Name;
		panel.PlayInAnimation();
	}

	/// <summary>
	/// Back press in priority order: ignored under the share or VIP panels, closes a tip panel or
	/// the menu if open, and otherwise saves and leaves the game screen.
	/// </summary>
	public virtual void OnReturnClick()
	{
		if (gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing ||
		    gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing) {
			return;
		}

		if (gameManager.tipPanel.GetComponent<Tip>().isShowing) {
			gameManager.tipPanel.GetComponent<Tip>().Hide();
			return;
		}
		
		if (gameManager.tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().isShowing) {
			gameManager.tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().Hide();
			return;
		}

		if (moreOut) {
			HideMoreControls();
			return;
		}

		// Saves and syncs the phrase list only when it changed during the session.
		if (IsNewWordsUpdated()) {
			SaveNewOrals();
			SyncNewOrals();
		}

		ClearButtons();
		ClearContainers();
		SaveLastLevel();
		gameManager.FadeOutRecorder();

		// Achievements are submitted only when the score changed since Show and only in the Oral
		// scene.
		scoreOut = PlayerPrefs.GetInt("Score");
		if (scoreIn != scoreOut && gameManager.scene == "Oral") {
			gameManager.GetComponent<Network> ().SubmitAchievementToServer ();
		}
		gameManager.GetComponent<Network> ().SubmitPlayTimeStatToServer (startTime, gameManager.scene, string.Empty);
		gameManager.oralPassPanel.GetComponent<OralPass>().Hide();
		gameObject.SetActive(false);
		gameManager.oralPassPanel.GetComponent<OralPass>().DestroyPassedOralButtons();
		
		translationText.GetComponent<Text>().text = string.Empty;
		englishText.GetComponent<Text>().text = string.Empty;
		shakeEnglishText.GetComponent<Text>().text = string.Empty;
		descriptionText.GetComponent<Text>().text = string.Empty;
		
		gameManager.OralChooseLevel(this);
	}

	/// <summary>
	/// Score at Show and at return, plus the entry time, used for the stats submitted when leaving.
	/// </summary>
	public int scoreIn;
	public int scoreOut;
	public DateTime startTime;
	#endregion
}
