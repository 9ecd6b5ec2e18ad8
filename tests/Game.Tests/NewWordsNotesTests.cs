/*
 * Drives the new-word books and the notes screens through TestGame, which each test builds with
 * setup strings, steers with Do commands such as click, call, type and wait, and checks through
 * the returned screen text, Screen() and PlayerPrefs. AddPanel and SavedBook both reach the Junior
 * word book's add panel; SavedBook first seeds the saved list under NewWords0 and restarts. Word
 * reads the word behind an option button, so a test can compare it later with what was saved. Most
 * tests end by checking the keys the game writes, such as NewWords0, MaxLevelNewWords0,
 * WordNote0apple and JokeNote2.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class NewWordsNotesTests
	{
		/// <summary>
		/// Path of the first word option on the add panel; the tests append #2, #3 and so on to
		/// reach later options.
		/// </summary>
		const string Option = "newWordsAddPanel/newWordsItemImage/newWordOptionButton(Clone)";

		// The add panel of the Junior word book, reached from Welcome as a new user does.
		static TestGame AddPanel()
		{
			// Each constructor string has the same form as the set commands SavedBook issues after
			// Restart. One gives the word button the WordNewWords option, and the other names the
			// junior button JuniorButton, which is the path the later click uses.
			TestGame game = new TestGame("newWordsSelectPanel/wordButton ModeButton.option WordNewWords",
				"degreeSelectPanel/juniorButton name JuniorButton");
			game.Do("call Welcome.OnNewWordsClick");
			game.Do("click newWordsSelectPanel/wordButton");
			game.Do("click degreeSelectPanel/JuniorButton");
			return game;
		}

		// The Junior word book, when the game starts with this saved list.
		static TestGame SavedBook(string saved)
		{
			TestGame game = new TestGame();
			// The list is written and saved before Restart so the restarted game starts with it.
			// Entries are separated by '|', so 'apple|boy' is two words.
			PlayerPrefs.SetString("NewWords0", saved);
			PlayerPrefs.Save();
			game.Restart();
			// The option and name settings come after Restart, the same order the reading settings
			// test uses after its own restart.
			game.Do("set newWordsSelectPanel/wordButton ModeButton.option WordNewWords");
			game.Do("set degreeSelectPanel/juniorButton name JuniorButton");
			game.Do("call Welcome.OnNewWordsClick");
			game.Do("click newWordsSelectPanel/wordButton");
			game.Do("click degreeSelectPanel/JuniorButton");
			return game;
		}

		/// <summary>
		/// Reads the word field of the NewWordOptionButton at the given path, so a word can be
		/// recorded before a click and compared with what is saved or played later.
		/// </summary>
		static string Word(TestGame game, string option)
		{
			return game.host.Find(option).GetComponent<NewWordOptionButton>().word;
		}

		/// <summary>
		/// Clicking an option adds its word and clicking it again removes it, so the count goes 1,
		/// 2, then back to 1 with only the first word left. The unfrequent filter is expected to
		/// hide the fourth option, the search view to show letter buttons, and the listening tab to
		/// change the header. With one word left, NewWords0 holds that word alone, with no '|'.
		/// </summary>
		[Fact]
		public void AddPanelAddsRemovesFiltersAndSavesOnReturn()
		{
			using (TestGame game = AddPanel()) {
				Assert.Contains("newWordsAddPanel/headerText \"添加单词生词-初中\"", game.Screen());
				string first = Word(game, Option);
				Assert.Contains("newWordsButton/Text \"生词本(1)\"", game.Do("click " + Option));
				Assert.Contains("newWordsButton/Text \"生词本(2)\"", game.Do("click " + Option + "#2"));
				Assert.Contains("newWordsButton/Text \"生词本(1)\"", game.Do("click " + Option + "#2"));
				Assert.Contains("- " + Option + "#4 [button]", game.Do("call NewWordsAdd.OnUnfrequentClick"));
				Assert.Contains("searchLettersImage/searchLetterButton(Clone) [button]", game.Do("call NewWordsAdd.OnSearchClick"));
				game.Do("call NewWordsAdd.OnReturnClick");
				Assert.Contains("newWordsAddPanel/headerText \"添加听力生词-初中\"", game.Do("call NewWordsAdd.OnListeningClick"));
				// The saved list is read right after this return from the add panel.
				game.Do("call NewWordsAdd.OnReturnClick");
				Assert.Equal(first, PlayerPrefs.GetString("NewWords0"));
			}
		}

		/// <summary>
		/// With nothing added, asking for the book game shows a message. After the oral tab, the
		/// message names the sentence book and asks for spoken sentences instead.
		/// </summary>
		[Fact]
		public void EmptyBookShowsItsMessageWhenAGameIsAsked()
		{
			using (TestGame game = AddPanel()) {
				Assert.Contains("newWordsAddPanel/messageText \"生词本没有生词，请添加生词。\"", game.Do("call NewWordsAdd.OnNewWordGameClick"));
				game.Do("call NewWordsAdd.OnOralClick");
				Assert.Contains("生句本没有生词，请添加口语生句。", game.Do("call NewWordsAdd.OnNewWordGameClick"));
			}
		}

		/// <summary>
		/// Only the oral button's option is set, and no degree button is renamed or clicked. The
		/// oral add panel still opens, and its header has no degree suffix, unlike the word book's
		/// '-初中'.
		/// </summary>
		[Fact]
		public void OralBookOpensBeforeAnyDegreeWasChosen()
		{
			using (TestGame game = new TestGame("newWordsSelectPanel/oralButton ModeButton.option OralNewWords")) {
				game.Do("call Welcome.OnNewWordsClick");
				Assert.Contains("newWordsAddPanel/headerText \"添加口语生句\"", game.Do("click newWordsSelectPanel/oralButton"));
			}
		}

		/// <summary>
		/// One word is added and its level 1 started, then a tip is bought and confirmed, which
		/// shows the translation line. The expected 1950 is the starting 2000 these tests assume
		/// less 50, the tip cost the oral test asserts, with nothing added by the wait.
		/// </summary>
		[Fact]
		public void TipInTheBookGameGivesTheHintForItsCost()
		{
			using (TestGame game = AddPanel()) {
				game.Do("click " + Option);
				game.Do("call NewWordsAdd.OnNewWordGameClick");
				game.Do("click \"1\"");
				game.Do("call Game.OnTipClick");
				Assert.Contains("gamePanel/translationText \"翻译：", game.Do("call Tip.OnConfirmClick"));
				game.Do("wait 2");
				Assert.Equal(1950, PlayerPrefs.GetInt("Score"));
			}
		}

		/// <summary>
		/// Two words are added and the book lists them with a count of 2. The delete call removes
		/// the first row, so after both returns NewWords0 holds only the second option's word,
		/// which was read before any click.
		/// </summary>
		[Fact]
		public void BookListsTheAddedWordsAndDeletesOne()
		{
			using (TestGame game = AddPanel()) {
				string kept = Word(game, Option + "#2");
				game.Do("click " + Option);
				game.Do("click " + Option + "#2");
				string book = game.Do("call NewWordsAdd.OnNewWordsClick");
				Assert.Contains("newWordsPanel/itemsPanel/newWordItemButton(Clone)#2 [button] \"2\"", book);
				Assert.Contains("newWordsPanel/newWordsCountText \"单词生词总数：\\n2\"", book);
				Assert.Contains("单词生词总数：\\n1", game.Do("call NewWordItem.OnDeleteClick"));
				game.Do("call NewWords.OnReturnClick");
				game.Do("call NewWordsAdd.OnReturnClick");
				Assert.Equal(kept, PlayerPrefs.GetString("NewWords0"));
			}
		}

		/// <summary>
		/// One added word gives one level, as the choice message shows. Spelling it and waiting
		/// finishes level 1, after which MaxLevelNewWords0 reads 2, the next level to play.
		/// </summary>
		[Fact]
		public void PlayingTheBookRunsItsWordsAndRaisesMaxLevelNewWords()
		{
			using (TestGame game = AddPanel()) {
				string word = Word(game, Option);
				game.Do("click " + Option);
				Assert.Contains("newWordsLevelChoosePanel/messageText \"生词关卡总数：1  单词生词数：1\"", game.Do("call NewWordsAdd.OnNewWordGameClick"));
				Assert.Contains("gamePanel/levelText \"初中单词生词-1\"", game.Do("click \"1\""));
				game.SpellWord(word);
				game.Do("wait 3");
				Assert.Equal(2, PlayerPrefs.GetInt("MaxLevelNewWords0"));
			}
		}

		/// <summary>
		/// 'apple|apple|boy' holds apple twice, yet the choice message still reports one level and
		/// level 1 opens.
		/// </summary>
		[Fact]
		public void BookHoldingAWordTwiceStillBuildsItsLevels()
		{
			using (TestGame game = SavedBook("apple|apple|boy")) {
				Assert.Contains("生词关卡总数：1", game.Do("call NewWordsAdd.OnNewWordGameClick"));
				Assert.Contains("gamePanel/levelText \"初中单词生词-1\"", game.Do("click \"1\""));
			}
		}

		/// <summary>
		/// 'apple|qwzx|boy' has three saved entries. The list is expected to show a second row
		/// followed by the end-of-list button.
		/// </summary>
		[Fact]
		public void BookListsItsKnownWordsBesideAnUnknownSavedOne()
		{
			using (TestGame game = SavedBook("apple|qwzx|boy")) {
				string book = game.Do("call NewWordsAdd.OnNewWordsClick");
				Assert.Contains("newWordsPanel/itemsPanel/newWordItemButton(Clone)#2 [button] \"2\"", book);
				Assert.Contains("newWordsPanel/itemsPanel/moreButton(Clone) [button] \"没有更多生词了\"", book);
			}
		}

		/// <summary>
		/// Each row names the add-panel tab to open, the item group its option buttons sit under,
		/// the play call, and the text expected once level 1 is clicked. The accent row checks only
		/// that its remaining-count text appears.
		/// </summary>
		[Theory]
		[InlineData("OnListeningClick", "newListeningsItemImage", "OnNewWordGameClick", "listeningPanel/levelText \"初中听力生词-1\"")]
		[InlineData("OnSymbolClick", "newSymbolsItemImage", "OnNewWordGameClick", "symbolGamePanel/levelText \"初中音标生词-1\"")]
		[InlineData("OnSymbolClick", "newSymbolsItemImage", "OnAccentNewWordGameClick", "symbolAccentPanel/remainText")]
		[InlineData("OnPhraseClick", "newPhrasesItemImage", "OnNewWordGameClick", "phrasePanel/levelText \"初中短语生词-1\"")]
		[InlineData("OnOralClick", "newOralsItemImage", "OnNewWordGameClick", "oralNewWordsPanel/levelText \"口语生句-1\"")]
		public void OtherBooksPlayTheirGame(string tab, string items, string play, string shown)
		{
			using (TestGame game = AddPanel()) {
				game.Do("call NewWordsAdd." + tab);
				// Up to the first four options of the tab are added, each only if the screen shows
				// it as a button, so a tab with fewer options still gets every one it has. The
				// first option has no suffix; the others use #2 to #4.
				for (int i = 1; i <= 4; i++) {
					string option = "newWordsAddPanel/" + items + "/newWordOptionButton(Clone)" + (i == 1 ? "" : "#" + i);
					if (game.Screen().Contains(option + " [button]"))
						game.Do("click " + option);
				}
				game.Do("call NewWordsAdd." + play);
				Assert.Contains(shown, game.Do("click \"1\""));
			}
		}

		[Fact]
		public void NewWordsSelectOpensTheNovelAndReadingBooks()
		{
			// The novel button opens its book straight away and counts the two words saved under
			// NewWordsNovel. The reading button goes through the degree choice, and the Junior
			// button then opens the reading book with '-初中' in its header.
			using (TestGame game = new TestGame("newWordsSelectPanel/novelButton ModeButton.option NovelNewWords",
				"newWordsSelectPanel/readingButton ModeButton.option ReadingNewWords",
				"degreeSelectPanel/juniorButton name JuniorButton")) {
				PlayerPrefs.SetString("NewWordsNovel", "apple|boy");
				game.Do("call Welcome.OnNewWordsClick");
				string novel = game.Do("click newWordsSelectPanel/novelButton");
				Assert.Contains("readingNewWordsPanel/headerText \"世界名著生词\"", novel);
				Assert.Contains("readingNewWordsPanel/newWordsCountText \"生词数:2\"", novel);
				Assert.Contains("newWordsLevelChoosePanel/headerText/Text \"世界名著生词闯关\"", game.Do("call ReadingNewWords.OnWordGameClick"));
				game.Do("call NewWordsLevelChoose.OnReturnClick");
				game.Do("call ReadingNewWords.OnReturnClick");
				game.Do("click newWordsSelectPanel/readingButton");
				Assert.Contains("readingNewWordsPanel/headerText \"阅读理解生词-初中\"", game.Do("click degreeSelectPanel/JuniorButton"));
			}
		}

		[Fact]
		public void NotesListOpensTheNoteWhichSavesAnEditAndAsksVIPForSync()
		{
			// The saved word note 'red' for apple is shown when its row is opened. Typing 'sweet'
			// and ending the edit appends it on a new line, giving 'red\nsweet'. Sync asks an
			// ordinary user to become VIP, and the all-notes call hides the note text while the
			// list row stays. The reading tab shows a row for the note saved under
			// ReadingNote3002, whose text starts with the passage line in size-48 markup.
			using (TestGame game = new TestGame("noteSelectPanel/wordButton ModeButton.option WordNote",
				"degreeSelectPanel/juniorButton name JuniorButton")) {
				PlayerPrefs.SetString("WordNote0apple", "red");
				PlayerPrefs.SetString("ReadingNote3002", "piano");
				game.Do("call Welcome.OnNoteClick");
				game.Do("click noteSelectPanel/wordButton");
				Assert.Contains("notesPanel/headerText \"笔记-初中单词\"", game.Do("click degreeSelectPanel/JuniorButton"));
				Assert.Contains("notePanel/noteText \"red\"", game.Do("click notesPanel/wordItemImage/noteWordOptionButton(Clone)"));
				game.Do("type notePanel/noteInputField sweet");
				game.Do("call Note.OnNoteInputFieldEndEdit");
				Assert.Equal("red\nsweet", PlayerPrefs.GetString("WordNote0apple"));
				Assert.Contains("vipTipRegisterPanel/descriptionText \"当前用户类型为普通用户，升级为会员用户可同步备份笔记本至云服务器。\"", game.Do("call Note.OnSyncClick"));
				game.Do("call VIPTipRegister.OnCloseClick");
				string all = game.Do("call Note.OnAllNoteClick");
				Assert.Contains("- notePanel/noteText", all);
				Assert.Contains("notesPanel/wordItemImage/noteWordOptionButton(Clone) [button]", game.Screen());
				game.Do("call Notes.OnReadingClick");
				Assert.StartsWith("<size=48>Lucy is learning to play the piano.", game.host.Find("notesPanel/readingItemImage/noteWordOptionButton(Clone)/wordText").GetComponent<UnityEngine.UI.Text>().text);
			}
		}

		[Fact]
		public void NovelJokeAndCourseNotesOpenFromNoteSelect()
		{
			// Notes saved under NovelNoteAlice, JokeNote1 and CourseNoteListeningClassic each give
			// a row. The joke list reuses the novelItemImage path of the novel list. The course
			// notes list the listening classic course as the fourth option, and that row opens the
			// saved note 'slow'.
			using (TestGame game = new TestGame("noteSelectPanel/novelButton ModeButton.option NovelNote",
				"noteSelectPanel/jokeButton ModeButton.option JokeNote", "noteSelectPanel/courseButton ModeButton.option CourseNote",
				"listeningSelectPanel/listeningClassicButton ModeButton.option ListeningClassic")) {
				PlayerPrefs.SetString("NovelNoteAlice", "rabbit");
				PlayerPrefs.SetString("JokeNote1", "funny");
				PlayerPrefs.SetString("CourseNoteListeningClassic", "slow");
				game.Do("call Welcome.OnNoteClick");
				Assert.Contains("notesPanel/novelItemImage/noteWordOptionButton(Clone) [button]", game.Do("click noteSelectPanel/novelButton"));
				Assert.Contains("notePanel/noteText \"rabbit\"", game.Do("click notesPanel/novelItemImage/noteWordOptionButton(Clone)"));
				game.Do("call Note.OnAllNoteClick");
				game.Do("call Notes.OnReturnClick");
				Assert.Contains("notesPanel/novelItemImage/noteWordOptionButton(Clone) [button]", game.Do("click noteSelectPanel/jokeButton"));
				game.Do("call Notes.OnReturnClick");
				Assert.Contains("courseNotesPanel/listeningItemImage/noteOptionButton(Clone)#4 [button]", game.Do("click noteSelectPanel/courseButton"));
				Assert.Contains("notePanel/noteText \"slow\"", game.Do("click courseNotesPanel/listeningItemImage/noteOptionButton(Clone)#4"));
			}
		}

		[Fact]
		public void GamePanelNoteOpensTheSameNotePanel()
		{
			// Level 1 of the Junior word game is started and its word apple spelled. The game
			// panel's note button opens the word note; with no earlier note, the first edit is
			// stored as 'fruit' alone under WordNote0apple.
			using (TestGame game = new TestGame("degreeSelectPanel/juniorButton name JuniorButton")) {
				game.Do("call Welcome.OnWordGameClick");
				game.Do("click degreeSelectPanel/JuniorButton");
				game.Do("click \"1\"");
				game.Do("wait 2");
				game.SpellWord("apple");
				Assert.Contains("notePanel/headerText \"单词笔记\"", game.Do("call Game.OnNoteClick"));
				game.Do("type notePanel/noteInputField fruit");
				game.Do("call Note.OnNoteInputFieldEndEdit");
				Assert.Equal("fruit", PlayerPrefs.GetString("WordNote0apple"));
			}
		}

		[Fact]
		public void MyWordsFromMeListsThePassedWordsAndAddsToTheBook()
		{
			// MaxLevel0 is set to 2 before opening, and the Junior list of finished words is
			// expected to reach a third row but no fourth. The add call on a word item puts apple
			// alone into the first new-word list held by the game manager.
			using (TestGame game = new TestGame("degreeSelectPanel/juniorButton name JuniorButton")) {
				PlayerPrefs.SetInt("MaxLevel0", 2);
				game.Do("call Welcome.OnMeClick");
				game.Do("call Me.OnMyWordClick");
				string list = game.Do("click degreeSelectPanel/JuniorButton");
				Assert.Contains("myWordsPanel/headerText \"已完成的单词-初中\"", list);
				Assert.Contains("myWordsPanel/itemsPanel/wordItemButton(Clone)#3 [button] \"3\"", list);
				Assert.DoesNotContain("wordItemButton(Clone)#4", list);
				game.Do("call WordItem.OnNewWordAddClick");
				Assert.Equal(new[] { "apple" }, game.host.gameManager.newWords[0]);
			}
		}

		[Fact]
		public void JokeNoteRowsShowTheirNotesAndOpenInTheNotePanel()
		{
			// Joke is the first button of the joke grid on the reading side; Row is a joke note
			// row, which the notes screen places under the novelItemImage path.
			const string Joke = "readingLevelChoosePanel/levelChooseImage/levelButton(Clone)";
			const string Row = "notesPanel/novelItemImage/noteWordOptionButton(Clone)";
			using (TestGame game = new TestGame("noteSelectPanel/jokeButton ModeButton.option JokeNote")) {
				game.Do("call Welcome.OnReadingClick");
				game.Do("call ReadingSelect.OnJokeClick");
				// The same note is written for the first two jokes. In each pass the first return
				// leaves the note for the joke text and the second goes back to the grid, as in
				// the reading tests' return calls.
				foreach (string joke in new[] { Joke, Joke + "#2" }) {
					game.Do("click " + joke);
					game.Do("call Reading.OnNoteClick");
					game.Do("type readingPanel/noteInputField 好笑");
					game.Do("call Reading.OnNoteInputFieldEndEdit");
					game.Do("call Reading.OnReturnClick");
					game.Do("call Reading.OnReturnClick");
				}
				game.Do("call ReadingLevelChoose.OnReturnClick");
				game.Do("call ReadingSelect.OnReturnClick");
				game.Do("call Welcome.OnNoteClick");
				game.Do("click noteSelectPanel/jokeButton");
				// The first row's text carries the joke title and then the note in colored markup
				// after '笔记：'.
				Assert.Contains("笑话 1</size>\n<size=48><color=#ee4577ff>笔记：好笑<", game.host.Find(Row + "/wordText").GetComponent<UnityEngine.UI.Text>().text);
				Assert.Contains("notePanel/noteText \"好笑\"", game.Do("click " + Row + "#2"));
				// An edit appends on a new line, so JokeNote2 becomes '好笑\n很好笑', and the second
				// row's text shows it once the note panel returns.
				game.Do("type notePanel/noteInputField 很好笑");
				game.Do("call Note.OnNoteInputFieldEndEdit");
				game.Do("call Note.OnReturnClick");
				Assert.Equal("好笑\n很好笑", PlayerPrefs.GetString("JokeNote2"));
				Assert.Contains("笔记：好笑\n很好笑<", game.host.Find(Row + "#2/wordText").GetComponent<UnityEngine.UI.Text>().text);
				game.Do("click " + Row);
				// The first note is put into edit mode and ended with empty input. After the joke
				// list reopens there is no second row, so one note row has been dropped.
				game.Do("call Note.OnNoteEditClick");
				game.Do("type notePanel/noteInputField \"\"");
				game.Do("call Note.OnNoteInputFieldEndEdit");
				game.Do("call Note.OnReturnClick");
				game.Do("call Notes.OnReturnClick");
				Assert.DoesNotContain(Row + "#2", game.Do("click noteSelectPanel/jokeButton"));
				game.Do("call Notes.OnReturnClick");
				game.Do("call NoteSelect.OnReturnClick");
				// Back on the reading side, the second joke's note shows the text edited from the
				// notes screen, so both screens read the same JokeNote2 value.
				game.Do("call Welcome.OnReadingClick");
				game.Do("call ReadingSelect.OnJokeClick");
				game.Do("click " + Joke + "#2");
				Assert.Contains("readingPanel/noteText \"好笑\\n很好笑\"", game.Do("call Reading.OnNoteClick"));
			}
		}
	}
}
