/*
 * Replays the last recording through the GameManager's audioRecorder, using the volume saved under
 * "RecorderVolumn" or 1.0 when that key is missing. The label's font size is set to 90% of the
 * button's width.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordPlay : MonoBehaviour {
	public GameManager gameManager;
	public Vector2 position;

	// Use this for initialization
	void Start () {
		var width = gameObject.GetComponent<RectTransform>().rect.width;
		var size = (int)(width * 0.9f);
		var text = gameObject.GetComponentInChildren<Text>();
		text.fontSize = size;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick () {
		gameManager.audioRecorder.SetActive(true);
		var volumn = PlayerPrefs.HasKey("RecorderVolumn") ? PlayerPrefs.GetFloat("RecorderVolumn") : 1.0f;
		gameManager.audioRecorder.GetComponent<AudioSource>().volume = volumn;
        gameManager.audioRecorder.GetComponent<AudioSource>().Play();
	}
}
