using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// One run of the game as the player starts it, against its own server stand-in on a free port,
	/// with its own PlayerPrefs file and device folder.
	/// </summary>
	public sealed class TestGame : IDisposable
	{
		public Host host;
		public readonly GameServer.Server server;
		readonly string folder;

		static readonly Regex partWordButton = new Regex("(gamePanel/rootWordPanel/partWordImage\\(Clone\\)(?:#(\\d+))?/partWordButton\\(Clone\\)(?:#\\d+)?) \\[button\\] \"([^\"]*)\"");

		public TestGame(params string[] sceneValues)
		{
			folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("PLAYER_PREFS", Path.Combine(folder, "playerprefs.txt"));
			Environment.SetEnvironmentVariable("PERSISTENT_DATA", Path.Combine(folder, "persistent"));
			server = GameServer.Server.Start(0);
			host = Host.Start("127.0.0.1:" + server.Port);
			foreach (string value in sceneValues)
				host.Execute("set " + value);
		}

		/// <summary>
		/// The player started again, as after a quit: same PlayerPrefs file, device folder and server.
		/// </summary>
		public void Restart()
		{
			host = Host.Start("127.0.0.1:" + server.Port);
		}

		public string Do(string command)
		{
			return host.Execute(command);
		}

		public string Screen()
		{
			return string.Join("\n", host.Screen());
		}

		// What a command printed besides the screen: the Android stand-in's hand-offs, the server stand-in's mails.
		public string Printed(string command)
		{
			TextWriter was = Console.Out;
			StringWriter printed = new StringWriter();
			Console.SetOut(printed);
			try {
				Do(command);
			} finally {
				Console.SetOut(was);
			}
			return printed.ToString();
		}

		// What the server stand-in answers to a request of the client's own form.
		public string Ask(string request)
		{
			return new WWW("http://127.0.0.1:" + server.Port + "/wordcrush/" + request).text;
		}

		// A user registered on the server over HTTP, as from another device.
		public void RegisterOnServer(string userId, string password)
		{
			Ask("users72.php?action=register&userid=" + userId + "&password=" + password);
		}

		// ... and logged on on this device: the game reads the user id from PlayerPrefs.
		public void RegisterOnServerAndLogOn(string userId, string password)
		{
			RegisterOnServer(userId, password);
			PlayerPrefs.SetString("UserId", userId);
		}

		// Me → 登录 → 创建账号, as a new user registers.
		public string RegisterInTheGame(string userId, string password)
		{
			Do("call Welcome.OnMeClick");
			Do("call Me.OnExitClick");
			Do("call Account.OnCreateAccountClick");
			Do("type accountPanel/registerEmailInputField " + userId);
			Do("type accountPanel/registerPasswordInputField " + password);
			return Do("call Account.OnRegisterClick");
		}

		// Me → 登录 → 已有账号, from the Me panel.
		public string LogOnInTheGame(string userId, string password)
		{
			Do("call Me.OnExitClick");
			Do("call Account.OnHaveAccountClick");
			Do("type accountPanel/logonEmailInputField " + userId);
			Do("type accountPanel/logonPasswordInputField " + password);
			return Do("call Account.OnLogonClick");
		}

		public void QuitAccount()
		{
			Do("call Me.OnExitClick");
			Do("call TipQuitAccount.OnConfirmClick");
		}

		// Word game: the part-word buttons, one per panel from left to right, whose texts make the word.
		public string[] PartWordButtons(string word)
		{
			var panels = partWordButton.Matches(Screen()).Cast<Match>()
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

		// Clicks those buttons, then waits the 4 s the game takes to show the next word.
		public string SpellWord(string word)
		{
			string shown = string.Empty;
			foreach (string path in PartWordButtons(word))
				shown += Do("click " + path);
			return shown + Do("wait 4");
		}

		// Symbol and accent games: the text of the right answer button.
		public string RightSymbolAnswer()
		{
			Mode mode = host.gameManager.mode;
			Mode0SymbolGame symbolGame = mode as Mode0SymbolGame;
			if (symbolGame == null)
				return "[ " + mode.currentPhonogram + " ]";
			return "[ " + symbolGame.currentSymbolsString.Split('|')[symbolGame.symbolIndex].Split(',')[0] + " ]";
		}

		/// <summary>Answers right until the pass panel shows; returns what the last step printed.</summary>
		public string PassSymbolLevel()
		{
			string output = string.Empty;
			for (int i = 0; i < 20 && !output.Contains("wordPassPanel/nextButton"); i++) {
				Mode0SymbolGame symbolGame = host.gameManager.mode as Mode0SymbolGame;
				bool wordDone = symbolGame != null && symbolGame.symbolIndex >= symbolGame.symbolCountCurrentIndex;
				output = Do(wordDone ? "wait 1" : "click \"" + RightSymbolAnswer() + "\"");
			}
			return output;
		}

		public void Dispose()
		{
			server.Stop();
			Engine.Reset();
			try {
				Directory.Delete(folder, true);
			} catch (IOException) {
			}
		}
	}
}
