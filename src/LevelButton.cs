/*
 * Drives one level tile on the level chooser. SetLevelButton shows the tile locked and blank when
 * the level is not yet passed, or for non-VIP users when it is at or beyond a PlayerPrefs
 * threshold; otherwise it shows the passed sprite with the number. A tap plays the click sound,
 * rechecks both locks with the VIP lock first, and opens the VIP panel or the lock tip, or else
 * has LevelChoose enter the level. mode and passed must be set before SetLevelButton runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public Mode mode;
    public int level;
    public bool passed;
    public bool isInOngoingLevelButtonAnimation;
    public GameManager gameManager { get; set; }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => OnClick(gameObject));
        // Levels of 1000 and above use 52 pixel text instead of 60.
        int fontSize = level >= 1000 ? 52 : 60;
        Common.SetFontSizeByPixel(gameObject, fontSize);
    }

    void Update()
    {
    }

    public void OnClick(GameObject go)
    {
        if (!EnterValidation())
        {
            return;
        }

        gameManager.levelChoosePanel.GetComponent<LevelChoose>().EnterGame(level);
    }

    private bool EnterValidation()
    {
        Common.PlaySoundAudio("button_click");

        // The VIP lock is tested first, so an unpassed level beyond the threshold shows the VIP
        // panel rather than the tip.
        if (IsLockNonVIP())
        {
            ShowVIPRegister();
            return false;
        }

        if (IsLockPending())
        {
            GameObject tipLevelChoosePanel = gameManager.tipLevelChoosePanel;
            tipLevelChoosePanel.SetActive(true);
            tipLevelChoosePanel.GetComponent<LevelChooseTip>().gameManager = gameManager;
            tipLevelChoosePanel.GetComponent<LevelChooseTip>().Show();
            return false;
        }
        return true;
    }

    private void ShowVIPRegister()
    {
        string userType = PlayerPrefs.GetString("UserType");
        string message = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有关卡。";

        var tipRegister = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        tipRegister.gameManager = gameManager;
        // modeIndex % 100 keeps the last two digits as the degrees index, so 203 reads degrees[3].
        tipRegister.from = "LevelChoose_" + gameManager.scene + "_" + Common.degrees[gameManager.modeIndex % 100];
        tipRegister.displayFrom = "LevelChoose";
        tipRegister.SetTexts(message, 0.19f);
        tipRegister.PlayInAnimation();
    }

    public void SetLevelButton()
    {
        if (IsLockPending())
        {
            gameObject.GetComponent<Image>().sprite = Resources.Load("bg_lockedlevelbutton2", typeof(Sprite)) as Sprite;
            gameObject.GetComponentInChildren<Text>().text = string.Empty;
            return;
        }

        if (IsLockNonVIP())
        {
            gameObject.GetComponent<Image>().sprite = Resources.Load("bg_lockedlevelbutton2", typeof(Sprite)) as Sprite;
            gameObject.GetComponentInChildren<Text>().text = string.Empty;
            return;
        }

        gameObject.GetComponent<Image>().sprite = Resources.Load("bg_levelpassedbutton", typeof(Sprite)) as Sprite;
        gameObject.GetComponentInChildren<Text>().text = level.ToString();
    }

    public bool IsLockNonVIP()
    {
        int levelLockedFrom = PlayerPrefs.GetInt("LevelLockedFrom");
        // With grades the threshold is halved: LevelLockedFrom 40 gives 21, and 41 also gives 21.
        // A missing key reads as 0, giving 0 or 1, which locks every level numbered at or above it
        // for non-VIP users.
        if (mode.hasGrade)
        {
            // 每个难度只开放一半
            levelLockedFrom = levelLockedFrom / 2 + 1;
        }
        if (!Common.IsVIP() && level >= levelLockedFrom)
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
