/*
 * Runs the donation panel. The donate button checks for a whole-number amount, keeps it in
 * donationAmount and starts payment. In the editor that is an immediate success call; on Android
 * it is a static call on a Java helper class. OnPay_Succeed reports the user id, amount and client
 * to a donation URL through Network and shows a thank-you message. Clicks are ignored while the
 * shared message panel is showing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System.Text.RegularExpressions;
using DG.Tweening;

public class Donation : MonoBehaviour 
{
    public GameManager gameManager;

    public GameObject headerText;

    public GameObject returnButton;
    public GameObject descriptionText;
    public GameObject inputField;
    public GameObject donationButton;
    public GameObject messageText;

    public string displayFrom;

    /// <summary>
    /// Written by OnDonationClick and read by OnPay_Succeed, so the success handler reports the
    /// amount from the most recent click.
    /// </summary>
    private float donationAmount;

    // Use this for initialization
    void Start () 
    {
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }
	
	// Update is called once per frame
	void Update () 
    {
		
	}

    void SetTexts()
    {
        headerText.GetComponent<Text>().text = "捐赠";
        Common.SetFontSize(headerText, 0.7f);
        var text = "如果您觉得英语消消乐对您的工作或者学习非常有帮助，欢迎给英语消消乐开发团队捐赠。\n我们将继续努力，为您带来更多有价值的功能以及更好的用户体验。";
        descriptionText.GetComponent<Text>().text = text;
        Common.SetFontSize(descriptionText, 0.12f);
        Common.SetInputFieldFontSize(inputField);
        donationButton.GetComponentInChildren<Text>().text = "捐赠(支付宝)";
        Common.SetFontSize(donationButton, 0.5f);
    }

    public void PlayInAnimation()
    {        
        SetTexts();
        gameManager.HideBannerAd();
        gameManager.display = "Donation";
        gameObject.SetActive(true);
        var pos = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = pos;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f);        
    }

    public void OnDonationClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        var title = "英语消消乐";
        var body = "用户捐赠";
        // The pattern accepts digits only, so 50 passes while 12.5 or -5 are rejected with a
        // message. An empty entry returns silently before the pattern is tested.
        Regex regex = new Regex(@"^[0-9]*$");
        var text = inputField.GetComponent<InputField>().text.Trim();
        if (text == string.Empty)
        {
            return;
        }
        if (!regex.IsMatch(text))
        {
            var m = "捐赠金额输入有误。";
            Common.ShowMessage(messageText, m, 0.5f, 3f);
            return;
        }
        var type = 0;
        donationAmount = float.Parse(text);
        // The two platform checks are independent ifs. In the editor, success is reported at once
        // with an empty argument.
        if (Common.IsEditor())
        {
            OnPay_Succeed(string.Empty);
        }
        if (Common.IsAndroid())
        {
            AndroidJavaClass jc = new AndroidJavaClass("cn.bmob.pay.UnityHelper");
            // The amount and the type 0 are passed as strings, followed by the panel name
            // DonationPanel.
            jc.CallStatic("pay", title, body, donationAmount.ToString(), type.ToString(),
                "DonationPanel");
        }
    }

    public void OnPay_Succeed(string s)
    {
        // A missing user id is reported as unknown, so the URL always carries a value.
        var userId = PlayerPrefs.GetString("UserId");
        if (userId == string.Empty)
        {
            userId = "unknown";
        }
        var client = Common.GetClient();
        var url = Common.GetDonationUrl(userId, donationAmount, client);
        gameManager.GetComponent<Network>().GetFromWWW(url, null);
        ShowDonationResultPanel();
    }    

    private void ShowDonationResultPanel()
    {
        var message = "\n已成功捐赠，感谢您的支持！";
        ShowMessage(message);
    }

    private void ShowMessage(string message)
    {
        var messagePanel = gameManager.messagePanel.GetComponent<Message>();
        messagePanel.gameManager = gameManager;
        messagePanel.message = message;
        messagePanel.isVIPRegister = false;
        messagePanel.Show(0.135f);
    }

    public bool IsClickValid()
    {
        // Blocks clicks while the message panel is showing, such as the thank-you message from
        // OnPay_Succeed.
        if (gameManager.messagePanel.GetComponent<Message>().isShowing)
        {
            return false;
        }
        return true;
    }

    public void OnReturnClick()
    {
        if (!IsClickValid())
        {
            return;
        }
        // display switches to the caller before the slide begins. The banner ad returns only when
        // that caller is Me.
        gameManager.display = displayFrom;
        gameObject.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(delegate ()
        {
            gameObject.SetActive(false);
            if(gameManager.display== "Me")
            {
                gameManager.ShowBannerAd();
            }
        });
    }
}
