/*
 * Covers the oral game, the spoken and listening courses with their recorder and settings, and the
 * listening exam and exercise papers, through TestGame commands and the PlayerPrefs keys the game
 * writes. StartOralLevel opens level 1 of the oral game and hands back its Oral component. Blank
 * reads that component's wordIndex and optionWordsCurrentIndex to pick the word to click next.
 * OpenCourse and OpenPapers reach a course list or a degree's paper list. Tests that check uploads
 * register and log on first, then query the server with Ask after the return calls.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class OralCourseTests
	{
		/// <summary>
		/// Path of the first paper or course option; '#2' and so on pick later ones.
		/// </summary>
		const string Papers = "listeningExamPaperSelectPanel/itemPanel/listeningExamPaperOptionButton(Clone)";
		const string Courses = "courseSelectPanel/itemPanel/courseOptionButton(Clone)";

		static TestGame StartOralLevel(out Oral oral)
		{
			TestGame game = new TestGame("oralSelectPanel/oralGameButton ModeButton.option OralGame");
			game.Do("call Welcome.OnOralGameClick");
			game.Do("click oralSelectPanel/oralGameButton");
			game.Do("click \"1\"");
			// The component is taken from the game manager's oral panel after level 1 opens, so
			// Blank reads the live state of that level.
			oral = game.host.gameManager.oralPanel.GetComponent<Oral>();
			return game;
		}

		// The word that fills the sentence's next blank (ahead 1: the blank after it).
		static string Blank(Oral oral, int ahead = 0)
		{
			// Example: in a sentence with two blanks and wordIndex 0, Blank(oral) is entry 0 and
			// Blank(oral, 1) is entry 1. A wrong click leaves wordIndex where it is, so the same
			// blank is picked again.
			return oral.optionWordsCurrentIndex[oral.wordIndex + ahead];
		}

		static TestGame OpenCourse(string select, string button, string option)
		{
			// The select panel and button give both the setup string and the click path. The panel
			// name decides the entry: names starting with 'oral' go through the oral game, all
			// others through the listening game.
			TestGame game = new TestGame(select + "/" + button + " ModeButton.option " + option);
			game.Do(select.StartsWith("oral") ? "call Welcome.OnOralGameClick" : "call Welcome.OnListeningGameClick");
			game.Do("click " + select + "/" + button);
			return game;
		}

		// The degree button gets the name the code reads as the degree, e.g. highButton -> HighButton.
		static TestGame OpenPapers(string degreeButton)
		{
			// Only the first letter is raised, so 'highButton' becomes 'HighButton' and
			// 'TEM8Button' stays as it is. The setup names the button that way so the click path
			// matches.
			string name = char.ToUpper(degreeButton[0]) + degreeButton.Substring(1);
			TestGame game = new TestGame("listeningSelectPanel/listeningExamButton ModeButton.option ListeningExam",
				"degreeSelectPanel/" + degreeButton + " name " + name);
			game.Do("call Welcome.OnListeningGameClick");
			game.Do("click listeningSelectPanel/listeningExamButton");
			game.Do("click degreeSelectPanel/" + name);
			return game;
		}

		/// <summary>
		/// Each of the three sentences is completed by clicking its blanks in order, with the blank
		/// count read again for each sentence. The pass panel then reports three sentences and
		/// OralMaxLevel becomes 2. On level 2 a tip is bought for 50 and counted in OralTipCount.
		/// Returning to the level choice records 2 in OralLastLevel.
		/// </summary>
		[Fact]
		public void OralLevelPassesByTheWordsInOrderThenTipAndReturn()
		{
			using (TestGame game = StartOralLevel(out Oral oral)) {
				Assert.Contains("oralPanel/translationText \"请现在快点关门。\"", game.Screen());
				Assert.Contains("oralPanel/rootWordPanel/oralWordButton(Clone)#8 [button]", game.Screen());
				for (int sentence = 0; sentence < 3; sentence++) {
					int blanks = oral.optionWordsCurrentIndex.Count;
					for (int i = 0; i < blanks; i++)
						game.Do("click \"" + Blank(oral) + "\"");
					game.Do("wait 2");
				}
				game.Do("wait 2");
				Assert.Contains("oralPassPanel/passOralsTitleText \"本关记忆3句口语\"", game.Screen());
				Assert.Equal(2, PlayerPrefs.GetInt("OralMaxLevel"));
				// Ten points per character of each sentence: 34 + 35 + 39 characters.
				Assert.Equal(2000 + 1080, PlayerPrefs.GetInt("Score"));
				Assert.Contains("oralPanel/levelText \"口语-2\"", game.Do("call OralPass.OnNextClick"));
				Assert.Contains("确认花费50分获取提示吗", game.Do("call Oral.OnTipClick"));
				game.Do("call Tip.OnConfirmClick");
				game.Do("wait 2");
				Assert.Equal(1, PlayerPrefs.GetInt("OralTipCount"));
				// 3080 is the score after level 1; the tip takes 50 and the wait after it adds
				// 400.
				Assert.Equal(3080 - 50 + 400, PlayerPrefs.GetInt("Score"));
				Assert.Contains("+ oralLevelChoosePanel/levelChooseImage/oralLevelButton(Clone) [button] \"1\"", game.Do("call Oral.OnReturnClick"));
				Assert.Equal(2, PlayerPrefs.GetInt("OralLastLevel"));
			}
		}

		/// <summary>
		/// After the first click and wait, the level is on a sentence with two blanks. Clicking its
		/// second word first marks that word red and leaves wordIndex at 0. The right word then
		/// shows in bold italic, and the second word completes 'We usually have breakfast at
		/// seven.'. Its 35 characters add 350 after the wait, the same ten points a character as
		/// the previous test.
		/// </summary>
		[Fact]
		public void OralWordsCountOnlyInTheSentencesOrder()
		{
			using (TestGame game = StartOralLevel(out Oral oral)) {
				game.Do("click \"" + Blank(oral) + "\"");
				game.Do("wait 2");
				Assert.Equal(2, oral.optionWordsCurrentIndex.Count);
				string second = Blank(oral, 1);
				int score = PlayerPrefs.GetInt("Score");
				string wrong = game.Do("click \"" + second + "\"");
				Assert.Contains("<color=#ff0000ff>" + second + "</color>", wrong);
				Assert.Equal(0, oral.wordIndex);
				Assert.Contains("<b><i>" + Blank(oral) + "</i></b>", game.Do("click \"" + Blank(oral) + "\""));
				Assert.Contains("oralPanel/oralText \"We usually have breakfast at seven.\"", game.Do("click \"" + second + "\""));
				game.Do("wait 2");
				Assert.Equal(score + 350, PlayerPrefs.GetInt("Score"));
			}
		}

		/// <summary>
		/// CourseRecordTime is set to 20 after the course opens, and pressing the recorder uses it:
		/// the recorder clip is 20 seconds long. Pressing pauses the course audio and starts the
		/// default microphone, the null device. Releasing stops recording and plays the take back;
		/// playback ends after 20 seconds and RecordPlay can start it again.
		/// </summary>
		[Fact]
		public void RecorderRecordsForTheSetTimeAndPlaysBack()
		{
			using (TestGame game = OpenCourse("oralSelectPanel", "oral8000Button", "Oral8000")) {
				game.Do("click " + Courses);
				PlayerPrefs.SetInt("CourseRecordTime", 20);
				AudioSource course = game.host.gameManager.audioCourse.GetComponent<AudioSource>();
				AudioSource recorder = game.host.gameManager.audioRecorder.GetComponent<AudioSource>();
				Assert.True(course.isPlaying);
				game.Do("down recorderButton");
				Assert.False(course.isPlaying);
				Assert.Equal(20f, recorder.clip.length);
				Assert.True(Microphone.IsRecording(null));
				game.Do("up recorderButton");
				Assert.False(Microphone.IsRecording(null));
				Assert.True(recorder.isPlaying);
				game.Do("wait 20");
				Assert.False(recorder.isPlaying);
				game.Do("call RecordPlay.OnClick");
				Assert.True(recorder.isPlaying);
			}
		}

		/// <summary>
		/// A user who is logged on but not VIP finds the second course locked. In the first course
		/// the sentence being played is wrapped in yellow markup, and the highlight moves on with
		/// the audio. After one play click a 4-second wait returns no text; the next play click
		/// highlights 'I am fine, thank you.', which the new-sentence call then keeps. The note is
		/// stored under CourseNoteOral8000 and, after the returns, appears in the server's course
		/// notes for this user.
		/// </summary>
		[Fact]
		public void CourseTextFollowsTheAudioWithNewSentenceNoteAndLocks()
		{
			using (TestGame game = OpenCourse("oralSelectPanel", "oral8000Button", "Oral8000")) {
				game.RegisterOnServerAndLogOn("course@mail.example", "secret1");
				Assert.Contains("升级为会员用户可解锁所有口语课程", game.Do("click " + Courses + "#2"));
				game.Do("call VIPTipRegister.OnCloseClick");
				string opened = game.Do("click " + Courses);
				Assert.Contains("coursePanel/headerText \"课程1 在家中\"", opened);
				Assert.Contains("coursePanel/courseText \"<color=#ffca00ff>Good morning, Mr. Li.\\n</color>How are you today?", opened);
				Assert.Contains("<color=#ffca00ff>How are you today?\\n</color>", game.Do("wait 3"));
				game.Do("call Course.OnPlayClick");
				Assert.Equal(string.Empty, game.Do("wait 4"));
				Assert.Contains("<color=#ffca00ff>I am fine, thank you.</color>", game.Do("call Course.OnPlayClick"));
				game.Do("call Course.OnNewSentenceAddClick");
				Assert.Contains("newSentenceItemImage(Clone)/sentenceButton/Text \"I am fine, thank you.\"", game.Do("call Course.OnNewSentencesClick"));
				game.Do("call Course.OnNoteClick");
				game.Do("type coursePanel/noteInputField 早上好");
				Assert.Contains("coursePanel/noteText \"早上好\"", game.Do("call Course.OnNoteInputFieldEndEdit"));
				Assert.Equal("早上好", PlayerPrefs.GetString("CourseNoteOral8000"));
				Assert.Contains("升级为会员用户可同步课程笔记至云服务器", game.Do("call Course.OnSyncClick"));
				game.Do("call VIPTipRegister.OnCloseClick");
				// The first return is followed by a locked next-course prompt, and the second
				// return hides the course panel. Reopening course 1 still lists the kept sentence.
				game.Do("call Course.OnReturnClick");
				Assert.Contains("升级为会员用户可解锁所有课程", game.Do("call Course.OnNextCourseClick"));
				game.Do("call VIPTipRegister.OnCloseClick");
				Assert.Contains("- coursePanel/headerText \"课程1 在家中\"", game.Do("call Course.OnReturnClick"));
				game.Do("click " + Courses);
				game.Do("call Course.OnNewSentencesClick");
				Assert.Contains("newSentenceItemImage(Clone)/sentenceButton/Text \"I am fine, thank you.\"", game.Screen());
				string notes = game.Ask("notes.php?action=downloadcoursenotes&userid=course@mail.example");
				Assert.Contains("\"coursetype\":\"Oral8000\",\"note\":\"早上好\"", notes);
			}
		}

		[Fact]
		public void ListeningCourseButtonsOpenTheirCourses()
		{
			using (TestGame game = OpenCourse("listeningSelectPanel", "listeningVOASlowButton", "ListeningVOASlow")) {
				Assert.Contains("courseSelectPanel/headerText \"VOA慢速新闻\"", game.Screen());
				Assert.Contains("<color=#ffca00ff>This is the news in slow English.</color>\\n", game.Do("click " + Courses));
			}
		}

		/// <summary>
		/// For the High papers, the second paper is locked for an ordinary user, and the first
		/// loads the audio clip ListeningExamHigh0. The note goes to ListeningExamNoteHigh0. After
		/// one answer and two returns, the downloaded exam achievement holds a value under
		/// maxindexes1 starting '1.0.0'.
		/// </summary>
		[Fact]
		public void ExamAnswersScoreAndRecordProgressAndReturnUploads()
		{
			using (TestGame game = OpenPapers("highButton")) {
				game.RegisterOnServerAndLogOn("exam@mail.example", "secret1");
				Assert.Contains("升级为会员用户可解锁所有听力真题关卡", game.Do("click " + Papers + "#2"));
				game.Do("call VIPTipRegister.OnCloseClick");
				string paper = game.Do("click " + Papers);
				Assert.Contains("listeningExamPanel/englishText \"Section A\\nM: Hello, Mary.", paper);
				Assert.Equal("ListeningExamHigh0", game.host.gameManager.audioCourse.GetComponent<AudioSource>().clip.name);
				Assert.Contains("Where is the woman going?", game.Do("call ListeningExam.OnQuestionsClick"));
				game.Do("call ListeningExam.OnNoteClick");
				game.Do("type listeningExamPanel/noteInputField 图书馆");
				game.Do("call ListeningExam.OnNoteInputFieldEndEdit");
				Assert.Equal("图书馆", PlayerPrefs.GetString("ListeningExamNoteHigh0"));
				Assert.Contains("升级为会员用户可解锁所有课程", game.Do("call ListeningExam.OnNextExamClick"));
				game.Do("call VIPTipRegister.OnCloseClick");
				game.Do("call ListeningExam.OnQuestionsClick");
				game.Do("click \"A\"");
				game.Do("call ListeningExam.OnReturnClick");
				game.Do("call ListeningExam.OnReturnClick");
				string achievement = game.Ask("users72.php?action=downloadlisteningexamachievement&userid=exam@mail.example");
				Assert.Contains("\"maxindexes1\":\"1.0.0", achievement);
			}
		}

		// The answers are the letters on the line after 答案: a wrong one costs 100 and keeps the
		// question, the right one scores 1000 and records the question count of the paper.
		[Fact]
		public void ExamAnswerLettersDecideScoreAndProgress()
		{
			using (TestGame game = OpenPapers("highButton")) {
				game.Do("click " + Papers);
				game.Do("call ListeningExam.OnQuestionsClick");
				// Trace from 2000: the wrong B takes 100, leaving 1900, and records no progress.
				// The right A shows question 2, and the two right answers add 1000 each, giving
				// 3900 after the wait, while ListeningExamHigh0 becomes 2. The chosen B is then
				// shown in red markup.
				game.Do("click \"B\"");
				Assert.Equal(1900, PlayerPrefs.GetInt("Score"));
				Assert.Equal(0, PlayerPrefs.GetInt("ListeningExamHigh0"));
				Assert.Contains("第 2 题", game.Do("click \"A\""));
				game.Do("click \"B\"");
				game.Do("wait 3");
				Assert.Equal(3900, PlayerPrefs.GetInt("Score"));
				Assert.Equal(2, PlayerPrefs.GetInt("ListeningExamHigh0"));
				Assert.Contains("<color=#ff0000ff>B. A book about birds</color>", game.Screen());
			}
		}

		/// <summary>
		/// The middle exercise list works like the exam. The second paper is locked, the first
		/// plays ListeningMiddle0, and a right A raises the score from 2000 to 3500 and sets
		/// ListeningExerciseMiddle0 to 1. The note is stored under ListeningExerciseNoteMiddle0,
		/// and after two returns the downloaded exercise achievement has maxindexes1 starting
		/// '1.0'.
		/// </summary>
		[Fact]
		public void ExerciseAnswersScoreAndReturnUploads()
		{
			using (TestGame game = new TestGame("listeningSelectPanel/listeningExerciseButton ModeButton.option ListeningExercise",
				"listeningExerciseSelectPanel/listeningMiddle ModeButton.option ListeningExerciseMiddle")) {
				game.RegisterOnServerAndLogOn("exercise@mail.example", "secret1");
				game.Do("call Welcome.OnListeningGameClick");
				game.Do("click listeningSelectPanel/listeningExerciseButton");
				Assert.Contains("listeningExamPaperSelectPanel/headerText \"中级听力练习\"", game.Do("click listeningExerciseSelectPanel/listeningMiddle"));
				Assert.Contains("升级为会员用户可解锁所有听力真题关卡", game.Do("click " + Papers + "#2"));
				game.Do("call VIPTipRegister.OnCloseClick");
				game.Do("click " + Papers);
				Assert.Equal("ListeningMiddle0", game.host.gameManager.audioCourse.GetComponent<AudioSource>().clip.name);
				game.Do("call ListeningExercise.OnQuestionsClick");
				game.Do("click \"A\"");
				game.Do("wait 3");
				Assert.Equal(3500, PlayerPrefs.GetInt("Score"));
				Assert.Equal(1, PlayerPrefs.GetInt("ListeningExerciseMiddle0"));
				game.Do("call ListeningExercise.OnNoteClick");
				game.Do("type listeningExercisePanel/noteInputField 留言");
				game.Do("call ListeningExercise.OnNoteInputFieldEndEdit");
				Assert.Equal("留言", PlayerPrefs.GetString("ListeningExerciseNoteMiddle0"));
				Assert.Contains("升级为会员用户可解锁所有课程", game.Do("call ListeningExercise.OnNextExerciseClick"));
				game.Do("call VIPTipRegister.OnCloseClick");
				game.Do("call ListeningExercise.OnReturnClick");
				game.Do("call ListeningExercise.OnReturnClick");
				string achievement = game.Ask("users72.php?action=downloadlisteningexerciseachievement&userid=exercise@mail.example");
				Assert.Contains("\"maxindexes1\":\"1.0", achievement);
			}
		}

		[Fact]
		public void CourseSettingsPersistAndRestoreTheDefaults()
		{
			using (TestGame game = OpenCourse("oralSelectPanel", "oral8000Button", "Oral8000")) {
				game.Do("click " + Courses);
				game.Do("call Course.OnSettingsClick");
				// Each pair is a set command for a courseSettingsPanel control followed by the
				// CourseSettings handler to call after it. The loop steps by two to take one pair
				// at a time, so the array length must stay even.
				string[] changes = { "recordTimeDropdown Dropdown.value 3", "OnRecordTimeDowndownValueChanged",
					"stepsDropdown Dropdown.value 1", "OnStepsDowndownValueChanged", "fontDropdown Dropdown.value 2", "OnFontDropdownValueChanged",
					"fontSizeDropdown Dropdown.value 2", "OnFontSizeDropdownValueChanged", "playModeDropdown Dropdown.value 1", "OnPlayModeDropdownValueChanged",
					"nightToggle Toggle.isOn True", "OnNightToggleValueChanged", "volumnSlider Slider.value 0.5", "OnVolumnSliderValueChanged" };
				for (int i = 0; i < changes.Length; i += 2) {
					game.Do("set courseSettingsPanel/" + changes[i]);
					game.Do("call CourseSettings." + changes[i + 1]);
				}
				game.Do("call CourseSettings.OnCloseClick");
				// Reopening the settings shows labels for the stored choices; for example,
				// record-time value 3 shows '30秒' and font value 2 shows 'Comic Sans MS'.
				string shown = game.Do("call Course.OnSettingsClick");
				foreach (string label in new[] { "recordTimeDropdown/Label \"30秒\"", "stepsDropdown/Label \"2句\"", "fontDropdown/Label \"Comic Sans MS\"",
					"fontSizeDropdown/Label \"大\"", "playModeDropdown/Label \"循环播放本节\"" })
					Assert.Contains("courseSettingsPanel/" + label, shown);
				Assert.Equal(1, PlayerPrefs.GetInt("NightMode"));
				Assert.Equal(0.5f, PlayerPrefs.GetFloat("CourseVolumn"));
				Assert.Equal(0.5f, game.host.gameManager.audioCourse.GetComponent<AudioSource>().volume);
				// Restore writes the defaults back: 10 for CourseRecordTime, 1 step, Times New
				// Roman, '中', play mode 0, night mode off and volume 0.8. It also resets the
				// play-mode label. ReadingFont, FontSize and NightMode are the same keys the
				// reading settings test checks.
				game.Do("call CourseSettings.OnRestoreClick");
				Assert.Equal(10, PlayerPrefs.GetInt("CourseRecordTime"));
				Assert.Equal(1, PlayerPrefs.GetInt("CourseSentenceSteps"));
				Assert.Equal("Times New Roman", PlayerPrefs.GetString("ReadingFont"));
				Assert.Equal("中", PlayerPrefs.GetString("FontSize"));
				Assert.Equal(0, PlayerPrefs.GetInt("CourseAudioPlayMode"));
				Assert.Equal(0, PlayerPrefs.GetInt("NightMode"));
				Assert.Equal(0.8f, PlayerPrefs.GetFloat("CourseVolumn"));
				Assert.Contains("courseSettingsPanel/playModeDropdown/Label \"仅播放本节\"", game.Screen());
			}
		}

		// On mobile data a paper that is not bundled asks first; confirming downloads that paper.
		[Fact]
		public void DownloadTipOnMobileDataDownloadsTheShownPaper()
		{
			// The variable belongs to the whole process, so the finally block clears it even when
			// an assertion throws, and later tests do not run with it set.
			Environment.SetEnvironmentVariable("NETWORK_REACHABILITY", "ReachableViaCarrierDataNetwork");
			try {
				using (TestGame game = OpenPapers("TEM8Button")) {
					// Clicking the TEM8 paper shows the non-WiFi prompt. Confirming opens the
					// paper, and the audio file is then expected at the path
					// Common.GetAudioLocalPath gives for ListeningExamTEM80.
					Assert.Contains("tipDownloadPanel/messageText \"当前网络连接非WIFI，确定下载吗？\"", game.Do("click " + Papers));
					Assert.Contains("listeningExamPanel/englishText \"Section A", game.Do("call TipDownload.OnConfirmClick"));
					Assert.True(System.IO.File.Exists(Common.GetAudioLocalPath("ListeningExamTEM80")));
				}
			} finally {
				Environment.SetEnvironmentVariable("NETWORK_REACHABILITY", null);
			}
		}
	}
}
