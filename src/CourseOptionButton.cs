/*
 * Drives one row of a course list, showing either a numbered course label with the course name or
 * a single custom line. A lock icon appears when the user is not VIP and the row's index reaches
 * the threshold stored in PlayerPrefs, and the background alternates by index. A click restores
 * the sibling rows' stripe colours, marks this row as pressed and reports the click. By the same
 * lock rule it then opens either the course panel or the VIP tip panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CourseOptionButton : MonoBehaviour {
    public GameManager gameManager;
    public GameObject text;
    public GameObject courseOrderText;
    public GameObject courseNameText;
    public GameObject lockImage;

    public string courseType; // Course类型
    public string courseName; // 课程名称
    public int courseIndex; // 序号
    
    /// <summary>
    /// Rows of the same list, this one included; CourseSelect hands every row the same list object.
    /// </summary>
    public List<GameObject> buttons;

    // Use this for initialization
    void Start () {
        SetLockImage();

        gameObject.GetComponent<Button>().onClick.AddListener(() => {
            OnClick(gameObject);
        });
    }
	
    // Update is called once per frame
    void Update () {
    }

    public void SetText(string text) {
        courseOrderText.SetActive(false);
        courseNameText.SetActive(false);
        this.text.SetActive(true);
        // Single-line mode hides the order and name texts and colours the line with rich-text
        // tags.
        this.text.GetComponent<Text>().text = "<color=#ee4577ff>" + text + "</color>";
        Common.SetFontSizeByPixel(this.text, 56);
    }

    public void SetTexts() {
        courseOrderText.SetActive(true);
        courseNameText.SetActive(true);
        text.SetActive(false);

        // The label shows courseIndex + 1, so index 0 reads as course 1.
        string courseOrderTextString = "<color=#555555ff>课程 " + (courseIndex + 1).ToString() + "</color>";
        courseOrderText.GetComponent<Text>().text = courseOrderTextString;
        Common.SetFontSizeByPixel(courseOrderText, 53);

        string courseNameTextString = string.Empty;
        courseNameTextString = "<color=#ee4577ff>" + courseName + "</color>";
        courseNameText.GetComponent<Text>().text = courseNameTextString;
        Common.SetFontSizeByPixel(courseNameText, 58);
    }

    public void SetLockImage() {
        float h = gameObject.GetComponent<RectTransform>().rect.height;
        // The lock icon is a square 2/5 of the row height, e.g. 40 by 40 on a 100-high row.
        float padding = h / 2.5f;
        float height = padding;
        float width = height;

        RectTransform rt = lockImage.GetComponent<RectTransform>();
        // Set size
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

        int courseLockedFrom = PlayerPrefs.GetInt("CourseLockedFrom");
        // An unset key reads as 0 and is treated as 1, leaving only index 0 open to non-VIP users;
        // a stored 3 opens indexes 0 to 2.
        if (courseLockedFrom == 0) {
            courseLockedFrom = 1;
        }
        if (!Common.IsVIP() && courseIndex >= courseLockedFrom) {
            lockImage.SetActive(true);
        } else {
            lockImage.SetActive(false);
        }
    }

    public void SetImageColor() {
        // Odd indexes get a pink tint and even ones a lavender gray, giving striped rows.
        if (courseIndex % 2 == 1) {
            gameObject.GetComponent<Image>().color = new Color(253f / 255f, 241f / 255f, 247f / 255f);
        } else {
            gameObject.GetComponent<Image>().color = new Color(243f / 255f, 241f / 255f, 247f / 255f);
        }
    }

    public void OnClick(GameObject go) {
        Common.PlaySoundAudio("button_click");

        // Siblings are reset first so the pressed colour set next is not overwritten.
        for (int i=0; i<buttons.Count; i++) {
            CourseOptionButton button = buttons[i].GetComponent<CourseOptionButton>();
            button.SetImageColor();
        }

        gameObject.GetComponent<Image>().color = new Color(222f / 255f, 221f / 255f, 227f / 255f);

        // The stat key joins type and index with a dash, e.g. index 2 gives "<type>-2".
        gameManager.GetComponent<Network>().SubmitClickStatToServer(courseType + "-" + courseIndex);

        int courseLockedFrom = PlayerPrefs.GetInt("CourseLockedFrom");
        if (courseLockedFrom == 0) {
            courseLockedFrom = 1;
        }

        // Uses the same threshold rule as SetLockImage.
        if (!Common.IsVIP() && courseIndex >= courseLockedFrom) {
            ShowVIPRegister();
        } else {
            var coursePanel = gameManager.coursePanel.GetComponent<Course>();
            coursePanel.gameManager = gameManager;
            coursePanel.displayFrom = "CourseSelect";
            coursePanel.courseType = courseType;
            coursePanel.courseIndex = courseIndex;
            coursePanel.PlayInAnimation();
        }
    }

    void ShowVIPRegister() {
        string userType = PlayerPrefs.GetString("UserType");

        // The course kind in the tip depends on whether courseType starts with "Listening"; any
        // other type is named oral.
        var courseTypeName = courseType.StartsWith("Listening") ? "听力" : "口语";
        var tip = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有" + courseTypeName + "课程。";
        var vipRegisterPanel = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
        vipRegisterPanel.gameManager = gameManager;
        vipRegisterPanel.from = "CourseSelect";
        vipRegisterPanel.displayFrom = "CourseSelect";
        vipRegisterPanel.SetTexts(tip, 0.186f);
        vipRegisterPanel.PlayInAnimation();
    }
}
