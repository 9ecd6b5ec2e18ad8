/*
 * Shows one row of a symbol's word list, toggles whether its word is in a shared new-words list,
 * and opens the word detail panel on tap. The word string may hold several lines, and only the
 * part before the first newline is used as the key for audio, the new-words list and the detail
 * panel. A tap on the row either dismisses the search-letters image or passes words, newWords and
 * the word to the detail panel and animates it in. A tap on the add button flips membership, swaps
 * the sprite and flies a copy of the word between the row and the new-words book button, updating
 * that button's count when the flight ends. newWords must be assigned before SetNewWordImage or
 * any click.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SymbolWordItemButton : MonoBehaviour {

    public GameManager gameManager;   

    /// <summary>
    /// Handed unchanged to the detail panel when the row is tapped.
    /// </summary>
    public List<string[]> words;
    /// <summary>
    /// Shared list reference: this row adds and removes its word in place, and the detail panel
    /// receives the same reference, so both see the same contents.
    /// </summary>
    public List<string> newWords;

    public GameObject orderText;
    public GameObject wordText;
    public GameObject frequentText;
    public GameObject newWordsAddButton;
    public GameObject dictButton;
    /// <summary>
    /// Template that is cloned for each fly animation; every clone is destroyed when its tweens
    /// finish.
    /// </summary>
    public GameObject animatingWordText;

    public int order;
    public int frequent;
    public string word;
    public string symbol;

    /// <summary>
    /// Set by SetNewWordImage and flipped by OnNewWordAddClick; it, not a fresh list lookup,
    /// decides whether the next add click removes or adds.
    /// </summary>
    bool isNewWord;

    // Use this for initialization
    void Start () {
        gameObject.GetComponent<Button>().onClick.AddListener(() => {
            OnClick(gameObject);
        });

        // The button size comes from the row's rect height at the time Start runs.
        SetNewWordsAddButton();

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetTexts() {
        orderText.GetComponent<Text>().text = order.ToString();
        Common.SetFontSizeByPixel(orderText, 43);
        wordText.GetComponent<Text>().text = word;
        Common.SetFontSizeByPixel(wordText, 43);
        
        // Only the exact value 1 shows the marker, but its font size is set either way.
        if (frequent == 1) {
            frequentText.SetActive(true);
        } else {
            frequentText.SetActive(false);
        }
        Common.SetFontSizeByPixel(frequentText, 36);
    }

    void SetNewWordsAddButton() {
        float buttonHeight = gameObject.GetComponent<RectTransform>().rect.height;
        // The button is a square whose side is row height / 2.2, e.g. a 110 px row gives a 50 px
        // square.
        float rect_height = buttonHeight / 2.2f;
        float rect_width = rect_height;

        RectTransform rectTransform = newWordsAddButton.GetComponent<RectTransform>();
        //设置rect_width
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect_width);
        //设置rect_height
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect_height);
    }

    public void SetImageColor() {
        // GetInt returns 0 for a missing key, so day mode is the default.
        int nightMode = PlayerPrefs.GetInt("NightMode");
        if (nightMode == 1) {
            gameObject.GetComponent<Image>().color = Common.colorNight;
            orderText.GetComponent<Text>().color = Common.colorTextWhite;
            wordText.GetComponent<Text>().color = Common.colorTextWhite;
            Common.ResetAlpha(newWordsAddButton, 0.5f);
        }else {
            orderText.GetComponent<Text>().color = Common.colorTextBlack;
            wordText.GetComponent<Text>().color = Common.colorTextBlack;
            Common.ResetAlpha(newWordsAddButton, 1);
            // Day mode stripes rows: odd order is white, even is light blue, e.g. order 3 white,
            // order 4 tinted; a negative odd order gives -1 here and is tinted.
            if (order % 2 == 1) {
                gameObject.GetComponent<Image>().color = new Color(1, 1, 1);
            } else {
                gameObject.GetComponent<Image>().color = new Color(228 / 255f, 246 / 255f, 248 / 255f);
            }
        }
        
    }

    public void SetNewWordImage() {        
        // Only the first line of the word is matched against newWords.
        if (newWords.Contains(word.Split('\n')[0])) {
            newWordsAddButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            isNewWord = true;
        } else {
            newWordsAddButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            isNewWord = false;
        }
    }

    void OnClick(GameObject go) {
        gameManager.PlayWordAudio(word.Split('\n')[0], 0, true);

        SymbolWords symbolWords = gameManager.symbolWordsPanel.GetComponent<SymbolWords>();
        
        // While the search image is showing, a tap only hides it and the detail panel is not
        // opened.
        if (symbolWords.isSearchImageShowing) {
            symbolWords.HideSearchLettersImage();
        } else {
            WordDetail wordDetail = gameManager.wordDetailPanel.GetComponent<WordDetail>();

            wordDetail.gameManager = gameManager;

            wordDetail.newWords = newWords;
            wordDetail.isFromSearch = false;

            wordDetail.displayFrom = "SymbolWords";
            wordDetail.words = words;
            wordDetail.word = word.Split('\n')[0];

            wordDetail.PlayInAnimation();
        }
    }



    public void OnNewWordAddClick() {
        string mainWord = word.Split('\n')[0];
        bool isSoundOpen = (PlayerPrefs.GetInt("Sound") == 1) ? true : false;
        gameManager.PlayWordAudio(mainWord, 0, isSoundOpen);
        // The Contains guard on add keeps the word from being listed twice; Remove drops only its
        // first occurrence.
        if (isNewWord == true) {
            isNewWord = false;
            newWords.Remove(mainWord);
            newWordsAddButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            PlayDeselectedWordAnimation();
        } else {
            isNewWord = true;
            if (!newWords.Contains(mainWord)) {
                newWords.Add(mainWord);
            }            
            newWordsAddButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            PlaySelectedWordAnimation();
        }

        // The search image is hidden after both the add and the remove branch.
        SymbolWords symbolWords = gameManager.symbolWordsPanel.GetComponent<SymbolWords>();
        symbolWords.HideSearchLettersImage();
    }

    void PlaySelectedWordAnimation() {
        GameObject animatingGo = Instantiate(animatingWordText);
        animatingGo.GetComponent<Text>().text = word.Split('\n')[0];
        animatingGo.GetComponent<Text>().color = Color.black;
        if (PlayerPrefs.GetInt("NightMode") == 1) {
            animatingGo.GetComponent<Text>().color = Common.colorTextWhite;
        }
        animatingGo.SetActive(true);
        animatingGo.transform.SetParent(gameManager.symbolWordsPanel.GetComponent<RectTransform>());
        animatingGo.transform.position = gameObject.transform.position;
        // The clone is scaled up three times while its font factor is set to 0.5.
        Vector2 ScaleTo = new Vector2(1, 1) * 3;
        animatingGo.transform.localScale = ScaleTo;
        Common.SetFontSize(animatingGo, 0.5f); 

        GameObject newWordButton = gameManager.symbolWordsPanel.GetComponent<SymbolWords>().newWordsBookButton;
        Vector2 moveTo = newWordButton.transform.position;
        // Duration in seconds is the vertical distance as a fraction of screen height, e.g. book
        // button at y 900, row at y 300, screen 1200 gives 0.5 s.
        float duration = (newWordButton.transform.position.y - gameObject.transform.position.y) / Screen.height;
        animatingGo.GetComponent<RectTransform>().DOMove(moveTo, duration).OnComplete(delegate ()
        {
            // The count is written only on arrival, so the label shows newWords.Count as it is at
            // that moment.
            newWordButton.GetComponentInChildren<Text>().text = string.Format("生词本({0})",  newWords.Count);
            // After arriving, the clone shrinks to zero over one second and is then destroyed.
            animatingGo.GetComponent<RectTransform>().DOScale(0, 1).OnComplete(delegate ()
            {
                Destroy(animatingGo);
            });
        });
    }

    /// <summary>
    /// Reverse flight from the book button back to the row; the clone is destroyed on arrival
    /// without shrinking.
    /// </summary>
    void PlayDeselectedWordAnimation() {
        GameObject animatingGo = Instantiate(animatingWordText);
        animatingGo.GetComponent<Text>().text = word.Split('\n')[0];
        animatingGo.GetComponent<Text>().color = Color.black;
        if (PlayerPrefs.GetInt("NightMode") == 1) {
            animatingGo.GetComponent<Text>().color = Common.colorTextWhite;
        }
        animatingGo.SetActive(true);
        animatingGo.transform.SetParent(gameManager.symbolWordsPanel.GetComponent<RectTransform>());
        GameObject newWordButton = gameManager.symbolWordsPanel.GetComponent<SymbolWords>().newWordsBookButton;
        animatingGo.transform.position = newWordButton.transform.position;
        Vector2 ScaleTo = new Vector2(1, 1) * 3;
        animatingGo.transform.localScale = ScaleTo;
        Common.SetFontSize(animatingGo, 0.5f);
        Vector2 moveTo = gameObject.transform.position;
        // Same distance formula as the add flight, so a given row gets the same duration in both
        // directions.
        float duration = (newWordButton.transform.position.y - moveTo.y) / Screen.height;
        animatingGo.GetComponent<RectTransform>().DOMove(moveTo, duration).OnComplete(delegate ()
        {
            newWordButton.GetComponentInChildren<Text>().text = string.Format("生词本({0})", newWords.Count);
            Destroy(animatingGo);
        });

    }

}
