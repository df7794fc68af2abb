// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): signs in a local player
// and prints what is reported instead of sending it.
using System;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }
		public LocalUser localUser = new LocalUser();

		public class LocalUser
		{
			public bool authenticated;
		}

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();
		public static void Activate() { }

		public void Authenticate(Action<bool> callback, bool silent)
		{
			localUser.authenticated = true;
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine($"Play Games: score {score} to {board}");
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine($"Play Games: achievement {achievementID} at {progress}%");
			callback(true);
		}
	}
}
