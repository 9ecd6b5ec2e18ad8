/*
 * Drives a menu that lets the player pick one of fifteen exam levels for a competition, laying the
 * level buttons out in a two-column scrolling grid and wiring each button's DegreeButton with the
 * game manager, its level and this panel as its origin. PlayInAnimation and Show both relabel the
 * header, description and buttons, recompute the grid and record this panel in
 * gameManager.display; only PlayInAnimation also slides the panel in from the left. OnReturnClick
 * slides it back out and hands the display back to whatever displayFrom holds. The scroll handler
 * toggles the up and down hint images.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WordCompetitionSelect : MonoBehaviour {

	public GameManager gameManager;
	public GameObject headerText;
	public GameObject returnButton;
	public GameObject descriptionText;
	public GameObject countrySwitchButton;

	public string displayFrom;
	public string degree;
	public int degreeIndex = 0;

	public GameObject scrollView;
	public GameObject buttonsPanel;
	public GameObject primaryButton;
	public GameObject juniorButton;
	public GameObject highButton;
	public GameObject L4Button;
	public GameObject L6Button;
	public GameObject PGEEButton;
	public GameObject SATButton;
	public GameObject BECButton;
	public GameObject TOEICButton;
	public GameObject TEM4Button;
	public GameObject TEM8Button;
	public GameObject IELTSButton;
	public GameObject TOEFLButton;
	public GameObject GREButton;
	public GameObject GMATButton;
	public GameObject upImage;
	public GameObject downImage;

	public bool isModeButtonsAnimating = false;

	private List<Vector2> originPositions = new List<Vector2>();

	public string type;

	// Use this for initialization
	void Start () {
		// Sizes the return button in proportion to the current screen width.
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Each access builds a fresh array in a fixed order; that order decides grid placement, with
	/// even indices in the left column and odd ones in the right.
	/// </summary>
	public GameObject[] buttons
	{
		get {return new GameObject[] {primaryButton, juniorButton, highButton, L4Button, L6Button, PGEEButton, SATButton, BECButton, TOEICButton, TEM4Button, TEM8Button, IELTSButton, TOEFLButton, GREButton, GMATButton};}
	}

	private void SetTexts()
	{
		headerText.GetComponent<Text>().text = "擂台-" + Common.GetTypeName(gameManager.competitionType).Replace(" ", string.Empty);
		Common.SetFontSize(headerText, 0.8f);
		descriptionText.GetComponent<Text>().text = string.Empty;
		// The description is cleared first, so a competition type that matches none of the cases
		// leaves it empty.
		SetDescriptionText();

		// The accent toggle is shown only in the Competition scene with the Symbol type, and its
		// label reflects the stored EN preference.
		if (gameManager.scene == "Competition" && gameManager.competitionType == "Symbol") {
			countrySwitchButton.SetActive(true);
			int EN = PlayerPrefs.GetInt("EN");
			string text = EN == 1 ? "美音" : "英音";
			countrySwitchButton.GetComponentInChildren<Text>().text = text;
			Common.SetFontSizeByPixel(countrySwitchButton, 58);
		}
		else {
			countrySwitchButton.SetActive(false);
		}
	}

	private void InitButtonsPosition()
	{
		float windowWidth = gameObject.GetComponent<RectTransform>().rect.width;
		float windowHeight = gameObject.GetComponent<RectTransform>().rect.height;
		// Worked example for a 1000-wide panel: buttons are 370 by about 137, each side gap is 52
		// and the row gap is about 68.5. Even indices start at x = 104 and odd ones at x = 526.
		float buttonWidth = windowWidth * 0.37f;
		float buttonHeight = buttonWidth / 2.7f;
		float outline1 = (windowWidth - buttonWidth * 2) / 5;
		float outline2 = buttonHeight / 2;
		for (int index = 0; index < buttons.Length; index++)
		{
			GameObject button = buttons[index];
			button.SetActive(true);
			button.GetComponent<DegreeButton>().gameManager = gameManager;
			// The level comes from the object name, so "L4Button" gives "L4".
			button.GetComponent<DegreeButton>().degree = button.name.Replace("Button", string.Empty);
			button.GetComponent<DegreeButton>().displayFrom = "WordCompetitionSelect";
			RectTransform rt = button.GetComponent<RectTransform>();
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
			float x = (index % 2 == 0) ? outline1 * 2 : outline1 * 3 + buttonWidth;
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, x, buttonWidth);
			// Integer division makes indices 0 and 1 share row 0, 2 and 3 row 1, and so on.
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, index / 2 * (buttonHeight + outline2), buttonHeight);
		}
		// With 15 buttons, (15 + 1) / 2 gives 8 rows. The trailing row gap is removed, so the
		// panel ends at the bottom of the last row.
		float buttonsPanelHeight = (buttons.Length + 1) / 2 * (buttonHeight + outline2) - outline2;
		buttonsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonsPanelHeight);
	}

	private void SetButtonTexts()
	{
		primaryButton.GetComponentInChildren<Text>().text = "小 学";
		Common.SetFontSize(primaryButton);
		juniorButton.GetComponentInChildren<Text>().text = "初 中";
		Common.SetFontSize(juniorButton);
		highButton.GetComponentInChildren<Text>().text = "高 中";
		Common.SetFontSize(highButton);
		L4Button.GetComponentInChildren<Text>().text = "四 级";
		Common.SetFontSize(L4Button);
		L6Button.GetComponentInChildren<Text>().text = "六 级";
		Common.SetFontSize(L6Button);
		PGEEButton.GetComponentInChildren<Text>().text = "考 研";
		Common.SetFontSize(PGEEButton);
		SATButton.GetComponentInChildren<Text>().text = "SAT";
		Common.SetFontSize(SATButton);
		BECButton.GetComponentInChildren<Text>().text = "BEC";
		Common.SetFontSize(BECButton);
		TOEICButton.GetComponentInChildren<Text>().text = "托业";
		Common.SetFontSize(TOEICButton);
		TEM4Button.GetComponentInChildren<Text>().text = "专四";
		Common.SetFontSize(TEM4Button);
		TEM8Button.GetComponentInChildren<Text>().text = "专八";
		Common.SetFontSize(TEM8Button);
		IELTSButton.GetComponentInChildren<Text>().text = "雅 思";
		Common.SetFontSize(IELTSButton);
		TOEFLButton.GetComponentInChildren<Text>().text = "托 福";
		Common.SetFontSize(TOEFLButton);
		GREButton.GetComponentInChildren<Text>().text = "GRE";
		Common.SetFontSize(GREButton);
		GMATButton.GetComponentInChildren<Text>().text = "GMAT";
		Common.SetFontSize(GMATButton);
	}

	private void SetDescriptionText()
	{
		// The item count is four times the number of competition levels. The Phrase case uses a
		// fixed 18 in its place.
		int number = Common.countCompetitionLevels * 4;
		string text = string.Empty;
		if (gameManager.competitionType == "Symbol") {
			text = string.Format("擂台说明：每个单词擂台包含{0}个随机选取的相应级别下的高频单词的音标，比赛选出所有正确音标的时间，用时少者胜出。（完成一次擂台奖励{1}分）", number, Common.competitionBonus);
		}
		if (gameManager.competitionType == "Word") {
			text = string.Format("擂台说明：每个单词擂台包含{0}个随机选取的相应级别下的高频单词，比赛选出所有正确单词的时间，用时少者胜出。（完成一次擂台奖励{1}分）", number, Common.competitionBonus);
		}
		if (gameManager.competitionType == "Listening") {
			text = string.Format("擂台说明：每个听力擂台包含{0}个随机选取的相应级别下的高频单词，比赛根据语音选出所有正确单词的时间，用时少者胜出。（完成一次擂台奖励{1}分）", number, Common.competitionBonus);
		}
		if (gameManager.competitionType == "Phrase") {
			text = string.Format("擂台说明：每个短语擂台包含{0}个随机选取的相应级别下的短语，比赛根据释义选出所有正确短语的时间，用时少者胜出。（完成一次擂台奖励{1}分）", 18, Common.competitionBonus);
		}
		descriptionText.GetComponent<Text>().text = text;
		Common.SetFontSizeByPixel(descriptionText, 62);
	}

	public void PlayInAnimation()
	{
		SetTexts();
		SetButtonTexts();
		InitButtonsPosition();
		gameManager.display = "WordCompetitionSelect";
		gameObject.SetActive(true);
		upImage.SetActive(false);
		downImage.SetActive(true);
		// Puts the panel's centre one half-width off the left edge so it starts out of view, then
		// tweens it to the screen centre over 0.3 seconds.
		Vector2 startPosition = new Vector2(-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = startPosition;
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() =>
	    {
	        // The scroll position is reset only once the slide finishes.
	        Common.ResetScrollPosition(scrollView);
	    });
	}

	public void Show()
	{
		SetTexts();
		SetButtonTexts();
		InitButtonsPosition();
		gameManager.display = "WordCompetitionSelect";
		gameObject.SetActive(true);
		// Both entry paths start with only the down hint visible.
		upImage.SetActive(false);
		downImage.SetActive(true);
	}

	public void OnScrollViewValueChanged()
	{
		// Unity's vertical scrollbar value is near 1 at the top and near 0 at the bottom. Below
		// 0.1 only the up hint shows, above 0.9 only the down hint shows, and in between both
		// show.
		float value = scrollView.GetComponent<ScrollRect>().verticalScrollbar.value;
		if (value < 0.1f) {
			upImage.SetActive(true);
			downImage.SetActive(false);
		}
		else if (value > 0.9f) {
			upImage.SetActive(false);
			downImage.SetActive(true);
		}
		else {
			upImage.SetActive(true);
			downImage.SetActive(true);
		}
	}

	public void OnCountrySwitchClick()
	{
		// Flips the stored EN preference between 0 and 1, relabels the button and shows a
		// 2.5-second message. Any value other than 1, including a missing key read as 0, is
		// switched to 1.
		int EN = PlayerPrefs.GetInt("EN");
		if (EN == 1) {
			PlayerPrefs.SetInt("EN", 0);
			countrySwitchButton.GetComponentInChildren<Text>().text = "英音";
			Common.ShowMessage(gameManager.messageText, "已切换到美音", Common.colorPartWord, 52, 2.5f);
		}
		else {
			PlayerPrefs.SetInt("EN", 1);
			countrySwitchButton.GetComponentInChildren<Text>().text = "美音";
			Common.ShowMessage(gameManager.messageText, "已切换到英音", Common.colorPartWord, 52, 2.5f);
		}
	}

	public void OnReturnClick()
	{
		// While the flag is set, return clicks are ignored.
		if (isModeButtonsAnimating) {return;}
		gameObject.GetComponent<RectTransform>().transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
        {
            // The display is handed back and the panel deactivated only after the 0.3-second
            // slide-out completes.
            gameManager.display = displayFrom;
            gameObject.SetActive(false);
        });
	}	
}
