/*
 * Drives one row in the oral sentence list: its number, its sentence text, an alternating
 * background and a toggle that adds or removes the sentence from the Oral panel's newOrals list.
 * The list is keyed by the first line of the sentence text. SetNewWordImage reads the list to set
 * both the button sprite and the local isNewWord flag, and OnNewWordAddClick flips that flag,
 * edits the list and plays a text animation between the row and the MyOrals panel's button, whose
 * count label is refreshed when the move ends.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OralItem : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject orderText;
    public GameObject oralText;
    public GameObject newWordsAddButton;
    public GameObject animatingWordText;

    public int order;
    /// <summary>
    /// Mirrors whether the sentence is in newOrals; it is only in step with the list after
    /// SetNewWordImage has run.
    /// </summary>
    private bool isNewWord;

    public string oral;
    public List<string> newOral;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    public void SetTexts()
    {
        orderText.GetComponent<Text>().text = order.ToString();
        Common.SetFontSizeByPixel(orderText, 40);
        oralText.GetComponent<Text>().text = oral;
        Common.SetFontSizeByPixel(oralText, 40);
    }

    public void SetImageColor()
    {
        // Alternates row colours by order: order 3 gives 3 % 2 == 1 and a white row, order 4 gives
        // the tinted row. In C# a negative odd order gives -1 here, so it would also get the
        // tinted colour.
        if (order % 2 == 1)
            gameObject.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f);
        else
            gameObject.GetComponent<Image>().color = new Color(228.0f / 0xff, 246.0f / 0xff, 248.0f / 0xff);
    }

    public void SetNewWordImage()
    {
        // Only the text before the first newline is used as the key, so "Hello\nworld" is looked
        // up as "Hello"; text without a newline is used whole.
        string selectedWord = oral.Split(new [] {'\n'})[0];
        if (gameManager.oralPanel.GetComponent<Oral>().newOrals.Contains(selectedWord))
        {
            newWordsAddButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            isNewWord = true;
        }
        else
        {
            newWordsAddButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            isNewWord = false;
        }
    }

    public void OnNewWordAddClick()
    {
        string selectedWord = oral.Split(new [] { '\n' })[0];

        // Toggles from the cached flag rather than re-reading the list, so the flag must have been
        // set by SetNewWordImage for the sprite and the list to agree.
        if (isNewWord)
        {
            isNewWord = false;

            gameManager.oralPanel.GetComponent<Oral>().newOrals.Remove(selectedWord);
            newWordsAddButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            PlayDeselectedWordAnimation();
        }
        else
        {
            isNewWord = true;

            // The Contains check keeps the list free of duplicates even if the flag was stale and
            // the sentence was already present.
            if (!gameManager.oralPanel.GetComponent<Oral>().newOrals.Contains(selectedWord))
            {
                gameManager.oralPanel.GetComponent<Oral>().newOrals.Add(selectedWord);
            }
            newWordsAddButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            PlaySelectedWordAnimation();
        }
    }

    /// <summary>
    /// Flies a temporary copy of the sentence's first line from this row to the new-sentence button
    /// on the MyOrals panel. It then updates the button's count and shrinks the copy to zero over
    /// one second before destroying it.
    /// </summary>
    private void PlaySelectedWordAnimation()
    {
        // Initialization
        GameObject textObject = GameObject.Instantiate(animatingWordText);
        string word = oral.Split(new [] { '\n' })[0];
        textObject.GetComponent<Text>().text = word;
        textObject.GetComponent<Text>().color = Color.black;
        textObject.SetActive(true);
        textObject.transform.SetParent(this.gameManager.myOralsPanel.GetComponent<RectTransform>());
        textObject.transform.position = gameObject.transform.position;
        textObject.transform.localScale = new Vector2(1.0f, 1.0f) * 3.0f;
        Common.SetFontSize(textObject, 0.5f);

        // Moves and Scales
        GameObject targetButton = this.gameManager.myOralsPanel.GetComponent<MyOrals>().newWordsAddButton;
        Vector2 targetPosition = targetButton.transform.position;
        // Duration is the vertical gap as a fraction of screen height: a row at y 1500 and a
        // button at y 300 on a 2000-pixel screen gives 0.6 seconds.
        float duration = (gameObject.transform.position.y - targetPosition.y) / Screen.height;
        textObject.GetComponent<RectTransform>().DOMove(targetPosition, duration).OnComplete(() => {
            // The count is read after the move completes, and the sentence was added to the list
            // before the animation started, so the label already includes it.
            targetButton.GetComponentInChildren<Text>().text = string.Format("生句本({0})", this.gameManager.oralPanel.GetComponent<Oral>().newOrals.Count);
            textObject.GetComponent<RectTransform>().DOScale(0.0f, 1.0f).OnComplete(() => {
                GameObject.Destroy(textObject);
            });
        });
    }

    /// <summary>
    /// Reverse of the selected animation: the copy starts at the button and travels to this row,
    /// then is destroyed without scaling, and the label count already excludes the removed
    /// sentence.
    /// </summary>
    private void PlayDeselectedWordAnimation()
    {
        // Initialization
        GameObject textObject = GameObject.Instantiate(animatingWordText);
        string word = oral.Split(new [] { '\n' })[0];
        textObject.GetComponent<Text>().text = word;
        textObject.GetComponent<Text>().color = Color.black;
        textObject.SetActive(true);
        textObject.transform.SetParent(this.gameManager.myOralsPanel.GetComponent<RectTransform>());
        GameObject targetButton = this.gameManager.myOralsPanel.GetComponent<MyOrals>().newWordsAddButton;
        textObject.transform.position = targetButton.transform.position;
        textObject.transform.localScale = new Vector2(1.0f, 1.0f) * 3.0f;
        Common.SetFontSize(textObject, 0.5f);

        // Moves and Scales
        Vector2 targetPosition = gameObject.transform.position;
        // The subtraction is reversed relative to the selected animation, so the same two
        // positions give the same duration.
        float duration = (targetPosition.y - targetButton.transform.position.y) / Screen.height;
        textObject.GetComponent<RectTransform>().DOMove(targetPosition, duration).OnComplete(() => {
            targetButton.GetComponentInChildren<Text>().text = string.Format("生句本({0})", this.gameManager.oralPanel.GetComponent<Oral>().newOrals.Count);
            GameObject.Destroy(textObject);
        });
    }
}
