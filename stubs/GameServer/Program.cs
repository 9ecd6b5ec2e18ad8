// Stand-in for the game's HTTP server: the command-line start (port from GAME_SERVER_PORT, default 5080).
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer {
	public static class Program {
		public static void Main() {
			string setting = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			int port = string.IsNullOrEmpty(setting) ? 5080 : int.Parse(setting);
			Server server = Server.Start(port);
			Console.WriteLine("GameServer listening on 127.0.0.1:" + port);

			var done = new ManualResetEventSlim();
			using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; done.Set(); });
			using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); });
			done.Wait();
			server.Stop();
		}
	}
}
