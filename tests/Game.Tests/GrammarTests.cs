/*
 * Drives the grammar screens through TestGame commands (clicks, direct handler calls, typing, key
 * presses and game-time waits) and checks the screen text each command returns or the PlayerPrefs
 * values left behind. Every test except the last enters through OpenLessonOne, which can seed
 * integer prefs before the grammar menu opens. Study tests cover section paging, locked sections
 * and per-lesson notes. Game tests cover the level progress stored in GrammarMaxLevel1, scoring,
 * locked levels and the achievement upload made when a logged-on player returns.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GrammarTests
	{
		/// <summary>
		/// The two mode strings are passed to the TestGame constructor so the learning and game
		/// buttons carry the option each mode needs; Sections is the path of the section buttons,
		/// and a "#n" suffix picks the nth of the repeated clones.
		/// </summary>
		const string Learning = "grammarSelectPanel/grammarLearningButton ModeButton.option GrammarLearning";
		const string Game = "grammarSelectPanel/grammarGameButton ModeButton.option GrammarGame";
		const string Sections = "grammarItemDetailSelectPanel/itemPanel/grammarItemDetailButton(Clone)";

		/// <summary>
		/// Opens the grammar menu with both mode buttons set up, so each test only has to pick a
		/// mode and a lesson.
		/// </summary>
		static TestGame OpenLessonOne(params string[] prefs)
		{
			TestGame game = new TestGame(Learning, Game);
			// prefs is read as key/value pairs, e.g. ("GrammarMaxLevel1", "5") stores 5. An odd
			// count fails on prefs[i + 1] and a non-numeric value fails in int.Parse; the values
			// are written before the grammar menu opens.
			for (int i = 0; i < prefs.Length; i += 2)
				PlayerPrefs.SetInt(prefs[i], int.Parse(prefs[i + 1]));
			game.Do("call Welcome.OnGrammarClick");
			return game;
		}

		/// <summary>
		/// Walks lesson one's first section: next goes to 1.2, previous comes back to 1.1, and a
		/// second previous at the first section gives a message instead of moving.
		/// </summary>
		[Fact]
		public void StudyPagesTurnKeepANoteAndReturn()
		{
			using (TestGame game = OpenLessonOne()) {
				game.Do("click grammarSelectPanel/grammarLearningButton");
				// Clicking lesson one shows its progress "1.3" in grey colour markup.
				Assert.Contains("\"<color=#555555ff>1.3</color>\"", game.Do("click grammarItemSelectPanel/itemPanel/grammarItemButton(Clone)"));
				Assert.Contains("名词分为可数名词和不可数名词", game.Do("click " + Sections));
				Assert.Contains("grammarDetailPanel/headerText \"1.2 名词的复数\"", game.Do("call GrammarDetail.OnNextClick"));
				Assert.Contains("grammarDetailPanel/headerText \"1.1 名词的分类\"", game.Do("call GrammarDetail.OnLastClick"));
				Assert.Contains("已到本讲第一节", game.Do("call GrammarDetail.OnLastClick"));
				game.Do("call GrammarDetail.OnNoteClick");
				game.Do("type grammarDetailPanel/noteInputField 可数名词");
				game.Do("call GrammarDetail.OnNoteInputFieldEndEdit");
				// The note is stored under the lesson number once editing ends, not while typing.
				Assert.Equal("可数名词", PlayerPrefs.GetString("GrammarNote1"));
				// The first return leaves the note while the detail panel stays open, which is why
				// its settings button still works below; the third return finally lands on the
				// section list.
				game.Do("call GrammarDetail.OnReturnClick");
				Assert.Contains("readingSettingsPanel/fontSelectTitle", game.Do("call GrammarDetail.OnSettingsClick"));
				game.Do("call GrammarDetail.OnReturnClick");
				Assert.Contains("+ grammarItemDetailSelectPanel/headerText \"第1讲 名词\"", game.Do("call GrammarDetail.OnReturnClick"));
			}
		}

		/// <summary>
		/// The third section is locked, while the second opens and only its next button runs into
		/// the member tip.
		/// </summary>
		[Fact]
		public void LockedSectionsOpenTheVipTipAndBackLeadsOut()
		{
			using (TestGame game = OpenLessonOne()) {
				game.Do("click grammarSelectPanel/grammarLearningButton");
				game.Do("click grammarItemSelectPanel/itemPanel/grammarItemButton(Clone)");
				Assert.Contains("升级为会员用户可解锁所有语法课程", game.Do("click " + Sections + "#3"));
				game.Do("call VIPTipRegister.OnConfirmClick");
				// Two Escapes are needed after confirming: the first one does not leave the
				// section list, and the second brings back the lesson list header.
				game.Do("key Escape");
				Assert.Contains("+ grammarItemSelectPanel/headerText \"语法学习\"", game.Do("key Escape"));
				game.Do("click grammarItemSelectPanel/itemPanel/grammarItemButton(Clone)");
				game.Do("click " + Sections + "#2");
				Assert.Contains("升级为会员用户可解锁所有语法课程", game.Do("call GrammarDetail.OnNextClick"));
			}
		}

		/// <summary>
		/// Logs on first so that returning from the level grid can upload the achievement to the
		/// test server.
		/// </summary>
		[Fact]
		public void GameLevelPassesAndReturnUploadsTheAchievement()
		{
			using (TestGame game = OpenLessonOne()) {
				game.RegisterOnServerAndLogOn("g@mail.example", "secret1");
				game.Do("click grammarSelectPanel/grammarGameButton");
				string grid = game.Do("click grammarItemSelectPanel/itemPanel/grammarItemButton(Clone)");
				Assert.Contains("grammarLevelChoosePanel/headerText/Text \"语法闯关-名词\"", grid);
				// Before level 1 is passed the second level button has no label.
				Assert.Contains("grammarLevelButton(Clone)#2 [button] \"\"", grid);
				string level = game.Do("click \"1\"");
				Assert.Contains("There is ___ apple on the table.\\n\\n\tA. a\\n\\n\tB. an", level);
				Assert.Contains("answerOptionButton(Clone)#4 [button] \"D\"", level);
				Assert.Contains("grammarGamePanel/nextButton/Text \"下一关\"", game.Do("click \"B\""));
				// The two seconds of game time let the pass be recorded before the stored level is
				// read.
				game.Do("wait 2");
				// GrammarMaxLevel1 holds the next level that can be played, so passing level 1
				// stores 2.
				Assert.Equal(2, PlayerPrefs.GetInt("GrammarMaxLevel1"));
				Assert.Contains("第 2 题", game.Do("call GrammarGame.OnNextClick"));
				Assert.Contains("grammarLevelButton(Clone)#2 [button] \"2\"", game.Do("call GrammarGame.OnReturnClick"));
				string achievement = game.Ask("users72.php?action=downloadachievement&userid=g@mail.example");
				// The downloaded achievement begins with lesson one's stored level 2.
				Assert.Contains("\"grammarmaxlevels\":\"2.0.0", achievement);
			}
		}

		/// <summary>
		/// Notes belong to the lesson, not the level: a line added on level 2 is appended to the
		/// level 1 line with a newline.
		/// </summary>
		[Fact]
		public void NoteLineAddedOnTheNextLevelKeepsTheEarlierLines()
		{
			using (TestGame game = OpenLessonOne()) {
				game.Do("click grammarSelectPanel/grammarGameButton");
				game.Do("click grammarItemSelectPanel/itemPanel/grammarItemButton(Clone)");
				game.Do("click \"1\"");
				game.Do("call GrammarGame.OnNoteClick");
				game.Do("type grammarGamePanel/noteInputField 元音前用an");
				game.Do("call GrammarGame.OnNoteInputFieldEndEdit");
				// Going back to the question closes the note so the answer buttons can be clicked.
				game.Do("call GrammarGame.OnQuestionClick");
				game.Do("click \"B\"");
				game.Do("wait 2");
				game.Do("call GrammarGame.OnNextClick");
				game.Do("call GrammarGame.OnNoteClick");
				game.Do("type grammarGamePanel/noteInputField 复数加s");
				game.Do("call GrammarGame.OnNoteInputFieldEndEdit");
				Assert.Equal("元音前用an\n复数加s", PlayerPrefs.GetString("GrammarNote1"));
			}
		}

		[Fact]
		public void NextLevelPastTheFreeOnesOpensTheVipTip()
		{
			// A seeded value of 5 unlocks levels 1 to 5 and leaves button 6 behind the member tip.
			using (TestGame game = OpenLessonOne("GrammarMaxLevel1", "5")) {
				game.Do("click grammarSelectPanel/grammarGameButton");
				game.Do("click grammarItemSelectPanel/itemPanel/grammarItemButton(Clone)");
				Assert.Contains("升级为会员用户可解锁所有语法关卡", game.Do("click grammarLevelChoosePanel/levelChooseImage/grammarLevelButton(Clone)#6"));
				game.Do("call VIPTipRegister.OnCloseClick");
				game.Do("click grammarLevelChoosePanel/levelChooseImage/grammarLevelButton(Clone)#5");
				game.Do("click \"C\"");
				game.Do("wait 2");
				// Passing level 5 still raises the stored level to 6, yet the next button stops at
				// the member tip.
				Assert.Equal(6, PlayerPrefs.GetInt("GrammarMaxLevel1"));
				Assert.Contains("升级为会员用户可解锁所有语法关卡", game.Do("call GrammarGame.OnNextClick"));
				game.Do("call VIPTipRegister.OnConfirmClick");
				game.Do("key Escape");
				Assert.Contains("+ grammarLevelChoosePanel/levelChooseImage/grammarLevelButton(Clone)#5 [button] \"5\"", game.Do("key Escape"));
			}
		}

		/// <summary>
		/// Worked through from the starting 2000: wrong A costs 100 once however often it is
		/// clicked (1900), a different wrong option D costs 150 more (1750), and the right answer B
		/// adds 1000 (2750).
		/// </summary>
		[Fact]
		public void WrongAnswersCostOncePerOptionAndTheRightOneScores()
		{
			using (TestGame game = OpenLessonOne()) {
				game.Do("click grammarSelectPanel/grammarGameButton");
				game.Do("click grammarItemSelectPanel/itemPanel/grammarItemButton(Clone)");
				game.Do("click \"1\"");
				game.Do("click \"A\"");
				game.Do("click \"A\"");
				game.Do("click \"A\"");
				Assert.Equal(1900, PlayerPrefs.GetInt("Score"));
				// A wrong answer leaves the stored level untouched.
				Assert.Equal(0, PlayerPrefs.GetInt("GrammarMaxLevel1"));
				game.Do("click \"D\"");
				Assert.Equal(1750, PlayerPrefs.GetInt("Score"));
				game.Do("click \"B\"");
				game.Do("wait 2");
				Assert.Equal(2750, PlayerPrefs.GetInt("Score"));
			}
		}

		[Fact]
		public void ReplayingAPassedLevelNeitherScoresNorCosts()
		{
			// The stored level 3 is above level 1, so the replay neither charges for A nor pays
			// for B, and the stored value stays 3 rather than dropping back to 2.
			using (TestGame game = OpenLessonOne("GrammarMaxLevel1", "3")) {
				game.Do("click grammarSelectPanel/grammarGameButton");
				game.Do("click grammarItemSelectPanel/itemPanel/grammarItemButton(Clone)");
				game.Do("click \"1\"");
				game.Do("click \"A\"");
				game.Do("click \"B\"");
				game.Do("wait 2");
				Assert.Equal(2000, PlayerPrefs.GetInt("Score"));
				Assert.Equal(3, PlayerPrefs.GetInt("GrammarMaxLevel1"));
			}
		}

		/// <summary>
		/// These three modes have no screens yet; each button only shows a message that it is
		/// coming in the next version.
		/// </summary>
		[Fact]
		public void WordClassifySynonymAndAntonymShowTheNextVersionMessage()
		{
			using (TestGame game = new TestGame("grammarSelectPanel/wordClassifyButton ModeButton.option WordClassify",
					"grammarSelectPanel/synonymButton ModeButton.option Synonym",
					"grammarSelectPanel/antonymButton ModeButton.option Antonym")) {
				game.Do("call Welcome.OnGrammarClick");
				Assert.Contains("+ messageText \"单词归类（按词性）将在下个版本加入，敬请期待！\"", game.Do("click grammarSelectPanel/wordClassifyButton"));
				// The one-second wait lets the previous message go away, so the next click's
				// message shows up in the returned diff as newly added.
				game.Do("wait 1");
				Assert.Contains("+ messageText \"同义词将在下个版本加入，敬请期待！\"", game.Do("click grammarSelectPanel/synonymButton"));
				game.Do("wait 1");
				Assert.Contains("+ messageText \"反义词将在下个版本加入，敬请期待！\"", game.Do("click grammarSelectPanel/antonymButton"));
			}
		}
	}
}
