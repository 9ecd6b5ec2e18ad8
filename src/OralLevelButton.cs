/*
 * Controls one numbered level button in the oral level grid. OralLevelChoose sets gameManager,
 * level and passed, then calls SetLevelButton to pick the locked or open sprite and label. A click
 * is checked against two locks in order: a level locked for non-VIP users opens the VIP upgrade
 * panel, a level not yet passed opens the level tip panel, and only an open level is entered
 * through OralLevelChoose.EnterGame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OralLevelButton : MonoBehaviour
{
    public GameManager gameManager { get; set; }
    public int level = 0;
    // Use this for initialization
    void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(() => OnClick(this.gameObject));

        // Font size is set in Start, so level must be assigned before Start runs; four-digit
        // levels get a smaller font, for example 1000 gives 52 and 999 gives 60.
        int fontSize = level >= 1000 ? 52 : 60;
        Common.SetFontSizeByPixel(gameObject, fontSize);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnClick(GameObject go)
    {
        if (IsLockNonVIP())
        {
            ShowVIPRegister();
            return;
        }

        if (IsLockPending())
        {
            // The tip panel is activated and given the game manager before Show is called on it.
            GameObject simpleTipPanel = this.gameManager.tipLevelChoosePanel;
            simpleTipPanel.SetActive(true);
            simpleTipPanel.GetComponent<LevelChooseTip>().gameManager = this.gameManager;
            simpleTipPanel.GetComponent<LevelChooseTip>().Show();
            return;
        }

        this.gameManager.oralLevelChoosePanel.GetComponent<OralLevelChoose>().EnterGame(level);
    }

    private void ShowVIPRegister()
    {
        string userType = PlayerPrefs.GetString("UserType");
        string displayUserType = Common.GetUserTypeName(userType);
        string tip = "当前用户类型为" + displayUserType + "用户，升级为会员用户可解锁所有口语关卡。";

        // set texts
        VIPTipRegister VIPTipRegisterGO = this.gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        VIPTipRegisterGO.gameManager = this.gameManager;
        VIPTipRegisterGO.from = "OralLevelChoose";
        VIPTipRegisterGO.displayFrom = "OralLevelChoose";

        VIPTipRegisterGO.SetTexts(tip, 0.19f);

        VIPTipRegisterGO.PlayInAnimation();
    }

    public void SetLevelButton()
    {
        // Both lock states use the same sprite with an empty label; only open levels show their
        // number.
        if (IsLockPending())
        {
            gameObject.GetComponent<Image>().sprite = Resources.Load("bg_lockedlevelbutton2", typeof(Sprite)) as Sprite;
            gameObject.GetComponentInChildren<Text>().text = string.Empty;
        }
        else if (IsLockNonVIP())
        {
            gameObject.GetComponent<Image>().sprite = Resources.Load("bg_lockedlevelbutton2", typeof(Sprite)) as Sprite;
            gameObject.GetComponentInChildren<Text>().text = string.Empty;
        }
        else
        {
            gameObject.GetComponent<Image>().sprite = Resources.Load("bg_levelpassedbutton", typeof(Sprite)) as Sprite;
            gameObject.GetComponentInChildren<Text>().text = level.ToString();
        }
    }

    public bool IsLockNonVIP()
    {
        // PlayerPrefs.GetInt returns 0 when the key is absent, so without that key every level
        // counts as locked for non-VIP users; with it set to 20, levels 20 and up are locked.
        if (!Common.IsVIP() && level >= PlayerPrefs.GetInt("LevelLockedFrom"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Pending simply means not passed; passed is assigned by OralLevelChoose from the saved
    /// highest passed level.
    /// </summary>
    private bool IsLockPending()
    {
        if (!passed)
            return true;
        return false;
    }

    public bool passed = false;

    /// <summary>
    /// Set on the pulsing overlay copy that OralLevelChoose creates over the ongoing level.
    /// </summary>
    public bool isInOngoingLevelButtonAnimation = false;
}
