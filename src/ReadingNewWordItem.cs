/*
 * Drives one row of the reading new-words list: an order number, the word, a high-frequency mark
 * and a delete/restore toggle. Deleting or restoring edits the newOptions list the row was given
 * and then asks ReadingNewWords to refresh its count. Clicking the row plays the word's audio. It
 * then either hides the panel's letter-search image or opens WordDetail with this row's word data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ReadingNewWordItem : MonoBehaviour {

	// 回调
	public GameManager gameManager;

	// 序号
	public GameObject orderText;
	
	// 单词
	public GameObject wordText;
	
	// 高频标志
	public GameObject frequentText;

	// 删除按钮
	public GameObject deleteButton;

	// 单词情况，包括小写转大写
	public List<string[]> words;

	public string word;
	public string selectedDict;
	public int order;
	public List<string> newOptions;

	/// <summary>
	/// 与NewWord模式的差异
	/// </summary>
	public string newWordsSelect;

	// Use this for initialization
	void Start () {
		
		this.gameObject.GetComponent<Button>().onClick.AddListener(()=> {
			this.OnClick(this.gameObject);
		});

		this.SetButtonsSize();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetTexts(int order, string word, int frequent) {
		this.order = order;

		// 删除按钮
		this.deleteButton.GetComponentInChildren<Text>().text = "删除";
		Common.SetFontSizeByPixel(this.deleteButton, 40);
		
		// 有显示单词序号
		this.orderText.GetComponent<Text>().text = order.ToString();
		Common.SetFontSizeByPixel(this.orderText, 40);
		
		// 有显示单词拼写
		this.wordText.GetComponent<Text>().text = word;
		Common.SetFontSizeByPixel(this.wordText, 40);
		
		// 有显示高频标识
		if(frequent == 1) {
			this.frequentText.SetActive(true);
		}else {
			this.frequentText.SetActive(false);
		}
		Common.SetFontSizeByPixel(this.frequentText, 32);
	}

	private void SetButtonsSize() {

		float height = this.gameObject.GetComponent<RectTransform>().rect.height;
		float num = height / 2;

		float unit = num;

		// 设置大小
		RectTransform deleteButtonRect = this.deleteButton.GetComponent<RectTransform>();
		// The delete button is as wide as the row is tall and half as high, so a 100-unit row
		// gives 100 × 50.
		deleteButtonRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, unit*2);
		deleteButtonRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num);
	}

	public void SetImageColor() {
		
		// Odd order numbers get white and even ones a light tint, so row colours alternate.
		if(this.order%2 == 1) {
			this.gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		}else {
			this.gameObject.GetComponent<Image>().color = new Color(0.89411765f, 0.96470588f, 0.97254902f);
		}
	}

	public void ResetDict(string dict) {
		this.selectedDict = dict;
	}

	private void OnClick(GameObject go) {
		// word may hold several lines. Only the first line is the headword used for audio,
		// details, deletion and dictionary lookup.
		this.gameManager.PlayWordAudio(this.word.Split('\n')[0], 0f, true);

		
		ReadingNewWords readingNewWords = this.gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords>();
		
		// 如果当前正在使用搜索英文界面
		if(readingNewWords.isSearchImageShowing) {
			// The audio above has already played; this click only closes the search image.
			readingNewWords.HideSearchLettersImage();
			return;
		}
		
		// 进入wordDetailPanel
		WordDetail wordDetailController = this.gameManager.wordDetailPanel.GetComponent<WordDetail>();
		wordDetailController.gameManager = this.gameManager;
		
		wordDetailController.newWords = this.newOptions;
		
		wordDetailController.isFromSearch = false;
		wordDetailController.displayFrom = "ReadingNewWords";
		
		wordDetailController.words = this.words;
		wordDetailController.word = this.word.Split('\n')[0];
		wordDetailController.PlayInAnimation();
	}

	public void OnDeleteClick() {
		
		ReadingNewWords readingNewWords = this.gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords>();

		string lastText = this.deleteButton.GetComponentInChildren<Text>().text;
		string wordSelected = this.word.Split('\n')[0];

		// 当前文本为删除
		if(lastText == "删除") {

			// 删除该项
			this.newOptions.Remove(wordSelected);
				
			// 更新统计数字
			readingNewWords.SetNewWordsCountText();

			// 修改删除按钮文本
			this.deleteButton.GetComponentInChildren<Text>().text = "恢复";

			// 设置背景色
			this.gameObject.GetComponent<Image>().color = Common.colorGray;
			
			// 获取全部的text文本，设置颜色
			Text[] texts = this.gameObject.GetComponentsInChildren<Text>();
			for (int i = 0; i < texts.Length; i++) {
				texts[i].color = Color.white;
			}
		}else {

			// 添加新item
			if(this.newOptions.Contains(wordSelected) == false) {
				this.newOptions.Add(wordSelected);
			}

			// 设置统计数字
			readingNewWords.SetNewWordsCountText();

			// 获取全部的text文本
			Text[] texts = this.gameObject.GetComponentsInChildren<Text>();

			// 修改删除按钮文本
			this.deleteButton.GetComponentInChildren<Text>().text = "删除";

			// 设置顺序色
			this.SetImageColor();
			for (int i = 0; i < texts.Length; i++) {
				texts[i].color = Common.colorDefaultText;
			}
			// 单独设置高频图标色彩
			this.frequentText.GetComponent<Text>().color = new Color(230f/255f, 50f/255f, 50f/255f, 176f/255f);
		}
	}

	public void OnDictClick() {
		string url = Common.GetDictURL(this.selectedDict, this.word.Split('\n')[0]);
		Common.OpenWebView(url);
	}
}
