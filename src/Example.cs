using UnityEngine;

public class Example : MonoBehaviour {
	void Start () {
		//Your app key and channel id. channel id is used to specify the channel of your app
		Umeng.Analytics.StartWithAppKeyAndChannelId ("app key"
		                               ,"App Store");

		// Turns on the SDK's debug logging.
		Umeng.Analytics.SetLogEnabled (true);
	}
	void OnGUI(){
		if(GUI.Button(new Rect(150, 100, 500, 100), "StartLevel")){
			Umeng.GA.StartLevel("your level name");
		}
		if(GUI.Button(new Rect(150, 300, 500, 100), "FinishLevel")){
			// Uses the same level name as StartLevel so the two events pair up.
			Umeng.GA.FinishLevel("your level name");
		}
	}
}
