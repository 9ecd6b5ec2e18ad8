/*
 * Runs the membership purchase panel. PlayInAnimation reads a cached price string from PlayerPrefs
 * and parses it into per-month fees or a single one-off fee. It then slides the panel in and
 * either shows the matching price panel or fetches a fresh string from the server. Each pay
 * handler stores the chosen month count, then starts an Android activity call or IOSBridge
 * purchase; in the editor it jumps straight to the success callback. The success callbacks mark
 * the user as VIP in PlayerPrefs, send click stats, award bonus and gold, and show a result
 * message. Price handling and order reporting share payByMonth, dictPrice and monthCountSelect.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class VIPRegister : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject returnButton;
    public GameObject wxPayButton, aliPayButton, hwPayButton, iapButton, iapRestoreButton;
    public GameObject headerText;
    public GameObject animateBonusText;
    public GameObject descriptionText;
    public GameObject pricePanel, pricePanel1;
    public GameObject loadingTipImage;
    public GameObject refreshButton;
    public GameObject scrollView;

    /// <summary>
    /// Written back to gameManager.display in OnReturnClick, where it also decides whether record
    /// controls are repositioned and the banner ad is shown again.
    /// </summary>
    public string displayFrom;
    /// <summary>
    /// Appended after an underscore to the click-stat name sent by each purchase and restore
    /// success callback.
    /// </summary>
    public string from;
    /// <summary>
    /// Passed to gameManager.UpdateScore after a purchase; nothing in this class assigns them.
    /// </summary>
    public int bonus, gold;

    /// <summary>
    /// Captured once the slide-in finishes, so PlayBonusAnimation has a resting position to move
    /// the bonus text back to.
    /// </summary>
    private Vector2 originPositionOfAnimateBonusText;
    private GameObject selectedPayButton;
    private string orderId;
    /// <summary>
    /// OnPay_Succeed declares a local with the same name, taken from its callback string, so that
    /// method does not read this field.
    /// </summary>
    private string paySelect;

    /// <summary>
    /// 99999 means no plan is chosen. PlayInAnimation resets it, and the wx, ali and hw handlers do
    /// nothing while it holds. ShowPayResultPanel treats 0 and -1 as a lifetime plan.
    /// </summary>
    public int monthCountSelect = 99999;
    private GameObject pricePanelShowing;

    /// <summary>
    /// True shows PricePanel with dictPrice; false shows PricePanel1 with priceOneOff. It comes
    /// from the first field of the price string and is forced false on iPhone and in the editor.
    /// </summary>
    private bool payByMonth = true;
    private float priceOneOff;
    /// <summary>
    /// Maps month count to fee. When it is empty after parsing, the slide-in callback fetches
    /// prices from the server instead of showing a panel.
    /// </summary>
    private Dictionary<int, float> dictPrice = new Dictionary<int, float>();

	// Use this for initialization
	void Start ()
	{
        SetControlsSize();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

    /// <summary>
    /// Lays out two buttons side by side with three equal gaps. For a 1000-wide panel, buttons are
    /// 400 by 133.3, gaps are (1000 - 800) / 3 = 66.7 and the top inset is 36.7. The left button
    /// sits at 66.7 and the right one at 66.7 * 2 + 400 = 533.3.
    /// </summary>
    private void SetControlsSize()
    {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);

        float width = gameObject.GetComponent<RectTransform>().rect.width;
        float buttonWidth = width * 0.4f;
        float buttonHeight = buttonWidth / 3;

        RectTransform rectButtonToSet = wxPayButton.GetComponent<RectTransform>();
        rectButtonToSet.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
        rectButtonToSet.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
        float edgeX1 = (width - 2 * buttonWidth) / 3;
        float edgeY = edgeX1 * 0.55f;
        rectButtonToSet.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgeX1, buttonWidth);
        rectButtonToSet.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, edgeY, buttonHeight);

        rectButtonToSet = aliPayButton.GetComponent<RectTransform>();
        rectButtonToSet.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
        rectButtonToSet.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
        rectButtonToSet.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgeX1 * 2 + buttonWidth, buttonWidth);
        rectButtonToSet.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, edgeY, buttonHeight);

        // The iap pair takes the same two slots as the wx/ali pair. SetButtonTexts turns on wx/ali
        // for editor or Android and the iap pair for iPhone.
        rectButtonToSet = iapButton.GetComponent<RectTransform>();
        rectButtonToSet.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
        rectButtonToSet.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
        rectButtonToSet.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgeX1, buttonWidth);
        rectButtonToSet.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, edgeY, buttonHeight);

        rectButtonToSet = iapRestoreButton.GetComponent<RectTransform>();
        rectButtonToSet.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
        rectButtonToSet.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
        rectButtonToSet.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgeX1 * 2 + buttonWidth, buttonWidth);
        rectButtonToSet.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, edgeY, buttonHeight);

        // hwPayButton is centred at 90% width and keeps the earlier height. A 1000-wide panel
        // gives a 900 width, a 50 inset and a 133.3 height.
        buttonWidth = width * 0.9f;
        edgeX1 = (width - buttonWidth) / 2;
        rectButtonToSet = hwPayButton.GetComponent<RectTransform>();
        rectButtonToSet.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
        rectButtonToSet.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
        rectButtonToSet.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgeX1, buttonWidth);
        rectButtonToSet.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, edgeY, buttonHeight);
    }

    /// <summary>
    /// Later checks override earlier ones. The ad-channel text is chosen first, then swapped for
    /// the one-off text when payByMonth is false, and iPhone or editor always ends with the IAP
    /// text. payByMonth must already be parsed, which PlayInAnimation ensures by calling
    /// InitPriceParams first.
    /// </summary>
    private void SetTexts()
    {
        headerText.GetComponent<Text>().text = "升级会员";

        Common.SetFontSize(headerText, 0.7f);

        string content = !Common.IsCloseAdChannel() ? GetDescription() : GetDescriptionNoAd();
        if (!payByMonth)
        {
            content = !Common.IsCloseAdChannel() ? GetDescription1() : GetDescriptionNoAd1();
        }
        if (Common.IsIPhone())
        {
            content = GetDescriptionIAP();
        }
        if (Common.IsEditor())
        {
            content = GetDescriptionIAP();
        }

        descriptionText.GetComponent<Text>().text = content;

        Common.SetFontSizeByPixel(descriptionText, 55);
    }

    /// <summary>
    /// Labels all six buttons, then shows the pay buttons for the platform. hwPayButton is switched
    /// off in both branches. If neither platform check passes, the active states are left as they
    /// were.
    /// </summary>
    private void SetButtonTexts()
    {
        wxPayButton.GetComponentInChildren<Text>().text = "微信支付";
        Common.SetFontSizeByPixel(wxPayButton, 62);

        aliPayButton.GetComponentInChildren<Text>().text = "支付宝支付";
        Common.SetFontSizeByPixel(aliPayButton, 62);

        hwPayButton.GetComponentInChildren<Text>().text = "华为支付";
        Common.SetFontSizeByPixel(hwPayButton, 62);

        iapButton.GetComponentInChildren<Text>().text = "现在购买";
        Common.SetFontSizeByPixel(iapButton, 62);

        iapRestoreButton.GetComponentInChildren<Text>().text = "恢复购买";
        Common.SetFontSizeByPixel(iapRestoreButton, 62);

        refreshButton.GetComponentInChildren<Text>().text = "刷 新";
        Common.SetFontSizeByPixel(refreshButton, 55);



        // Editor and Android use the two order-based pay buttons, whose results come back through
        // OnPay_Succeed.
        if (Common.IsEditor() || Common.IsAndroid())
        {
            wxPayButton.SetActive(true);
            aliPayButton.SetActive(true);
            hwPayButton.SetActive(false);
            iapButton.SetActive(false);
            iapRestoreButton.SetActive(false);
        }

        if (Common.IsIPhone())
        {
            wxPayButton.SetActive(false);
            aliPayButton.SetActive(false);
            hwPayButton.SetActive(false);
            iapButton.SetActive(true);
            iapRestoreButton.SetActive(true);

            // Product info for "vip" is requested only when IOSBridge reports products as
            // available.
            if (IOSBridge.IsProductAvailable())
            {
                IOSBridge.RequstProductInfo("vip");
            }
        }
    }

    /// <summary>
    /// Per-month text. Common.vipBonus is the per-month amount and Common.longestVipBonus the
    /// lifetime amount.
    /// </summary>
    private string GetDescription()
    {
        string description = string.Empty;

        description = "\n升级成会员用户，您将获得英语消消乐的所有更新以及全部功能：" +
            "\n\n1，解锁所有音标、单词、听力、短语、语法和口语关卡" +
            "\n\n2，解锁所有音标课程、口语课程、语法课程，听力真题" +
            "\n\n3，解锁所有阅读理解关卡和世界名著章节" + 
            "\n\n4，解锁所有生词关卡和生句关卡" +
            "\n\n5，可自动同步备份生词本和笔记本至云服务器，确保生词和笔记不会丢失" + 
            "\n\n" + string.Format("7，赠送：{0}分 × 会员月数 + 1枚黄金勋章（永久会员赠送{1}分 + 3枚黄金勋章）", Common.vipBonus, Common.longestVipBonus);

        return description;
    }

    private string GetDescriptionNoAd()
    {
        string description = string.Empty;

        description = "\n升级成会员用户，您将获得英语消消乐的所有更新以及全部功能：" +
            "\n\n1，解锁所有音标、单词、听力、短语、语法和口语关卡" +
            "\n\n2，解锁所有音标课程、口语课程、语法课程，听力真题" +
            "\n\n3，解锁所有阅读理解关卡和世界名著章节" +
            "\n\n4，解锁所有生词关卡和生句关卡" +
            "\n\n5，可自动同步备份生词本和笔记本至云服务器，确保生词和笔记不会丢失" + 
            "\n\n" + string.Format("6，赠送：{0}分 × 会员月数 + 1枚黄金勋章（永久会员赠送{1}分 + 3枚黄金勋章）", Common.vipBonus, Common.longestVipBonus);

        return description;
    }

    /// <summary>
    /// One-off text with a fixed bonus figure written into the string rather than taken from
    /// Common.
    /// </summary>
    private string GetDescription1()
    {
        string description = string.Empty;

        description = "\n升级成会员用户，您将获得英语消消乐的所有更新以及全部功能：" +
            "\n\n1，解锁所有音标、单词、听力、短语、语法和口语关卡" +
            "\n\n2，解锁所有音标课程、口语课程、语法课程，听力真题" +
            "\n\n3，解锁所有阅读理解关卡和世界名著章节" +
            "\n\n4，解锁所有生词关卡和生句关卡" +
            "\n\n5，可自动同步备份生词本和笔记本至云服务器，确保生词和笔记不会丢失" +
            "\n\n6，赠送：300000分 + 3枚黄金勋章";

        return description;
    }

    /// <summary>
    /// Same text as GetDescription1, so the ad-channel test in SetTexts changes nothing for one-off
    /// pricing.
    /// </summary>
    private string GetDescriptionNoAd1()
    {
        string description = string.Empty;

        description = "\n升级成会员用户，您将获得英语消消乐的所有更新以及全部功能：" +
            "\n\n1，解锁所有音标、单词、听力、短语、语法和口语关卡" +
            "\n\n2，解锁所有音标课程、口语课程、语法课程，听力真题" +
            "\n\n3，解锁所有阅读理解关卡和世界名著章节" +
            "\n\n4，解锁所有生词关卡和生句关卡" +
            "\n\n5，可自动同步备份生词本和笔记本至云服务器，确保生词和笔记不会丢失" +
            "\n\n6，赠送：300000分 + 3枚黄金勋章";

        return description;
    }

    /// <summary>
    /// Lifetime-only text that shows just Common.longestVipBonus.
    /// </summary>
    private string GetDescriptionIAP()
    {
        string description = string.Empty;

        description = "\n升级成会员用户，您将获得英语消消乐的所有更新以及全部功能：" +
            "\n\n1，解锁所有音标、单词、听力、短语、语法和口语关卡" +
            "\n\n2，解锁所有音标课程、口语课程、语法课程，听力真题" +
            "\n\n3，解锁所有阅读理解关卡和世界名著章节" +
            "\n\n4，解锁所有生词关卡和生句关卡" +
            "\n\n5，可自动同步备份生词本和笔记本至云服务器，确保生词和笔记不会丢失" +
            "\n\n" + string.Format("6，赠送：{0}分 + 3枚黄金勋章", Common.longestVipBonus);

        return description;
    }

    /// <summary>
    /// Expects "&lt;method&gt;#&lt;month&gt;:&lt;fee&gt;|&lt;month&gt;:&lt;fee&gt;...". For
    /// example, "1#1:10|12:100|-1:200" gives payByMonth true, dictPrice {1:10, 12:100} and
    /// priceOneOff 200. A missing "#" or ":" or a non-numeric field throws, and a repeated month
    /// makes Dictionary.Add throw.
    /// </summary>
    private void InitPriceParams(string priceString)
    {
        // An empty stored string leaves payByMonth, priceOneOff and dictPrice as they were.
        if (priceString == string.Empty)
        {
            return;
        }

        string method = priceString.Split('#')[0];
        payByMonth = method == "1" ? true : false;

        // iPhone and editor always use one-off pricing, whatever the method field says, to match
        // the IAP text and buttons.
        if (Common.IsIPhone())
        {
            payByMonth = false;
        }

        if (Common.IsEditor())
        {
            payByMonth = false;
        }

        string[] arrayPrices = priceString.Split('#')[1].Split('|');
        // Cleared so that reparsing after a refresh replaces the old entries instead of colliding
        // with them in Add.
        dictPrice.Clear();
        for (int i = 0; i < arrayPrices.Length; i++)
        {
            string price = arrayPrices[i];
            int month = int.Parse(price.Split(':')[0]);
            float fee = float.Parse(price.Split(':')[1]);
            // Month -1 is the one-off fee and is kept out of the dictionary.
            if (month == -1)
            {
                priceOneOff = fee;
            }
            else
            {
                dictPrice.Add(month, fee);
            }
        }
    }

    /// <summary>
    /// Runs steps in a fixed order: stat, parse cached prices, texts (which need payByMonth),
    /// buttons, then reset the selection and slide the panel in. Prices are shown or fetched only
    /// after the tween ends.
    /// </summary>
    public void PlayInAnimation()
    {
        gameManager.GetComponent<Network>().SubmitClickStatToServer("PEnter");

        // Same key that InitPriceString writes, so a successful fetch is reused on later openings.
        string priceString = PlayerPrefs.GetString("PriceString7.5");
        InitPriceParams(priceString);

        SetTexts();
        SetButtonTexts();

        gameManager.HideBannerAd();
        gameManager.display = "VIPRegister";
        gameObject.SetActive(true);

        refreshButton.SetActive(false);
        // Clears any plan chosen during an earlier opening, so pay buttons wait for a new choice.
        monthCountSelect = 99999;
        // Starts the pivot at x = -Screen.width/2 and tweens it to Screen.width/2 over 0.3 s. A
        // 1080-wide screen goes from -540 to 540.
        Vector2 position = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = position;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() =>
        {
            gameManager.FadeOutRecorder();
            Common.ResetScrollPosition(scrollView);

            originPositionOfAnimateBonusText = animateBonusText.transform.position;
            
            // A string holding only a -1 entry also leaves dictPrice empty, so that case fetches
            // on every opening.
            if (dictPrice.Count == 0)
            {
                Common.PlayLoadingTipAnimation(loadingTipImage);
                string url = Common.GetParamsUrl("pstr7.5");
                gameManager.GetComponent<Network>().GetFromWWW(url, InitPriceString);
            }
            else
            {
                ShowPricePanel();
            }
        });
    }

    /// <summary>
    /// Picks the panel by payByMonth. Both branches hide the other panel and the refresh button.
    /// </summary>
    private void ShowPricePanel()
    {
        if (payByMonth)
        {
            ShowPricePanel(dictPrice);
        }
        else
        {
            ShowPricePanel1(priceOneOff);
        }
    }

    /// <summary>
    /// Hands the dictPrice field and gameManager to PricePanel before Show, and records which panel
    /// is visible.
    /// </summary>
    private void ShowPricePanel(Dictionary<int, float> dict)
    {
        pricePanel1.GetComponent<PricePanel1>().Hide();
        pricePanelShowing = pricePanel;
        pricePanel.GetComponent<PricePanel>().gameManager = gameManager;
        pricePanel.GetComponent<PricePanel>().dictPrice = dictPrice;
        pricePanel.GetComponent<PricePanel>().Show();

        refreshButton.SetActive(false);
    }

    private void ShowPricePanel1(float price)
    {
        pricePanel.GetComponent<PricePanel>().Hide();
        pricePanelShowing = pricePanel1;
        pricePanel1.GetComponent<PricePanel1>().gameManager = gameManager;
        pricePanel1.GetComponent<PricePanel1>().price = price;
        pricePanel1.GetComponent<PricePanel1>().Show();

        refreshButton.SetActive(false);
    }

    /// <summary>
    /// Callback for the price fetch. A trimmed reply starting with "success" has those seven
    /// characters removed, so "success1#1:10|-1:200" becomes "1#1:10|-1:200". That rest is cached,
    /// parsed and shown. Any other reply shows an error and reveals the refresh button.
    /// </summary>
    private void InitPriceString(WWW www)
    {
        string text = www.text.Trim();
        if (text.StartsWith("success"))
        {
            string priceString = text.Remove(0, 7);
            PlayerPrefs.SetString("PriceString7.5", priceString);

            Common.StopLoadingTipAnimation(loadingTipImage);

            InitPriceParams(priceString);
            ShowPricePanel();
        }
        else
        {
            string message = "无法连接到服务器，请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 52, 2f);
            Common.StopLoadingTipAnimation(loadingTipImage);
            refreshButton.SetActive(true);
        }
    }

    /// <summary>
    /// Repeats the fetch from PlayInAnimation; the reply goes through InitPriceString.
    /// </summary>
    public void OnRefreshClick()
    {
        Common.PlayLoadingTipAnimation(loadingTipImage);
        string url = Common.GetParamsUrl("pstr7.5");
        gameManager.GetComponent<Network>().GetFromWWW(url, InitPriceString);
    }

    /// <summary>
    /// Checks reachability first, then that a plan is chosen, then stores MonthCount before any
    /// payment starts. The editor passes OnPay_Succeed a fixed string in the
    /// "&lt;prefix&gt;_&lt;order id&gt;" form; Android calls the activity's WXPay with user id,
    /// month count and client code.
    /// </summary>
    public void OnWXPayClick()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = "无法连接到网络，请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }

        if (monthCountSelect == 99999)
        {
            return;
        }

        PlayerPrefs.SetInt("MonthCount", monthCountSelect);

        string userId = PlayerPrefs.GetString("UserId");
        int codeClient = Common.GetClient();

        gameManager.GetComponent<Network>().SubmitClickStatToServer("VIPRegister_WX");
        paySelect = "WX";
        selectedPayButton = wxPayButton;
        if (Common.IsEditor())
        {
            OnPay_Succeed("WX_201803075152912961932");
        }
        if (Common.IsAndroid())
        {
            // Gets the running Android activity through UnityPlayer.currentActivity so the Java
            // method can be called on it.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject TheActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            TheActivity.Call("WXPay", userId, monthCountSelect, codeClient);
        }
    }

    /// <summary>
    /// Same flow as OnWXPayClick, with the Ali stat, prefix and activity method.
    /// </summary>
    public void OnAliPayClick()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = "无法连接到网络，请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }

        if (monthCountSelect == 99999)
        {
            return;
        }

        PlayerPrefs.SetInt("MonthCount", monthCountSelect);

        string userId = PlayerPrefs.GetString("UserId");
        int codeClient = Common.GetClient();

        gameManager.GetComponent<Network>().SubmitClickStatToServer("VIPRegister_Ali");
        paySelect = "Ali";
        selectedPayButton = aliPayButton;
        if (Common.IsEditor())
        {
            OnPay_Succeed("Ali_20170915152912961939");
        }
        if (Common.IsAndroid())
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject TheActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            TheActivity.Call("AliPay", userId, monthCountSelect, codeClient);
        }
    }

    /// <summary>
    /// Same flow as OnWXPayClick, with the HW stat, prefix and activity method.
    /// </summary>
    public void OnHWPayClick()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = "无法连接到网络，请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }

        if (monthCountSelect == 99999)
        {
            return;
        }

        PlayerPrefs.SetInt("MonthCount", monthCountSelect);

        string userId = PlayerPrefs.GetString("UserId");
        int codeClient = Common.GetClient();

        gameManager.GetComponent<Network>().SubmitClickStatToServer("VIPRegister_HW");
        paySelect = "HW";
        selectedPayButton = hwPayButton;
        if (Common.IsEditor())
        {
            OnPay_Succeed("HW_20171007154249899255");
        }
        if (Common.IsAndroid())
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject TheActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            TheActivity.Call("HWPay", userId, monthCountSelect, codeClient);
        }
    }

    /// <summary>
    /// Unlike the order-based handlers, this does not check monthCountSelect, so MonthCount may be
    /// stored as 99999. iPhone buys the "vip" product through IOSBridge; the editor calls
    /// OnIAP_Succeed directly.
    /// </summary>
    public void OnIAPClick()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = "无法连接到网络，请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("VIPRegister_IAP");

        string userId = PlayerPrefs.GetString("UserId");
        PlayerPrefs.SetInt("MonthCount", monthCountSelect);

        paySelect = "IAP";
        selectedPayButton = iapButton;

        if (Common.IsIPhone())
        {
            IOSBridge.BuyProduct("vip");
        }

        if (Common.IsEditor())
        {
            OnIAP_Succeed();
        }
    }

    /// <summary>
    /// Sends no click stat and stores no month count; iPhone asks IOSBridge to restore, and the
    /// editor calls OnIAPRestore_Succeed.
    /// </summary>
    public void OnIAPRestoreClick()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = "无法连接到网络，请检查网络连接。";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 50, 3f);
            return;
        }

        paySelect = "IAPRestore";
        selectedPayButton = iapRestoreButton;
        if (Common.IsIPhone())
        {
            IOSBridge.RestoreCompletedTransactions();
        }

        if (Common.IsEditor())
        {
            OnIAPRestore_Succeed();
        }
    }

    /// <summary>
    /// Sets VIP locally before reporting anything, then hides this panel through ShowMessage and
    /// awards bonus and gold. The order-status request has a null callback, so its reply is not
    /// used.
    /// </summary>
    public void OnIAP_Succeed()
    {
        PlayerPrefs.SetString("UserType", "VIP");


        gameManager.GetComponent<Network>().SubmitClickStatToServer("_" + this.from);

        string message = "您已成功购买英语消消乐永久会员，现在开始您的会员之旅吧！";
        ShowMessage(message);
        gameManager.UpdateScore(bonus, gold, true);

        string userId = PlayerPrefs.GetString("UserId");
        string updateOrderUrl = Common.GetUpdateIAPOrderStatusUrl(userId);
        gameManager.GetComponent<Network>().GetFromWWW(updateOrderUrl, null);
    }

    /// <summary>
    /// Unlike OnIAP_Succeed, this awards no score and sends no order update.
    /// </summary>
    public void OnIAPRestore_Succeed()
    {
        PlayerPrefs.SetString("UserType", "VIP");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("_" + this.from);

        string message = "您已成功恢复英语消消乐永久会员，现在继续您的会员之旅吧！";
        ShowMessage(message);
    }

    /// <summary>
    /// Splits paramsBack at "_". For "Ali_12345678xyz", the pay method is "Ali", the order id is
    /// "12345678xyz" and OrderDate is "12345678". The order id needs at least eight characters for
    /// Substring, and a string without "_" throws.
    /// </summary>
    public void OnPay_Succeed(string paramsBack)
    {
        PlayerPrefs.SetString("UserType", "VIP");

        string paySelect = paramsBack.Split('_')[0].Trim();
        PlayerPrefs.SetString("PaySelect", paySelect);

        gameManager.GetComponent<Network>().SubmitClickStatToServer("_" + this.from);

        string userId = PlayerPrefs.GetString("UserId");
        string updateOrderUrl = string.Empty;

        string deviceId = Common.GetDeviceId();
        // With no user id, the device id becomes the user id and is saved. ShowPayResultPanel then
        // sees them as equal and prompts for account registration.
        if (userId == string.Empty)
        {
            userId = deviceId;
        }
        PlayerPrefs.SetString("UserId", userId);

        string orderId = paramsBack.Split('_')[1].Trim();
        PlayerPrefs.SetString("OrderId", orderId);
        string channel = PlayerPrefs.GetString("Channel");

        PlayerPrefs.SetString("OrderDate", orderId.Substring(0, 8));
        // Only the WX, Ali and HW prefixes select a URL builder, each given the same order,
        // device, user, month and channel values.
        if (paySelect == "WX")
        {
            updateOrderUrl = Common.GetUpdateWXOrderStatusUrl(orderId, deviceId, userId, monthCountSelect, channel);
        }
        if (paySelect == "Ali")
        {
            updateOrderUrl = Common.GetUpdateAliOrderStatusUrl(orderId, deviceId, userId, monthCountSelect, channel);
        }
        if (paySelect == "HW")
        {
            updateOrderUrl = Common.GetUpdateHWOrderStatusUrl(orderId, deviceId, userId, monthCountSelect, channel);
        }
        // ShowPayResultPanel runs straight away without waiting for SetVIP's server reply.
        gameManager.GetComponent<Network>().GetFromWWW(updateOrderUrl, this.SetVIP);

        ShowPayResultPanel();
    }

    /// <summary>
    /// Sets VIP only on an exact "success" reply; VIP was already set locally at the start of
    /// OnPay_Succeed. The Me panel's VIP image is refreshed on either reply.
    /// </summary>
    private void SetVIP(WWW www)
    {
        string text = www.text.Trim();
        if (text == "success")
        {
            PlayerPrefs.SetString("UserType", "VIP");
        }

        gameManager.mePanel.GetComponent<Me>().SetVIPImageVisibility();
    }

    /// <summary>
    /// Builds the month-count message, switching to lifetime wording for 0 or -1. The "6个月" and
    /// "12个月" substitutions turn 6 months into "半年" and 12 months into "1 年". Score is awarded once
    /// on either branch.
    /// </summary>
    public void ShowPayResultPanel()
    {
        string message = string.Format("\n您已成功购买英语消消乐会员{0}个月，现在开始您的会员之旅吧！", monthCountSelect);
        if (monthCountSelect == 0 || monthCountSelect == -1)
        {
            message = "\n您已成功购买英语消消乐永久会员，现在开始您的会员之旅吧！";
        }

        message = message.Replace("6个月", "半年").Replace("12个月", " 1 年");

        string curUserId = PlayerPrefs.GetString("UserId");
        string deviceId = Common.GetDeviceId();
        // Equal ids mean the user has no account (see OnPay_Succeed), so the message goes to
        // TipAccountRegister instead of the plain Message panel.
        if (curUserId == deviceId)
        {
            gameManager.UpdateScore(bonus, gold, true);

            TipAccountRegister tipAccountRegister = gameManager.tipAccountRegisterPanel.GetComponent<TipAccountRegister>();
            tipAccountRegister.gameManager = gameManager;
            tipAccountRegister.message = message;
            tipAccountRegister.Show(0.135f);
        }
        else
        {
            ShowMessage(message);
            gameManager.UpdateScore(bonus, gold, true);
        }
    }

    /// <summary>
    /// The nickname is the first eight characters of the device id, so the id must be at least that
    /// long. The server reply is not used.
    /// </summary>
    private void UpdateDeviceIdNickName(string deviceId)
    {
        string nickname = deviceId.Substring(0, 8);
        PlayerPrefs.SetString("Nickname", nickname);

        string updateUserUrl = Common.GetUpdateDeviceIdNicknameUrl(deviceId);
        gameManager.GetComponent<Network>().GetFromWWW(updateUserUrl, null);
    }

    /// <summary>
    /// Deactivates this panel first, then shows the shared Message panel flagged with
    /// isVIPRegister.
    /// </summary>
    private void ShowMessage(string message)
    {
        gameObject.SetActive(false);

        Message messageScriptV = gameManager.messagePanel.GetComponent<Message>();
        messageScriptV.gameManager = gameManager;
        messageScriptV.message = message;
        messageScriptV.isVIPRegister = true;
        messageScriptV.Show(0.135f);
    }

    /// <summary>
    /// Grows the text to scale 1.5 at positionFrom, then eases it to scale 0.5 at the saved origin
    /// over 2 s and shrinks it to 0 over 1 s. Only then is the score updated. The parameter bonus
    /// hides the field, so UpdateScore gets the parameter while gold comes from the field.
    /// </summary>
    private void PlayBonusAnimation(Vector2 positionFrom, int bonus)
    {
        animateBonusText.GetComponent<Text>().text = "+" + bonus;
        Common.SetFontSize(animateBonusText, 0.6f);

        animateBonusText.transform.localScale = new Vector2(1.5f, 1.5f);
        animateBonusText.transform.position = positionFrom;

        animateBonusText.GetComponent<RectTransform>().DOScale(0.5f, 2.0f).SetEase(Ease.OutCubic);
        animateBonusText.GetComponent<RectTransform>().DOMove(originPositionOfAnimateBonusText, 2.0f).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            animateBonusText.GetComponent<RectTransform>().DOScale(0.0f, 1.0f).OnComplete(() =>
            {
                gameManager.UpdateScore(bonus, gold, true);
            });
        });
    }
    
    /// <summary>
    /// Ignored while the account-register tip is open. Price buttons are cleared before the
    /// slide-out, and display state is restored only after it finishes.
    /// </summary>
    public void OnReturnClick()
    {
        if (!IsClickValid())
        {
            return;
        }

        pricePanel.GetComponent<PricePanel>().ClearPriceButtons();

        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            gameManager.display = displayFrom;

            // Record controls are re-adjusted for every previous display except these three.
            if (gameManager.display != "NewWordsAdd" && gameManager.display != "NewWords" && gameManager.display != "SymbolWords")
            {
                gameManager.AdjustRecordControlsPosition();
            }

            if (gameManager.display == "Game" || gameManager.display == "Listening" || 
                gameManager.display == "Oral" || gameManager.display == "OralNewWords" || gameManager.display == "Me")
            {
                gameManager.ShowBannerAd();
            }
        });
    }

    /// <summary>
    /// Blocks return clicks while TipAccountRegister reports isShowing.
    /// </summary>
    private bool IsClickValid()
    {
        TipAccountRegister tipAccountRegister = gameManager.tipAccountRegisterPanel.GetComponent<TipAccountRegister>();
        bool isTipShowing = tipAccountRegister.isShowing;
        if (isTipShowing)
        {
            return false;
        }

        return true;
    }
    
}
