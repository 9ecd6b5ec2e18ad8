/*
 * Runs a grammar quiz screen for one part. It slides the panel in, splits the current level's
 * question into a topic and lettered options, lays out one button per option in a two-column grid,
 * and scores taps. A correct tap fades the buttons, advances currentLevel, stores progress in
 * PlayerPrefs keys that end in part, and may award a medal. A wrong tap shakes the button and the
 * question panel, and on a level reached for the first time it deducts points. A second tab shows
 * a per-part note that is edited through an input field, saved to PlayerPrefs and optionally sent
 * to a server. part, partName, questions, answers, currentLevel and displayFrom are read without
 * being set here, so they must hold values before PlayInAnimation, which ends by calling
 * EnterLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class GrammarGame : MonoBehaviour
{
	public GameManager gameManager;
	public GameObject headerPanel;
	public GameObject headerText;
	public GameObject returnButton;
	public GameObject scoreText;
	public GameObject optionPanel;
	public GameObject questionButton;
	public GameObject noteButton;
	public GameObject questionScrollView;
	public GameObject questionText;
	public GameObject noteScrollView;
	public GameObject noteText;
	public GameObject noteInputPanel;
	public GameObject noteInputField;
	public GameObject allNoteButton;
	public GameObject noteSyncButton;
	public GameObject noteEditButton;
	public GameObject answerOptionsPanel;
	public GameObject answerOptionButton;
	public GameObject newScoreText;
	public GameObject nextButton;
	public int part;
	public string displayFrom;
	/// <summary>
	/// Option buttons for the current question, indexed [row][col]. The same list object is
	/// assigned to every AnswerOptionButton.buttons, which is why ClearAnswerOptionButtons empties
	/// it in place rather than replacing it.
	/// </summary>
	public List<List<GameObject>> answerOptionButtons = new List<List<GameObject>>();
	/// <summary>
	/// Resting world positions of the option buttons, parallel to answerOptionButtons. The
	/// in-animation and the shake both use them as targets.
	/// </summary>
	public List<List<Vector2>> positions = new List<List<Vector2>>();
	public string partName;
	public string option;
	/// <summary>
	/// Used both as the medal kind passed to Medal and as the PlayerPrefs key whose count goes up
	/// by one on each award.
	/// </summary>
	private string medalType = "Gold";

	/// <summary>
	/// These are static, so every GrammarGame instance shares them. They are created on first
	/// access through currentOptions and currentAnswerOptions.
	/// </summary>
	private static List<string> m_CurrentOptions;
	private static List<string> m_CurrentAnswerOptions;
	/// <summary>
	/// Set by OnNoteEditClick so that the next end of editing replaces the whole note instead of
	/// appending to it.
	/// </summary>
	private bool isNoteInEdit;
	/// <summary>
	/// isNoteSynced and isNoteEdited together decide whether the automatic SyncNote() on return
	/// sends anything.
	/// </summary>
	private bool isNoteSynced;
	private bool isNoteEdited;
	/// <summary>
	/// Counts switches to the Note tab since InitParams. The note is reloaded from PlayerPrefs only
	/// on the first switch.
	/// </summary>
	private int countInNote;

	/// <summary>
	/// 1-based index into questions and answers. After the last question is passed it equals
	/// questions.Count + 1, and that value means the part is complete.
	/// </summary>
	public int currentLevel;
	public string currentQuestion;
	public string currentTopic;
	public string currentAnswer;
	/// <summary>
	/// Each question string holds a topic and then options, each starting on a new line with a
	/// capital A–D, a period and a space. answers holds the matching correct letter or letters.
	/// </summary>
	public List<string> questions;
	public List<string> answers;
	private bool isOptionButtonAnimating;
	private bool isNewScoreAnimationPlaying;
	private Vector2 positionQuestionScrollView;

	/// <summary>
	/// Score snapshots taken on entry and on return. A difference between them triggers an
	/// achievement submission.
	/// </summary>
	public int scoreIn;
	public int scoreOut;

	// Use this for initialization
	void Start ()
	{
		//修正返回按钮尺寸
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Never returns null; the shared list is created on first use.
	/// </summary>
	public List<string> currentOptions {
		get {
			if (null == m_CurrentOptions) {
				m_CurrentOptions = new List<string> ();
			}
			return m_CurrentOptions;
		}
	}

	public List<string> currentAnswerOptions {
		get {
			if (null == m_CurrentAnswerOptions) {
				m_CurrentAnswerOptions = new List<string> ();
			}
			return m_CurrentAnswerOptions;
		}
	}

	//游戏界面UI控件集合
	public GameObject[] uIControls {
		// Builds a new array on every access.
		get {
			return new GameObject[] {
				returnButton,
				headerText,
				scoreText,
				nextButton
			};
		}
	}

	//隐藏UI控件
	private void HideUIControls ()
	{
		// returnButton, headerText and scoreText are shown again by PlayHeadersInAnimation, and
		// nextButton by PlayNextButtonInAnimation.
		for (int i = 0; i < this.uIControls.Length; i++) {
			this.uIControls [i].SetActive (false);
		}
	}

	//初始化控件位置
	public void InitTransforms ()
	{
		//主体面板位置
		this.positionQuestionScrollView = questionScrollView.transform.position;
	}

	//设置控件文本
	private void SetTexts ()
	{
		//主体面板文本
		this.headerText.GetComponent<Text> ().text = this.partName + " - " + this.currentLevel;
		Common.SetFontSize(this.headerText, 0.56f);
		//题目选项设置
		//语法题目按钮
		this.questionButton.GetComponentInChildren<Text> ().text = "语法答题";
		Common.SetFontSizeByPixel (questionButton, 58);
		//语法笔记按钮
		this.noteButton.GetComponentInChildren<Text> ().text = "语法笔记";
		Common.SetFontSizeByPixel (noteButton, 58);
		//全部笔记按钮
		this.allNoteButton.GetComponentInChildren<Text> ().text = "全部笔记";
		Common.SetFontSizeByPixel (allNoteButton, 53);
		//同步笔记按钮
		this.noteSyncButton.GetComponentInChildren<Text> ().text = "同步笔记";
		Common.SetFontSizeByPixel (noteSyncButton, 53);
		//编辑笔记按钮
		this.noteEditButton.GetComponentInChildren<Text> ().text = "编辑笔记";
		Common.SetFontSizeByPixel (noteEditButton, 53);
		//笔记展示文本
		this.noteText.GetComponent<Text>().text = string.Empty;
		Common.SetFontSizeByPixel(noteText, 53);
		//笔记编辑文本
		this.noteInputField.GetComponent<InputField>().text = string.Empty;
		Common.SetInputFieldFontSize(noteInputField, 0.2f);
	}
		
	//设置游戏得分
	public void SetScoreText ()
	{
		this.scoreText.SetActive (true);
		// PlayerPrefs.GetInt returns 0 when the key has never been written.
		int score = PlayerPrefs.GetInt ("Score");
		scoreText.GetComponent<Text> ().text = score.ToString ();
		Common.SetFontSize(this.scoreText, 0.7f);
	}

	//设置题目选项按钮
	public void InitOptionButtonPositions ()
	{
		// The two tab buttons split the panel width evenly and fill its height. On a 600-wide
		// panel each is 300 wide, with left insets of 0 and 300.
		GameObject[] optionButtons = new GameObject[] { 
			questionButton, 
			noteButton 
		};
		RectTransform rectOption = this.optionPanel.GetComponent<RectTransform>();
		float widthOption = rectOption.rect.width;
		float heightOption = rectOption.rect.height;
		float widthOptionButton = widthOption / optionButtons.Length;
		float heightOptionButton = heightOption;
		
		for (int i = 0; i < optionButtons.Length; i++) {
			GameObject tmp = optionButtons [i];
			tmp.SetActive (true);
			RectTransform rect = tmp.GetComponent<RectTransform> ();
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, widthOptionButton);
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, heightOptionButton);
			rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, i * widthOptionButton, widthOptionButton);
			rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, heightOptionButton);
		}
	}

	//播放标题相关进入动画
	public void PlayHeadersInAnimation ()
	{
		this.SetTexts ();
		this.SetScoreText ();
		GameObject[] objs = new GameObject[] { 
			returnButton,
			headerText, 
			scoreText 
		};
		foreach (GameObject tmp in objs) {
			tmp.SetActive (true);
			Vector2 originalPosition = tmp.transform.position;
			// The start y is the mirror of the resting y about the top edge. With a screen height
			// of 1920 and a resting y of 1800, the element starts at 2040, above the screen, and
			// tweens down to 1800.
			tmp.transform.position = new Vector2 (originalPosition.x, Screen.height * 2 - originalPosition.y);
			tmp.transform.DOMoveY (originalPosition.y, Common.durationGameControlsInAnimation);
		}
	}

	//界面参数初始化
	public void InitParams ()
	{
		// Resets the screen to the Question tab with no pending note edit. It does not touch
		// isNoteSynced.
		countInNote = 0;
		option = "Question";
		isNoteEdited = false;
		isNoteInEdit = false;
	}

	//设定控件颜色
	public void SetControlsColor ()
	{
		// Only a value of 1 selects night colours. Any other value, including a missing key that
		// reads as 0, gets the day colours.
		int nightMode = PlayerPrefs.GetInt ("NightMode");
		if (nightMode == 1) {
			headerPanel.GetComponent<Image> ().color = Common.colorNight;
			gameObject.GetComponent<Image> ().color = Common.colorNight;
			questionScrollView.GetComponent<Image> ().color = Common.colorNight;
			noteScrollView.GetComponent<Image> ().color = Common.colorNight;
			noteInputField.GetComponent<Image>().color = Common.colorNight;
			answerOptionsPanel.GetComponent<Image>().color = Common.colorNight;
			allNoteButton.GetComponent<Image>().color = Common.colorNight;
			noteSyncButton.GetComponent<Image>().color = Common.colorNight;
			noteEditButton.GetComponent<Image>().color = Common.colorNight;
			noteText.GetComponent<Text>().color = Common.colorTextWhite;
			noteInputField.GetComponent<InputField>().placeholder.GetComponentInChildren<Text>().color = Common.colorTextWhite;
			noteInputField.GetComponent<InputField>().textComponent.GetComponent<Text>().color = Common.colorTextWhite;
			Common.ResetAlpha (returnButton, 0.5f);
			Common.ResetTextAlpha (questionButton.GetComponentInChildren <Text> (), 0.5f);
			Common.ResetTextAlpha (noteButton.GetComponentInChildren <Text> (), 0.5f);
			Common.ResetTextAlpha (allNoteButton.GetComponentInChildren <Text> (), 0.5f);
			Common.ResetTextAlpha (noteSyncButton.GetComponentInChildren <Text> (), 0.5f);
			Common.ResetTextAlpha (noteEditButton.GetComponentInChildren <Text> (), 0.5f);
			Common.ResetTextAlpha (headerText.GetComponent<Text> (), 0.5f);
		} else {
			headerPanel.GetComponent<Image> ().color = Common.colorWordImage;
			gameObject.GetComponent<Image> ().color = Common.colorReadingBG;
			questionScrollView.GetComponent<Image> ().color = Common.colorReadingBG;
			noteScrollView.GetComponent<Image> ().color = Common.colorReadingBG;
			noteInputField.GetComponent<Image>().color = Color.white;
			answerOptionsPanel.GetComponent<Image>().color = Common.colorReadingBG;
			allNoteButton.GetComponent<Image>().color = Common.colorWordImage;
			noteSyncButton.GetComponent<Image>().color = Common.colorWordImage;
			noteEditButton.GetComponent<Image>().color = Common.colorWordImage;
			noteText.GetComponent<Text> ().color = Common.colorTextBlack;
			noteInputField.GetComponent<InputField>().placeholder.GetComponentInChildren<Text>().color = Common.colorTextBlack;
			noteInputField.GetComponent<InputField>().textComponent.GetComponent<Text>().color = Common.colorTextBlack;
			Common.ResetAlpha (returnButton, 1);
			Common.ResetTextAlpha (questionButton.GetComponentInChildren <Text> (), 1);
			Common.ResetTextAlpha (noteButton.GetComponentInChildren <Text> (), 1);
			Common.ResetTextAlpha (allNoteButton.GetComponentInChildren <Text> (), 1);
			Common.ResetTextAlpha (noteSyncButton.GetComponentInChildren <Text> (), 1);
			Common.ResetTextAlpha (noteEditButton.GetComponentInChildren <Text> (), 1);
			Common.ResetTextAlpha (headerText.GetComponent<Text> (), 1);
		}
		// The tab buttons' Image colours depend on both night mode and the active tab, so they are
		// reapplied here as well.
		SetOptionButtons ();
	}

	//游戏界面进入动画
	public void PlayInAnimation ()
	{
		// Score is snapshotted here for the comparison in OnReturnClick. Layout, state, colours
		// and tab visibility are all prepared before the panel becomes visible and slides.
		scoreIn = PlayerPrefs.GetInt ("Score");
		this.SetTexts();
		this.HideUIControls ();
		this.InitOptionButtonPositions();
		this.gameManager.display = "GrammarGame";
		this.gameManager.HideBannerAd ();
		this.gameObject.SetActive (true);
		this.InitParams ();
		this.SetOptionButtons ();
		this.gameManager.AdjustRecordControlsPosition ();
		this.SetControlsColor();
		this.SetScrollViewsVisibility ();
		//主体面板进入动画
		Vector2 startPosition = new Vector2 (-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = startPosition;
		gameObject.GetComponent<RectTransform>().DOMoveX (Screen.width / 2, 0.3f).OnComplete (delegate {
			this.InitTransforms ();
			this.gameManager.grammarItemDetailSelectPanel.SetActive (false);
			this.PlayHeadersInAnimation();
			this.EnterLevel ();
			});
	}

	//整理题目所用到的内容
	private void InitCurrentContainers()
	{
		// Both lists are cleared before being refilled. currentLevel must be between 1 and
		// questions.Count, and answers must be parallel to questions.
		this.currentOptions.Clear();
		this.currentAnswerOptions.Clear();
		this.currentAnswer = this.answers[this.currentLevel - 1];
		this.currentQuestion = this.questions[this.currentLevel - 1];
		// Each match is an option marker: a newline, one letter A–D, a period and a space. The
		// topic is the text before the first marker, minus the one character just before that
		// newline, then trimmed. At least one marker is required, because mc[0] is read.
		Regex r = new Regex(@"\n[A-D]\. ");
		MatchCollection mc = r.Matches(this.currentQuestion);
		this.currentTopic = this.currentQuestion.Substring(0, mc[0].Index - 1).Trim();

		string option = string.Empty;

		// Each option runs from its marker to the next marker, and the last one runs to the end.
		// For "Topic\nA. go\nB. went" this yields the options "A. go" and "B. went" and the
		// letters "A" and "B".
		for (int i = 0; i < mc.Count; i++)
		{
			if (i < mc.Count - 1)
			{
				option = this.currentQuestion.Substring(mc[i].Index, mc[i + 1].Index - mc[i].Index).Trim();
			}
			else
			{
				option = this.currentQuestion.Substring(mc[i].Index);
			}
			this.currentOptions.Add(option.Trim());
			// The letter is the trimmed text before the option's first period.
			this.currentAnswerOptions.Add(option.Substring(0, option.IndexOf(".")).Trim());
		}
	}

	//设置题目文本
	public void SetQuestionText()
	{
		//设置题目文本颜色
		this.SetControlsColor();
		// Also reapplies all screen colours, including the tab buttons, before the question text
		// is rebuilt.
		string color = Common.GetEnglishColor();
		//设置题目文本字体
		string font = PlayerPrefs.GetString ("ReadingFont");
		// GetString returns an empty string for a missing key, so unset preferences fall back to
		// fonts[0] and fontSizes[1].
		if (font == string.Empty) {
			font = Common.fonts [0];
		}
		string originalFontSize = PlayerPrefs.GetString ("FontSize");
		if (originalFontSize == string.Empty) {
			originalFontSize = Common.fontSizes [1];
		}
		int fontSize = Common.GetEnglishFontSize(font, originalFontSize);
		string text = this.GetFormattedQuestionText(this.currentQuestion);
		questionText.GetComponent<Text>().text = text;
		Common.SetFontSizeByPixel(this.questionText, fontSize);
		questionText.GetComponent<Text>().font = Common.GetFontText(font).GetComponent<Text>().font;
	}

	/// <summary>
	/// Cuts the question at its first "\nA.", so an A option must exist. It then drops everything
	/// before the first capital letter and puts a blank line and a tab before each remaining line.
	/// A header with the level number is added, marked as multiple choice when currentAnswer has
	/// more than one character (for example "AC") and single choice otherwise. Each option follows
	/// on its own indented paragraph, and the whole text is wrapped in a rich-text colour tag.
	/// </summary>
	private string GetFormattedQuestionText(string question)
	{
		string text = question.Substring(0, question.IndexOf("\nA."));
		Regex r = new Regex(@"[A-Z]");
		Match m = r.Match(text);
		text = text.Substring(m.Index).Trim();
		text = text.Replace("\n", "\n\n\t");
		string unitSelect = currentAnswer.Length > 1 ? " （多选）" : " （单选）";
		text = "\n第 " + currentLevel + " 题" + unitSelect + "：\n\n" + "\t" + text;
		for (int i = 0; i < currentOptions.Count; i++)
		{
			text = text + "\n\n\t" + currentOptions[i];
		}
		string color = Common.GetEnglishColor();
		return "<color=#" + color + ">" + text + "</color>";
	}
		
	public void EnterLevel()
	{
		// InitCurrentContainers must run before SetQuestionText and AddAnswerOptionButtons,
		// because both read the option lists it fills.
		this.SetTexts();
		this.SetNoteText();
		this.InitCurrentContainers();
		this.SetQuestionText();
		Common.ResetScrollPosition(this.questionScrollView);
		this.AddAnswerOptionButtons();
		this.PlayQuestionScrollViewInAnimation();
	}

	public void PlayQuestionScrollViewInAnimation()
	{
		this.questionText.SetActive(true);
		this.questionScrollView.SetActive(true);
		this.answerOptionsPanel.SetActive(true);
		// Alpha is restored because FadeOutSelectedButton fades the question text to 0 at the end
		// of the previous level.
		Common.ResetTextAlpha(questionText.GetComponent<Text>(), 1);
		PlayAnswerOptionButtonsInAnimation();
	}

	public void AddAnswerOptionButtons()
	{
		this.ClearAnswerOptionButtons();

		// The grid has two columns and ceil(count / 2) rows: 4 options give 2 full rows, and 3
		// options give 2 rows with one button in the second. For example, a 700x400 panel with 2
		// rows has 200x100 buttons, column gaps of (700 - 400) / 3 = 100 and row gaps of (400 -
		// 200) / 3 ≈ 66.7.
		int count = this.currentOptions.Count;
		int countCol = 2;
		int countRow = count / countCol + 1;
		if ((count % countCol) == 0) {
			countRow = count / countCol;
		}
		this.positions.Clear ();
		RectTransform rectOption = this.answerOptionsPanel.GetComponent<RectTransform>();
		float widthOption = rectOption.rect.width;
		float heightOption = rectOption.rect.height;
		float widthOptionButton = widthOption / 3.5f;
		float heightOptionButton = heightOption / 4;
		float offsetCol = (widthOption - widthOptionButton * countCol)/(countCol + 1);
		float offsetRow = (heightOption - heightOptionButton * countRow)/(countRow + 1);

		for (int i = 0; i < countRow; i++)
		{
			List<GameObject> lst = new List<GameObject>();
			List<Vector2> pos = new List<Vector2>();
			for (int j = 0; j < countCol; j++)
			{
				int index = i * countCol + j;
				// Skips the empty cell in the last row when the option count is odd.
				if (index + 1 > count)
				{
					continue;
				}
				GameObject tmp = Instantiate(this.answerOptionButton);
				// Stays hidden until PlayAnswerOptionButtonsInAnimation moves it off-screen and
				// activates it.
				tmp.SetActive(false);
				EventTriggerListener.Get(tmp.gameObject).onClick = OnButtonClick;
				tmp.transform.SetParent(this.answerOptionsPanel.transform, false);
				tmp.GetComponent<AnswerOptionButton>().gameManager = this.gameManager;
				tmp.GetComponent<AnswerOptionButton>().buttons = this.answerOptionButtons;
				// The button stores its option's letter, and OnButtonClick compares that letter
				// with currentAnswer.
				tmp.GetComponent<AnswerOptionButton>().option = this.currentAnswerOptions[index]; 
				tmp.GetComponent<AnswerOptionButton>().row = i;
				tmp.GetComponent<AnswerOptionButton>().col = j;
				tmp.GetComponent<AnswerOptionButton>().SetImage();
				tmp.GetComponent<AnswerOptionButton>().SetText();
				lst.Add(tmp);

				RectTransform rect = tmp.GetComponent<RectTransform>();
				rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, widthOptionButton);
				rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, heightOptionButton);
				rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, offsetCol + (widthOptionButton + offsetCol) * j, widthOptionButton);
				rect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, offsetRow + (heightOptionButton + offsetRow) * i, heightOptionButton);

				// Recorded after layout so that the entry animation and the shake can return the
				// button to this exact spot.
				pos.Add(tmp.transform.position);
			}
			this.answerOptionButtons.Add(lst);
			this.positions.Add(pos);
		}
	}

	public void PlayAnswerOptionButtonsInAnimation()
	{
		float gap = Screen.height / 3;
		float height = answerOptionButtons [0] [0].GetComponent<RectTransform> ().rect.height;;
		for (int i = 0; i < answerOptionButtons.Count; i++) {
			List<GameObject> lst = answerOptionButtons [i];
			for (int j = 0; j < lst.Count; j++) {
				// Each button is first placed at its resting x with the negated resting y, below
				// the bottom edge. The tweens then raise every row to its place in 0.5s, linearly,
				// with each row starting 0.25s after the one above: row 0 runs from 0 to 0.5s and
				// row 1 from 0.25 to 0.75s.
				lst [j].transform.position = new Vector2(positions[i][j].x, -positions[i][j].y);
			}
		}

		Sequence sequence = DG.Tweening.DOTween.Sequence ();
		for (int i = 0; i < answerOptionButtons.Count; i++) {
			List<GameObject> lst = answerOptionButtons [i];
			for (int j = 0; j < lst.Count; j++) {
				lst [j].SetActive (true);
				Tweener tweener = lst [j].GetComponent<RectTransform> ().DOMove (positions[i][j], 0.5f);
				tweener.SetEase (Ease.Linear);
				sequence.Insert(i * 0.25f, tweener);
			}
		}
	}

	//重写按钮点击事件
	private void OnButtonClick (GameObject go)
	{
		//播放按钮点击音效
		Common.PlaySoundAudio ("word_select");
		// The selection is toggled before the answer is checked. ShakeSelectedButton reads the new
		// state and shakes only if the button ended up selected.
		go.GetComponent<AnswerOptionButton> ().SwitchSelect ();
		string optionSelected = go.GetComponent<AnswerOptionButton>().option;

		// A tap is correct only when the button's letter equals the whole currentAnswer string.
		if (!this.IsOptionSelectedCorrect(optionSelected))
		{
			this.ShakeSelectedButton(go);
			this.PlayNewScoreAnimationOnWrongSelect(go);
			return;
		}

		// On a correct tap the button image fades out over 0.5s. With FastMode 1 the button fades
		// out immediately. Otherwise it grows by 1.5x, flies to the question panel, and the
		// matching option is highlighted in the question text before the fade-out.
		float duration = 0.5f;
		go.GetComponentInChildren<Text>().color = Common.colorPartYellow;
		go.GetComponent<Image>().DOFade(0, duration).OnComplete(delegate {
			int fastMode = PlayerPrefs.GetInt("FastMode");
			if (fastMode == 1)
			{
				FadeOutSelectedButton(go);
			}
			else
			{
				go.transform.localScale = go.transform.localScale * 1.5f;
				// While one button is flying, a second correct button returns here and never
				// reaches FadeOutSelectedButton.
				if (this.isOptionButtonAnimating)
				{
					return;
				}
				this.isOptionButtonAnimating = true;
				go.GetComponent<RectTransform>().DOMove(this.questionScrollView.transform.position, 0.5f).OnComplete(delegate {
					this.isOptionButtonAnimating = false;
					// 显示答案
					string questionText = GetFormattedQuestionText(currentQuestion);
					string correctAnswer = GetCorrctAnswer(optionSelected);
					// Wraps every occurrence of the full option text in a yellow colour tag inside
					// the rebuilt question text.
					questionText = questionText.Replace(correctAnswer, "<color=#ffc700ff>" + correctAnswer + "</color>");
					this.questionText.GetComponent<Text>().text = questionText;
					// 淡化
					FadeOutSelectedButton(go);
				});
			}
		});
	}

	private bool IsOptionSelectedCorrect(string optionSelected)
	{
		return optionSelected == currentAnswer;
	}

	/// <summary>
	/// The label fades out in 0.25s in fast mode and 0.5s otherwise. The button is then hidden, and
	/// in normal mode stars and letters burst from it. Points are awarded if this is the first
	/// pass, the other buttons fade, and after the question text fades for 1.5s the level advances
	/// and the Next button appears.
	/// </summary>
	private void FadeOutSelectedButton(GameObject go)
	{
		int fastMode = PlayerPrefs.GetInt("FastMode");
		float duration = (fastMode == 1) ? 0.25f : 0.5f;
		
		go.GetComponentInChildren<Text>().DOFade(0, duration).OnComplete(delegate {
			go.SetActive(false);
			if (fastMode == 0)
			{
				string audio = "word_explosion1";
				PlayPentagramAnimation(go, 20, audio, null);
				PlayLetterAnimation(go, null);
			}
			if (this.FirstAccessLevel())
			{
				this.PlayNewScoreAnimation(go);
			}
			this.FadeOutAnswerOptionButtons(go);
			this.questionText.GetComponent<Text>().DOFade(0, 1.5f).OnComplete(delegate {
				// firstPass must be read before the increment, because FirstAccessLevel compares
				// currentLevel with the saved maximum. For example, with a saved maximum of 3 and
				// level 3 this gives true; the level then becomes 4 and SavePassedMaxLevel stores
				// 4.
				bool firstPass = this.FirstAccessLevel();
				currentLevel += 1;
				SavePassedMaxLevel();
				ClearAnswerOptionButtons();
				PlayNextButtonInAnimation();
				if (firstPass)
				{
					// PlayMedalAnimation checks FirstAccessLevel again. After SavePassedMaxLevel
					// the incremented level equals the saved maximum, so the check still passes.
					PlayMedalAnimation();
				}
			});
		});
	}

	private void SetNextButtonText()
	{
		// A level past the last question means the part is finished. The button then shows the
		// finish label, and OnNextClick ignores taps on it.
		if (currentLevel > questions.Count) {
			nextButton.GetComponentInChildren<Text> ().text = "完  成";
		} else {
			nextButton.GetComponentInChildren<Text> ().text = "下一关";
		}
		Common.SetFontSizeByPixel(nextButton, 68);
	}

	private void PlayNextButtonInAnimation()
	{
		this.SetNextButtonText();
		nextButton.SetActive(true);
		Common.ResetAlpha(nextButton, 1);
		Common.ResetTextAlpha(nextButton.GetComponentInChildren<Text>(), 1);
		Vector2 originalPosition = nextButton.transform.position;
		// The button starts at y = 0, the bottom edge, and rises to its place in 0.25s.
		Vector2 startPosition = new Vector2(originalPosition.x, 0);
		nextButton.transform.position = startPosition;
		nextButton.GetComponent<RectTransform>().DOMove(originalPosition, 0.25f);
	}

	//单击下一关
	public void OnNextClick()
	{
		// Nothing happens once every question has been passed.
		if (this.currentLevel > this.questions.Count)
		{
			return;
		}

		// currentLevel already points at the next level here. Non-VIP users are stopped with the
		// upgrade panel at or beyond the stored lock level.
		if (!Common.IsVIP () && this.currentLevel >= PlayerPrefs.GetInt ("LevelLockedFrom")) {
			string userType = PlayerPrefs.GetString ("UserType");
			string description = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有语法关卡。";
			ShowVIPRegister (description);
			return;
		}

		nextButton.GetComponentInChildren<Text>().DOFade(0, 0.3f);
		// EnterLevel runs only after the 0.3s fade, so the Next button is hidden before the new
		// question builds.
		nextButton.GetComponent<Image>().DOFade(0, 0.3f).OnComplete(delegate {
			nextButton.SetActive(false);
			this.EnterLevel();
		});
	}

	//播放勋章获取动画
	public void PlayMedalAnimation ()
	{
		// A medal is given when the newly reached level is total / 2 + 1 or total + 1, which is
		// right after passing the middle question or the last one. With 10 questions that means
		// after levels 5 and 10; with 7 questions, integer division gives 4, so after levels 3 and
		// 7.
		if (!this.FirstAccessLevel())
		{
			return;
		}
		int total = this.questions.Count;
		if(currentLevel == (total/2 + 1) || currentLevel == (total + 1)) {
			Medal medal = this.gameManager.medalPanel.GetComponent<Medal>();
			medal.gameManager = this.gameManager;
			medal.medalType = medalType;
			medal.medalMessage = this.GetMedalMessage();
			medal.PlayInAnimation();
			int countMedal = PlayerPrefs.GetInt (medalType);
			PlayerPrefs.SetInt (medalType, countMedal + 1);
		}
	}

	public string GetMedalMessage ()
	{
		string medalTypeName = Common.GetMedalName (medalType);
		int total = this.questions.Count;
		string message = string.Empty;
		// The two conditions match those in PlayMedalAnimation. Any other level returns an empty
		// string.
		if (currentLevel == (total / 2) + 1) {
			message = string.Format ("已完成一半{0}语法关卡，恭喜您获得{1}勋章一枚！", partName, medalTypeName);
		}
		if (currentLevel == total + 1) {
			message = string.Format ("已完成全部{0}语法关卡，恭喜您获得{1}勋章一枚！", partName, medalTypeName);
		}
		return message;
	}

	public void PlayNewScoreAnimation(GameObject selectedButton)
	{
		// The flag blocks a second overlapping +1000 animation and is cleared when the sequence
		// completes. The floating text starts on the button at 5x scale and moves to the score
		// over 2s while shrinking to 1x. It then shrinks to 0 from 2s to 2.7s. Only at the end is
		// the score updated and counted up from lastScore.
		if (this.isNewScoreAnimationPlaying){
			return;
		}
		this.isNewScoreAnimationPlaying = true;

		Vector2 originalScale = Vector2.one * 5;
		Vector2 endPosition;

		Sequence sequence = DG.Tweening.DOTween.Sequence ();

		int newScore = 1000;

		//实例化新得分对象
		GameObject newScoreText = Instantiate (this.newScoreText);
		newScoreText.transform.SetParent(this.gameObject.transform);
		newScoreText.GetComponent<Text>().color = Common.colorPartYellow;
		newScoreText.transform.position = selectedButton.transform.position;
		newScoreText.transform.localScale = originalScale;
		newScoreText.GetComponent<Text>().text = "+ " + newScore.ToString();
		Common.SetFontSize(newScoreText, 0.8f);

		//播放新得分移动缩放动画
		endPosition = scoreText.transform.position;
		Tweener tweener = newScoreText.GetComponent<RectTransform>().DOMove(endPosition, 2).SetEase(Ease.OutSine);
		sequence.Insert(0, tweener);
		tweener = newScoreText.GetComponent<RectTransform>().DOScale(1, 2).SetEase(Ease.OutSine);
		sequence.Insert(0, tweener);
		tweener = newScoreText.GetComponent<RectTransform>().DOScale(0, 0.7f);
		sequence.Insert(2, tweener);

		//更新总分数并播放得分动画
		sequence.OnComplete (() => {
			isNewScoreAnimationPlaying = false;
			ScoreText scoreText = this.scoreText.GetComponent<ScoreText>();
			scoreText.lastScore = PlayerPrefs.GetInt("Score");
			gameManager.UpdateScore(newScore, false);
			scoreText.score = PlayerPrefs.GetInt("Score");
			scoreText.PlayScoreAnimation();
			Destroy(newScoreText);
		});
	}
		

	public void PlayNewScoreAnimationOnWrongSelect(GameObject selectedButton)
	{
		// Penalties apply only on a level reached for the first time, and at most once per button,
		// tracked by wrongSelected.
		if (!this.FirstAccessLevel())
		{
			return;
		}
		if (selectedButton.GetComponent<AnswerOptionButton>().wrongSelected)
		{
			return;
		}
		selectedButton.GetComponent<AnswerOptionButton>().wrongSelected = true;

		Vector2 originalScale = Vector2.one * 5;
		Vector2 endPosition;

		Sequence sequence = DG.Tweening.DOTween.Sequence ();

		// The flag is set before this call, so the count includes the button just tapped.
		int newScore = this.GetNewScoreOnWrongSelect();

		//实例化新得分对象
		GameObject newScoreText = Instantiate (this.newScoreText);
		newScoreText.transform.SetParent(this.gameObject.transform);
		newScoreText.GetComponent<Text>().color = Common.colorPartYellow;
		newScoreText.transform.position = selectedButton.transform.position;
		newScoreText.transform.localScale = originalScale;
		// The penalty is negative; the text shows a minus sign and its magnitude.
		newScoreText.GetComponent<Text>().text = "- " + Mathf.Abs(newScore).ToString();
		Common.SetFontSize(newScoreText, 0.8f);

		//播放新得分移动缩放动画
		endPosition = scoreText.transform.position;
		Tweener tweener = newScoreText.GetComponent<RectTransform>().DOMove(endPosition, 2).SetEase(Ease.OutSine);
		sequence.Insert(0, tweener);
		tweener = newScoreText.GetComponent<RectTransform>().DOScale(1, 2).SetEase(Ease.OutSine);
		sequence.Insert(0, tweener);
		tweener = newScoreText.GetComponent<RectTransform>().DOScale(0, 0.7f);
		sequence.Insert(2, tweener);

		//更新总分数并播放得分动画
		sequence.OnComplete (() => {
			ScoreText scoreText = this.scoreText.GetComponent<ScoreText>();
			scoreText.lastScore = PlayerPrefs.GetInt("Score");
			gameManager.UpdateScore(newScore, false);
			scoreText.score = PlayerPrefs.GetInt("Score");
			scoreText.PlayScoreAnimation();
			Destroy(newScoreText);
		});
	}

	//获取新得分，点击错误的题目
	private int GetNewScoreOnWrongSelect()
	{
		// The first wrong button costs 100 points and each further one 50 more: 1 flagged button
		// gives -100, 2 give -150, 3 give -200.
		int baseScore = -100;
		int unitScore = -50;

		int times = 0;
		for (int i = 0; i < answerOptionButtons.Count; i++)
		{
			List<GameObject> lst = answerOptionButtons[i];
			for (int j = 0; j < lst.Count; j++)
			{
				if (lst[j].GetComponent<AnswerOptionButton>().wrongSelected)
				{
					times += 1;
				}
			}
		}
		return baseScore + unitScore * (times - 1);
	}

	//判断是否是首次通过该关卡
	public bool FirstAccessLevel()
	{
		// True only when the current level equals the saved maximum, which defaults to 1. Levels
		// below the maximum were passed before.
		return currentLevel == GetSavedPassedMaxLevel();
	}

	private void FadeOutAnswerOptionButtons(GameObject go)
	{
		int fastMode = PlayerPrefs.GetInt("FastMode");
		// The other buttons fade over 0.5s in fast mode and 1s otherwise. They stay active until
		// ClearAnswerOptionButtons destroys them.
		float duration = (fastMode == 1) ? 0.5f : 1f;
		for (int i = 0; i < answerOptionButtons.Count; i++)
		{
			List<GameObject> lst = answerOptionButtons[i];
			for (int j = 0; j < lst.Count; j++)
			{
				GameObject tmp = lst[j];
				if (tmp == go)
				{
					continue;
				}
				tmp.GetComponent<Image>().DOFade(0, duration);
				tmp.GetComponentInChildren<Text>().DOFade(0, duration);
			}
		}
	}

	private string GetCorrctAnswer(string answer)
	{
		// Matches an option whose first character equals the given letter, and returns null when
		// none does.
		for (int i = 0; i < currentOptions.Count; i++)
		{
			if (currentOptions[i].Substring(0, 1) == answer)
			{
				return currentOptions[i];
			}
		}
		return null;
	}

	public void ShakeSelectedButton (GameObject go)
	{
		// A tap that deselects the button does nothing here.
		if (!go.GetComponent<AnswerOptionButton>().selected)
		{
			return;
		}
		StartCoroutine (this.ShakeOnWordIncorrectInTime (go));
	}

	/// <summary>
	/// After a 0.25s wait, the question panel shakes by a twentieth of its width and the button by
	/// a tenth of its width (±40 for a 400-wide button). Each starts at its left point and makes
	/// seven 0.1s moves alternating right and left, 0.7s in all, then snaps back to its stored
	/// resting position.
	/// </summary>
	private IEnumerator ShakeOnWordIncorrectInTime (GameObject go)
	{
		//晃动该按钮与题目板
		yield return new WaitForSeconds(0.25f);
		List<GameObject> objsToShake = new List<GameObject>();
		objsToShake.Add(this.questionScrollView);
		objsToShake.Add(go);
		List<Vector2> positionOrigins = new List<Vector2>();

		Sequence sequence = DG.Tweening.DOTween.Sequence();
		for (int i = 0; i < objsToShake.Count; i++)
		{
			objsToShake[i].SetActive(true);
			float size = i == 0 ? 20 : 10;
			GameObject obj = objsToShake[i];
			float widthObj = obj.GetComponent<RectTransform>().rect.width;
			Vector2 position;
			if (i == 0)
			{
				// The question panel's resting point is the horizontal screen centre at the height
				// captured by InitTransforms.
				position = new Vector2(Screen.width/2, this.positionQuestionScrollView.y);
			}
			else
			{
				position = this.positions[go.GetComponent<AnswerOptionButton>().row][go.GetComponent<AnswerOptionButton>().col];
			}
			positionOrigins.Add(position);
			Vector2 positionLeft = new Vector2(position.x - widthObj/size, position.y);
			Vector2 positionRight = new Vector2(position.x + widthObj/size, position.y);
			obj.transform.position = positionLeft;
			float duration = 0.1f;
			for (int j = 0; j <= 6; j++)
			{
				Vector2 positionTo = j%2 == 0 ? positionRight : positionLeft;
				Tweener tweener = obj.GetComponent<RectTransform>().DOMove(positionTo, duration);
				sequence.Insert(j * duration, tweener);
			}
		}
		sequence.OnComplete(delegate {
			for (int i = 0; i < objsToShake.Count; i++)
			{
				objsToShake[i].transform.position = positionOrigins[i];
			}
		});
	}

	private void PlayPentagramAnimation (GameObject go, int starCount, string audio, TweenCallback callback)
	{
		// The sound plays only while this screen is the active display.
		if (this.gameManager.display == "GrammarGame")
		{
			Common.PlaySoundAudio(audio);
		}
		GameObject pentagramImage = this.gameManager.gamePanel.GetComponent<Game> ().pentagramImage;
		Vector2 startPosition = go.transform.position;
		float distance = Screen.width / 5;
		// Spawns 2 * starCount + 1 stars, with i running from -starCount to starCount, each shot
		// by Screen.width / 5 * i. With 20 that makes 41 stars. Only the last star, i ==
		// starCount, receives the callback.
		for (int i = (-1) * starCount; i < (starCount + 1); i++)
		{
			GameObject star = Instantiate(pentagramImage);
			star.transform.SetParent(this.gameObject.transform);
			star.SetActive(false);
			star.transform.position = startPosition;
			TweenCallback callbackTemp = i == starCount ? callback : null;
			star.GetComponent<Pentagram>().Shoot(distance * i, callbackTemp);
		}
	}
		
	private void PlayLetterAnimation(GameObject go, TweenCallback callback)
	{
		GameObject letterText = this.gameManager.gamePanel.GetComponent<Game>().letterText;
		string rightAnswer = go.GetComponentInChildren<Text>().text;
		// Spawns one flying letter per character of the button label, spread by Screen.width / 5
		// times (i - length / 2) using integer division. A 3-character label gets offsets of -1, 0
		// and 1.
		for (int i = 0; i < rightAnswer.Length; i++) {
			GameObject letter = Instantiate (letterText);
			letter.transform.SetParent (this.gameObject.transform);
			letter.GetComponent<Text> ().text = rightAnswer [i].ToString ();
			Common.SetFontSize (letter, 0.8f);
			float width = go.GetComponent<RectTransform> ().rect.width / rightAnswer.Length;
			letter.transform.position = go.transform.position;
			float distance = Screen.width / 5;
			letter.GetComponent<LetterText> ().Shoot (distance * (i - rightAnswer.Length / 2), callback);
		}
	}

	private void ShowVIPRegister (string description)
	{
		// Configures the shared upgrade panel, including where it came from, before playing its
		// entry animation.
		VIPTipRegister panel = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister> ();
		panel.gameManager = gameManager;
		panel.from = "GrammarDetail";
		panel.displayFrom = "GrammarGame";
		panel.SetTexts (description, 0.19f);
		panel.PlayInAnimation ();
	}

	private void SetOptionButtons()
	{
		int nightMode = PlayerPrefs.GetInt("NightMode");
		// By day the active tab gets the accent colour and the inactive tab gets gray. At night
		// both tabs get the night colour.
		Color optionPanelButtonColor = nightMode == 1 ? Common.colorNight : Common.colorWordImage;
		Color inactiveColor = (nightMode == 1) ? Common.colorNight : Common.colorGray;
		if (this.option == "Question")
		{
			questionButton.GetComponent<Image>().color = optionPanelButtonColor;
			noteButton.GetComponent<Image>().color = inactiveColor;
		}
		if (this.option == "Note")
		{
			questionButton.GetComponent<Image>().color = inactiveColor;
			noteButton.GetComponent<Image>().color = optionPanelButtonColor;
		}
	}

	private void SetScrollViewsVisibility()
	{
		// Only the values "Question" and "Note" change visibility; any other value leaves the
		// panels as they are.
		if (option == "Question")
		{
			questionScrollView.SetActive(true);
			noteScrollView.SetActive(false);
			answerOptionsPanel.SetActive(true);
			noteInputPanel.SetActive(false);
		}
		if (option == "Note")
		{
			questionScrollView.SetActive(false);
			noteScrollView.SetActive(true);
			answerOptionsPanel.SetActive(false);
			noteInputPanel.SetActive(true);
		}
	}

	public void OnQuestionClick()
	{
		Common.PlaySoundAudio("button_click");
		if (option == "Question")
		{
			return;
		}
		this.option = "Question";
		this.SetOptionButtons();
		this.SetScrollViewsVisibility();
		// The question text is rebuilt, which also reapplies all screen colours.
		this.SetQuestionText();
		gameManager.AdjustRecordControlsPosition();
	}

	public void OnNoteClick()
	{
		Common.PlaySoundAudio("button_click");
		if (option == "Note")
		{
			return;
		}
		this.option = "Note";
		// Only the first switch to Note since InitParams reloads from PlayerPrefs. Later switches
		// keep whatever is currently displayed.
		countInNote += 1;
		SetOptionButtons();
		SetScrollViewsVisibility();
		gameManager.FadeOutRecorder();
		if (countInNote == 1)
		{
			SetNoteText();
		}
	}

	public void SetNoteText()
	{
		string text = PlayerPrefs.GetString("GrammarNote" + this.part);
		// A missing key reads as an empty string. The stored value "norecord" is also shown as an
		// empty note.
		if (text != "norecord")
		{
			this.noteText.GetComponent<Text>().text = text;
		}
		else
		{
			this.noteText.GetComponent<Text>().text = string.Empty;
		}
		Common.ResetScrollPosition(this.noteScrollView);
	}

	public void OnNoteInputFieldEndEdit()
	{
		// Any end of editing marks the note as changed and not yet synced, so the next SyncNote()
		// on return will send it.
		isNoteSynced = false;
		isNoteEdited = true;

		// In edit mode the input replaces the whole note.
		if (isNoteInEdit)
		{
			isNoteInEdit = false;
			var text = this.noteInputField.GetComponent<InputField>().text;
			this.noteText.GetComponent<Text>().text = text;
			this.noteInputField.GetComponent<InputField>().text = string.Empty;
			PlayerPrefs.SetString("GrammarNote" + this.part, text);
			return;
		}
		
		var inputText = this.noteInputField.GetComponent<InputField>().text;
		this.noteInputField.GetComponent<InputField>().text = string.Empty;
		
		// Otherwise the input is appended on a new line: a note "a" plus input "b" becomes "a\nb".
		// Either way the result is saved and the input field is cleared.
		var currentText = this.noteText.GetComponent<Text>().text;
		if (currentText == string.Empty)
		{
			currentText = inputText;
		}
		else
		{
			currentText = currentText + "\n" + inputText;
		}
		
		this.noteText.GetComponent<Text>().text = currentText;
		
		PlayerPrefs.SetString("GrammarNote" + this.part, currentText);
	}

	public void OnNoteEditClick()
	{
		// Loads the full note into the input field so the next end of editing overwrites it.
		this.isNoteInEdit = true;
		var text = this.noteText.GetComponent<Text>().text;
		this.noteInputField.GetComponent<InputField>().text = text;
	}

	public void OnAllNoteClick()
	{
	}

	public void OnSyncClick()
	{
		// Manual sync requires VIP status, a stored user id, a note not stored as "norecord", and
		// network reachability. Each failure returns early, some with a message.
		if (!Common.IsVIP ()) {
			string userType = PlayerPrefs.GetString ("UserType");
			string description = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可同步语法笔记至云服务器。";
			ShowVIPRegister (description);
			return;
		}

		string userId = PlayerPrefs.GetString("UserId");
		if (userId == string.Empty)
		{
			return;
		}

		string note = PlayerPrefs.GetString("GrammarNote" + this.part);
		
		if (note == "norecord")
		{
			string message = "尚未输入笔记。";
			Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3);
			return;
		}

		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			string message = "无法连接到网络，同步笔记失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3);
			return;
		}

		// The note is marked synced before the request goes out and is escaped for the URL by
		// Common.GetFormattedParamInUrl.
		isNoteSynced = true;
		note = Common.GetFormattedParamInUrl(note);
		string url = Common.GetGrammarNoteSyncUrl(userId, part, note);
		// "Red" is passed back to the callback as its colour argument, so the success message
		// shows in red.
		this.gameManager.GetComponent<Network>().GetFromWWW(url, "Red", this.SyncNote);
	}

	/// <summary>
	/// Runs automatically on return and does not check VIP status. It sends nothing when there is
	/// no user or no note, when the note was not edited since InitParams, or when it was already
	/// synced after the last edit.
	/// </summary>
	private void SyncNote()
	{
		string userId = PlayerPrefs.GetString("UserId");
		if (userId == string.Empty)
		{
			return;
		}

		string note = PlayerPrefs.GetString("GrammarNote" + this.part);
		
		if (note == "norecord")
		{
			return;
		}
		
		if (!isNoteEdited)
		{
			return;
		}
		
		if (isNoteSynced)
		{
			return;
		}

		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			string message = "无法连接到网络，同步笔记失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3);
			return;
		}
		
		isNoteSynced = true;
		note = Common.GetFormattedParamInUrl(note);
		string url = Common.GetGrammarNoteSyncUrl(userId, part, note);
		this.gameManager.GetComponent<Network>().GetFromWWW(url, "Red", this.SyncNote);
	}

	private void SyncNote(WWW www, string color)
	{
		// A message appears only when the trimmed response is exactly "success", and only for the
		// colours "Red" or "White". Any other response is silent.
		string info = www.text.Trim();
		if (info == "success")
		{
			string message = "同步语法笔记成功！";
			if (color == "Red")
			{
				Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3);
			}
			if (color == "White")
			{
				Common.ShowMessage(gameManager.messageText, message, Color.white, 50, 3);
			}
		}
	}

	public void OnSettingsClick()
	{
		// Taps are ignored while the VIP upgrade panel is showing.
		if (!this.IsClickValid())
		{
			return;
		}
		Common.PlaySoundAudio("button_click");

		ReadingSettings panel = this.gameManager.readingSettingsPanel.GetComponent<ReadingSettings>();
		panel.gameManager = this.gameManager;
		panel.displayFrom = "GrammarDetail";
		panel.Show ();
	}

	//点击了返回按钮
	public void OnReturnClick ()
	{
		// Back works in layers. It first closes the settings panel if open. From the Note tab it
		// saves the trimmed note and switches to the Question tab. Only from the Question tab does
		// it leave the screen.
		if (!this.IsClickValid())
		{
			return;
		}

		ReadingSettings panel = this.gameManager.readingSettingsPanel.GetComponent<ReadingSettings>();
		if (panel.isShowing)
		{
			panel.Hide();
			return;
		}

		if (option == "Note")
		{
			string tmpText = this.noteText.GetComponent<Text>().text.Trim();
			PlayerPrefs.SetString("GrammarNote" + part, tmpText);
			this.OnQuestionClick();
			return;
		}

		// Leaving clears the lists and buttons and saves the current level. It then tries an
		// automatic note sync, restores the detail panel and previous display, and submits
		// achievements only if the score changed since entry.
		this.ClearContainers();
		this.ClearAnswerOptionButtons();
		this.SaveLastLevel();
		this.SyncNote();
		this.gameManager.grammarItemDetailSelectPanel.SetActive (true);
		this.questionText.GetComponent<Text>().text = string.Empty;
		this.noteText.GetComponent<Text>().text = string.Empty;
		this.gameManager.display = displayFrom;
		this.gameManager.FadeOutRecorder ();
		scoreOut = PlayerPrefs.GetInt ("Score");
		if (this.scoreIn != this.scoreOut)
		{
			this.gameManager.GetComponent<Network>().SubmitAchievementToServer();
		}
		this.gameObject.SetActive (false);
		this.gameManager.GrammarLevelChooose (part, partName);
	}

	public int GetSavedPassedMaxLevel()
	{
		// A missing key reads as 0 and is treated as level 1.
		int value = PlayerPrefs.GetInt ("GrammarMaxLevel" + part);
		value = value == 0 ? 1 : value;
		return value;
	}

	public int GetSavedLastLevel()
	{
		int value = PlayerPrefs.GetInt ("GrammarLastLevel" + part);
		value = value == 0 ? 1 : value;
		return value;
	}

	public void SaveLastLevel ()
	{
		// After the last question is passed this stores questions.Count + 1.
		PlayerPrefs.SetInt ("GrammarLastLevel" + part, currentLevel);
	}

	protected void SavePassedMaxLevel()
	{
		int passedMaxLevel = GetSavedPassedMaxLevel();
		// The saved maximum only grows. An equal level just rewrites the same value.
		if (currentLevel < passedMaxLevel)
		{
			return;
		}
		PlayerPrefs.SetInt ("GrammarMaxLevel" + part, currentLevel);
	}

	private void ClearContainers()
	{
		currentOptions.Clear();
		currentAnswerOptions.Clear();
	}

	private void ClearAnswerOptionButtons()
	{
		// Destroys every button and empties the inner and outer lists in place, since the buttons
		// hold a reference to the same outer list.
		for (int i = 0; i < answerOptionButtons.Count; i++)
		{
			List<GameObject> lst = answerOptionButtons[i];
			for (int j = 0; j < lst.Count; j++)
			{
				Destroy(lst[j]);
			}
			lst.Clear();
		}
		answerOptionButtons.Clear();
	}

	private bool IsClickValid()
	{
		// Blocks other buttons while the VIP upgrade panel is showing.
		if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing)
		{
			return false;
		}
		return true;
	}
}
