/*
 * Fills one leaderboard row with rank, display name, online-time stars, score, medal counts and
 * location. When the row's account equals the stored UserId, every text is coloured red. Ranking
 * calls SetTexts once on each newly cloned row.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingItem : MonoBehaviour
{
    public GameObject positionText;
    public GameObject userText;
    public GameObject starText;
    public GameObject scoreText;
    public GameObject medalText;
    public GameObject cityText;

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetTexts(int position, string userId, string nickname, int score, 
        int gold, int silver, int copper, int onlineTime, string city, string country)
    {
        positionText.GetComponent<Text>().text = position.ToString();
        Common.SetFontSizeByPixel(positionText, 60);

        // An empty nickname falls back to the account id.
        var name = nickname == string.Empty ? userId : nickname;
        userText.GetComponent<Text>().text = Common.GetFormattedUserName(name);
        Common.SetFontSizeByPixel(userText, 40);

        starText.GetComponent<Text>().text = Common.GetStarString(onlineTime);
        Common.SetFontSizeByPixel(starText, 45);

        scoreText.GetComponent<Text>().text = "积分:" + score.ToString();
        Common.SetFontSizeByPixel(scoreText, 45);

        string medal = string.Format("勋章：金 {0} 银 {1} 铜 {2}", gold, silver, copper);
        Common.SetFontSizeByPixel(medalText, 40);
        medalText.GetComponent<Text>().text = medal;

        string cityName = string.Empty;
        // A non-empty country other than 中国 is shown instead of the city. For 中国 or no country,
        // the city is shown, or 未知 when the city is empty too.
        if (country != string.Empty && country != "中国")
        {
            cityName = country;
        }
        else
        {
            cityName = city == string.Empty ? "未知" : city;
        }
        cityText.GetComponent<Text>().text = cityName;
        // Font size follows the city's length even when the country is displayed: fewer than 5
        // characters get 50, longer ones 40.
        int cityFont = city.Length < 5 ? 50 : 40;
        Common.SetFontSizeByPixel(cityText, cityFont);

        // 自己的所有显示文本显示为红色
        string myUserId = PlayerPrefs.GetString("UserId");
        if (myUserId == userId)
        {
            positionText.GetComponent<Text>().color = Color.red;
            userText.GetComponent<Text>().color = Color.red;
            starText.GetComponent<Text>().color = Color.red;
            scoreText.GetComponent<Text>().color = Color.red;
            medalText.GetComponent<Text>().color = Color.red;
            cityText.GetComponent<Text>().color = Color.red;
        }
    }
} 
