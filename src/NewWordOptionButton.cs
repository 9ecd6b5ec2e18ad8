/*
 * Renders one list row holding a word, its order number and translation, and lets the user toggle
 * that word in or out of the newWords list. SetTexts or SetTexts1 must run after order, word,
 * translation, newWords and newWordsSelect are assigned, because they read those fields to set the
 * row's starting colours and selected flag. A click passes through OnClick, which asks the
 * NewWordsAdd panel whether clicks are allowed and may play the word's audio. SwitchSelect then
 * swaps colours and sprites, edits newWords, and flies a copy of the word between this row and the
 * panel's newWordsButton, whose label shows the new count once the tween ends.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class NewWordOptionButton : MonoBehaviour
{
    public GameManager gameManager;
    public List<string[]> words;
    public string word;
    public string phogogram;
    public string translation;
    public int order;
    /// <summary>
    /// Mirrors whether word is in newWords; SwitchSelect flips on this flag alone and does not
    /// check the list again.
    /// </summary>
    public bool selected;
    public GameObject orderText;
    public GameObject wordText;
    public GameObject animatingWord;
    public GameObject detailButton;
    public List<string> newWords;
    public string newWordsSelect;
    /// <summary>
    /// The two colours trade places: an unselected row uses colorText on its text and colorImage on
    /// its background, and a selected row uses them the other way round.
    /// </summary>
    Color colorText = new Color(70f/255f, 129f/255f, 248f/255f, 1);
    Color colorImage = new Color(243f / 255f, 241 / 255f, 247f / 255f, 1);
    // Start is called before the first frame update
    void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(delegate {
            OnClick(this.gameObject);
        });
        // SetDetailButtonSize reads gameManager.scene, so gameManager must be assigned before
        // Start runs.
        SetDetailButtonSize();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetTexts() {
        orderText.GetComponent<Text>().text = order.ToString();
        Common.SetFontSizeByPixel(orderText, 45);
        wordText.GetComponent<Text>().text = word + " " + translation;
        Common.SetFontSizeByPixel(wordText, 45);
        
        // A word that is already in newWords, for example one picked earlier, starts out selected
        // with the inverted colours and the detail1 sprite.
        if (newWords.Contains(word))
        {
            orderText.GetComponent<Text>().color = colorImage;
            wordText.GetComponent<Text>().color = colorImage;
            gameObject.GetComponent<Image>().color = colorText;
            detailButton.GetComponent<Image>().sprite = Resources.Load("detail1", typeof(Sprite)) as Sprite;
            selected = true;
        }
        else
        {
            orderText.GetComponent<Text>().color = colorText;
            wordText.GetComponent<Text>().color = colorText;
            gameObject.GetComponent<Image>().color = colorImage;
            detailButton.GetComponent<Image>().sprite = Resources.Load("detail", typeof(Sprite)) as Sprite;
            selected = false;
        }

    }

    public void SetTexts1()
    {
        // SetTexts1 does the same work as SetTexts, except that in Phrase mode the translation
        // goes on its own line.
        string seperator = newWordsSelect == "Phrase"?"\n":" ";
        orderText.GetComponent<Text>().text = order.ToString();
        Common.SetFontSizeByPixel(orderText, 45);
        wordText.GetComponent<Text>().text = word + seperator + translation;
        Common.SetFontSizeByPixel(wordText, 45);

        if (newWords.Contains(word))
        {
            orderText.GetComponent<Text>().color = colorImage;
            wordText.GetComponent<Text>().color = colorImage;
            gameObject.GetComponent<Image>().color = colorText;
            detailButton.GetComponent<Image>().sprite = Resources.Load("detail1", typeof(Sprite)) as Sprite;
            selected = true;
        }
        else
        {
            orderText.GetComponent<Text>().color = colorText;
            wordText.GetComponent<Text>().color = colorText;
            gameObject.GetComponent<Image>().color = colorImage;
            detailButton.GetComponent<Image>().sprite = Resources.Load("detail", typeof(Sprite)) as Sprite;
            selected = false;
        }

    }

    private void SetDetailButtonSize()
    {
        // In Phrase and Oral scenes the detail button is hidden, and the method returns before any
        // sizing.
        if (gameManager.scene.Contains("Phrase") || gameManager.scene.Contains("Oral"))
        {
            detailButton.SetActive(false);
            return;
        }
        else {
            detailButton.SetActive(true);
        }
        // The detail button becomes a square 53% of the row's height; a 100-unit row gives a 53×53
        // button.
        float height = gameObject.GetComponent<RectTransform>().rect.height * 0.53f;
        float width = height;
        RectTransform rect = detailButton.GetComponent<RectTransform>();
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    public void OnDetailClick() {
        // The panel receives the same newWords and words references, so any change it makes to
        // newWords is seen by this row.
        WordDetail wordDetailPanel = gameManager.wordDetailPanel.GetComponent<WordDetail>();
        wordDetailPanel.gameManager = gameManager;
        wordDetailPanel.isFromSearch = false;
        wordDetailPanel.newWords = newWords;
        wordDetailPanel.displayFrom = "NewWordsAdd";
        wordDetailPanel.words = words;
        wordDetailPanel.word = word;
        wordDetailPanel.PlayInAnimation();
    }

    public void OnClick(GameObject go) {
        // If the NewWordsAdd panel reports the click as invalid, nothing happens: no audio plays,
        // no state changes and no animation runs.
        if (!gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>().IsClickValid()) return;
        // Audio plays only in Word, Listening and Symbol modes; Phrase and Oral toggle silently.
        if (newWordsSelect == "Word" || newWordsSelect == "Listening" || newWordsSelect == "Symbol") gameManager.PlayWordAudio(word, 0f, true);
        SwitchSelect();
    }

    public void SwitchSelect() {
        if (selected)
        {
            selected = false;
            orderText.GetComponent<Text>().color = colorText;
            wordText.GetComponent<Text>().color = colorText;
            gameObject.GetComponent<Image>().color = colorImage;
            detailButton.GetComponent<Image>().sprite = Resources.Load("detail", typeof(Sprite)) as Sprite;
            // The count shown after the animation comes from newWords.Count, so the list must
            // change before the animation starts.
            newWords.Remove(word);
            PlayDeselectedWordAnimation();
        }
        else
        {
            selected = true;
            orderText.GetComponent<Text>().color = colorImage;
            wordText.GetComponent<Text>().color = colorImage;
            gameObject.GetComponent<Image>().color = colorText;
            detailButton.GetComponent<Image>().sprite = Resources.Load("detail1", typeof(Sprite)) as Sprite;
            // The Contains guard stops a word from being added twice, which would inflate the
            // count and leave one copy behind after a later Remove.
            if (!newWords.Contains(word)) newWords.Add(word);
            PlaySelectedWordAnimation();
        }
    }

    private void PlaySelectedWordAnimation() {
        GameObject go = GameObject.Instantiate(animatingWord);
        go.GetComponent<Text>().text = word;
        go.GetComponent<Text>().color = colorText;
        go.SetActive(true);
        // The clone is parented to the NewWordsAdd panel rather than to this row, so it can travel
        // across the whole panel.
        go.transform.SetParent(gameManager.newWordsAddPanel.GetComponent<RectTransform>());
        go.transform.position = gameObject.transform.position;
        Vector2 scale = new Vector2(2.0f, 2.0f);
        go.transform.localScale = scale;
        Common.SetFontSize(go, 0.8f);
        GameObject newWordsButton = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>().newWordsButton;
        Vector2 pos = newWordsButton.transform.position;
        // The flight time scales with vertical distance as a share of screen height: a 600-pixel
        // drop on a 1200-pixel screen gives 600 × 1.5 / 1200 = 0.75 s.
        float duration = (gameObject.transform.position.y - pos.y) * 1.5f / Screen.height;
        go.GetComponent<RectTransform>().DOMove(pos, duration).OnComplete(delegate {
            // The label is rebuilt only after the flight ends, using the mode name and the current
            // list size.
            newWordsButton.GetComponentInChildren<Text>().text = string.Format("{0}本({1})", GetNewWordSelectName(), newWords.Count);
            go.GetComponent<RectTransform>().DOScale(0, 0.5f).OnComplete(delegate {
                GameObject.Destroy(go);
            });
        });
    }

    private string GetNewWordSelectName() {
        // Oral mode uses its own label, and every other mode shares the second one.
        return newWordsSelect == "Oral" ? "生句" : "生词";
    }

    private void PlayDeselectedWordAnimation()
    {
        GameObject go = GameObject.Instantiate(animatingWord);
        go.GetComponent<Text>().text = word;
        go.GetComponent<Text>().color = colorText;
        go.SetActive(true);
        go.transform.SetParent(gameManager.newWordsAddPanel.GetComponent<RectTransform>());
        GameObject newWordsButton = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>().newWordsButton;
        go.transform.position = newWordsButton.transform.position;
        Vector2 scale = new Vector2(2.0f, 2.0f);
        go.transform.localScale = scale;
        Common.SetFontSize(go, 0.8f);
        Vector2 pos = gameObject.transform.position;
        // The return flight uses a factor of 2, so 600 pixels on a 1200-pixel screen takes 1 s.
        // The clone is destroyed without the scale-out used when selecting.
        float duration = (pos.y - newWordsButton.transform.position.y) * 2f / Screen.height;
        go.GetComponent<RectTransform>().DOMove(pos, duration).OnComplete(delegate {
            newWordsButton.GetComponentInChildren<Text>().text = string.Format("{0}本({1})", GetNewWordSelectName(), newWords.Count);
            GameObject.Destroy(go);
        });
    }
}
