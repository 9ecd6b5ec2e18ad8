/*
 * Drives one level tile on the grammar level-choice screen. SetLevelButton shows either a locked
 * sprite with no number or the passed sprite with the level number. OnClick applies the two lock
 * checks in the same order. A non-VIP lock opens the upgrade tip, an unpassed level opens the
 * level-choice tip, and any other case enters the level through GrammarLevelChoose. gameManager
 * must be set before either method is used.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class GrammarLevelButton : MonoBehaviour
{
    public int level;

    /// <summary>
    /// Whether the player has completed this level. When false, the tile counts as pending and is
    /// locked.
    /// </summary>
    public bool passed;
    public bool isInOngoingLevelButtonAnimation;

    public GameManager gameManager { get; set; }

    // Use this for initialization
    void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClick(gameObject);
        });

        // Levels of 1000 and above get a smaller font (52 px instead of 60) so the number fits the
        // tile.
        var fontSize = this.level >= 1000 ? 52 : 60;
        Common.SetFontSizeByPixel(gameObject, fontSize);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnClick(GameObject go)
    {
        // The VIP check runs before the pending check. So a non-VIP user on a VIP-locked level
        // sees the upgrade tip even if the level is also unpassed.
        if (this.IsLockNonVIP())
        {
            this.ShowVIPRegister();
            return;
        }

        if (this.IsLockPending())
        {
            GameObject levelChooseTipObject = this.gameManager.tipLevelChoosePanel;

            levelChooseTipObject.SetActive(true);

            LevelChooseTip levelChooseTip = levelChooseTipObject.GetComponent<LevelChooseTip>();

            levelChooseTip.gameManager = this.gameManager;
            levelChooseTip.Show();

            return;
        }

        // A level is entered only in the Grammar scene in Game mode. In any other case the tap
        // does nothing.
        if (this.gameManager.scene == "Grammar" && this.gameManager.grammarType == "Game")
        {
            GrammarLevelChoose grammarLevelChoose = this.gameManager.grammarLevelChoosePanel.GetComponent<GrammarLevelChoose>();
            grammarLevelChoose.EnterGame(this.level);
        }
    }

    private void ShowVIPRegister()
    {
        string userType = PlayerPrefs.GetString("UserType");

        string message = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有语法关卡。";

        VIPTipRegister vipTipRegister = this.gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        vipTipRegister.gameManager = this.gameManager;

        vipTipRegister.from = "GrammarLevelChoose";
        vipTipRegister.displayFrom = "GrammarLevelChoose";

        vipTipRegister.SetTexts(message, 0.19f);
        vipTipRegister.PlayInAnimation();
    }

    public void SetLevelButton()
    {
        if (this.IsLockPending())
        {
            gameObject.GetComponent<Image>().sprite = Resources.Load("bg_lockedlevelbutton2", typeof(Sprite)) as Sprite; ;
            gameObject.GetComponentInChildren<Text>().text = string.Empty;
            return;
        }

        if (this.IsLockNonVIP())
        {
            gameObject.GetComponent<Image>().sprite = Resources.Load("bg_lockedlevelbutton2", typeof(Sprite)) as Sprite; ;
            gameObject.GetComponentInChildren<Text>().text = string.Empty;
            return;
        }

        gameObject.GetComponent<Image>().sprite = Resources.Load("bg_levelpassedbutton", typeof(Sprite)) as Sprite;
        gameObject.GetComponentInChildren<Text>().text = this.level.ToString();
    }

    public bool IsLockNonVIP()
    {
        // PlayerPrefs.GetInt returns 0 when LevelLockedFrom is missing, and no fallback applies
        // here. In that case every level numbered 0 or above is locked for non-VIP users.
        if (!Common.IsVIP() && this.level >= PlayerPrefs.GetInt("LevelLockedFrom"))
        {
            return true;
        }

        return false;
    }

    private bool IsLockPending()
    {
        if (passed)
        {
            return false;
        }

        return true;
    }
}
