/*
 * Runs the level choose panel for new-words play. It builds a header from the current scene and
 * mode, and lays out level buttons in a grid inside a scroll view, one page at a time. It sends a
 * chosen level into mode.EnterGame after clearing other panels' state. PlayInAnimation slides the
 * panel in and builds the grid once the slide ends; Show builds it at once. The levelButtons list
 * is the shared state: each page adds to it, it drives the more-levels button and the scroll
 * position, and ClearLevelButtons empties it on entering a game, returning or reopening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NewWordsLevelChoose : MonoBehaviour {

		public GameObject headerText;
		public GameObject returnButton;
		public GameObject messageText;
		public GameObject levelButton;
		public GameObject levelChooseScrollView;
		public GameManager gameManager;
		public Mode mode;
		public GameObject levelChooseImage;
		public GameObject moreLevelsButton;
		/// <summary>
		/// Every instantiated level button in level order; its Count is both the start index of the
		/// next page and the highest level loaded.
		/// </summary>
		public List<GameObject> levelButtons = new List<GameObject>();
		public bool playInAnimation = true;

		/// <summary>
		/// Holds the current more-levels button; InstatiateLevelButtons destroys the old one before
		/// deciding whether to make a new one.
		/// </summary>
		private GameObject moreLevelsButtonObj;

		/// <summary>
		/// Set in InstatiateLevelButtons from the content image width; buttons are square, so
		/// heightButton always equals widthButton.
		/// </summary>
		private float widthButton;
		private float heightButton;

		/// <summary>
		/// Page size from Common.GetCountLevelOnInit, cached so OnMoreLevelsButtonClick loads later
		/// pages of the same size.
		/// </summary>
		private int countLevelOnInit;

		/// <summary>
		/// Screen that opened this panel; OnReturnClick restores gameManager.display to it and uses
		/// it to choose which panel to show and with what argument.
		/// </summary>
		public string displayFrom;
		/// <summary>
		/// Copied into gameManager.newWordsType when a level is entered.
		/// </summary>
		public string newWordsSelect;

		// Use this for initialization
		void Start () {
				Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
		}
	
		// Update is called once per frame
		void Update () {
	
		}

		/// <summary>
		/// Picks the header by substring of gameManager.scene, tested in the order Novel, Course,
		/// ListeningExam, Reading. Any other scene builds its header from the mode name plus the
		/// type name of the scene with "NewWords" removed.
		/// </summary>
		public void SetLevelChooseHeaderText() {
				string text = string.Empty;
				if (gameManager.scene.Contains("Novel")) {
						text = "世界名著生词闯关";
				} else if (gameManager.scene.Contains("Course")) {
						text = "课程生词闯关";
				} else if (gameManager.scene.Contains("ListeningExam")) {
						text = "听力真题生词闯关";
				} else if (gameManager.scene.Contains("Reading")) {
						text = "阅读理解生词闯关" + "\n" + Common.GetModeName(gameManager.modeReadingIndex).Replace(" ", string.Empty);
				} else {
						string textModeNewWords = Common.GetModeName(gameManager.modeIndex).Replace(" ", string.Empty) + 
								Common.GetTypeName(gameManager.scene.Replace("NewWords", string.Empty)).Replace(" ", string.Empty);
						textModeNewWords += "生词闯关";
						
						// Graded modes get the textbook name in front and a second line naming the
						// part. Mode indices ending in 15 (e.g. 115 or 215) use the NCE part name
						// and drop one fixed substring. Those ending in 1 use the high-grade part
						// with term - 1. All others use the grade and term names.
						if (mode.hasGrade) {
								if (mode.modeIndex % 100 == 15) {
										textModeNewWords = Common.GetTextBookName(mode.textbook) + textModeNewWords.Replace("新概念", string.Empty) + 
													"\r\n" + Common.GetNCEGradePartName(mode.term);
								} else if (mode.modeIndex % 100 == 1) {
										textModeNewWords = Common.GetTextBookName(mode.textbook) + textModeNewWords + 
													"\r\n" + Common.GetHighGradePartName(mode.textbook, mode.term - 1);
								} else {
										textModeNewWords = Common.GetTextBookName(mode.textbook) + textModeNewWords + 
													"\r\n" + Common.GetGradeName(mode.grade) + Common.GetTermName(mode.term);
								}
						}

						text = textModeNewWords;
				}

				// Adjust font size
				float fontSize = text.Length > 7 ? 0.39f : 0.50f;
				Common.SetFontSize(headerText.gameObject, fontSize);

				// Set Words mode in level choose
				headerText.gameObject.GetComponentInChildren<Text>().text = text;
		}

		/// <summary>
		/// Sets the header and removes old buttons before the slide. It then puts the panel's
		/// center at -width/2, one screen to the left, and tweens it to the screen center over 0.3
		/// s.
		/// </summary>
		public void PlayInAnimation() {
				gameObject.SetActive(true);
				gameManager.HideBannerAd();
				gameManager.display = "NewWordsLevelChoose";
				SetLevelChooseHeaderText();
				ClearLevelButtons();

				// Set initial position
				Vector2 position = new Vector2(-Screen.width/2, Screen.height/2);
				gameObject.transform.position = position;

				gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width/2, 0.3f, false)
						.OnComplete(() => {
								// The reading and novel reading panels are turned off only once
								// the slide has finished; the first page is then built the same
								// way Show builds it.
								gameManager.readingPanel.SetActive(false);
								gameManager.novelReadingPanel.SetActive(false);

								int startLevel = 0;
								countLevelOnInit = Common.GetCountLevelOnInit();
								int countLevel = mode.countLevel;
								// The first page is the smaller of the level total and the page
								// size; e.g. 35 levels with a page of 40 build 35 buttons and no
								// more-levels button, while 100 levels build 40 plus that button.
								int count = countLevel < countLevelOnInit ? countLevel : countLevelOnInit;
								InstatiateLevelButtons(startLevel, count, countLevel, true);

								// Set scroll view position
								int savedLastLevel = mode.GetSavedLastLevel();
								SetLevelChooseScrollPosition(savedLastLevel);

								PlayMessageTextAniamtion();
						});
		}

		/// <summary>
		/// Same build as the end of PlayInAnimation, but immediate. It has no slide, no header
		/// refresh and no hiding of the reading panels, and the panel stays where it is.
		/// </summary>
		public void Show() {
				gameObject.SetActive(true);
				gameManager.HideBannerAd();
				gameManager.display = "NewWordsLevelChoose";
				ClearLevelButtons();

				int startLevel = 0;
				countLevelOnInit = Common.GetCountLevelOnInit();
				int countLevel = mode.countLevel;
				int count = countLevel < countLevelOnInit ? countLevel : countLevelOnInit;
				InstatiateLevelButtons(startLevel, count, countLevel, true);

				// Set scroll view position
				int savedLastLevel = mode.GetSavedLastLevel();
				SetLevelChooseScrollPosition(savedLastLevel);

				PlayMessageTextAniamtion();
		}

		/// <summary>
		/// Appends buttons from level startLevel + 1 in rows of Common.levelButtonCountByRow, never
		/// past maxLevel. It adds a more-levels button while fewer than maxLevel buttons exist,
		/// then sizes the content so the scroll view can reach every row.
		/// </summary>
		private void InstatiateLevelButtons(int startLevel, int count, int maxLevel, bool visible) {
				GameObject levelButtonObj;

				// Sizes come from the content image width: the left margin is width/32 and each
				// square button is 0.1875 of the width. E.g. a 640-wide image gives a margin of 20
				// and 120-wide buttons, so with five per row they span 20 to 620.
				float levelChooseButtonWidth = levelChooseImage.GetComponent<RectTransform>().rect.width;
				float facetSize = levelChooseButtonWidth / 32f; // Based on image size, please don't modify
				widthButton = 0.1875f * levelChooseButtonWidth; // Based on image size, please don't modify
				heightButton = widthButton;
		
				float initialX = facetSize;
				// Row index of the first new button, so later pages continue below earlier ones;
				// e.g. startLevel 40 with 5 per row gives 8.
				int rowStarted = startLevel / Common.levelButtonCountByRow;

				// j is declared outside the loop because the more-levels button and the content
				// height both use the row where the loop stopped.
				int j;
				int i = 0;
				// The inner loop stops only at maxLevel, not at count, so count is rounded up to
				// whole rows. E.g. count 12 with 5 per row makes 3 rows and 15 buttons unless
				// maxLevel is smaller.
				int rowCount = (int)Mathf.Ceil((float)count / Common.levelButtonCountByRow);
				for (j = 0; j < rowCount; j++) {
						for (int h = 0; h < Common.levelButtonCountByRow; h++) {
								i = j * Common.levelButtonCountByRow + h + startLevel;
								// i is the zero-based level index; reaching maxLevel ends this
								// row, and the check after the row ends the outer loop too.
								if (i >= maxLevel) {
										break;
								}
				
								//set level button
								levelButtonObj = Instantiate(levelButton) as GameObject;
								levelButtons.Add(levelButtonObj);
								levelButtonObj.transform.SetParent(levelChooseImage.transform);
								levelButtonObj.SetActive(visible);
				
								// Set level button level and type
								NewWordsLevelButton newWordsLevelButton = levelButtonObj.GetComponent<NewWordsLevelButton>();
								newWordsLevelButton.gameManager = gameManager;
								// The level is set before SetLevelButton because the lock check
								// and the label both read it.
								newWordsLevelButton.level = i + 1;
								newWordsLevelButton.SetLevelButton();
				
								RectTransform elRectTransform = levelButtonObj.GetComponent<RectTransform>();
								elRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
								elRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
								// Buttons touch edge to edge with no gaps: the left inset is the
								// margin plus h widths, and the top inset is the absolute row
								// number times the height.
								elRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, initialX + widthButton * h, widthButton);
								elRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightButton * (j + rowStarted), heightButton);
						}
						// A stop at maxLevel leaves j on that row; a full run leaves j equal to
						// rowCount, one past the last row built.
						if (i >= maxLevel) {
								break;
						}
				}

				// Add more levels button
				if (moreLevelsButtonObj != null) {
						// Only one more-levels button may exist, so the previous page's button
						// goes before a new one is considered.
						Destroy(moreLevelsButtonObj);
				}
				// More levels remain only while the count is below maxLevel. The full-width button
				// then takes the row after the last one built, e.g. row 8 after 40 buttons at 5
				// per row.
				if (levelButtons.Count != maxLevel) {
						moreLevelsButtonObj = Instantiate(moreLevelsButton) as GameObject;
						moreLevelsButtonObj.GetComponent<Button>().onClick.AddListener(() => {
								OnMoreLevelsButtonClick(moreLevelsButtonObj);
						});
						moreLevelsButtonObj.transform.SetParent(levelChooseImage.transform);
						moreLevelsButtonObj.GetComponentInChildren<Text>().text = "点击加载更多关卡";
						Common.SetFontSizeByPixel(moreLevelsButtonObj, 60);

						RectTransform elRectTransform2 = moreLevelsButtonObj.GetComponent<RectTransform>();
						elRectTransform2.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, levelChooseButtonWidth);
						elRectTransform2.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
						elRectTransform2.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, levelChooseButtonWidth);
						elRectTransform2.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightButton * (j + rowStarted), heightButton);
				}

				// Adjust content height
				float contentHeight = heightButton * (j + rowStarted + 1);

				// Adjust content height to fit scroll view
				float scrollViewHeight = levelChooseScrollView.GetComponent<RectTransform>().rect.height;
				// The content is never shorter than the viewport, so a short list still fills the
				// scroll view.
				contentHeight = contentHeight < scrollViewHeight ? scrollViewHeight : contentHeight;
				levelChooseImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, contentHeight);
		}

		/// <summary>
		/// Fills the message line with the level total and a new-word count. Symbol scenes count
		/// mode.newWordsRemain; all others count mode.newWords.
		/// </summary>
		private void PlayMessageTextAniamtion() {
				messageText.SetActive(true);
			
				int count = 0;
				if (gameManager.scene.Contains("Symbol")) {
						count = mode.newWordsRemain.Count;
				} else {
						count = mode.newWords.Count;
				}
				int countLevel = mode.countLevel;

				messageText.SetActive(true);
				string text = string.Format("生词关卡总数：{0}  单词生词数：{1}", countLevel, count);
				messageText.GetComponent<Text>().text = text;
				Common.SetFontSizeByPixel(messageText, 58);
		}

		/// <summary>
		/// Re-runs the lock check on every existing button after the user's VIP status may have
		/// changed. It returns early if the panel has no gameManager yet or holds no buttons.
		/// </summary>
		public void RefreshAfterVIPRegister() {
				if (gameManager == null) {
						return;
				}

				if (levelButtons.Count == 0) {
						return;
				}

				for (int i = 0; i < levelButtons.Count; i++) {
						levelButtons[i].GetComponent<NewWordsLevelButton>().SetLevelButton();
				}
		}

		/// <summary>
		/// Maps a level to a vertical scrollbar value, with 1 at the top for a bottom-to-top
		/// scrollbar. Levels up to 20 go to the top; others are placed relative to the loaded
		/// button count plus one row. E.g. level 41 with 60 buttons and 5 per row gives 0.999999 -
		/// 40/65 ≈ 0.385.
		/// </summary>
		public void SetLevelChooseScrollPosition(int level) {
				// Set scroll view lower position
				int tempLevel = level <= 20 ? 1 : level;
				float value = 0.999999f - (float)(tempLevel - 1) / (levelButtons.Count + Common.levelButtonCountByRow);
				levelChooseScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = value;
		}

		/// <summary>
		/// Rounds down to a multiple of 5 and adds (level - 200) / 20 with integer division. E.g.
		/// 437 gives 435 + 11 = 446, while 100 gives 100 + (-5) = 95.
		/// </summary>
		public virtual int GetAdjustLevelToSetScrollPosition(int level) {
				int adjustLevel = level / 5 * 5 + (level - 200) / 20;
				return adjustLevel;
		}

		public void OnMoreLevelsButtonClick(GameObject go) {
				// The current count is both the zero-based index of the next level and the number
				// of the last loaded level, e.g. 40 after the first page of 40.
				int startLevel = levelButtons.Count;
				// A later page runs up to mode.countLevel.
				InstatiateLevelButtons(startLevel, countLevelOnInit, mode.countLevel, true);
				// Scrolls using the last previously loaded level, now measured against the larger
				// button count.
				SetLevelChooseScrollPosition(startLevel);
		}

		private void FadeInHeaders() {
				Common.FadeInText(headerText, 0.5f);
				Common.FadeInButton(returnButton, 0.5f);
		}

		/// <summary>
		/// Clears leftovers in each mode object that exists, removes the level buttons, and marks
		/// the scene as a NewWords scene. It clears both new-words panels' containers and starts
		/// the level through mode.EnterGame. Some scenes then have their panel call OnEnglishClick
		/// and clear its buttons or word items.
		/// </summary>
		public void EnterGame(int level) {
				// Clear Word and SymbolWord container objects
				if (gameManager.mode != null) {
						gameManager.mode.ClearOnReturn();
				}
				if (gameManager.modeNewWords != null) {
						gameManager.modeNewWords.ClearOnReturn();
				}
				if (gameManager.modeListeningNewWords != null) {
						gameManager.modeListeningNewWords.ClearOnReturn();
				}
				if (gameManager.modePhraseNewWords != null) {
						gameManager.modePhraseNewWords.ClearOnReturn();
				}
				if (gameManager.modeSymbolGameNewWords != null) {
						gameManager.modeSymbolGameNewWords.ClearOnReturn();
				}

				ClearLevelButtons();

				gameManager.newWordsType = newWordsSelect;

				string scene = gameManager.scene;
				// The suffix is added only once, e.g. "Reading" becomes "ReadingNewWords" and
				// "ReadingNewWords" stays as is; the exact-name checks below need this form.
				gameManager.scene = scene.Contains("NewWords") ? scene : scene + "NewWords";
				gameManager.newWordsType = newWordsSelect;

				// Clear container
				gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>().ClearContainers();
				gameManager.newWordsPanel.GetComponent<NewWords>().ClearContainers();

				// Enter game
				mode.EnterGame(level);

				// Attention: Don't remove this
				if (gameManager.scene == "SymbolNewWords" && gameManager.symbolType == "Words") {
						gameManager.symbolWordsPanel.GetComponent<SymbolWords>().ClearButtons();
				}
				if (gameManager.scene == "ReadingNewWords") {
						gameManager.readingPanel.GetComponent<Reading>().OnEnglishClick();
						gameManager.readingPanel.GetComponent<Reading>().ClearButtons();
				}
				if (gameManager.scene == "JokeNewWords") {
						gameManager.readingPanel.GetComponent<Reading>().OnEnglishClick();
						gameManager.readingPanel.GetComponent<Reading>().ClearButtons();
				}
				if (gameManager.scene == "NovelNewWords") {
						gameManager.novelReadingPanel.GetComponent<NovelReading>().OnEnglishClick();
						gameManager.novelReadingPanel.GetComponent<NovelReading>().ClearWordItems();
				}
				if (gameManager.scene == "CourseNewWords") {
						gameManager.coursePanel.GetComponent<Course>().OnEnglishClick();
						gameManager.coursePanel.GetComponent<Course>().ClearWordItems();
				}
				if (gameManager.scene == "ListeningExamNewWords") {
						gameManager.listeningExamPanel.GetComponent<ListeningExam>().OnEnglishClick();
						gameManager.listeningExamPanel.GetComponent<ListeningExam>().ClearWordItems();
				}
		}

		/// <summary>
		/// Unity's Destroy is deferred to the end of the frame, but the list is emptied at once, so
		/// a rebuild in the same frame starts counting from zero.
		/// </summary>
		public void ClearLevelButtons() {
				for (int i = 0; i < levelButtons.Count; i++) {
						Destroy(levelButtons[i]);
				}
				levelButtons.Clear();
		}

		/// <summary>
		/// Hides the panel, restores display and removes the buttons. Reached from a play screen,
		/// reading-type scenes turn their own panel back on and drop the NewWords suffix. Reached
		/// from welcome, Reading goes to DegreeSelect and the other reading-type scenes to
		/// NewWordsSelect, with the scene left as is. Every other scene falls through to the
		/// NewWordsAdd or SymbolWords path.
		/// </summary>
		public void OnReturnClick() {
				// Exclude double click
				if (!IsClickValid()) {
						return;
				}

				gameObject.SetActive(false);
				gameManager.display = this.displayFrom;

				ClearLevelButtons();

				if (!gameManager.isNewWordsFromWelcome) {
						if (gameManager.scene == "Reading" || gameManager.scene == "ReadingNewWords") {
								gameManager.readingPanel.SetActive(true);
								gameManager.display = "Reading";
								gameManager.scene = gameManager.scene.Replace("NewWords", string.Empty);
								return;
						}
						else if (gameManager.scene == "Novel" || gameManager.scene == "NovelNewWords") {
								gameManager.novelReadingPanel.SetActive(true);
								gameManager.display = "NovelReading";
								gameManager.scene = gameManager.scene.Replace("NewWords", string.Empty);
								return;
						}
						else if (gameManager.scene == "Joke" || gameManager.scene == "JokeNewWords") {
								gameManager.readingPanel.SetActive(true);
								gameManager.display = "Reading";
								gameManager.scene = gameManager.scene.Replace("NewWords", string.Empty);
								return;
						} else if (gameManager.scene == "Course" || gameManager.scene == "CourseNewWords") {
								gameManager.coursePanel.SetActive(true);
								gameManager.display = "Course";
								gameManager.scene = gameManager.scene.Replace("NewWords", string.Empty);
								return;
						} else if (gameManager.scene == "ListeningExam" || gameManager.scene == "ListeningExamNewWords") {
								gameManager.listeningExamPanel.SetActive(true);
								gameManager.display = "ListeningExam";
								gameManager.scene = gameManager.scene.Replace("NewWords", string.Empty);
								return;
						}
				} else {
						if (gameManager.scene == "Reading" || gameManager.scene == "ReadingNewWords") {
								gameManager.degreeSelectPanel.GetComponent<DegreeSelect>().Show();
								gameManager.display = "DegreeSelect";
								return;
						} else if (gameManager.scene == "Novel" || gameManager.scene == "NovelNewWords") {
								gameManager.newWordsSelectPanel.GetComponent<NewWordsSelect>().Show();
								return;
						} else if (gameManager.scene == "Joke" || gameManager.scene == "JokeNewWords") {
								gameManager.newWordsSelectPanel.GetComponent<NewWordsSelect>().Show();
								return;
						} else if (gameManager.scene == "Course" || gameManager.scene == "CourseNewWords") {
								gameManager.newWordsSelectPanel.GetComponent<NewWordsSelect>().Show();
								return;
						} else if (gameManager.scene == "ListeningExam" || gameManager.scene == "ListeningExamNewWords") {
								gameManager.newWordsSelectPanel.GetComponent<NewWordsSelect>().Show();
								return;
						}
				}

				// Common scene
				if (!gameManager.isNewWordsFromWelcome) {
						gameManager.scene = gameManager.scene.Replace("NewWords", string.Empty);
				}

				// Retain newWordsAdd status
				NewWordsAdd newWordsAdd = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
				// The mode's grade data is passed on so the NewWordsAdd panel opens with the same
				// textbook, grade and term.
				newWordsAdd.gameManager = gameManager;
				newWordsAdd.hasGrade = mode.hasGrade;
				newWordsAdd.textbook = mode.textbook;
				newWordsAdd.grade = mode.grade;
				newWordsAdd.term = mode.term;

				// Set newWordsAdd showing from
				newWordsAdd.displayFrom = "NewWordsLevelChoose";

				PlayerPrefs.SetString("NewWordsSelect", gameManager.scene);
				SymbolWords symbolWords = gameManager.symbolWordsPanel.GetComponent<SymbolWords>();
				// Coming from SymbolWords shows it with false. Coming from Game, SymbolGame,
				// SymbolAccent, Listening or Phrase passes true. Anything else passes false. In
				// the last two cases a Symbol scene with Words type opens SymbolWords, and every
				// other scene opens NewWordsAdd.
				if (displayFrom == "SymbolWords") {
						symbolWords.Show(false);
				} else if (displayFrom == "Game" || displayFrom == "SymbolGame" ||
						displayFrom == "SymbolAccent" || displayFrom == "Listening" ||
						displayFrom == "Phrase") {
						if (gameManager.scene == "Symbol" && gameManager.symbolType == "Words") {
								symbolWords.Show(true);
						} else {
								newWordsAdd.Show(true);
						}
				} else {
						if (gameManager.scene == "Symbol" && gameManager.symbolType == "Words") {
								symbolWords.Show(false);
						} else {
								newWordsAdd.Show(false);
						}
				}

				// Moves the panel back to the off-screen left spot that PlayInAnimation starts
				// from.
				gameObject.GetComponent<RectTransform>().DOMoveX(-Screen.width/2, 0.3f, false).OnComplete(() => {});
		}

		/// <summary>
		/// Returns false while the VIP register panel is showing, so a return click during that
		/// dialog does nothing.
		/// </summary>
		private bool IsClickValid() {
				if (gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing) {
						return false;
				} else {
						return true;
				}
		}
}
