/*
 * Runs a word-building game mode: it loads a word table from a Resources text asset, picks the
 * words of the current level, and builds one column panel per word fragment, each holding a
 * shuffled stack of fragment buttons. The player picks one button per column. The joined fragments
 * are looked up in the word list: a match plays merge, translation, score and crush animations
 * built from DOTween sequences, and a miss with every column filled shakes the selection. The word
 * and layout lists are static, so every Mode0 instance and subclass shares them, and
 * InitWordContainers must run before InitParams, InitLayout and PlayLayoutInAnimation read them.
 * Progress such as max level, last level, passed words, tip counts and new words is kept in
 * PlayerPrefs under keys suffixed with GetKey().
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Fills in Mode's abstract members. The virtual hooks (GetSplitWords, ProcessOnButtonClick,
/// PlayNewScoreAnimation, SavePassedMaxLevel, SavePassedWords, InitRemainText, UpdateRestText,
/// InitWordPassPanel) let subclasses change single steps while keeping this layout and animation
/// flow.
/// </summary>
public class Mode0 : Mode, IEventHandler
{
	/// <summary>
	/// Set in InitParams from the longest word of the level through Common.GetPanelCount. It
	/// decides how many column panels AddPanelsAndButtons builds and which fragment index each
	/// panel reads from a split word. The in-animation and merge-position code only has branches
	/// for 2 and 3 panels.
	/// </summary>
	public int panelCount;//一个单词被切分的块数，用来确定显示滚动条的数量
	public int maxLengthByLevel;//本关中最大单词的长度
	/// <summary>
	/// Rows per panel: the level's real words plus idleWordCount distractors, e.g. 6 words and 2
	/// idle give 8 buttons in every panel.
	/// </summary>
	public int allWordCountCurrentLevel;//当前关的所有块的数量
	/// <summary>
	/// Gap between rows, recomputed in AddButtonsPartWord for each panel. Since all panels have the
	/// same height, the last value holds for all of them. Drag and removal code moves rows by one
	/// pitch, heightButton + edgeVertical.
	/// </summary>
	public float edgeVertical;//上下边距
	public float heightButton;//单词块高度
	/// <summary>
	/// Set by every click and cleared by RestoreParams after a solved word; while true,
	/// BlinkPartWordImage does nothing.
	/// </summary>
	public bool isButtonClickedOnWord;//在点击过程中以表明是点击，而不是拖拽
	/// <summary>
	/// Holds the running translation typewriter so the next one can kill it before writing into the
	/// same Text.
	/// </summary>
	public Sequence lastTranslationAnimationSequence;
	//四个块动画时移动到的位置
	public Vector2 positionPassText;
	public Vector2 localScalePassText;
	public Vector2 positionNextButton;
	/// <summary>
	/// Captured from the full-word button in InitTransforms; the shake animation returns the
	/// preview text to this point.
	/// </summary>
	public Vector2 positionWordText;

	/// <summary>
	/// Last blink sequence built by BlinkPartWordImage.
	/// </summary>
	public Sequence sequenceBlink;
	/// <summary>
	/// Set when a tip is confirmed. When the next word is solved, it adds one to the daily
	/// "WordTipCount" counter. RestoreParams clears it.
	/// </summary>
	public bool wordTipped;
	/// <summary>
	/// In a non-English UI the first confirmed tip only shows the translation and sets this. Later
	/// tips go on to select fragment buttons.
	/// </summary>
	public bool isTranslationTiped;
	/// <summary>
	/// Cleared as soon as a correct word is found, and set again by UpdatePositions once the
	/// remaining rows have slid into place. Clicks and tips are ignored in between.
	/// </summary>
	public bool isButtonClickValid=true;//按钮是否可以点击
	public bool isNewScoreAnimationPlaying;//新得分动画是否正在播放

	/// <summary>
	/// Keeps AdjustPositionOfRestButtons from starting a second slide before the first one's
	/// completion resets it.
	/// </summary>
	public bool isRestButtonsPositionAdjusted;//是否已调整了剩余按钮的位置
	/// <summary>
	/// The next four flags work the same way: each animation method returns early while its flag is
	/// set, and its completion callback clears it.
	/// </summary>
	public bool isWordAnimationPlaying;//是否正在播放单词动画
	public bool isTranslationAnimationPlaying;//是否正在播放翻译动画
	public bool isPassPanelInAnimationPlaying;//是否正在播放过关面板动画
	public bool isWordCrushAnimationPlaying;//是否正在播放单词爆破动画

	//单词时的静态变量
	static List<string[]> m_Words;
	/// <summary>
	/// Static backing stores, created on first access by the properties below, so every Mode0
	/// instance and subclass shares the same lists.
	/// </summary>
	static List<string> m_WordNames;
	static List<string> m_WordNamesCurrentLevel;
	static List<string> m_WordNamesCurrentLevelPlusX;
    static Dictionary<string,bool> m_DictWordNamesCurrentLevel;
    static List<List<string>> m_SplitedRandomWords;
	static List<GameObject> m_PartWordImages;
	static List<GameObject> m_PartWordButtons;
	/// <summary>
	/// positions[i][j] is the world position of row j in panel i. It is captured when the buttons
	/// are created and rebuilt by UpdatePositions after rows are removed. Drag, shake and score
	/// code snap to or start from these points.
	/// </summary>
	public static List<List<Vector2>> m_Positions;

	/// <summary>
	/// Used as the PlayerPrefs key suffix, as the index into gameManager.newWords, and to pick the
	/// degree-specific word asset.
	/// </summary>
	public override int modeIndex{
		get{
            return 0;
		}
	}

	/// <summary>
	/// Number of distractor words per level, set in InitParams from Common.GetIdleWordCountByLevel.
	/// </summary>
	public override int idleWordCount{
		get;set;
	}
	public override string medalType{
		get{
			return "Copper";
		}
	}
	public override string display{
		get{
			return "Game";
		}
	}
	public override int newScoreUnit{
		get{
			return 10;
		}
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Each entry is one record of the word asset split on '$'. Columns are addressed by the
	/// Common.indexOf constants, except for some lookups below that read column 0 as the word and
	/// column 2 as the sentence directly.
	/// </summary>
	public override List<string[]> words{
		get{
			if(m_Words==null){
				m_Words=new List<string[]>();
			}
			return m_Words;
		}
	}
	public override List<string> wordNames{
		get{
			if(m_WordNames==null){
				m_WordNames=new List<string>();
			}
			return m_WordNames;
		}
	}
	public override List<string> wordNamesCurrentLevel{
		get{
			if(m_WordNamesCurrentLevel==null){
				m_WordNamesCurrentLevel=new List<string>();
			}
			return m_WordNamesCurrentLevel;
		}
	}
	public override List<string> wordNamesCurrentLevelPlusX{
		get{
			if(m_WordNamesCurrentLevelPlusX==null){
				m_WordNamesCurrentLevelPlusX=new List<string>();
			}
			return m_WordNamesCurrentLevelPlusX;
		}
	}
    public override Dictionary<string,bool> dictWordNamesCurrentLevel{
		get{
            if (m_DictWordNamesCurrentLevel == null){
                m_DictWordNamesCurrentLevel = new Dictionary<string,bool>();
			}
            return m_DictWordNamesCurrentLevel;
		}
	}
	public override List<List<Vector2>> positions{
		get{
			if(m_Positions==null){
				m_Positions=new List<List<Vector2>>();
			}
			return m_Positions;
		}
	}
	public override List<GameObject> partWordImages{
		get{
			if(m_PartWordImages==null){
				m_PartWordImages=new List<GameObject>();
			}
			return m_PartWordImages;
		}
	}
	public override List<GameObject> partWordButtons{
		get{
			if(m_PartWordButtons==null){
				m_PartWordButtons=new List<GameObject>();
			}
			return m_PartWordButtons;
		}
	}
	/// <summary>
	/// Regenerated through GetSplitWords whenever the cache is null or empty, so the Clear in
	/// InitWordContainersCurrentLevel makes the next read split again. That read has to come after
	/// InitParams has set panelCount and idleWordCount, because GetSplitWords copies them into
	/// SplitWord.
	/// </summary>
	public virtual List<List<string>> splitedRandomWords{
		get{
			if(m_SplitedRandomWords==null||m_SplitedRandomWords.Count==0){
				m_SplitedRandomWords=GetSplitWords();
			}
			return m_SplitedRandomWords;
		}
		set{
			m_SplitedRandomWords=value;
		}
	}

	/// <summary>
	/// Reads the asset "ProdWord" plus this mode's degree name, splitting records on '#' and fields
	/// on '$'. words keeps every record, while wordNames keeps only records whose level is above 0;
	/// GetCorrectSelectedWord checks answers against wordNames. A level field that is not a number
	/// makes int.Parse throw.
	/// </summary>
	public override void InitWordContainers(){
		words.Clear();
		string contents=(Resources.Load("ProdWord"+Common.GetDegreeName(modeIndex)) as TextAsset).text;
		// Trim removes whitespace at both ends, so a trailing newline does not become part of the
		// last record's fields.
		string[] lines=contents.Trim().Split('#');
		for (int i = 0; i < lines.Length; i++) {
			string[] word=lines[i].Split('$');
			words.Add(word);
		}

		string name;
		int level;
		int indexOfWord=Common.indexOfWord;
		int indexOfLevel=Common.indexOfLevel;
		int indexOfFrequent=Common.indexOfFrequent;
		
		wordNames.Clear();
		for (int i = 0; i < words.Count; i++) {
			name=words[i][indexOfWord];
			level=int.Parse(words[i][indexOfLevel]);

			if(level<=0){
				continue;
			}
			wordNames.Add(name);
		}
		// Binds this mode's new-word list only after the word table is loaded.
		SetNewWords();
	}
	/// <summary>
	/// Rebuilds the per-level containers from words. Records whose level equals currentLevel go
	/// into wordNamesCurrentLevel and into the dictionary, where true means not yet solved. Records
	/// at currentLevel + Common.downloadAndioLevelCountPlus go, without duplicates, into the list
	/// used for audio prefetch. Every record, level 0 included, needs a numeric split-valid field,
	/// and Dictionary.Add throws if a word appears twice in one level.
	/// </summary>
	public override void InitWordContainersCurrentLevel(){
		wordNamesCurrentLevel.Clear();
		dictWordNamesCurrentLevel.Clear();
		wordNamesCurrentLevelPlusX.Clear();
		splitedRandomWords.Clear();

		string name;
		int level;
		int valid;
		int indexOfWord=Common.indexOfWord;
		int indexOfLevel=Common.indexOfLevel;
		int indexOfFrequent=Common.indexOfFrequent;
		int indexOfSplitValid = Common.indexOfSplitValid;
		for (int i = 0; i < words.Count; i++) {
			name=words[i] [indexOfWord];
			level=int.Parse(words[i] [indexOfLevel]);
			valid = int.Parse(words[i] [indexOfSplitValid]);
			if(level==currentLevel){
				wordNamesCurrentLevel.Add(name);
                dictWordNamesCurrentLevel.Add(name, true);
                // Overwritten for each record of the level, so the last matching record decides
                // isSplitValid for the whole split.
                isSplitValid = valid == 1 ? true : false;
			}
			if(level==currentLevel+Common.downloadAndioLevelCountPlus){
				if(!wordNamesCurrentLevelPlusX.Contains(name)){
					wordNamesCurrentLevelPlusX.Add(name);
				}
			}
		}
	}

	/// <summary>
	/// Linear scan that stops at the first record with this word and parses its frequent column. A
	/// word not in the table returns 0.
	/// </summary>
	public override int IsFrequentWord(string word){
		int indexOfWord=Common.indexOfWord;
		int indexOfFrequent=Common.indexOfFrequent;
		for (int i = 0; i < words.Count; i++) {
			if(word==words[i] [indexOfWord]){
				return int.Parse(words[i] [indexOfFrequent]);
			}
		}
		return 0;	
	}

	/// <summary>
	/// Sum of the character counts of wordNames; e.g. "cat" and "apple" give 3 + 5 = 8.
	/// </summary>
	int GetTotalLength()
	{
		int length = 0;
		for (int i = 0; i < wordNames.Count; i++)
		{
			length += wordNames[i].Length;
		}
		return length;
	}
	/// <summary>
	/// Compares the serialized current new words with the copy SaveNewWords stored. PlayerPrefs
	/// returns an empty string for a missing key, so a non-empty list that was never saved counts
	/// as updated.
	/// </summary>
	public override bool IsNewWordsUpdated()
	{
		string contentNewWords = Common.GetNewWordsString(newWords);
		string contentInPrefs = PlayerPrefs.GetString("NewWords" + GetKey());
		return contentNewWords != contentInPrefs;
	}
	public override void SetNewWords()
	{
		// Takes this mode's entry of gameManager.newWords, so InitWordContainers has to run after
		// gameManager has loaded them.
		newWords = gameManager.newWords[modeIndex];
	}
	/// <summary>
	/// Only runs for the "VIP" user type while gameManager.modeIndex is 0 or higher. When offline
	/// it shows a red message for 3 seconds and sends nothing. With hasGrade set, the action name
	/// changes and textbook, grade and term are added to the form. The post gets a null callback,
	/// so no reply is handled here.
	/// </summary>
	public override void SyncNewWords(){
		string userType=PlayerPrefs.GetString("UserType");
		if(userType!="VIP"){
			return;
		}
		if(gameManager.modeIndex<0){
			return;
		}
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			string warning = "无法连接到网络，同步生词本失败，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, warning, Color.red, 50, 3f);
			return;
		}
		
		string content = Common.GetNewWordsString(newWords);
		string userId = PlayerPrefs.GetString("UserId");
		string url = Common.GetNewWordsSyncUrl();
		string action = "syncnewwords";
		if(hasGrade){
			action="syncgradenewwords";
		}
		
		WWWForm form = new WWWForm();
		form.AddField("action", action);
		form.AddField("userid", userId);
		form.AddField("degreeindex", modeIndex.ToString());
		if(hasGrade){
			form.AddField("textbook",textbook);
			form.AddField("grade",grade);
			form.AddField("term",term);
		}
		form.AddField("newwords", content);
		
		gameManager.GetComponent<Network>().PostFromWWW(url, form, null);
	}
	
	/// <summary>
	/// Stores the serialized list under "NewWords" + GetKey(), the key IsNewWordsUpdated compares
	/// against.
	/// </summary>
	public override void SaveNewWords()
	{
		string content = Common.GetNewWordsString(newWords);
		PlayerPrefs.SetString("NewWords" + GetKey(), content);
	}

	/// <summary>
	/// Clears the old layout before anything new is built: old panels and buttons are destroyed,
	/// the full-word position is captured, and controls are hidden. The game panel then slides in
	/// from the left over 0.3 s. Only when the slide completes are the other panels hidden and
	/// InitParams, InitLayout and PlayLayoutInAnimation run, in that order, because InitLayout
	/// sizes panels and rows from values InitParams sets.
	/// </summary>
	public override void PlayPanelInAnimation()
	{
		gameManager.display = display;
		gameManager.AdjustRecordControlsPosition();
		InitTransforms();
		HideUIControls();
		DestroyPartWordImages();
        DestroyPartWordButtons();
        gameManager.ShowBannerAd();
		SetNewWordsFlag();
		Game game=gameManager.gamePanel.GetComponent<Game>();
		game.Show();
		game.gameManager=gameManager;
		game.mode=this;
		game.SetTexts();
		// Starts the panel half a screen width left of the origin, so moving its x to
		// Screen.width/2 slides it in from the left edge.
		Vector2 position=new Vector2(-Screen.width/2,Screen.height/2);
		gameManager.gamePanel.transform.position=position;
		gameManager.gamePanel.GetComponent<RectTransform>().DOMoveX(Screen.width/2,0.3f).OnComplete(()=>{//to right
            gameManager.levelChoosePanel.SetActive(false);
            gameManager.newWordsLevelChoosePanel.SetActive(false);
            gameManager.oralLevelChoosePanel.SetActive(false);
			gameManager.newWordsAddPanel.SetActive(false);
			gameManager.newWordsPanel.SetActive(false);
			gameManager.symbolWordsPanel.SetActive(false);
			
            gameManager.listeningPanel.GetComponent<Listening>().Hide();
            gameManager.symbolGamePanel.GetComponent<SymbolGame>().Hide();
            gameManager.phrasePanel.GetComponent<Phrase>().Hide();
            gameManager.oralPanel.GetComponent<Oral>().Hide();
            gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().Hide();
            gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
            gameManager.oralPassPanel.GetComponent<OralPass>().Hide();
            gameManager.readingPanel.GetComponent<Reading>().Hide();
			
			game.InitOriginPositionOfAnimateBonusText();
			InitParams();
			InitLayout();
			PlayLayoutInAnimation();
		});
	}
	/// <summary>
	/// Virtual hook; this mode marks the game panel as not showing new words.
	/// </summary>
	protected virtual void SetNewWordsFlag(){
		gameManager.gamePanel.GetComponent<Game>().isNewWords=false;
	}
	protected void HideUIControls(){
		gameManager.gamePanel.GetComponent<Game>().HideUIControls();
	}

	/// <summary>
	/// Must run before layout animations move the full-word button, since this position is the
	/// shake animation's rest point.
	/// </summary>
	void InitTransforms()
	{
		Game game=gameManager.gamePanel.GetComponent<Game>();
		this.positionWordText=game.wordButton.transform.position;
	}
	/// <summary>
	/// Creates panels and rows, fills their texts, then asks gameManager to download audio for the
	/// prefetch level and the current level.
	/// </summary>
	public override void InitLayout()
	{
		AddPanelsAndButtons();
		SetTextOfButtons();
		gameManager.DownloadWordAudio(wordNamesCurrentLevelPlusX);
		gameManager.DownloadWordAudio(wordNamesCurrentLevel);
	}
	/// <summary>
	/// Derives the layout sizes from the current level, then clears every per-word and animation
	/// flag so a level restarted mid-animation does not keep stale guards. For example, a longest
	/// word of 9 letters goes through Common.GetPanelCount to set panelCount, and 6 level words
	/// plus 2 idle give 8 rows.
	/// </summary>
	public override void InitParams(){
		InitWordContainersCurrentLevel();
        this.maxLengthByLevel = Common.GetMaxWordLength(wordNamesCurrentLevel);
        this.panelCount = Common.GetPanelCount(maxLengthByLevel);
        this.idleWordCount = Common.GetIdleWordCountByLevel(currentLevel);
		this.allWordCountCurrentLevel = wordNamesCurrentLevel.Count+this.idleWordCount;
		correctSelectedWord=null;
		isNewWord=false;
		isNewWordLastWord=false;
		isNoted=false;
		isNotedLastWord=false;
        this.wordTipped = false;
		isButtonClickValid=true;
		isButtonClickedOnWord=false;
        this.isTranslationTiped = false;
		isNewScoreAnimationPlaying=false;
		this.isRestButtonsPositionAdjusted = false;
        this.isWordAnimationPlaying = false;
		this.isTranslationAnimationPlaying = false;
		isPassPanelInAnimationPlaying=false;
		isWordCrushAnimationPlaying=false;
	}
	/// <summary>
	/// Starts the panels' slide-in, which chains the rows' drop, while the header and coin
	/// animations run at the same time.
	/// </summary>
	protected void PlayLayoutInAnimation(){

		PlayPartWordImagesInAnimation();

		Game game=gameManager.gamePanel.GetComponent<Game>();
		game.PlayHeadersInAnimation();
        game.PlayCoinAnimation ();
	}
	/// <summary>
	/// Each panel is width/4.2 wide, with equal gaps between panels and at both sides. With a root
	/// width of 1050, panels are 250 wide; three panels leave (1050 − 750)/4 = 75 gaps, so their
	/// left insets are 75, 400 and 725. Top and bottom margins are height/40.
	/// </summary>
	void AddPanelsAndButtons(){
		// AddButtonsPartWord appends one list per panel in panel order, so positions must be
		// emptied first for positions[i] to match partWordImages[i].
		positions.Clear();
		DestroyPartWordButtons();
		
		float width=Common.GetWidth(gameManager.gamePanel.GetComponent<Game>().rootWordPanel.GetComponent<RectTransform>());
		float height=Common.GetHight(gameManager.gamePanel.GetComponent<Game>().rootWordPanel.GetComponent<RectTransform>());
		float widthButton=width/4.2f;
		float edgeHorizontal=(width-widthButton*panelCount)/(panelCount+1);
		
		float edgeAboveBelow=height/40;
		float heightPanel=height-edgeAboveBelow*2;
		GameObject imagePart;
		RectTransform imagePartTransform;
		//仅显示本关单词的最长的前几个音节所在的面板
		for (int i = 0; i < panelCount; i++) {
			imagePart=Instantiate(gameManager.gamePanel.GetComponent<Game>().partWordImage);
			imagePart.transform.SetParent(gameManager.gamePanel.GetComponent<Game>().rootWordPanel.transform, false);
			// Stays hidden until PlayPartWordImagesInAnimation activates it.
			imagePart.SetActive(false);
			imagePart.GetComponent<PartWordImage>().index=i;
			partWordImages.Add(imagePart);

			imagePartTransform=imagePart.GetComponent<RectTransform>();
			imagePartTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal ,widthButton);
			imagePartTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical ,heightPanel);
			imagePartTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,edgeHorizontal+(edgeHorizontal+widthButton)*i,widthButton);
			imagePartTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,edgeAboveBelow,heightPanel);
			
			//给每个面板增加可点击按钮
			AddButtonsPartWord(imagePart);
		}
	}

	/// <summary>
	/// Side margins are width/11 and each row is height/8 tall, with the rest of the height spread
	/// as equal gaps. For width 250 and height 800 with 6 rows, a row is about 204.5 by 100 and the
	/// gap is (800 − 600)/7 ≈ 28.6, so row i's top inset is 28.6 + 128.6·i. With 9 or more rows the
	/// gap turns negative and rows overlap.
	/// </summary>
	void AddButtonsPartWord(GameObject imagePartObj){
		List<Vector2> imagePartPositions=new List<Vector2>();
		//获取当前的面板的可用宽度和高度
		float width=Common.GetWidth(imagePartObj.GetComponent<RectTransform>());
		float height=Common.GetHight(imagePartObj.GetComponent<RectTransform>());

        int count = this.allWordCountCurrentLevel;
		
		float edgeHorizontal=width/11f;//左右边距
		float widthButton=width-edgeHorizontal*2;//子按钮的宽度
        this.heightButton = height / 8.0f;
		//求解上下边距
        this.edgeVertical = (height - this.heightButton * count) / (count + 1);
		GameObject button;
		RectTransform buttonTransform;
		for (int i = 0; i < count; i++) {

			//增加一个按钮
			button=Instantiate(gameManager.gamePanel.GetComponent<Game>().partWordButton);
			button.SetActive(false);

			// Only the click callback is attached here.
			InitButtonEvent(button.GetComponent<Button>());

			button.GetComponent<PartWordButton>().gameManager=gameManager;				
			button.transform.SetParent(imagePartObj.transform, false);

			button.GetComponent<PartWordButton>().fatherContainer=imagePartObj;
			button.GetComponent<PartWordButton>().index=i;
			imagePartObj.GetComponent<PartWordImage>().buttons.Add(button);
			partWordButtons.Add(button);
			buttonTransform=button.GetComponent<RectTransform>();
			buttonTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal ,widthButton);
			buttonTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical ,this.heightButton);

			buttonTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,edgeHorizontal,widthButton);
            //top是距离上面的距离
            buttonTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, this.edgeVertical + (this.heightButton + this.edgeVertical) * i, this.heightButton);

			// Captured right after the insets are set, in row order, so this list lines up with
			// the panel's buttons list.
			imagePartPositions.Add(button.transform.position);
		}
		positions.Add(imagePartPositions);
	}
	/// <summary>
	/// The first panel slides in from beyond the left edge. With two panels the second comes from
	/// beyond the right edge; with three, the middle one fades in and the third comes from the
	/// right. The row drop is chained to the last panel's slide, so it only starts when there are 2
	/// or 3 panels. At least one panel must exist.
	/// </summary>
	void PlayPartWordImagesInAnimation(){
		Vector2 positionTo;
		Vector2 positionCurrent;
		Vector2 positionOrigin;

		//仅显示本关单词的最长的前几个音节所在的面板
		GameObject imagePart=partWordImages[0];
		imagePart.SetActive(true);
		float width=imagePart.GetComponent<RectTransform>().rect.width;
		positionTo=imagePart.transform.position;
		// x = −width moves the panel's position one panel width left of the screen edge before it
		// tweens back to its layout point.
		positionCurrent=new Vector2(-width,positionTo.y);
		imagePart.transform.position=positionCurrent;						
		positionOrigin=positionTo;
		imagePart.GetComponent<RectTransform>().DOMove(positionOrigin,0.5f);
		
		if(partWordImages.Count==2){
			imagePart=partWordImages[1];
			imagePart.SetActive(true);
			width=imagePart.GetComponent<RectTransform>().rect.width;
			positionTo=imagePart.transform.position;
			positionCurrent=new Vector2(Screen.width+width,positionTo.y);
			imagePart.transform.position=positionCurrent;						
			positionOrigin=positionTo;
			imagePart.GetComponent<RectTransform>().DOMove(positionOrigin,0.5f).OnComplete(PlayPartWordButtonsInAnimation);
		}
		if(partWordImages.Count==3){
			imagePart=partWordImages[1];
			imagePart.SetActive(true);
			Common.ResetAlpha(imagePart,0);
			imagePart.GetComponent<Image>().DOFade(1,0.5f);

			imagePart=partWordImages[2];
			imagePart.SetActive(true);
			width=imagePart.GetComponent<RectTransform>().rect.width;
			positionTo=imagePart.transform.position;
			positionCurrent=new Vector2(Screen.width+width,positionTo.y);
			imagePart.transform.position=positionCurrent;						
			positionOrigin=positionTo;
			imagePart.GetComponent<RectTransform>().DOMove(positionOrigin,0.5f).OnComplete(PlayPartWordButtonsInAnimation);
		}
	}

	/// <summary>
	/// Row i of panel index shows fragment index of split word tempList[i]. Each panel reorders the
	/// sequence left by the previous panel, so one word's fragments need not sit on the same row in
	/// different panels. The first read of splitedRandomWords here can trigger the split itself.
	/// </summary>
	void SetTextOfButtons()
	{
		List<GameObject> waitItems;
        List<int> sequenceRandom = Common.GetOrderSequence(this.allWordCountCurrentLevel - 1);
		for (int index = 0; index < panelCount; index++)
		{
			waitItems = partWordImages[index].gameObject.GetComponent<PartWordImage>().buttons;
			List<int> tempList= Common.GetRandomSequence(sequenceRandom,waitItems.Count-1);
			// Chains the shuffle so each panel starts from the previous panel's order.
			sequenceRandom=tempList;
			for (int i = 0; i < waitItems.Count; i++)
			{
				Text text = waitItems[i].gameObject.GetComponentInChildren<Text>();
				int randomNumber = tempList[i];
                text.text = this.splitedRandomWords[randomNumber][index];
			}
		}
	}
	/// <summary>
	/// The SplitWord statics must all be set before SetSplitedWords runs, because it reads them.
	/// Each resulting string is split on spaces into one fragment per panel, e.g. "ba na na"
	/// becomes ["ba","na","na"]; Common.GetMergedWord joins such a list back into a word.
	/// </summary>
	protected virtual List<List<string>> GetSplitWords(){
        SplitWord.degree = Common.GetDegreeName(modeIndex);
        SplitWord.isSplitValid = this.isSplitValid;
		SplitWord.panelCount=this.panelCount;
        SplitWord.idleWordCount = this.idleWordCount;
		SplitWord.wordsByLevel=this.wordNamesCurrentLevel;
		SplitWord.wordsTotal=gameManager.wordsTotal;
		SplitWord.subsetWordsTotal1=gameManager.subsetWordsTotal1;
		SplitWord.subsetWordsTotal2=gameManager.subsetWordsTotal2;

		SplitWord.SetSplitedWords();
		List<List<string>> output=new List<List<string>>();

		List<string> wordGroup;
		List<string> splitedWords=SplitWord.splitedWords;

		for (int i = 0; i < splitedWords.Count; i++) {
			wordGroup=new List<string>();
			string[] spliteds=splitedWords[i].Split(' ');
			for (int j = 0; j < spliteds.Length; j++) {
				wordGroup.Add(spliteds[j]);
			}
			output.Add(wordGroup);
		}
		return output;
	}

	/// <summary>
	/// First stacks every row above the screen: y = Screen.height + h + (distance + h)·(count − 1 −
	/// j). With a screen height of 1200, h = 100, distance = 400 and 6 rows, the bottom row starts
	/// at 1300 and the top row at 3800. All tweens start at 0.02 s and last 1 s with OutBounce, so
	/// higher rows fall faster and all land together. When the drop finishes, the remaining game UI
	/// appears and the intro text announces the word count.
	/// </summary>
	void PlayPartWordButtonsInAnimation(){
		//单词块移出边界后的距离
		float distance = Screen.height/3;
		// Button 0's height stands in for all rows, since every row is created with the same size.
		float height = partWordButtons [0].GetComponent<RectTransform> ().rect.height;
		
		for (int i = 0; i < partWordImages.Count; i++) {
			List<GameObject> waitItems = partWordImages [i].GetComponent<PartWordImage> ().buttons;
			for (int j = 0; j < waitItems.Count; j++) {
				waitItems [j].transform.position =new Vector2(
                    positions[i] [j].x,
                    Screen.height + height + (distance + height) * (waitItems.Count - 1 - j));
			}
		}

		//开始播放块动画
		Sequence mySequence = DOTween.Sequence();
		Tweener tweener;
		
		for (int i = 0; i < partWordImages.Count; i++) {
			List<GameObject> waitItems= partWordImages[i].GetComponent<PartWordImage>().buttons;
			for (int j = 0; j < waitItems.Count; j++) {
				waitItems[j].SetActive(true);
				tweener=waitItems[j].GetComponent<RectTransform>().DOMove(positions[i][j],1);
				tweener.SetEase(Ease.OutBounce);
				mySequence.Insert(0.02f,tweener);
			}
		}
		mySequence.OnComplete(()=>{
			Game game=gameManager.gamePanel.GetComponent<Game>();
			game.PlayOperationButtonsInAnimation();
			game.PlayFloatingButtonsInAnimation();
			game.PlayBottomsInAnimation();
			game.InitDictPositions();
			game.InitMorePositions();
			game.PlayDictionaryButtonInAnimation();
			game.PlayMoreButtonInAnimation();
			game.SetVisibilityOnReadingNewWords();

            this.InitRemainText();
			
			string message=string.Format("本关包含<b>{0}</b>个正确的单词，选出正确的单词即可过关。",wordNamesCurrentLevel.Count);
			Description description=game.descriptionText.GetComponent<Description>();
			description.gameManager=gameManager;

			description.PlayTextAnimation (message);

		});
	}

	/// <summary>
	/// Sets the level before the panel animation, because InitParams reads currentLevel inside that
	/// animation's completion.
	/// </summary>
	public override void EnterGame(int level){
		this.currentLevel=level;
		this.PlayPanelInAnimation();
	}
    protected virtual void InitRemainText()
    {
        Game game = gameManager.gamePanel.GetComponent<Game>();
        game.remainText.GetComponent<RestText>().PlayTextAnimation(this.wordNamesCurrentLevel.Count);
    }
	
	/// <summary>
	/// Blinks only before the first click and while no word of the level is solved. Each panel gets
	/// six 0.2 s fades to alpha 0,1,0,1,0,1, so it ends visible after 1.2 s.
	/// </summary>
	public void BlinkPartWordImage(){
		if(isButtonClickedOnWord){
			return;
		}
		if(this.GetRemainCount()!=wordNamesCurrentLevel.Count){
			return;
		}
		sequenceBlink=DOTween.Sequence();
		GameObject wordImage;
		float interval=0.2f;
		Tweener tweener;
		for (int i = 0; i < partWordImages.Count; i++) {
			wordImage=partWordImages[i];
			for (int j = 0; j < 6; j++) {
				float alpha=j%2==0?0:1;
				tweener=wordImage.GetComponent<Image>().DOFade(alpha,interval);
				sequenceBlink.Insert(interval*j,tweener);
			}
		}
	}
	/// <summary>
	/// Unity's Invoke finds the method by its name string after the given delay in seconds.
	/// </summary>
	public override void InvokeBlinkPartWordImage(float deley){
		Invoke("BlinkPartWordImage",deley);
	}
	void InitButtonEvent(Button button)
	{
		EventTriggerListener.Get(button.gameObject).onClick=OnButtonClick;
	}

	/// <summary>
	/// Clears the panel's tip mark so a manual pick is told apart from a tip pick, then goes
	/// through the shared click path.
	/// </summary>
	void OnButtonClick(GameObject go)
	{
		Common.PlaySoundAudio("word_select");
		isButtonClickedOnWord=true;
		isPassPanelInAnimationPlaying=false;
		go.GetComponent<PartWordButton>().fatherContainer.GetComponent<PartWordImage>().isSelectedButtonByTip=false;
		ProcessOnButtonClick(go);
	}


	/// <summary>
	/// True only when no button in any panel has isInDrag set.
	/// </summary>
	bool IsButtonDragsFinished(){
		List<GameObject> selectedButtons;
		for (int i = 0; i < partWordImages.Count; i++) {
			selectedButtons= partWordImages[i].GetComponent<PartWordImage>().buttons;
			for (int j = 0; j < selectedButtons.Count; j++){
				if(selectedButtons[j].GetComponent<PartWordButton>().isInDrag){
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Tip code calls this directly, skipping OnButtonClick's sound and flags. It does nothing
	/// while a solved word is being processed or while Game reports clicks as invalid. The
	/// translation text stays visible only if a translation tip was shown for this word.
	/// </summary>
	protected virtual void ProcessOnButtonClick(GameObject go){
		if(!isButtonClickValid){
			return;
		}
		if(!gameManager.gamePanel.GetComponent<Game>().IsClickValid()){
			return;
		}
		//点击单词块
		go.GetComponent<PartWordButton>().SwitchSelect();
		bool isTranlationTiped=isTranslationTiped;
		SetTranlationTextsVisibility(isTranlationTiped);
		gameManager.gamePanel.GetComponent<Game>().descriptionText.GetComponent<Description>().FadeOut();
		ShowPartWords(go);
	}

	void SetTranlationTextsVisibility(bool visibility){
		gameManager.gamePanel.GetComponent<Game>().translationText.SetActive(visibility);
	}
	/// <summary>
	/// Joins the texts of all selected buttons, in panel order, into the preview text at half
	/// alpha, e.g. "ba" in panel 0 and "nana" in panel 1 show "banana". Clearing the full-word text
	/// keeps the preview and the finished word from showing at once.
	/// </summary>
	void ShowPartWords(GameObject go){		
		GameObject textWordShake=gameManager.gamePanel.GetComponent<Game>().wordShakeText;
		GameObject wordFullText=gameManager.gamePanel.GetComponent<Game>().wordButton;
		wordFullText.GetComponentInChildren<Text>().text=string.Empty;//隐藏滑动的单词
		
		List<GameObject> selectedButtons=GetSelectedButtons();//获取选中的块名称

		if(selectedButtons.Count==0){//如果是多点撤销而导致全空，则清除单词显示
			textWordShake.GetComponent<Text>().text=string.Empty;
		}
		
		string shakeText=string.Empty;
		for (int i = 0; i < selectedButtons.Count; i++) {
			shakeText+=selectedButtons[i].GetComponentInChildren<Text>().text;
		}
		
		textWordShake.SetActive(true);
		Common.SetFontSize(textWordShake,0.5f);
		Common.ResetTextAlpha(textWordShake.GetComponent<Text>(),0.5f);
		textWordShake.GetComponent<Text>().text=shakeText;
		ShowSelectedWord(go);	
	}
	/// <summary>
	/// Warns and stops only when there is no local pronunciation and the device is offline. The
	/// "Sound" preference equal to 1 selects sound, and audio plays only while the display is
	/// "Game" or "GameNewWords".
	/// </summary>
	public override void PlayWordAudio(){
		bool networkNeeded=!gameManager.HasPronunciation(correctSelectedWord);
		if(networkNeeded&&Application.internetReachability==NetworkReachability.NotReachable){
			string warning = "播放单词的发音需要连接到网络，\n请检查网络连接。";
			Common.ShowMessage(gameManager.messageText, warning, Color.red, 50, 4f);
			return;
		}
		bool sound=PlayerPrefs.GetInt("Sound")==1?true:false;
		if(gameManager.display=="Game"||gameManager.display=="GameNewWords"){
			gameManager.PlayWordAudio(correctSelectedWord,0,sound);
		}
	}
	/// <summary>
	/// Does nothing when the click deselected the button. Without a match it waits until the number
	/// of selected buttons equals the panel count, then shakes. A match locks clicks, counts a used
	/// tip, shows the word, and fades the picked buttons. When that fade ends it plays audio, marks
	/// the word solved and updates the remaining count, then runs the full animation or, in fast
	/// mode, its completion step directly.
	/// </summary>
	void ShowSelectedWord(GameObject go){
		//滑动文本显示选中的单词	
		if(!go.GetComponent<PartWordButton>().selected){
			return;
		}
		
		List<GameObject> selectedButtons=GetSelectedButtons();//获取选中的块名称
		// Matches against wordNames, i.e. words of every level above 0, so UpdateDictWordNames
		// only flips words that belong to this level.
		correctSelectedWord =GetCorrectSelectedWord();
		if(correctSelectedWord==null){//判断单词是否在单词库中，如果否，则返回
			//当所有的单词都被选中时则显示错误提示对话框
			if(selectedButtons.Count!=partWordImages.Count){
				return;
			}
			ShakeOnWordIncorrect();
			return;
		}
		//选取的单词正确，则撤销游戏位置面板中的块
		isButtonClickValid=false;
		if(wordTipped){
			int tipCount=PlayerPrefs.GetInt("WordTipCount"+GetKey());
			PlayerPrefs.SetInt("WordTipCount"+GetKey(),tipCount+1);
		}
		
		Game game=gameManager.gamePanel.GetComponent<Game>();
		game.wordShakeText.SetActive(false);
		game.wordButton.SetActive(true);				
		game.wordButton.GetComponentInChildren<Text>().text=correctSelectedWord;
        // Shrinks the font for long words: under 10 letters 0.5, 10–13 letters 0.35, 14–19 letters
        // 0.25, otherwise 0.22; e.g. an 11-letter word gets 0.35.
        float factor = correctSelectedWord.Length < 10 ? 0.5f : correctSelectedWord.Length < 14 ? 0.35f : correctSelectedWord.Length < 20 ? 0.25f : 0.22f;
        Common.SetFontSize(game.wordButton, factor);
		
		Sequence mySequence=DOTween.Sequence();
		Tweener tweener;
        int fastMode = PlayerPrefs.GetInt("FastMode");
        // FastMode 0 gives the normal 0.5 s fade; any other value gives 0.3 s.
        float duration = fastMode == 0 ? 0.5f : 0.3f;
		for (int i = 0; i < selectedButtons.Count; i++) {
			GameObject item=selectedButtons[i];
			tweener=item.GetComponent<Image>().DOFade(0,duration);
			mySequence.Insert(0,tweener);
			tweener=item.GetComponentInChildren<Text>().DOFade(0,duration);
			mySequence.Insert(0,tweener);
		}
		mySequence.OnComplete(()=>{
			PlayWordAudio();
			UpdateDictWordNames();
			this.UpdateRestText();
            if (fastMode == 0)
            {
                PlayWordAnimation(this.correctSelectedWord);
            }
            else
            {
                this.OnWordAnimationComplete(selectedButtons);
            }
            // Scores only on the highest reached level, outside scenes named with "NewWords", and
            // for words not in the saved PassedWords list. PlayWordAnimation may already have
            // started the same animation, and its guard flag keeps only the first one.
            if (!gameManager.scene.Contains("NewWords")&&this.FirstAccessLevel()){
                string passedWordString = PlayerPrefs.GetString("PassedWords" + GetKey());
                string[] passedWords=passedWordString.Split(' ');
                if(!Common.IsContained(correctSelectedWord,passedWords)){
                    PlayNewScoreAnimation(selectedButtons);
                }
            }
		});
	}
    /// <summary>
    /// False marks a word as solved; a word from another level has no key and is ignored.
    /// </summary>
    protected virtual void UpdateDictWordNames(){
        if (dictWordNamesCurrentLevel.ContainsKey(correctSelectedWord))
        {
            dictWordNamesCurrentLevel[correctSelectedWord] = false;
        }
    }

    /// <summary>
    /// Takes the selection now and shakes it after a 0.25 s delay in a coroutine.
    /// </summary>
    public override void ShakeOnWordIncorrect()
    {
        List<GameObject> selectedButtons = GetSelectedButtons();
        StartCoroutine(ShakeOnWordIncorrectInTime(selectedButtons));
    }
    /// <summary>
    /// Item 0, the preview text, swings by width/20 and each button by width/10; a 200-wide button
    /// swings ±20. Seven 0.1 s moves alternate right and left from a left start, ending on the
    /// right at 0.7 s. Completion snaps every item back to its rest point.
    /// </summary>
    IEnumerator ShakeOnWordIncorrectInTime(List<GameObject> selectedButtons){
		yield return new WaitForSeconds(0.25f);
		Game game=gameManager.gamePanel.GetComponent<Game>();
        List<GameObject> objsToShake = new List<GameObject>();
		objsToShake.Add(game.wordShakeText);
		objsToShake.AddRange(selectedButtons);
		List<Vector2> positionOrigins=new List<Vector2>();
		{
			Sequence mySequence = DOTween.Sequence();
			for (int i = 0; i < objsToShake.Count; i++) {
				objsToShake[i].SetActive(true);
				float factor=i==0?20:10;//the first object is a bigger jitter object.
				GameObject obj=objsToShake[i];
				float widthObj=obj.GetComponent<RectTransform>().rect.width;
				Vector2 position;
				if(i==0){
                    position = positionWordText;
				}else{
					PartWordImage fatherImage=obj.GetComponent<PartWordButton>().fatherContainer.GetComponent<PartWordImage>();
					List<GameObject> buttons=fatherImage.buttons;
					// The rest point comes from positions by panel and row index rather than the
					// current transform, so a shake that interrupts another move still returns to
					// the grid.
					position = positions[fatherImage.index][ obj.GetComponent<PartWordButton>().index];
				}
				positionOrigins.Add(position);
				Vector2 positionLeft=new Vector2(position.x-widthObj/factor,position.y);
				Vector2 positionRight=new Vector2(position.x+widthObj/factor,position.y);
				obj.transform.position=positionLeft;
				
				float durationEach=0.1f;
				for (int j = 0; j <= 6; j++) {
					Vector2 positionTo = j % 2 == 0 ? positionRight : positionLeft;
                    Tweener tweener = obj.GetComponent<RectTransform>().DOMove(positionTo, durationEach);
					mySequence.Insert(durationEach*j,tweener);
				}
			}
			mySequence.OnComplete(()=>{
				for (int i = 0; i < objsToShake.Count; i++) {
					objsToShake[i].transform.position=positionOrigins[i];
				}
			});
		}
	}

	/// <summary>
	/// Marks the button as dragged; it follows the pointer only while clicks are allowed.
	/// </summary>
	void OnButtonDrag(GameObject go, PointerEventData eventData)
	{
		print("dragged");
		go.GetComponent<PartWordButton>().isInDrag=true;
		if (!isButtonClickValid)
		{
			return;
		}
		go.transform.position = eventData.position; 
	}
	void OnButtonDown(GameObject go)
	{
	}
	/// <summary>
	/// Ignored while clicks are locked or a tip panel is showing. One tween sends the button back
	/// to its old slot and treats the release as a click; a second tween sends it to the chosen
	/// slot. UI y grows upward, so the scan stops at the first row lying below the release point.
	/// Rows 700, 570, 440, 310, 180 (row 100 + gap 30), with row 4 released at y 500: the scan
	/// stops at row 2, and 500 − 440 = 60 is not above 65, so the target is row 2. Rows 2 and 3
	/// move down one pitch and the list becomes 0, 1, dragged, 2, 3.
	/// </summary>
	void OnButtonUp(GameObject go)
	{
		print("button up");
		if(!isButtonClickValid){
			return;
		}
		if(gameManager.tipPanel.GetComponent<Tip>().isShowing){
			return;
		}
		if(gameManager.tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().isShowing){
			return;
		}
		GameObject imagePartContainer = go.GetComponent<PartWordButton>().fatherContainer;
		List<GameObject> selectedButtons = imagePartContainer.GetComponent<PartWordImage> ().buttons;
		
		float width=imagePartContainer.GetComponent<RectTransform>().rect.width;
		float xLeft= imagePartContainer.transform.position.x - width / 2.0f;
		float xRight = imagePartContainer.transform.position.x + width / 2.0f;
		
		float heightBtn=go.GetComponent<RectTransform>().rect.width;
        int selfIndex = go.GetComponent<PartWordButton>().index;
        // The local modeIndex here holds the panel's index, not the mode's.
        int modeIndex = imagePartContainer.GetComponent<PartWordImage>().index;
        Vector2 positionOrign = positions[modeIndex][selfIndex];
        Vector2 positionCurrent = go.transform.position;
		Vector2 positionToResume;
        float heightButton = go.GetComponent<RectTransform>().rect.height;
		float durationResume=GetDurationToMoveAfterDrag(positionOrign,positionCurrent);
		go.GetComponent<RectTransform>().DOMove(positionOrign, durationResume).OnComplete(()=>{
			go.GetComponent<PartWordButton>().isInDrag = false;
            OnButtonClick(go);
		});
		int index = 0;
		for (; index < selectedButtons.Count; index++) {
			if (positionCurrent.y > selectedButtons[index].transform.position.y)
			{
				break;
			}
		}
		if(index>selectedButtons.Count-1){
			index=selectedButtons.Count-1;
		}
        int indexToInsert = positionCurrent.y - selectedButtons[index].transform.position.y >
            (this.edgeVertical + heightButton) / 2.0f ? index - 1 : index;
        if (indexToInsert < 0){
            indexToInsert = 0;
        }
		positionToResume=positions[modeIndex][indexToInsert];
		go.GetComponent<RectTransform>().DOMove(positionToResume, Common.durationButtonMove).OnComplete(() => { 
			go.GetComponent < PartWordButton > ().isInDrag = false;
		});
		if(positionCurrent.y>positionOrign.y){//above
			for(index=indexToInsert;index<selfIndex;index++){
                float posY = selectedButtons[index].transform.position.y - (heightButton + this.edgeVertical);
				selectedButtons[index].gameObject.GetComponent<RectTransform>().DOMoveY(posY,Common.durationButtonMove);
			}
			for(int i=selfIndex-1;i>=indexToInsert;i--){
				selectedButtons[i+1]=selectedButtons[i];
			}
			selectedButtons[indexToInsert]=go;			
		}else{//below
			for(index=indexToInsert;index>selfIndex;index--){
				float posY = selectedButtons[index].transform.position.y + (heightButton + this.edgeVertical);
				selectedButtons[index].gameObject.GetComponent<RectTransform>().DOMoveY(posY,Common.durationButtonMove);
			}
			for(int i=selfIndex+1;i<=indexToInsert;i++){
				selectedButtons[i-1]=selectedButtons[i];
			}
			selectedButtons[indexToInsert]=go;	
		}
	}

	/// <summary>
	/// Scales Common.durationButtonMove by the distance as a fraction of screen width; moving 540
	/// on a 1080-wide screen takes half of it.
	/// </summary>
	float GetDurationToMoveAfterDrag(Vector2 positionOrigin,Vector2 positionEnd){
		float length=Mathf.Sqrt(Mathf.Pow(positionEnd.x-positionOrigin.x,2)+Mathf.Pow(positionEnd.y-positionOrigin.y,2));
		float duration=Common.durationButtonMove*(length/Screen.width);
		return duration;
	}
	/// <summary>
	/// Shifts entries indexToSwap..buttonIndex−1 one slot later and puts go at indexToSwap, the
	/// same rotation OnButtonUp does for an upward move.
	/// </summary>
	void UpdateButtonsDown(List<GameObject> buttons,GameObject go,int buttonIndex,int indexToSwap){
		for (int i = buttonIndex - 1; i >= indexToSwap; i--) {
			buttons[i + 1] = buttons[i];
		}
		buttons[indexToSwap]=go;
	}
	void UpdateButtonsUp(List<GameObject> buttons,GameObject go,int buttonIndex,int indexToSwap){
		for (int i = buttonIndex + 1; i <= indexToSwap; i++) {
			buttons[i] = buttons[i+1];
		}
		buttons[indexToSwap]=go;
	}
	
	/// <summary>
	/// Panel order, then row order. ShowPartWords joins text in this order, and
	/// AdjustPositionOfRestButtons takes the k-th entry as the pick from panel k.
	/// </summary>
	List<GameObject> GetSelectedButtons(){
		List<GameObject> selectedButtons=new List<GameObject>();
		GameObject imagePart;
		GameObject wordButton;
		for (int i = 0; i < partWordImages.Count; i++) {
			imagePart=partWordImages[i];
			for (int j = 0; j < imagePart.GetComponent<PartWordImage>().buttons.Count; j++) {						
				wordButton=imagePart.GetComponent<PartWordImage>().buttons[j];
				if(wordButton.GetComponent<PartWordButton>().selected){
					selectedButtons.Add(wordButton);
				}
			}
		}
		return selectedButtons;
	}



	/// <summary>
	/// Each picked button takes the full word's font and scales by full height / own height
	/// (150/100 gives 1.5) while moving to its merge point over 0.7 s. Entry i pairs with merge
	/// point i, one per panel. Score is started here, before AdjustPositionOfRestButtons renumbers
	/// rows, because its flying texts start from each button's row index.
	/// </summary>
	public void PlayWordAnimation(string correctSelectedWord ){
		if(isWordAnimationPlaying){
			return;
		}
		isWordAnimationPlaying=true;
		//计算出来位置后再将各块对象移动到该位置，播放动画
		Vector2[] positionsTo=GetPositionTos4WordAnimation();
		
		Sequence mySequence=DOTween.Sequence();
		Tweener tweener;
		//将段单词块移动到指定位置
		List<GameObject> selectedButtons=GetSelectedButtons();
		GameObject wordButtonFull=gameManager.gamePanel.GetComponent<Game>().wordButton;				
		float heighthWordFull=wordButtonFull.GetComponent<RectTransform>().rect.height;
        int modeIndex = PlayerPrefs.GetInt("FastMode");
		float duration=0.7f;
		for (int i = 0; i < selectedButtons.Count; i++) {
			GameObject item=selectedButtons[i];
			item.GetComponentInChildren<Text>().font=gameManager.gamePanel.GetComponent<Game>().wordButton.GetComponentInChildren<Text>().font;
			Common.ResetTextAlpha(item.GetComponentInChildren<Text>(),0.5f);
			float heightCurrentPart=item.GetComponent<RectTransform>().rect.height;
			float ratio=heighthWordFull/heightCurrentPart;
			Vector2 scaleTo=new Vector2(ratio,ratio);
			tweener=item.GetComponent<RectTransform>().DOScale(scaleTo, duration);
			mySequence.Insert(0,tweener);
			Vector2 positionTo=positionsTo[i];
			tweener=item.GetComponent<RectTransform>().DOMove(positionTo, duration);
			mySequence.Insert(0,tweener);
		}
		mySequence.OnComplete(()=>{
			//将合成的单词显示出来			
            OnWordAnimationComplete(selectedButtons);
		});
        // On the highest reached level only words not yet passed score; on a level above it the
        // max level is saved first and the score always plays.
        int passedLevelMax = this.GetSavedPassedMaxLevel();
        if (this.currentLevel == passedLevelMax){
            string passedWordString = PlayerPrefs.GetString("PassedWords" + GetKey());
            string[] passedWords=passedWordString.Split(' ');
            if(!Common.IsContained(correctSelectedWord,passedWords)){
                PlayNewScoreAnimation(selectedButtons);
            }
        }
        if (this.currentLevel > passedLevelMax)
        {
            this.SavePassedMaxLevel();
            this.PlayNewScoreAnimation(selectedButtons);
		}
	}
    /// <summary>
    /// Types the translation, removes the picked buttons from their panels, and closes the gaps.
    /// The picked buttons' text fades for 0.5 s before they are destroyed. The destroyed objects
    /// stay in partWordButtons, and Unity's == null reports them as null, which is why later loops
    /// skip them. The last-word flags keep this word's new-word and note state after the per-word
    /// ones move on.
    /// </summary>
    void OnWordAnimationComplete(List<GameObject> selectedButtons){
        this.isWordAnimationPlaying = false;
        string translation=GetTranslation(correctSelectedWord,false);
        PlayTranslationAndSentencesAnimation(correctSelectedWord,translation);
        AdjustPositionOfRestButtons(selectedButtons); 
        Sequence sequence= DOTween.Sequence();
        foreach (GameObject go in selectedButtons)
        {
			Tweener tweener=go.GetComponentInChildren<Text>().DOFade(0,0.5f);
            sequence.Insert(0,tweener);
        }
        sequence.OnComplete(()=>{
            foreach (GameObject go in selectedButtons)
            {
                Destroy(go);
            }
        });
        Game game = gameManager.gamePanel.GetComponent < Game>();
        game.wordButton.SetActive(true);
        game.wordButton.GetComponentInChildren<Text>().text = correctSelectedWord;
        game.SetNewWordImage();
        game.SetNoteImage();
        isNewWordLastWord = isNewWord;
        isNotedLastWord = isNoted;
        FadeInWordText(correctSelectedWord);
        
    }
    /// <summary>
    /// With two panels each fragment is offset by half the other's width, where letters count as
    /// fontSize/4 and 'i' or 'l' as half that. With fontSize 60, "ba" and "nana" give offsets 60
    /// and 30. Since the second fragment is longer, the first shifts left by a further 15, ending
    /// at x−75 and x+30. With three panels the middle fragment sits on the word's centre and the
    /// outer ones are offset by fontSize/2 times the average of their lengths.
    /// </summary>
    Vector2[] GetPositionTos4WordAnimation()
    {
		Vector2[] positionsTo=new Vector2[partWordImages.Count];
		float heightWordFull=gameManager.gamePanel.GetComponent<Game>().wordButton.GetComponent<RectTransform>().rect.height;
		Vector2 wordPositionFull = gameManager.gamePanel.GetComponent<Game>().wordButton.transform.position;
		float fontSize=gameManager.gamePanel.GetComponent<Game>().wordButton.GetComponentInChildren<Text>().fontSize;
		//bounce into position						
		if(partWordImages.Count == 2){
            string partWord1 = partWordImages[0].GetComponent<PartWordImage>().selectedPartWord;
            string partWord2 = partWordImages[1].GetComponent<PartWordImage>().selectedPartWord;
            float length1=GetPhysicPartWordLength(partWord1);
			float length2=GetPhysicPartWordLength(partWord2);
            float offsetX1=length2*0.5f*fontSize/2f;
            float offsetX2=length1*0.5f*fontSize/2f;
			positionsTo[0]=new Vector2(wordPositionFull.x-offsetX1,wordPositionFull.y);
			positionsTo[1]=new Vector2(wordPositionFull.x+offsetX2,wordPositionFull.y);
			if(length1>length2){
				positionsTo[1].x+=(wordPositionFull.x-positionsTo[0].x)/2;
			}else if(length1<length2){
				positionsTo[0].x-=(positionsTo[1].x-wordPositionFull.x)/2;
			}
		}
		if(partWordImages.Count == 3){

			float offsetBetween=fontSize/2f;
            int length1 = partWordImages[0].GetComponent<PartWordImage>().selectedPartWord.Length;
            int length2 = partWordImages[1].GetComponent<PartWordImage>().selectedPartWord.Length;
            int length3 = partWordImages[2].GetComponent<PartWordImage>().selectedPartWord.Length;
			positionsTo[0]=new Vector2(wordPositionFull.x-offsetBetween*(length2+length1)/2,wordPositionFull.y);
			positionsTo[1]=new Vector2(wordPositionFull.x,wordPositionFull.y);
			positionsTo[2]=new Vector2(wordPositionFull.x+offsetBetween*(length3+length2)/2,wordPositionFull.y);
			if(length1>length3){
				float offset=(wordPositionFull.x-positionsTo[1].x)/2;
				positionsTo[1].x+=offset;
				positionsTo[2].x+=offset;
			}else if(length1<length3){
				float offset=positionsTo[1].x-wordPositionFull.x;
				positionsTo[0].x-=offset;
				positionsTo[1].x-=offset;
			}
		}	
		return positionsTo;
	}
	/// <summary>
	/// Counts 'i' and 'l' as half a letter: "lili" gives 2 and "ball" gives 3.
	/// </summary>
	float GetPhysicPartWordLength(string partWord){
        int countOfLAndI=GetCountOfLAndI(partWord);
		float physicLength=partWord.Length-countOfLAndI+countOfLAndI*0.5f;
		return physicLength;
	}
	int GetCountOfLAndI(string s){
		
		int count=0;
		for (int i = 0; i < s.Length; i++) {
			if(s[i]=='i'||s[i]=='l'){
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Shows the number of unsolved words of the level.
	/// </summary>
	protected virtual void UpdateRestText()
	{
        int remainCount = this.GetRemainCount();
        if (remainCount < 0)
        {
            return;
        }
		gameManager.gamePanel.GetComponent<Game>().remainText.GetComponent<RestText>().UpdateText(remainCount);
	}
    /// <summary>
    /// Counts dictionary entries still true; e.g. 6 words with 2 solved gives 4. When it reaches 0,
    /// FadeInWordText ends the level.
    /// </summary>
    public override int GetRemainCount()
    {
        int count = 0;
        foreach (var item in dictWordNamesCurrentLevel)
        {
            if (item.Value == true)
            {
                count++;
            }
        }
        return count;
    }
	/// <summary>
	/// Picked button k belongs to panel k. Every row above it moves down one pitch so the gap
	/// closes from the top; removing row 2 of 6 moves rows 0 and 1 down and leaves 5 rows. Indices
	/// are renumbered at once, while positions, and with them clicks, are only restored when the
	/// slide ends.
	/// </summary>
	void AdjustPositionOfRestButtons(List<GameObject> selectedButtons)
	{
		if(isRestButtonsPositionAdjusted){
			return;
		}
		isRestButtonsPositionAdjusted=true;
		int buttonIndex;
		List<GameObject> buttonsInPanel;
		GameObject selectedButton;
		Sequence mySequence=DOTween.Sequence();
		Tweener tweener;
        int fastMode = PlayerPrefs.GetInt("FastMode");
        float duration = fastMode == 0 ? 1 : 0.5f;
		for (int k = 0; k < selectedButtons.Count; k++)
		{
			buttonsInPanel = partWordImages[k].GetComponent<PartWordImage>().buttons;
			selectedButton = selectedButtons[k];
			buttonIndex = selectedButton.GetComponent<PartWordButton>().index;
			float heightItem = selectedButton.GetComponent<RectTransform>().rect.height;
			for (int i = 0; i < buttonIndex; i++)
			{
                float posY = buttonsInPanel[i].transform.position.y - (heightItem + this.edgeVertical);
                tweener= buttonsInPanel[i].GetComponent<RectTransform>().DOMoveY(posY, duration);
				mySequence.Insert(0,tweener);
			}
			// Removes the button from the panel list only; the object itself is destroyed by
			// OnWordAnimationComplete.
			buttonsInPanel.Remove(selectedButton);
		}
		UpdatePartWordButtonIndex();
		mySequence.OnComplete(()=>{
				isRestButtonsPositionAdjusted=false;
				UpdatePositions();
		});
	}
	/// <summary>
	/// Makes each button's index equal its new place in the shortened list, which the drag and
	/// score code use to look up positions.
	/// </summary>
	void UpdatePartWordButtonIndex(){
		List<GameObject> waitItems;
		for (int i = 0; i < partWordImages.Count; i++) {
			waitItems=partWordImages[i].GetComponent<PartWordImage>().buttons;
			for (int j = 0; j < waitItems.Count; j++) {
				waitItems[j].GetComponent<PartWordButton>().index=j;
			}
		}
	}	
	/// <summary>
	/// Rebuilds every panel's positions from the buttons' settled transforms, so the lists shrink
	/// with the panels. It also re-enables clicks, ending the lock set when the word was solved.
	/// </summary>
	void UpdatePositions()
	{
		List<GameObject> sourceItems;
		for (int i = 0; i < partWordImages.Count; i++)
		{
			positions[i].Clear();
			sourceItems = partWordImages[i].GetComponent<PartWordImage>().buttons;
			for (int j = 0; j < sourceItems.Count; j++)
			{
				positions[i].Add(sourceItems[j].transform.position);
			}
		}
		isButtonClickValid=true;
	}
	/// <summary>
	/// Each fragment scores its length times Common.GetNewScoreUnit(modeIndex); with a unit of 10,
	/// "ba" + "nana" earns 20 + 40 = 60. Each flying text starts at scale 5 on its button's row,
	/// moves to the score text and scales to 1 over 2 s with InBack, then shrinks to 0 from 2 s to
	/// 2.7 s. Completion adds the total once, animates the score and destroys the texts.
	/// </summary>
	protected virtual void PlayNewScoreAnimation(List<GameObject> selectedButtons){
        if (isNewScoreAnimationPlaying)
        {
            return;
        }
        isNewScoreAnimationPlaying = true;

        Vector2 newscoreLocalscale = new Vector2(1, 1) * 5;
        List<GameObject> newSocreTexts = new List<GameObject>();
		string selectedPartWord;
		int newScore=0;
		int unit;
		GameObject newSocreText;
		Vector2 targetPosition;

		Sequence mySequence=DOTween.Sequence();
		Tweener tweener;
		
		for (int i = 0; i < selectedButtons.Count; i++) {

			GameObject item = selectedButtons[i];
			selectedPartWord=item.GetComponent<PartWordButton>().fatherContainer.GetComponent<PartWordImage>().selectedPartWord;
			unit=Common.GetNewScoreUnit(modeIndex);
			int newScorePerWord=selectedPartWord.Length*unit;
			newScore+=newScorePerWord;
			//生成飞行的文本	
			newSocreText=Instantiate(gameManager.gamePanel.GetComponent<Game>().newScoreText);
			newSocreTexts.Add (newSocreText);
			newSocreText.transform.SetParent (gameManager.gamePanel.transform);
			int index=item.GetComponent<PartWordButton>().index;
			newSocreText.transform.position=positions[i][index];
			newSocreText.transform.localScale=newscoreLocalscale;			
			newSocreText.GetComponent<Text>().text="+ "+newScorePerWord.ToString();
			Common.SetFontSize(newSocreText,0.8f);
			targetPosition=gameManager.gamePanel.GetComponent<Game>().scoreText.transform.position;
			tweener=newSocreText.GetComponent<RectTransform>().DOMove(targetPosition, 2).SetEase(Ease.InBack);
			mySequence.Insert(0,tweener);
			tweener=newSocreText.GetComponent<RectTransform>().DOScale(1, 2).SetEase(Ease.InBack);
			mySequence.Insert(0,tweener);
			tweener=newSocreText.GetComponent<RectTransform>().DOScale(0, 0.7f);
			mySequence.Insert(2, tweener);
		}
		mySequence.OnComplete(()=>{
            isNewScoreAnimationPlaying = false;
			ScoreText score= gameManager.gamePanel.GetComponent<Game>().scoreText.GetComponent<ScoreText>();
			score.lastScore=PlayerPrefs.GetInt("Score");
			gameManager.UpdateScore(newScore, false);
			score.score=PlayerPrefs.GetInt("Score");
			score.PlayScoreAnimation();
			for (int i = 0; i < newSocreTexts.Count; i++)
			{
				Destroy(newSocreTexts[i]);
			}
		});
	}

	/// <summary>
	/// Fades the word in to Common.wordTransparent over 0.5 s, then resets per-word state and dims
	/// the word. In normal mode it also fades the translation and plays the word crush. When no
	/// word is left, the level counts as passed: fast mode fades the panels and opens the pass
	/// panel directly, and normal mode first explodes the remaining buttons.
	/// </summary>
	void FadeInWordText(string correctSelectedWord){
		Common.ResetTextAlpha(gameManager.gamePanel.GetComponent<
			Game>().wordButton.GetComponentInChildren<Text>(), 0);
		gameManager.gamePanel.GetComponent<Game>().wordButton.GetComponentInChildren<
			Text>().DOFade(Common.wordTransparent, 0.5f).OnComplete(
			() => {
				RestoreParams();
				FadeOutWordText();
                int fastMode = PlayerPrefs.GetInt("FastMode");
                if(fastMode==0){
                    FadeOutTranslationText();
				    PlayWordCrushAnimation();
                }				
				if (GetRemainCount() == 0){		
					// Computed before currentLevel++, so it tells whether the cleared level was
					// the highest reached; PlayMedalAnimation reads it with the advanced level.
					isFirstPass = FirstAccessLevel();
					currentLevel++;
                    SavePassedMaxLevel();
                    if (fastMode == 1)
                    {
						FadeOutPartWordImages();
                        PlayPassPanelInAnimation();
                    }
                    else{
                        PlayRemainWordsCrushAnimation();
                    }
				}
			});
	}
    /// <summary>
    /// Only runs while the game panel is showing, so leaving the game does not start explosions.
    /// </summary>
    void PlayRemainWordsCrushAnimation()
    {
        if(!gameManager.gamePanel.GetComponent<Game>().isShowing){
            return;
        }
		StartCoroutine(PlayRemainWordsCrushAnimationInTime());
	}
	/// <summary>
	/// Waits 0.8 s before the first panel and 0.5 s before each next one. It hides every row and
	/// fires stars and letters from it. After a final second it saves the level and opens the pass
	/// panel.
	/// </summary>
	IEnumerator PlayRemainWordsCrushAnimationInTime() {
		int count=0;
        for (int i = 0; i < partWordImages.Count; i++)
        {
            float duration=i==0?0.8f:0.5f;
			yield return new WaitForSeconds(duration);
            // Stops if the panels were destroyed during the wait, e.g. by ClearOnReturn.
            if (partWordImages.Count == 0)
            {
                break;
            }
            List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;
            for (int j = 0; j < buttons.Count; j++)
            {
				count++;
				if(buttons[j]==null){
					break;
				}
                buttons[j].SetActive(false);
                TweenCallback callback = null;
                // Attached only when the running count equals panel count times this panel's row
                // count, which with equal-sized panels is the last button.
                if (count == partWordImages.Count * buttons.Count)
                {
                    callback = OnRemainWordsCrushAnimationComplete;
                }
                string soundName = "word_explosion2";
                // Integer division: 3 rows give 3, so k runs −3..3 for 7 stars; more than 10 rows
                // give 0 and a single star.
                int starCount = 10/buttons.Count;
                this.PlayPentagramAnimation(buttons[j], starCount,soundName, callback);
                this.PlayLetterAnimation(buttons[j], null);
            }
        }
		yield return new WaitForSeconds(1);
		this.SavePassedMaxLevel();
		PlayPassPanelInAnimation();
	}
	/// <summary>
	/// Fades panels and every remaining button and text to 0 over 1 s, skipping destroyed buttons.
	/// </summary>
	void FadeOutPartWordImages(){
		for (int i = 0; i < partWordImages.Count; i++) {
			Tweener tweener= partWordImages[i].GetComponent<Image>().DOFade(0,1);
			for (int j = 0; j < partWordButtons.Count; j++) {
				if(partWordButtons[j]==null){
					continue;
				}
				partWordButtons[j].GetComponent<Image>().DOFade(0,1);	
				partWordButtons[j].GetComponentInChildren<Text>().DOFade(0,1);	
			}
		}
	}
	/// <summary>
	/// Returns while a typewriter is running. Otherwise it scrolls to the top (vertical scrollbar
	/// value 1), kills the previous sequence and clears the text. The new text types out at 0.015 s
	/// per character with rich text on, so 200 characters take 3 s.
	/// </summary>
	protected void PlayTranslationAndSentencesAnimation(string word,string translation){
        if (isTranslationAnimationPlaying)
        {
            return;
        }
        isTranslationAnimationPlaying = true;
		gameManager.gamePanel.GetComponent<
			Game>().translationScrollView.GetComponent<ScrollRect>().verticalScrollbar.value=1f;
        if (lastTranslationAnimationSequence != null){
			lastTranslationAnimationSequence.Pause().Kill();
        }
		gameManager.gamePanel.GetComponent<
			Game>().translationText.SetActive(true);
		gameManager.gamePanel.GetComponent<Game>().translationText.GetComponent<
			Text>().text=string.Empty;
		Sequence mySequence=DOTween.Sequence();
        lastTranslationAnimationSequence = mySequence;
		Common.ResetTextAlpha(gameManager.gamePanel.GetComponent<
			Game>().translationText.GetComponent<Text>(), 1f);
		Tweener tweener=gameManager.gamePanel.GetComponent<
			Game>().translationText.GetComponent<Text>().DOText(
			translation,0.015f*translation.Length,true);
		mySequence.Append(tweener);
		mySequence.OnComplete(()=>{
			Common.ResetTextAlpha(gameManager.gamePanel.GetComponent<
				Game>().translationText.GetComponent<Text>(), 1f);
            isTranslationAnimationPlaying = false;
		});
	}
	/// <summary>
	/// Fires 2·starCount+1 stars spaced Screen.width/5 apart, from −starCount to +starCount; only
	/// the last star gets the callback. Sound plays only on the game displays.
	/// </summary>
	void PlayPentagramAnimation(GameObject go,int starCount,string audio,TweenCallback callback){
		if(gameManager.display=="Game"||gameManager.display=="GameNewWords"){
			Common.PlaySoundAudio(audio);
		}
		GameObject item=gameManager.gamePanel.GetComponent<Game>().pentagramImage;
		Vector2 position=go.transform.position;
		Transform parent=gameManager.gamePanel.transform;
		Vector2 localScale=item.transform.localScale;
		float distanceX=Screen.width/5;
		for (int k = -starCount; k < starCount + 1; k++)
		{
			GameObject pentagram = Instantiate(item);
            pentagram.transform.SetParent (parent);
			pentagram.SetActive(false);
			pentagram.transform.position = position;
			TweenCallback tweenCallback = k == starCount ? callback : null;
			pentagram.GetComponent<Pentagram>().Shoot(distanceX*k, tweenCallback);
		}
	}

    /// <summary>
    /// One flying letter per character, offset by Screen.width/5 times (i − length/2) with integer
    /// division; "cat" gives −1, 0, 1. Every letter gets the same callback.
    /// </summary>
    void PlayLetterAnimation(GameObject go, TweenCallback callback)
    {
		GameObject item=gameManager.gamePanel.GetComponent<Game>().letterText;
        string text = go.GetComponentInChildren<Text>().text;
        for (int i = 0; i < text.Length; i++)
        {
			GameObject letter = Instantiate(item);
			letter.transform.SetParent (gameManager.gamePanel.transform);
            letter.GetComponent<Text>().text = text[i].ToString();
            Common.SetFontSize(letter, 0.8f);
            float width = go.GetComponent<RectTransform>().rect.width / text.Length;
            letter.transform.position = go.transform.position;
            float distanceX = Screen.width / 5;
            letter.GetComponent<LetterText>().Shoot(distanceX*(i-text.Length/2), callback);
        }

    }
    /// <summary>
    /// starCount 20 gives 41 stars. The flag is cleared by the last star's callback or by any
    /// letter's callback.
    /// </summary>
    void PlayWordCrushAnimation()
    {
		Game game=gameManager.gamePanel.GetComponent<Game>();
        GameObject go = game.wordButton;
        if (isWordCrushAnimationPlaying)
        {
            return;
        }
        isWordCrushAnimationPlaying = true;
        int starCount = 20;
        string soundName = "word_explosion1";
        this.PlayPentagramAnimation(go, starCount, soundName, OnWordCrushAnimationComplete);
        this.PlayLetterAnimation(go,OnWordCrushAnimationComplete);
    }
    void OnWordCrushAnimationComplete()
    {
        isWordCrushAnimationPlaying = false;
    }
    void ShowDictControls()
    {
		gameManager.gamePanel.GetComponent<Game>().ShowDictControls();
    }

    void OnRemainWordsCrushAnimationComplete(){
    }
	/// <summary>
	/// Dims the translation to half alpha over 1.5 s.
	/// </summary>
	void FadeOutTranslationText(){
		gameManager.gamePanel.GetComponent<Game>().translationText.GetComponent<
			Text>().DOFade(0.5f,1.5f);
	}
	/// <summary>
	/// In normal mode the duration is 0, so the word dims to half alpha at once; fast mode dims
	/// over 1 s.
	/// </summary>
	void FadeOutWordText(){
		GameObject wordButtonFull=gameManager.gamePanel.GetComponent<Game>().wordButton;
        float delay = 0;
        int fastMode = PlayerPrefs.GetInt("FastMode");
        if(fastMode==1){
            delay = 1;
        }
		Tweener tweener=wordButtonFull.GetComponentInChildren<Text>().DOFade(0.5f,delay);
		if (GetRemainCount() != 0)
		{
			tweener=wordButtonFull.GetComponentInChildren<Text>().DOFade(0.5f,delay);		
		}
	}
	/// <summary>
	/// True while playing the highest saved level, which is 1 when nothing is saved.
	/// </summary>
	public override bool FirstAccessLevel(){
        int highestLevel = this.GetSavedPassedMaxLevel();
        return currentLevel == highestLevel;
	}
    /// <summary>
    /// Runs only right after a first pass, with currentLevel already advanced. With
    /// countFrequentLevel 20 and countLevel 60 it awards at levels 11, 21, 41 and 61, then adds one
    /// to the PlayerPrefs count named by medalType.
    /// </summary>
    public override void PlayMedalAnimation()
    {
        if (!this.isFirstPass)
        {
            return;
        }
        if (currentLevel == countFrequentLevel / 2+1 || currentLevel == countFrequentLevel+1||
            currentLevel == (countFrequentLevel+countLevel) / 2+1 || currentLevel == countLevel + 1)
        {
            Medal medal = gameManager.medalPanel.GetComponent<Medal>();
            medal.gameManager = gameManager;
            medal.medalType = medalType;
            medal.medalMessage = GetMedalMessage();
            medal.displayFrom = display;
            medal.PlayInAnimation();
            int medalCount = PlayerPrefs.GetInt(medalType);
            PlayerPrefs.SetInt(medalType, medalCount + 1);
		}
	}
	/// <summary>
	/// Uses the same thresholds as PlayMedalAnimation; a later matching check overwrites an earlier
	/// one, and no match gives an empty string.
	/// </summary>
	public  string GetMedalMessage(){
		string degreeName=Common.GetModeName(modeIndex).Replace(" ", string.Empty);
		string medalName=Common.GetMedalName(medalType);
		string medalMessage=string.Empty;
		if(currentLevel == countFrequentLevel / 2+1 ){
			medalMessage=string.Format("已完成一半{0}高频单词关卡，恭喜您获得{1}勋章一枚！",degreeName,medalName);
		}
		if(currentLevel == countFrequentLevel + 1 ){
			medalMessage=string.Format("已完成全部{0}高频单词关卡，恭喜您获得{1}勋章一枚！",degreeName,medalName);
		}
		if(currentLevel == (countFrequentLevel+countLevel) / 2+1 ){
			medalMessage=string.Format("已完成一半{0}非高频单词关卡，恭喜您获得{1}勋章一枚！",degreeName,medalName);
		}
		if(currentLevel == countLevel + 1 ){
			medalMessage=string.Format("已完成全部{0}单词关卡，恭喜您获得{1}勋章一枚！",degreeName,medalName);
		}
		return medalMessage;
	}
    /// <summary>
    /// Guards against a hidden game panel and a repeat start. The new-word count text is cleared
    /// only when the last button fade ends.
    /// </summary>
    void PlayPassPanelInAnimation()
    {				
		if(!gameManager.gamePanel.GetComponent<Game>().isShowing){
			return;
		}
        if (isPassPanelInAnimationPlaying)
        {
            return;
        }
        isPassPanelInAnimationPlaying = true;
        InitWordPassPanel();
        gameManager.wordPassPanel.GetComponent<WordPass>().PlayInAnimation();

        gameManager.gamePanel.GetComponent<Game>().dictButton.GetComponent<Image>().DOFade(0, 1);
        gameManager.gamePanel.GetComponent<Game>().moreButton.GetComponent<Image>().DOFade(0, 1);
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().phonogramSpellButton.GetComponentInChildren<Text>().DOFade(0, 1);
        gameManager.symbolGamePanel.GetComponent<SymbolGame>().wordSpellButton.GetComponentInChildren<Text>().DOFade(0, 1).OnComplete(() => { gameManager.gamePanel.GetComponent<Game>().newWordsCountText.GetComponent<Text>().text = string.Empty; });
    }
    /// <summary>
    /// Gives the pass panel its manager and this mode before it animates in.
    /// </summary>
    protected virtual void InitWordPassPanel()
    {
        WordPass wordPass = gameManager.wordPassPanel.GetComponent<WordPass>();
        wordPass.gameManager = gameManager;
        wordPass.mode = this;
    }

    /// <summary>
    /// Per-word reset: clears tip flags and each panel's selected button and fragment, so
    /// GetCorrectSelectedWord sees empty panels again.
    /// </summary>
    protected void RestoreParams(){
		isTranslationTiped=false;
		isButtonClickedOnWord=false;
        wordTipped = false;
        for (int i = 0; i < partWordImages.Count;i++)
        {
            GameObject item=partWordImages[i];
            PartWordImage part=item.GetComponent<PartWordImage>();
            part.isSelectedButtonByTip = false;
            part.selectedButton = null;
            part.selectedPartWord = string.Empty;
        }
	}

	/// <summary>
	/// Clears the word, preview and translation texts while the completion message types out.
	/// </summary>
	public override void ShowLevelsCompleteMessage(){
		string message=GetLevelsCompleteMessage();
		Game game=gameManager.gamePanel.GetComponent<Game>();
		game.descriptionText.GetComponent<Description>().gameManager=gameManager;
        game.descriptionText.GetComponent<Description>().PlayTextAnimation(message);
		game.wordButton.GetComponentInChildren<Text>().text=string.Empty;
		game.wordShakeText.GetComponent<Text>().text=string.Empty;
		game.translationText.GetComponent<Text>().text=string.Empty;
	}

    protected virtual string GetLevelsCompleteMessage()
    {
		string modeName=Common.GetModeName(modeIndex).Replace(" ", string.Empty);
	    string message=string.Format("恭喜您完成所有{0}单词关卡，接下来挑战其他难度的单词吧！",modeName);
		return message;
	}

    /// <summary>
    /// Matches column 0 and converts full-width commas and semicolons to ASCII. It returns
    /// "phonogram#translation", or just "#" for an unknown word.
    /// </summary>
    public override string GetPhonogramAndTranslation(string word)
    {
        string translation = string.Empty;
        string phonogram = string.Empty;
        for (int i = 0; i < words.Count; i++)
        {
            string[] strs = words[i];
            if (strs[0] == word)
            {
                translation = strs[Common.indexOfTranslation].Replace("，", ",").Replace("；", ";");
                phonogram = strs[Common.indexOfPhonogram];
                break;
            }
        }
        return phonogram + "#" + translation;
	}

    public override string GetTranslation(string word, bool mark)
    {
        // Same full-width to ASCII punctuation change as the lookups below.
        return Common.GetTranslation(words, word, mark).Replace("，", ",").Replace("；", ";");
	}

    /// <summary>
    /// Prefixes the translation with a label; an unknown word gets the label alone.
    /// </summary>
    public string GetTranslationForTip(string word)
    {
        List<string[]> wordsToSearch = words;
        string mark = string.Empty;
        string translation = string.Empty;
        for (int i = 0; i < wordsToSearch.Count; i++)
        {
            string[] strs = wordsToSearch[i];
            if (strs[0] == word)
            {
                translation = strs[Common.indexOfTranslation].Replace("，", ",").Replace("；", ";");
                break;
            }
        }
        string result = string.Format("翻译：{0}", translation);
		return result;
	}
    /// <summary>
    /// Returns the first matching record's phonogram, or an empty string.
    /// </summary>
    public override string GetPhonogram(string word)
    {
        string phonogramString = string.Empty;
        for (int i = 0; i < words.Count; i++)
        {
            string[] strs = words[i];
            if (strs[0] == word)
            {
                phonogramString = strs[Common.indexOfPhonogram];
                break;
            }
        }
        return phonogramString;
	}
    /// <summary>
    /// Takes runs of CJK characters (U+4E00–U+9FFF) in order, skips repeats and stops after 5 kept.
    /// Runs A, B, A, C give "A,B,C", since the full-width separator becomes an ASCII comma.
    /// </summary>
    private string GetFormattedTranslation(string translation)
    {
        Regex regexMean = new Regex(@"[\u4E00-\u9FFF]+");
        MatchCollection meanCollection = regexMean.Matches(translation);
        List<string> means = new List<string>();
        StringBuilder stringBuilder = new StringBuilder(string.Empty);
        for (int i = 0; i < meanCollection.Count; i++)
        {
            Match match = meanCollection[i];
            if (means.Count > 4)
            {
                break;
            }
            if (means.Contains(match.Value))
            {
                continue;
            }
            means.Add(match.Value);
        }
        for (int i = 0; i < means.Count; i++)
        {
            stringBuilder.Append(means[i]);
            if (i == means.Count - 1)
            {
                continue;
            }
            stringBuilder.Append("，");
        }
        string temp = stringBuilder.ToString();
        string result = temp.Replace("，", ",").Replace("；", ";");
        return result;
    }
	/// <summary>
	/// Null or unknown words give an empty string; otherwise the raw sentence from column 2 gets
	/// the word highlighted.
	/// </summary>
	string GetSentences(string word){
		if(word==null){
			return string.Empty;
		}
		if(!wordNames.Contains(word)){
			return string.Empty;
		}
		string  sentenceRaw=GetRawSentence(word);
        if (sentenceRaw == null)
        {
            Debug.LogError(string.Format("Sentence of {0} is null", word));
        }
		MarkWordInSentences(word,ref sentenceRaw);
        return sentenceRaw;
	}
    /// <summary>
    /// Has no break, so the last record with this word wins; null if none.
    /// </summary>
    string GetRawSentence(string word)
    {
        string sentence = null;
        List<string[]> wordsToSearch = words;
        for (int i = 0; i < wordsToSearch.Count; i++)
        {
            if (wordsToSearch[i][0] == word)
            {
                sentence = wordsToSearch[i][2];
            }
        }
        return sentence;
    }
    /// <summary>
    /// The word is used as a case-insensitive regex pattern. Matches are replaced from last to
    /// first so earlier match indices stay valid. Each keeps its own case inside bold, italic,
    /// colour tags, e.g. "Apple" and "apple" are both wrapped.
    /// </summary>
    void MarkWordInSentences(string word,ref string sentence){
		Regex regex=new Regex(word,RegexOptions.IgnoreCase);
		MatchCollection matchCollection=regex.Matches(sentence);

		for (int i = matchCollection.Count-1; i >=0; i--) {
			StringBuilder builder=new StringBuilder ();
			Match match= matchCollection[i];
			builder.Append("<b><i><color=#ffc700ff>");
			builder.Append (match.Value);	
			builder.Append ("</color></i></b>");
			sentence=sentence.Remove(match.Index,match.Length);
			sentence=sentence.Insert(match.Index,builder.ToString());
		}
	}
	
	/// <summary>
	/// 获取当前生成的单词，该单词是最终将显示出来的单词
	/// </summary>
	/// <returns>The current word.</returns>
	string GetCorrectSelectedWord(){
		// Returns null as soon as one panel has no fragment, so a partial pick never matches.
		// Otherwise the fragments are joined in panel order and must appear in wordNames.
		string partWord;
		StringBuilder builderWord=new StringBuilder();
		for (int i = 0; i < partWordImages.Count; i++) {
			partWord=partWordImages[i].gameObject.GetComponent<PartWordImage>().selectedPartWord;
			if(partWord==string.Empty){
				return null;
			}
			builderWord.Append(partWord);
		}		
        string word=builderWord.ToString();
		if (wordNames.Contains(word))
		{
			return word;
		}
		return null;
	}
	/// <summary>
	/// DestroyImmediate removes the panels and their child rows in the same frame, before new ones
	/// are created. Going from the end keeps indices valid.
	/// </summary>
	protected void DestroyPartWordImages(){
		for (int i = partWordImages.Count-1; i >=0; i--) {
			DestroyImmediate(partWordImages[i]);
		}
		partWordImages.Clear();
	}
	/// <summary>
	/// Same immediate removal for the button list, which can hold references already destroyed.
	/// </summary>
	protected void DestroyPartWordButtons(){
		for (int i = partWordButtons.Count-1; i >=0; i--) {
			DestroyImmediate(partWordButtons[i]);
		}
		partWordButtons.Clear();
	}
    /// <summary>
    /// Leaves the dictionary, split cache, positions and UI objects untouched.
    /// </summary>
    public override void ClearContainers()
    {
        words.Clear();
        wordNames.Clear();
        wordNamesCurrentLevel.Clear();
        wordNamesCurrentLevelPlusX.Clear();
		}

	/// <summary>
	/// Does nothing once the level is solved. When the stored tip date is before today, the daily
	/// tip counter resets to 0. A score below the tip cost's absolute value shows the not-enough
	/// panel; otherwise the tip panel opens.
	/// </summary>
	public void OnTipClick(){
        if (GetRemainCount() == 0)
        {
            return;
        }
		if(Common.ParseDateTime("LastWordTipDate"+GetKey()).Date<DateTime.Now.Date){
            PlayerPrefs.SetString("LastWordTipDate" + GetKey(), DateTime.Now.ToString());
            PlayerPrefs.SetInt("WordTipCount" + GetKey(),0);
		}
		int currentScore=PlayerPrefs.GetInt("Score");
		if(currentScore<Mathf.Abs(Common.GetTipCost(modeIndex))){
            GameObject tipPanelScoreNotEnough = gameManager.tipPanelScoreNotEnough;
            tipPanelScoreNotEnough.SetActive(true);
            tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().gameManager = gameManager;
			tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>().Show();
			return;
		}
		GameObject tipPanel=gameManager.tipPanel;
		tipPanel.GetComponent<Tip>().gameManager=gameManager;
		tipPanel.GetComponent<Tip>().mode=this;
		tipPanel.GetComponent<Tip>().Show();
	}
    /// <summary>
    /// Returns without charging while clicks are locked, and also when MarkTipButton throws, since
    /// the exception is caught. The cost animation runs only after a tip completed normally.
    /// </summary>
    public void OnTipConfirmClick()
    {
        gameManager.gamePanel.GetComponent<Game>().descriptionText.GetComponent<Description>().FadeOut();
        try
        {
            if (!isButtonClickValid || !gameManager.gamePanel.GetComponent<Game>().IsClickValid())
            {
                return;
            }
            wordTipped = true;
            this.MarkTipButton();
        }
        catch (Exception)
        {
            return;
        }
        this.PlayTipCostAnimation();

	}
	/// <summary>
	/// Shows "-" and the cost at six times the confirm button's scale and flies it to the score for
	/// 2 s. Completion passes the negated Common.GetTipCost value to UpdateScore.
	/// </summary>
	void PlayTipCostAnimation(){
		Sequence mySequence=DOTween.Sequence();
		GameObject tipCostText=Instantiate(gameManager.gamePanel.GetComponent<Game>().newScoreText);
		tipCostText.transform.SetParent(gameManager.gamePanel.transform);
		Tweener tweener;
		GameObject confirmButton=gameManager.tipPanel.GetComponent<Tip>().confirmButton;
		tipCostText.transform.position=confirmButton.transform.position;
		tipCostText.transform.localScale=confirmButton.transform.localScale*6;			
		tipCostText.GetComponent<Text>().text="-"+Mathf.Abs(Common.GetTipCost(modeIndex));
		Common.SetFontSize(tipCostText,0.5f);
        Vector2 targetPosition =(Vector2) gameManager.gamePanel.GetComponent<Game>().scoreText.transform.position;
		tweener=tipCostText.GetComponent<RectTransform>().DOMove(targetPosition, 2).SetEase(Ease.InBack);
		mySequence.Insert(0,tweener);
		tweener=tipCostText.GetComponent<RectTransform>().DOScale(1, 2).SetEase(Ease.InBack);
		mySequence.Insert(0,tweener);
		mySequence.OnComplete(()=>{
			ScoreText score= gameManager.gamePanel.GetComponent<Game>().scoreText.GetComponent<ScoreText>();
			score.lastScore=PlayerPrefs.GetInt("Score");
			gameManager.UpdateScore(-Common.GetTipCost(modeIndex), false);
			score.score=PlayerPrefs.GetInt("Score");
			score.PlayScoreAnimation();
			Destroy(tipCostText);
		});
	}

    /// <summary>
    /// Each call reveals one step toward the chosen word. In a non-English UI the first step only
    /// shows the translation. After that, in each panel the first selected fragment that belongs to
    /// no non-idle word at that position is deselected. Then the first panel not yet correct or
    /// tip-picked gets its matching fragment clicked.
    /// </summary>
    void MarkTipButton()
    {
        int indexOfSplitedRandomWord=this.GetIndexOfSplitedRandomWord(splitedRandomWords);
        if(indexOfSplitedRandomWord==-1){
            Debug.Log("There is no availalbe spilted word found when showing tip word.");
        }
        List<string> splitedRandomWord = splitedRandomWords[indexOfSplitedRandomWord];
        if(!Common.IsEnglish()&&!isTranslationTiped){
            isTranslationTiped=true;
            ShowTranslationAsTip(Common.GetMergedWord(splitedRandomWord));
			gameManager.gamePanel.GetComponent<Game>().wordButton.GetComponentInChildren<Text>().text=string.Empty;
            return;
        }
        //先复位已经点击过的按钮，并滚动显示最长的部分单词

        List<GameObject> selectedButtons;
        for (int i = 0; i < partWordImages.Count; i++)
        {
            selectedButtons =partWordImages[i].GetComponent<PartWordImage>().buttons;
            for (int j = 0; j < selectedButtons.Count; j++)
            {
                bool isSelected= selectedButtons[j].GetComponent<PartWordButton>().selected;
                bool isInSplitedWords= IsSelectedPartWordInSplitedWords(selectedButtons[j]);
                if(isSelected&&!isInSplitedWords){
                    ProcessOnButtonClick(selectedButtons[j]);
                    break;
                }
            }
        }
        
        //寻找最后一次正确的单词，以便构造最长的提示词
        int index = 0;
        // Stops at the first panel whose fragment is neither tip-picked nor equal to the target's
        // fragment there.
        for (; index < partWordImages.Count; index++)
        {
            PartWordImage part=partWordImages [index].GetComponent<PartWordImage>();
            if (!(part.isSelectedButtonByTip || part.selectedPartWord == splitedRandomWord[index]))
            {
                break;
            }
        }

        selectedButtons = partWordImages[index].GetComponent<PartWordImage>().buttons;
        for (int i = 0; i < selectedButtons.Count; i++)
        {
            if (selectedButtons[i].GetComponentInChildren<Text>().text == splitedRandomWord[index])
            {
                partWordImages[index].GetComponent<PartWordImage>().isSelectedButtonByTip = true;
                ProcessOnButtonClick(selectedButtons[i]);
                break;
            }
        }
    }
    /// <summary>
    /// True when the button's text equals the fragment at its panel's position in any non-idle
    /// split word.
    /// </summary>
    bool IsSelectedPartWordInSplitedWords(GameObject selectedButton)
    {
        string partWord=selectedButton.GetComponentInChildren<Text>().text;
        for (int i = 0; i < splitedRandomWords.Count; i++)
        {
            List<string> wordItem=splitedRandomWords[i];
            string word = Common.GetMergedWord(wordItem);
            if(SplitWord.wordsIdle.Contains(word)){
                continue;
            }
            string partWordInWordItem=wordItem[selectedButton.GetComponent<PartWordButton>().fatherContainer.GetComponent<PartWordImage>().index];
            if (partWord == partWordInWordItem)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取分块随机词的可用的索引
    /// </summary>
    /// <returns>The available index of splited random word.</returns>
    int GetAvailableIndexOfSplitedRandomWord()
    {

        // Returns the first row whose joined fragments form an unsolved level word, or −1.
        for (int i = 0; i < splitedRandomWords.Count; i++)
        {
            StringBuilder word=new StringBuilder();
            List<string> itemController = splitedRandomWords[i];
            for (int j = 0; j < itemController.Count; j++)
            {
                word.Append(itemController[j]);
            }
            string splitedWord=word.ToString();
            if (dictWordNamesCurrentLevel[splitedWord])
            {
                return i;
            }
        }
        return -1;
    }

    void ShowTranslationAsTip(string splitedWord)
    {
        string translation = GetTranslationForTip(splitedWord);
        PlayTranslationAndSentencesAnimation(splitedWord, translation);
    }
    
    /// <summary>
    /// Prefers a row whose fragment in panel 0, then panel 1 and so on, matches the current pick
    /// and is an unsolved level word. Rows for idle words are skipped.
    /// </summary>
    int GetIndexOfSplitedRandomWord(List<List<string>> splitedRandomWords)
    {
        //先查找与已选中的块匹配的行的索引
        for (int j = 0; j < partWordImages.Count; j++)
        {
            for (int i = 0; i < splitedRandomWords.Count; i++)
            {
                string partWord = splitedRandomWords[i][j];
                string currentPart = partWordImages[j].GetComponent<PartWordImage>().selectedPartWord;
                string word=Common.GetMergedWord(splitedRandomWords[i]);
                if(!dictWordNamesCurrentLevel.ContainsKey(word)){
                    continue;
                }
                if (partWord == currentPart && dictWordNamesCurrentLevel[word])
                {
                    return i;
                }
            }
        }
        //如果未查到，则返回可用的一行
        return GetAvailableIndexOfSplitedRandomWord();
    }
    /// <summary>
    /// First row with this fragment at the given panel index, or −1.
    /// </summary>
    int GetIndexOfSplitedRandomWord(string splitedWord, int containerIndex)
    {         
        for (int i = 0; i < splitedRandomWords.Count; i++)
        {
            List<string> item=splitedRandomWords[i];
            if (item[containerIndex] == splitedWord)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// LevelLockedFrom defaults to 8 when unset, and hasGrade halves it: 8/2+1 = 5. Non-VIP users
    /// at or past that level see the register prompt, unless countLevel is exactly one below it.
    /// currentLevel is already advanced, so currentLevel−1 == countLevel means the final level was
    /// just cleared.
    /// </summary>
    public override void EnterNextLevel()
    {
        string userType=PlayerPrefs.GetString("UserType");
        int levelLockedFrom=PlayerPrefs.GetInt("LevelLockedFrom");
        if(levelLockedFrom==0){
            levelLockedFrom=8;
        }
        if(hasGrade){
            levelLockedFrom=levelLockedFrom/2+1;
        }
        if (userType != "VIP" && currentLevel >= levelLockedFrom&&countLevel!=levelLockedFrom-1)
        {
            ShowVIPRegister();
            return;
        }
        if(currentLevel-1==countLevel){
            ShowLevelsCompleteMessage();
        }
        else{
            // Same rebuild order as the first entry: old objects go before InitParams and
            // InitLayout create new ones.
            this.DestroyPartWordButtons();
            this.DestroyPartWordImages();
            this.HideUIControls();
            this.InitParams();
            this.InitLayout();
            this.PlayLayoutInAnimation();
        }
    }

    /// <summary>
    /// Builds the source tag as display, "_" and the mode's degree name, then plays the register
    /// prompt.
    /// </summary>
    void ShowVIPRegister()
    {
        string userType = PlayerPrefs.GetString("UserType");
        string context ="当前用户类型为" + Common.GetUserTypeName(userType)+"用户，升级为会员用户可解锁所有关卡。";
        VIPTipRegister register = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        register.gameManager = gameManager; 
        register.from =display+"_"+Common.degrees[modeIndex];//注意顺序
        register.displayFrom = display;//注意顺序
        register.SetTexts(context, 0.19f);
        register.PlayInAnimation();
    }
    /// <summary>
    /// Saves progress before destroying panels and buttons, since SavePassedWords reads the current
    /// level's dictionary.
    /// </summary>
    public override void ClearOnReturn()
    {
        isButtonClickValid=true;
        gameManager.gamePanel.GetComponent<Game>().wordButton.GetComponentInChildren<Text>().text = string.Empty;
        gameManager.gamePanel.GetComponent<Game>().wordShakeText.GetComponent<Text>().text = string.Empty;
        gameManager.gamePanel.GetComponent<Game>().newWordsCountText.GetComponent<Text>().text = string.Empty;
		RestoreParams();
        SaveLastLevel();
        SavePassedMaxLevel();
        SavePassedWords();
        DestroyPartWordButtons();
        DestroyPartWordImages();
        gameManager.wordPassPanel.GetComponent<WordPass>().DestroyPassedWordButtons();
        gameManager.wordPassPanel.GetComponent<WordPass>().Hide();
    }
	/// <summary>
	/// "0" for this mode, appended to every PlayerPrefs key.
	/// </summary>
	public override string GetKey(){
		return modeIndex.ToString();
	}
	public override void SaveLastLevel(){
		PlayerPrefs.SetInt("LastLevel"+GetKey(),currentLevel);
	}	
	/// <summary>
	/// Only moves the saved max level up.
	/// </summary>
	protected virtual void SavePassedMaxLevel(){
        int savedPassedMaxLevel=this.GetSavedPassedMaxLevel();
        if(currentLevel<savedPassedMaxLevel){
            return;
        }
		PlayerPrefs.SetInt("MaxLevel" + GetKey(),currentLevel);
	}
    /// <summary>
    /// Writes only on or above the saved max level. It replaces the stored list with this level's
    /// solved words, so words of earlier levels are not kept under this key.
    /// </summary>
    protected virtual void SavePassedWords()
    {
        int savedPassedMaxLevel = this.GetSavedPassedMaxLevel();
        if (currentLevel < savedPassedMaxLevel)
        {
            return;
        }
        else{
            string passedWords=GetPassedWords();
            PlayerPrefs.SetString("PassedWords"+GetKey(),passedWords);
        }
    }

    /// <summary>
    /// Space-separated solved words (false entries), e.g. "apple pear"; an empty string if none.
    /// </summary>
    string GetPassedWords()
    {
        StringBuilder passedWords = new StringBuilder();
		foreach(var item in dictWordNamesCurrentLevel){
            if(item.Value){
                continue;
            }
            passedWords.Append(item.Key);
            passedWords.Append(" ");
		}
        return passedWords.ToString().Trim();
    }

	/// <summary>
	/// A missing key reads as 0, which maps to level 1.
	/// </summary>
	public override int GetSavedPassedMaxLevel(){
		int level=PlayerPrefs.GetInt("MaxLevel"+GetKey());
		level=level==0?1:level;
		return level;
	}	
	public override int GetSavedLastLevel(){
		int level=PlayerPrefs.GetInt("LastLevel"+GetKey());
		level=level==0?1:level;
		return level;
	}
	/// <summary>
	/// currentLevel goes past the last level after it is cleared, so a saved max above countLevel
	/// means every level is done.
	/// </summary>
	public override bool IsSavedLevelAtTheEnd()
    {
		return GetSavedPassedMaxLevel()>countLevel;
	}

}
