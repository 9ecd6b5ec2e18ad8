/*
 * Handles one row of the background music list. Its toggle adds or removes the row's index in
 * gameManager.backgroundMusicIndexes and saves the list, and its play button previews the track
 * "piano" + index. During a preview the background audio is muted; stopping the preview restores
 * the volume from PlayerPrefs. Starting a preview first marks every row in musicItemToggles as
 * stopped, so one play icon at most shows stop.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicItemToggle : MonoBehaviour {
	public GameManager gameManager;
	public GameObject playMusicButton;
    public int index;
	public bool isPlaying;
	public GameObject[] musicItemToggles;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick()
	{
		if (gameObject.GetComponent<Toggle> ().isOn) {
			// The Contains check keeps an index from being added twice when the toggle is switched
			// on again.
			if (!gameManager.backgroundMusicIndexes.Contains (index)) {
				gameManager.backgroundMusicIndexes.Add (index);
			}
		}
		else {
			gameManager.backgroundMusicIndexes.Remove (index);
		}
		gameManager.SaveBackgroundMusicIndexes ();


	}

	
	public void OnPlayMusicClick()
	{
		if (isPlaying) {
			isPlaying = false;
			playMusicButton.GetComponentInChildren<Image> ().sprite = Resources.Load ("playmusic", typeof(Sprite)) as Sprite;
			gameManager.audioMusic.GetComponent<AudioSource> ().Stop ();
			gameManager.audioMusic.SetActive (false);
			// The volume comes back from the "BackgroundMusicVolumn" PlayerPrefs key;
			// PlayerPrefs.GetFloat returns 0 when that key was never saved.
			gameManager.audioBackground.GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat ("BackgroundMusicVolumn");
		}
		else {
			// Resets every row's icon to play before this row switches to stop. Those rows'
			// isPlaying flags are cleared as well.
			for (int i = 0; i < musicItemToggles.Length; i++) {
				musicItemToggles [i].GetComponent<MusicItemToggle> ().isPlaying = false;
				musicItemToggles [i].GetComponent<MusicItemToggle> ().playMusicButton.GetComponentInChildren<Image> ().sprite = Resources.Load ("playmusic", typeof(Sprite)) as Sprite;
			}
			isPlaying = true;
			playMusicButton.GetComponentInChildren<Image> ().sprite = Resources.Load ("stopmusic", typeof(Sprite)) as Sprite;
			// The background is set to zero volume while the preview plays, so for index 2 only
			// "piano2" is heard.
			gameManager.audioBackground.GetComponent<AudioSource> ().volume = 0;
			Common.PlaySelectMusic ("piano" + index);
		}
	}

}
