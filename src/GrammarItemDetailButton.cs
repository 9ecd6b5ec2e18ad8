/*
 * Renders one section row inside a grammar lesson and gates it behind VIP status.
 * GrammarItemDetailSelect sets part, index, itemIndex and dict, then calls SetImageColor,
 * SetLockImage and SetTexts. Start runs SetLockImage again and wires the click. SetLockImage and
 * OnClick read the lock threshold from PlayerPrefs the same way, so the padlock matches what a tap
 * does. An unlocked tap passes the section key and dict to GrammarDetail; a locked tap opens the
 * VIP upgrade tip.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using DG.Tweening;

public class GrammarItemDetailButton : MonoBehaviour
{
    public GameManager gameManager;

    public GameObject text;
    public GameObject itemOrderText;
    public GameObject itemNameText;

    public GameObject lockImage;

    public string option;
    /// <summary>
    /// Section key such as "2.3", used to look up the section title in dict. It is separate from
    /// index.
    /// </summary>
    public string itemIndex;

    public string partName;

    public int part;
    /// <summary>
    /// Zero-based row position within the lesson. It drives both the stripe parity and the lock
    /// check.
    /// </summary>
    public int index;
    public Dictionary<string, string> dict;

    public List<GameObject> buttons;

    // Use this for initialization
    void Start ()
    {
        this.SetLockImage();

        gameObject.GetComponent<Button>().onClick.AddListener(() => {
            OnClick(gameObject);
        });
    }

    // Update is called once per frame
    void Update ()
    {
    }

    public void SetTexts()
    {
        this.itemOrderText.SetActive(true);
        this.itemNameText.SetActive(true);
        this.text.SetActive(false);

        string partPart = this.part.ToString();

        this.itemOrderText.GetComponent<Text>().text = "<color=#555555ff>" + this.itemIndex + "</color>";
        Common.SetFontSizeByPixel(this.itemOrderText, 60);

        // The indexer throws KeyNotFoundException if itemIndex is not a key of dict. The select
        // panel builds both from the same entries.
        this.itemNameText.GetComponent<Text>().text = "<color=#ee4577ff>" + dict[this.itemIndex] + "</color>";
        Common.SetFontSizeByPixel(this.itemNameText, 60);
    }

    public void SetLockImage()
    {
        // The padlock is a square whose side is the row height divided by 2.7. For example, a 200
        // px row gives a side of about 74 px.
        float height = this.gameObject.GetComponent<RectTransform>().rect.height;
        float width = height / 2.7f;

        RectTransform lockImageTransform = this.lockImage.GetComponent<RectTransform>();
        lockImageTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        lockImageTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, width);

        // PlayerPrefs.GetInt returns 0 for a missing key. That 0 is treated as unset and replaced
        // by 3. So with no stored value, rows with index 3 and above (the fourth row onward) are
        // locked for non-VIP users.
        int LockedFrom = PlayerPrefs.GetInt("GrammarItemLockedFrom");
        if (LockedFrom == 0)
        {
            LockedFrom = 3;
        }

        if (!Common.IsVIP() && this.index >= LockedFrom)
        {
            this.lockImage.SetActive(true);
        }
        else
        {
            this.lockImage.SetActive(false);
        }
    }

    public void SetImageColor()
    {
        if (this.index % 2 == 1)
        {
            this.gameObject.GetComponent<Image>().color = new Color(253f / 255f, 241f / 255f, 247f / 255f);
        }
        else
        {
            this.gameObject.GetComponent<Image>().color = new Color(243f / 255f, 241f / 255f, 247f / 255f);
        }
    }

    public void OnClick(GameObject go)
    {
        Common.PlaySoundAudio("button_click");

        for (int i = 0; i < this.buttons.Count; i++)
        {
            var button = this.buttons[i].GetComponent<GrammarItemDetailButton>();
            button.SetImageColor();
        }

        // The row is highlighted even when it is locked, because this runs before the lock check
        // returns.
        this.gameObject.GetComponent<Image>().color = new Color(222f / 255f, 221f / 255f, 227f / 255f);

        int LockedFrom = PlayerPrefs.GetInt("GrammarItemLockedFrom");
        if (LockedFrom == 0)
        {
            LockedFrom = 3;
        }

        if (!Common.IsVIP() && this.index >= LockedFrom)
        {
            this.ShowVIPRegister();
            return;
        }

        GrammarDetail grammarDetail = this.gameManager.grammarDetailPanel.GetComponent<GrammarDetail>();
        grammarDetail.gameManager = this.gameManager;

        grammarDetail.displayFrom = "GrammarItemDetailSelect";

        grammarDetail.part = this.part;
        grammarDetail.sectionIndex = this.itemIndex;

        grammarDetail.dict = this.dict;

        grammarDetail.PlayInAnimation();
    }

    private void ShowVIPRegister()
    {
        // The message names the current user type, so the upgrade tip can say which tier is
        // limited.
        string userType = PlayerPrefs.GetString("UserType");

        string message = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有语法课程。";

        VIPTipRegister vipTipRegister = this.gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        vipTipRegister.gameManager = this.gameManager;

        vipTipRegister.from = "GrammarItemDetailSelect";
        vipTipRegister.displayFrom = "GrammarItemDetailSelect";

        vipTipRegister.SetTexts(message, 0.186f);
        vipTipRegister.PlayInAnimation();
    }
}
