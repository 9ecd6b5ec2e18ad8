/*
 * Confirmation popup for downloading course audio over a connection that is not Wi-Fi. Show and
 * Hide switch the panel, the background dimming and isShowing together. Confirming hides the popup
 * and then calls DownloadCourseAudio on the listening exam, listening exercise or course panel,
 * chosen by gameManager.display.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TipDownload : MonoBehaviour {

	public GameManager gameManager;
	
	public GameObject confirmButton;
	public GameObject cancelButton;
	public GameObject messageText;
	
	public bool isShowing;

	// Use this for initialization
	void Start () {
		// Texts are set once in Start; Show does not refresh them.
		SetTextText();
		SetButtonText();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetTextText() {
		String text = "当前网络连接非WIFI，确定下载吗？";
		messageText.GetComponent<Text>().text = text;
		Common.SetFontSize(messageText, 0.3f);
	}
	
	private void SetButtonText() {
		confirmButton.GetComponentInChildren<Text>().text = "确定";
		Common.SetFontSize(confirmButton.gameObject, 0.5f);
		cancelButton.GetComponentInChildren<Text>().text = "取消";
		Common.SetFontSize(cancelButton.gameObject, 0.5f);
	}
	
	public void Show() {
		gameManager.DarkenBackground();
		isShowing = true;
		gameObject.SetActive(true);
	}
	
	public void Hide() {
		gameManager.BrightenBackground();
		isShowing = false;
		gameObject.SetActive(false);
	}
	
	public void OnConfirmClick() {
		// Hide runs first, so the background is brightened before the download starts.
		Hide();
		// The tip is shown by the course, exam and exercise screens; the one showing downloads.
		if (gameManager.display == "ListeningExam") {
			gameManager.listeningExamPanel.GetComponent<ListeningExam>().DownloadCourseAudio();
			return;
		}
		if (gameManager.display == "ListeningExercise") {
			gameManager.listeningExercisePanel.GetComponent<ListeningExercise>().DownloadCourseAudio();
			return;
		}
		// Any display other than the two listening screens falls through to the course panel.
		gameManager.coursePanel.GetComponent<Course>().DownloadCourseAudio();
	}
	
	public void OnCancelClick() {
		Hide();
	}
}
