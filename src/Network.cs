/*
 * Sends HTTP GET and POST requests through Unity's WWW class from coroutines on this
 * MonoBehaviour, and builds fire-and-forget submissions of progress, competition times and usage
 * statistics. The public Get and Post methods start a coroutine that waits for the request, prints
 * any error, passes the finished WWW to an optional callback and then disposes it. Each Submit
 * method reads values from PlayerPrefs or its arguments, asks Common to build a URL, and hands
 * that URL to GetFromWWW with no callback, so replies are never read. Because the requests run as
 * coroutines, this component must sit on an active GameObject for them to start.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Network : MonoBehaviour {

	public void GetFromWWW(string url, Action<WWW> callback) {
		// Only the exact empty string is rejected; a null url does not equal string.Empty and
		// still goes on to start the coroutine.
		if (url == string.Empty)
			return;
		
		StartCoroutine(GetFromWWWCoroutine(url, callback));
	}

	/// <summary>
	/// This overload carries an extra string through unchanged, so the callback receives param
	/// alongside the response.
	/// </summary>
	public void GetFromWWW(string url, string param, Action<WWW, string> callback) {
		if (url == string.Empty)
			return;

		StartCoroutine(GetFromWWWCoroutine(url, param, callback));
	}

	IEnumerator GetFromWWWCoroutine(string url, Action<WWW> callback) {
		WWW www = new WWW(url);
		// Yielding the WWW suspends the coroutine until the download finishes or fails.
		yield return www;
		if (www.error != null) {
			print(www.error);
			yield return null;
		}
		
		if (callback != null) {
			callback(www);
		}
		
		// The WWW is disposed as soon as the callback returns, so a callback must read text or
		// bytes synchronously and must not keep the object for later.
		www.Dispose();
		www = null;
	}

	IEnumerator GetFromWWWCoroutine(string url, string param, Action<WWW, string> callback) {
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null) {
			print(www.error);
			// As in the one-argument version, a failed request still reaches the callback after
			// one extra frame.
			yield return null;
		}
		
		if (callback != null) {
			callback(www, param);
		}
		
		www.Dispose();
		www = null;
	}

	/// <summary>
	/// Unlike GetFromWWW, no empty-url check is made before the coroutine starts.
	/// </summary>
	public void PostFromWWW(string url, WWWForm form, Action<WWW> callback) {
		StartCoroutine(PostFromWWWCoroutine(url, form, callback));
	}

	IEnumerator PostFromWWWCoroutine(string url, WWWForm form, Action<WWW> callback) {
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/ x-www-form-urlencoded");
		
		// Constructing WWW with a form sends the form fields as the body of a POST request.
		WWW www = new WWW(url, form);
		yield return www;
		if (www.error != null) {
			print(www.error);
			yield return null;
		}
		
		if (callback != null) {
			callback(www);
		}
		
		www.Dispose();
		www = null;
	}

	public void SubmitAchievementToServer(){
		string userId = PlayerPrefs.GetString("UserId");
		// PlayerPrefs.GetString returns an empty string for a key that was never set, so with no
		// stored user the method returns early and nothing is sent.
		if(userId == String.Empty)
			return;
		
		// Missing integer keys read as 0, so unset counters are submitted as zero.
		int score = PlayerPrefs.GetInt("Score");
		int gold = PlayerPrefs.GetInt("Gold");
		int silver = PlayerPrefs.GetInt("Silver");
		int copper = PlayerPrefs.GetInt("Copper");
		string ip = String.Empty;

		string maxLevelsString = Common.GetMaxLevelsString();
		string listeningMaxLevelsString = Common.GetListeningMaxLevelsString();
		string symbolGameMaxLevelsString = Common.GetSymbolGameMaxLevelsString();
		string symbolAccentMaxLevelsString = Common.GetSymbolAccentMaxLevelsString();
		string grammarMaxLevelsString = Common.GetGrammarMaxLevelsString();
		string phraseMaxLevelsString = Common.GetPhraseMaxLevelsString();

		int oralMaxLevel = PlayerPrefs.GetInt("OralMaxLevel");
		string version = Common.GetVersionName();
		// Common assembles the whole URL from these values; the request goes out with a null
		// callback, so the server's reply is ignored.
		string url = Common.GetAchievementInfoUrl(userId, score, gold, silver, copper, maxLevelsString, listeningMaxLevelsString,
		                                          symbolGameMaxLevelsString, symbolAccentMaxLevelsString, grammarMaxLevelsString, 
		                                          phraseMaxLevelsString, oralMaxLevel, ip, version);
		GetFromWWW(url, null);
	}

	public void SubmitGradeAchievementToServer(){
		string userId = PlayerPrefs.GetString("UserId");
		if(userId == String.Empty)
			return;

		// Same user check as above, but only the grade-specific level strings and the user id go
		// into this URL.
		string maxLevelsString = Common.GetGradeMaxLevelsString();
		string listeningMaxLevelsString = Common.GetGradeListeningMaxLevelsString();
		string symbolGameMaxLevelsString = Common.GetGradeSymbolMaxLevelsString();
		string phraseMaxLevelsString = Common.GetGradePhraseMaxLevelsString();
		string version = Common.GetVersionName();

		string url = Common.GetGradeAchievementInfoUrl(userId, maxLevelsString, listeningMaxLevelsString, symbolGameMaxLevelsString, phraseMaxLevelsString);
		GetFromWWW(url, null);
	}

	public void SubmitReadingAchievementToServer(){
		string userId = PlayerPrefs.GetString("UserId");
		if(userId == String.Empty)
			return;

		int score = PlayerPrefs.GetInt("Score");
		int gold = PlayerPrefs.GetInt("Gold");
		int silver = PlayerPrefs.GetInt("Silver");
		int copper = PlayerPrefs.GetInt("Copper");
		string ip = PlayerPrefs.GetString("IP");

		string readingMaxIndexesString = Common.GetReadingMaxIndexesString();
		string version = Common.GetVersionName();
		// The URL is built from the user id, score, the gold, silver and copper counts, and the
		// reading index string.
		string url = Common.GetReadingAchievementInfoUrl(userId, score, gold, silver, copper, readingMaxIndexesString);
		GetFromWWW(url, null);
	}

	public void SubmitListeningExamAchievementToServer(){
		string userId = PlayerPrefs.GetString("UserId");
		if(userId == String.Empty)
			return;
		
		int score = PlayerPrefs.GetInt("Score");
		int gold = PlayerPrefs.GetInt("Gold");
		int silver = PlayerPrefs.GetInt("Silver");
		int copper = PlayerPrefs.GetInt("Copper");
		string ip = PlayerPrefs.GetString("IP");
		
		string maxIndexesString = Common.GetListeningExamMaxIndexesString();
		string version = Common.GetVersionName();
		string url = Common.GetListeningExamAchievementInfoUrl(userId, score, gold, silver, copper, maxIndexesString);
		GetFromWWW(url, null);
	}

	public void SubmitListeningExerciseAchievementToServer(){
		string userId = PlayerPrefs.GetString("UserId");
		if(userId == String.Empty)
			return;

		int score = PlayerPrefs.GetInt("Score");
		int gold = PlayerPrefs.GetInt("Gold");
		int silver = PlayerPrefs.GetInt("Silver");
		int copper = PlayerPrefs.GetInt("Copper");
		string ip = PlayerPrefs.GetString("IP");
		
		string listeningMaxIndexesString = Common.GetListeningExerciseMaxIndexesString();
		string version = Common.GetVersionName();
		string url = Common.GetListeningExerciseAchievementInfoUrl(userId, score, gold, silver, copper, listeningMaxIndexesString);
		GetFromWWW(url, null);
	}

	public void SubmitWordCompetitionToServer(int degreeIndex, string userId, double bestTime){
		// Competition submissions take the user id as an argument and do not check it for
		// emptiness; the stored IP is read here and included in the URL.
		string ip = PlayerPrefs.GetString("IP");
		string url = Common.GetWordCompetitionInfoUrl(degreeIndex, userId, bestTime, ip);
		GetFromWWW(url, null);
	}
	
	
	public void SubmitListeningCompetitionToServer(int degreeIndex, string userId, double bestTime){
		string ip = PlayerPrefs.GetString("IP");
		string url = Common.GetListeningCompetitionInfoUrl(degreeIndex, userId, bestTime, ip);
		GetFromWWW(url, null);
	}

	
	public void SubmitSymbolCompetitionToServer(int degreeIndex, string userId, double bestTime){
		string ip = PlayerPrefs.GetString("IP");
		string url = Common.GetSymbolCompetitionInfoUrl(degreeIndex, userId, bestTime, ip);
		GetFromWWW(url, null);
	}

	public void SubmitPhraseCompetitionToServer(int degreeIndex, string userId, double bestTime){
		string ip = PlayerPrefs.GetString("IP");
		string url = Common.GetPhraseCompetitionInfoUrl(degreeIndex, userId, bestTime, ip);
		GetFromWWW(url, null);
	}

	public void SubmitOralCompetitionToServer(string userId, double bestTime){
		string ip = PlayerPrefs.GetString("IP");
		string url = Common.GetOralCompetitionInfoUrl(userId, bestTime, ip);
		GetFromWWW(url, null);
	}

	public void SubmitClickStatToServer(string buttonName){
		// Records a button click by name; as with the other submissions, the reply is neither
		// awaited nor inspected.
		string url = Common.GetClickStatUrl(buttonName);
		GetFromWWW(url, null);
	}

	public void SubmitPlayTimeStatToServer(DateTime startTime, string scene, string mode){
		// Elapsed time is truncated toward zero to whole seconds, measured against DateTime.Now: a
		// start 90.7 seconds ago gives 90.
		int seconds = (int)(DateTime.Now - startTime).TotalSeconds;
		string url = Common.GetPlayTimeStatUrl(scene, mode, seconds);
		GetFromWWW(url, null);
	}
}
