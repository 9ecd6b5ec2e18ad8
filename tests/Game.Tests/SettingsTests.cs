/*
 * Checks that the settings, sound, music, about, share, store bonus, admin and upgrade-tip screens
 * store their state and hand work over to the Android side. Persistence tests change values, call
 * game.Restart and read them back from the screen text, the Slider and Toggle components, or
 * PlayerPrefs. Printed captures the Android calls a command makes, since those calls do not show
 * on screen. Server parameters set through game.server are only seen by the game after a Restart,
 * so those tests set the parameter before restarting. Score checks build on the starting 2000.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SettingsTests
	{
		/// <summary>
		/// Reads the component's value directly, because the screen text does not show slider
		/// positions.
		/// </summary>
		static float SliderValue(TestGame game, string path)
		{
			return game.host.Find(path).GetComponent<Slider>().value;
		}

		static bool IsOn(TestGame game, string path)
		{
			return game.host.Find(path).GetComponent<Toggle>().isOn;
		}

		[Fact]
		public void FastModeAndNightModeTogglePersist()
		{
			using (TestGame game = new TestGame()) {
				game.Do("call Welcome.OnSettingsClick");
				// Each click returns the button's new label, and after Restart the same labels
				// must come back.
				Assert.Contains("快速模式：关", game.Do("call Settings.OnFastModeClick"));
				Assert.Contains("夜间模式：关", game.Do("call Settings.OnNightModeClick"));
				game.Restart();
				string settings = game.Do("call Welcome.OnSettingsClick");
				Assert.Contains("settingsPanel/fastModeButton/Text \"快速模式：关\"", settings);
				Assert.Contains("settingsPanel/nightModeButton/Text \"夜间模式：关\"", settings);
				Assert.Equal(1, PlayerPrefs.GetInt("FastMode"));
				game.Do("call Settings.OnNightModeClick");
				// A second night-mode click after the restart turns the stored flag back to 0.
				Assert.Equal(0, PlayerPrefs.GetInt("NightMode"));
			}
		}

		[Fact]
		public void SoundSlidersAndSoundOffPersist()
		{
			using (TestGame game = new TestGame()) {
				game.Do("call Welcome.OnSettingsClick");
				game.Do("call Settings.OnSoundClick");
				// After each value is set, the test calls the matching change handler itself,
				// which is the step that stores it.
				game.Do("set soundSettingsPanel/wordVolumnSlider Slider.value 0.3");
				game.Do("call SoundSettings.OnWordVolumnValueChanged");
				game.Do("set soundSettingsPanel/soundVolumnSlider Slider.value 0.2");
				game.Do("call SoundSettings.OnSoundVolumnValueChanged");
				game.Do("set soundSettingsPanel/recorderVolumnSlider Slider.value 0.7");
				game.Do("call SoundSettings.OnRecorderVolumnValueChanged");
				// Turning the close toggle on is what stores Sound as 0.
				game.Do("click soundSettingsPanel/closeToggle");
				game.Do("call SoundSettings.OnCloseToggleValueChanged");
				game.Restart();
				game.Do("call Welcome.OnSettingsClick");
				Assert.Contains("soundSettingsPanel/headerText \"声音设置\"", game.Do("call Settings.OnSoundClick"));
				Assert.Equal(0.3f, SliderValue(game, "soundSettingsPanel/wordVolumnSlider"));
				Assert.Equal(0.2f, SliderValue(game, "soundSettingsPanel/soundVolumnSlider"));
				Assert.Equal(0.7f, SliderValue(game, "soundSettingsPanel/recorderVolumnSlider"));
				Assert.True(IsOn(game, "soundSettingsPanel/closeToggle"));
				Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
				// Return closes the sound overlay first, then settings
				Assert.Contains("- soundSettingsPanel/headerText", game.Do("call Settings.OnReturnClick"));
				Assert.Contains("- settingsPanel/headerText", game.Do("call Settings.OnReturnClick"));
			}
		}

		[Fact]
		public void BackgroundMusicSettingsWhenAvailablePersist()
		{
			using (TestGame game = new TestGame()) {
				// With bgm set to 1 the settings button becomes background music instead of rate.
				game.server.SetParam("bgm", "1");
				game.Restart();
				Assert.Contains("settingsPanel/backgroundMusicButton/Text \"背景音乐\"", game.Do("call Welcome.OnSettingsClick"));
				string music = game.Do("call Settings.OnBackgroundMusicClick");
				Assert.Contains("musicSettingsPanel/closeMusicButton/Text \"开启背景音乐\"", music);
				// By default only the first music item is selected.
				Assert.True(IsOn(game, "musicSettingsPanel/musicItemToggle0"));
				game.Do("call MusicSettings.OnMusicCloseClick");
				// Starting the music plays piano0, the clip of the one selected item.
				Assert.Equal("piano0", game.host.gameManager.audioBackground.GetComponent<AudioSource>().clip.name);
				game.Do("set musicSettingsPanel/volumnSlider Slider.value 0.8");
				game.Do("call MusicSettings.OnVolumnSliderValueChanged");
				game.Do("click musicSettingsPanel/keepawakeToggle");
				game.Do("call MusicSettings.OnKeepAwakeValueChanged");
				game.Do("click musicSettingsPanel/musicItemToggle0");
				game.Do("call MusicItemToggle.OnClick");
				// Unselecting item 0 leaves the other three indexes stored, joined with "|".
				Assert.Equal("1|2|3", PlayerPrefs.GetString("BackgroundMusicIndexes"));
				game.Do("call MusicSettings.OnReturnClick");
				game.Do("call Settings.OnBackgroundMusicClick");
				Assert.True(IsOn(game, "musicSettingsPanel/keepawakeToggle"));
				// Keep awake is applied right away as SleepTimeout.NeverSleep, not just stored.
				Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
				game.Restart();
				game.Do("call Welcome.OnSettingsClick");
				// After restart the button offers to turn the music off, so the music that was
				// started is still on.
				Assert.Contains("musicSettingsPanel/closeMusicButton/Text \"关闭背景音乐\"", game.Do("call Settings.OnBackgroundMusicClick"));
				Assert.Equal(0.8f, SliderValue(game, "musicSettingsPanel/volumnSlider"));
				Assert.False(IsOn(game, "musicSettingsPanel/musicItemToggle0"));
				Assert.True(IsOn(game, "musicSettingsPanel/musicItemToggle1"));
			}
		}

		[Fact]
		public void WithoutBackgroundMusicTheButtonRatesAndHelpOpensAbout()
		{
			using (TestGame game = new TestGame()) {
				// Without the bgm parameter the same button is labelled and acts as rate, and no
				// music panel opens.
				Assert.Contains("settingsPanel/backgroundMusicButton/Text \"给个好评\"", game.Do("call Welcome.OnSettingsClick"));
				Assert.Contains("currentActivity.rate()", game.Printed("call Settings.OnBackgroundMusicClick"));
				Assert.DoesNotContain("musicSettingsPanel", game.Screen());
				Assert.Contains("currentActivity.rate()", game.Printed("call Settings.OnRateClick"));
				Assert.Contains("aboutPanel/qunText \"官方QQ群：100000001\"", game.Do("call Settings.OnHelpClick"));
			}
		}

		[Fact]
		public void AboutButtonsHandOffToAndroid()
		{
			using (TestGame game = new TestGame()) {
				game.Do("call Welcome.OnSettingsClick");
				game.Do("call Settings.OnHelpClick");
				Assert.Contains("currentActivity.joinQun()", game.Printed("call About.OnQunClick"));
				Assert.Contains("currentActivity.openWeibo()", game.Printed("call About.OnWeiboClick"));
				Assert.Contains("currentActivity.sendEmail()", game.Printed("call About.OnFeedbackClick"));
				Assert.Contains("- aboutPanel/headerText", game.Do("key Escape"));
				// Escape closes only the about panel, leaving the display on Settings.
				Assert.Equal("Settings", game.host.gameManager.display);
			}
		}

		[Fact]
		public void ShareFromGameWritesScreenshotAndHandsOff()
		{
			using (TestGame game = new TestGame("degreeSelectPanel/juniorButton name JuniorButton")) {
				game.Do("call Welcome.OnWordGameClick");
				game.Do("click degreeSelectPanel/JuniorButton");
				game.Do("click \"1\"");
				game.Do("call Game.OnShareClick");
				// Sharing to WeChat writes the screenshot to persistentDataPath first and passes
				// its file URI to an Android chooser intent.
				string wechat = game.Printed("call ShareSelect.OnWechatClick");
				Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, Common.screenshotName)));
				Assert.Contains("android.net.Uri.parse(file://" + Application.persistentDataPath + "/screenshot.png)", wechat);
				Assert.Contains("currentActivity.startActivity(android.content.Intent.createChooser)", wechat);
				game.Do("call Game.OnShareClick");
				// The QQ zone share sends the source screen name and the current score.
				Assert.Contains("currentActivity.shareToQQzone(Game, 2000,", game.Printed("call ShareSelect.OnQQClick"));
				// Sharing closes the share select panel.
				Assert.False(game.host.gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing);
			}
		}

		[Fact]
		public void FreeBonusAddsOnceThenCountsDown()
		{
			// the 179 s the store counts down from its first opening have passed
			using (TestGame game = new TestGame("freePanel Free.countingStartTime 2000-01-01")) {
				Assert.Contains("freePanel/freeBonusButton/Text \"现在点击可以领取1000分\"", game.Do("call Welcome.OnStoreClick"));
				// Claiming adds 1000 (2000 to 3000) and restarts the countdown, which then reads
				// two minutes and fifty-odd seconds.
				Assert.Contains("freePanel/freeBonusButton/Text \"2分5", game.Do("call Free.OnFreeBonusClick"));
				Assert.Equal(3000, PlayerPrefs.GetInt("Score"));
				// A click during the countdown adds nothing.
				game.Do("call Free.OnFreeBonusClick");
				Assert.Equal(3000, PlayerPrefs.GetInt("Score"));
			}
		}

		[Fact]
		public void FreeBonusWaitsOutTheFirstCountdown()
		{
			using (TestGame game = new TestGame()) {
				// On a fresh store the countdown starts at 2 min 59 s (179 s) and the click pays
				// nothing.
				Assert.Contains("freePanel/freeBonusButton/Text \"2分59秒后可领取1000分\"", game.Do("call Welcome.OnStoreClick"));
				game.Do("call Free.OnFreeBonusClick");
				Assert.Equal(2000, PlayerPrefs.GetInt("Score"));
			}
		}

		[Fact]
		public void FreeRateBonusOnceShareAndCompetition()
		{
			using (TestGame game = new TestGame()) {
				game.Do("call Welcome.OnStoreClick");
				// Rating opens the Android rate call and pays 2000 once (2000 to 4000), and a
				// second rate pays nothing.
				Assert.Contains("currentActivity.rate()", game.Printed("call Free.OnRateClick"));
				Assert.Equal(4000, PlayerPrefs.GetInt("Score"));
				game.Do("call Free.OnRateClick");
				Assert.Equal(4000, PlayerPrefs.GetInt("Score"));
				game.Do("call Free.OnShareClick");
				Assert.True(game.host.gameManager.shareSelectPanel.GetComponent<ShareSelect>().isShowing);
				// The share sent from the store carries the store's name and the 4000 score.
				Assert.Contains("currentActivity.shareToQQzone(Free, 4000,", game.Printed("call ShareSelect.OnQQClick"));
				Assert.Contains("competitionSelectPanel/headerText \"擂  台\"", game.Do("call Free.OnCompetitionClick"));
			}
		}

		[Fact]
		public void AdminShowsTheServerStatsOfTheDay()
		{
			using (TestGame game = new TestGame("degreeSelectPanel/juniorButton name JuniorButton")) {
				// The admin button is hidden until the admin account is logged on.
				Assert.DoesNotContain("welcomePanel/adminButton", game.Screen());
				game.RegisterInTheGame("admin@mail.example", "secret1");
				// Logging out and on again is what makes the admin button appear in the returned
				// diff.
				game.QuitAccount();
				Assert.Contains("+ welcomePanel/adminButton/Text \"Admin\"", game.LogOnInTheGame("admin@mail.example", "secret1"));
				game.Do("call Me.OnReturnClick");
				// a word level played and left sends a pt request
				game.Do("call Welcome.OnWordGameClick");
				game.Do("click degreeSelectPanel/JuniorButton");
				game.Do("click \"1\"");
				game.Do("call Game.OnReturnClick");

				// Stats are fetched for the local date, so the expected text is built from
				// DateTime.Now.
				string today = DateTime.Now.ToString("yyyy-MM-dd");
				string basic = game.Do("call Welcome.OnAdminClick");
				Assert.Contains("adminPanel/infoText \"Date:" + today + "\tUserId: admin@mail.example", basic);
				// The server counts one user for the day.
				Assert.Contains("\\nUsersInfo\\nusers:1,", basic);
				// The logon click is counted once.
				Assert.Contains("bname:Account_Logon,count:1", game.Do("call Admin.OnClicksClick"));
				Assert.Contains("\\nPlayTime\\nscene:Word,mode:", game.Do("call Admin.OnPlayTimeClick"));
				game.Do("call Admin.OnLastDayClick");
				string yesterday = game.Screen();
				Assert.Contains("Date:" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"), yesterday);
				// The day before has no channel section; moving forward again brings back today's
				// channel entry.
				Assert.DoesNotContain("\\nChannel\\n", yesterday);
				Assert.Contains("\\nChannel\\nchannel:op,", game.Do("call Admin.OnNextDayClick"));
			}
		}

		[Fact]
		public void UpgradeTipAtStartWhenServerAsksThenLater()
		{
			using (TestGame game = new TestGame()) {
				// The parameter is split on "|": the tip flag, the newer version and the update
				// notes shown in the message.
				game.server.SetParam("upgradetip", "1|9.7|修复了一些问题");
				game.Restart();
				Assert.Contains("upgradeTipPanel/messageText \"英语消消乐最新版本是\\nV9.7，您当前版本是\\nV9.6，更新如下：\\n\\n修复了一些问题\"", game.Screen());
				// While the tip is showing, the settings click does nothing.
				Assert.DoesNotContain("settingsPanel", game.Do("call Welcome.OnSettingsClick"));
				Assert.Contains("- upgradeTipPanel/headerText", game.Do("call UpgradeTip.OnLaterClick"));
				Assert.Contains("+ settingsPanel/headerText", game.Do("call Welcome.OnSettingsClick"));
			}
		}

		[Fact]
		public void UpgradeOpensTheStoreAndTheTipWaitsADay()
		{
			using (TestGame game = new TestGame()) {
				game.server.SetParam("upgradetip", "1|9.7|修复了一些问题");
				game.Restart();
				// Upgrade hands off to the Android rate call, and the tip stays hidden even after
				// a restart.
				Assert.Contains("currentActivity.rate()", game.Printed("call UpgradeTip.OnUpgradeClick"));
				Assert.DoesNotContain("upgradeTipPanel", game.Screen());
				game.Restart();
				Assert.DoesNotContain("upgradeTipPanel", game.Screen());
			}
		}

		[Fact]
		public void NoUpgradeTipForTheCurrentVersion()
		{
			using (TestGame game = new TestGame()) {
				// The offered version equals the current one, so no tip is shown.
				game.server.SetParam("upgradetip", "1|9.6|");
				game.Restart();
				Assert.DoesNotContain("upgradeTipPanel", game.Screen());
			}
		}
	}
}
