/*
 * Drives one row in a list of passed oral entries. The row shows the English text with its
 * translation, tints itself by its index and reflects two per-entry states in its buttons. The
 * new-oral state lives in the Oral panel's newOrals list and is cached in isNewOral by
 * SetNewOralImage, which should run before the toggle so the flag matches the list. The note state
 * is a PlayerPrefs string keyed by the entry's position in oralEnglishs. Toggling animates a copy
 * of wordText between this row and the pass panel's add button, and the panel's count label is
 * refreshed only when that animation lands.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PassedOral : MonoBehaviour
{
    public GameManager gameManager;
    public string english;
    public GameObject newOralAddButton;
    public GameObject noteButton;
    /// <summary>
    /// Tint of the flying word copies made by both animations, with channels given as 0–255 values
    /// divided by 255.
    /// </summary>
    private Color colorText = new Color(184f / 255f, 92f / 255f, 125f / 255f);
    public GameObject wordText;
    
    /// <summary>
    /// Cached new-oral state that picks the branch in OnNewOralAddClick; it stays false until
    /// SetNewOralImage runs.
    /// </summary>
    private bool isNewOral;
    private bool isNoted;

    /// <summary>
    /// Row position in the list; only its parity is used, by SetImageColor.
    /// </summary>
    public int index;

    public Oral oral;

    // Start is called before the first frame update
    void Start()
    {
        SetControlsSize();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Makes both buttons squares with a side of one third of the row height and stacks them on the
    /// right, a fifth of that side in from the edge. For a 180-high row the side is 60 and delta is
    /// (180 − 120) / 3.6 ≈ 16.7, so the new-oral button spans 16.7–76.7 from the top and the note
    /// button 93.3–153.3. This runs only from Start, so later height changes are not followed.
    /// </summary>
    public void SetControlsSize()
    {
        float height = gameObject.GetComponent<RectTransform>().rect.height;
        float buttonHeight = height / 3;
        float buttonWidth = buttonHeight;
        float delta = (height - buttonHeight * 2) / 3.6f;

        RectTransform rt;
        rt = newOralAddButton.GetComponent<RectTransform>();
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, buttonHeight / 5, buttonWidth);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, delta, buttonHeight);

        rt = noteButton.GetComponent<RectTransform>();
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHeight);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, buttonHeight / 5, buttonWidth);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, delta * 2 + buttonHeight, buttonHeight);
    }

    public void SetButtonText()
    {
        string buttonText = this.GetButtonText();

        gameObject.GetComponentInChildren<Text>().text = buttonText;
        Common.SetFontSizeByPixel(gameObject, 50);
    }

    public string GetButtonText()
    {
        string translation = oral.GetTranslation(english);
        // Two-line label: the English text, then whatever GetTranslation returns for it.
        string buttonText = english + "\n" + translation;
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

    public void SetNewOralImage()
    {
        if (gameManager.oralPanel.GetComponent<Oral>().newOrals.Contains(english))
        {
            newOralAddButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            isNewOral = true;
        }
        else
        {
            newOralAddButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            isNewOral = false;
        }        
    }


    public void SetNoteImage()
    {
        // IndexOf yields -1 when english is missing from oralEnglishs, which gives the key
        // OralNote-1. OnNoteClick hands the same index to the note panel as oralIndex.
        int oralId = gameManager.oralPanel.GetComponent<Oral>().oralEnglishs.IndexOf(english);
        string note = PlayerPrefs.GetString("OralNote" + oralId.ToString());
        // An entry counts as noted only if the stored string is neither empty, which is what
        // GetString returns for a missing key, nor Common.NORECORD.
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

    public void OnNoteClick()
    {
        // Reconfigures the shared note panel for this entry before opening it; mode is cleared,
        // and the entry is identified by option and oralIndex.
        Note note = gameManager.notePanel.GetComponent<Note>();
        note.gameManager = gameManager;
        note.isFromSearch = false;
        note.mode = null;
        note.option = this.english;
        note.noteType = "Oral";
        note.displayFrom = "Oral";
        note.oralIndex = gameManager.oralPanel.GetComponent<Oral>().oralEnglishs.IndexOf(english);
        note.PlayInAnimation();
    }

    public void OnNewOralAddClick()
    {
        // The click is reported before the state changes, in both directions.
        gameManager.GetComponent<Network>().SubmitClickStatToServer("OralPass_NewWordsAdd");
        if (isNewOral == true)
        {
            isNewOral = false;
            // The list changes before the animation starts, so the count written when the
            // animation lands already reflects the removal.
            gameManager.oralPanel.GetComponent<Oral>().newOrals.Remove(english);
            newOralAddButton.GetComponent<Image>().sprite = Resources.Load("newword1", typeof(Sprite)) as Sprite;
            PlayDeselectedOralAnimation();
        }
        else
        {
            isNewOral = true;
            // Keeps the list free of duplicates when isNewOral is out of step with it, for example
            // if SetNewOralImage was not called and the list already holds the entry.
            if (!gameManager.oralPanel.GetComponent<Oral>().newOrals.Contains(english))
                gameManager.oralPanel.GetComponent<Oral>().newOrals.Add(english);
            newOralAddButton.GetComponent<Image>().sprite = Resources.Load("newword", typeof(Sprite)) as Sprite;
            PlaySelectedOralAnimation();
        }
    }

    private void PlaySelectedOralAnimation()
    {
        // The clone is parented to the pass panel, placed at this row's world position, enlarged
        // threefold and flown to the add button.
        GameObject copyWord = Instantiate(wordText);
        copyWord.GetComponent<Text>().text = english;
        copyWord.GetComponent<Text>().color = colorText;
        copyWord.SetActive(true);
        copyWord.transform.SetParent(gameManager.oralPassPanel.GetComponent<RectTransform>());
        copyWord.transform.position = gameObject.transform.position;
        Vector2 vector = new Vector2(1, 1) * 3;
        copyWord.transform.localScale = vector;
        Common.SetFontSize(copyWord, 0.5f);
        GameObject addButton = gameManager.oralPassPanel.GetComponent<OralPass>().newOralsAddButton;
        Vector2 endPos = addButton.transform.position;
        // Duration scales with the vertical distance as a fraction of screen height: a row at y
        // 1000 and a button at y 100 on a 1920-high screen give 900 × 1.5 / 1920 ≈ 0.70 s.
        float dt = (gameObject.transform.position.y - endPos.y) * 1.5f / Screen.height;
        copyWord.GetComponent<RectTransform>().DOMove(endPos, dt).OnComplete(() => {
            // On arrival the count updates, then the copy shrinks to zero over half a second and
            // is destroyed.
            gameManager.oralPassPanel.GetComponent<OralPass>().newOralsCountText.GetComponent<Text>().text = gameManager.oralPanel.GetComponent<Oral>().newOrals.Count.ToString();
            copyWord.GetComponent<RectTransform>().DOScale(0, 0.5f).OnComplete(() => {
                Destroy(copyWord);
            });
        });
    }

    private void PlayDeselectedOralAnimation()
    {
        // Mirrors the selected animation, starting at the add button and flying back to the row.
        GameObject copyWord = Instantiate(wordText);
        copyWord.GetComponent<Text>().text = english;
        copyWord.GetComponent<Text>().color = colorText;
        copyWord.SetActive(true);
        copyWord.transform.SetParent(gameManager.oralPassPanel.GetComponent<RectTransform>());

        GameObject addButton = gameManager.oralPassPanel.GetComponent<OralPass>().newOralsAddButton;
        copyWord.transform.position = addButton.transform.position;
        Vector2 vector = new Vector2(1, 1) * 3;
        copyWord.transform.localScale = vector;
        Common.SetFontSize(copyWord, 0.5f);
        Vector2 endPos = gameObject.transform.position;
        // The factor of 2 instead of 1.5 makes the return trip over the same distance take a third
        // longer, and the copy is destroyed on arrival without shrinking.
        float dt = (endPos.y - addButton.transform.position.y) * 2 / Screen.height;
        copyWord.GetComponent<RectTransform>().DOMove(endPos, dt).OnComplete(() => {
            gameManager.oralPassPanel.GetComponent<OralPass>().newOralsCountText.GetComponent<Text>().text = gameManager.oralPanel.GetComponent<Oral>().newOrals.Count.ToString();            
            Destroy(copyWord);
        });
    }
}
