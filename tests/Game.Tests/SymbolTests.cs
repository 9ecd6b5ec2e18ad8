/*
 * Drives the symbol learning, symbol game and accent game modes through TestGame commands and
 * checks the screen text, PlayerPrefs keys and mode fields they change. The scene array renames
 * buttons and binds each mode button to its option before any command runs, so Open can reach a
 * mode by clicking its select-panel button. Tests answer with RightSymbolAnswer or with a wrong
 * choice picked by Wrong, and PassSymbolLevel carries a level to its pass panel. The score starts
 * at 2000 in a new game, so the checks that nothing was counted compare against that value.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SymbolTests
	{
		/// <summary>
		/// The TestGame constructor applies these as set commands: the first three bind the mode
		/// buttons to their options, and the last two give the junior buttons the JuniorButton name
		/// the tests click.
		/// </summary>
		static readonly string[] scene = {
			"symbolSelectPanel/symbolLearningButton ModeButton.option SymbolLearning",
			"symbolSelectPanel/symbolGameButton ModeButton.option SymbolGame",
			"symbolSelectPanel/symbolAccentButton ModeButton.option SymbolAccent",
			"symbolDetailSelectPanel/juniorButton name JuniorButton",
			"degreeSelectPanel/juniorButton name JuniorButton" };

		/// <summary>
		/// Goes Welcome, then the symbol select panel, then the mode button, and returns the
		/// GameManager on the host's root object, whose mode and panels the tests then inspect.
		/// </summary>
		static GameManager Open(TestGame game, string modeButton)
		{
			game.Do("call Welcome.OnSymbolGameClick");
			game.Do("click symbolSelectPanel/" + modeButton);
			return game.host.root.GetComponent<GameManager>();
		}

		/// <summary>A shown answer button other than the right one (nor its other spelling).</summary>
		static string Wrong(TestGame game, string buttonName)
		{
			string right = game.RightSymbolAnswer();
			// In the symbol game a right answer may have a second spelling. The brackets and
			// spaces are stripped from "[ x ]" (Substring from 2, length minus 4) to look it up in
			// Common.GetDictSameSymbols, and the result is wrapped again. In the accent game same
			// is just right.
			string same = game.host.gameManager.mode is Mode0SymbolGame ? "[ " + Common.GetDictSameSymbols()[right.Substring(2, right.Length - 4)] + " ]" : right;
			// Takes the screen lines of the named button, cuts the text after [button] and its
			// opening quote (10 characters), trims the closing quote, and returns the first text
			// that matches neither form; First throws if none is shown.
			return game.Screen().Split('\n').Where(l => l.Contains(buttonName))
				.Select(l => l.Substring(l.IndexOf("[button] \"") + 10).TrimEnd('"'))
				.First(t => t != right && t != same);
		}

		[Fact]
		public void StudyListsTheWordsOfASymbol()
		{
			using (TestGame game = new TestGame(scene)) {
				GameManager gameManager = Open(game, "symbolLearningButton");
				game.Do("click symbolOptionSelectPanel/dyyButton");
				Assert.Contains("包含音标[ʌ]的单词", game.Do("click symbolOptionItemSelectPanel/itemPanel/symbolOptionItemButton(Clone)#2"));
				Assert.Contains("symbolWordsPanel/headerText \"初中单词\\n包含音标[ʌ](3)\"", game.Do("click symbolDetailSelectPanel/JuniorButton"));

				string letters = game.Do("call SymbolWords.OnSearchClick");
				Assert.Contains("searchLetterButton(Clone) [button] \"M\"", letters);
				Assert.Contains("searchLetterButton(Clone)#2 [button] \"T\"", letters);
				game.Do("click \"T\"");
				SymbolWords symbolWords = gameManager.symbolWordsPanel.GetComponent<SymbolWords>();
				// The check expects the scrollbar at 1/3 after the T letter is clicked, compared
				// to three decimal places.
				Assert.Equal(1 / 3f, symbolWords.scrollView.GetComponent<ScrollRect>().verticalScrollbar.value, 3);

				Assert.Contains("wordDetailPanel/headerButton/Text \"monkey\"", game.Do("click symbolWordsPanel/itemsPanel/symbolWordItemButton(Clone)"));
				game.Do("call WordDetail.OnReturnClick");
				// The same call toggles: the first adds the word, raising the book count to 1 and
				// storing monkey in newWordsSymbol, and the second removes it again.
				Assert.Contains("+ symbolWordsPanel/newWordsBookButton/Text \"生词本(1)\"", game.Do("call SymbolWordItemButton.OnNewWordAddClick"));
				Assert.Contains("monkey", gameManager.newWordsSymbol[0]);
				Assert.Contains("+ symbolWordsPanel/newWordsBookButton/Text \"生词本(0)\"", game.Do("call SymbolWordItemButton.OnNewWordAddClick"));

				Assert.Contains("+ symbolDetailSelectPanel/headerText", game.Do("call SymbolWords.OnReturnClick"));
			}
		}

		[Fact]
		public void LockedSymbolOpensTheVIPTip()
		{
			using (TestGame game = new TestGame(scene)) {
				Open(game, "symbolLearningButton");
				game.Do("click symbolOptionSelectPanel/dyyButton");
				string output = game.Do("click symbolOptionItemSelectPanel/itemPanel/symbolOptionItemButton(Clone)#3");
				Assert.Contains("升级为会员用户可解锁所有音标课程", output);
				Assert.DoesNotContain("symbolDetailSelectPanel", output);
			}
		}

		[Fact]
		public void SymbolGameInBritishPassesALevel()
		{
			using (TestGame game = new TestGame(scene)) {
				Open(game, "symbolGameButton");
				Assert.Contains("levelChoosePanel/countrySwitchButton/Text \"英音\"", game.Do("click degreeSelectPanel/JuniorButton"));
				// The country switch stores EN=1 in PlayerPrefs, so the British setting outlives
				// this panel; AccentGameWrongStressDoesNotCount relies on that.
				game.Do("call LevelChoose.OnCountrySwitchClick");
				Assert.Equal(1, PlayerPrefs.GetInt("EN"));
				Assert.Contains("symbolGamePanel/phonogramText \"英音： ", game.Do("click \"1\""));

				Assert.Contains("wordPassPanel/passWordsTitleText \"本关记忆3个初中单词的音标\"", game.PassSymbolLevel());
				Assert.Equal(2, PlayerPrefs.GetInt("SymbolGameMaxLevel500"));
				Assert.True(PlayerPrefs.GetInt("Score") > 2000);
				Assert.Contains("levelButton(Clone)#2 [button] \"2\"", game.Do("key Escape"));
			}
		}

		[Fact]
		public void SymbolGameWrongSymbolDoesNotCount()
		{
			using (TestGame game = new TestGame(scene)) {
				GameManager gameManager = Open(game, "symbolGameButton");
				game.Do("click degreeSelectPanel/JuniorButton");
				Mode0SymbolGame mode = (Mode0SymbolGame)gameManager.mode;
				game.Do("click \"1\"");
				string wrong = Wrong(game, "symbolWordButton(Clone)");
				// A wrong click is expected to bring up the shaking phonogram line while
				// symbolIndex stays 0 and the score stays 2000; the right click then removes that
				// line.
				Assert.Contains("+ symbolGamePanel/shakePhonogramText", game.Do("click \"" + wrong + "\""));
				Assert.Equal(0, mode.symbolIndex);
				Assert.Equal(2000, PlayerPrefs.GetInt("Score"));
				string right = game.RightSymbolAnswer();
				Assert.Contains("- symbolGamePanel/shakePhonogramText", game.Do("click \"" + right + "\""));
				// After one right answer, either the next symbol of the same word or the next word
				// is current, depending on how many symbols the word has.
				Assert.True(mode.symbolIndex == 1 || mode.currentIndex == 1);
			}
		}

		[Fact]
		public void AccentGamePassesALevel()
		{
			using (TestGame game = new TestGame(scene)) {
				Open(game, "symbolAccentButton");
				game.Do("click degreeSelectPanel/JuniorButton");
				Assert.Contains("symbolAccentPanel/levelText \"初中重音-1\"", game.Do("click \"1\""));
				Assert.Contains("wordPassPanel/passWordsTitleText \"本关记忆1个初中单词的重音\"", game.PassSymbolLevel());
				Assert.Equal(2, PlayerPrefs.GetInt("SymbolAccentMaxLevel600"));
				Assert.Contains("levelButton(Clone)#2 [button] \"2\"", game.Do("key Escape"));
				Assert.True(PlayerPrefs.GetInt("Score") > 2000);
			}
		}

		// The medal of level 2 hands the back key on to the level after it, as the word game's does.
		[Theory]
		[InlineData("symbolGameButton")]
		[InlineData("symbolAccentButton")]
		public void BackKeyAfterAMedalReturnsToTheLevelList(string modeButton)
		{
			using (TestGame game = new TestGame(scene)) {
				Open(game, modeButton);
				game.Do("click degreeSelectPanel/JuniorButton");
				game.Do("click \"1\"");
				game.PassSymbolLevel();
				game.Do("call WordPass.OnNextClick");
				// The two outputs are joined so the assertion finds the medal panel whichever of
				// the second pass's steps prints it.
				Assert.Contains("medalPanel/medalMessageText", game.PassSymbolLevel() + game.Do("call WordPass.OnNextClick"));
				game.Do("call Medal.OnConfirmnClick");
				Assert.Contains("levelButton(Clone)#3 [button] \"3\"", game.Do("key Escape"));
			}
		}

		[Fact]
		public void AccentGameWrongStressDoesNotCount()
		{
			using (TestGame game = new TestGame(scene)) {
				Open(game, "symbolGameButton");
				game.Do("click degreeSelectPanel/JuniorButton");
				// The country is switched in the symbol game's grid, and two back keys then leave
				// for the select panels so the accent game opens with the British setting kept.
				game.Do("call LevelChoose.OnCountrySwitchClick");
				game.Do("key Escape");
				game.Do("key Escape");
				Open(game, "symbolAccentButton");
				game.Do("click degreeSelectPanel/JuniorButton");
				Assert.Contains("symbolAccentPanel/phonogramText \"英音： ", game.Do("click \"1\""));
				string wrong = Wrong(game, "optionButton(Clone)");
				// A wrong stress choice must not count the word: the remaining count does not
				// reach 0 and the score stays at 2000 until the right answer is clicked.
				string output = game.Do("click \"" + wrong + "\"");
				Assert.Contains("+ symbolAccentPanel/shakePhonogramText \"英音：\\n", output);
				Assert.DoesNotContain("剩余：0", output);
				Assert.Equal(2000, PlayerPrefs.GetInt("Score"));
				Assert.Contains("+ symbolAccentPanel/remainText \"剩余：0\"", game.Do("click \"" + game.RightSymbolAnswer() + "\""));
			}
		}
	}
}
