/*
 * Handles a tap on one letter or phonetic-symbol tile while the player spells the word held by the
 * Spell component on the GameManager's spell panel. A tap does nothing unless the tile is valid,
 * and non-VIP users over their spelling quota get the VIP panel instead. Otherwise the tile's
 * letter is compared with the next expected letter or symbol. A wrong one is appended in red and
 * the tile stays. A right one is appended, advances Spell.currentIndex, and the tile fades out and
 * destroys itself. Finishing shows the tick, elapsed and best times from PlayerPrefs, plays the
 * word audio and counts one use.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class LetterButton : MonoBehaviour
{
    public GameManager gameManager;
    public string letter;
    public int index;
    /// <summary>
    /// Taps do nothing unless this is true; a correct tap clears it so the tile cannot be counted
    /// twice during its 0.3 second fade.
    /// </summary>
    public bool valid;
    private Color colorSuccess = new Color(50f / 255, 50f / 255, 250f / 255, 1);

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => OnClick(gameObject));
        Common.SetFontSizeByPixel(gameObject, 130);
    }

    void Update()
    {
    }

    /// <summary>
    /// Must run after letter is assigned, since it copies the current value into the child text.
    /// </summary>
    public void SetText()
    {
        GetComponentInChildren<Text>().text = letter;
    }

    private void OnClick(GameObject go)
    {
        if (!valid)
        {
            return;
        }

        // Missing keys read as 0, and the block applies only when the count is strictly above the
        // maximum: with MaxSpellTimes 10, a non-VIP user can finish eleven words before taps are
        // refused.
        int times = PlayerPrefs.GetInt("SpellTimes");
        int maxtimes = PlayerPrefs.GetInt("MaxSpellTimes");
        if (!Common.IsVIP() && times > maxtimes)
        {
            ShowVIPRegister();
            return;
        }

        var spell = gameManager.spellPanel.GetComponent<Spell>();
        if (spell.isWord)
        {
            string currentWord = spell.GetCurrentPartWord();
            string currentLetter = spell.GetCurrentLetter();

            // The size follows the part spelled before this tap: with 12 or more letters already
            // shown, the text drops from 150 to 120.
            int fontSize = currentWord.Length > 11 ? 120 : 150;
            Common.SetFontSizeByPixel(spell.wordButton, fontSize);

            // Timing starts on the first tap of the word even if that tap is wrong, because this
            // runs before the match check; startTime stays MinValue until then.
            if (spell.currentIndex == 0 && spell.startTime == DateTime.MinValue)
            {
                // 开始拼写时开始计时
                spell.startTime = DateTime.Now;
            }

            // A wrong tap returns before valid is cleared and before the fade, so the tile stays
            // and currentIndex is unchanged; the next correct tap rebuilds the text from the
            // spelled part, which drops the red letter.
            if (currentLetter != letter)
            {
                Common.PlaySoundAudio("spell_error");
                spell.wordButton.GetComponentInChildren<Text>().text = currentWord + "<color=#ee0000ff>" + letter + "</color>";
                return;
            }

            valid = false;
            spell.wordButton.GetComponentInChildren<Text>().text = currentWord + letter;
            spell.currentIndex++;
            // Each correct tap consumes one letter, so the word is finished when the index reaches
            // its length.
            if (spell.currentIndex == spell.word.Length)
            {
                // 拼写完成时结束计时
                spell.endTime = DateTime.Now;

                spell.wordButton.GetComponentInChildren<Text>().color = colorSuccess;

                fontSize = currentWord.Length > 17 ? 120 : 150;
                Common.SetFontSizeByPixel(spell.wordButton, fontSize);

                spell.rightImage.SetActive(true);
                Common.ResetAlpha(spell.rightImage, 0f);
                spell.rightImage.GetComponent<Image>().DOFade(1f, 0.5f);

                var timeSpan = spell.endTime - spell.startTime;
                Common.ResetTextAlpha(spell.timeText.GetComponent<Text>(), 0f);
                string wordTimeText = "用时：" + Common.GetTimeString1(timeSpan.TotalMilliseconds);
                // Best times are kept per word in milliseconds, and a missing key reads as 0 and
                // counts as no record, so the first finish stores its time without a best line.
                // Example: if 5200 is stored and this run takes 4800, then 4800 is stored and
                // shown as best; if this run takes 6000, then 5200 is shown.
                float wordTimeSpellBest = PlayerPrefs.GetFloat("WordSpellBest" + spell.word);
                if (wordTimeSpellBest > (float)timeSpan.TotalMilliseconds)
                {
                    wordTimeSpellBest = (float)timeSpan.TotalMilliseconds;
                    PlayerPrefs.SetFloat("WordSpellBest" + spell.word, wordTimeSpellBest);
                    wordTimeText += "\r\n最佳：" + Common.GetTimeString1(wordTimeSpellBest);
                }
                else if (wordTimeSpellBest == 0)
                {
                    PlayerPrefs.SetFloat("WordSpellBest" + spell.word, (float)timeSpan.TotalMilliseconds);
                }
                else
                {
                    wordTimeText += "\r\n最佳：" + Common.GetTimeString1(wordTimeSpellBest);
                }

                spell.timeText.GetComponent<Text>().text = wordTimeText;
                spell.timeText.GetComponent<Text>().DOFade(1f, 0.5f);

                // 播放单词语音
                gameManager.PlayWordAudio(spell.word, 0f, true);

                // Only finished words count toward the quota checked at the top of OnClick.
                IncreaseSpellTimes();
            }
            else
            {
                Common.PlaySoundAudio("button_click");
            }
        }
        else
        {
            string currentPhongram = spell.GetCurrentPartPhongram();
            string currentSymbol = spell.GetCurrentSymbol();

            int fontSize = currentPhongram.Length > 12 ? 120 : 150;
            Common.SetFontSizeByPixel(spell.wordButton, fontSize);

            if (spell.currentIndex == 0 && spell.startTime == DateTime.MinValue)
            {
                // 开始拼写时开始计时
                spell.startTime = DateTime.Now;
            }

            if (currentSymbol != letter)
            {
                Common.PlaySoundAudio("spell_error");
                spell.wordButton.GetComponentInChildren<Text>().text = currentPhongram + "<color=#ee0000ff>" + letter + "</color>";
                return;
            }

            valid = false;
            spell.wordButton.GetComponentInChildren<Text>().text = currentPhongram + letter;
            spell.currentIndex++;
            // Same flow as the word branch, but counted in phonetic symbols and with its own
            // best-time key, so each word keeps separate records for spelling and phonogram.
            if (spell.currentIndex == spell.symbolsOfPhonogram.Count)
            {
                // 拼写完成时结束计时
                spell.endTime = DateTime.Now;

                string phongramText = spell.wordButton.GetComponentInChildren<Text>().text;
                spell.wordButton.GetComponentInChildren<Text>().text = "[" + phongramText + "]";
                spell.wordButton.GetComponentInChildren<Text>().color = colorSuccess;

                // Unlike the word branch, this length includes the last symbol, because
                // phongramText is read after that symbol was appended.
                fontSize = phongramText.Length > 12 ? 120 : 150;
                Common.SetFontSizeByPixel(spell.wordButton, fontSize);

                spell.rightImage.SetActive(true);
                Common.ResetAlpha(spell.rightImage, 0f);
                spell.rightImage.GetComponent<Image>().DOFade(1f, 0.5f);

                var timeSpan = spell.endTime - spell.startTime;
                Common.ResetTextAlpha(spell.timeText.GetComponent<Text>(), 0f);
                string phonogramTimeText = "用时：" + Common.GetTimeString1(timeSpan.TotalMilliseconds);
                float phonogramTimeSpellBest = PlayerPrefs.GetFloat("PhonogramSpellBest" + spell.word);
                if (phonogramTimeSpellBest > (float)timeSpan.TotalMilliseconds)
                {
                    phonogramTimeSpellBest = (float)timeSpan.TotalMilliseconds;
                    PlayerPrefs.SetFloat("PhonogramSpellBest" + spell.word, phonogramTimeSpellBest);
                    phonogramTimeText += "\r\n最佳：" + Common.GetTimeString1(phonogramTimeSpellBest);
                }
                else if (phonogramTimeSpellBest == 0)
                {
                    PlayerPrefs.SetFloat("PhonogramSpellBest" + spell.word, (float)timeSpan.TotalMilliseconds);
                }
                else
                {
                    phonogramTimeText += "\r\n最佳：" + Common.GetTimeString1(phonogramTimeSpellBest);
                }

                spell.timeText.GetComponent<Text>().text = phonogramTimeText;
                spell.timeText.GetComponent<Text>().DOFade(1f, 0.5f);

                // 播放单词语音
                gameManager.PlayWordAudio(spell.word, 0f, true);

                IncreaseSpellTimes();
            }
            else
            {
                // Stress marks are stripped so a stressed symbol maps to the same sound name; z
                // and symbols missing from dictSymbolNames play nothing, and the last symbol plays
                // the word audio instead.
                string symbol = letter.Replace("ˈ", string.Empty).Replace("ˌ", string.Empty);
                if (symbol != "z" && spell.dictSymbolNames.ContainsKey(symbol))
                {
                    Common.PlaySoundAudio(spell.dictSymbolNames[symbol]);

                }
            }
        }

        // Reached only by correct taps, because wrong and invalid taps returned earlier.
        GetComponentInChildren<Text>().DOFade(0f, 0.3f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    private void IncreaseSpellTimes()
    {
        // Read then write; a missing key starts from 0, so the first finished word stores 1.
        int times = PlayerPrefs.GetInt("SpellTimes");
        PlayerPrefs.SetInt("SpellTimes", times + 1);
    }

    private void ShowVIPRegister()
    {
        string userType = PlayerPrefs.GetString("UserType");
        string message = "您的拼写次数已达到上限，升级为会员用户可任意使用拼写功能。";

        // The shared VIP panel on the GameManager gets this caller's source tags and message
        // before its entry animation plays.
        var tipRegister = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        tipRegister.gameManager = gameManager;
        tipRegister.from = "Spell";
        tipRegister.displayFrom = "Spell";
        tipRegister.SetTexts(message, 0.18f);
        tipRegister.PlayInAnimation();
    }
}
