/*
 * One word row on the listening exam screen. The word string may hold several lines, and only its
 * first line is used as the headword for audio, the new-word list, word detail and dictionary
 * lookup. Tapping the row plays the headword and opens the word detail panel with the shared words
 * and newWords lists. The add button toggles the headword in newWords and flies a copy of the text
 * to or from the new-words book button, whose label then shows the list's count. Both taps are
 * used up closing the exam screen's search image when it is showing, though the row tap still
 * plays the word first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ListeningExamWordItemButton : MonoBehaviour
{
    public GameManager gameManager;
    /// <summary>
    /// newWords is the same list instance handed to WordDetail, so changes made here are seen
    /// there.
    /// </summary>
    public List<string[]> words;
    public List<string> newWords;

    public GameObject orderText;
    public GameObject wordText;
    public GameObject newWordsAddButton;
    public GameObject dictButton;
    public GameObject animatingWordText;

    public int order;
    public string word;
    public string selectedDict;
    /// <summary>
    /// This flag decides which way OnNewWordAddClick toggles. It starts false and is synced with
    /// newWords by SetNewWordImage.
    /// </summary>
    private bool isNewWord;

    // Start is called before the first frame update
    void Start()
    {
        transform.gameObject.GetComponent<Button>().onClick.AddListener(() => { this.OnClick(this.gameObject); });
        this.SetNewWordsAddButton();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetTexts() {
        orderText.GetComponent<Text>().text = order.ToString();
        Common.SetFontSizeByPixel(orderText, 40);

        wordText.GetComponent<Text>().text = word;
        Common.SetFontSizeByPixel(wordText, 40);
    }

    private void SetNewWordsAddButton() {
        float controlHeight = gameObject.GetComponent<RectTransform>().rect.height;
        // The add button is a square half the row height, so an 80-unit row gets a 40 by 40
        // button.
        float imageHeight = controlHeight / 2;
        float imageWidth = imageHeight;

        var addImageRectTransform = newWordsAddButton.GetComponent<RectTransform>();
        addImageRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, imageWidth);
        addImageRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, imageHeight);
    }

    public void SetImageColor() {
        var nightMode = PlayerPrefs.GetInt("NightMode");
        // Night mode applies only when the stored NightMode value is exactly 1. It gives every row
        // the same background and dims the add button to half alpha.
        if (nightMode == 1) {
            gameObject.GetComponent<Image>().color = Common.colorNight;
            this.orderText.GetComponent<Text>().color = Common.colorTextWhite;
            this.wordText.GetComponent<Text>().color = Common.colorTextWhite;
            Common.ResetAlpha(this.newWordsAddButton, 0.5f);
        } else {
            this.orderText.GetComponent<Text>().color = Common.colorTextBlack;
            this.wordText.GetComponent<Text>().color = Common.colorTextBlack;
            Common.ResetAlpha(this.newWordsAddButton, 1f);
            // In day mode, odd order numbers get white and even ones a pale tint, so the stripe
            // follows the displayed number.
            if (order % 2 == 1) {
                gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f);
            } else {
                gameObject.GetComponent<Image>().color = new Color(228.0f / 255.0f, 246.0f / 255.0f, 248.0f / 255.0f);
            }
        }
    }

    public void SetNewWordImage() {
        // A word string of several lines is matched on its first line only.
        if (this.newWords.Contains(this.word.Split('\n')[0])) {
            this.newWordsAddButton.GetComponent<Image>().sprite = (Sprite)Resources.Load("newword", typeof(Sprite));
            this.isNewWord = true;
        } else {
            this.newWordsAddButton.GetComponent<Image>().sprite = (Sprite)Resources.Load("newword1", typeof(Sprite));
            this.isNewWord = false;
        }
    }

    public void ResetDict(String dict) {
        this.selectedDict = dict;
        // The sprite resource name is "dict" followed by the dictionary key.
        this.dictButton.GetComponent<Image>().sprite = (Sprite)Resources.Load("dict" + dict, typeof(Sprite));
    }

    void OnClick(GameObject go) {
        // Audio plays before the search-image check, so a tap that only closes the search image
        // still sounds the word.
        this.gameManager.PlayWordAudio(this.word.Split('\n')[0], 0f, true);

        var script = this.gameManager.listeningExamPanel.GetComponent<ListeningExam>();
        if (script.isSearchImageShowing) {
            script.HideSearchLettersImage();
            return;
        }

        var wordDetail = this.gameManager.wordDetailPanel.GetComponent<WordDetail>();
        wordDetail.gameManager = this.gameManager;
        wordDetail.isFromSearch = false;
        wordDetail.displayFrom = "ListeningExam";
        wordDetail.words = this.words;
        wordDetail.newWords = this.newWords;
        wordDetail.word = this.word.Split('\n')[0];
        wordDetail.PlayInAnimation();
    }

    public void OnNewWordAddClick() {
        var script = this.gameManager.listeningExamPanel.GetComponent<ListeningExam>();
        if (script.isSearchImageShowing) {
            script.HideSearchLettersImage();
            return;
        }

        // 根据声音设置决定是否发音
        var wordStr = this.word.Split('\n')[0];
        // The third argument here is the Sound setting, not the fixed true used in OnClick.
        var isSound = PlayerPrefs.GetInt("Sound") == 1;
        this.gameManager.PlayWordAudio(wordStr, 0f, isSound);

        // Removing relies on the flag. Adding checks Contains, so the list holds the headword at
        // most once even if the flag was out of step.
        if (isNewWord) {
            isNewWord = false;
            newWords.Remove(wordStr);
            newWordsAddButton.GetComponent<Image>().sprite = (Sprite)Resources.Load("newword1", typeof(Sprite));
            this.PlayDeselectedWordAnimation();
        } else {
            isNewWord = true;
            if (!newWords.Contains(wordStr)) {
                newWords.Add(wordStr);
            }
            newWordsAddButton.GetComponent<Image>().sprite = (Sprite)Resources.Load("newword", typeof(Sprite));
            this.PlaySelectedWordAnimation();
        }
    }

    private void PlaySelectedWordAnimation() {
        var obj = Instantiate(this.animatingWordText);
        obj.GetComponent<Text>().text = this.word.Split('\n')[0];
        obj.GetComponent<Text>().color = Color.black;
        if (PlayerPrefs.GetInt("NightMode") == 1) {
            obj.GetComponent<Text>().color = Common.colorTextWhite;
        }
        obj.SetActive(true);
        obj.transform.SetParent(this.gameManager.listeningExamPanel.GetComponent<RectTransform>());
        obj.transform.position = gameObject.transform.position;
        var localScale = new Vector2(1f, 1f) * 3;
        obj.transform.localScale = localScale;
        Common.SetFontSize(obj, 0.5f);

        var wordsBookButton = this.gameManager.listeningExamPanel.GetComponent<ListeningExam>().newWordsBookButton;
        var newPos = (Vector2)wordsBookButton.transform.position;
        // Flight time is the vertical distance divided by screen height. With the book button at
        // y=1800, the row at 600 and a 2400-pixel screen, the copy travels for 0.5 seconds.
        var time = (wordsBookButton.transform.position.y - gameObject.transform.position.y) / Screen.height;

        obj.GetComponent<RectTransform>().DOMove(newPos, time).OnComplete(() => {
            // The count label is updated only on arrival, after the list has already changed. The
            // copy then shrinks to nothing over one second and is destroyed.
            wordsBookButton.GetComponentInChildren<Text>().text = String.Format("生词本({0})", newWords.Count);
            obj.GetComponent<RectTransform>().DOScale(0f, 1f).OnComplete(() => {
                Destroy(obj);
            });
        });
    }
    private void PlayDeselectedWordAnimation() {
        var obj = Instantiate(this.animatingWordText);
        obj.GetComponent<Text>().text = this.word.Split('\n')[0];
        obj.GetComponent<Text>().color = Color.black;
        if (PlayerPrefs.GetInt("NightMode") == 1) {
            obj.GetComponent<Text>().color = Common.colorTextWhite;
        }
        obj.SetActive(true);
        obj.transform.SetParent(this.gameManager.listeningExamPanel.GetComponent<RectTransform>());

        var wordsBookButton = this.gameManager.listeningExamPanel.GetComponent<ListeningExam>().newWordsBookButton;
        // The reverse flight starts at the book button and ends at this row, with the same
        // distance-based timing.
        obj.transform.position = wordsBookButton.transform.position;
        var localScale = new Vector2(1f, 1f) * 3;
        obj.transform.localScale = localScale;
        Common.SetFontSize(obj, 0.5f);

        var startPos = (Vector2)gameObject.transform.position;
        var time = (wordsBookButton.transform.position.y - startPos.y) / Screen.height;

        obj.GetComponent<RectTransform>().DOMove(startPos, time).OnComplete(() => {
            // Unlike the add animation, the copy is destroyed as soon as it lands, with no shrink.
            wordsBookButton.GetComponentInChildren<Text>().text = String.Format("生词本({0})", newWords.Count);
            Destroy(obj);
        });
    }

    public void OnDictClick() {
        // Common.GetDictURL builds the address from the chosen dictionary key and the headword.
        String url = Common.GetDictURL(this.selectedDict, this.word.Split('\n')[0]);
        Common.OpenWebView(url);
    }
}
