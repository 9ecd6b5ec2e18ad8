/*
 * Drives one row of a novel's chapter list. The creator sets the chapter fields and the shared row
 * list, then calls SetTexts and SetImageColor; Start then sizes the lock icon and attaches the
 * click handler. A click restripes every row in the shared list, highlights this one and reports a
 * click statistic. It then opens the reading panel at this chapter, or shows the VIP upgrade panel
 * if the chapter is locked. SetLockImage and OnClick read the same PlayerPrefs threshold, so the
 * lock icon and the click behaviour agree.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NovelChapterOptionButton : MonoBehaviour {
	
	public GameManager gameManager;

	public GameObject chapterOrderText;
	public GameObject chapterNameText;
	public GameObject lockImage;

	public string novelName;
	public string chapterName;
	public int chapterIndex;
	public List<GameObject> buttons;

	void Start () {
		// Start runs after the creator has assigned chapterIndex, so the lock check sees the real
		// index.
		SetLockImage ();
		
		gameObject.GetComponent<Button> ().onClick.AddListener(() => { 
			OnClick(gameObject); 
		});
	}
	
	void Update () {
		
	}
	
	public void SetTexts() {
		chapterOrderText.GetComponent<Text> ().text = "<color=#555555ff>Chapter " + chapterIndex.ToString() + "</color>";
		Common.SetFontSizeByPixel (chapterOrderText, 53);
		
		string prefix = "Chapter " + chapterIndex;

		// A name that is only the "Chapter N" label has no title part, so the name text is left
		// unchanged.
		if (chapterName == prefix)
			return;

		// The prefix is removed and the rest is split on '|': the first part becomes the pink
		// title line and the second the grey line below. For "Chapter 3 Dawn|Subtitle" this gives
		// " Dawn" and "Subtitle". The field itself is overwritten with the markup.
		chapterName = "<color=#ee4577ff>" + chapterName.Replace(prefix, string.Empty).Split(new char[]{ '|' })[0] + "</color>" + 
							"\n" + 
					"<color=#555555ff>" + chapterName.Replace(prefix, string.Empty).Split(new char[]{ '|' })[1] + "</color>";
		Common.SetFontSizeByPixel(chapterNameText, 55);

		chapterNameText.GetComponent<Text> ().text = chapterName;
	}

	public void SetLockImage() {
		float height = gameObject.GetComponent<RectTransform> ().rect.height;
		// The lock icon is a square whose side is 40% of the row height, so a 100-pixel row gives
		// a 40 by 40 icon.
		float length = height / 2.5f;

		float x = length;

		RectTransform rect = lockImage.GetComponent<RectTransform> ();
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, x);
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, length);
		
		int novelChapterLockedFrom = PlayerPrefs.GetInt("NovelChapterLockedFrom");

		// Non-VIP users are locked out of chapters above the stored threshold; with a threshold of
		// 3, chapters 4 onward show the lock.
		if (!Common.IsVIP() && chapterIndex > novelChapterLockedFrom) {
			lockImage.SetActive(true);
		} else {
			lockImage.SetActive(false);
		}
	}

	public void SetImageColor() {
		if (chapterIndex % 2 == 1)
			gameObject.GetComponent<Image> ().color = new Color (253.0f / 255.0f, 241.0f / 255.0f, 247.0f / 255.0f);
		else
			gameObject.GetComponent<Image> ().color = new Color (243.0f / 255.0f, 241.0f / 255.0f, 247.0f / 255.0f);
	}

	public void OnClick(GameObject go) {
		Common.PlaySoundAudio("button_click");

		// Every row is restriped before this one is highlighted, so the previous selection loses
		// its grey.
		foreach (GameObject b in buttons) {
			NovelChapterOptionButton button = b.GetComponent<NovelChapterOptionButton>();
			
			button.SetImageColor();
		}

		gameObject.GetComponent<Image> ().color = new Color (222.0f / 255.0f, 221.0f / 255.0f, 227.0f / 255.0f);

		gameManager.GetComponent<Network>().SubmitClickStatToServer("Novel_" + Common.GetFormattedParamInUrl(novelName) + "-" + chapterIndex);

		int novelChapterLockedFrom = PlayerPrefs.GetInt("NovelChapterLockedFrom");

		if (!Common.IsVIP() && chapterIndex > novelChapterLockedFrom) {
			ShowVIPRegister();
		} else {
			NovelReading ns = gameManager.novelReadingPanel.GetComponent<NovelReading>();

			ns.gameManager = gameManager;
			ns.displayFrom = "NovelChapterSelect";
			ns.currentNovelName = novelName;
			ns.currentChapterIndex = chapterIndex;
			ns.PlayInAnimation();
		}
	}
	
	void ShowVIPRegister() {
		string type = PlayerPrefs.GetString("UserType");
		string typeName = Common.GetUserTypeName (type);

		string message = "当前用户类型为" + typeName + "用户，升级为会员用户可解锁所有世界名著章节。";

		VIPTipRegister vt = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
		vt.gameManager = gameManager;
		vt.from = "NovelChapterSelect";
		vt.displayFrom = "NovelChapterSelect";
		vt.SetTexts (message, 0.186f);

		vt.PlayInAnimation ();
	}
}
