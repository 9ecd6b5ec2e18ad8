/*
 * Runs word, listening, symbol and phrase levels for textbook and NCE books, checking the header
 * text, each book's PlayerPrefs progress key and, once, the grade achievement kept on the server.
 * The scene marks the three grade degree buttons as having grades, renames them, and binds the
 * mode buttons used, all before any command runs. Open walks from a Welcome handler through the
 * degree and textbook buttons and returns what the last click printed. PassOptions answers the
 * listening and phrase games by reading which option button holds the current word.
 */
using System.Linq;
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
			"degreeSelectPanel/NCEButton name NCEButton",
			"listeningSelectPanel/listeningGameButton ModeButton.option ListeningGame",
			"symbolSelectPanel/symbolGameButton ModeButton.option SymbolGame",
			"noteSelectPanel/wordButton ModeButton.option WordNote",
			"newWordsSelectPanel/symbolButton ModeButton.option SymbolNewWords" };

		// Welcome → the scene's select panel → a degree button → (a textbook → a grade and term).
		static string Open(TestGame game, string welcome, string select, string degreeButton, params string[] clicks)
		{
			// welcome names the Welcome handler to call; a null select skips the select panel for
			// scenes that go straight to the degree panel.
			game.Do("call Welcome." + welcome);
			if (select != null)
				game.Do("click " + select);
			string output = game.Do("click degreeSelectPanel/" + degreeButton);
			// Only the output of the last click is kept, so callers see the grid or panel the path
			// ends on; with no clicks, they see the degree button's output.
			foreach (string click in clicks)
				output = game.Do("click " + click);
			return output;
		}

		// Listening and phrase games: clicks the option of the word played until the pass panel shows.
		static string PassOptions(TestGame game, string panel)
		{
			string output = string.Empty;
			// At most ten rounds. Each round finds the option button on screen whose
			// OptionButton.word equals the mode's currentWord, clicks it, and waits 3 seconds
			// before the loop checks for the pass panel.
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

		[Fact]
		public void JuniorTextbookWordLevelPassesAndReturnUploadsTheGradeAchievement()
		{
			using (TestGame game = new TestGame(scene)) {
				game.RegisterOnServerAndLogOn("t@mail.example", "secret1");
				// rjButton, then grade71Button, opens the grade-7 second-term book, and its header
				// names the book and term.
				string grid = Open(game, "OnWordGameClick", null, "JuniorGradeButton", "textbookSelectPanel/rjButton", "grades3SelectPanel/grade71Button");
				Assert.Contains("levelChoosePanel/headerText/Text \"人教版单词\r\\n初中七年级下册\"", grid);
				Assert.Contains("gamePanel/levelText \"人教版初中单词\r\\n七年级下册-1\"", game.Do("click \"1\""));
				game.SpellWord("apple");
				game.SpellWord("boy");
				Assert.Contains("wordPassPanel/passWordsTitleText \"本关记忆2个初中单词\"", game.Screen());
				// The book and grade code rj71 is appended to the word game's MaxLevel0 key, so
				// this book's progress is kept apart from the plain junior grid.
				Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel0rj71"));
				// Returning from the game must also upload the achievement, which the request then
				// reads back from the server.
				Assert.Contains("levelButton(Clone)#2 [button] \"2\"", game.Do("call Game.OnReturnClick"));
				// junior section: rj grades 6-9 as term0-term1
				Assert.Contains("$0-0.0-2.0-0.0-0.", game.Ask("users72.php?action=downloadgradeachievement&userid=t@mail.example"));
			}
		}

		[Fact]
		public void PrimaryTextbookListeningLevelPasses()
		{
			using (TestGame game = new TestGame(scene)) {
				string grid = Open(game, "OnListeningGameClick", "listeningSelectPanel/listeningGameButton", "PrimaryGradeButton", "textbookSelectPanel/bjButton", "grades6SelectPanel/grade21Button");
				Assert.Contains("levelChoosePanel/headerText/Text \"北京版听力\r\\n小学二年级下册\"", grid);
				game.Do("click \"1\"");
				Assert.Contains("wordPassPanel/passWordsTitleText", PassOptions(game, "listeningPanel"));
				Assert.Equal(2, PlayerPrefs.GetInt("ListeningMaxLevel110bj21"));
				Assert.Contains("levelButton(Clone)#2 [button] \"2\"", game.Do("call Listening.OnReturnClick"));
			}
		}

		[Fact]
		public void HighTextbookSymbolLevelPasses()
		{
			using (TestGame game = new TestGame(scene)) {
				string grid = Open(game, "OnSymbolGameClick", "symbolSelectPanel/symbolGameButton", "HighGradeButton", "textbookSelectPanel/njButton", "gradesHighSelectPanel/part11Button");
				Assert.Contains("levelChoosePanel/headerText/Text \"牛津版音标\r\\n高中模块 11\"", grid);
				game.Do("click levelChoosePanel/levelChooseImage/levelButton(Clone)");
				Assert.Contains("wordPassPanel/passWordsTitleText", game.PassSymbolLevel());
				Assert.Equal(2, PlayerPrefs.GetInt("SymbolGameMaxLevel501nj011"));
			}
		}

		[Fact]
		public void EachBookKeepsItsProgressUnderItsOwnKey()
		{
			using (TestGame game = new TestGame(scene)) {
				// Only the rj30 key is seeded with 3, so that grid shows a third numbered button,
				// while the rj31 grid opened next shows its second button with an empty label.
				PlayerPrefs.SetInt("MaxLevel10rj30", 3);
				string grid = Open(game, "OnWordGameClick", null, "PrimaryGradeButton", "textbookSelectPanel/rjButton", "grades4SelectPanel/grade30Button");
				Assert.Contains("levelButton(Clone)#3 [button] \"3\"", grid);
				// The back key goes back to the textbook panel, so the grade panel is reopened
				// through rjButton.
				game.Do("key Escape");
				game.Do("click textbookSelectPanel/rjButton");
				grid = game.Do("click grades4SelectPanel/grade31Button");
				Assert.Contains("levelButton(Clone)#2 [button] \"\"", grid);
			}
		}

		[Fact]
		public void NceBookPhraseLevelPassesAndBookFourHasNoPhrases()
		{
			using (TestGame game = new TestGame(scene)) {
				Open(game, "OnPhraseClick", null, "NCEButton");
				// Book four has no phrases, so its button prints nothing and no grid opens.
				Assert.Equal(string.Empty, game.Do("click nceSelectPanel/nce4Button"));
				Assert.Contains("levelChoosePanel/headerText/Text \"新概念英语短语\r\\n第一册\"", game.Do("click nceSelectPanel/nce1Button"));
				Assert.Contains("phrasePanel/levelText \"新概念英语短语\r\\n第一册-1\"", game.Do("click \"1\""));
				Assert.Contains("wordPassPanel/passWordsTitleText", PassOptions(game, "phrasePanel"));
				Assert.Equal(2, PlayerPrefs.GetInt("PhraseMaxLevel215nce01"));
			}
		}

		[Fact]
		public void BooksOpenInTheNotesAndNewWordsScenes()
		{
			using (TestGame game = new TestGame(scene)) {
				// A note seeded under WordNote0lj90apple makes the notes panel for that book list
				// a word option button.
				PlayerPrefs.SetString("WordNote0lj90apple", "苹果的笔记");
				string notes = Open(game, "OnNoteClick", "noteSelectPanel/wordButton", "JuniorGradeButton", "textbookSelectPanel/ljButton", "grades4SelectPanel/grade60Button");
				Assert.Contains("notesPanel/wordItemImage/noteWordOptionButton(Clone) [button]", notes);
			}
			// A second game, with its own PlayerPrefs file, checks the new-words scene for NCE
			// book three.
			using (TestGame game = new TestGame(scene)) {
				string add = Open(game, "OnNewWordsClick", "newWordsSelectPanel/symbolButton", "NCEButton", "nceSelectPanel/nce3Button");
				Assert.Contains("newWordsAddPanel/headerText \"添加音标生词\r\\n新概念英语第三册\"", add);
				// Two symbols are picked before the new-word game is started, and its grid then
				// shows level 1.
				game.Do("click newWordsAddPanel/newSymbolsItemImage/newWordOptionButton(Clone)");
				game.Do("click newWordsAddPanel/newSymbolsItemImage/newWordOptionButton(Clone)#2");
				Assert.Contains("newWordsLevelChoosePanel/levelChooseImage/levelButton(Clone) [button] \"1\"", game.Do("call NewWordsAdd.OnNewWordGameClick"));
			}
		}
	}
}
