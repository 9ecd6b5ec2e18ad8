/*
 * Drives one row in a list of passed phrases for a given Mode. The label shows the phrase, its
 * translation and a formatted example sentence, optionally with the phrase in a highlight colour.
 * The row toggles the phrase's membership in the newPhrases list it holds and caches that state in
 * isNewWord, which SetNewWordImage should set first. Note state is read from PlayerPrefs under a
 * key built from the mode index and the phrase. Toggling animates a copy of wordText between the
 * row and the word pass panel's add button and updates that panel's count label on arrival, while
 * the dictionary button opens a web view for the selected dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PassedPhrase : MonoBehaviour
{
    public GameManager gameManager;
    public Mode mode;
    public string word;
    /// <summary>
    /// The new-phrase list this row edits in place; the count shown in the pass panel is read from
    /// it.
    /// </summary>
    public List<string> newPhrases;
    public GameObject passedWordPanel;
    public GameObject dictButton;

    /// <summary>
    /// Cached membership that picks the branch in OnNewWordAddClick; it stays false until
    /// SetNewWordImage runs.
    /// </summary>
    private bool isNewWord;
    private bool isNoted;
    public GameObject newWordAddButton;
    public GameObject noteButton;
    private Color colorText = new Color(184f / 255f, 92f / 255f, 125f / 255f);
    public GameObject wordText;
    
    /// <summary>
    /// Dictionary id used both in the sprite name loaded by ResetDict and in the URL built by
    /// OnDictClick.
    /// </summary>
    public string selectedDict;
    public int index;
    
    

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Layout is recomputed every frame, so the buttons follow any change in row height.
        SetControlsSize();
    }

    /// <summary>
    /// Buttons are squares with a side of height / 3.6 and equal vertical gaps. For a 180-high row
    /// the side is 50 and delta is (180 − 100) / 3 ≈ 26.7, which puts the new-word button at
    /// 26.7–76.7 from the top and the note button at 103.3–153.3, leaving 26.7 below. Both sit a
    /// fifth of the side (10) from the right edge.
    /// </summary>
    public void SetControlsSize()
    {
        float height = gameObject.GetComponent<RectTransform>().rect.height;
        float buttonHeight = height / 3.6f;
        float buttonWidth = buttonHeight;
        float delta = (height - buttonHeight * 2) / 3;

        RectTransform rt;
        rt = newWordAddButton.GetComponent<RectTransform>();
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, buttonHeight / 5, buttonWidth);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, delta, buttonHeight);

        rt = noteButton.GetComponent<RectTransform>();
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, buttonHeight / 5, buttonWidth);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, delta * 2 + buttonHeight, buttonHeight);

        // The dictionary button is 80% of that size (40 in the example), inset from the left edge
        // instead, and top-aligned with the note button.
        rt = dictButton.GetComponent<RectTransform>();
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth * 0.8f);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight * 0.8f);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, buttonHeight / 5, buttonWidth * 0.8f);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, delta * 2 + buttonHeight, buttonHeight * 0.8f);
    }

    public void SetButtonText(bool mark)
    {
        string buttonText = this.GetButtonText(mark);

        gameObject.GetComponentInChildren<Text>().text = buttonText;
        Common.SetFontSizeByPixel(gameObject, 50);
    }

    private string GetButtonText(bool mark)
    {
        string translation = mode.GetTranslation(word);
        string setence = mode.GetSentenceText(word);
        // Each non-overlapping pair of newlines is collapsed into one, so text split by two
        // newlines ends up split by one, while a run of three newlines becomes two.
        setence = mode.GetFormattedSentence(setence, word).Replace("\n\n", "\n");
        string buttonText;
        // The rich-text colour tag wraps only the phrase; the translation follows after two spaces
        // and the sentence goes on the next line.
        if (mark)
        {
            buttonText = string.Format("<color=#e93c59ff>{0}</color>  {1}\n{2}", word, translation, setence);
        }
        else
        {
            buttonText = string.Format("{0}  {1}\n{2}", word, translation, setence);
        }
        return buttonText;
    }


    public void SetImageColor()
    {
        // Odd and even indexes get different fills so neighbouring rows alternate.
        if (index % 2 == 1)
        {
            gameObject.GetComponent<Image>().color = new Color(1.0039216f, 0.98039216f, 0.98039216f);
        }
        else
        {
            gameObject.GetComponent<Image>().color = new Color(255f / 255f, 245f / 255f, 245f / 255f);
        }
    }

    public void SetNewWordImage()
    {
        if (newPhrases.Contains(word))
        {
            newWordAddButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            isNewWord = true;
        }
        else
        {
            newWordAddButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            isNewWord = false;
        }
    }

    public void SetNoteImage()
    {
        // The key joins the mode index and the phrase with no separator. A missing key reads as
        // empty, which counts as no note, just like Common.NORECORD.
        string note = PlayerPrefs.GetString("PhraseNote" + mode.modeIndex + word);
        if (note != string.Empty && note != Common.NORECORD)
        {
            noteButton.GetComponent<Image>().sprite = Resources.Load("note", typeof(Sprite)) as Sprite;
            isNoted = true;
        }
        else
        {
            noteButton.GetComponent<Image>().sprite = Resources.Load("note1", typeof(Sprite)) as Sprite;
            isNoted = false;
        }
    }

    public void OnNewWordAddClick()
    {
        // The click is reported first, whichever way the toggle goes.
        gameManager.GetComponent<Network>().SubmitClickStatToServer("WordPass_NewWordsAdd");
        if (isNewWord == true)
        {
            isNewWord = false;
            // The list changes before the animation starts, so the count written when the
            // animation lands already reflects the removal.
            newPhrases.Remove(word);
            newWordAddButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            PlayDeselectedWordAnimation();
        }
        else
        {
            isNewWord = true;
            // Keeps the list free of duplicates if isNewWord was out of step with it.
            if (!newPhrases.Contains(word))
                newPhrases.Add(word);
            newWordAddButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            PlaySelectedWordAnimation();
        }
    }

    public void OnNoteClick()
    {
        string translation = mode.GetTranslation(word);
        // Points the shared note panel at this phrase and its Mode, with displayFrom taken from
        // the mode, then opens it.
        Note note = gameManager.notePanel.GetComponent<Note>();
        note.gameManager = gameManager;
        note.isFromSearch = false;
        note.mode = mode;
        note.option = word;
        note.noteType = "Phrase";
        note.displayFrom = mode.display;
        note.PlayInAnimation();
    }

    private void PlaySelectedWordAnimation()
    {
        // The copy starts at the row, is tripled in scale and flies to the word pass panel's add
        // button.
        GameObject copyWord = Instantiate(wordText);
        copyWord.GetComponent<Text>().text = word;
        copyWord.GetComponent<Text>().color = colorText;
        copyWord.SetActive(true);
        copyWord.transform.SetParent(gameManager.wordPassPanel.GetComponent<RectTransform>());
        copyWord.transform.position = gameObject.transform.position;        
        Vector2 vector = new Vector2(1, 1) * 3;
        copyWord.transform.localScale = vector;
        Common.SetFontSize(copyWord, 0.5f);
        GameObject addButton = gameManager.wordPassPanel.GetComponent<WordPass>().newWordsAddButton;
        Vector2 endPos = addButton.transform.position;
        // Duration is the vertical distance times 1.5 over screen height, so 600 px on a 1200-high
        // screen gives 0.75 s.
        float dt = (gameObject.transform.position.y - endPos.y) * 1.5f / Screen.height;
        copyWord.GetComponent<RectTransform>().DOMove(endPos, dt).OnComplete(()=> {
            // On arrival the count label is refreshed from newPhrases, then the copy shrinks to
            // zero over 0.5 s and is destroyed.
            gameManager.wordPassPanel.GetComponent<WordPass>().newWordsCountText.GetComponent<Text>().text = newPhrases.Count.ToString();
            copyWord.GetComponent<RectTransform>().DOScale(0, 0.5f).OnComplete(() => {
                Destroy(copyWord);
            });
        });        
    }

    private void PlayDeselectedWordAnimation()
    {
        // Reverse path from the add button to the row with a factor of 2, so the same 600 px on a
        // 1200-high screen takes 1 s; the copy is destroyed on arrival without shrinking.
        GameObject copyWord = Instantiate(wordText);
        copyWord.GetComponent<Text>().text = word;
        copyWord.GetComponent<Text>().color = colorText;
        copyWord.SetActive(true);
        copyWord.transform.SetParent(gameManager.wordPassPanel.GetComponent<RectTransform>());
        GameObject addButton = gameManager.wordPassPanel.GetComponent<WordPass>().newWordsAddButton;
        copyWord.transform.position = addButton.transform.position;
        Vector2 vector = new Vector2(1, 1) * 3;
        copyWord.transform.localScale = vector;
        Common.SetFontSize(copyWord, 0.5f);
        Vector2 endPos = gameObject.transform.position;
        float dt = (endPos.y - addButton.transform.position.y) * 2 / Screen.height;
        copyWord.GetComponent<RectTransform>().DOMove(endPos, dt).OnComplete(() => {
            gameManager.wordPassPanel.GetComponent<WordPass>().newWordsCountText.GetComponent<Text>().text = newPhrases.Count.ToString();
            Destroy(copyWord);
        });
    }

    public void OnDictClick()
    {
        gameManager.GetComponent<Network>().SubmitClickStatToServer("WordPass_Dict");

        // The URL is built from the current selectedDict and the phrase, after the click has been
        // reported.
        string url = Common.GetDictURL(selectedDict, word);
        Common.OpenWebView(url);
    }


    public void ResetDict(string dict)
    {
        selectedDict = dict;
        // The sprite name is "dict" followed by the id, so each dictionary id is paired with a
        // sprite of that name under Resources.
        dictButton.GetComponent<Image>().sprite = Resources.Load("dict" + dict, typeof(Sprite)) as Sprite;
    }


}
