using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WordGameTests
	{
		static readonly Regex partButton = new Regex("(gamePanel/rootWordPanel/partWordImage\\(Clone\\)(?:#(\\d+))?/partWordButton\\(Clone\\)(?:#\\d+)?) \\[button\\] \"([^\"]*)\"");

		// The Junior grid with the levels before `level` passed, as a player who got that far sees it.
		static TestGame Grid(int level)
		{
			TestGame game = new TestGame("degreeSelectPanel/juniorButton name JuniorButton");
			PlayerPrefs.SetInt("MaxLevel0", level);
			game.Do("call Welcome.OnWordGameClick");
			game.Do("click degreeSelectPanel/JuniorButton");
			return game;
		}

		static TestGame Level(int level)
		{
			TestGame game = Grid(level);
			game.Do("click \"" + level + "\"");
			game.Do("wait 2");
			return game;
		}

		// The part-word buttons, one per panel from left to right, whose texts make the word.
		static string[] Parts(TestGame game, string word)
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
			return find(0, word);
		}

		static string Spell(TestGame game, string word)
		{
			string shown = string.Empty;
			foreach (string path in Parts(game, word))
				shown += game.Do("click " + path);
			return shown + game.Do("wait 4");
		}

		[Fact]
		public void PlayLevelPassesItAndNextEntersTheNext()
		{
			using (TestGame game = Level(1)) {
				Assert.Contains("gamePanel/levelText \"初中单词-1\"", game.Screen());
				Assert.Contains("gamePanel/translationText \"音标：英[ˈæpl] 美[ˈæpl]\\n翻译：n. 苹果\"", Spell(game, "apple"));
				Assert.Equal(2050, PlayerPrefs.GetInt("Score"));
				Spell(game, "boy");
				Spell(game, "fish");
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
				string[] apple = Parts(game, "apple");
				string[] boy = Parts(game, "boy");
				game.Do("click " + boy[0]);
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
				Assert.Contains("tipLevelChoosePanel/Text \"关卡未解锁，请完成前面的关卡来解锁。\"", game.Do("click levelChoosePanel/levelChooseImage/levelButton(Clone)#3"));
				game.Do("call LevelChooseTip.OnConfirmClick");
				Assert.Contains("vipTipRegisterPanel/descriptionText \"当前用户类型为普通用户，升级为会员用户可解锁所有关卡。\"", game.Do("click levelChoosePanel/levelChooseImage/levelButton(Clone)#6"));
			}
		}

		[Fact]
		public void NextAtLevelLockedFromOpensTheVIPTip()
		{
			using (TestGame game = Level(5)) {
				Spell(game, "usual");
				Spell(game, "truck");
				Spell(game, "dream");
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
				Assert.Contains("gamePanel/translationText \"翻译：n. ", game.Do("call Tip.OnConfirmClick"));
				game.Do("wait 2");
				Assert.Equal(1950, PlayerPrefs.GetInt("Score"));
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
				Spell(game, "apple");
				Assert.Contains("gamePanel/newWordsCountText \"1\"", game.Do("call Game.OnNewWordClick"));
				game.Do("call Game.OnReturnClick");
				Assert.Equal("apple", PlayerPrefs.GetString("NewWords0"));
			}
		}

		[Fact]
		public void WordButtonShowsTheWordDetail()
		{
			using (TestGame game = Level(1)) {
				Spell(game, "fish");
				string detail = game.Do("call Game.OnWordButtonClick");
				Assert.Contains("wordDetailPanel/headerButton/Text \"fish\"", detail);
				Assert.Contains("名词：鱼", detail);
			}
		}

		[Fact]
		public void SpellTakesTheLettersInOrderThenSwitchesAndRefreshes()
		{
			using (TestGame game = Level(1)) {
				Spell(game, "boy");
				game.Do("call Game.OnWordSpellClick");
				game.Do("click \"b\"");
				Assert.Contains("spellPanel/wordButton/Text \"b<color=#ee0000ff>y</color>\"", game.Do("click \"y\""));
				game.Do("click \"o\"");
				Assert.Contains("spellPanel/timeText \"用时：", game.Do("click \"y\""));
				Assert.Equal(1, PlayerPrefs.GetInt("SpellTimes"));
				string refreshed = game.Do("call Spell.OnRefreshClick");
				Assert.Contains("- spellPanel/wordButton/Text \"boy\"", refreshed);
				Assert.Contains("+ spellPanel/buttonsPanel/letterButton(Clone)#3 [button]", refreshed);
				Assert.Contains("spellPanel/switchButton/Text \"单词拼写\"", game.Do("call Spell.OnSwitchClick"));
			}
		}

		[Fact]
		public void DictionaryButtonOpensTheWebDictionary()
		{
			using (TestGame game = Level(1)) {
				Spell(game, "apple");
				game.Do("call Game.OnDictClick");
				TextWriter console = Console.Out;
				StringWriter printed = new StringWriter();
				Console.SetOut(printed);
				try {
					game.Do("call Game.OnDictCambridgeClick");
				} finally {
					Console.SetOut(console);
				}
				Assert.Contains("OpenWebview(http://dictionary.cambridge.org/dictionary/english-chinese-simplified/apple)", printed.ToString());
			}
		}

		[Fact]
		public void ReturnShowsTheGridWithTheProgressKept()
		{
			using (TestGame game = Level(2)) {
				Spell(game, "banana");
				string grid = game.Do("call Game.OnReturnClick");
				Assert.Contains("levelChoosePanel/levelChooseImage/levelButton(Clone)#2 [button] \"2\"", grid);
				Assert.Equal("banana", PlayerPrefs.GetString("PassedWords0"));
				Assert.Equal(2, PlayerPrefs.GetInt("LastLevel0"));
			}
		}

		[Fact]
		public void WordSearchShowsTheDetailAndIgnoresAnEmptyEntry()
		{
			using (TestGame game = new TestGame()) {
				game.Do("call WordSearchButton.OnClick");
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
				Spell(game, "tiger");
				Spell(game, "house");
				Spell(game, "chair");
				game.Do("wait 3");
				Assert.Contains("medalPanel/medalMessageText \"已完成一半初中高频单词关卡，恭喜您获得青铜勋章一枚！\"", game.Screen());
				Assert.Equal(1, PlayerPrefs.GetInt("Copper"));
			}
		}
	}
}
