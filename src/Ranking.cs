/*
 * Shows a paged score leaderboard on a panel that slides in from the left. Opening the panel
 * checks connectivity and may request the signed-in player's own rank. It then loads the first
 * page, either from a PlayerPrefs cache or over the network, and the replies arrive in the
 * ShowRankingItems and ShowMyRanking callbacks. InstatiateRankingItems turns each page into rows
 * below earlier pages and rebuilds a trailing button that fetches the next page at offset
 * rankingItems.Count. The row list, myPosition and two click guards are shared across these calls,
 * and OnReturnClick slides the panel out and destroys the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System.Text.RegularExpressions;

public class Ranking : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject headerText;
    public GameObject titleText;
    public GameObject copyrightText;
    public GameObject returnButton;
    public GameObject messageText;
    public GameObject logonTipText;
    public GameObject logonButton;
    public GameObject rankingItemImage;
    public GameObject itemsPanel;
    public GameObject scrollView;
    public GameObject myScoreText;
    public GameObject loadingTipImage;
    public GameObject myRankingPanel;
    public GameObject logonTipPanel;
    /// <summary>
    /// Every row created so far, in rank order; its Count is the offset used both for the next page
    /// request and for the PlayerPrefs cache key.
    /// </summary>
    public List<GameObject> rankingItems = new List<GameObject>();
    /// <summary>
    /// Screen name put back into gameManager.display on return and handed on to the account panel;
    /// the value Welcome also keeps the banner ad hidden on return.
    /// </summary>
    public string displayFrom;
    public GameObject moreButton;
    /// <summary>
    /// The one live load-more button, destroyed and cloned again from moreButton after each page so
    /// it sits below the last row.
    /// </summary>
    public GameObject moreButtonObj;

    /// <summary>
    /// 1-based rank of the signed-in user, set from the own-rank reply or from a row whose account
    /// equals the stored UserId; 0 means not yet known.
    /// </summary>
    private int myPosition;
    /// <summary>
    /// Blocks repeated load-more clicks until a fetched or cached page has been handled.
    /// </summary>
    private bool isMoreClicked;
    /// <summary>
    /// Blocks re-entry while the slide-in tween runs; cleared when the tween completes.
    /// </summary>
    private bool isRankingClicked;

    void Start()
    {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    void Update()
    {
    }

    void SetTexts()
    {
        headerText.GetComponent<Text>().text = "积分排行榜";
        Common.SetFontSizeByPixel(headerText, 80);

        titleText.GetComponent<Text>().text = "英语消消乐";
        Common.SetFontSizeByPixel(titleText, 50);

        myScoreText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSizeByPixel(myScoreText, 53);

        logonTipText.GetComponent<Text>().text = "登陆后可显示我的排名";
        Common.SetFontSizeByPixel(logonTipText, 53);

        logonButton.GetComponentInChildren<Text>().text = "登录";
        Common.SetFontSizeByPixel(logonButton, 53);
    }

    public void PlayInAnimation()
    {
        if (isRankingClicked)
        {
            return;
        }
        isRankingClicked = true;

        SetTexts();

        gameManager.display = "Ranking";
        gameManager.HideBannerAd();
        gameObject.SetActive(true);
        loadingTipImage.SetActive(false);

        // Starts the panel one full screen to the left, with its centre at -width/2, and tweens
        // the centre to width/2 over 0.3 s.
        Vector2 outLeftPosition = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = outLeftPosition;

        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() =>
        {
            isRankingClicked = false;

            gameManager.accountPanel.SetActive(false);
            gameManager.FadeOutRecorder();

            PlayLoadingTipAnimation();
            // When offline the spinner is stopped and no request is sent, so the list stays empty.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                StopLoadingTipAnimation();
                string message = "无法连接到服务器，\n请检查网络连接。";
                Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
                return;
            }
            string userId = PlayerPrefs.GetString("UserId");
            // A non-empty stored UserId counts as signed in; the own-rank request runs alongside
            // the page request.
            if (userId != string.Empty) // 已登录
            {
                myRankingPanel.SetActive(true);
                logonTipPanel.SetActive(false);
                int score = PlayerPrefs.GetInt("Score");
                string myRankingUrl = Common.GetMyRankingInfoUrl(userId, score);
                gameManager.GetComponent<Network>().GetFromWWW(myRankingUrl, ShowMyRanking);
            }
            else // 未登录
            {
                myRankingPanel.SetActive(false);
                logonTipPanel.SetActive(true);
            }
            // Clearing makes start 0 here, so opening the screen reads the first page and its
            // cache key Ranking0.
            rankingItems.Clear();
            int start = rankingItems.Count;
            int count = Common.countRankingItems;
            string cachedRanking = PlayerPrefs.GetString("Ranking" + start);
            // The cached page is used only inside the refresh interval; an empty cache forces a
            // fetch even then.
            if (!IsRankingFetchAvailable() && cachedRanking != string.Empty)
            {
                ShowRankingItems(cachedRanking);
                return;
            }

            // Only opening the screen records the fetch time, so pages fetched later through
            // OnMoreButtonClick share the same freshness window.
            PlayerPrefs.SetString("LastRankingDate", System.DateTime.Now.ToString());
            string url = Common.GetRankingInfoUrl(start, count);
            gameManager.GetComponent<Network>().GetFromWWW(url, ShowRankingItems);
        });
    }

    /// <summary>
    /// Returns true once more minutes than the interval have passed since LastRankingDate. The
    /// interval defaults to 30 minutes for VIP users and 2880 minutes (two days) for others, and
    /// PlayerPrefs values override either. For example, a non-VIP fetch 100 minutes ago gives
    /// false.
    /// </summary>
    private bool IsRankingFetchAvailable()
    {
        System.DateTime lastRankingDate = Common.ParseDateTime("LastRankingDate");
        System.TimeSpan elapsed = System.DateTime.Now - lastRankingDate;
        int intervalVIP = PlayerPrefs.HasKey("RankingFetchIntervalVIP") ? PlayerPrefs.GetInt("RankingFetchIntervalVIP") : 30;
        int intervalCommon = PlayerPrefs.HasKey("RankingFetchIntervalCommon") ? PlayerPrefs.GetInt("RankingFetchIntervalCommon") : 2880;
        int interval = Common.IsVIP() ? intervalVIP : intervalCommon;
        if (elapsed.TotalMinutes <= interval)
        {
            return false;
        }
        return true;
    }

    public void ShowMyRanking(WWW www)
    {
        try
        {
            var result = www.text.Trim();
            // A reply without braces, or the literal false, leaves the rank text empty, as
            // SetTexts left it.
            if (!result.Contains("{") || !result.Contains("}") || result == "false")
            {
                return;
            }
            // Expects a single key:value object: a reply such as {"n":57} becomes n:57, and the
            // piece after the colon, 57, is parsed. A parse failure is swallowed by the catch.
            result = result.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty);
            myPosition = int.Parse(result.Split(':')[1]);
            // Ranks above 1000 are shown as 1000+.
            var position = myPosition > 1000 ? "1000+" : myPosition.ToString();
            var score = PlayerPrefs.GetInt("Score");

            var myInfo = "我的排名：" + position + "   积分：" + score.ToString();
            myScoreText.GetComponent<Text>().text = myInfo;
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Network callback for one page. It stores the raw reply under Ranking plus the page's start
    /// offset, so a later open or load-more can reuse it without a request.
    /// </summary>
    public void ShowRankingItems(WWW www)
    {
        // Reset before the checks, so even a malformed reply lets the user click load-more again.
        isMoreClicked = false;

        try
        {
            StopLoadingTipAnimation();

            var result = www.text.Trim();
            if (!result.Contains("{") || !result.Contains("}"))
            {
                return;
            }
            int start = rankingItems.Count;
            InstatiateRankingItems(start, result);
            PlayerPrefs.SetString("Ranking" + start, result);
            SetScrollPosition(start);
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Cached-page counterpart of the callback above: the same parsing runs, but nothing is written
    /// back to PlayerPrefs.
    /// </summary>
    public void ShowRankingItems(string rankingString)
    {
        isMoreClicked = false;

        try
        {
            StopLoadingTipAnimation();

            var result = rankingString;
            if (!result.Contains("{") || !result.Contains("}"))
            {
                return;
            }
            int start = rankingItems.Count;
            InstatiateRankingItems(start, result);
            SetScrollPosition(start);
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Each {...} object in result becomes one row, ranked on from start. Fields are read by
    /// position, not by key. After quotes, braces and brackets are stripped, the text is split on
    /// commas, and each part's second colon-separated piece is taken, in the order account,
    /// nickname, city, score, gold, silver, copper, online time, country. A literal null becomes an
    /// empty string or 0.
    /// </summary>
    private void InstatiateRankingItems(int start, string result)
    {
        // Matches brace-delimited objects that contain no closing brace inside.
        Regex re = new Regex("{[^}]*}");
        MatchCollection matches = re.Matches(result);

        string text;
        int index = start;
        string[] items;
        RectTransform rect;

        float width = itemsPanel.GetComponent<RectTransform>().rect.width;
        float height = width;
        // Rows are one sixth of the panel width tall; a 600-wide panel gives 100-unit rows.
        float height2 = width / 6;

        string userId = PlayerPrefs.GetString("UserId");
        for (int i = start; i < start + matches.Count; i++)
        {
            // index is the 1-based rank: with start 20, the first match has i = 20 and index = 21.
            index++;

            text = matches[i - start].Value.Replace("\"", string.Empty).Replace("{", string.Empty)
            .Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
            items = text.Split(',');
            var account = items[0].Split(':')[1];
            string nickname = items[1].Split(':')[1];
            nickname = nickname == "null" ? string.Empty : nickname;
            string city = items[2].Split(':')[1];
            city = city == "null" ? string.Empty : city;
            string scoreString = items[3].Split(':')[1];
            int score = scoreString == "null" ? 0 : int.Parse(scoreString);
            string goldString = items[4].Split(':')[1];
            int gold = goldString == "null" ? 0 : int.Parse(goldString);
            string silverString = items[5].Split(':')[1];
            int silver = silverString == "null" ? 0 : int.Parse(silverString);
            string copperString = items[6].Split(':')[1];
            int copper = copperString == "null" ? 0 : int.Parse(copperString);
            string onlineTimeString = items[7].Split(':')[1];
            int onlineTime = onlineTimeString == "null" ? 0 : int.Parse(onlineTimeString);
            string country = items[8].Split(':')[1];
            country = country == "null" ? string.Empty : country;
            if (userId == account)
            {
                myPosition = index;
            }

            GameObject item = (GameObject)Instantiate(rankingItemImage);
            rankingItems.Add(item);
            item.transform.SetParent(itemsPanel.transform);
            item.SetActive(true);
            // Stripes use the overall i, so the alternation continues across pages.
            if (i % 2 == 1)
            {
                item.GetComponent<Image>().color = new Color(1f, 1f, 1f);
            }
            else
            {
                item.GetComponent<Image>().color = new Color(228f / 255, 246f / 255, 248f / 255);
            }

            RankingItem component = item.GetComponent<RankingItem>();
            component.SetTexts(index, account, nickname, score, gold, silver, copper, onlineTime, city, country);

            rect = item.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height / 2);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
            // Row i is placed i row-heights from the top. This call also sets the final height to
            // height2, replacing the earlier height/2.
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, height2 * i, height2);
        }
        // 分页
        if (moreButtonObj != null)
        {
            Destroy(moreButtonObj);
        }

        // The cap is 300 rows by default and can be overridden with MaxCountRankingItems.
        int maxCountRankingItems = PlayerPrefs.HasKey("MaxCountRankingItems")
        ? PlayerPrefs.GetInt("MaxCountRankingItems") : 300;
        if (rankingItems.Count <= maxCountRankingItems)
        {
            moreButtonObj = (GameObject)Instantiate(moreButton);
            EventTriggerListener.Get(moreButtonObj).onClick = OnMoreButtonClick;
            moreButtonObj.transform.SetParent(itemsPanel.transform);
            // Once index has reached the cap exactly, the button only states the limit, and
            // OnMoreButtonClick then refuses to fetch.
            string text2 = index == maxCountRankingItems ? "仅显示前" + maxCountRankingItems + "名" : "点击加载更多排名";
            moreButtonObj.GetComponentInChildren<Text>().text = text2;
            Common.SetFontSizeByPixel(moreButtonObj, 60);

            rect = moreButtonObj.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height2);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
            // The button takes the row slot right after the last rank.
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, height2 * index, height2);

            // Content height covers the rows plus the button, but is never less than the scroll
            // view, so short lists still fill it; 20 rows of 100 give 2100.
            float x1 = height2 * (index + 1);
            float x2 = scrollView.GetComponent<RectTransform>().rect.height;
            x1 = x1 < x2 ? x2 : x1;
            itemsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, x1);
        }
    }

    /// <summary>
    /// Uses a rank already known from the page rows or an earlier reply; otherwise it asks the
    /// server, sending the stored score.
    /// </summary>
    void ShowMyRanking()
    {
        int score = PlayerPrefs.GetInt("Score");
        string userId = PlayerPrefs.GetString("UserId");
        if (myPosition != 0)
        {
            myScoreText.GetComponent<Text>().text = "我的排名：" + myPosition + "   积分：" + score;
        }
        else
        {
            string url = Common.GetMyRankingInfoUrl(userId, score);
            gameManager.GetComponent<Network>().GetFromWWW(url, ShowMyRanking);
        }
    }

    /// <summary>
    /// Moves the vertical scrollbar to where row index begins, where 1 is the top. Index 20 of 40
    /// rows gives about 0.5, and 0.999999 keeps index 0 just under 1.
    /// </summary>
    public void SetScrollPosition(int index)
    {
        float v = (0.999999f - (float)index / (float)rankingItems.Count);
        scrollView.GetComponent<ScrollRect>().verticalScrollbar.value = v;
    }

    public void OnMoreButtonClick(GameObject go)
    {
        // Ignores the click while a previous page is still pending.
        if (isMoreClicked)
        {
            return;
        }
        isMoreClicked = true;
        Common.PlaySoundAudio("button_click");
        int maxCountRankingItems = PlayerPrefs.HasKey("MaxCountRankingItems") 
        ? PlayerPrefs.GetInt("MaxCountRankingItems") : 300;
        // At the cap the method returns with isMoreClicked still set, so later clicks do nothing.
        if (rankingItems.Count == maxCountRankingItems)
        {
            return;
        }
        PlayLoadingTipAnimation();
        int start = rankingItems.Count;
        int count = Common.countRankingItems;
        string cachedRanking = PlayerPrefs.GetString("Ranking" + start);
        if (!IsRankingFetchAvailable() && cachedRanking != string.Empty)
        {
            ShowRankingItems(cachedRanking);
            return;
        }
        string url = Common.GetRankingInfoUrl(start, count);

        gameManager.GetComponent<Network>().GetFromWWW(url, ShowRankingItems);
        // Runs before the reply arrives, while Count still equals start, so the value is about 0
        // and the view jumps to the bottom.
        SetScrollPosition(start);
    }

    /// <summary>
    /// Opens the account panel for sign-in and tells it to come back to Ranking; displayFrom is
    /// passed on so the screen this one was opened from is kept.
    /// </summary>
    public void OnLogonClick()
    {
        Account component = gameManager.accountPanel.GetComponent<Account>();
        component.gameManager = gameManager;
        component.displayFrom = displayFrom;
        component.destination = "Ranking";
        component.afterVIPRegister = false;
        component.isLogon = true;
        component.PlayInAnimation();
    }

    /// <summary>
    /// Slides back out to the left, then restores the previous screen and frees every row and the
    /// load-more button, so the next open starts empty.
    /// </summary>
    public void OnReturnClick()
    {
        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            gameManager.display = displayFrom;
            gameManager.AdjustRecordControlsPosition();

            DestroyRankingItems();
            if (moreButtonObj != null)
            {
                Destroy(moreButtonObj);
            }
            if (!string.Equals(displayFrom, "Welcome"))
            {
                gameManager.ShowBannerAd();
            }
        });
    }

    private void DestroyRankingItems()
    {
        for (int i = 0; i < rankingItems.Count; i++)
        {
            Destroy(rankingItems[i]);
        }
        rankingItems.Clear();    
    }

    /// <summary>
    /// Sized to a fifth of the screen width each time it starts.
    /// </summary>
    public void PlayLoadingTipAnimation()
    {
        loadingTipImage.SetActive(true);
        Common.SetControlSize(loadingTipImage, Screen.width / 5);
        RectTransform rect = loadingTipImage.GetComponent<RectTransform>();
        Vector3 orientation = new Vector3(0f, 0f, -360f);
        // The spin adds -360° every second and loops forever. Stopping only hides the image; each
        // new call kills the previous tween on the transform before starting another.
        rect.DOKill();
        rect.DORotate(orientation, 1.0f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
    }

    public void StopLoadingTipAnimation()
    {
        loadingTipImage.SetActive(false);
    }
}
