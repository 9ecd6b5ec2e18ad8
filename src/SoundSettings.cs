/*
 * A modal panel for sound levels. Show sets isShowing, writes the labels, loads the three volume
 * sliders and the mute toggle from PlayerPrefs, activates the panel and darkens the background
 * through gameManager, which must be assigned first, as Settings.OnSoundClick does. Each slider
 * and toggle handler writes its value straight to PlayerPrefs, so there is no separate save step.
 * OnCloseClick hides the panel and brightens the background, and Settings.OnReturnClick reads
 * isShowing so that it closes this panel before its own.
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

public class SoundSettings : MonoBehaviour {
    public GameManager gameManager;
    public GameObject headerText;
    public GameObject closeButton;
    public GameObject wordVolumnText;
    public GameObject recorderVolumnText;
    public GameObject wordVolumnSlider;
    public GameObject soundVolumnText;
    public GameObject soundVolumnSlider;
    public GameObject recorderVolumnSlider;
    public GameObject closeToggle;

    public bool isShowing = false;

    // Use this for initialization
    void Start () {
    
    }
	
	// Update is called once per frame
	void Update () { 
    }

    private void SetTexts()
    {
        headerText.GetComponent<Text>().text = "声音设置";
        Common.SetFontSize(headerText, 0.7f);

        wordVolumnText.GetComponent<Text>().text = "单词发音";
        Common.SetFontSize(wordVolumnText, 0.6f);

        soundVolumnText.GetComponent<Text>().text = "音效声音";
        Common.SetFontSize(soundVolumnText, 0.6f);

        recorderVolumnText.GetComponent<Text>().text = "播放录音";
        Common.SetFontSize(recorderVolumnText, 0.6f);

    }

    private void InitControls()
    {
        // The HasKey guards give first-run defaults, word and recorder volume 1 and effect volume
        // 0.5; without them GetFloat would give 0 for a missing key.
        float wordVolumn = PlayerPrefs.HasKey("WordVolumn") ? PlayerPrefs.GetFloat("WordVolumn") : 1f;
        // Assigning Slider.value fires onValueChanged when the value differs, so any handler bound
        // to the slider also runs here.
        wordVolumnSlider.GetComponent<Slider>().value = wordVolumn;
        float soundVolumn = PlayerPrefs.HasKey("SoundVolumn") ? PlayerPrefs.GetFloat("SoundVolumn") : 0.5f;
        soundVolumnSlider.GetComponent<Slider>().value = soundVolumn;
        float recorderVolumn = PlayerPrefs.HasKey("RecorderVolumn") ? PlayerPrefs.GetFloat("RecorderVolumn") : 1f;
        recorderVolumnSlider.GetComponent<Slider>().value = recorderVolumn;

        int sound = PlayerPrefs.HasKey("Sound") ? PlayerPrefs.GetInt("Sound") : 1;
        // The toggle means muted: Sound 1, which is also the default for a missing key, leaves it
        // off, and any other value turns it on.
        closeToggle.GetComponent<Toggle>().isOn = sound == 1 ? false : true;                

        // The close button is sized to a ninth of the panel's width.
        Common.SetControlSize(closeButton, gameObject.GetComponent<RectTransform>().rect.width/9);
    }

    public void Show()
    {
        this.isShowing = true;
        SetTexts();
        InitControls();
        gameObject.SetActive(true);
        gameManager.DarkenBackground();
    }
    /// <summary>
    /// Hide leaves the background dark; OnCloseClick pairs it with BrightenBackground.
    /// </summary>
    public void Hide()
    {
        this.isShowing = false;
        gameObject.SetActive(false);
    }

    public void OnWordVolumnValueChanged()
    {
        PlayerPrefs.SetFloat("WordVolumn", wordVolumnSlider.GetComponent<Slider>().value);
    }

    public void OnSoundVolumnValueChanged()
    {
        PlayerPrefs.SetFloat("SoundVolumn", soundVolumnSlider.GetComponent<Slider>().value);
    }

    public void OnRecorderVolumnValueChanged()
    {
        PlayerPrefs.SetFloat("RecorderVolumn", recorderVolumnSlider.GetComponent<Slider>().value);
    }

    public void OnCloseToggleValueChanged()
    {
        // The inverse of the InitControls mapping: toggle on stores Sound 0, toggle off stores 1.
        if (closeToggle.GetComponent<Toggle>().isOn) {
            PlayerPrefs.SetInt("Sound", 0);
        } else {
            PlayerPrefs.SetInt("Sound", 1);
        }
    }

    public void OnCloseClick()
    {
        Hide();
        gameManager.BrightenBackground();
    }
}
