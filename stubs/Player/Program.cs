// Stand-in for the Unity player's start: runs the scene and reads one command a line from standard input.
using System;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Host host = Host.Start();
			Console.WriteLine(string.Join("\n", host.Screen()));
			string line;
			while (!host.quit && (line = Console.ReadLine()) != null) {
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("//"))
					continue;
				if (Console.IsInputRedirected)
					Console.WriteLine("> " + line);
				try {
					string output = host.Execute(line);
					if (output.Length > 0)
						Console.WriteLine(output);
				} catch (Exception e) {
					Exception inner = e.InnerException ?? e;
					Console.WriteLine("error: " + inner.GetType().Name + ": " + inner.Message);
				}
			}
			return 0;
		}
	}
}
