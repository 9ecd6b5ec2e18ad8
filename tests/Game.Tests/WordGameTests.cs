/*
 * Plays the junior word game through TestGame. Grid seeds MaxLevel0 and opens the junior grid, and
 * Level also clicks that level and waits 2 seconds for its first word. Tests then spell words with
 * SpellWord, which clicks part-word buttons and waits for the next word. They check the screen,
 * the score that starts at 2000, and the PlayerPrefs keys for progress, passed and new words,
 * spelling and medals. Callers own the returned TestGame and dispose of it with using.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WordGameTests
	{
		// The Junior grid with the levels before `level` passed, as a player who got that far sees it.
		static TestGame Grid(int level)
		{
			TestGame game = new TestGame("degreeSelectPanel/juniorButton name JuniorButton");
			// The key is set after the game starts but before the grid opens, so the grid reads it
			// as the highest level reached.
			PlayerPrefs.SetInt("MaxLevel0", level);
			game.Do("call Welcome.OnWordGameClick");
			game.Do("click degreeSelectPanel/JuniorButton");
			return game;
		}

		static TestGame Level(int level)
		{
			TestGame game = Grid(level);
			game.Do("click \"" + level + "\"");
			// The wait lets the level show its first word before the test acts.
			game.Do("wait 2");
			return game;
		}

		[Fact]
		public void PlayLevelPassesItAndNextEntersTheNext()
		{
			using (TestGame game = Level(1)) {
				Assert.Contains("gamePanel/levelText \"初中单词-1\"", game.Screen());
				Assert.Contains("gamePanel/translationText \"音标：英[ˈæpl] 美[ˈæpl]\\n翻译：n. 苹果\"", game.SpellWord("apple"));
				// Spelling apple adds 50 to the starting 2000.
				Assert.Equal(2050, PlayerPrefs.GetInt("Score"));
				game.SpellWord("boy");
				game.SpellWord("fish");
				// After the third word, the extra 3-second wait brings up the pass panel, which
				// lists the passed words with color markup; MaxLevel0 rises to 2.
				game.Do("wait 3");
				Assert.Contains("wordPassPanel/passedWordPanel/passedWordButton(Clone)#3 [button] \"<color=#e93c59ff>fish</color>", game.Screen());
				Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel0"));
				Assert.Contains("+ gamePanel/levelText \"初中单词-2\"", game.Do("call WordPass.OnNextClick"));
			}
		}

		[Fact]
		public void PartWordsReadLeftToRightAndAWrongPartScoresNothing()
		{
			using (TestGame game = Level(1)) {
				string[] apple = game.PartWordButtons("apple");
				string[] boy = game.PartWordButtons("boy");
				game.Do("click " + boy[0]);
				// A part of boy followed by apple's second part shakes the word and counts
				// nothing: three words remain and the score stays at 2000.
				Assert.Contains("wordShakeText", game.Do("click " + apple[1]));
				game.Do("wait 2");
				Assert.Contains("gamePanel/remainText \"剩余：3\"", game.Screen());
				Assert.Equal(2000, PlayerPrefs.GetInt("Score"));
				// the right panel's part was picked first: the panels are read left to right
				game.Do("click " + boy[0]);
				Assert.Contains("+ gamePanel/wordButton/Text \"apple\"", game.Do("click " + apple[0]));
			}
		}

		[Fact]
		public void LockedLevelsOpenTheLevelTipOrTheVIPTip()
		{
			using (TestGame game = Grid(1)) {
				// With only level 1 reached, level 3 gives the unlock tip, while level 6, the
				// LevelLockedFrom value a first launch writes, opens the VIP tip for a plain user.
				Assert.Contains("tipLevelChoosePanel/Text \"关卡未解锁，请完成前面的关卡来解锁。\"", game.Do("click levelChoosePanel/levelChooseImage/levelButton(Clone)#3"));
				game.Do("call LevelChooseTip.OnConfirmClick");
				Assert.Contains("vipTipRegisterPanel/descriptionText \"当前用户类型为普通用户，升级为会员用户可解锁所有关卡。\"", game.Do("click levelChoosePanel/levelChooseImage/levelButton(Clone)#6"));
			}
		}

		[Fact]
		public void NextAtLevelLockedFromOpensTheVIPTip()
		{
			using (TestGame game = Level(5)) {
				game.SpellWord("usual");
				game.SpellWord("truck");
				game.SpellWord("dream");
				// Level 5 is the last one before LevelLockedFrom, so passing it stores 6, but next
				// opens the VIP tip instead of level 6.
				game.Do("wait 5");
				Assert.Equal(6, PlayerPrefs.GetInt("MaxLevel0"));
				string next = game.Do("call WordPass.OnNextClick");
				Assert.Contains("vipTipRegisterPanel/descriptionText \"当前用户类型为普通用户，升级为会员用户可解锁所有关卡。\"", next);
				Assert.DoesNotContain("初中单词-6", next);
			}
		}

		[Fact]
		public void TipCostsScoreAndTooLittleScoreOpensTheOtherTip()
		{
			using (TestGame game = Level(1)) {
				Assert.Contains("tipPanel/Text \"确认花费50分获取提示吗？或者分享截图向朋友求助。\"", game.Do("call Game.OnTipClick"));
				// Confirming the tip shows the translation and takes 50 points, so 2000 becomes
				// 1950.
				Assert.Contains("gamePanel/translationText \"翻译：n. ", game.Do("call Tip.OnConfirmClick"));
				game.Do("wait 2");
				Assert.Equal(1950, PlayerPrefs.GetInt("Score"));
				// With the score set to 30, below the 50 a tip costs, only the not-enough tip
				// opens.
				PlayerPrefs.SetInt("Score", 30);
				string tip = game.Do("call Game.OnTipClick");
				Assert.Contains("tipPanelScoreNotEnough/Text \"获取提示需要花费50分，您的分数不够。您也可以分享截图向朋友求助。\"", tip);
				Assert.DoesNotContain("tipPanel/", tip);
			}
		}

		[Fact]
		public void NewWordLandsInTheNewWordsBook()
		{
			using (TestGame game = Level(1)) {
				game.SpellWord("apple");
				Assert.Contains("gamePanel/newWordsCountText \"1\"", game.Do("call Game.OnNewWordClick"));
				game.Do("call Game.OnReturnClick");
				// The check comes after the return and reads the word saved under NewWords0.
				Assert.Equal("apple", PlayerPrefs.GetString("NewWords0"));
			}
		}

		[Fact]
		public void WordButtonShowsTheWordDetail()
		{
			using (TestGame game = Level(1)) {
				game.SpellWord("fish");
				string detail = game.Do("call Game.OnWordButtonClick");
				Assert.Contains("wordDetailPanel/headerButton/Text \"fish\"", detail);
				Assert.Contains("名词：鱼", detail);
			}
		}

		[Fact]
		public void SpellTakesTheLettersInOrderThenSwitchesAndRefreshes()
		{
			using (TestGame game = Level(1)) {
				game.SpellWord("boy");
				game.Do("call Game.OnWordSpellClick");
				game.Do("click \"b\"");
				// Letters must come in order: after b, a y out of turn shows in red, and o then y
				// finish boy, show the time taken and count one spell in SpellTimes.
				Assert.Contains("spellPanel/wordButton/Text \"b<color=#ee0000ff>y</color>\"", game.Do("click \"y\""));
				game.Do("click \"o\"");
				Assert.Contains("spellPanel/timeText \"用时：", game.Do("click \"y\""));
				Assert.Equal(1, PlayerPrefs.GetInt("SpellTimes"));
				string refreshed = game.Do("call Spell.OnRefreshClick");
				// Refresh clears the spelled word and lays the letter buttons out again.
				Assert.Contains("- spellPanel/wordButton/Text \"boy\"", refreshed);
				Assert.Contains("+ spellPanel/buttonsPanel/letterButton(Clone)#3 [button]", refreshed);
				Assert.Contains("spellPanel/switchButton/Text \"单词拼写\"", game.Do("call Spell.OnSwitchClick"));
			}
		}

		[Fact]
		public void DictionaryButtonOpensTheWebDictionary()
		{
			using (TestGame game = Level(1)) {
				game.SpellWord("apple");
				game.Do("call Game.OnDictClick");
				// Printed captures console output, where the web-view hand-off with the Cambridge
				// link for the current word appears.
				Assert.Contains("OpenWebview(http://dictionary.cambridge.org/dictionary/english-chinese-simplified/apple)", game.Printed("call Game.OnDictCambridgeClick"));
			}
		}

		[Fact]
		public void ReturnShowsTheGridWithTheProgressKept()
		{
			using (TestGame game = Level(2)) {
				game.SpellWord("banana");
				string grid = game.Do("call Game.OnReturnClick");
				Assert.Contains("levelChoosePanel/levelChooseImage/levelButton(Clone)#2 [button] \"2\"", grid);
				// Returning in the middle of a level keeps the words passed so far in PassedWords0
				// and the level in LastLevel0.
				Assert.Equal("banana", PlayerPrefs.GetString("PassedWords0"));
				Assert.Equal(2, PlayerPrefs.GetInt("LastLevel0"));
			}
		}

		[Fact]
		public void WordSearchShowsTheDetailAndIgnoresAnEmptyEntry()
		{
			using (TestGame game = new TestGame()) {
				game.Do("call WordSearchButton.OnClick");
				// An empty entry opens no detail and leaves the search panel showing.
				Assert.DoesNotContain("wordDetailPanel", game.Do("call WordSearchPanel.OnWordInputFieldEndEdit"));
				Assert.True(game.host.gameManager.isWordSearchShowing);
				game.Do("type wordSearchPanel/wordInputField banana");
				string detail = game.Do("call WordSearchPanel.OnWordInputFieldEndEdit");
				Assert.Contains("wordDetailPanel/headerButton/Text \"banana\"", detail);
				Assert.Contains("名词：香蕉", detail);
			}
		}

		[Fact]
		public void MilestoneLevelGivesTheMedal()
		{
			using (TestGame game = Level(3)) {
				game.SpellWord("tiger");
				game.SpellWord("house");
				game.SpellWord("chair");
				game.Do("wait 3");
				// Passing level 3 of the junior grid gives a medal: the medal panel shows and
				// Copper becomes 1.
				Assert.Contains("medalPanel/medalMessageText \"已完成一半初中高频单词关卡，恭喜您获得青铜勋章一枚！\"", game.Screen());
				Assert.Equal(1, PlayerPrefs.GetInt("Copper"));
			}
		}
	}
}
