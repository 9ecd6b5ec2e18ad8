/*
 * Runs a slide-up spelling panel where the player rebuilds the current word from its letters or,
 * by default, from the phonetic symbols of its phonogram. PlayInAnimation slides the panel in, and
 * only when the slide ends does it build one square button per letter or symbol and fade them in.
 * OnRefreshClick and the two switch handlers rebuild the buttons in place, and OnHideClick slides
 * the panel out and then destroys them. The in-order answer sits in word or symbolsOfPhonogram,
 * the scrambled button labels sit in list, and currentIndex is the progress counter the GetCurrent
 * methods read.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class Spell : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject buttonsPanel;
    /// <summary>
    /// Buttons currently on the panel; InstatiateLetterButtons stops creating buttons once this
    /// list's count matches list's, so it must be emptied (ClearLetterButtons) before each rebuild.
    /// </summary>
    public List<GameObject> letterButtons = new List<GameObject>();
    public GameObject letterButton;
    public GameObject wordButton;
    public GameObject hideButton;
    public GameObject refreshButton;
    public GameObject rightImage;
    public GameObject timeText;
    public GameObject switchButton;
    public GameObject countrySwitchButton;
    public string word;
    public string phonogram;
    /// <summary>
    /// Number of letters or symbols already placed; both reset paths set it to 0, and
    /// GetCurrentLetter and GetCurrentSymbol need it below the answer's length.
    /// </summary>
    public int currentIndex;
    public DateTime startTime;
    public DateTime endTime;
    public bool isWord = false;//拼写单词模式（默认拼写音标模式）
    /// <summary>
    /// Symbols of the phonogram in spoken order, kept apart from list so that sorting or shuffling
    /// the buttons never reorders the answer.
    /// </summary>
    public List<string> symbolsOfPhonogram;
    /// <summary>
    /// Labels of the current buttons, in the sorted or random order chosen by the
    /// SpellRandomPosition preference.
    /// </summary>
    public List<string> list;
    public string lastWord = string.Empty;
    /// <summary>
    /// Filled once, on the first GetSymbolSequence call, mapping each symbol to a name built from a
    /// Common.symbolNames entry plus the symbol's position in its group.
    /// </summary>
    public Dictionary<string, string> dictSymbolNames = new Dictionary<string, string>();
    /// <summary>
    /// Shared buffer reused by GetCurrentPartPhongram; it is cleared before each use.
    /// </summary>
    StringBuilder sb = new StringBuilder();
    /// <summary>
    /// Matches one parenthesised run, such as "(x)", with no closing parenthesis inside.
    /// </summary>
    Regex regex = new Regex(@"\([^\)]*\)");
    void Start()
    {
        SetControlSize();
    }

    void Update()
    {

    }

    /// <summary>
    /// Sizes controls from the panel width; for a width of 600 the refresh button gets 60, the
    /// image 252 by 176.4, and the switch button 200 by 100.
    /// </summary>
    void SetControlSize()
    {
        var width = gameObject.GetComponent<RectTransform>().rect.width;
        var interval = width / 10;
        Common.SetControlSize(refreshButton, interval);

        var imageWidth = width * 0.42f;
        var height = imageWidth * 0.7f;//514/364
        interval = width / 6;//按钮大小
        var rect = rightImage.GetComponent<RectTransform>();
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, imageWidth);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

        rect = switchButton.GetComponent<RectTransform>();
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, interval * 2);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, interval);
        // The switch button sits exactly the hide button's height above the bottom edge.
        var wordButtonHeight = hideButton.GetComponent<RectTransform>().rect.height;
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, wordButtonHeight, interval);

        rect = countrySwitchButton.GetComponent<RectTransform>();
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, interval);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, interval);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, interval);
    }

    /// <summary>
    /// The switch button is labelled with the mode it switches to; the accent button is faded out
    /// and disabled in word mode, since accent only affects symbol spelling.
    /// </summary>
    void SetSwitchButtonsText()
    {
        if (isWord)//单词模式
        {
            switchButton.GetComponentInChildren<Text>().text = "音标拼写";
            countrySwitchButton.GetComponentInChildren<Text>().DOFade(0, 0.2f).OnComplete(() =>
                {
                    countrySwitchButton.SetActive(false);
                }
            );
        }
        else//音标模式
        {
            switchButton.GetComponentInChildren<Text>().text = "单词拼写";
            countrySwitchButton.SetActive(true);
            countrySwitchButton.GetComponentInChildren<Text>().DOFade(0.784f, 0.2f);
        }
        Common.SetFontSizeByPixel(switchButton, 58);

        // An EN value of 1 shows the American label and any other value the British one, matching
        // the toggle in OnCountrySwitchClick.
        int country = PlayerPrefs.GetInt("EN");
        string countryName = country == 1 ? "美音" : "英音";
        countrySwitchButton.GetComponentInChildren<Text>().text = countryName;
        Common.SetFontSizeByPixel(countrySwitchButton, 55);
    }

    public void PlayInAnimation()
    {
        gameManager.DarkenBackground(0.1f);
        SetSwitchButtonsText();
        gameObject.SetActive(true);
        rightImage.SetActive(false);
        gameManager.isSpellShowing = true;
        Common.SetFontSizeByPixel(wordButton, 150);
        Common.SetFontSizeByPixel(timeText, 50);
        wordButton.GetComponentInChildren<Text>().text = string.Empty;
        timeText.GetComponent<Text>().text = string.Empty;
        // Both times are reset to DateTime.MinValue for each new attempt.
        startTime = DateTime.MinValue;
        endTime = DateTime.MinValue;
        wordButton.GetComponentInChildren<Text>().color = Common.colorTextBlack;
        currentIndex = 0;
        // The panel starts with its centre half its height below y = 0 and tweens to height / 2,
        // so it rises by its full height over 0.3 seconds.
        var height = gameObject.GetComponent<RectTransform>().rect.height;
        Vector2 position = new Vector2(Screen.width / 2, -height / 2);
        gameObject.transform.position = position;

        // Buttons are created only after the slide finishes, so they are laid out against the
        // panel's final position.
        gameObject.GetComponent<RectTransform>().DOMoveY(height / 2, 0.3f).OnComplete(() =>
            {
                InstatiateLetterButtons();
                PlayButtonsInAnimation();
            }
        );
    }

    /// <summary>
    /// Lays the labels out in square cells, five per row or six when there are more than fifteen; a
    /// single short row is centred, for example three labels in a 500-wide panel give 100-wide
    /// cells starting 100 in.
    /// </summary>
    void InstatiateLetterButtons()
    {
        if (isWord)//单词模式
        {
            list = GetLetterSequence();
        }
        else//音标模式
        {
            list = GetSymbolSequence();
        }

        var buttonCount = 5;
        if (list.Count > 15)
        {
            buttonCount = 6;
        }
        var parentWidth = buttonsPanel.GetComponent<RectTransform>().rect.width;
        var interval = parentWidth / buttonCount;
        //按钮宽高相等
        var height = interval;
        float offsetX = 0;
        if (list.Count < buttonCount)
        {
            offsetX = (parentWidth - interval * list.Count) / 2;//居中效果
        }
        //创建按钮
        for (int row = 0; row <= (list.Count / buttonCount); row++)
        {
            for (int col = 0; col < buttonCount; col++)
            {
                if (letterButtons.Count == list.Count)
                {
                    continue;
                }
                var obj = GameObject.Instantiate(letterButton);
                letterButtons.Add(obj);
                obj.transform.SetParent(buttonsPanel.transform);
                // Buttons start inactive with text and image fully transparent;
                // PlayButtonsInAnimation activates them and fades them in.
                obj.SetActive(false);
                Common.ResetTextAlpha(obj.GetComponentInChildren<Text>(), 0);
                Common.ResetAlpha(obj, 0);

                var script = obj.GetComponent<LetterButton>();
                script.gameManager = gameManager;
                script.valid = true;
                var index = row * buttonCount + col;
                var letter = list[index];
                script.index = index;
                script.letter = letter;
                script.SetText();
                var rect = obj.GetComponent<RectTransform>();
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, interval);
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, offsetX + interval * col, interval);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, height * row, height);
            }
        }
    }

    /// <summary>
    /// Starts each button 0.07 seconds after the one before, fading its text to full opacity and
    /// its background only to 0.1 over 0.5 seconds; the tenth button (index 9) begins at 0.63
    /// seconds.
    /// </summary>
    void PlayButtonsInAnimation()
    {
        var sequence = DOTween.Sequence();
        for (int i = 0; i < letterButtons.Count; i++)
        {
            letterButtons[i].SetActive(true);
            var tweener = letterButtons[i].GetComponentInChildren<Text>().DOFade(1, 0.5f);
            sequence.Insert(i * 0.07f, tweener);
            tweener = letterButtons[i].GetComponent<Image>().DOFade(0.1f, 0.5f);
            sequence.Insert(i * 0.07f, tweener);
        }
    }

    /// <summary>
    /// With SpellRandomPosition at 0 the letters are sorted with the default string comparer, so
    /// "cab" gives a, b, c; otherwise the order follows the index list from
    /// Common.GenerateRandomSequence.
    /// </summary>
    List<string> GetLetterSequence()
    {
        var wordChars = word.ToCharArray();
        var result = new List<string>();
        var isOrderRandom = PlayerPrefs.GetInt("SpellRandomPosition");
        if (isOrderRandom == 0)
        {
            for (int i = 0; i < wordChars.Length; i++)
            {
                result.Add(wordChars[i].ToString());
            }
            result.Sort();
        }
        else
        {
            var randomIndexList = Common.GenerateRandomSequence(wordChars.Length - 1);
            for (int i = 0; i < randomIndexList.Count; i++)
            {
                result.Add(wordChars[randomIndexList[i]].ToString());
            }
        }
        return result;
    }

    /// <summary>
    /// Cuts the phonogram into symbols, treating any pair listed by Common.GetSymbolsLength2 as one
    /// symbol and attaching each stress mark to the symbol after it, then stores the spoken order
    /// and returns a sorted or shuffled copy.
    /// </summary>
    List<string> GetSymbolSequence()
    {
        if (dictSymbolNames.Count == 0)
        {
            List<string[]> listSymbols = new List<string[]>();
            listSymbols.Add(Common.dyys);
            listSymbols.Add(Common.cyys);
            listSymbols.Add(Common.syys);
            listSymbols.Add(Common.qfys);
            listSymbols.Add(Common.zfys);
            listSymbols.Add(Common.qtfys);
            for (int i = 0; i < listSymbols.Count; i++)
            {
                for (int j = 0; j < listSymbols[i].Length; j++)
                {
                    // Each entry may hold several forms separated by '/'; each form loses its
                    // first and last character to become a key, and Dictionary.Add throws if the
                    // same key appears twice.
                    var arr = listSymbols[i][j].Split('/');
                    for (int k = 0; k < arr.Length; k++)
                    {
                        var key = arr[k].Substring(1, arr[k].Length - 2);
                        dictSymbolNames.Add(key, Common.symbolNames[i] + j);
                    }
                }
            }
        }

        var lengthTwoSymbols = Common.GetSymbolsLength2();
        var indices2 = new List<int>();
        var symbolsIndex2 = new Dictionary<int, string>();
        var indices1 = new List<int>();
        var en = PlayerPrefs.GetInt("EN");
        var finalPhonogram = Common.GetFinalPhonogram(phonogram, en);
        var tempFenhaos = regex.Matches(finalPhonogram);
        // Matches are removed from last to first so the stored indices of earlier matches still
        // point at the right characters.
        for (int i = tempFenhaos.Count - 1; i >= 0; i--)//删除括号
        {
            finalPhonogram = finalPhonogram.Remove(tempFenhaos[i].Index, tempFenhaos[i].Value.Length);
        }

        var k2 = 0;
        // First pass: finds where two-character symbols begin, jumping past both characters so
        // overlapping pairs are never counted; stress marks are stepped over and cannot start a
        // pair.
        while (k2 < finalPhonogram.Length)
        {
            var temp = string.Empty;
            temp = finalPhonogram.Substring(k2, 1);
            if (temp == "ˈ" || temp == "ˌ")
            {
                k2 += 1;
                continue;
            }

            if (k2 == finalPhonogram.Length - 1)
            {
                temp = finalPhonogram.Substring(k2, 1);
            }
            else
            {
                temp = finalPhonogram.Substring(k2, 2);
            }

            if (lengthTwoSymbols.Contains(temp))
            {
                indices2.Add(k2);
                indices1.Add(k2);
                symbolsIndex2.Add(k2, temp);
                k2 += 2;
            }
            else
            {
                k2 += 1; ;
            }
        }

        // Second pass: every character not covered by a two-character symbol, stress marks
        // included, becomes a one-character symbol keyed by its position.
        for (int i = 0; i < finalPhonogram.Length; i++)
        {
            var symbol = finalPhonogram.Substring(i, 1);
            if (indices2.Count == 0)
            {
                indices1.Add(i);
                symbolsIndex2.Add(i, symbol);
                continue;
            }
            var isContinue = false;
            for (int j = 0; j < indices2.Count; j++)
            {
                if (i == indices2[j] || i == indices2[j] + 1)//在长度为2的符号中，跳过
                {
                    isContinue = true;
                    break;
                }
            }
            if (isContinue)
            {
                continue;
            }
            indices1.Add(i);
            symbolsIndex2.Add(i, symbol);
        }

        var symbolList = new List<string>();
        // Sorting the start positions restores the spoken order, since two-character symbols were
        // recorded before the single ones.
        indices1.Sort();
        for (int i = 0; i < indices1.Count; i++)
        {
            symbolList.Add(symbolsIndex2[indices1[i]]);
        }
        //重音符号与后一个音标合并
        for (int i = symbolList.Count - 2; i >= 0; i--)
        {
            if (symbolList[i] == "ˈ" || symbolList[i] == "ˌ")
            {
                if (i == symbolList.Count - 1)
                {
                    continue;
                }
                symbolList[i] = symbolList[i] + symbolList[i + 1];
                for (int j = i + 1; j < symbolList.Count - 1; j++)
                {
                    symbolList[j] = symbolList[j + 1];
                }
                symbolList.RemoveAt(symbolList.Count - 1);
            }
        }
        // A separate copy, so the sort or shuffle below leaves the answer in spoken order.
        symbolsOfPhonogram = new List<string>();
        symbolsOfPhonogram.AddRange(symbolList);

        var isOrderRandom = PlayerPrefs.GetInt("SpellRandomPosition");
        if (isOrderRandom == 0)
        {
            symbolList.Sort();
            return symbolList;
        }

        var newSymbolList = new List<string>();
        var randomIndexList = Common.GenerateRandomSequence(symbolList.Count - 1);
        for (int i = 0; i < randomIndexList.Count; i++)
        {
            newSymbolList.Add(symbolList[randomIndexList[i]]);
        }
        return newSymbolList;
    }

    /// <summary>
    /// Returns the first currentIndex letters of word, the part spelled so far.
    /// </summary>
    public string GetCurrentPartWord()
    {
        var str = word.Substring(0, currentIndex);
        return str;
    }

    /// <summary>
    /// Joins the first currentIndex symbols in spoken order, the phonogram spelled so far.
    /// </summary>
    public string GetCurrentPartPhongram()
    {
        sb.Remove(0, sb.Length);
        for (int i = 0; i < currentIndex; i++)
        {
            sb.Append(symbolsOfPhonogram[i]);
        }
        var str = sb.ToString();
        return str;
    }

    public string GetCurrentLetter()
    {
        var str = word[currentIndex].ToString();
        return str;
    }

    public string GetCurrentSymbol()
    {
        var str = symbolsOfPhonogram[currentIndex].ToString();
        return str;
    }

    void ClearLetterButtons()
    {
        for (int i = 0; i < letterButtons.Count; i++)
        {
            GameObject.Destroy(letterButtons[i]);
        }
        letterButtons.Clear();
    }

    /// <summary>
    /// 隐藏按钮
    /// </summary>
    public void OnHideClick()
    {
        Common.PlaySoundAudio("button_click");
        gameManager.BrightenBackground();
        gameManager.isSpellShowing = false;
        if (isWord)
        {
            PlayerPrefs.SetString("SpellType", "Word");
        }
        else
        {
            PlayerPrefs.SetString("SpellType", "Phonogram");
        }

        rightImage.GetComponent<Image>().DOFade(0, 0.3f);
        var height = gameObject.GetComponent<RectTransform>().rect.height;
        gameObject.GetComponent<RectTransform>().DOMoveY(-height / 2, 0.3f).OnComplete(() =>
            {
                ClearLetterButtons();
            }
        );
    }

    /// <summary>
    /// 切换美音、英音
    /// </summary>
    public void OnCountrySwitchClick()
    {
        var en = PlayerPrefs.GetInt("EN");
        if (en == 1)
        {
            PlayerPrefs.SetInt("EN", 0);
            countrySwitchButton.GetComponentInChildren<Text>().text = "英音";
            Common.ShowMessage(gameManager.messageText, "已切换到英音", Common.colorDefaultText, 52, 1);
        }
        else
        {
            PlayerPrefs.SetInt("EN", 1);
            countrySwitchButton.GetComponentInChildren<Text>().text = "美音";
            Common.ShowMessage(gameManager.messageText, "已切换到美音", Common.colorDefaultText, 52, 1);
        }
        OnRefreshClick();
    }

    /// <summary>
    /// 切换拼写模式：音标拼写、单词拼写
    /// </summary>
    public void OnSwitchClick()
    {
        if (isWord)
        {
            isWord = false;
        }
        else
        {
            isWord = true;
        }
        SetSwitchButtonsText();
        OnRefreshClick();
    }

    public void OnWordButtonClick()
    {
        // The word audio plays only once every letter or symbol has been placed.
        if (currentIndex == (isWord ? word.Length : symbolsOfPhonogram.Count))//拼写正确
        {
            gameManager.PlayWordAudio(word, 0f, true);
        }
    }

    /// <summary>
    /// 重新拼写
    /// </summary>
    public void OnRefreshClick()
    {
        Common.PlaySoundAudio("button_click");
        rightImage.SetActive(false);
        wordButton.GetComponentInChildren<Text>().text = string.Empty;
        timeText.GetComponent<Text>().text = string.Empty;
        wordButton.GetComponentInChildren<Text>().color = Common.colorTextBlack;
        currentIndex = 0;
        startTime = DateTime.MinValue;
        endTime = DateTime.MinValue;
        ClearLetterButtons();
        InstatiateLetterButtons();
        PlayButtonsInAnimation();
    }
}
