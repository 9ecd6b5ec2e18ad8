/*
 * Lets the player pick a province and then a city, and sends the choice to the server.
 * PlayInAnimation slides the panel in from the left, then slides the province list into place and
 * builds one button per province from the cityButton template. ShowCityScrollView swaps to the
 * city list of a chosen province. The showing field records which list is visible and drives both
 * submit and return. The public selectCity is only cleared here and is read by OnSubmitClick. The
 * server's reply is handled in the WWW callback, which stores the returned city and updates the
 * account panel.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UpdateCity : MonoBehaviour
{
    public GameManager gameManager;

    public GameObject headerText;
    public GameObject returnButton;
    public GameObject provinceScrollView;
    public GameObject cityScrollView;
    public GameObject provinceItemsPanel;
    public GameObject cityItemsPanel;
    public GameObject cityButton;
    public GameObject submitButton;

    private Vector2 positionScrollView;

    public string displayFrom;

    /// <summary>
    /// Holds "Province" or "City"; set by PlayInAnimation, ShowCityScrollView and OnReturnClick.
    /// </summary>
    private string showing;
    /// <summary>
    /// These lists own the spawned buttons, and each CityButton gets a reference to the same list
    /// through its buttons field.
    /// </summary>
    private List<GameObject> provinceButtons = new List<GameObject>();
    private List<GameObject> cityButtons = new List<GameObject>();
    public string selectCity;

    // Use this for initialization
    void Start()
    {
        // Return button size is the screen width divided by Common.widthReturnButtonUnit.
        Common.SetControlSize(returnButton, Screen.width / Common.widthReturnButtonUnit);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void InitTransforms()
    {
        positionScrollView = provinceScrollView.transform.position;
    }

    void SetTexts()
    {
        headerText.GetComponent<Text>().text = "选择省份";
        Common.SetFontSize(headerText, 0.7f);

        submitButton.GetComponentInChildren<Text>().text = "提  交";
        Common.SetFontSize(submitButton);
    }

    public void PlayInAnimation()
    {
        gameManager.HideBannerAd();

        SetTexts();

        gameManager.display = "UpdateCity";
        gameObject.SetActive(true);

        provinceScrollView.SetActive(true);
        cityScrollView.SetActive(false);

        showing = "Province";

        // Cleared on every open, so a city chosen in an earlier visit is never submitted again.
        selectCity = string.Empty;

        // The panel starts one screen width to the left (centre x at -Screen.width / 2) and slides
        // to the screen centre in 0.3 seconds.
        Vector2 point = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = point;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() =>
        {
            InitTransforms();

            PlayScrollViewInAnimation();
        });
    }

    public void OnSubmitClick()
    {
        // In the province view, a submit is sent only when selectCity is one of
        // Common.GetManagedCities(); otherwise a red message shows for 3 seconds. In the city
        // view, the submit goes out with no check on selectCity.
        if (showing == "Province")
        {
            if (Common.GetManagedCities().Contains(selectCity))
            {
                SubmitCity();
            }
            else
            {
                string message = "请选择城市。";
                Common.ShowMessage(gameManager.messageText, message, Color.red, 53, 3.0f);
            }
        }
        else if (showing == "City")
        {
            SubmitCity();
        }
    }

    void SubmitCity()
    {
        string userId = PlayerPrefs.GetString("UserId");
        string url = Common.GetCityUpdateUrl(userId, selectCity);
        // The method group resolves to the SubmitCity(WWW) overload, which Network calls with the
        // response.
        gameManager.GetComponent<Network>().GetFromWWW(url, SubmitCity);
    }

    void SubmitCity(WWW www)
    {
        string response = www.text.Trim();
        // A reply such as "successX" stores "X"; Remove(0, 7) strips exactly the seven letters of
        // "success", after Trim has removed surrounding whitespace. Any other reply is ignored and
        // shows no message.
        if (response.StartsWith("success"))
        {
            string city = response.Remove(0, 7);
            PlayerPrefs.SetString("City", city);

            string message = "成功更新所在城市！";
            Common.ShowMessage(gameManager.messageText, message, Color.red, 53, 3.0f);

            gameManager.accountInfoPanel.GetComponent<AccountInfo>().cityText.GetComponent<Text>().text = city;
        }
    }

    void PlayScrollViewInAnimation()
    {
        Vector2 pointStop = new Vector2(Screen.width / 2, provinceScrollView.transform.position.y);
        Vector2 pointStart = new Vector2(pointStop.x, -Screen.height / 2);
        // The list moves to the horizontal centre while keeping its current y.
        provinceScrollView.GetComponent<RectTransform>().DOMove(pointStop, Common.durationScrollViewIn).SetEase(Ease.OutSine).OnComplete(() =>
        {
            // Both clears run first, so the Count check always passes and the province buttons are
            // rebuilt each time this animation finishes, with no duplicates stacked.
            ClearProvinceButtons();
            ClearCityButtons();
            if (provinceButtons.Count == 0)
            {
                InstatiateProvinceItems();
                Common.ResetScrollPosition(provinceScrollView);
            }
        });
    }

    public void ShowCityScrollView(int index)
    {
        headerText.GetComponent<Text>().text = "选择城市";

        provinceScrollView.SetActive(false);
        cityScrollView.SetActive(true);

        showing = "City";

        ClearCityButtons();
        InstatiateCityItems(index);
        Common.ResetScrollPosition(cityScrollView);
    }

    void InstatiateProvinceItems()
    {
        float unit = provinceItemsPanel.GetComponent<RectTransform>().rect.width;
        float width = unit;
        // Each row's height is the panel width divided by 7. With a 700-wide panel, rows are 100
        // tall and row 3 sits 300 below the top. The final height comes from the Top inset call,
        // which replaces the width / 2 size set just before it.
        float height = unit / 7.0f;

        List<string> provinceList = Common.GetProvinceList();
        for (int i = 0; i < provinceList.Count; i++)
        {
            GameObject theButton = Instantiate(cityButton);
            provinceButtons.Add(theButton);
            theButton.transform.SetParent(provinceItemsPanel.transform);
            theButton.SetActive(true);
            CityButton cityButtonScript = theButton.GetComponent<CityButton>();
            cityButtonScript.gameManager = gameManager;
            cityButtonScript.buttons = provinceButtons;
            cityButtonScript.type = "Province";
            cityButtonScript.option = provinceList[i];
            cityButtonScript.index = i;
            cityButtonScript.SetTexts();

            RectTransform rectTransform = theButton.GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, width / 2);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0.0f, width);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, height * i, height);
        }

        float itemsHeight = height * provinceList.Count;
        float scrollViewHeight = provinceScrollView.GetComponent<RectTransform>().rect.height;
        // Content height is never less than the viewport, so a short list still fills the scroll
        // view.
        itemsHeight = itemsHeight < scrollViewHeight ? scrollViewHeight : itemsHeight;
        provinceItemsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemsHeight);
    }

    void InstatiateCityItems(int index)
    {
        List<string[]> cityList = Common.GetCityList();
        // index must be a valid position in cityList. The loop stops before the array's last
        // element, so an array of n entries yields n - 1 buttons.
        string[] array = cityList[index];

        float unit = provinceItemsPanel.GetComponent<RectTransform>().rect.width;
        float width = unit;
        float height = unit / 7.0f;
        for (int i = 0; i < array.Length - 1; i++)
        {
            GameObject theButton = Instantiate(cityButton);
            cityButtons.Add(theButton);
            theButton.transform.SetParent(cityItemsPanel.transform);
            theButton.SetActive(true);
            CityButton cityButtonScript = theButton.GetComponent<CityButton>();
            cityButtonScript.gameManager = gameManager;
            cityButtonScript.buttons = cityButtons;
            cityButtonScript.type = "City";
            cityButtonScript.option = array[i];
            cityButtonScript.index = i;
            cityButtonScript.SetTexts();

            RectTransform rectTransform = theButton.GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, width / 2);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0.0f, width);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, height * i, height);
        }

        float itemsHeight = height * (array.Length - 1);
        float scrollViewHeight = cityScrollView.GetComponent<RectTransform>().rect.height;
        itemsHeight = itemsHeight < scrollViewHeight ? scrollViewHeight : itemsHeight;
        cityItemsPanel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemsHeight);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, but the list is emptied at once so later code
    /// sees no stale entries.
    /// </summary>
    private void ClearProvinceButtons()
    {
        for (int i = 0; i < provinceButtons.Count; i++)
        {
            Destroy(provinceButtons[i]);
        }
        provinceButtons.Clear();
    }

    private void ClearCityButtons()
    {
        for (int i = 0; i < cityButtons.Count; i++)
        {
            Destroy(cityButtons[i]);
        }
        cityButtons.Clear();
    }

    public void OnReturnClick()
    {
        NicknameModify nicknameModify = gameManager.nicknameModifyPanel.GetComponent<NicknameModify>();
        // Return does nothing while the nickname dialog is showing.
        if (nicknameModify.isShowing)
        {
            return;
        }

        // From the city view it goes back to the province list without rebuilding it, since the
        // province buttons still exist. From the province view it restores gameManager.display,
        // destroys every button, and slides the panel off to the left before deactivating it.
        if (showing == "City")
        {
            headerText.GetComponent<Text>().text = "选择省份";

            provinceScrollView.SetActive(true);
            cityScrollView.SetActive(false);

            showing = "Province";
        }
        else
        {
            gameManager.display = displayFrom;

            ClearCityButtons();
            ClearProvinceButtons();

            gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }
}
