/*
 * Push-to-talk recorder. Pressing the button pauses course or listening audio through its panel,
 * then records from the default microphone into the audioRecorder clip. Releasing it stops
 * recording and plays the clip back at the saved volume.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Recorder : MonoBehaviour {
	public GameManager gameManager;
	public GameObject recorderImage;
	public Vector2 position;
	/// <summary>
	/// Recording length in seconds on screens other than Course, ListeningExam and
	/// ListeningExercise.
	/// </summary>
	private int wordRecordTime = 5;

	// Use this for initialization
	void Start () {
		InitButtonEvent (gameObject);

		var width = gameObject.GetComponent<RectTransform>().rect.width;
		var size = (int)(width * 0.9f);
		var text = gameObject.GetComponentInChildren<Text>();
		text.fontSize = size;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void InitButtonEvent (GameObject go) {
		EventTriggerListener.Get (go).onDown = OnButtonDown;
		EventTriggerListener.Get (go).onUp = OnButtonUp;
	}

	private void OnButtonDown (GameObject go) {
		gameManager.GetComponent<Network>().SubmitClickStatToServer("Recorder" + gameManager.display);
		// While the course audio is playing, the matching panel's OnPlayClick is called, so the
		// panel updates its own playback state rather than this code stopping the source.
		if (gameManager.display == "Course" && gameManager.audioCourse.GetComponent<AudioSource>().isPlaying) {
			gameManager.coursePanel.GetComponent<Course>().OnPlayClick();
		}
		if (gameManager.display == "ListeningExam" && gameManager.audioCourse.GetComponent<AudioSource>().isPlaying) {
			gameManager.listeningExamPanel.GetComponent<ListeningExam>().OnPlayClick();
		}
		if (gameManager.display == "ListeningExercise" && gameManager.audioCourse.GetComponent<AudioSource>().isPlaying) {
			gameManager.listeningExercisePanel.GetComponent<ListeningExercise>().OnPlayClick();
		}


		recorderImage.SetActive (true);
		// Any recording already running on the default device is ended, so the Start below opens a
		// new clip.
		Microphone.End (null);
		var recordTime = PlayerPrefs.GetInt("CourseRecordTime");
		// A missing or zero "CourseRecordTime" means a 10-second limit.
		if (recordTime == 0) {
			recordTime = 10;
		}
		var seconds = gameManager.display == "Course" || gameManager.display == "ListeningExam" || gameManager.display == "ListeningExercise" ? recordTime : wordRecordTime;	
		// The recording does not loop and is sampled at 12000 Hz, so it stops by itself after the
		// chosen number of seconds, for example 5 s on word screens.
		gameManager.audioRecorder.GetComponent<AudioSource>().clip = Microphone.Start (null, false, seconds, 12000);
	}

	private void OnButtonUp (GameObject go) {
		recorderImage.SetActive (false);
		// Ends the recording before playback so the clip holds only what was captured up to
		// release.
		Microphone.End (null);
		gameManager.audioRecorder.SetActive(true);
		var volumn = PlayerPrefs.HasKey("RecorderVolumn") ? PlayerPrefs.GetFloat("RecorderVolumn") : 1.0f;
		gameManager.audioRecorder.GetComponent<AudioSource>().volume = volumn;
		gameManager.audioRecorder.GetComponent<AudioSource>().Play();
	}
}
