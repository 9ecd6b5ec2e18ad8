/*
 * Shows a sliding leaderboard panel for the current competition type and level, and fills it from
 * server replies. PlayInAnimation slides the panel in, then in the tween's completion requests the
 * player's own rank and the first page of rows. ShowMyRanking and ShowRankingItems are the
 * callbacks that parse those text replies. Rows are cloned into itemsPanel and kept in
 * rankingItems, whose count is both the offset for the next page fetched by the load-more button
 * and the base for rank numbers. OnReturnClick slides the panel out and destroys the rows so the
 * next opening starts empty.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Plugins;
using System.Text.RegularExpressions;

public class CompetitionRanking : MonoBehaviour {

	//GameManager
	public GameManager gameManager;

	//Header文本
	public GameObject headerText;

	//Title文本
	public GameObject titleText;

	//返回按钮
	public GameObject returnButton;

	//消息文本
	public GameObject messageText;

	//Scroll View
	public GameObject scrollView;

	//子目排名子项
	public GameObject competitionRankingItemImage;

	//子目排名子项集合
	public List<GameObject> rankingItems = new List<GameObject>();

	//itemsPanel
	public GameObject itemsPanel;

	//我的排名
	public GameObject myPositionText;

	//我的最好成绩
	public GameObject myBestText;

	//加载提示图
	public GameObject loadingTipImage;

	//登录提示文本
	public GameObject logonTipText;

	//登录按钮
	public GameObject logonButton;

	//我的排名Panel
	public GameObject myRankingPanel;

	//显示登录提示的Panel
	public GameObject logonTipPanel;

	//由哪个对话框转到的排行榜对话框
	public string displayFrom;

	//Word级数
	public int degreeIndex;

	//我的排名
	private int myPosition;

	//加载更多按钮
	public GameObject moreButton;

	//加载更多按钮对象
	public GameObject moreButtonObj;

	//是否点击了加载更多按钮
	private bool isMoreClicked = false;

	//是否点击了排行榜按钮
	private bool isRankingClicked;

	// Use this for initialization
	void Start () 
	{
		Common.SetControlSize (returnButton,Screen.width/Common.widthReturnButtonUnit);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// 显示文本和按钮
	/// </summary>
	private void SetTexts()
	{
		string text = string.Empty;

		// Only these four types get a title with a level name; any other type besides "Oral"
		// leaves the header empty.
		if (gameManager.competitionType == "Word"
			|| gameManager.competitionType == "Listening"
			|| gameManager.competitionType == "Symbol"
			|| gameManager.competitionType == "Phrase") 
		{
			text = Common.GetTypeName (gameManager.competitionType) + "擂台排行榜-" + Common.GetModeName (degreeIndex);
			text = text.Replace (" ", string.Empty);
		} 

		if (gameManager.competitionType == "Oral") 
		{
			text = "口语擂台排行榜";
		}

		headerText.GetComponent<Text>().text = text;
		Common.SetFontSize (headerText, 0.6f);

		myPositionText.GetComponent<Text> ().text = "我的排名：";
		Common.SetFontSize (myPositionText, 0.5f);

		myBestText.GetComponent<Text> ().text = " 最佳：";
		Common.SetFontSize (myBestText, 0.5f);

		titleText.GetComponent<Text> ().text = "英语消消乐";
		Common.SetFontSize (titleText, 0.6f);

		logonTipText.GetComponent<Text> ().text = "登陆后可显示我的排名";
		Common.SetFontSize (logonTipText, 0.48f);

		logonButton.GetComponentInChildren<Text> ().text = "登录";
		Common.SetFontSize (logonButton, 0.48f);
	}

	/// <summary>
	/// 开始从左向右移动,从服务器读排名信息
	/// </summary>
	public void PlayInAnimation()
	{
		// Returning here stops a second tap from starting a second slide and a second pair of
		// requests.
		if (isRankingClicked) 
		{
			return;
		}
		isRankingClicked = true;

		SetTexts ();
		gameManager.display = "CompetitionRanking";
		gameObject.SetActive (true);
		gameManager.HideBannerAd ();
		loadingTipImage.SetActive (false);

		// The panel is centred on the screen, so starting at -width/2 puts it just off the left
		// edge before it slides to width/2.
		Vector2 startLocation = new Vector2 (-Screen.width/2, Screen.height/2);
		gameObject.transform.position = startLocation;

		gameObject.GetComponent<RectTransform> ().DOMoveX(Screen.width/2, 0.3f, false).OnComplete(()=>
			{
				isRankingClicked = false;
				gameManager.accountPanel.SetActive(false);
				PlayLoadingTipAnimation();

				//显示我的排名信息
				string url = string.Empty;

				// An empty stored user id means not logged in, so the login prompt replaces the
				// own-rank panel.
				string userId = PlayerPrefs.GetString ("UserId");

				if (userId != string.Empty) 
				{
					myRankingPanel.SetActive (true);
					logonTipPanel.SetActive (false);

					double bestTime = 0;

					// PlayerPrefs.GetFloat returns 0 for a missing key, so with no stored best
					// time bestTime stays 0 and no own-rank request is sent.
					if (gameManager.scene == "Competition" 
						&& gameManager.competitionType == "Word") 
					{
						bestTime = PlayerPrefs.GetFloat ("BestTime" + degreeIndex);

						url = Common.GetMyWordCompetitionRankingInfoUrl (userId, degreeIndex, bestTime);
					}

					if (gameManager.scene == "Competition" 
						&& gameManager.competitionType == "Listening") 
					{
						bestTime = PlayerPrefs.GetFloat ("BestTime" + degreeIndex);

						url = Common.GetMyListeningCompetitionRankingInfoUrl (userId, degreeIndex, bestTime);
					}

					if (gameManager.scene == "Competition" 
						&& gameManager.competitionType == "Symbol") 
					{
						bestTime = PlayerPrefs.GetFloat ("BestTime" + degreeIndex);

						url = Common.GetMySymbolCompetitionRankingInfoUrl (userId, degreeIndex, bestTime);
					}

					if (gameManager.scene == "Competition" 
						&& gameManager.competitionType == "Phrase") 
					{
						bestTime = PlayerPrefs.GetFloat ("BestTime" + degreeIndex);

						url = Common.GetMyPhraseCompetitionRankingInfoUrl (userId, degreeIndex, bestTime);
					}

					if (gameManager.scene == "Competition" 
						&& gameManager.competitionType == "Oral") 
					{
						bestTime = PlayerPrefs.GetFloat ("OralBestTime");

						url = Common.GetMyOralCompetitionRankingInfoUrl (userId, bestTime);
					}

					// Outside the "Competition" scene no URL is built, and the zero best time also
					// skips the request.
					if (bestTime > 0) 
					{
						gameManager.GetComponent<Network> ().GetFromWWW (url, ShowMyRanking);
					}

				} else 
				{
					myRankingPanel.SetActive (false);
					logonTipPanel.SetActive (true);
				}

				//显示排名信息
				rankingItems.Clear ();

				int start = rankingItems.Count;
				int count = Common.countCompetitionRankingItems;

				if (gameManager.scene == "Competition" 
					&& gameManager.competitionType == "Word") 
				{
					url = Common.GetWordCompetitionRankingInfoUrl (degreeIndex, start, count);
				}

				if (gameManager.scene == "Competition" 
					&& gameManager.competitionType == "Listening") 
				{
					url = Common.GetListeningCompetitionRankingInfoUrl (degreeIndex, start, count);
				}

				if (gameManager.scene == "Competition" 
					&& gameManager.competitionType == "Symbol") 
				{
					url = Common.GetSymbolCompetitionRankingInfoUrl (degreeIndex, start, count);
				}

				if (gameManager.scene == "Competition" 
					&& gameManager.competitionType == "Phrase") 
				{
					url = Common.GetPhraseCompetitionRankingInfoUrl (degreeIndex, start, count);
				}

				if (gameManager.scene == "Competition" 
					&& gameManager.competitionType == "Oral") 
				{
					url = Common.GetOralCompetitionRankingInfoUrl (start, count);
				}

				// The row request is sent whether or not the player is logged in.
				gameManager.GetComponent<Network>().GetFromWWW(url, ShowRankingItems);

			});
	}

	/// <summary>
	/// 显示我的排名
	/// </summary>
	/// <param name="www"></param>
	public void ShowMyRanking(WWW www)
	{
		try
		{
			string result = www.text.Trim ();

			// An empty reply is treated as a network failure and shown as a fading message.
			if (result.Length == 0) 
			{
				string message = "无法从服务器获取数据，请检查网络连接。";
				ShowMessage (message);
				return;
			}

			// A reply without braces, or the literal "false", leaves the rank text unchanged.
			if (!result.Contains ("{") 
				|| !result.Contains ("}")
				|| result == "false") 
			{
				return;
			}

			// With quotes and brackets removed, the text after the first colon is read as a
			// 0-based position, so a value of 4 is shown as rank 5.
			result = result.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);

			myPosition = int.Parse (result.Split (':') [1]) + 1; 
			myPositionText.GetComponent<Text> ().text = "我的排名：" + myPosition.ToString ();
			Common.SetFontSize (myPositionText, 0.5f);

			// The best time is read again from PlayerPrefs rather than sent back by the server.
			double bestTime = 0;
			if (gameManager.competitionType == "Word") 
			{
				bestTime = PlayerPrefs.GetFloat ("BestTime" + degreeIndex);
			}

			if (gameManager.competitionType == "Listening") 
			{
				bestTime = PlayerPrefs.GetFloat ("BestTime" + degreeIndex);
			}

			if (gameManager.competitionType == "Symbol") 
			{
				bestTime = PlayerPrefs.GetFloat ("BestTime" + degreeIndex);
			}

			if (gameManager.competitionType == "Phrase") 
			{
				bestTime = PlayerPrefs.GetFloat ("BestTime" + degreeIndex);
			}

			if (gameManager.competitionType == "Oral") 
			{
				bestTime = PlayerPrefs.GetFloat ("OralBestTime");
			}

			if (bestTime > 0) 
			{
				myBestText.GetComponent<Text> ().text = " 最佳：" + Common.GetTimeString (bestTime);
				Common.SetFontSize (myBestText, 0.5f);
			}
		}
		catch (System.Exception exception) 
		{
		}
	}

	/// <summary>
	/// 显示排名子目
	/// </summary>
	/// <param name="www"></param>
	public void ShowRankingItems(WWW www)
	{
		// Cleared before parsing, so another load-more tap is allowed even if the reply is empty
		// or malformed.
		isMoreClicked = false;

		try
		{
			StopLoadingTipAnimation ();

			string result = www.text.Trim ();

			if (result.Length == 0) 
			{
				string message = "无法从服务器获取数据，请检查网络连接。";
				ShowMessage (message);
				return;
			}

			if (!result.Contains ("{") || !result.Contains ("}"))
			{
				return;
			}

			// Rows already on screen give the offset, so a second page of 20 after 20 rows is
			// numbered from 21.
			int start = rankingItems.Count;
			InstatiateRankingItems (start, result);
			SetScrollPosition (start);
		}
		catch (System.Exception exception) 
		{
		}
	}

	/// <summary>
	/// Builds one row for each {...} object in the reply, starting at absolute row start, then puts
	/// the load-more button below the last row and resizes the scroll content.
	/// </summary>
	private void InstatiateRankingItems(int start,string result)
	{
		// Matches each flat object; its fields are read by position as user id, nickname, city,
		// best time, country, online time, each value being the text after the first colon.
		Regex item = new Regex ("{[^}]*}");
		MatchCollection mc = item.Matches (result);

		int index = start;
		int i;
		for (i = start; i < start + mc.Count; i++) 
		{
			// index is the 1-based rank: the first row of a page starting at 0 gets 1.
			index++;
			string line = mc [i - start].Value.Replace ("\"", string.Empty).Replace ("{", string.Empty).Replace ("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
			string[] items = line.Split (new char[]{ ',' });

			string userId = items [0].Split (':') [1];

			string nickname = items [1].Split (':') [1];
			nickname = (nickname == "null")?string.Empty:nickname;

			string city = items [2].Split (':') [1];
			city = (city == "null")?string.Empty:city;

			string time = items [3].Split (':') [1];
			float bestTime = (time == "null")?0:float.Parse(time);

			string country = items [4].Split (':') [1];
			country = (country == "null")?string.Empty:country;

			string onlineTime = items [5].Split (':') [1];
			int onlineTimeNumber = (onlineTime == "null")?0:int.Parse(onlineTime);

			string myUserId = PlayerPrefs.GetString ("UserId");
			if (myUserId == userId) 
			{
				myPosition = index;
			}

			GameObject rankingItem = Instantiate (competitionRankingItemImage);
			rankingItems.Add (rankingItem);

			rankingItem.transform.SetParent (itemsPanel.transform);
			rankingItem.SetActive (true);

			// Colour alternates on the absolute row number, so stripes continue unbroken across
			// pages.
			if ((i % 2) == 1)
			{
				rankingItem.GetComponent<Image> ().color = new Color (1f, 1f, 1f);	
			} 
			else 
			{
				rankingItem.GetComponent<Image> ().color = new Color (228f/255f, 246f/255f, 248f/255f);
			}

			CompetitionRankingItem competitionRankingItem = rankingItem.GetComponent<CompetitionRankingItem> ();
			competitionRankingItem.SetTexts (index,userId,nickname,bestTime,city,country, onlineTimeNumber);

			// Rows are as wide as the panel and 1/6 of that tall; with a width of 600 each row is
			// 100 high and row 3 sits 300 from the top.
			float itemWidth = itemsPanel.GetComponent<RectTransform>().rect.width;
			float itemHeight = itemWidth;

			float yn = itemWidth / 6;

			RectTransform rt = rankingItem.GetComponent<RectTransform> ();
			rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, itemWidth);	
			rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, itemHeight/2);	
			rt.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 0, (itemWidth));	
			// This Top call also sets the row height to yn, replacing the half-width height set
			// above.
			rt.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, yn * i, (yn));	
		}

		// Only one load-more button exists; the old one is removed so the new one can sit below
		// the latest row.
		if (moreButtonObj != null) 
		{
			Destroy (moreButtonObj);
		}

		// The row limit defaults to 200 when no value is stored in PlayerPrefs.
		int maxCountCompetitionRankingItems = PlayerPrefs.HasKey ("MaxCountCompetitionRankingItems") ? PlayerPrefs.GetInt ("MaxCountCompetitionRankingItems") : 200;

		if (rankingItems.Count <= maxCountCompetitionRankingItems) 
		{
			moreButtonObj = Instantiate (moreButton);
			moreButtonObj.GetComponent<Button> ().onClick.AddListener (()=>
				{
					OnMoreButtonClick(moreButtonObj);
				});

			moreButtonObj.transform.SetParent (itemsPanel.transform);

			// After the loop i equals the total row count, so the button reads as a limit notice
			// only when exactly the maximum rows are shown.
			string text = i == maxCountCompetitionRankingItems ? "仅显示前" + maxCountCompetitionRankingItems + "名" : "点击加载更多排名";
			moreButtonObj.GetComponentInChildren<Text> ().text = text.ToString();
			Common.SetFontSizeByPixel (moreButtonObj, 60);

			float itemWidth = itemsPanel.GetComponent<RectTransform>().rect.width;
			float itemHeight = itemWidth;

			float yn = itemWidth / 6;

			RectTransform rt = moreButtonObj.GetComponent<RectTransform> ();
			rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, itemWidth);	
			rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical,yn);	
			rt.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 0, (itemWidth));	
			// The button takes row slot i, directly below the last row.
			rt.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, yn * i, (yn));	

			// Content height covers all rows plus the button; with 20 rows and yn 100 it is 2100,
			// and it is never smaller than the viewport.
			float scrollHeight = yn * (i + 1);

			float viewHeight = scrollView.GetComponent<RectTransform> ().rect.height;
			scrollHeight = (scrollHeight < viewHeight) ? viewHeight : scrollHeight;

			itemsPanel.GetComponent<RectTransform> ().SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, scrollHeight);	
		}
	}

	/// <summary>
	/// 使滚动框定位到前一次加载的位置
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetScrollPosition(int index)
	{
		// A scrollbar value of 1 is the top, so this shows row index as a fraction of all rows;
		// start 20 of 40 rows gives about 0.5, and start 0 gives the top.
		float yy = 0.999999f - ((float)index / (float)rankingItems.Count);

		scrollView.GetComponent<ScrollRect> ().verticalScrollbar.value = yy;
	}

	/// <summary>
	/// 点击加载更多按钮
	/// </summary>
	/// <param name="go">Go.</param>
	public void OnMoreButtonClick(GameObject go)
	{
		if (isMoreClicked) 
		{
			return;
		}
		isMoreClicked = true;

		Common.PlaySoundAudio ("button_click");

		int maxCountCompetitionRankingItems = PlayerPrefs.HasKey ("MaxCountCompetitionRankingItems") ? PlayerPrefs.GetInt ("MaxCountCompetitionRankingItems") : 200;

		// At the row limit no further page is fetched.
		if (rankingItems.Count == maxCountCompetitionRankingItems) 
		{
			return;
		}

		PlayLoadingTipAnimation ();

		int start = rankingItems.Count;
		// Later pages use Common.countRankingItems, not the first-page count.
		int count = Common.countRankingItems;

		string url = string.Empty;

		if (gameManager.competitionType == "Word") 
		{
			url = Common.GetWordCompetitionRankingInfoUrl (degreeIndex, start, count);
		}

		if (gameManager.competitionType == "Listening") 
		{
			url = Common.GetListeningCompetitionRankingInfoUrl (degreeIndex, start, count);
		}

		if (gameManager.competitionType == "Symbol") 
		{
			url = Common.GetSymbolCompetitionRankingInfoUrl (degreeIndex, start, count);
		}

		if (gameManager.competitionType == "Phrase") 
		{
			url = Common.GetPhraseCompetitionRankingInfoUrl (degreeIndex, start, count);
		}

		if (gameManager.competitionType == "Oral") 
		{
			url = Common.GetOralCompetitionRankingInfoUrl (start, count);
		}

		gameManager.GetComponent<Network>().GetFromWWW (url,ShowRankingItems);

		// Runs before the reply arrives, with start equal to the row count, so the view moves to
		// near the bottom; ShowRankingItems sets it again once rows are added.
		SetScrollPosition (start);
	}

	/// <summary>
	/// 显示消息
	/// </summary>
	/// <param name="message"></param>
	private void ShowMessage(string message)
	{
		messageText.SetActive (true);

		Text messageUIText = messageText.GetComponent<Text> ();
		// Alpha is reset first because the previous message may still be fading or fully faded.
		Common.ResetTextAlpha (messageUIText, 1.0f);
		messageUIText.text = message;
		Common.SetFontSize (messageText, 0.27f);

		messageUIText.DOFade (0, 5.0f);
	}

	/// <summary>
	/// 点击“登录”按钮
	/// </summary>
	public void OnLogonClick()
	{
		// The account panel is told to come back to this leaderboard, and it gets this panel's own
		// return target.
		Account account = gameManager.accountPanel.GetComponent<Account> ();
		account.gameManager = gameManager;
		account.displayFrom = displayFrom;
		account.destination = "CompetitionRanking";
		account.afterVIPRegister = false;
		account.isLogon = true;
		account.PlayInAnimation ();
	}

	/// <summary>
	/// 点击“返回”按钮
	/// </summary>
	public void OnReturnClick()
	{
		gameManager.display = displayFrom;
		// The game manager's display is set back at once, while the panel clean-up waits for the
		// slide to finish.
		gameObject.transform.gameObject.GetComponent<RectTransform> ().DOMoveX (-Screen.width/2, 0.3f, false).OnComplete(()=>
			{
				gameObject.SetActive(false);
				DestroyRankingItems();
				if (moreButtonObj != null) 
				{
					Destroy (moreButtonObj);
				}

				gameManager.ShowBannerAd();
			});
	}

	/// <summary>
	/// 删除排名子项
	/// </summary>
	private void DestroyRankingItems()
	{
		for (int i = 0; i < rankingItems.Count; i++) 
		{
			Destroy (rankingItems [i]);
		}

		rankingItems.Clear ();
	}

	/// <summary>
	/// 显示加载动画
	/// </summary>
	public void PlayLoadingTipAnimation()
	{
		loadingTipImage.SetActive (true);

		Common.SetControlSize (loadingTipImage, Screen.width / 5);
		// Spins one full turn per second without end; it is only hidden when stopped, and the
		// next call kills the spin before it.
		loadingTipImage.GetComponent<RectTransform> ().DOKill ();
		loadingTipImage.GetComponent<RectTransform> ().DORotate (new Vector3 (0, 0, -360), 1, RotateMode.FastBeyond360).SetEase (Ease.Linear).SetLoops (-1);
	}

	/// <summary>
	/// 停止加载动画
	/// </summary>
	public void StopLoadingTipAnimation()
	{
		// Hiding is enough; PlayLoadingTipAnimation kills the old rotation before starting
		// another.
		loadingTipImage.SetActive (false);
	}
}
