/*
 * Plays level 1 of the junior listening and phrase games through TestGame and checks both the
 * screen text and game state read straight from the host. The two Start helpers reach level 1 and
 * hand back the screen diff from opening it; wordOptions and phraseOptions map whatever the game
 * asks to the option that answers it, since the order of the questions is not fixed. HeardWord and
 * AskedWord compare the clip the audio source last held with the game's current word. Each game's
 * tests cover a full pass (score, max level, new-word list, note), a wrong option that changes
 * nothing but its own label, and the phrase degree screen's buttons.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ListeningPhraseTests
	{
		// Level 1 of ProdListeningJunior / ProdPhraseJunior: the right option for each word or translation.
		static readonly Dictionary<string, string> wordOptions = new Dictionary<string, string> { { "apple", "n. 苹果" }, { "boy", "n. 男孩" } };
		/// <summary>
		/// Keys are the Chinese translations shown in phrasePanel/translationText, and values are
		/// the English options to click.
		/// </summary>
		static readonly Dictionary<string, string> phraseOptions = new Dictionary<string, string> { { "照顾", "look after" }, { "放弃", "give up" } };

		/// <summary>
		/// Goes from the welcome screen through the listening game and the junior degree to level
		/// 1, then waits three seconds of game time so the first word has been asked before the
		/// test reads it. level receives the diff from opening the level.
		/// </summary>
		static TestGame StartListeningLevel(out string level)
		{
			TestGame game = new TestGame("listeningSelectPanel/listeningGameButton ModeButton.option ListeningGame",
				"degreeSelectPanel/juniorButton name JuniorButton");
			game.Do("call Welcome.OnListeningGameClick");
			game.Do("click listeningSelectPanel/listeningGameButton");
			game.Do("click degreeSelectPanel/JuniorButton");
			level = game.Do("click \"1\"");
			game.Do("wait 3");
			return game;
		}

		static TestGame StartPhraseLevel(out string level)
		{
			// The phrase game has no mode button to set up, so only the junior button is renamed
			// to the path clicked below.
			TestGame game = new TestGame("degreeSelectPanel/juniorButton name JuniorButton");
			game.Do("call Welcome.OnPhraseClick");
			game.Do("click degreeSelectPanel/JuniorButton");
			level = game.Do("click \"1\"");
			game.Do("wait 3");
			return game;
		}

		// The word the audio source last played (sound effects share it), and the word asked for.
		static string HeardWord(TestGame game)
		{
			// A null clip gives null, which no asked word can equal, so the comparison fails
			// instead of throwing.
			AudioClip clip = game.host.gameManager.audioManager.GetComponent<AudioSource>().clip;
			return clip == null ? null : clip.name;
		}

		static string AskedWord(TestGame game)
		{
			// Reads the word from the active mode's state rather than the screen, because the
			// listening question is only played as audio.
			return game.host.gameManager.mode.currentWord;
		}

		static string ShownPhraseTranslation(TestGame game)
		{
			// Searches the whole current screen, not a diff; with no match Groups[1].Value is "",
			// which then fails the phraseOptions lookup.
			return Regex.Match(game.Screen(), "phrasePanel/translationText \"(.*)\"").Groups[1].Value;
		}

		// 短语 lists no grade buttons, fresh or after the listening game's degree screen showed them.
		[Fact]
		public void PhraseDegreeScreenShowsOnlyItsButtons()
		{
			using (TestGame game = new TestGame("listeningSelectPanel/listeningGameButton ModeButton.option ListeningGame")) {
				Assert.DoesNotContain("GradeButton", game.Do("call Welcome.OnPhraseClick"));
				// Escape leaves the phrase degree screen; two are needed after the listening path
				// because it passed through the listening select panel too.
				game.Do("key Escape");
				game.Do("call Welcome.OnListeningGameClick");
				Assert.Contains("degreeSelectPanel/juniorGradeButton [button]", game.Do("click listeningSelectPanel/listeningGameButton"));
				game.Do("key Escape");
				game.Do("key Escape");
				Assert.DoesNotContain("GradeButton", game.Do("call Welcome.OnPhraseClick"));
			}
		}

		[Fact]
		public void ListeningLevelPlaysEachWordAndPasses()
		{
			using (TestGame game = StartListeningLevel(out string level)) {
				Assert.Contains("listeningPanel/remainText \"剩余：2\"", level);
				// Each question offers six options.
				Assert.Equal(6, Regex.Matches(level, @"\+ listeningPanel/rootWordPanel/optionButton\(Clone\)").Count);
				string first = AskedWord(game);
				Assert.Equal(first, HeardWord(game));
				string shown = game.Do("click \"" + wordOptions[first] + "\"");
				Assert.Contains("listeningPanel/wordButton/Text \"" + first + "\"", shown);
				Assert.Contains("listeningPanel/remainText \"剩余：1\"", shown);
				Assert.Contains("listeningPanel/newWordsCountText \"1\"", game.Do("call Listening.OnNewWordClick"));
				game.Do("wait 3");
				string second = AskedWord(game);
				Assert.NotEqual(first, second);
				// Clearing the clip means the next check can only pass if the play button loads
				// the current word's clip again.
				game.host.gameManager.audioManager.GetComponent<AudioSource>().clip = null;
				game.Do("call Listening.OnPlayAudioClick");
				Assert.Equal(second, HeardWord(game));
				game.Do("click \"" + wordOptions[second] + "\"");
				// Five seconds lets the last answer finish and the pass panel appear with a count
				// of two junior words.
				Assert.Contains("wordPassPanel/passWordsTitleText \"本关记忆2个初中单词\"", game.Do("wait 5"));
				// The key suffix 100 is the one this junior listening level stores under; a passed
				// level 1 stores 2 as the next playable level.
				Assert.Equal(2, PlayerPrefs.GetInt("ListeningMaxLevel100"));
				Assert.True(PlayerPrefs.GetInt("Score") > 2000);
				Assert.Contains("levelChoosePanel/headerText/Text \"听力-初中\"", game.Do("call Listening.OnReturnClick"));
				// Only the first word was marked as new, so the stored list holds just that word.
				Assert.Equal(first, PlayerPrefs.GetString("NewWordsListening100"));
			}
		}

		[Fact]
		public void ListeningWrongOptionShowsItsWordAndKeepsTheWord()
		{
			using (TestGame game = StartListeningLevel(out string level)) {
				string heard = AskedWord(game);
				// Picks the first option button whose label is one of the listed translations,
				// none of which belongs to apple or boy, so it is a wrong option; group 1 keeps
				// the button name with any "#n" suffix.
				string wrong = Regex.Match(level, "rootWordPanel/(optionButton\\(Clone\\)(#\\d)?) \\[button\\] \"n\\. (老虎|母亲|香蕉|房子|橙子|老师|卡车|生日|电视|比萨饼|商品)\"").Groups[1].Value;
				string shaken = game.Do("click listeningPanel/rootWordPanel/" + wrong);
				// The wrong option's label gets a bracketed word in front of it, and no remainText
				// change means the question did not advance.
				Assert.Matches("\\+ listeningPanel/rootWordPanel/optionButton.* \"\\(\\w+\\) ", shaken);
				Assert.DoesNotContain("remainText", shaken);
				// Unlike the grammar game, a wrong option here leaves the starting 2000 unchanged.
				Assert.Equal(2000, PlayerPrefs.GetInt("Score"));
				Assert.Equal(heard, AskedWord(game));
				Assert.Contains("listeningPanel/remainText \"剩余：1\"", game.Do("click \"" + wordOptions[heard] + "\""));
			}
		}

		[Fact]
		public void PhraseLevelFillsTheBlanksAndPasses()
		{
			using (TestGame game = StartPhraseLevel(out string level)) {
				// The sentence shows two five-underscore blanks for the phrase's words.
				Assert.Matches("phrasePanel/sentenceText \".*_____ _____", level);
				Assert.Equal(6, Regex.Matches(level, @"\+ phrasePanel/rootWordPanel/optionButton\(Clone\)").Count);
				string first = phraseOptions[ShownPhraseTranslation(game)];
				Assert.Contains("phrasePanel/phraseText \"" + first + "\"", game.Do("click \"" + first + "\""));
				Assert.Contains("phrasePanel/newPhrasesCountText \"1\"", game.Do("call Phrase.OnNewPhraseClick"));
				Assert.Contains("notePanel/headerText \"短语笔记\"", game.Do("call Phrase.OnNoteClick"));
				game.Do("type notePanel/noteInputField remember");
				game.Do("call Note.OnNoteInputFieldEndEdit");
				game.Do("call Note.OnReturnClick");
				// Phrase notes are keyed by the same 200 suffix followed by the phrase itself.
				Assert.Equal("remember", PlayerPrefs.GetString("PhraseNote200" + first));
				string second = phraseOptions[ShownPhraseTranslation(game)];
				Assert.NotEqual(first, second);
				game.Do("click \"" + second + "\"");
				Assert.Contains("wordPassPanel/passWordsTitleText \"本关记忆2个初中短语\"", game.Do("wait 5"));
				Assert.Equal(2, PlayerPrefs.GetInt("PhraseMaxLevel200"));
				Assert.True(PlayerPrefs.GetInt("Score") > 2000);
				Assert.Contains("levelChoosePanel/headerText/Text \"短语-初中\"", game.Do("call Phrase.OnReturnClick"));
				Assert.Equal(first, PlayerPrefs.GetString("NewWordsPhrase200"));
			}
		}

		[Fact]
		public void PhraseWrongOptionShowsItsTranslationAndKeepsTheSentence()
		{
			using (TestGame game = StartPhraseLevel(out string level)) {
				string translation = ShownPhraseTranslation(game);
				// Whatever is asked, the other phrase's English is the wrong option.
				string wrong = translation == "照顾" ? "give up" : "look after";
				string shaken = game.Do("click \"" + wrong + "\"");
				Assert.Contains("[button] \"(" + wrong + ") ", shaken);
				Assert.DoesNotContain("remainText", shaken);
				Assert.Equal(2000, PlayerPrefs.GetInt("Score"));
				Assert.Equal(translation, ShownPhraseTranslation(game));
				// The click and the following wait are joined because the remaining count may
				// change in either output.
				Assert.Contains("phrasePanel/remainText \"剩余：1\"", game.Do("click \"" + phraseOptions[translation] + "\"") + game.Do("wait 3"));
			}
		}
	}
}
