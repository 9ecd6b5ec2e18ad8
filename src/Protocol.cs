/*
 * Shows the user licence and privacy statement as a panel that slides in from the left and back
 * out. PlayInAnimation fills the texts, records this panel as the current display in gameManager,
 * and moves it on screen. OnReturnClick restores the display name held in displayFrom and slides
 * the panel away, deactivating it when the tween ends. The caller must set displayFrom before
 * return is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Protocol : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject headerText;
    public GameObject returnButton;

    public GameObject text1;
    public GameObject text;

    public string displayFrom;
	// Use this for initialization
	void Start ()
	{
        // The return button is sized as a fixed fraction of screen width.
        Common.SetControlSize (returnButton, Screen.width / Common.widthReturnButtonUnit);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    void SetTexts()
    {
        // Header Text
        headerText.GetComponent <Text> ().text = "用户许可及声明";
        Common.SetFontSize (headerText, 0.7f);

		// The title and body are rebuilt on every PlayInAnimation call.
		string t = "英语消消乐用户许可及声明";
		text1.GetComponent <Text> ().text = t;
		Common.SetFontSize (text1, 0.5f);
		
		t = "更新日期：2017年6月1日\n";

		t += "\n\u2028重要须知：美乐工作室在此特别提醒用户在下载安装软件前认真阅读，充分理解《英语消消乐用户许可及安装协议》（下称《协议》）。\n";

		t += "\n本《协议》是您（下称用户）与美乐工作室之间关于用户安装、使用软件，注册、使用、管理软件；以及使用美乐工作室提供的相关服务所订立的协议。\n";

		t += "\n1 关于服务：\n";

		t += "\n1.1 英语消消乐在用户注册成为会员之后会永久获得软件所有功能，普通用户会锁定单词闯关关卡、听力闯关关卡、口语闯关关卡和生词闯关关卡。\n";

		t += "\n1.2 英语消消乐在协议范围内保证用户数据的安全，但由于不可抗拒的原因（包括且不限于自然灾害、战争、国家政策调整等）造成的用户数据丢失、泄漏我们不承担任何责任和赔偿。\n";

		t += "\n1.3 对于用户通过非正常手段（如使用外部工具修改数据、反编译等）使用英语消消乐导致的数据损坏或丢失、软件不能使用等情况，美乐工作室拒绝提供任何修复性服务，如果造成巨大影响和经济损失，美乐工作室将追究其法律责任。\n";

		t += "\n1.4 美乐工作室有权对使用特殊手段谋取正当利益的账号进行操作限制，直到最终冻结账号所有功能，如果造成巨大影响和经济损失，美乐工作室将追究其法律责任。\n";

		t += "\n1.5 排行榜用户激励用户通过闯关得分来记忆新的单词，如果发现任何用户利用黑客手段修改排行榜数据，美乐工作室有权对其账户进行限制，直到最终冻结账户所有功能。\n";

		t += "\n2 关于隐私：\n";

		t += "\n2.1 为了提高对用户的服务质量，英语消消乐会收集一些用户的关卡，生词的进度情况以及设备等基本信息，如设备型号，系统版本等。\n";

		t += "\n2.2 美乐工作室承诺保障用户等个人隐私，不对任何组织和个人泄漏您等个人信息。\n";

		t += "\n3 其他：\n";

		t += "\n3.1 美乐工作室拥有对此协议等最终解释权与修改权利。";
		
		text.GetComponent <Text> ().text			   = t;
		// The long body uses a much smaller scale factor than the header's 0.7 and the title's
		// 0.5.
		Common.SetFontSize (text, 0.013f);
    }



    public void PlayInAnimation()
    {
        SetTexts ();
        gameManager.display = "Protocol";
        gameObject.SetActive (true);
        // The panel starts centred one full screen width left of the visible centre. On a
        // 1080-wide screen, x moves from -540 to 540 over 0.3 seconds.
        Vector2 v = new Vector2 (-Screen.width / 2, Screen.height / 2);
        gameObject.transform.position = v;
        gameObject.GetComponent<RectTransform> ().DOMoveX (Screen.width / 2, 0.3f).OnComplete (()
         =>
        {
        });
    }

    public void OnReturnClick()
    {
        gameManager.display = displayFrom;
        gameObject.transform.GetComponent<RectTransform> ().DOMoveX (-Screen.width / 2, 0.3f).OnComplete (()
         =>
        {
            // Deactivation waits for the slide to finish, so the panel stays visible while it
            // leaves.
            gameObject.SetActive (false);
        });
    }

}
