/*
 * Shows the end-of-competition result panel. It sets its labels, counts the finish time and the
 * stored best time up from zero, and asks a server for the player's rank. Show is the entry point:
 * it reads gameManager.competitionType and this object's degreeIndex and totalMilliseconds, so
 * those must be set before it is called. DOTween moves millisecondsUpdating and
 * bestMillisecondsUpdating toward their targets while Update copies them into the labels each
 * frame. When the best-time count ends, a bonus animation adds to the score, and the ranking reply
 * arrives through Network.GetFromWWW at the WWW overload of ShowCurrentRanking.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class CompetitionResult : MonoBehaviour
{
		public GameManager gameManager;

		public GameObject returnButton;

		public GameObject gameTitleText;

		public GameObject degreeText;

		public GameObject timeText;

		public GameObject bestText;

		public GameObject descriptionText;

		public GameObject replayButton;

		public GameObject rankingButton;

		public GameObject shareButton;

		public GameObject animateBonusText;

		public GameObject loadingTipImage;

		public int degreeIndex;

		public double totalMilliseconds;

		public double bestTime;

		/// <summary>
		/// Animated value shown in the time label; PlayTimeAnimation tweens it from 0 up to
		/// totalMilliseconds.
		/// </summary>
		public double millisecondsUpdating;

		/// <summary>
		/// Animated value shown in the best-time label; PlayBestTimeAnimation tweens it from 0 up
		/// to bestTime.
		/// </summary>
		public double bestMillisecondsUpdating;

		public string displayFrom;

		/// <summary>
		/// Resting screen position of the bonus text, captured in Show; each bonus animation flies
		/// the text back here.
		/// </summary>
		private Vector2 originPositionOfAnimateBonusText;

		private void Start ()
		{
				Common.SetControlSize (this.returnButton, Screen.width / Common.widthReturnButtonUnit);
		}
	
		void Update ()
		{
				// Uses <= so the final frame, where the tween lands exactly on the target, is
				// still written to the label.
				if (this.millisecondsUpdating <= this.totalMilliseconds) {
						this.timeText.GetComponent<Text> ().text = Common.GetTimeString (this.millisecondsUpdating);
				}
		
				if (bestMillisecondsUpdating <= bestTime) {
						this.bestText.GetComponent<Text> ().text = "最佳：" + Common.GetTimeString (this.bestMillisecondsUpdating);
				}
		}

		private void SetTexts ()
		{
				gameTitleText.GetComponent<Text> ().text = "英语消消乐";
				Common.SetFontSize (gameTitleText);
		
				String sDegreeText = String.Empty;
		
				// Only these four types get a degree label built from type and mode names; any
				// other type leaves the label empty unless the Oral branch below matches.
				if (this.gameManager.competitionType == "Word" || this.gameManager.competitionType == "Listening" || this.gameManager.competitionType == "Symbol" || this.gameManager.competitionType == "Phrase") {
						sDegreeText = (Common.GetTypeName (this.gameManager.competitionType) + "擂台-" + Common.GetModeName (this.degreeIndex)).Replace (" ", String.Empty);
				}
		
				if (this.gameManager.competitionType == "Oral") {
						sDegreeText = "口语擂台";
				}
		
				degreeText.GetComponent<Text> ().text = sDegreeText;
				Common.SetFontSize (degreeText);
		
				Common.SetFontSize (timeText);
		
				Common.SetFontSize (bestText);
		
				// The description starts empty and stays empty unless the ranking reply parses.
				descriptionText.GetComponent<Text> ().text = String.Empty;
				Common.SetFontSize (descriptionText, 0.3f);
		}

		private void SetButtonTexts ()
		{
				this.replayButton.GetComponentInChildren<Text> ().text = "重  来";
				Common.SetFontSize (this.replayButton, 0.6f);
		
				this.rankingButton.GetComponentInChildren<Text> ().text = "排行榜";
				Common.SetFontSize (this.rankingButton, 0.6f);
		
				this.shareButton.GetComponentInChildren<Text> ().text = "分  享";
				Common.SetFontSize (this.shareButton, 0.6f);	
		}
	
		public void Show ()
		{
				this.gameManager.display = "CompetitionResult";
				gameObject.SetActive (true);

				this.loadingTipImage.SetActive(false);
		
				gameObject.transform.position = new Vector2 (Screen.width / 2, Screen.height / 2);
				// Captured after the panel is moved to screen centre, so the origin matches the
				// layout the bonus text returns to.
				this.originPositionOfAnimateBonusText = this.animateBonusText.transform.position;
		
				SetTexts ();
				SetButtonTexts ();
		
				PlayTimeAnimation ();
		
				PlayBestTimeAnimation ();

				this.ShowCurrentRanking (this.totalMilliseconds);
		}

		public void PlayTimeAnimation ()
		{			
				this.millisecondsUpdating = 0;
		
				// Counts from 0 to totalMilliseconds over 2 seconds; Update reads the
				// getter-setter target field, not the tween.
				Tweener currentTimeTweener = DOTween.To (() => this.millisecondsUpdating, x => this.millisecondsUpdating = x, this.totalMilliseconds, 2f);
				currentTimeTweener.SetEase (Ease.InOutSine);
		}
	
		public void PlayBestTimeAnimation ()
		{			
				this.bestMillisecondsUpdating = 0;
		
				if (this.gameManager.competitionType == "Word" || this.gameManager.competitionType == "Listening" || this.gameManager.competitionType == "Phrase" || this.gameManager.competitionType == "Symbol") {
						// The key includes degreeIndex, so each mode keeps its own best time. A
						// missing key reads as 0, and then the best label just shows zero. A type
						// matching neither branch keeps the previous bestTime.
						this.bestTime = PlayerPrefs.GetFloat ("BestTime" + this.degreeIndex);
				}
		
				if (this.gameManager.competitionType == "Oral") {
						this.bestTime = PlayerPrefs.GetFloat ("OralBestTime");
				}
		
				Tweener bestTimeTweener = DOTween.To (() => this.bestMillisecondsUpdating, x => this.bestMillisecondsUpdating = x, this.bestTime, 2f);
				bestTimeTweener.SetEase (Ease.InOutSine);
				// The bonus starts only after the best-time count ends, about 2 seconds after
				// Show, flying from the time label's position.
				bestTimeTweener.OnComplete (delegate() {
						this.PlayBonusAnimation (this.timeText.transform.position, Common.competitionBonus);
				});
		}

		/// <summary>
		/// Chooses the ranking URL by competition type and sends the current time. If no type
		/// matches, url stays empty and is still requested. The reply comes back to the WWW
		/// overload below.
		/// </summary>
		private void ShowCurrentRanking (double bestTime)
		{
				Common.PlayLoadingTipAnimation(this.loadingTipImage);

				String url = String.Empty;
				
				if (this.gameManager.competitionType == "Symbol") {
						url = Common.GetCurrentSymbolCompetitionRankingInfoUrl (this.degreeIndex, bestTime);
				}
				
				if (this.gameManager.competitionType == "Word") {
						url = Common.GetCurrentWordCompetitionRankingInfoUrl (this.degreeIndex, bestTime);
				}
				
				if (this.gameManager.competitionType == "Listening") {
						url = Common.GetCurrentListeningCompetitionRankingInfoUrl (this.degreeIndex, bestTime);
				}
				
				if (this.gameManager.competitionType == "Phrase") {
						url = Common.GetCurrentPhraseCompetitionRankingInfoUrl (this.degreeIndex, bestTime);
				}
				
				if (this.gameManager.competitionType == "Oral") {
						url = Common.GetCurrentOralCompetitionRankingInfoUrl (bestTime);
				}
				
				this.gameManager.GetComponent<Network> ().GetFromWWW (url, ShowCurrentRanking);
		}

		private void PlayBonusAnimation (Vector2 positionFrom, int bonus)
		{
				this.animateBonusText.GetComponent<Text> ().text = "+" + bonus;
				Common.SetFontSize (this.animateBonusText, 0.6f);
		
				// Resets scale, which the previous run shrank to 0, so a repeated bonus is visible
				// again.
				this.animateBonusText.transform.localScale = new Vector2 (1, 1);
		
				this.animateBonusText.transform.position = positionFrom;
		
				this.animateBonusText.GetComponent<RectTransform> ().DOScale (0.5f, 1.5f).SetEase (Ease.InOutSine);
				// Moves and shrinks together for 1.5 seconds, then shrinks to 0 over 1 second.
				// UpdateScore runs only after that last step, so the score changes when the text
				// disappears.
				this.animateBonusText.GetComponent<RectTransform> ().DOMove (this.originPositionOfAnimateBonusText, 1.5f).SetEase (Ease.InOutSine).OnComplete (delegate() {
						this.animateBonusText.GetComponent<RectTransform> ().DOScale (0, 1).OnComplete (delegate() {
								this.gameManager.UpdateScore (bonus, true);	
						});
				});;
		}

		/// <summary>
		/// Parses a reply shaped like a flat object of two key:value pairs. The first value is
		/// taken as rank and the second as count. Any empty, non-object or "false" reply, or any
		/// parse exception, leaves the description unchanged.
		/// </summary>
		private void ShowCurrentRanking (WWW www)
		{
				try {
						Common.StopLoadingTipAnimation(this.loadingTipImage);
			
						String text = www.text.Trim ();
			
						if (text.Length == 0) {
								return;
						}
			
						if (!text.Contains ("{") || !text.Contains ("}") || text == "false") {
								return;
						}
			
						// Strips quotes and braces. For example, {"a":4,"b":20} becomes a:4,b:20,
						// giving rank 4 and count 20.
						text = text.Replace ("\"", String.Empty).Replace ("{", String.Empty).Replace ("}", String.Empty);
						int rank = Int32.Parse (text.Split (new char[]{','})[0].Split (new char[]{':'}) [1]);
						int count = Int32.Parse (text.Split (new char[]{','})[1].Split (new char[]{':'}) [1]);
			
						// Fraction of players below this rank, rounded to two places. With rank 4
						// and count 20: (20-4)/20 = 0.8. The text then shows rank 5 (rank is shown
						// plus one) and 80.
						double cent = Math.Round(Convert.ToDouble(count - rank) / Convert.ToDouble(count), 2);
			
						string description = string.Format ("本次比赛排名{0}，击败了全国{1}%的玩家！", rank + 1, cent * 100);
			
						this.descriptionText.GetComponent<Text> ().text = description;
						Common.SetFontSize (this.descriptionText, 0.25f);
				} catch (Exception) {
				}
		}

		public void OnReplayClick ()
		{
				// Hides the result panel, then clears and replays the in-animation of the panel
				// matching the current competition type.
				gameObject.SetActive (false);

			if (this.gameManager.competitionType == "Word") {
				this.gameManager.wordCompetitionPanel.GetComponent<WordCompetition> ().ClearContainers ();
				this.gameManager.wordCompetitionPanel.GetComponent<WordCompetition> ().PlayInAnimation ();
			}
			
			if (this.gameManager.competitionType == "Listening") {
				this.gameManager.listeningCompetitionPanel.GetComponent<ListeningCompetition> ().ClearContainers ();
				this.gameManager.listeningCompetitionPanel.GetComponent<ListeningCompetition> ().PlayInAnimation ();
			}
			
			if (this.gameManager.competitionType == "Symbol") {
				this.gameManager.symbolCompetitionPanel.GetComponent<SymbolCompetition> ().ClearContainers ();
				this.gameManager.symbolCompetitionPanel.GetComponent<SymbolCompetition> ().PlayInAnimation ();
			}
			
			if (this.gameManager.competitionType == "Phrase") {
				this.gameManager.phraseCompetitionPanel.GetComponent<PhraseCompetition> ().ClearContainers ();
				this.gameManager.phraseCompetitionPanel.GetComponent<PhraseCompetition> ().PlayInAnimation ();
			}
			
			if (this.gameManager.competitionType == "Oral") {
				this.gameManager.oralCompetitionPanel.GetComponent<OralCompetition> ().ClearContainers ();
				this.gameManager.oralCompetitionPanel.GetComponent<OralCompetition> ().PlayInAnimation ();
			}
		}

		public void OnRankingClick ()
		{
				Common.PlaySoundAudio ("button_click");

				String userId = PlayerPrefs.GetString ("UserId");

				// The ranking panel gets this panel's gameManager and degreeIndex. displayFrom
				// tells it where to go back to.
				CompetitionRanking competitionRankingPanel = this.gameManager.competitionRankingPanel.GetComponent<CompetitionRanking> ();
				
				competitionRankingPanel.gameManager = gameManager;
				competitionRankingPanel.degreeIndex = this.degreeIndex;

				competitionRankingPanel.displayFrom = "CompetitionResult";
				competitionRankingPanel.PlayInAnimation ();
		}

		public void OnShareClick ()
		{
				Common.PlaySoundAudio ("button_click");

				// The score is passed only on the iPhone branch; the Android branch shares a
				// screenshot instead.
				int score = PlayerPrefs.GetInt ("Score");

				if (Common.IsAndroid ()) {
						this.gameManager.ShareScreenshot (false);
				}
		
				if (Common.IsIPhone ()) {
						IOSBridge.Share (score);
				}
		}

		/// <summary>
		/// The four quiz-style types return to the word competition select screen. Oral returns to
		/// the general competition select panel and sets display itself.
		/// </summary>
		public void OnReturnClick ()
		{															
				if (this.gameManager.competitionType == "Word") {
						this.gameManager.wordCompetitionPanel.GetComponent<WordCompetition> ().ClearContainers ();
						this.gameManager.wordCompetitionPanel.SetActive (false);
			
						this.gameManager.wordCompetitionSelectPanel.GetComponent<WordCompetitionSelect> ().Show ();
				}
		
				if (this.gameManager.competitionType == "Listening") {
						this.gameManager.listeningCompetitionPanel.GetComponent<ListeningCompetition> ().ClearContainers ();
						this.gameManager.listeningCompetitionPanel.SetActive (false);
			
						this.gameManager.wordCompetitionSelectPanel.GetComponent<WordCompetitionSelect> ().Show ();
				}
		
				if (this.gameManager.competitionType == "Symbol") {
						this.gameManager.symbolCompetitionPanel.GetComponent<SymbolCompetition> ().ClearContainers ();
						this.gameManager.symbolCompetitionPanel.SetActive (false);
			
						this.gameManager.wordCompetitionSelectPanel.GetComponent<WordCompetitionSelect> ().Show ();
				}
		
				if (this.gameManager.competitionType == "Phrase") {
						this.gameManager.phraseCompetitionPanel.GetComponent<PhraseCompetition> ().ClearContainers ();
						this.gameManager.phraseCompetitionPanel.SetActive (false);
			
						this.gameManager.wordCompetitionSelectPanel.GetComponent<WordCompetitionSelect> ().Show ();
				}
		
				if (this.gameManager.competitionType == "Oral") {
						this.gameManager.oralCompetitionPanel.GetComponent<OralCompetition> ().ClearContainers ();
						this.gameManager.oralCompetitionPanel.SetActive (false);

						this.gameManager.competitionSelectPanel.SetActive (true);
						this.gameManager.display = "CompetitionSelect";
				}
		
				// Slides the result panel off to the left over 0.3 seconds; it is not deactivated
				// here.
				gameObject.transform.GetComponent<RectTransform> ().DOMoveX (-Screen.width / 2, 0.3f);
		}
}
