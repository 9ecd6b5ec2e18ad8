/*
 * Shows a notice that a level is still locked, with a confirm button that closes it. Start centres
 * it horizontally two thirds up the screen and sets its message and button labels. Show and Hide
 * darken or brighten the background through gameManager and keep isShowing in step with the
 * panel's active state, which LevelChoose.OnReturnClick reads to close this tip first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelChooseTip : MonoBehaviour
{
    public bool isShowing;

    public GameManager gameManager { get; set; }

    // Use this for initialization
    void Start()
    {
        SetPosition();
        SetTextText();
        SetButtonText();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void SetPosition()
    {
        // The position is in screen pixels, and integer division truncates: a 1080×1920 screen
        // gives (540, 1280).
        gameObject.transform.position = new Vector2(Screen.width / 2, Screen.height * 2 / 3);
    }

    private void SetTextText()
    {
        Text text = gameObject.GetComponentInChildren<Text>();
        text.text = "关卡未解锁，请完成前面的关卡来解锁。";
        Common.SetFontSize(text.gameObject, 0.27f);
    }

    private void SetButtonText()
    {
        Button button = gameObject.GetComponentInChildren<Button>();
        Text buttonText = button.GetComponentInChildren<Text>();
        buttonText.text = "确 定";
        Common.SetFontSize(button.gameObject);
    }

    public void Show()
    {
        gameManager.DarkenBackground();

        gameObject.SetActive(true);
        isShowing = true;
    }

    public void Hide()
    {
        gameManager.BrightenBackground();

        gameObject.SetActive(false);
        isShowing = false;
    }

    public void OnConfirmClick()
    {
        Hide();
    }
}
