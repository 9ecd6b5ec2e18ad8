/*
 * Builds and runs the level-choice screen for a reading or joke mode. InitLevelChoosePanel clears
 * old buttons and instantiates a grid of ReadingLevelButton objects under levelChooseImage. It
 * then scrolls to the mode's saved last level and fades in the buttons and the article-count text.
 * The levelButtons list is the shared state: the scroll math, the load-more button, the VIP
 * refresh and the clear steps all read it, so ClearLevelButtons must empty it before a rebuild.
 * The screen is left either through EnterGame, which starts a level, or through OnReturnClick,
 * which clears the mode containers and shows the previous panel for the current scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class ReadingLevelChoose : MonoBehaviour {

	public GameObject headerText;
	public GameObject returnButton;
	public GameObject readingMessageText;
	public GameObject levelButton;
	public GameObject levelChooseScrollView;
	public List<GameObject> levelButtons = new List<GameObject>();

	public GameManager gameManager;

	public Mode mode;

	// 底部图片
	public GameObject levelChooseImage;

	// 查看更多级别的按钮
	public GameObject moreLevelsButton;
	private GameObject moreLevelsButtonObj;

	public bool playInAnimation = true;

	private float widthButton;
	private float heightButton;

	// 获取当前蓝色区域的最大的等级
	private int passedMaxLevel;

	// 每次加载的最大关卡数
	private int countLevelOnInit;


	// Use this for initialization
	void Start () {
		
		Common.SetControlSize(this.returnButton, Screen.width/Common.widthReturnButtonUnit);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetLevelChooseHeaderText() {

		// 设置顶部文本
		string headerText = Common.GetSceneName();

		// 幽默笑话场景不显示文章类别
		if(this.gameManager.scene != "Joke") {
			headerText = headerText + "-" + Common.GetModeName(this.mode.modeIndex).Replace("  ", string.Empty);
		}

		// Headers longer than 8 characters get the smaller ratio, so a 9-character header uses
		// 0.48 and an 8-character one uses 0.53.
		float ratio = headerText.Length > 8 ? 0.48f : 0.53f;
		Common.SetFontSize(this.headerText.gameObject, ratio);
		this.headerText.gameObject.GetComponentInChildren<Text>().text = headerText;
	}

	public void InitLevelChoosePanel() {
		
		// 清除原来的按钮信息
		this.ClearLevelButtons();
		
		int startLevel = 0;
		int count = this.mode.countLevel;
		// Passing the full countLevel as count creates every level at once, so the button count
		// matches the total and no load-more button is made.
		this.InstatiateLevelButtons(startLevel, count, false);

		int savedLastLevel = this.mode.GetSavedLastLevel();
		this.SetLevelChooseScrollPosition(savedLastLevel);

		// 出现关卡选择按钮
		this.FadeInLevelButtons();

		// 出现关卡名称等文本信息
		this.FadeInMessageText();
	}

	private void InstatiateLevelButtons(int startLevel, int count, bool visible) {

		// 关卡按钮宽度
		this.widthButton = 0.1875f * levelChooseImage.GetComponent<RectTransform>().rect.width;
		this.heightButton = this.widthButton;

		// 关卡按钮间距
		float padding = levelChooseImage.GetComponent<RectTransform>().rect.width / 32;

		// 总的level数量
		int countLevel = this.mode.countLevel;
		
		// 每次初始化级别之前已加载完毕的行数
		int rowIndexOnStart = startLevel / Common.levelButtonCountByRow;

		// 实例化前level按钮对象;
		GameObject objLevelButton;
		RectTransform levelButtonTransform;

		int row;
		int column;
		int level = 0;
		// This is the number of rows needed for count buttons, rounded up. The inner break still
		// stops early once the mode's total countLevel is reached.
		int lastRow = (int)Mathf.Ceil((float)count / (float)Common.levelButtonCountByRow);

		// 创建按钮
		for (row = 0; row < lastRow; row++) {
			for (column = 0; column < Common.levelButtonCountByRow; column++) {

				// 获取level，并判断是否大于levelcount
				level = row*Common.levelButtonCountByRow + column + startLevel;
				if(level >= countLevel) {
					break;
				}

				// 实例化button
				objLevelButton = Instantiate(this.levelButton);

				// 加入到集合
				this.levelButtons.Add(objLevelButton);

				// 初始化button
				objLevelButton.transform.SetParent(levelChooseImage.transform);
				objLevelButton.SetActive(visible);

				// 脚本组建
				ReadingLevelButton objReadingLevelButton = objLevelButton.GetComponent<ReadingLevelButton>();
				objReadingLevelButton.gameManager = this.gameManager;

				objReadingLevelButton.level = level + 1;
				objReadingLevelButton.passed = (level+1 <= this.passedMaxLevel);
				objReadingLevelButton.SetLevelButton();

				// 设置位置
				levelButtonTransform = objLevelButton.GetComponent<RectTransform>();
				levelButtonTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, this.widthButton);
				levelButtonTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, this.heightButton);
				levelButtonTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (padding + widthButton * column), this.widthButton);
				// The top inset counts rows from the top of the whole grid. With startLevel equal
				// to two full rows, the first new button sits two button heights down.
				levelButtonTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightButton * (row + rowIndexOnStart), this.heightButton);
			}
			// Leaves the outer loop as soon as the total is reached. Otherwise row ends at
			// lastRow, one past the last filled row, and the load-more button and the image height
			// below use that value.
			if(level >= countLevel) {
				break;
			}
		}

		// 如果存在，先移除查看更多按钮
		if(this.moreLevelsButtonObj != null) {
			// Only one load-more button exists at a time. It is removed here and, if levels
			// remain, created again at the new bottom.
			Destroy(this.moreLevelsButtonObj);
		}

		// 创建更多级别的按钮
		if(levelButtons.Count != countLevel) {
			this.moreLevelsButtonObj = Instantiate(this.moreLevelsButton);
			// The lambda reads the field when clicked, so it always refers to the current
			// load-more button.
			this.moreLevelsButtonObj.GetComponent<Button>().onClick.AddListener(()=> {
				OnMoreLevelsButtonClick(this.moreLevelsButtonObj);
			});

			this.moreLevelsButtonObj.transform.SetParent(levelChooseImage.transform);
			this.moreLevelsButtonObj.GetComponentInChildren<Text>().text = "点击加载更多关卡";
			Common.SetFontSizeByPixel(this.moreLevelsButtonObj, 60);

			levelButtonTransform = moreLevelsButtonObj.GetComponent<RectTransform>();
			levelButtonTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, levelChooseImage.GetComponent<RectTransform>().rect.width);
			levelButtonTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, this.heightButton);
			levelButtonTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, levelChooseImage.GetComponent<RectTransform>().rect.width);
			levelButtonTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, heightButton * (row + rowIndexOnStart), this.heightButton);
		}

		// 设置levelChooseImage的高度
		float levelChooseImageHeight = this.heightButton * (row + rowIndexOnStart + 1);
		float ratioChooseImageHeight = levelChooseScrollView.GetComponent<RectTransform>().rect.height;
		levelChooseImageHeight = levelChooseImageHeight < ratioChooseImageHeight ? ratioChooseImageHeight : levelChooseImageHeight;
		levelChooseImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, levelChooseImageHeight);
	}

	private void FadeInLevelButtons() {

		GameObject go;
		Tweener tweener;

		Sequence sequence = DOTween.Sequence();
		float durationInSecond = 0.8f;
		for (int i = 0; i < this.levelButtons.Count; i++) {
			go = this.levelButtons[i];

			// 设置透明度为0
			go.SetActive(true);
			Common.ResetAlpha(go, 0);
			Common.ResetTextAlpha(go.GetComponentInChildren<Text>(), 0);

			// 淡入
			go.SetActive(true);

			// button透明度变化
			tweener = go.GetComponent<Image>().DOFade(1, durationInSecond);
			// Each button starts transparent and fades in over 0.8 s. The start is staggered by
			// column at (i % row size) × 0.16 s, so each row sweeps left to right and a column's
			// buttons appear together; column 3 starts at 0.48 s.
			sequence.Insert((i % Common.levelButtonCountByRow) * durationInSecond / 5, tweener);

			// text透明度变化
			tweener = go.GetComponentInChildren<Text>().DOFade(1, durationInSecond);
			sequence.Insert((i % Common.levelButtonCountByRow) * durationInSecond / 5, tweener);
		}
		
		sequence.OnComplete(() => {
		});
	}

	public void RefreshAfterVIPRegister() {
		
		// 如果gameManager为null说明并未从原始Reading界面进入，所以无需刷新
		if(this.gameManager == null) {
			return;
		}

		// Re-evaluates each button's lock and passed state, so levels opened up by a new VIP
		// status lose their lock sprite.
		for (int i = 0;  i < this.levelButtons.Count; i++) {

			// 重设level button
			levelButtons[i].GetComponent<ReadingLevelButton>().SetLevelButton();
		}
	}

	public void SetLevelChooseScrollPosition(int level) {

		// 获取归一化的offset
		int numAdjust = level <= 20 ? 1 : level;
		float verticalOffset = 0.999999f - (float)(numAdjust - 1)/(this.levelButtons.Count + Common.levelButtonCountByRow);

		this.levelChooseScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = verticalOffset;
	}

	public virtual int GetAdjustLevelToSetScrollPosition(int level) {
		// 这个函数是为了校准level值而设置的

		int levelAdjust = level/5*5 + (level - 200)/20;

		return levelAdjust;
	}

	public void OnMoreLevelsButtonClick(GameObject go) {
		
		// 之前已出现的最大关卡
		int maxPreviousDisplayLevelCount = this.levelButtons.Count;

		// 重新加载新的关卡按钮，并存于levelButtons集合中
		this.InstatiateLevelButtons(maxPreviousDisplayLevelCount, this.countLevelOnInit, true);

		// 加载完毕后设置其滑动条位置，通过逐个判定之前已生成的关卡数量设置之
		this.SetLevelChooseScrollPosition(maxPreviousDisplayLevelCount);
	}

	private void FadeInMessageText() {
		
		// The count shown comes from gameManager.modeReading, not from this.mode.
		int countArticleFull = this.gameManager.modeReading.countLevel;

		string readingMessageText = string.Empty;
		if(this.gameManager.scene == "Joke") {
			readingMessageText = string.Format("双语幽默笑话集锦共{0}篇", countArticleFull);
		}else {
			readingMessageText = string.Format("历年{0}阅读理解真题集锦\n共{1}篇", Common.GetExamName(this.mode.modeIndex), countArticleFull);
		}

		// 显示控件，隐藏控件将会采用默认值隐藏
		this.readingMessageText.SetActive(true);
		this.readingMessageText.GetComponent<Text>().text = readingMessageText;
		Common.SetFontSizeByPixel(this.readingMessageText, 58);
		Common.FadeInText(this.readingMessageText, 1);
	}

	public void EnterGame(int level) {

		// 设置进入readPanel模式
		this.gameManager.readingPanel.GetComponent<Reading>().displayFrom = "ReadingLevelChoose";

		this.ClearLevelButtons();
		this.ClearLevelChooseMessage();
		this.mode.EnterGame(level);
	}

	public void ClearLevelButtons() {
		int count = this.levelButtons.Count;
		for (int i = 0; i < count; i++) {
			// Unity's Destroy only takes effect at the end of the frame. The list is cleared at
			// once so later code never sees the dying objects.
			Destroy(this.levelButtons[i]);
		}
		this.levelButtons.Clear();
	}

	public void ClearLevelChooseMessage() {
		this.readingMessageText.GetComponent<Text>().text = string.Empty;
	}

	public void OnReturnClick() {

		// Return presses are ignored while the VIP register prompt is open.
		if(IsClickValid() == false) {
			return;
		}

		// 返回按钮上的提示弹窗
		GameObject tipLevelChoose = this.gameManager.tipLevelChoosePanel;
		// If the tip popup is open, the first return press only closes it.
		if(tipLevelChoose.GetComponent<LevelChooseTip>().isShowing) {
			tipLevelChoose.GetComponent<LevelChooseTip>().Hide();
			return;
		}

		// 离开关卡选择界面
		this.ClearLevelButtons();
		this.ClearLevelChooseMessage();
		this.mode.ClearContainers();
		this.gameManager.AdjustRecordControlsPosition();

		// 设置面板
		this.gameObject.SetActive(false);
		// New-word containers are cleared only for scenes whose name lacks "Reading", so both
		// Reading and ReadingNewWords skip these three steps.
		if(this.gameManager.scene.Contains("Reading") == false && this.gameManager.modeNewWords != null) {
			this.gameManager.modeNewWords.ClearContainers();
		}
		// 清除听力生词模式的容器
		if(this.gameManager.scene.Contains("Reading") == false && this.gameManager.modeListeningNewWords != null) {
			this.gameManager.modeListeningNewWords.ClearContainers();
		}
		// 添加短语模式返回键
		if(this.gameManager.scene.Contains("Reading") == false && this.gameManager.modePhraseNewWords != null) {
			this.gameManager.modePhraseNewWords.ClearContainers();
		}
		// ReadingNewWords resets the scene to Reading and shows the reading panel. Joke returns to
		// the reading selection, and every other scene returns to degree selection.
		if(this.gameManager.scene == "ReadingNewWords") {
			this.gameManager.scene = "Reading";
			this.gameManager.readingPanel.SetActive(true);
		}else if(this.gameManager.scene == "Joke") {
			this.gameManager.readingSelectPanel.GetComponent<ReadingSelect>().Show();
		}else {
			this.gameManager.degreeSelectPanel.GetComponent<DegreeSelect>().Show();
		}
	}

	private bool IsClickValid() {

		// 注册VIP会员判断
		if(this.gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>().isShowing) {
			return false;
		}

		return true;
	}
}
