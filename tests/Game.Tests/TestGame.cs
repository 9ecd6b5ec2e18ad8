using System;
using System.IO;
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
