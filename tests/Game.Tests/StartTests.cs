/*
 * Checks what a new TestGame stores and shows on first launch, how the back key behaves on the
 * welcome screen, and that a degree button opens its level grid; each test starts its own game
 * with its own PlayerPrefs file.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstLaunchWritesDefaultsAndShowsWelcome()
		{
			using (TestGame game = new TestGame()) {
				Assert.Equal(1, PlayerPrefs.GetInt("Launched"));
				Assert.Equal(2000, PlayerPrefs.GetInt("Score"));
				Assert.Equal(6, PlayerPrefs.GetInt("LevelLockedFrom"));
				string screen = game.Screen();
				// Each label must be followed by ten spaces inside the quoted button text, so the
				// check pins the padding as well as the label.
				foreach (string label in new[] { "音", "单", "听", "口", "短", "语", "阅" })
					Assert.Contains("\"" + label + "          ", screen);
				Assert.Contains("welcomePanel/versionNameText \"版本：", screen);
			}
		}

		[Fact]
		public void BackKeyOnWelcomeShowsQuitTipThenQuits()
		{
			using (TestGame game = new TestGame()) {
				Assert.Contains("再按一次退出程序", game.Do("key Escape"));
				Assert.False(game.host.quit);
				game.Do("key Escape");
				Assert.True(game.host.quit);
			}
		}

		[Fact]
		public void DegreeButtonOpensItsLevelGrid()
		{
			using (TestGame game = new TestGame("degreeSelectPanel/juniorButton name JuniorButton")) {
				Assert.Contains("degreeSelectPanel/JuniorButton [button] \"初 中\"", game.Do("call Welcome.OnWordGameClick"));
				string grid = game.Do("click degreeSelectPanel/JuniorButton");
				Assert.Contains("levelChoosePanel/headerText/Text \"单词-初中\"", grid);
				Assert.Contains("levelButton(Clone) [button] \"1\"", grid);
			}
		}
	}
}
