/*
 * Shows an administration screen that reports statistics one day at a time. The day is kept in
 * date as a yyyy-MM-dd string; it is set to today when the slide-in tween finishes and is moved by
 * the previous and next buttons. Each change calls ShowBasicInfo, which clears infoText, writes
 * local device and account values, and then requests a series of report URLs that Common builds
 * for that day, using the Network component on gameManager. Each response handler turns the
 * JSON-like reply into text lines and appends them under a title, so all sections share the one
 * infoText. The VIP button toggles the saved UserType.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Admin: MonoBehaviour {

	public GameManager gameManager;
	public GameObject headerText;
	public GameObject returnButton;
	public GameObject vipButton;
	public GameObject basicButton;
	public GameObject clicksButton;
	public GameObject playTimeButton;
	public GameObject infoText;
	public GameObject lastDayButton;
	public GameObject nextDayButton;
	public GameObject scrollView;
	public string displayFrom;
	/// <summary>
	/// Day being viewed, in yyyy-MM-dd form. It stays null until the opening tween completes, and
	/// every report URL is built from it.
	/// </summary>
	private string date;

	void Start () {
		Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
	}

	void Update () {
		
	}

	private void SetTexts() {
		headerText.GetComponent<Text>().text = "管理中心";
		Common.SetFontSize(headerText, 0.6f);

		string userType = PlayerPrefs.GetString("UserType");
		vipButton.GetComponentInChildren<Text>().text = userType;
		Common.SetFontSize(vipButton, 0.5f);

		basicButton.GetComponentInChildren<Text>().text = "Basic";
		Common.SetFontSize(basicButton, 0.5f);

		clicksButton.GetComponentInChildren<Text>().text = "Clicks";
		Common.SetFontSize(clicksButton, 0.5f);

		playTimeButton.GetComponentInChildren<Text>().text = "PlayTime";
		Common.SetFontSize(playTimeButton, 0.41f);

		nextDayButton.GetComponentInChildren<Text>().text = ">";
		Common.SetFontSize(nextDayButton, 0.5f);

		lastDayButton.GetComponentInChildren<Text>().text = "<";
		Common.SetFontSize(lastDayButton, 0.5f);

		Common.SetFontSizeByPixel(infoText, 36);
	}

	public void PlayInAnimation() {
		// The recorder is faded out while this screen is open; OnReturnClick repositions the
		// record controls on leaving.
		gameManager.FadeOutRecorder();

		SetTexts();

		gameManager.display = "Admin";
		gameObject.SetActive(true);
		Vector2 initPosition = new Vector2(-Screen.width / 2, Screen.height / 2);
		gameObject.transform.position = initPosition;
		// The date reset and the first data load wait until the panel is in place, so each opening
		// starts from today.
		gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.1f).OnComplete(() => {
			date = DateTime.Now.ToString("yyyy-MM-dd");
			ShowBasicInfo();
		});
	}

	public void OnLastDayClick() {
		// Round-trips through DateTime so AddDays handles month and year boundaries, then formats
		// back to the same yyyy-MM-dd form used for the URLs.
		date = DateTime.Parse(date).AddDays(-1).ToString("yyyy-MM-dd");
		ShowBasicInfo();
	}

	public void OnNextDayClick() {
		date = DateTime.Parse(date).AddDays(1).ToString("yyyy-MM-dd");
		ShowBasicInfo();
	}

	private void ShowBasicInfo() {
		infoText.GetComponent<Text>().text = string.Empty;

        // SetBasicInfo assigns the text rather than appending to it, so it has to come before the
        // requests whose handlers append; run later, it could wipe sections already added.
        SetBasicInfo();
        SetUsersInfo();
        SetVIPChannelInfo();
        SetFeeInfo();
        SetPayErrorInfo();
        SetWXOrderInfo();
        SetAliOrderInfo();
        SetHWOrderInfo();
        SetIAPOrderInfo();
        SetChannelInfo();
        SetBrandInfo();
        SetFeedbackInfo();

		// With the default bottom-to-top vertical scrollbar, a value near 1 shows the top, so
		// reading starts at the first section.
		scrollView.GetComponent<ScrollRect>().verticalScrollbar.value = 0.99999f;
	}

	/// <summary>
	/// Puts the locally stored values on one tab-separated line and ends it with a newline, so
	/// appended report sections start below it.
	/// </summary>
	private void SetBasicInfo() {
		StringBuilder sb = new StringBuilder();

		sb.Append("Date:" + date + '\t');
		sb.Append("UserId: " + PlayerPrefs.GetString("UserId") + "\t");
		sb.Append("DeviceId: " + Common.GetDeviceId() + "\t");
		sb.Append("UserType: " + PlayerPrefs.GetString("UserType") + "\t");
		sb.Append("MonthCount: " + PlayerPrefs.GetInt("MonthCount") + "\t");
		sb.Append("Password： " + PlayerPrefs.GetString("Password") + "\t");
		sb.Append("Phone： " + PlayerPrefs.GetString("Phone") + "\t");
		sb.Append("Email： " + PlayerPrefs.GetString("Email") + "\t");
		sb.Append("IP： " + PlayerPrefs.GetString("IP") + "\t");
		sb.Append("Channel: " + PlayerPrefs.GetString("Channel") + "\t"); 
		sb.Append("CloseAd: " + PlayerPrefs.GetInt("CloseAd") + "\t");
		sb.Append("CloseAdChannel: " + Common.IsCloseAdChannel().ToString());
		sb.AppendLine();

		infoText.GetComponent<Text>().text = sb.ToString();
	}

	private void SetFeedbackInfo() {
		// Every request method follows this pattern: build the URL for the current day through
		// Common, then pass a section title and the handler that parses the reply.
		string url = Common.GetFeedbackInfoUrl(date);
		string title = "Feedback";
		gameManager.GetComponent<Network>().GetFromWWW(url, title, SetInfo);	
	}

	/// <summary>
	/// Generic handler for report replies. A reply without braces is dropped, with no title added.
	/// Each {...} object becomes one line with quotes, braces and square brackets removed, so
	/// {"channel":105,"n":3} becomes channel:105,n:3 before FormatChannel names the channel.
	/// </summary>
	private void SetInfo(WWW www, string title) {
        string result = www.text.Trim();
		if (!result.Contains("{") || !result.Contains("}")) {
			return;
		}

        // The pattern stops at the first closing brace, so a nested object is cut into separate
        // pieces.
        Regex r = new Regex("{[^}]*}");
        MatchCollection mc = r.Matches(result);
		StringBuilder sb = new StringBuilder();
		sb.AppendLine();
        sb.AppendLine(title);
        for (int i = 0; i < mc.Count; i ++) {
			string row = mc[i].Value.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
			FormatChannel(ref row);
			sb.AppendLine(row);
        }
		infoText.GetComponent<Text>().text += sb.ToString();
	}

	/// <summary>
	/// Rewrites each channel:NNN (three digits) to the name at index NNN - 100 in Common.channels;
	/// for example, channel:102 becomes channel: followed by channels[2]. Codes whose index is at
	/// or past the end of the list stay numeric.
	/// </summary>
	private void FormatChannel(ref string row) {
        Regex r = new Regex("channel:\\d{3}");
        MatchCollection mc = r.Matches(row);
        for (int i = 0; i < mc.Count; i ++) {
			string ch = mc[i].Value;
			int index = int.Parse(ch.Split(':')[1]) - 100;
			if (index >= Common.channels.Count) {
				continue;
			}
			row = row.Replace(ch, ch.Split(':')[0] + ":" + Common.channels[index]);
        }
	}

	private void SetVIPInfo() {
		string url = Common.GetVIPInfoUrl(date);
		string title = "VIP";
		gameManager.GetComponent<Network>().GetFromWWW(url, title, SetInfo);	
	}

	private void SetUsersInfo() {
		string url = Common.GetUsersInfoUrl(date);
		string title = "UsersInfo";
		gameManager.GetComponent<Network>().GetFromWWW(url, title, SetInfo);	
	}

	private void SetVIPChannelInfo() {
		string url = Common.GetVIPChannelInfoUrl(date);
		string title = "VIPChannel";
		gameManager.GetComponent<Network>().GetFromWWW(url, title, SetInfo);	
	}

	private void SetPayErrorInfo() {
		string url = Common.GetPayErrorInfoUrl(date);
		string title = "PayError";
		gameManager.GetComponent<Network>().GetFromWWW(url, title, SetPayErrorInfo);	
	}

	/// <summary>
	/// Uses the same row extraction as SetInfo but without channel naming, and wraps each row in a
	/// red rich-text colour tag so that payment errors stand out.
	/// </summary>
	private void SetPayErrorInfo(WWW www, string title) {
        string result = www.text.Trim();
		if (!result.Contains("{") || !result.Contains("}")) {
			return;
		}

        Regex r = new Regex("{[^}]*}");
        MatchCollection mc = r.Matches(result);
		StringBuilder sb = new StringBuilder();
		sb.AppendLine();
        sb.AppendLine(title);
        for (int i = 0; i < mc.Count; i ++) {
			string row = mc[i].Value.Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
			sb.AppendLine("<color=#ff0000ff>" + row + "</color>");
        }
		infoText.GetComponent<Text>().text += sb.ToString();
	}

	private void SetPayClicksInfo() {
		string url = Common.GetPayClicksUrl(date);
		string title = "PayClicks";
		gameManager.GetComponent<Network>().GetFromWWW(url, title, SetInfo);	
	}

	private void SetDonationInfo() {
		string url = Common.GetDonationInfoUrl(date);
		string title = "Donation";
		gameManager.GetComponent<Network>().GetFromWWW(url, title, SetInfo);	
	}

	private void SetWXOrderInfo() {
		string url = Common.GetWXOrderInfoUrl(date);
		string title = "WXOrders";
		gameManager.GetComponent<Network>().GetFromWWW(url, title, SetInfo);	
	}

	private void SetAliOrderInfo() {
		string url = Common.GetAliOrderInfoUrl(date);
		string title = "AliOrders";
		gameManager.GetComponent<Network>().GetFromWWW(url, title, SetInfo);	
	}

	private void SetHWOrderInfo() {
		string url = Common.GetHWOrderInfoUrl(date);
		string title = "HWOrders";
		gameManager.GetComponent<Network>().GetFromWWW(url, title, SetInfo);	
	}

	private void SetIAPOrderInfo() {
		string url = Common.GetIAPOrderInfoUrl(date);
		string title = "IAPOrders";
		gameManager.GetComponent<Network>().GetFromWWW(url, title, SetInfo);	
	}

	private void SetFeeInfo() {
		string url = Common.GetFeeInfoUrl(date);
		string title = "Fees";
		gameManager.GetComponent<Network>().GetFromWWW(url, title, SetInfo);	
	}

	/// <summary>
	/// Appends the whole flattened reply after the title, then a tf total. The text is split on
	/// commas, and the part after the first colon of each piece is parsed as a float, with null
	/// counted as 0; for a:1.5,b:null,c:2 the line ends tf:3.5. A piece with no colon or a
	/// non-numeric value throws.
	/// </summary>
	private void SetFeeInfo(WWW www, string title) {
        string result = www.text.Trim();
		if (!result.Contains("{") || !result.Contains("}")) {
			return;
		}

		StringBuilder sb = new StringBuilder();
		sb.AppendLine();
        sb.AppendLine(title);
        result = result.Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty).Replace("\"", string.Empty); 
		sb.Append(result);
		string[] pairs = result.Split(',');
		float sum = 0;
		for (int i = 0; i < pairs.Length; i ++) {
			string fee = pairs[i].Split(':')[1];
			sum += float.Parse(fee == "null" ? "0" : fee);
		}
		sb.Append(" tf:" + sum + "\n");

		infoText.GetComponent<Text>().text += sb.ToString();
	}

	private void SetChannelInfo() {
		string url = Common.GetChannelInfoUrl(date);
		string title = "Channel";
		gameManager.GetComponent<Network>().GetFromWWW(url, title, SetInfo);	
	}

	private void SetBrandInfo() {
		string url = Common.GetBrandInfoUrl(date);
		string title = "Brand";
		gameManager.GetComponent<Network>().GetFromWWW(url, title, SetInfo);	
	}

	/// <summary>
	/// VIP becomes Common, and any other value, including an empty one, becomes VIP; the caption is
	/// updated to match.
	/// </summary>
	public void OnVIPClick() {
		string userType = PlayerPrefs.GetString("UserType");
		if (userType == "VIP") {
			PlayerPrefs.SetString("UserType", "Common");
			vipButton.GetComponentInChildren<Text>().text = "Common";
		} else {
			PlayerPrefs.SetString("UserType", "VIP");
			vipButton.GetComponentInChildren<Text>().text = "VIP";
		}
	}

	public void OnBasicClick() {
		ShowBasicInfo();
	}

	public void OnClicksClick() {
		// Clicks and PlayTime replace the whole view with one section, instead of the full report
		// ShowBasicInfo builds.
		infoText.GetComponent<Text>().text = string.Empty;
		string url = Common.GetClickStatInfoUrl(date);
        gameManager.GetComponent<Network>().GetFromWWW(url, "Clicks", SetInfo);
	}

	public void OnPlayTimeClick() {
		infoText.GetComponent<Text>().text = string.Empty;
		string url = Common.GetPlayTimeInfoUrl(date);
        gameManager.GetComponent<Network>().GetFromWWW(url, "PlayTime", SetInfo);
	}
		
	public void OnReturnClick() {
		// Once the slide-out completes, the record controls are repositioned before the panel is
		// hidden.
		gameManager.display = displayFrom;
		gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() => { 
			gameManager.AdjustRecordControlsPosition();
			gameObject.SetActive(false); 
		});
	}
}
