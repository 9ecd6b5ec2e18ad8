// Stand-in for the Umeng analytics SDK: the members UmengManager.cs and Example.cs call; events are only written to the console.
using System;

namespace Umeng
{
	public class Analytics
	{
		static bool logEnabled;

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			Log("start " + appKey + " " + channelId);
		}

		public static void SetLogEnabled(bool value)
		{
			logEnabled = value;
		}

		public static void onPause()
		{
			Log("pause");
		}

		public static void onResume()
		{
			Log("resume");
		}

		public static void onKillProcess()
		{
			Log("kill process");
		}

		protected static void Log(string text)
		{
			if (logEnabled)
				Console.WriteLine("[umeng] " + text);
		}
	}

	public class GA : Analytics
	{
		public static void StartLevel(string level)
		{
			Log("start level " + level);
		}

		public static void FinishLevel(string level)
		{
			Log("finish level " + level);
		}
	}
}
