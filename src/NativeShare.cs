using UnityEngine;
using UnityEngine.UI;

public class NativeShare : MonoBehaviour {
    public GameManager gameManager;

    public void Share()
    {
        // The screenshot is read from the app's persistent data folder under the name given by
        // Common.screenshotName.
        string imagePath = Application.persistentDataPath + "/" + Common.screenshotName;
        string shareText = GetShareText();
        Share(shareText, imagePath, string.Empty);
    }

    private string GetShareText()
    {
        string text = "一边过关得分，一边记忆单词，英语消消乐，轻松记忆10000+单词！";
        return text;
    }

    public void Share(string shareText, string imagePath, string url, string subject = "")
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        //分享文本信息 使用Intent.EXTRA_TEXT可能会造成在facebook不会自动填充
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        // The intent is wrapped in a chooser titled with subject, so the user picks the target
        // app.
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
        currentActivity.Call("startActivity", jChooser);
    }
}
