// Stand-in for the Play Games sign-in and leaderboard plug-in: sign-in, leaderboards and
// achievements are not rebuilt; each call prints one line with its arguments.
using System;

public static class PlayGameServices {

	public static void authenticate()
	{
		Console.WriteLine("PlayGameServices.authenticate()");
	}

	public static void showLeaderboards()
	{
		Console.WriteLine("PlayGameServices.showLeaderboards()");
	}

	public static void submitScore(string leaderboardId, long score)
	{
		Console.WriteLine("PlayGameServices.submitScore(" + leaderboardId + ", " + score + ")");
	}

	public static void unlockAchievement(string achievementId, bool notify)
	{
		Console.WriteLine("PlayGameServices.unlockAchievement(" + achievementId + ", " + notify + ")");
	}
}
