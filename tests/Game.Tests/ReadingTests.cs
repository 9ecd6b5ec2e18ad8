/*
 * Tests the reading section: degree passages with their questions, scoring, progress keys, medals,
 * VIP locks, new words, notes and achievement upload, plus the jokes, the novel chapters and the
 * reading settings. The first OpenGrid builds a game with the Junior and High buttons named to
 * match their click paths and walks from Welcome to a degree's passage grid. The second overload
 * does only the walk, so a restarted game can reuse it. Shown fetches the Text at a path, and Rgb
 * reduces a color to its red, green and blue values so two colors compare without their alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ReadingTests
	{
		/// <summary>
		/// Path of the first passage button in the grid; '#2' and so on are later passages, and the
		/// joke grid uses the same path.
		/// </summary>
		const string Grid = "readingLevelChoosePanel/levelChooseImage/levelButton(Clone)";

		// Welcome → 阅读 → 阅读理解真题闯关 → the degree button → its passage grid
		static TestGame OpenGrid(string degree)
		{
			TestGame game = new TestGame("degreeSelectPanel/juniorButton name JuniorButton", "degreeSelectPanel/highButton name HighButton");
			OpenGrid(game, degree);
			return game;
		}

		/// <summary>
		/// The degree name is joined to 'Button', so 'Junior' clicks
		/// degreeSelectPanel/JuniorButton; the text returned is what that click produced.
		/// </summary>
		static string OpenGrid(TestGame game, string degree)
		{
			game.Do("call Welcome.OnReadingClick");
			game.Do("call ReadingSelect.OnReadingClick");
			return game.Do("click degreeSelectPanel/" + degree + "Button");
		}

		static Text Shown(TestGame game, string path)
		{
			return game.host.Find(path).GetComponent<Text>();
		}

		static string Rgb(Color color)
		{
			// Alpha is left out, so a yellow with alpha 1 and the same yellow with alpha 0.5 give
			// the same string.
			return color.r + " " + color.g + " " + color.b;
		}

		/// <summary>
		/// On the first Junior passage, a wrong A on question 1 writes no Reading3001 key. The
		/// right B shows question 2 and sets that key to 1; the right A there sets it to 2 and
		/// shows the option in red. After the wait the score is 2000, less 50 for the wrong pick,
		/// plus 500 for each right one. Back on the grid, the passed passage's label takes
		/// Common.colorPartYellow while the second keeps Common.colorPartWord.
		/// </summary>
		[Fact]
		public void PassageRightAnswerScoresAndRecordsProgressWrongOneDoesNot()
		{
			using (TestGame game = OpenGrid("Junior")) {
				Assert.Contains("readingPanel/englishText \"\\n<color=#292929dd>\tTom has a small white dog", game.Do("click " + Grid));
				Assert.Contains("第 1 题 （单选）：\\n\\n\tWhat color is Max?", game.Do("call Reading.OnQuestionsClick"));
				game.Do("click \"A\"");
				Assert.False(PlayerPrefs.HasKey("Reading3001"));
				Assert.Contains("Where do Tom and Max run?", game.Do("click \"B\""));
				Assert.Equal(1, PlayerPrefs.GetInt("Reading3001"));
				Assert.Contains("<color=#ff0000ff>A. In the park</color>", game.Do("click \"A\""));
				Assert.Equal(2, PlayerPrefs.GetInt("Reading3001"));
				game.Do("wait 2");
				Assert.Equal(2000 - 50 + 500 + 500, PlayerPrefs.GetInt("Score"));
				game.Do("call Reading.OnEnglishClick");
				Assert.Contains("+ " + Grid + " [button] \"1\"", game.Do("call Reading.OnReturnClick"));
				Assert.Equal(Rgb(Common.colorPartYellow), Rgb(Shown(game, Grid + "/Text").color));
				Assert.Equal(Rgb(Common.colorPartWord), Rgb(Shown(game, Grid + "#2/Text").color));
			}
		}

		/// <summary>
		/// Passing both questions of the first passage brings no medal. Passing both questions of
		/// the second brings up the half medal for Junior reading after the wait.
		/// </summary>
		[Fact]
		public void PassingHalfThePassagesGivesTheHalfMedal()
		{
			using (TestGame game = OpenGrid("Junior")) {
				game.Do("click " + Grid);
				game.Do("call Reading.OnQuestionsClick");
				game.Do("click \"B\"");
				Assert.DoesNotContain("medalPanel", game.Do("click \"A\""));
				game.Do("call Reading.OnEnglishClick");
				game.Do("call Reading.OnReturnClick");
				game.Do("click " + Grid + "#2");
				game.Do("call Reading.OnQuestionsClick");
				game.Do("click \"B\"");
				game.Do("click \"B\"");
				Assert.Contains("medalPanel/medalMessageText \"已完成一半初中阅读理解关卡", game.Do("wait 3"));
			}
		}

		// A passage with a question still open is not complete: the half medal waits for it.
		[Fact]
		public void HalfMedalWaitsForTheLastOpenQuestion()
		{
			using (TestGame game = OpenGrid("Junior")) {
				game.Do("click " + Grid);
				game.Do("call Reading.OnQuestionsClick");
				game.Do("click \"B\"");
				game.Do("wait 2");
				game.Do("call Reading.OnEnglishClick");
				game.Do("call Reading.OnReturnClick");
				game.Do("click " + Grid + "#2");
				game.Do("call Reading.OnQuestionsClick");
				game.Do("click \"B\"");
				game.Do("click \"B\"");
				Assert.DoesNotContain("medalPanel", game.Do("wait 3"));
				game.Do("call Reading.OnEnglishClick");
				game.Do("call Reading.OnReturnClick");
				// Answering question 2 of the first passage completes it, and only then, with two
				// complete passages, does the medal appear.
				game.Do("click " + Grid);
				game.Do("call Reading.OnQuestionsClick");
				game.Do("click \"A\"");
				Assert.Contains("medalPanel/medalMessageText \"已完成一半初中阅读理解关卡", game.Do("wait 3"));
			}
		}

		// Each distinct wrong option costs the degree's penalty plus 50 more than the last; picking
		// the same wrong option again costs nothing; the right one earns the degree's score.
		[Fact]
		public void WrongPicksCostMoreEachTimeAndARightOneEarnsTheDegreeScore()
		{
			using (TestGame game = OpenGrid("L4")) {
				game.Do("click " + Grid);
				game.Do("call Reading.OnQuestionsClick");
				// For L4 the first wrong pick costs 100, so three clicks on A leave 1900. C, a new
				// wrong option, costs 150 and leaves 1750. The right B then adds 700, the L4
				// score, for 2450.
				game.Do("click \"A\"");
				game.Do("click \"A\"");
				game.Do("click \"A\"");
				Assert.Equal(2000 - 100, PlayerPrefs.GetInt("Score"));
				game.Do("click \"C\"");
				Assert.Equal(2000 - 100 - 150, PlayerPrefs.GetInt("Score"));
				game.Do("click \"B\"");
				game.Do("wait 2");
				Assert.Equal(2000 - 250 + 700, PlayerPrefs.GetInt("Score"));
			}
		}

		/// <summary>
		/// The third passage is locked for an ordinary user. From passage 1, next opens passage 2
		/// and next again hits the lock; last then returns to passage 1's text.
		/// </summary>
		[Fact]
		public void NextPastTheFreePassagesOpensTheVipTipAndLastGoesBack()
		{
			using (TestGame game = OpenGrid("Junior")) {
				Assert.Contains("升级为会员用户可解锁所有关卡", game.Do("click " + Grid + "#3"));
				game.Do("call VIPTipRegister.OnCloseClick");
				game.Do("click " + Grid);
				Assert.Contains("readingPanel/headerText \"阅读理解初中-2\"", game.Do("call Reading.OnNextClick"));
				Assert.Contains("升级为会员用户可解锁所有阅读理解关卡", game.Do("call Reading.OnNextClick"));
				game.Do("call VIPTipRegister.OnCloseClick");
				Assert.Contains("Tom has a small white dog", game.Do("call Reading.OnLastClick"));
			}
		}

		/// <summary>
		/// The passage's new-word row for house shows its phonetic, and adding it makes the book
		/// count 1. A note typed on the passage is stored under ReadingNote3001 and shown again
		/// when the passage reopens. After the add, the first return shows house in red markup in
		/// the passage text, and the key from the reading mode's GetKey holds 'house'.
		/// </summary>
		[Fact]
		public void PassageNewWordsAndNoteAreKept()
		{
			using (TestGame game = OpenGrid("Junior")) {
				game.Do("click " + Grid);
				Assert.Contains("readingPanel/newWordsImage/readingWordItemButton(Clone) [button] \"1\"", game.Do("call Reading.OnNewWordsClick"));
				Assert.StartsWith("house\n[haʊs]", Shown(game, "readingPanel/newWordsImage/readingWordItemButton(Clone)/wordText").text);
				Assert.Contains("生词本(1)", game.Do("call ReadingWordItem.OnNewWordAddClick"));
				Assert.Contains("readingNewWordItemButton(Clone)", game.Do("call Reading.OnNewWordsBookClick"));
				game.Do("call ReadingNewWords.OnReturnClick");
				game.Do("call Reading.OnNoteClick");
				game.Do("type readingPanel/noteInputField 狗叫Max");
				Assert.Contains("readingPanel/noteText \"狗叫Max\"", game.Do("call Reading.OnNoteInputFieldEndEdit"));
				Assert.Contains("<color=#fe1122ff>house</color>", game.Do("call Reading.OnReturnClick"));
				game.Do("call Reading.OnReturnClick");
				game.Do("click " + Grid);
				Assert.Contains("readingPanel/noteText \"狗叫Max\"", game.Do("call Reading.OnNoteClick"));
				Assert.Equal("狗叫Max", PlayerPrefs.GetString("ReadingNote3001"));
				Assert.Equal("house", PlayerPrefs.GetString(game.host.gameManager.readingPanel.GetComponent<Reading>().mode.GetKey()));
			}
		}

		[Fact]
		public void ReturnUploadsTheReadingAchievementOfEachDegree()
		{
			using (TestGame game = OpenGrid("High")) {
				game.RegisterOnServerAndLogOn("r@mail.example", "secret1");
				game.Do("click " + Grid);
				game.Do("call Reading.OnQuestionsClick");
				game.Do("click \"B\"");
				game.Do("wait 2");
				game.Do("call Reading.OnReturnClick");
				game.Do("call Reading.OnReturnClick");
				string achievement = game.Ask("users72.php?action=downloadreadingachievement&userid=r@mail.example");
				Assert.Contains("\"maxindexes300\":\"0.0.0.0\"", achievement);
				Assert.Contains("\"maxindexes301\":\"1.0.0.0\"", achievement);
			}
		}

		// TOEIC is dimmed on the reading degree screen: it opens nothing, also after another degree.
		[Fact]
		public void TheDimmedToeicButtonOpensNothing()
		{
			using (TestGame game = OpenGrid("Junior")) {
				game.Do("call ReadingLevelChoose.OnReturnClick");
				// The TOEIC click returns no text at all, and the Junior button afterwards opens
				// its grid as usual.
				Assert.Equal(string.Empty, game.Do("click degreeSelectPanel/TOEICButton"));
				Assert.Contains("readingLevelChoosePanel/headerText/Text \"阅读理解-初中\"", game.Do("click degreeSelectPanel/JuniorButton"));
			}
		}

		[Fact]
		public void JokeShowsWithItsTranslationAndReturns()
		{
			// The joke list opens from the reading select panel. The first joke shows its English,
			// and the questions call shows the Chinese translation. Three returns walk back
			// through the joke, the joke grid and the reading select panel.
			using (TestGame game = new TestGame()) {
				game.Do("call Welcome.OnReadingClick");
				Assert.Contains("双语幽默笑话集锦共109篇", game.Do("call ReadingSelect.OnJokeClick"));
				Assert.Contains("Teacher: Why are you late?", game.Do("click " + Grid));
				Assert.Contains("老师：你为什么迟到？", game.Do("call Reading.OnQuestionsClick"));
				game.Do("call Reading.OnReturnClick");
				Assert.Contains("+ readingLevelChoosePanel/headerText/Text \"双语幽默笑话\"", game.Do("call Reading.OnReturnClick"));
				Assert.Contains("+ readingSelectPanel/jokeTitleButton/Text \"看笑话学英语\"", game.Do("call ReadingLevelChoose.OnReturnClick"));
			}
		}

		[Fact]
		public void NovelChaptersOpenFreeOnesLockOthersAndReadBySection()
		{
			// Chapter 1 of Alice opens free, while chapter 2, shown in grey markup, asks for VIP.
			// The language switch to '英/中' drops the Chinese from the English text, and the
			// translation call shows the Chinese on its own. Next section moves from chapter 1
			// section 1 to chapter 2 section 1, next again hits the lock, and last goes back. The
			// note is stored under NovelNoteAlice.
			using (TestGame game = new TestGame()) {
				game.Do("call Welcome.OnReadingClick");
				game.Do("call ReadingSelect.OnNovelClick");
				Assert.Contains("novelChapterSelectPanel/headerText \"Alice\\n爱丽丝漫游记\"", game.Do("click novelSelectPanel/itemPanel/novelOptionButton(Clone)"));
				Assert.Contains("升级为会员用户可解锁所有世界名著章节", game.Do("click \"<color=#555555ff>Chapter 2</color>\""));
				game.Do("call VIPTipRegister.OnCloseClick");
				string chapter = game.Do("click \"<color=#555555ff>Chapter 1</color>\"");
				Assert.Contains("novelReadingPanel/headerText \"第 1 章 第 1 节\"", chapter);
				Assert.Contains("Alice sat by the river with her sister and had nothing to do.</color>\\n<color=#888888ff>      爱丽丝和姐姐坐在河边", chapter);
				Assert.Contains("languageSwithButton/Text \"英/中\"", game.Do("call NovelReading.OnLanguageSwitchClick"));
				Assert.DoesNotContain("爱丽丝", Shown(game, "novelReadingPanel/englishText").text);
				game.Do("call NovelReading.OnTranslationClick");
				Assert.StartsWith("\n    <color=#292929dd>爱丽丝和姐姐坐在河边", Shown(game, "novelReadingPanel/translationText").text);
				Assert.Contains("novelReadingPanel/headerText \"第 2 章 第 1 节\"", game.Do("call NovelReading.OnNextSectionClick"));
				Assert.Contains("升级为会员用户可解锁所有世界名著章节", game.Do("call NovelReading.OnNextSectionClick"));
				game.Do("call VIPTipRegister.OnCloseClick");
				Assert.Contains("novelReadingPanel/headerText \"第 1 章 第 1 节\"", game.Do("call NovelReading.OnLastSectionClick"));
				Assert.Contains("novelWordItemButton(Clone)", game.Do("call NovelReading.OnNewWordsClick"));
				game.Do("call NovelReading.OnNoteClick");
				game.Do("type novelReadingPanel/noteInputField 白兔");
				game.Do("call NovelReading.OnNoteInputFieldEndEdit");
				Assert.Equal("白兔", PlayerPrefs.GetString("NovelNoteAlice"));
				game.Do("call NovelReading.OnReturnClick");
				Assert.Contains("+ novelChapterSelectPanel/headerText", game.Do("call NovelReading.OnReturnClick"));
			}
		}

		[Fact]
		public void ReadingSettingsChangeTheTextPersistAndRestore()
		{
			// The English text starts at size 55. Font choice 2 (Comic Sans MS) makes it 49, size
			// choice 0 (小) makes it 42, and night mode changes its color markup to #999999dd.
			// After Restart the passage comes back in night colors at size 42, with both labels
			// kept. Restore returns it to #292929dd at 55 and writes Times New Roman, '中' and
			// NightMode 0.
			using (TestGame game = OpenGrid("Junior")) {
				game.Do("click " + Grid);
				Text english = Shown(game, "readingPanel/englishText");
				Assert.Equal(55, english.fontSize);
				game.Do("call Reading.OnSettingsClick");
				game.Do("set readingSettingsPanel/fontDropdown Dropdown.value 2");
				game.Do("call ReadingSettings.OnFontDropdownValueChanged");
				Assert.Equal(49, english.fontSize);
				game.Do("set readingSettingsPanel/fontSizeDropdown Dropdown.value 0");
				game.Do("call ReadingSettings.OnFontSizeDropdownValueChanged");
				Assert.Equal(42, english.fontSize);
				game.Do("set readingSettingsPanel/nightToggle Toggle.isOn true");
				Assert.Contains("englishText \"\\n<color=#999999dd>", game.Do("call ReadingSettings.OnNightToggleValueChanged"));
				// After Restart the junior button is named again and the grid is reopened through
				// the second OpenGrid overload. The english Text is then fetched anew rather than
				// reusing the one found before the restart.
				game.Restart();
				game.Do("set degreeSelectPanel/juniorButton name JuniorButton");
				OpenGrid(game, "Junior");
				game.Do("click " + Grid);
				english = Shown(game, "readingPanel/englishText");
				Assert.StartsWith("\n<color=#999999dd>", english.text);
				Assert.Equal(42, english.fontSize);
				string settings = game.Do("call Reading.OnSettingsClick");
				Assert.Contains("readingSettingsPanel/fontDropdown/Label \"Comic Sans MS\"", settings);
				Assert.Contains("readingSettingsPanel/fontSizeDropdown/Label \"小\"", settings);
				Assert.Contains("englishText \"\\n<color=#292929dd>", game.Do("call ReadingSettings.OnRestoreClick"));
				Assert.Equal(55, english.fontSize);
				Assert.Equal("Times New Roman", PlayerPrefs.GetString("ReadingFont"));
				Assert.Equal("中", PlayerPrefs.GetString("FontSize"));
				Assert.Equal(0, PlayerPrefs.GetInt("NightMode"));
			}
		}
	}
}
