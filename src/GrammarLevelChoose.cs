/*
 * Builds and runs the level-selection grid for one grammar part. InitLevelChoosePanel parses the
 * part's text resource into question and answer lists kept in static fields, so every instance
 * shares them until OnReturnClick clears them. It then creates buttons in batches of 200 up to the
 * saved passed level, scrolls to the last played level, and starts the fade-in and pulsing
 * animations. A load-more button appends the next batch, and EnterGame hands the lists and the
 * chosen level to the GrammarGame panel. Set gameManager, part and partName before calling
 * InitLevelChoosePanel, because the resource name and the header depend on them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Text;
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;

public class GrammarLevelChoose : MonoBehaviour
{
	public GameObject headerText;
	public GameObject returnButton;
	public GameObject messageText;
	public GameObject grammarLevelButton;
	public GameObject levelChooseScrollView;
	public GameManager gameManager;
	public GameObject ongoingLevelButton;
	public GameObject animationLevelButton;
	public GameObject levelChooseImage;
	/// <summary>
	/// Buttons that exist now, in level order: entry i is level i+1. InstatiateLevelButtons appends
	/// to it and ClearLevelButtons destroys every entry.
	/// </summary>
	public List<GameObject> levelButtons = new List<GameObject>();
	public GameObject moreLevelsButton;
	/// <summary>
	/// Holds at most one load-more button, because each build destroys the previous one before it
	/// may create a new one.
	/// </summary>
	GameObject moreLevelsButtonObj;

	/// <summary>
	/// Set by InstatiateLevelButtons and reused by PlayOngoingLevelButtonAnimation, so the overlay
	/// can only be sized after a batch has been built.
	/// </summary>
	float widthButton;
	float heightButton;

	public bool playInAnimation = true;
	public bool isGameEntered;

	/// <summary>
	/// Buttons up to this level are marked passed, and the button whose level equals it becomes
	/// ongoingLevelButton.
	/// </summary>
	int passedMaxLevel;
	int countLevelOnInit;
	/// <summary>
	/// Static, so the parsed part survives between panel openings and is shared by all instances.
	/// </summary>
	private static List<string> m_Questions;
	private static List<string> m_Answers;
	public int part;
	public string partName;
	public string displayFrom;

	void Start () {
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
	}

	void Update () {
	}

	public List<string> questions {
		get {
			if (m_Questions == null)
			{
				m_Questions = new List<string>();
			}
			return m_Questions;
		}
	}
	public  List<string> answers {
		get {
			if(m_Answers == null)
			{
				m_Answers = new List<string>();
			}
			return m_Answers;
		}
	}
	/// <summary>
	/// The resource text holds the questions before the first '^' and the answer characters after
	/// it. It returns early when questions are already loaded, so a new part loads only after the
	/// lists are cleared.
	/// </summary>
	private void InitContainers()
	{
		if (this.questions.Count != 0)
		{
			return;
		}
		string part = ((TextAsset)Resources.Load("Grammar/GrammarGame" + this.part)).text.Trim();
		// Splits questions at a newline followed by one to three digits, a period and a space.
		var regRule = new Regex("\\n" + @"\d{1,3}\. ");
		string text3 = part.Split(new char[]
		{
			'^'
		})[0].Trim();
		// The text is prefixed with "\n" so the first question also matches. Because each match
		// starts at that newline, its index in the prefixed string equals the index of the digits
		// in text3: for "1. a\n2. b" the matches at 0 and 5 land on '1' and '2'.
		var number = regRule.Matches("\n" + text3);
		string text5 = string.Empty;
		for (var i = 0; i < number.Count; i++)
		{
			if (i < number.Count - 1)
			{
				text5 = text3.Substring(number[i].Index, number[i + 1].Index - number[i].Index).Trim();
			}
			else
			{
				// The last question runs to the end of text3, which is already trimmed.
				text5 = text3.Substring(number[i].Index);
			}
			this.questions.Add(text5);
		}
		string text7 = part.Split(new char[]
		{
			'^'
		})[1].Trim();
		// Each character becomes one answer, so answers[i] pairs with questions[i] by position.
		for (var i = 0; i < text7.Length; i++)
		{
			answers.Add(text7.Substring(i, 1));
		}
	}
	public void SetLevelChooseHeaderText () {
		string text = "语法闯关-" + this.partName;
		// Headers longer than 7 characters use a smaller font ratio.
		float ratio = (text.Length > 7) ? 0.41f : 0.5f;
		Common.SetFontSize(headerText, ratio);
		headerText.GetComponentInChildren<Text>().text = text;
	}
	public void InitLevelChoosePanel () {
		InitContainers();
		levelButtons.Clear();

		int startLevel = 0;
		GrammarGame grammarGame = gameManager.grammarGamePanel.GetComponent<GrammarGame>();
		grammarGame.part = part;
		passedMaxLevel = grammarGame.GetSavedPassedMaxLevel();
		countLevelOnInit = 200;

		// Rounds up to the batch that contains the passed level. For example, passedMaxLevel 250
		// gives 200*(1+1)=400 and 0 gives 200, and the result is then capped at the question
		// count.
		int count = countLevelOnInit * (passedMaxLevel / countLevelOnInit + 1);
		int questionCount = questions.Count;
		count = (questionCount < count) ? questionCount : count;
		// Created inactive. FadeInLevelButtons activates them at alpha 0 and fades them in.
		InstatiateLevelButtons(startLevel, count, visible:false);

		int lastLevel = grammarGame.GetSavedLastLevel();
		SetLevelChooseScrollPosition(lastLevel);
		PlayOngoingLevelButtonAnimation();
		FadeInLevelButtons();
		FadeInMessageText();
	}

	/// <summary>
	/// Places square buttons 0.1875 of the scroll view's width wide, with a left margin of
	/// width/32, in rows of Common.levelButtonCountByRow. The row offset startLevel/rowCount lets
	/// an appended batch continue under the existing rows. It stops at the question count, puts a
	/// load-more button under the last row while levels remain, and resizes the content image.
	/// </summary>
	void InstatiateLevelButtons (int startLevel, int count, bool visible = true) {
		float width = levelChooseScrollView.GetComponent<RectTransform>().rect.width;
		float horizontalContiner = width / 32;
		widthButton = 0.1875f * width;
		heightButton = widthButton;

		float verticalContiner = horizontalContiner;
		int n = questions.Count;
		int line = startLevel / Common.levelButtonCountByRow;
		// Number of rows rounded up: with 5 buttons per row, 200 levels need 40 rows and 7 levels
		// need 2.
		int maxCount = (int)Mathf.Ceil((float)count / Common.levelButtonCountByRow);
		int l;
		int index = 0;
		for (l = 0; l < maxCount; l++) {
			for (int i = 0; i < Common.levelButtonCountByRow; i++) {
				index = l * Common.levelButtonCountByRow + i + startLevel;
				if (index >= n) break;
				GameObject levelButtonObj = Instantiate(grammarLevelButton);
				levelButtons.Add(levelButtonObj);

				levelButtonObj.transform.SetParent(levelChooseImage.transform);
				levelButtonObj.SetActive(visible);

				GrammarLevelButton levelButton = levelButtonObj.GetComponent<GrammarLevelButton>();
				levelButton.gameManager = gameManager;
				levelButton.level = index + 1;
				levelButton.passed = (index + 1 <= passedMaxLevel) ? true : false;
				levelButton.SetLevelButton();

				if (index + 1 == passedMaxLevel) {
					ongoingLevelButton = levelButtonObj;
				}

				RectTransform levelButtonRect = levelButtonObj.GetComponent<RectTransform>();
				levelButtonRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
				levelButtonRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
				levelButtonRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, horizontalContiner + widthButton * i, widthButton);
				levelButtonRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightButton * (l + line), heightButton);
			}
			// Leaves the outer loop too, so l is the row where creation stopped. When the batch
			// fills every row, l equals maxCount, the row below.
			if (index >= n) break;
		}

		if (moreLevelsButtonObj != null) {
			Destroy(moreLevelsButtonObj);
		}
		// Shown only while fewer buttons exist than questions.
		if (levelButtons.Count != n) {
			moreLevelsButtonObj = Instantiate(moreLevelsButton);
			moreLevelsButtonObj.GetComponent<Button>().onClick.AddListener(() => { OnMoreLevelsButtonClick(moreLevelsButtonObj); } );
			moreLevelsButtonObj.transform.SetParent(levelChooseImage.transform);
			moreLevelsButtonObj.GetComponentInChildren<Text>().text = "点击加载更多关卡";
			Common.SetFontSizeByPixel(moreLevelsButtonObj, 60);

			RectTransform levelButtonRect = moreLevelsButtonObj.GetComponent<RectTransform>();
			levelButtonRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			levelButtonRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
			levelButtonRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
			levelButtonRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightButton * (l + line), heightButton);
		}

		// One extra row leaves room for the load-more button. The height is never less than the
		// scroll view's, so scrolling stays well defined.
		float imageHeight = heightButton * (l + line + 1);
		float scrollViewHeight = levelChooseScrollView.GetComponent<RectTransform>().rect.height;
		imageHeight = (imageHeight < scrollViewHeight) ? scrollViewHeight : imageHeight;
		levelChooseImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, imageHeight);

	}

	/// <summary>
	/// Maps a level to the vertical scrollbar value, where 1 is the top, and levels up to 20 show
	/// the top. For example, with 200 buttons and 5 per row, level 101 gives 0.999999 - 100/205 ≈
	/// 0.512.
	/// </summary>
	public void SetLevelChooseScrollPosition (int level) {
		int adjustedLevel = (level <= 20) ? 1 : level;
		var scrollPosition = 0.999999f - (float)(adjustedLevel - 1) / (levelButtons.Count + Common.levelButtonCountByRow);
		levelChooseScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = scrollPosition;
	}

	public virtual int GetAdjustLevelToSetScrollPosition (int level) {
		// Integer division truncates toward zero: 250 gives 250 + 50/20 = 252, and 100 gives 100 +
		// (-100)/20 = 95.
		int adjustedLevel = level / 5 * 5 + (level - 200) / 20;
		return adjustedLevel;
	}

	/// <summary>
	/// Re-applies SetLevelButton to every existing button so the lock state follows the new user
	/// type.
	/// </summary>
	public void RefreshAfterVIPRegister() {
		if (gameManager == null) return;
		for (int i = 0; i < levelButtons.Count; i ++) {
			levelButtons[i].GetComponent<GrammarLevelButton>().SetLevelButton();
		}
	}

	void FadeInLevelButtons () {
		Sequence sequence = DOTween.Sequence();
		float duration = 0.8f;
		for (int i = 0; i < levelButtons.Count; i ++) {
			GameObject levelButton = levelButtons[i];

			Common.ResetAlpha(levelButton, 0);
			Common.ResetTextAlpha(levelButton.GetComponentInChildren<Text>(), 0);
			levelButton.SetActive(true);

			Tweener tweener;
			tweener = levelButton.GetComponent<Image>().DOFade(1, duration);
			// The start time depends only on the column, so column c starts at c*0.16 s and every
			// row fades in left to right at the same time.
			sequence.Insert(i % Common.levelButtonCountByRow * duration / 5f, tweener);
			tweener = levelButton.GetComponentInChildren<Text>().DOFade(1, duration);
			sequence.Insert(i % Common.levelButtonCountByRow * duration / 5f, tweener);
		}
		sequence.OnComplete(
			() => {}
		);
	}

	/// <summary>
	/// Appends the next 200 levels after the existing count, scrolls to the first new one, and
	/// moves the pulsing overlay back onto the ongoing button, which the resized layout may have
	/// moved.
	/// </summary>
	public void OnMoreLevelsButtonClick (GameObject go) {
		int startLevel = levelButtons.Count;
		InstatiateLevelButtons(startLevel, countLevelOnInit);
		SetLevelChooseScrollPosition(startLevel);
		animationLevelButton.transform.position = ongoingLevelButton.transform.position;
	}

	void FadeInMessageText () {
		messageText.SetActive(true);
		string text = string.Format("  关卡总数：{0}  题目数：{0}", questions.Count);
		Common.SetFontSize(messageText, 0.48f);
		messageText.GetComponent<Text>().text = text;
		Common.FadeInText(messageText, 1);
	}

	/// <summary>
	/// Clears the grid and message before handing off. displayFrom tells GrammarGame which panel to
	/// return to.
	/// </summary>
	public void EnterGame (int selectLevel) {
		Common.PlaySoundAudio("button_click");
		isGameEntered = true;
		ClearLevelButtons();
		ClearLevelChooseMessage();
		GrammarGame grammarGame = gameManager.grammarGamePanel.GetComponent<GrammarGame>();
		grammarGame.gameManager = gameManager;
		grammarGame.displayFrom = "GrammarLevelChoose";
		grammarGame.part = part;
		grammarGame.partName = partName;
		grammarGame.questions = questions;
		grammarGame.answers = answers;
		grammarGame.currentLevel = selectLevel;
		grammarGame.PlayInAnimation();
	}

	void ShowVIPRegister () {
		// Reads the stored user type from PlayerPrefs to name it in the upgrade message.
		string currentUserType = PlayerPrefs.GetString("UserType");
		string text = string.Format("当前用户类型为{0}用户，升级为会员用户可解锁所有口语生句关卡。", Common.GetUserTypeName(currentUserType));
		VIPTipRegister vipTipRegister = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
		vipTipRegister.gameManager = gameManager;
		vipTipRegister.from = "GrammarLevelChoose";
		vipTipRegister.displayFrom = "GrammarLevelChoose";
		vipTipRegister.SetTexts(text, 0.19f);
		vipTipRegister.PlayInAnimation();
	}

	/// <summary>
	/// Skips the effect when the saved level exceeds the question count, when no button matches
	/// passedMaxLevel, or when that button is locked for non-VIP users. Otherwise it recolours the
	/// ongoing button and lays a pulsing copy over it.
	/// </summary>
	void PlayOngoingLevelButtonAnimation () {
		GrammarGame grammarGame = gameManager.grammarGamePanel.GetComponent<GrammarGame>();
		int maxLevel = grammarGame.GetSavedPassedMaxLevel();
		if (maxLevel > questions.Count) return;

		if (ongoingLevelButton == null) return;
		if (ongoingLevelButton.GetComponent<GrammarLevelButton>().IsLockNonVIP()) return;

		ongoingLevelButton.GetComponent<Image>().sprite = Resources.Load("bg_levelanimationbutton", typeof(Sprite)) as Sprite;
		ongoingLevelButton.GetComponentInChildren<Text>().color = new Color(1f, 198f / 255f, 0f);

		if (animationLevelButton != null) {
			// Destroys the previous overlay first, so only one pulses at a time.
			Destroy(animationLevelButton);
		}
		animationLevelButton = Instantiate(grammarLevelButton);
		animationLevelButton.transform.SetParent(levelChooseImage.transform);
		GrammarLevelButton levelButton = animationLevelButton.GetComponent<GrammarLevelButton>();
		levelButton.gameManager = gameManager;
		levelButton.level = ongoingLevelButton.GetComponent<GrammarLevelButton>().level;
		levelButton.passed = ongoingLevelButton.GetComponent<GrammarLevelButton>().passed;
		levelButton.isInOngoingLevelButtonAnimation = true;

		RectTransform levelButtonRect = animationLevelButton.GetComponent<RectTransform>();
		levelButtonRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
		levelButtonRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);

		animationLevelButton.GetComponent<Image>().sprite = Resources.Load("bg_levelongoingbutton", typeof(Sprite)) as Sprite;
		Text text = animationLevelButton.GetComponentInChildren<Text>();
		text.text = passedMaxLevel.ToString();
		// The overlay's number is hidden, so only its sprite pulses over the real button.
		Common.ResetTextAlpha(text, 0);

		animationLevelButton.transform.position = ongoingLevelButton.transform.position;
		Vector2 initScale = new Vector2(0.1f, 0.1f);
		Vector2 finalScale = ongoingLevelButton.transform.localScale * 1.1f;
		animationLevelButton.transform.localScale = initScale;
		// Grows from 0.1 to 1.1 times the ongoing button's scale each second and repeats without
		// end.
		animationLevelButton.GetComponent<RectTransform>().DOScale(finalScale, 1.0f).SetLoops(-1);
	}

	public void OnReturnClick() {
		// Ignored while the VIP tip panel is showing.
		if (!IsClickValid()) return;

		ClearLevelButtons();
		// Empties the shared lists so the next InitContainers reloads, possibly for another part.
		questions.Clear();
		answers.Clear();
		gameObject.SetActive(false);
		gameManager.display = displayFrom;
		gameManager.AdjustRecordControlsPosition();
		gameManager.grammarItemSelectPanel.GetComponent<GrammarItemSelect>().Show();
	}

	void ClearLevelButtons () {
		for (int i = 0; i < levelButtons.Count; i ++) {
			Destroy(levelButtons[i]);
		}
		levelButtons.Clear();
		if (animationLevelButton != null) {
			Destroy(animationLevelButton);
		}
	}

	void ClearLevelChooseMessage () {
		messageText.GetComponent<Text>().text = string.Empty;
	}

	bool IsClickValid () {
		if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing) return false;
		return true;
	}

}
