/*
 * One row in the listening paper list. It shows the row's display number and paper name, shows a
 * lock icon when the player is not VIP and paperIndex is at or past the stored lock threshold, and
 * takes an alternating background. A click sets every sibling in the shared buttons list back to
 * its stripe color and highlights this row. It then either opens the VIP upgrade tip or passes
 * degree, order and paperIndex to the exam or exercise panel, depending on type.
 * ListeningExamPaperSelect fills the public fields before Start runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ListeningExamPaperOptionButton : MonoBehaviour {
    public GameManager gameManager;
    public GameObject paperOrderText;
    public GameObject paperNameText;
    public GameObject lockImage;
    public string type;
    public string paperName;
    public string degree;
    public int order;
    public int paperIndex;
    public List<GameObject> buttons;

    // Start is called before the first frame update
    void Start() {
        // Sizing reads this row's RectTransform height, so it relies on the creating list having
        // sized the row before this first frame.
        SetLockImage();

        transform.gameObject.GetComponent<Button>().onClick.AddListener(() => { this.OnClick(this.gameObject); });
    }

    // Update is called once per frame
    void Update() {
    }

    public void SetTexts() {
        paperOrderText.SetActive(true);
        paperNameText.SetActive(true);

        string str = string.Empty;
        str = "<color=#555555ff>" + order.ToString() + "</color>";
        paperOrderText.GetComponent<Text>().text = str;
        Common.SetFontSizeByPixel(paperOrderText, 53);

        str = string.Empty;
        str = "<color=#ee4577ff>" + paperName + "</color>";
        paperNameText.GetComponent<Text>().text = str;
        Common.SetFontSizeByPixel(paperNameText, 58);
    }

    public void SetLockImage() {
        float controlHeight = gameObject.GetComponent<RectTransform>().rect.height;
        // The lock icon is a square whose side is the row height divided by 2.5, so a 100-unit row
        // gets a 40 by 40 icon.
        float imageHeight = controlHeight / 2.5f;
        float imageWidth = imageHeight;

        var lockImageRectTransform = lockImage.GetComponent<RectTransform>();

        lockImageRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, imageWidth);
        lockImageRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, imageHeight);

        // LockedFrom 后的只能由收费会员访问
        var lockedFrom = PlayerPrefs.GetInt("CourseLockedFrom");
        // GetInt returns 0 when the key was never stored, and 0 is treated as 1. Without a
        // setting, only index 0 stays open to non-VIP players.
        if (lockedFrom == 0) {
            lockedFrom = 1;
        }
        if (!Common.IsVIP() && paperIndex >= lockedFrom) {
            lockImage.SetActive(true);
        } else {
            lockImage.SetActive(false);
        }
    }

    public void SetImageColor() {
        // The stripe follows paperIndex, the position in the source paper array, and not the
        // displayed order.
        if (paperIndex % 2 == 1) {
            gameObject.GetComponent<Image>().color = new Color(253.0f / 255.0f, 241.0f / 255.0f, 247.0f / 255.0f);
        } else {
            gameObject.GetComponent<Image>().color = new Color(243.0f / 255.0f, 241.0f / 255.0f, 247.0f / 255.0f);
        }
    }

    public void OnClick(GameObject go) {
        Common.PlaySoundAudio("button_click");

        // Every row holds the same list, so this resets all stripes before the highlight below
        // marks only the clicked row.
        for (int i = 0; i < buttons.Count; i++) {
            var script = buttons[i].GetComponent<ListeningExamPaperOptionButton>();
            script.SetImageColor();
        }

        Color color = new Color(222.0f / 255.0f, 221.0f / 255.0f, 227.0f / 255.0f);
        gameObject.GetComponent<Image>().color = color;

        // 会员访问
        var lockedFrom = PlayerPrefs.GetInt("CourseLockedFrom");
        if (lockedFrom == 0) {
            lockedFrom = 1;
        }
        // This is the same threshold rule as SetLockImage, read again at click time from the
        // current VIP flag and stored setting.
        if (!Common.IsVIP() && paperIndex >= lockedFrom) {
            this.ShowVIPRegister();
            return;
        }

        if (type == "Exam") {
            var script = gameManager.listeningExamPanel.GetComponent<ListeningExam>();
            script.gameManager = gameManager;
            script.degree = degree;
            script.displayFrom = "ListeningExamPaperSelect";
            script.order = order;
            script.paperIndex = paperIndex;
            script.PlayInAnimation();
        }
        if (type == "Exercise") {
            var script = gameManager.listeningExercisePanel.GetComponent<ListeningExercise>();
            script.gameManager = gameManager;
            // The exercise panel gets the degree with every "Exercise" substring removed, so
            // "XExercise" becomes "X".
            script.degree = degree.Replace("Exercise", string.Empty);
            script.displayFrom = "ListeningExamPaperSelect";
            script.order = order;
            script.paperIndex = paperIndex;
            script.PlayInAnimation();
        }
    }

    private void ShowVIPRegister() {
        var userType = PlayerPrefs.GetString("UserType");
        // The message names the stored user type through Common.GetUserTypeName. Both from and
        // displayFrom are set to this screen's name before the tip animates in.
        string str = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有听力真题关卡。";

        var script = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        script.gameManager = gameManager;
        script.from = "ListeningExamPaperSelect";
        script.displayFrom = "ListeningExamPaperSelect";
        script.SetTexts(str, 0.186f);
        script.PlayInAnimation();
    }
}
