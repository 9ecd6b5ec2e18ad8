/*
 * Shows a modal prompt that sends the user on to membership purchase or logon. Show dims the
 * background and sets isShowing, and Hide reverses both. Confirm fades the panel out, then passes
 * this prompt's from and displayFrom to the VIPRegister panel and opens it. Logon opens the
 * Account panel, and close may resume Course playback.
 */
using System.Linq;
using System.Text;
using System;
using System.Timers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class VIPTipRegister : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject closeButton;
    public GameObject descriptionText;
    public GameObject confrimButton;
    public GameObject logonButton;

    /// <summary>
    /// True between Show and Hide.
    /// </summary>
    public bool isShowing;
    public string from;
    public string displayFrom;

    private static TweenCallback tp;

	// Use this for initialization
	void Start ()
	{
        Common.SetControlSize(closeButton, gameObject.GetComponent<RectTransform>().rect.width / 8);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

    /// <summary>
    /// For overdue users, keeps only the text between the first and second full-width comma, after
    /// an expiry prefix. "A，B，C" becomes the prefix plus "B". Such descriptions need at least one
    /// full-width comma.
    /// </summary>
    public void SetTexts(string description, float rate)
    {
        string descriptionShow = description;

        string userType = PlayerPrefs.GetString("UserType");
        if (userType == "Overdue")
        {
            descriptionShow = "您的会员已过期，" + description.Split('，')[1];
        }

        descriptionText.GetComponent<Text>().text = descriptionShow;
        Common.SetFontSizeByPixel(descriptionText, 75);

        confrimButton.GetComponentInChildren<Text>().text = "升级会员";
        Common.SetFontSizeByPixel(confrimButton, 73);

        logonButton.GetComponentInChildren<Text>().text = "登录";
        Common.SetFontSizeByPixel(logonButton, 52);
    }

    public void PlayInAnimation()
    {
        Show();

        Vector2 position = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = position;

        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f).OnComplete(() =>
        {

        });
    }

    private void Show()
    {
        gameManager.DarkenBackground();
        gameObject.SetActive(true);
        isShowing = true;

        string userId = PlayerPrefs.GetString("UserId");
        // && binds tighter than ||, so the editor always shows logon, while Android shows it only
        // when no user id is stored.
        if (Common.IsEditor() || Common.IsAndroid() && userId == string.Empty)
        {
            logonButton.SetActive(true);
        }
        else
        {
            logonButton.SetActive(false);
        }
    }

    private void Hide()
    {
        gameManager.BrightenBackground();
        gameObject.SetActive(false);
        isShowing = false;
    }

    public void OnConfirmClick()
    {
        Common.PlaySoundAudio("button_click");

        // Hide runs after the fade, and alpha is reset to 1 so the next Show is not transparent.
        Common.PlayPanelFadeOutAnimation(gameObject, 0.3f).OnComplete(() =>
        {
            Hide();

            // When opened from Spell, the Spell panel is closed before the next panel appears.
            if (displayFrom == "Spell")
            {
                gameManager.spellPanel.GetComponent<Spell>().OnHideClick();
            }
            Common.ResetPanelAlpha(gameObject, 1.0f);

            VIPRegister vipRegister = gameManager.vipRegisterPanel.GetComponent<VIPRegister>();
            vipRegister.gameManager = gameManager;
            vipRegister.from = from;
            vipRegister.displayFrom = displayFrom;
            vipRegister.PlayInAnimation();
        });
    }
    
    /// <summary>
    /// Hides at once without a fade and opens Account in logon mode, returning to displayFrom.
    /// </summary>
    public void OnLogonClick()
    {
        Hide();
        if (displayFrom == "Spell")
        {
            gameManager.spellPanel.GetComponent<Spell>().OnHideClick();
        }

        gameManager.GetComponent<Network>().SubmitClickStatToServer("VIPTipRegister_Logon");

        Account accountPanel = gameManager.accountPanel.GetComponent<Account>();
        accountPanel.gameManager = gameManager;
        accountPanel.displayFrom = displayFrom;
        accountPanel.destination = displayFrom;
        accountPanel.afterVIPRegister = false;
        accountPanel.isLogon = true;
        accountPanel.PlayInAnimation();
    }

    public void OnCloseClick()
    {
        Common.PlaySoundAudio("button_click");

        Common.PlayPanelFadeOutAnimation(gameObject, 0.3f).OnComplete(() =>
        {
            Hide();
            Common.ResetPanelAlpha(gameObject, 1.0f);

            // If Course was playing when this prompt opened, its playback is resumed through
            // OnPlayClick.
            if (displayFrom == "Course")
            {
                Course coursePanel = gameManager.coursePanel.GetComponent<Course>();
                if (coursePanel.isPlayingOnVIPRegisterPops)
                {
                    coursePanel.OnPlayClick();
                }
            }
        });
    }
}
