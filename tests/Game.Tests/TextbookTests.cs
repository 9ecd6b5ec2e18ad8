using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TextbookTests
	{
		static readonly string[] scene = {
			"degreeSelectPanel/primarayGradeButton DegreeButton.hasGrade true",
			"degreeSelectPanel/primarayGradeButton name PrimaryGradeButton",
			"degreeSelectPanel/juniorGradeButton DegreeButton.hasGrade true",
			"degreeSelectPanel/juniorGradeButton name JuniorGradeButton",
			"degreeSelectPanel/highGradeButton DegreeButton.hasGrade true",
			"degreeSelectPanel/highGradeButton name HighGradeButton",
			"degreeSelectPanel/juniorButton name JuniorButton",
			"listeningSelectPanel/listeningGameButton ModeButton.option ListeningGame",
			"symbolSelectPanel/symbolGameButton ModeButton.option SymbolGame",
			"noteSelectPanel/wordButton ModeButton.option WordNote",
			"newWordsSelectPanel/wordButton ModeButton.option WordNewWords" };

		static readonly Regex partButton = new Regex("(gamePanel/rootWordPanel/partWordImage\\(Clone\\)(?:#(\\d+))?/partWordButton\\(Clone\\)(?:#\\d+)?) \\[button\\] \"([^\"]*)\"");

		// Welcome → the game's degree grid → a grade button → a textbook → a grade and term.
		static string OpenBook(TestGame game, string welcome, string degree, string textbook, string gradeButton)
		{
			game.Do("call Welcome." + welcome);
			if (welcome == "OnListeningGameClick")
				game.Do("click listeningSelectPanel/listeningGameButton");
			if (welcome == "OnSymbolGameClick")
				game.Do("click symbolSelectPanel/symbolGameButton");
			game.Do("click degreeSelectPanel/" + degree + "GradeButton");
			game.Do("click textbookSelectPanel/" + textbook + "Button");
			return game.Do("click " + gradeButton);
		}

		// Clicks, in each panel from left to right, the part that goes on with the word.
		static void Spell(TestGame game, string word)
		{
			var panels = partButton.Matches(game.Screen()).Cast<Match>()
				.GroupBy(m => m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 1).OrderBy(g => g.Key)
				.Select(g => g.Select(m => new[] { m.Groups[1].Value, m.Groups[3].Value }).ToList()).ToList();
			Func<int, string, string[]> find = null;
			find = (panel, rest) => {
				if (panel == panels.Count)
					return rest.Length == 0 ? new string[0] : null;
				foreach (string[] part in panels[panel].Where(p => p[1].Length > 0 && rest.StartsWith(p[1]))) {
					string[] tail = find(panel + 1, rest.Substring(part[1].Length));
					if (tail != null)
						return new[] { part[0] }.Concat(tail).ToArray();
				}
				return null;
			};
			foreach (string path in find(0, word))
				game.Do("click " + path);
			game.Do("wait 4");
		}

		// Listening: clicks the option of the word being played until the pass panel shows.
		static string PassListening(TestGame game, string panel)
		{
			string output = string.Empty;
			for (int i = 0; i < 10 && !output.Contains("wordPassPanel/nextButton"); i++) {
				string current = game.host.gameManager.mode.currentWord;
				string path = game.Screen().Split('\n').Where(l => l.StartsWith(panel + "/rootWordPanel/optionButton(Clone)"))
					.Select(l => l.Substring(0, l.IndexOf(" [button]")))
					.First(p => game.host.Find(p).GetComponent<OptionButton>().word == current);
				game.Do("click " + path);
				output = game.Do("wait 3");
			}
			return output;
		}

		// Symbol game: clicks the right symbol until the pass panel shows.
		static string PassSymbolGame(TestGame game)
		{
			string output = string.Empty;
			for (int i = 0; i < 20 && !output.Contains("wordPassPanel/nextButton"); i++) {
				Mode0SymbolGame mode = (Mode0SymbolGame)game.host.gameManager.mode;
				if (mode.symbolIndex >= mode.symbolCountCurrentIndex)
					output = game.Do("wait 1");
				else
					output = game.Do("click \"[ " + mode.currentSymbolsString.Split('|')[mode.symbolIndex].Split(',')[0] + " ]\"");
			}
			return output;
		}

		[Fact]
		public void JuniorTextbookWordLevelKeepsItsProgressAndReturnUploadsIt()
		{
			using (TestGame game = new TestGame(scene)) {
				string server = "http://127.0.0.1:" + game.server.Port + "/wordcrush/";
				new WWW(server + "users72.php?action=register&userid=t@mail.example&password=secret1");
				PlayerPrefs.SetString("UserId", "t@mail.example");
				string grid = OpenBook(game, "OnWordGameClick", "Junior", "rj", "grades3SelectPanel/grade71Button");
				Assert.Contains("levelChoosePanel/headerText/Text \"人教版单词\r\\n初中下册\"", grid);
				Assert.Contains("gamePanel/levelText \"人教版初中单词\r\\n下册-1\"", game.Do("click \"1\""));
				Spell(game, "apple");
				Spell(game, "boy");
				Assert.Contains("wordPassPanel/passWordsTitleText \"本关记忆2个初中单词\"", game.Screen());
				Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel0rj71"));
				Assert.Equal(1, PlayerPrefs.GetInt("MaxLevel0"));
				Assert.Contains("levelButton(Clone)#2 [button] \"2\"", game.Do("call Game.OnReturnClick"));
				string achievement = new WWW(server + "users72.php?action=downloadgradeachievement&userid=t@mail.example").text;
				// junior: rj grades 6-9, term 0-term 1
				Assert.Contains("$0-0.0-2.0-0.0-0.", achievement);
			}
		}

		[Fact]
		public void PrimaryTextbookListeningLevelRunsOnTheBooksWords()
		{
			using (TestGame game = new TestGame(scene)) {
				string grid = OpenBook(game, "OnListeningGameClick", "Primary", "bj", "grades6SelectPanel/grade21Button");
				Assert.Contains("levelChoosePanel/headerText/Text \"北京版听力\r\\n小学二年级下册\"", grid);
				game.Do("click \"1\"");
				Assert.Contains("wordPassPanel/passWordsTitleText", PassListening(game, "listeningPanel"));
				Assert.Equal(2, PlayerPrefs.GetInt("ListeningMaxLevel110bj21"));
				Assert.Contains("levelButton(Clone)#2 [button] \"2\"", game.Do("call Listening.OnReturnClick"));
			}
		}

		[Fact]
		public void HighTextbookSymbolGameRunsOnTheBooksWords()
		{
			using (TestGame game = new TestGame(scene)) {
				string grid = OpenBook(game, "OnSymbolGameClick", "High", "nj", "gradesHighSelectPanel/part11Button");
				Assert.Contains("levelChoosePanel/headerText/Text \"牛津版音标\r\\n高中模块 11\"", grid);
				game.Do("click levelChoosePanel/levelChooseImage/levelButton(Clone)");
				Assert.Contains("wordPassPanel/passWordsTitleText", PassSymbolGame(game));
				Assert.Equal(2, PlayerPrefs.GetInt("SymbolGameMaxLevel501nj011"));
			}
		}
	}
}
