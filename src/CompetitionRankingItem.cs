/*
 * Fills one leaderboard row with rank, display name, star text, best time and location, and
 * colours the whole row red when it belongs to the logged-in player.
 */
using UnityEngine;
using DG.Tweening.Plugins;
using DG.Tweening;
using UnityEngine.UI;

public class CompetitionRankingItem : MonoBehaviour {

	public GameObject positionText;

	public GameObject userText;

	public GameObject starText;

	public GameObject bestTimeText;

	public GameObject cityText;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SetTexts(int position,string userId,string nickname,double bestTime,string city,string country,int onlineTime)
	{
		positionText.GetComponent<Text> ().text = position.ToString ();
		Common.SetFontSizeByPixel (positionText, 60);

		// Players with no nickname are shown by their user id.
		string user = nickname == string.Empty ? userId : nickname;
		userText.GetComponent<Text> ().text = user;
		Common.SetFontSizeByPixel (userText, 40);

		starText.GetComponent<Text> ().text = Common.GetStarString (onlineTime);
		Common.SetFontSizeByPixel (starText, 45);

		string time = Common.GetTimeString (bestTime);
		Common.SetFontSizeByPixel (bestTimeText, 50);

		bestTimeText.GetComponent<Text> ().text = time;

		string userCity = string.Empty;
		// A country other than 中国 is shown in place of the city; otherwise the city is shown, or
		// 未知 when it is empty.
		if (country != string.Empty && country != "中国") 
		{
			userCity = country;
		} 
		else 
		{
			userCity = city == string.Empty ? "未知" : city;
		}
		cityText.GetComponent<Text> ().text = userCity;

		// The font size depends on the city's length even when the country is shown in its place.
		int cityFontSize = city.Length < 5 ? 50 : 40;
		Common.SetFontSizeByPixel (cityText, cityFontSize);

		// This row is marked red when its user id matches the one stored at login.
		string myUserId = PlayerPrefs.GetString ("UserId");
		if (myUserId == userId) 
		{
			positionText.GetComponent<Text> ().color = Color.red;
			userText.GetComponent<Text> ().color = Color.red;
			starText.GetComponent<Text> ().color = Color.red;
			bestTimeText.GetComponent<Text> ().color = Color.red;
			cityText.GetComponent<Text> ().color = Color.red;
		}
	}
}
