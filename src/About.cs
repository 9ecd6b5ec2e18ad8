/*
 * Runs the About panel. Start labels the two link buttons and sizes the return button, but the
 * texts are filled in each time PlayInAnimation runs, using word counts read from gameManager.
 * PlayInAnimation and OnReturnClick slide the panel in from the left and back out with DOTween,
 * switching gameManager.display between "About" and displayFrom. The link and feedback handlers
 * play a click sound and then pass control to native code, through the current Android activity or
 * IOSBridge.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class About : MonoBehaviour {

	public GameManager gameManager;

	public GameObject headerText;
	public GameObject returnButton;
	public GameObject descriptionText;
	public GameObject qunText;
	public GameObject weiboText;
	public GameObject weiboAddressText;
	public GameObject copyrightText;
	public GameObject qunButton;
	public GameObject weiboButton;

	/// <summary>
	/// OnReturnClick writes this value back into gameManager.display, so it must name the screen to
	/// return to before the panel closes.
	/// </summary>
	public string displayFrom;

	void Start () {

		SetButtonText();

		// The return button's size is computed from the current screen width, so it scales with
		// the device.
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Called from PlayInAnimation rather than Start, so the counts reflect dictWordModeParams at
	/// the moment the panel opens. All keys CountWord0 to CountWord14 must be present.
	/// </summary>
	void SetTexts() {
		headerText.GetComponent<Text>().text = "关于我们";
		Common.SetFontSize(headerText, 0.8f);

		int countWord10 = gameManager.dictWordModeParams["CountWord10"];
		int countWord0 = gameManager.dictWordModeParams["CountWord0"];
		int countWord1 = gameManager.dictWordModeParams["CountWord1"];
		int countWord2 = gameManager.dictWordModeParams["CountWord2"];
		int countWord3 = gameManager.dictWordModeParams["CountWord3"];
		int countWord4 = gameManager.dictWordModeParams["CountWord4"];
		int countWord5 = gameManager.dictWordModeParams["CountWord5"];
		int countWord6 = gameManager.dictWordModeParams["CountWord6"];
		int countWord7 = gameManager.dictWordModeParams["CountWord7"];
		int countWord8 = gameManager.dictWordModeParams["CountWord8"];
		int countWord9 = gameManager.dictWordModeParams["CountWord9"];
		int countWord11 = gameManager.dictWordModeParams["CountWord11"];
		int countWord12 = gameManager.dictWordModeParams["CountWord12"];
		int countWord13 = gameManager.dictWordModeParams["CountWord13"];
		int countWord14 = gameManager.dictWordModeParams["CountWord14"];

		int countWordPhraseBigPrimary = 2956;
		int countWordPhraseBigTotal = 14237;
		// Placeholders bind to arguments by position, and the template starts at {1}. For example,
		// {1} takes countWord10, {8} takes countWord13 and {16} takes countWordPhraseBigPrimary.
		// Reordering the argument list changes which count appears beside which level.
		string description = string.Format("英语消消乐一共包含20000+单词和短语，可以选择不同的难度：小学，初中，高中，四级，六级，考研，SAT，BEC，托业，专四，专八，雅思，托福，GRE，GMAT以及新概念。其中小学单词{1}个，初中单词{2}个，高中单词{3}个，四级单词{4}个，六级单词{5}个，考研单词{6}个，SAT单词{7}个，BEC单词{8}个，托业单词{9}个，专四单词{10}个，专八单词{11}个，雅思单词{12}个，托福单词{13}个，GRE单词{14}个，GMAT单词{15}个，新概念单词{16}个。单词被分成2部分或者3部分，选择不同部分组合成一个完整单词就能获得得分。不少用户反馈这种通过过关得分的方式来记忆单词，增加了英语学习的趣味性，同时能有效提高记忆单词的效果。新版本增加音标、听力、短语、口语以及阅读，全方位帮助您提高英语学习的效果。", countWordPhraseBigTotal, countWord10, countWord0, countWord1, countWord2, countWord3, countWord4, countWord5, countWord13, countWord14, countWord11, countWord12, countWord6, countWord7, countWord8, countWord9, countWordPhraseBigPrimary);

		descriptionText.GetComponent<Text>().text = description;
		Common.SetFontSizeByPixel(descriptionText, 57);

		description = "官方QQ群：100000001";
		qunText.GetComponent<Text>().text = description;
		Common.SetFontSize(qunText, 0.5f);

		description = "新浪微博：";
		weiboText.GetComponent<Text>().text = description;
		Common.SetFontSize(weiboText, 0.5f);
		description = "http://weibo.com/1000000001";
		weiboAddressText.GetComponent<Text>().text = description;
		Common.SetFontSize(weiboAddressText, 0.4f);

		description = "示例软件公司 版权所有\nCopyright © Samplesoft Inc.\n All rights reserved";
		copyrightText.GetComponent<Text>().text = description;
		Common.SetFontSize(copyrightText, 0.2f);
	}

	void SetButtonText() {
		qunButton.GetComponentInChildren<Text>().text = "加  入";
		Common.SetFontSize(qunButton, 0.6f);

		weiboButton.GetComponentInChildren<Text>().text = "关  注";
		Common.SetFontSize(weiboButton, 0.6f);
	}

	public void PlayInAnimation() {
		SetTexts();
		
		gameManager.display = "About";
		gameObject.SetActive(true);
		// Places the panel one half-screen left of the origin, vertically centred. With a width of
		// 1080 it starts at x = -540, and the tween below moves it to 540.
		Vector2 pos = new Vector2(-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = pos;

		gameObject.GetComponent<RectTransform>().DOMoveX( Screen.width / 2, 0.3f ).OnComplete( () => {
		});
	}

	public void OnReturnClick() {
		gameManager.display = displayFrom;
		// The panel is deactivated only in OnComplete, so it stays visible while it slides out
		// over 0.3 seconds.
		gameObject.transform.GetComponent<RectTransform>().DOMoveX( -Screen.width / 2, 0.3f ).OnComplete( () => {
			gameObject.SetActive(false);
		});
	}

	public void OnQunClick() {
		Common.PlaySoundAudio("button_click");
		// On Android, the Java method is looked up by name on the current activity, so that method
		// must exist there.
		if (Common.IsAndroid()) {
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			ajo.Call("joinQun");  
		} 
		// On any platform other than Android or iPhone, the click only plays the sound.
		if (Common.IsIPhone()) {
			IOSBridge.JoinQun();
		}
	}

	public void OnWeiboClick() {
		Common.PlaySoundAudio("button_click");
		if (Common.IsAndroid()) {
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			ajo.Call("openWeibo");  
		} 
		if (Common.IsIPhone()) {
			IOSBridge.OpenWeibo();
		}
	}

	public void OnFeedbackClick() {
		Common.PlaySoundAudio("button_click");
		if (Common.IsAndroid()) {
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			ajo.Call("sendEmail");  
		} 
		if (Common.IsIPhone()) {
			IOSBridge.SendEmail();
		}
	}
}
