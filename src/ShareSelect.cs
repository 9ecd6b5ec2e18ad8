/*
 * Shows a chooser between QQ and WeChat sharing. PlayInAnimation marks isShowing, clears the
 * message, sizes the buttons from the panel width and slides the panel in from the left. Each
 * share button logs a click stat, records shareType and fades the panel out; only when the fade
 * completes is the panel hidden, its alpha restored and the share started. QQ goes through the
 * Android activity, IOSBridge or, in the editor, CallbackOnShare, while WeChat goes through
 * gameManager.ShareScreenshot.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class ShareSelect : MonoBehaviour {
    public GameManager gameManager;

    public GameObject messageText;
    public GameObject qqButton;
    public GameObject wechatButton;
    public GameObject closeButton;

    /// <summary>
    /// Set true in PlayInAnimation and false only when a fade-out completes, so it stays true while
    /// the fade runs.
    /// </summary>
    public bool isShowing = false;
    /// <summary>
    /// Not assigned in this class; it is passed as the first argument of the Android shareToQQzone
    /// call.
    /// </summary>
    public string displayFrom;
    public string shareType;
    // Use this for initialization
    void Start () {
    
    }
	
	// Update is called once per frame
	void Update () { 
    }

    private void SetTexts()
    {
        messageText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSizeByPixel(messageText, 48);
    }

    public void PlayInAnimation()
    {
        isShowing = true;
        SetTexts();
        gameObject.SetActive(true);

        // The share buttons get a third of the panel's width and the close button a ninth, so a
        // 900-unit panel gives 300 and 100.
        float controlWidth = gameObject.GetComponent<RectTransform>().rect.width / 3;
        Common.SetControlSize(wechatButton, controlWidth);
        Common.SetControlSize(qqButton, controlWidth);
        Common.SetControlSize(closeButton, controlWidth/3);


        // from left to right
        Vector2 pos = new Vector2(-(Screen.width / 2), Screen.height / 2);
        gameObject.transform.position = pos;
        gameObject.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 0.3f);
    }

    public void OnQQClick()
    {
        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("ShareSelect_QQ");


        shareType = "qq";

        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(()=>{
            try {
                isShowing = false;
                gameObject.SetActive(false);
                // Alpha goes back to 1 after hiding because PlayInAnimation does not reset it, and
                // the panel would otherwise reopen at its faded value.
                Common.ResetPanelAlpha(gameObject, 1.0f);

                int score = PlayerPrefs.GetInt("Score");
                string bestTime = Common.GetBestTimeString();
                if (Common.IsEditor()) {
                    this.CallbackOnShare();
                }
                if (Common.IsAndroid()) {
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    // The object array must match the Java method's parameters in order: the
                    // displayFrom string, the int score and the best-time string.
                    jo.Call("shareToQQzone", new object[]{this.displayFrom, score, bestTime});
                }
                if (Common.IsIPhone()) {
                    IOSBridge.Share(score);
                }
            } catch (Exception e) {
            }
        });
        
        
    }

    public void OnWechatClick()
    {
        Common.PlaySoundAudio("button_click");

        gameManager.GetComponent<Network>().SubmitClickStatToServer("ShareSelect_WX");


        shareType = "wechat";

        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(()=>{
            try {
                isShowing = false;
                gameObject.SetActive(false);
                Common.ResetPanelAlpha(gameObject, 1.0f);

                int score = PlayerPrefs.GetInt("Score");
                string bestTime = Common.GetBestTimeString();
            
                // Called after SetActive(false), so the chooser is no longer active when the
                // screenshot share begins.
                gameManager.ShareScreenshot(true);
    
            } catch (Exception e) {
            }
        });
        
    }

    public void CallbackOnShare()
    {
    }

    public void OnCloseClick()
    {
        Common.PlaySoundAudio("button_click");
        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(()=>{
            gameObject.SetActive(false);
            isShowing = false;
            Common.ResetPanelAlpha(gameObject, 1.0f);
        });
    }
}
