/*
 * Drives a VIP sign-up panel: PlayInAnimation clears the inputs and slides the panel in,
 * OnRegisterClick validates the account and password and sends them to a registration URL through
 * the Network component, and Register handles the server's reply. A successful reply writes the
 * account to PlayerPrefs and hands control to the screen named by the VIPRegister panel's
 * displayFrom. The isButtonClickValid flag is cleared while a request is in flight and set again
 * when the reply arrives, so taps in between are ignored.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VIPAccountRegister : MonoBehaviour
{
    public GameManager gameManager;

    public GameObject registerPanel;
    public GameObject registerButton;
    public GameObject messageText;
    public GameObject registerEmailInputField;
    public GameObject registerPasswordInputField;
    public GameObject loadingTipImage;

    public string displayFrom;
    public string destination;
    public bool isLogon = true;
    public int degreeIndex;

    private string userId;
    private string password;
    private string email;
    private string phone;

    private bool isButtonClickValid = true;

    private static TweenCallback tk;

    // Use this for initialization
    void Start()
    {
        SetButtonText();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SetButtonText()
    {
        registerButton.GetComponentInChildren<Text>().text = "注册";
        Common.SetFontSize(registerButton);

        Common.SetInputFieldFontSize(registerEmailInputField);
        Common.SetInputFieldFontSize(registerPasswordInputField);
    }

    public void PlayInAnimation()
    {
        isButtonClickValid = true;

        gameManager.display = "Account";

        gameObject.SetActive(true);
        registerPanel.SetActive(true);
        string displayFrom = PlayerPrefs.GetString("UserId");

        Common.SetFontSize(messageText, 0.3f);
        Common.StopLoadingTipAnimation(loadingTipImage);

        registerEmailInputField.GetComponent<InputField>().text = string.Empty;
        registerPasswordInputField.GetComponent<InputField>().text = string.Empty;

        // The panel starts half a screen width left of the screen, at mid height, then its x moves
        // to the screen center in 0.1 s; on a 1080-wide screen it goes from -540 to 540.
        Vector2 point = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = point;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.1f).OnComplete(() =>
        {
            // The VIPRegister panel is deactivated only once the slide completes.
            gameManager.vipRegisterPanel.SetActive(false);
        });
    }

    public void OnRegisterClick()
    {
        if (! isButtonClickValid)
        {
            return;
        }

        Common.PlaySoundAudio("button_click");

        userId = registerEmailInputField.GetComponent<InputField>().text.Trim();
        password = registerPasswordInputField.GetComponent<InputField>().text.Trim();

        // Both fields empty is a silent no-op: no message is shown and the button stays usable. A
        // single empty field still goes on to validation.
        if (userId == string.Empty && password == string.Empty)
        {
            isButtonClickValid = true;
            return;
        }

        // On a validation failure the flag is still true, so the user can correct the input and
        // tap again.
        if (!Common.ValidateUserInfo(userId, password, messageText))
        {
            return;
        }

        Common.PlayLoadingTipAnimation(loadingTipImage);

        // Cleared before the request so a second tap cannot send a duplicate registration;
        // Register sets it back.
        isButtonClickValid = false;
        ProcessOnRegisterClick(userId);
    }

    public void ProcessOnRegisterClick(string userId)
    {
        // The device ID sent is whatever is currently stored under UserId, which Register
        // overwrites on success.
        string deviceID = PlayerPrefs.GetString("UserId");

        // The account string fills email or phone depending on which Common check matches. If
        // neither matches, both are empty; if both match, both are set.
        email = Common.IsEmailUser(userId) ? userId : string.Empty;
        phone = Common.IsPhoneUser(userId) ? userId : string.Empty;

        string url = Common.GetVIPRegisterUrl(deviceID, userId, password, email, phone);
        gameManager.GetComponent<Network>().GetFromWWW(url, Register);
    }

    /// <summary>
    /// Callback passed to GetFromWWW, which matches the trimmed body. An empty body shows a network
    /// error, the echoed userId means success, and "accountexists" reports a duplicate account. Any
    /// other body only resets the button and loading tip, leaving the message as it was.
    /// </summary>
    void Register(WWW www)
    {
        isButtonClickValid = true;
        Common.StopLoadingTipAnimation(loadingTipImage);

        string response = www.text.Trim();
        if (response.Length == 0)
        {
            string error = "无法从服务器获取数据，请检查网络连接。";
            messageText.GetComponent<Text>().text = error;
        }
        else if (response == userId)
        {
            PlayerPrefs.SetString("UserId", userId);
            // Stores the value Common.GetPasswordHash returns, not the raw password typed in.
            PlayerPrefs.SetString("Password", Common.GetPasswordHash(password));

            PlayerPrefs.SetString("Email", email);
            PlayerPrefs.SetString("Phone", phone);

            PlayerPrefs.SetString("UserType", "VIP");

            // Called only after the new account values, including UserType, are stored in
            // PlayerPrefs.
            gameManager.GetComponent<Network>().SubmitAchievementToServer();

            GoToDestination();
        }
        else if (response == "accountexists")
        {
            string error = "该账号已经存在，您可用该账号登录。";
            messageText.GetComponent<Text>().text = error;
        }
    }

    /// <summary>
    /// Routes by the VIPRegister panel's displayFrom, not this class's own field. Me and NewWords
    /// open other panels. The game, listening, phrase and oral sources hide the VIPRegister panel,
    /// set gameManager.display to the same string and call that mode's EnterNextLevel. An unmatched
    /// value leaves this panel hidden and opens nothing else.
    /// </summary>
    void GoToDestination()
    {
        gameObject.SetActive(false);

        VIPRegister vipRegister = gameManager.vipRegisterPanel.GetComponent<VIPRegister>();
        string displayFrom = vipRegister.displayFrom;

        if (displayFrom == "Me")
        {
            ShowMe();
        }
        else if (displayFrom == "NewWords")
        {
            ShowNewWords();
        }
        else if (displayFrom == "Game")
        {
            gameManager.vipRegisterPanel.SetActive(false);
            gameManager.display = displayFrom;
            gameManager.mode.EnterNextLevel();
        }
        else if (displayFrom == "GameNewWords")
        {
            gameManager.vipRegisterPanel.SetActive(false);
            gameManager.display = displayFrom;
            gameManager.modeNewWords.EnterNextLevel();
        }
        else if (displayFrom == "Listening")
        {
            gameManager.vipRegisterPanel.SetActive(false);
            gameManager.display = displayFrom;
            gameManager.mode.EnterNextLevel();
        }
        else if (displayFrom == "ListeningNewWords")
        {
            gameManager.vipRegisterPanel.SetActive(false);
            gameManager.display = displayFrom;
            gameManager.modeListeningNewWords.EnterNextLevel();
        }
        else if (displayFrom == "Phrase")
        {
            gameManager.vipRegisterPanel.SetActive(false);
            gameManager.display = displayFrom;
            gameManager.mode.EnterNextLevel();
        }
        else if (displayFrom == "PhraseNewWords")
        {
            gameManager.vipRegisterPanel.SetActive(false);
            gameManager.display = displayFrom;
            gameManager.modePhraseNewWords.EnterNextLevel();
        }
        else if (displayFrom == "Oral")
        {
            gameManager.vipRegisterPanel.SetActive(false);
            gameManager.display = displayFrom;
            gameManager.oralPanel.GetComponent<Oral>().EnterNextLevel();
        }
        else if (displayFrom == "OralNewWords")
        {
            gameManager.vipRegisterPanel.SetActive(false);
            gameManager.display = displayFrom;
            gameManager.oralNewWordsPanel.GetComponent<OralNewWords>().EnterNextLevel();
        }
    }

    void ShowMe()
    {
        Me me = gameManager.mePanel.GetComponent<Me>();
        me.gameManager = gameManager;
        // Tells the Me panel it was opened from Welcome before it animates in.
        me.displayFrom = "Welcome";
        me.PlayInAnimation();
    }

    void ShowNewWords()
    {
        // Empties the word container before the NewWordsAdd panel opens, marked as coming from
        // NewWordsSelect.
        gameManager.modeNewWords.ClearNewWordsContainer();

        NewWordsAdd newWordsAdd = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
        newWordsAdd.gameManager = gameManager;
        newWordsAdd.displayFrom = "NewWordsSelect";
        newWordsAdd.PlayInAnimation();
    }

    public void OnReturnClick()
    {
        // Restores display from this component's own displayFrom field. The panel then slides left
        // over 0.3 s; it is moved off screen, not deactivated.
        gameManager.display = displayFrom;

        gameObject.transform.GetComponent<RectTransform>().DOMoveX(-Screen.width / 2, 0.3f).OnComplete(() =>
        {
        });
    }
}
