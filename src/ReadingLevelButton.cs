/*
 * Drives one numbered level button in the level-choice grid. The owning panel sets level and
 * gameManager and then calls SetLevelButton. That call picks a locked, passed or plain look from
 * the VIP lock threshold in PlayerPrefs and the saved progress for this mode. A click on a locked
 * level opens the VIP upgrade prompt. Otherwise the level goes to the ReadingLevelChoose panel's
 * EnterGame.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ReadingLevelButton : MonoBehaviour {

	public int level;
	public bool passed = false;
	public bool isInOngoingLevelButtonAnimation = false;
	public GameManager gameManager { get; set; }

	// Use this for initialization
	void Start () {
	
		this.gameObject.GetComponent<Button>().onClick.AddListener(() => {
			this.OnClick(this.gameObject);
		});

		// Levels of 1000 and above get a 52 px font instead of 60, so four digits fit on the
		// square button.
		int fontSize = this.level >= 1000 ? 52 : 60;
		Common.SetFontSizeByPixel(this.gameObject, fontSize);
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OnClick(GameObject go){

		// 先进行vip的状态检查
		if(this.IsLockNonVIP()) {
			
			this.ShowVIPRegister();
			return;
		}

		// The choose panel clears its grid and starts the mode at this 1-based level.
		this.gameManager.readingLevelChoosePanel.GetComponent<ReadingLevelChoose>().EnterGame(level);
	}

	private void ShowVIPRegister() {
		
		// 读取用户类型
		string rawUserType = PlayerPrefs.GetString("UserType");
		// Stays empty for scenes other than Reading and Joke, so the prompt then shows no message.
		string messageText = string.Empty;
		
		// 显示tipController注册界面
		if(this.gameManager.scene == "Reading") {
			messageText = "当前用户类型为" + Common.GetUserTypeName(rawUserType) + "用户，升级为会员用户可解锁所有关卡。";
		}
		if(this.gameManager.scene == "Joke") {
			messageText = "当前用户类型为" + Common.GetUserTypeName(rawUserType) + "用户，升级为会员用户可解锁所有幽默笑话。";
		}
		
		VIPTipRegister vipRegisterController = this.gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
		vipRegisterController.gameManager = this.gameManager;

		if(this.gameManager.scene == "Reading") {
			// The source tag is only filled in for the Reading scene. The degree name is looked up
			// by modeIndex % 100, so modeIndex 313 uses entry 13.
			vipRegisterController.from = "LevelChoose_" + this.gameManager.scene + "_" + this.gameManager.newWordsType + "_" + Common.degrees[this.gameManager.modeIndex % 100];
		}

		vipRegisterController.displayFrom = "ReadingLevelChoose";
		vipRegisterController.SetTexts(messageText, 0.19f);
		vipRegisterController.PlayInAnimation();
	}

	public void SetLevelButton() {

		// level是否为vip权限
		if(this.IsLockNonVIP()) {
			// Locked levels show the lock sprite with no number, and the passed check below is
			// skipped.
			this.gameObject.GetComponent<Image>().sprite = Resources.Load("bg_lockedlevelbutton2", typeof(Sprite)) as Sprite;
			this.gameObject.GetComponentInChildren<Text>().text = string.Empty;
			return;
		}

		// 设置level的背景
		if(this.IsPassed()) {
			this.gameObject.GetComponent<Image>().sprite = Resources.Load("bg_levelongoingbutton", typeof(Sprite)) as Sprite;
			this.gameObject.GetComponentInChildren<Text>().text = this.level.ToString();
			this.gameObject.GetComponentInChildren<Text>().color = Common.colorPartYellow;
		}else {
			this.gameObject.GetComponent<Image>().sprite = Resources.Load("bg_levelpassedbutton", typeof(Sprite)) as Sprite;
			this.gameObject.GetComponentInChildren<Text>().text = this.level.ToString();
			this.gameObject.GetComponentInChildren<Text>().color = Common.colorPartWord;
		}
	}

	public bool IsLockNonVIP() {
		// PlayerPrefs.GetInt returns 0 when the key is missing. In that case every level, since
		// levels start at 1, counts as locked for a non-VIP user. VIP users are never locked here.
		int level = PlayerPrefs.GetInt("ReadingLevelLockedFrom");

		// 非vip用户
		if(!Common.IsVIP() && this.level >= level) {
			return true;
		}

		return false;
	}

	private bool IsPassed() {

		// 幽默笑话不支持过关回顾无法判断
		if(this.gameManager.scene == "Joke") {
			return false;
		}

		// 历年试题模式不支持过关回顾
		if(this.gameManager.modeReadingIndex == 313) {
			return false;
		}

		// The progress key joins mode and level, so modeReadingIndex 301 and level 5 read
		// "Reading3015". The required value comes from the params entry for the zero-based index,
		// here "3014". Reaching that value counts as passed.
		int iPassedMaxLevel = PlayerPrefs.GetInt("Reading" + this.gameManager.modeReadingIndex + this.level.ToString() );
		if(iPassedMaxLevel >= this.gameManager.dictReadingingModeParams[ this.gameManager.modeReadingIndex.ToString() + (this.level-1).ToString()] ) {
			return true;
		}
        
        return false;
	}

}
