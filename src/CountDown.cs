/*
 * Runs a pausable stopwatch for the competition panels and writes the elapsed time into its own
 * Text each frame. Elapsed time is the current running segment plus all earlier segments kept in
 * spans. StartCountDown clears them; PauseCountDown stores the current one and hides the active
 * panel's answer buttons. ResumeCountDown starts a new segment and shows the buttons again, and
 * EndCountDown hands span's total to the panel matching gameManager.competitionType.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class CountDown : MonoBehaviour
{
		public GameManager gameManager;
	
		private bool countDown;

		private DateTime startTime;

		/// <summary>
		/// Last computed elapsed total. EndCountDown reads it as is, so it holds whatever
		/// GetTimeString or PauseCountDown last computed.
		/// </summary>
		private TimeSpan span;

		/// <summary>
		/// Lengths of finished segments, one per pause since StartCountDown.
		/// </summary>
		private List<TimeSpan> spans = new List<TimeSpan> ();
	
		void Start ()
		{
				Common.SetFontSize (this.gameObject, 0.7f);
		}
	
		void Update ()
		{
				// While paused or stopped, the label keeps its last text.
				if (!this.countDown) {
						return;
				}
		
				this.gameObject.GetComponent<Text> ().text = this.GetTimeString ();
		}
		
		private string GetTimeString ()
		{
				DateTime currentTime = System.DateTime.Now;
		
				// The running segment plus every stored segment. For example, 3 seconds running
				// after pauses of 10 and 5 seconds gives 18 seconds.
				this.span = currentTime - this.startTime;

				for (int i = 0; i < this.spans.Count; i++) {
						this.span += this.spans [i];
				}

				// Hours appear only when non-zero. A span of 1 minute 5.042 seconds shows as
				// 01:05:042. Days are not shown.
				string countDownText = String.Format ("{0}{1}{2}{3}", 
			                               this.span.Hours == 0 ? String.Empty : this.span.Hours.ToString ("00") + ":", 
			                               this.span.Minutes.ToString ("00") + ":", 
			                               this.span.Seconds.ToString ("00") + ":", 
			                               this.span.Milliseconds.ToString ("000"));

				return countDownText;
		}
	
		/// <summary>
		/// Stores the segment that just ended and stops Update until the count is resumed.
		/// </summary>
		public void PauseCountDown ()
		{
				DateTime currentTime = System.DateTime.Now;

				this.span = currentTime - this.startTime;

				this.spans.Add (this.span);

				// After the new segment is stored, span is recomputed as the sum of all segments,
				// so EndCountDown after a pause gets the exact total.
				this.span = TimeSpan.Zero;
				for (int i = 0; i < this.spans.Count; i++) {
						this.span += this.spans [i];
				}

				this.countDown = false;
		
				if (gameManager.competitionType == "Symbol") {
						this.gameManager.symbolCompetitionPanel.GetComponent<SymbolCompetition> ().HideOptionButtons ();
				}
		
				if (gameManager.competitionType == "Word") {
						this.gameManager.wordCompetitionPanel.GetComponent<WordCompetition> ().HidePartWordButtons ();
				}
		
				if (gameManager.competitionType == "Listening") {
						this.gameManager.listeningCompetitionPanel.GetComponent<ListeningCompetition> ().HideOptionButtons ();
				}
			
				if (gameManager.competitionType == "Phrase") {
						this.gameManager.phraseCompetitionPanel.GetComponent<PhraseCompetition> ().HideOptionButtons ();
				}
			
				if (gameManager.competitionType == "Oral") {
						this.gameManager.oralCompetitionPanel.GetComponent<OralCompetition> ().HideOptionButtons ();
				}
		}
	
		public void ResumeCountDown ()
		{
				// A new segment starts now, so paused time is not counted.
				this.startTime = System.DateTime.Now;
		
				this.countDown = true;

				if (gameManager.competitionType == "Symbol") {
						this.gameManager.symbolCompetitionPanel.GetComponent<SymbolCompetition> ().ShowOptionButtons ();
				}
		
				if (gameManager.competitionType == "Word") {
						this.gameManager.wordCompetitionPanel.GetComponent<WordCompetition> ().ShowPartWordButtons ();
				}
		
				if (gameManager.competitionType == "Listening") {
						this.gameManager.listeningCompetitionPanel.GetComponent<ListeningCompetition> ().ShowOptionButtons ();
				}
			
				if (gameManager.competitionType == "Phrase") {
						this.gameManager.phraseCompetitionPanel.GetComponent<PhraseCompetition> ().ShowOptionButtons ();
				}
			
				if (gameManager.competitionType == "Oral") {
						this.gameManager.oralCompetitionPanel.GetComponent<OralCompetition> ().ShowOptionButtons ();
				}
		}
	
		public void StartCountDown ()
		{
				this.gameObject.SetActive (true);
				// Clearing earlier segments makes each run start from zero.
				this.spans.Clear ();
				this.startTime = System.DateTime.Now;
				this.countDown = true;
		}
	
		public void EndCountDown ()
		{
				if (gameManager.competitionType == "Symbol") {
						this.gameManager.symbolCompetitionPanel.GetComponent<SymbolCompetition> ().totalMilliseconds = this.span.TotalMilliseconds;
				}
		
				if (gameManager.competitionType == "Word") {
						this.gameManager.wordCompetitionPanel.GetComponent<WordCompetition> ().totalMilliseconds = this.span.TotalMilliseconds;
				}
		
				if (gameManager.competitionType == "Listening") {
						this.gameManager.listeningCompetitionPanel.GetComponent<ListeningCompetition> ().totalMilliseconds = this.span.TotalMilliseconds;
				}
			
				if (gameManager.competitionType == "Phrase") {
						this.gameManager.phraseCompetitionPanel.GetComponent<PhraseCompetition> ().totalMilliseconds = this.span.TotalMilliseconds;
				}
			
				if (gameManager.competitionType == "Oral") {
						this.gameManager.oralCompetitionPanel.GetComponent<OralCompetition> ().totalMilliseconds = this.span.TotalMilliseconds;
				}
												
				this.countDown = false;
		}
}
