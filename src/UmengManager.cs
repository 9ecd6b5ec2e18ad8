using UnityEngine;

public class UmengManager : MonoBehaviour {

	void  Awake(){
		// Keeps this object across scene loads so the pause and quit handlers keep saving logs.
		DontDestroyOnLoad (transform.gameObject);
	}
	void OnApplicationPause(bool isPause){
		if (isPause) {
			//if app switch to background, invoke umeng interface to save log
			Umeng.Analytics.onPause();	
		} else {
			//if app switch to forgeround, invoke umeng interface to save log
			Umeng.Analytics.onResume();	
		}
	}
	//invoke when app quit to save log.
	void OnApplicationQuit(){
		Umeng.Analytics.onKillProcess();
	}
}
