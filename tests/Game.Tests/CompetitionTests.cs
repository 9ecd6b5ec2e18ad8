/*
 * Plays the competition and ranking screens end to end through TestGame, which takes text commands
 * (click, call, key, wait) and returns the screen as text that the helpers search with regular
 * expressions. Open brings a game to the start of a junior competition. Play then asks an answer
 * function which buttons to click, round after round, until the result panel appears. The answer
 * functions work out the right buttons from what the screen shows and from the Resources data
 * files. The facts check result texts, PlayerPrefs best times and score, and the local server's
 * rankings. ScoreRanking seeds that server with players for the score-ranking facts.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CompetitionTests
	{
		/// <summary>
		/// Play treats this path appearing in a click's output, with a "+ " prefix, as the end of a
		/// competition.
		/// </summary>
		const string Result = "competitionResultPanel/timeText";

		// 擂台 → type → 初中, with the option and degree names the scene held.
		static TestGame Open(string button, string option)
		{
			TestGame game = new TestGame("competitionSelectPanel/" + button + " ModeButton.option " + option,
				"wordCompetitionSelectPanel/juniorButton name JuniorButton");
			game.Do("call Welcome.OnCompetitionClick");
			game.Do("click competitionSelectPanel/" + button);
			// The oral mode has no degree choice and opens straight on its description, as the
			// oral fact checks right after Open, so only the other modes click the junior button.
			if (option != "OralCompetition")
				game.Do("click wordCompetitionSelectPanel/JuniorButton");
			return game;
		}

		static string[][] Data(string name, char separator)
		{
			// Data reads the file from the test output directory and splits it into '#'-separated
			// records of separator-separated fields. Trim drops outer whitespace first, so
			// "a$b#c$d\n" with '$' gives [["a","b"],["c","d"]].
			string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", name + ".txt"));
			return text.Trim().Split('#').Select(r => r.Split(separator)).ToArray();
		}

		static string Shown(string screen, string path)
		{
			// The greedy group runs to the last quote on that line, so `wordText "abc"` gives abc.
			// When the path is not on screen the failed match's group value is "", not an
			// exception.
			return Regex.Match(screen, Regex.Escape(path) + " \"(.*)\"").Groups[1].Value;
		}

		// The buttons under a panel's rootWordPanel: path and label.
		static string[][] Buttons(string screen, string panel)
		{
			// panel is put into the pattern unescaped, so it is read as a regex, and \S+ requires
			// paths without spaces. Each match yields a pair: [0] is the path, usable in a "click"
			// command, and [1] is the quoted label.
			return Regex.Matches(screen, "(" + panel + "/rootWordPanel/\\S+) \\[button\\] \"(.*)\"").Cast<Match>()
				.Select(m => new[] { m.Groups[1].Value, m.Groups[2].Value }).ToArray();
		}

		// Plays until the result shows; answer gives the buttons to touch for what the screen asks.
		static string Play(TestGame game, Func<string, string[]> answer)
		{
			// The screen is read again each round, so the answer always sees the current question.
			// An answer that returns no buttons just lets the loop spin, and after 100 rounds
			// without the result Play throws.
			for (int i = 0; i < 100; i++) {
				foreach (string button in answer(game.Screen())) {
					string shown = game.Do("click " + button);
					if (shown.Contains("+ " + Result))
						return shown + game.Do("wait 6");
				}
			}
			throw new InvalidOperationException("no result");
		}

		// 单词擂台: the parts of a word that stand one in each column, from the left.
		static string[] WordAnswer(string screen)
		{
			// Buttons are grouped by the third path segment
			// (wordCompetitionPanel/rootWordPanel/<column>/...), giving the columns in the order
			// they first appear on screen.
			var columns = Buttons(screen, "wordCompetitionPanel").GroupBy(b => b[0].Split('/')[2]).ToArray();
			// parts is declared before it is assigned so that the lambda can call itself.
			Func<int, string, string[]> parts = null;
			// parts(i, rest) returns the button paths for columns i onward that spell rest
			// exactly, or null. For "teacher" with columns "tea" | "ch" | "er", the trace is "tea"
			// → "cher" → "er" → "" at the last column, giving three paths. Empty labels are
			// skipped so that they never consume nothing.
			parts = (i, rest) => i == columns.Length ? (rest == "" ? new string[0] : null)
				: columns[i].Where(b => b[1].Length > 0 && rest.StartsWith(b[1]))
					.Select(b => parts(i + 1, rest.Substring(b[1].Length))?.Prepend(b[0]).ToArray()).FirstOrDefault(p => p != null);
			// Each junior word in CompWordJunior (field 0) is tried in file order until one fits
			// the columns. If none fits, no buttons are clicked that round.
			return Data("CompWordJunior", '$').Select(r => parts(0, r[0])).FirstOrDefault(p => p != null) ?? new string[0];
		}

		// 听力 and 短语: the first option not yet shown wrong, "(word) meaning".
		static Func<string, string[]> Untried(string panel)
		{
			// First throws when every button label starts with "(" or when the panel has no
			// buttons.
			return screen => new[] { Buttons(screen, panel).First(b => !b[1].StartsWith("("))[0] };
		}

		// 音标: the symbol of the word's phonogram that stands at the first blank.
		static string[] SymbolAnswer(string screen)
		{
			// The word is the wordText value up to its first backslash.
			string word = Shown(screen, "symbolCompetitionPanel/wordText").Split('\\')[0];
			Match shown = Regex.Match(screen, "symbolCompetitionPanel/phonogramText \"(.+)： \\\\n\\[ (.*) \\]\"");
			// Each ProdWordJunior record holds the word in field 0 and its phonograms, split by
			// '|', in field 1.
			string[] phonograms = Data("ProdWordJunior", '$').First(r => r[0] == word)[1].Split('|');
			// The label before the colon chooses the pronunciation: 美音 takes the second phonogram
			// and any other label takes the first.
			string full = phonograms[shown.Groups[1].Value == "美音" ? 1 : 0].Trim('[', ']');
			// The blank's offset in the shown phonogram is taken as the same offset in the full
			// one, so for full "kæt" shown as "k___t" the offset is 1 and rest is "æt".
			string rest = full.Substring(shown.Groups[2].Value.IndexOf("___"));
			// Labels are compared without brackets or spaces, and the longest matching label wins,
			// so a two-character symbol is chosen over its one-character prefix.
			return new[] { Buttons(screen, "symbolCompetitionPanel").Where(b => rest.StartsWith(b[1].Trim('[', ']', ' ')))
				.OrderByDescending(b => b[1].Length).First()[0] };
		}

		// 口语: the word of the sentence that stands at the first blank.
		static string[] OralAnswer(string screen)
		{
			// Splitting at "_____" leaves the fixed text between the blanks.
			string[] pieces = Shown(screen, "oralCompetitionPanel/englishText").Split(new[] { "_____" }, StringSplitOptions.None);
			Regex sentence = new Regex("^" + string.Join("(\\S+?)", pieces.Select(Regex.Escape)) + "$");
			// Only the first blank's word is needed. First throws when no sentence in
			// ProdOralEnglish (field 0) fits.
			string word = Data("ProdOralEnglish", '|').Select(r => sentence.Match(r[0])).First(m => m.Success).Groups[1].Value;
			return new[] { Buttons(screen, "oralCompetitionPanel").First(b => b[1] == word)[0] };
		}

		[Fact]
		public void WordCompetitionRunsFiveLevelsThenSavesSubmitsAndAddsTheBonus()
		{
			using (TestGame game = Open("wordButton", "WordCompetition")) {
				game.RegisterOnServerAndLogOn("tom@mail.example", "secret1");
				Assert.Contains("wordCompetitionPanel/remainText \"剩余：20\"", game.Screen());
				string result = Play(game, WordAnswer);
				Assert.Contains("competitionResultPanel/degreeText \"单词擂台-初中\"", result);
				Assert.Contains("competitionResultPanel/descriptionText \"本次比赛排名1，击败了全国100%的玩家！\"", result);
				// BestTime0 is the best-time key for the junior word competition, the same degree
				// index 0 used in the ranking query below. Both the result text and the best text
				// must show it, since a first run sets the best.
				float best = PlayerPrefs.GetFloat("BestTime0");
				Assert.Contains(Result + " \"" + Common.GetTimeString(best) + "\"", game.Screen());
				Assert.Contains("competitionResultPanel/bestText \"最佳：" + Common.GetTimeString(best) + "\"", game.Screen());
				// The run adds Common.competitionBonus to the Score pref. 2000 is the score a
				// newly registered, logged-on player holds, as the score-ranking fact also shows.
				Assert.Equal(2000 + Common.competitionBonus, PlayerPrefs.GetInt("Score"));
				Assert.Contains("\"userid\":\"tom@mail.example\"", game.Ask("competition.php?action=getcompetitionranking&degreeindex=0&start=0&count=50"));
			}
		}

		[Fact]
		public void PauseStopsTheClockAndQuittingAsksFirst()
		{
			using (TestGame game = Open("wordButton", "WordCompetition")) {
				// The 1.5 s sleep is paused time the clock must not count. The check itself is
				// only that the word parts and the countdown come back, with the countdown
				// starting 00:00:.
				Assert.Contains("+ wordCompetitionPanel/pauseButton/Text \"继 续\"", game.Do("call WordCompetition.OnPauseClick"));
				Assert.DoesNotContain("partWordButton", game.Screen());
				Thread.Sleep(1500);
				string resumed = game.Do("call WordCompetition.OnPauseClick");
				Assert.Contains("partWordButton", resumed);
				Assert.Contains("+ wordCompetitionPanel/countDownText \"00:00:", resumed);
				// Escape asks before quitting. Cancelling leaves the panel, with no "-
				// ...headerText" line. Confirming removes it and returns to the degree selection,
				// from which two more Escapes reach Welcome.
				Assert.Contains("确定要退出擂台吗？", game.Do("key Escape"));
				Assert.DoesNotContain("- wordCompetitionPanel/headerText", game.Do("call TipQuitCompetition.OnCancelClick"));
				game.Do("key Escape");
				Assert.Contains("- wordCompetitionPanel/headerText", game.Do("call TipQuitCompetition.OnConfirmClick"));
				Assert.Equal("WordCompetitionSelect", game.host.gameManager.display);
				game.Do("key Escape");
				game.Do("key Escape");
				Assert.Equal("Welcome", game.host.gameManager.display);
			}
		}

		[Fact]
		public void ListeningCompetitionRunsToItsResult()
		{
			using (TestGame game = Open("listeningButton", "ListeningCompetition")) {
				game.RegisterOnServerAndLogOn("tom@mail.example", "secret1");
				string result = Play(game, Untried("listeningCompetitionPanel"));
				Assert.Contains("competitionResultPanel/degreeText \"听力擂台-初中\"", result);
				Assert.Contains("competitionResultPanel/descriptionText \"本次比赛排名1，击败了全国100%的玩家！\"", result);
				Assert.True(PlayerPrefs.GetFloat("BestTime100") > 0);
			}
		}

		[Fact]
		public void SymbolCompetitionRunsToItsResult()
		{
			using (TestGame game = Open("symbolButton", "SymbolCompetition")) {
				Assert.Contains("competitionResultPanel/degreeText \"音标擂台-初中\"", Play(game, SymbolAnswer));
				Assert.True(PlayerPrefs.GetFloat("BestTime500") > 0);
			}
		}

		[Fact]
		public void PhraseCompetitionRunsToItsResult()
		{
			using (TestGame game = Open("phraseButton", "PhraseCompetition")) {
				Assert.Contains("competitionResultPanel/degreeText \"短语擂台-初中\"", Play(game, Untried("phraseCompetitionPanel")));
				Assert.True(PlayerPrefs.GetFloat("BestTime200") > 0);
			}
		}

		[Fact]
		public void OralCompetitionStartsAfterItsDescriptionAndKeepsOralBestTime()
		{
			using (TestGame game = Open("oralButton", "OralCompetition")) {
				// The oral mode opens on its description with no quit prompt, and play starts only
				// after OnStartClick.
				Assert.Contains("每个口语擂台包含10个随机选取的口语句子", game.Screen());
				Assert.DoesNotContain("确定要退出擂台吗？", game.Screen());
				game.Do("call OralCompetitionDescription.OnStartClick");
				Assert.Contains("competitionResultPanel/degreeText \"口语擂台\"", Play(game, OralAnswer));
				Assert.True(PlayerPrefs.GetFloat("OralBestTime") > 0);
				Assert.Contains("oralCompetitionPanel/remainText \"剩余：0\"", game.Screen());
				// With no degree screen in the oral mode, Return lands on CompetitionSelect and
				// one Escape reaches Welcome.
				game.Do("call CompetitionResult.OnReturnClick");
				Assert.Equal("CompetitionSelect", game.host.gameManager.display);
				game.Do("key Escape");
				Assert.Equal("Welcome", game.host.gameManager.display);
			}
		}

		[Fact]
		public void SlowerTimeKeepsTheBestAndSubmitsNothing()
		{
			using (TestGame game = Open("wordButton", "WordCompetition")) {
				game.RegisterOnServerAndLogOn("tom@mail.example", "secret1");
				// The fact depends on the played run taking longer than a stored best of 1. The
				// best, and its shown text 00:00:001, then stay, and nothing reaches the server's
				// ranking, which stays "[]".
				PlayerPrefs.SetFloat("BestTime0", 1);
				Assert.Contains("competitionResultPanel/bestText \"最佳：00:00:001\"", Play(game, WordAnswer));
				Assert.Equal(1, PlayerPrefs.GetFloat("BestTime0"));
				Assert.Equal("[]", game.Ask("competition.php?action=getcompetitionranking&degreeindex=0&start=0&count=50"));
			}
		}

		[Fact]
		public void CompetitionRankingListsTheFasterFirstWithMyPlace()
		{
			using (TestGame game = Open("wordButton", "WordCompetition")) {
				game.RegisterOnServer("bob@mail.example", "secret1");
				// bob's best time of 1 is submitted to the server directly. tom's slower run
				// therefore ranks 2 of 2, beating 50%. The list shows bob first and tom in the
				// second clone, whose name carries #2.
				game.Ask("competition.php?action=submitcompetition&degreeindex=0&userid=bob@mail.example&besttime=1");
				game.RegisterOnServerAndLogOn("tom@mail.example", "secret1");
				Assert.Contains("competitionResultPanel/descriptionText \"本次比赛排名2，击败了全国50%的玩家！\"", Play(game, WordAnswer));
				string ranking = game.Do("call CompetitionResult.OnRankingClick");
				Assert.Contains("competitionRankingItemImage(Clone)/userText \"bob@mail.example\"", ranking);
				Assert.Contains("competitionRankingItemImage(Clone)#2/userText \"tom@mail.example\"", ranking);
				Assert.Contains("competitionRankingPanel/myPositionText \"我的排名：2\"", ranking);
			}
		}

		[Fact]
		public void CompetitionRankingWithoutLogonShowsTheLogonTip()
		{
			using (TestGame game = Open("listeningButton", "ListeningCompetition")) {
				Play(game, Untried("listeningCompetitionPanel"));
				Assert.Contains("competitionRankingPanel/logonTipText \"登陆后可显示我的排名\"", game.Do("call CompetitionResult.OnRankingClick"));
				// The logon tip is checked by the panels' active states as well as by its text.
				CompetitionRanking ranking = game.host.gameManager.competitionRankingPanel.GetComponent<CompetitionRanking>();
				Assert.True(ranking.logonTipPanel.activeSelf);
				Assert.False(ranking.myRankingPanel.activeSelf);
				Assert.Contains("accountPanel/registerButton", game.Do("call CompetitionRanking.OnLogonClick"));
			}
		}

		[Fact]
		public void ReplayStartsAgainAndShareHandsOnTheScreenshot()
		{
			using (TestGame game = Open("phraseButton", "PhraseCompetition")) {
				Play(game, Untried("phraseCompetitionPanel"));
				// Share writes the screenshot into persistentDataPath and prints the Android share
				// chooser call. Replay then removes the result text and brings the phrase panel
				// back.
				string printed = game.Printed("call CompetitionResult.OnShareClick");
				Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, Common.screenshotName)));
				Assert.Contains("currentActivity.startActivity(android.content.Intent.createChooser)", printed);
				string replay = game.Do("call CompetitionResult.OnReplayClick");
				Assert.Contains("- " + Result, replay);
				Assert.Contains("+ phraseCompetitionPanel/remainText \"剩余：18\"", replay);
				Assert.Equal("PhraseCompetition", game.host.gameManager.display);
			}
		}

		// 积分排行榜 with players ahead of tom on the server.
		static TestGame ScoreRanking(int players)
		{
			TestGame game = new TestGame();
			// Player i gets score 9000 - i, so p0 ranks first and each seeded player stands ahead
			// of a new player at 2000.
			for (int i = 0; i < players; i++) {
				game.RegisterOnServer("p" + i + "@mail.example", "secret1");
				game.Ask("achievement.php?action=submitachievement&userid=p" + i + "@mail.example&score=" + (9000 - i) + "&gold=0&silver=0&copper=0");
			}
			return game;
		}

		[Fact]
		public void ScoreRankingShowsMyRankAndMoreLoadsTheNextPage()
		{
			// With one player more than a page holds, the first page ends at item #50 with p49 and
			// leaves p50 out. tom ranks 52nd, and More appends item #51 with p50.
			using (TestGame game = ScoreRanking(Common.countRankingItems + 1)) {
				game.RegisterOnServerAndLogOn("tom@mail.example", "secret1");
				string ranking = game.Do("call Welcome.OnRankingClick");
				Assert.Contains("rankingPanel/myScoreText \"我的排名：52   积分：2000\"", ranking);
				Assert.Contains("rankingItemImage(Clone)#50/userText \"p49@mail.example\"", ranking);
				Assert.DoesNotContain("p50@mail.example", ranking);
				string more = game.Do("click rankingPanel/itemsPanel/moreButton(Clone)");
				Assert.Contains("+ rankingPanel/itemsPanel/rankingItemImage(Clone)#51/positionText \"51\"", more);
				Assert.Contains("rankingItemImage(Clone)#51/userText \"p50@mail.example\"", more);
			}
		}

		[Fact]
		public void ScoreRankingReusesTheCachedListInsideTheFetchInterval()
		{
			using (TestGame game = ScoreRanking(1)) {
				Assert.Contains("rankingItemImage(Clone)/userText \"p0@mail.example\"", game.Do("call Welcome.OnRankingClick"));
				game.Do("key Escape");
				// A higher score added inside the fetch interval does not show, because the cached
				// list is reused. Moving LastRankingDate back by the interval plus one minute
				// makes the next open fetch again, and top then comes first.
				game.RegisterOnServer("top@mail.example", "secret1");
				game.Ask("achievement.php?action=submitachievement&userid=top@mail.example&score=99999&gold=0&silver=0&copper=0");
				Assert.Contains("rankingItemImage(Clone)/userText \"p0@mail.example\"", game.Do("call Welcome.OnRankingClick"));
				game.Do("key Escape");
				PlayerPrefs.SetString("LastRankingDate", DateTime.Now.AddMinutes(-PlayerPrefs.GetInt("RankingFetchIntervalCommon") - 1).ToString());
				Assert.Contains("rankingItemImage(Clone)/userText \"top@mail.example\"", game.Do("call Welcome.OnRankingClick"));
			}
		}

		[Fact]
		public void ScoreRankingWithoutLogonShowsTheLogonTip()
		{
			using (TestGame game = ScoreRanking(1)) {
				string ranking = game.Do("call Welcome.OnRankingClick");
				Assert.Contains("rankingPanel/logonTipText \"登陆后可显示我的排名\"", ranking);
				Assert.True(game.host.gameManager.rankingPanel.GetComponent<Ranking>().logonTipPanel.activeSelf);
				Assert.False(game.host.gameManager.rankingPanel.GetComponent<Ranking>().myRankingPanel.activeSelf);
				Assert.Contains("accountPanel/registerButton", game.Do("call Ranking.OnLogonClick"));
			}
		}
	}
}
