/*
 * Slides a word search panel in and out and resolves a typed word to a local entry or a dictionary
 * web page. When editing ends, it sends a click stat, hides the panel and shows the search button
 * again. Words of two letters or fewer go straight to the Cambridge page. Longer words load
 * entries from a text resource named by their first two letters. The code tries an exact headword
 * match, then a match among other word forms, and otherwise opens the web page.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

public class WordSearchPanel : MonoBehaviour
{
    public GameManager gameManager;

    public GameObject wordInputField;
    public GameObject hideButton;
    /// <summary>
    /// Trimmed, non-empty entries of the loaded resource, rebuilt for each search and emptied on
    /// hide.
    /// </summary>
    List<string> wordDetails = new List<string>(); 
    private string word = string.Empty;
    /// <summary>
    /// Picks runs of ASCII letters out of an entry so that each word form can be compared on its
    /// own.
    /// </summary>
    private Regex regexWord = new Regex("[A-Za-z]+");

    // Use this for initialization
    void Start()
    {
       Common.SetInputFieldFontSize(wordInputField, 0.45f);  
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayInAnimation()
    {
        gameManager.isWordSearchShowing = true;
        gameObject.SetActive(true);
        float panelWidth = gameObject.GetComponent<RectTransform>().rect.width;
        Vector2 buttonPosition = gameManager.wordSearchButton.transform.position;
        // Places the panel one panel width to the left at the button's height, then tweens x to
        // the stored origin over 0.3 seconds.
        Vector2 tmpPosition = new Vector2(-panelWidth, buttonPosition.y);
        gameObject.transform.position = tmpPosition;
        gameObject.GetComponent<RectTransform>().DOMoveX(gameManager.originPositionWordSearchPanel.x, 0.3f);
    }

    public void OnHideClick()
    {
        Common.PlaySoundAudio("button_click");
        gameManager.wordSearchButton.GetComponentInChildren<Text>().DOFade(1f, 0.3f);
        gameManager.isWordSearchShowing = false;
        wordInputField.GetComponent<InputField>().text = string.Empty;
        wordDetails.Clear();
        word = string.Empty;

        float panelWidth = gameObject.GetComponent<RectTransform>().rect.width;
        Vector2 buttonPosition = gameManager.wordSearchButton.transform.position;
        Vector2 tmpPosition = new Vector2(-panelWidth, buttonPosition.y);
        // Slides back to the same off-screen spot used when opening; the panel stays active
        // afterwards.
        gameObject.GetComponent<RectTransform>().DOMove(tmpPosition, 0.3f).OnComplete(delegate
        {
        });
    }
	    /// <summary>
	    /// Deactivates at once with no tween, unlike OnHideClick.
	    /// </summary>
	    private void Hide()
	    {
	        gameObject.SetActive(false);
	        gameManager.isWordSearchShowing = false;
	        gameManager.wordSearchButton.GetComponentInChildren<Text>().DOFade(1f, 0.3f);
	    }


    public void OnWordInputFieldEndEdit()
    {
        word = wordInputField.GetComponent<InputField>().text.Trim();
        if(word == string.Empty) return;

        gameManager.GetComponent<Network>().SubmitClickStatToServer("WordSearch");

        wordInputField.GetComponent<InputField>().text = string.Empty;
        Hide();
        gameManager.wordSearchButton.SetActive(true);
        // This guard also keeps InitWordDetails from taking a two-letter prefix of a one-letter
        // word, which Substring would reject.
        if(word.Length <= 2)//如果长度小于等于2，直接查查词，而不查补丁包。
        {
            string dictUrl = Common.GetDictURL("cambridge", word);
            Common.OpenWebView(dictUrl);
            return;
        }
        // InitWordDetails must run first, since both lookups read the list it fills.
        InitWordDetails();
        string detail = GetWordDetail();
        if(detail != null)
        {
            ShowWordDetail(detail);
            return;
        }
        detail = GetChangedWordDetail();
        if (detail != null)
        {
            ShowWordDetail(detail);
            return;
        }
        else
        {
            string dictUrl = Common.GetDictURL("cambridge", word);
            Common.OpenWebView(dictUrl);
            return;
        }
    }

    private void ShowWordDetail(string detail)
    {
        var wordDetail = gameManager.wordDetailPanel.GetComponent<WordDetail>();
        wordDetail.gameManager = gameManager;
        wordDetail.isFromSearch = true;
        wordDetail.detail = detail;
        wordDetail.displayFrom = gameManager.display;
        // Entries must contain '$'; the headword is everything before its first occurrence.
        wordDetail.word = detail.Substring(0, detail.IndexOf("$"));
        wordDetail.PlayInAnimation();
    }

    private void InitWordDetails()
    {
        wordDetails.Clear();

        // For "Apple" this loads WordDetails/ap; a missing resource leaves the list empty, so both
        // lookups return null.
        var textAsset = (TextAsset)Resources.Load("WordDetails/" + word.Substring(0, 2).ToLower());
        if (textAsset == null) return;
        string text = textAsset.text;
        string[] arrDetails = text.Trim().Split('#');
        for (int i = 0; i < arrDetails.Length; i++)
        {
            string details = arrDetails[i].Trim();
            if (details.Length == 0) continue;
            wordDetails.Add(details);
        }
    }

    private string GetWordDetail()
    {
        for (int i = 0; i < wordDetails.Count; i++)
        {
            string details = wordDetails[i].Trim();

            string wordStr = details.Substring(0, details.IndexOf("$"));
            if (wordStr == word)
            {
                return details;
            }
        }

        return null;
    }

    //检索单词变化形式能否打开详情页
    private string GetChangedWordDetail()
    {
        for (int i = 0; i < wordDetails.Count; i++)
        {
            string details = wordDetails[i].Trim();
            int chineseMeaningIndex = details.IndexOf("中文释义");
            // An entry without the marker ends the search with null instead of moving on to later
            // entries.
            if (chineseMeaningIndex < 0) return null;
            // Only the text before the meaning marker is scanned, so an entry starting "go$ went
            // gone" matches a search for "went", case-sensitively.
            string suffix = details.Substring(0, chineseMeaningIndex);
            MatchCollection matches = regexWord.Matches(suffix);
            for (int j = 0; j < matches.Count; ++j)
            {
                if (matches[j].Value == word)
                {
                    return details;
                }
            }
        }
        return null;
    }
}
