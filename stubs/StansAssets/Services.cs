// Stand-in for Stan's Assets' analytics, Google Play and sharing services: they report what they were given; sign-in is refused.
using System;
using UnityEngine;

public class AndroidGoogleAnalytics : SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>
{
	public void SendEvent(string category, string action, string label, long value)
	{
		Engine.Report("analytics: event " + category + "/" + action + "/" + label + "/" + value);
	}

	public void SendView(string appScreen)
	{
		Engine.Report("analytics: view " + appScreen);
	}
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	/// <summary>Tries to sign in; the answer is always false (refused).</summary>
	public void LogIn(Action<bool> pOnResult)
	{
		Engine.Report("google play: sign-in refused");
		if (pOnResult != null)
		{
			pOnResult(false);
		}
	}

	public void ShowAchievementsUI()
	{
		Engine.Report("google play: show achievements");
	}

	public void ShowLeaderBoardById(string leaderboardId)
	{
		Engine.Report("google play: show leaderboard " + leaderboardId);
	}

	public void SubmitScoreById(string leaderboardId, long score)
	{
		Engine.Report("google play: score " + score + " to " + leaderboardId);
	}

	public void UnlockAchievementById(string achievementId)
	{
		Engine.Report("google play: achievement " + achievementId);
	}
}

public static class UM_ShareUtility
{
	public static void FacebookShare(string message)
	{
		Engine.Report("share: facebook: " + message);
	}

	public static void TwitterShare(string status)
	{
		Engine.Report("share: twitter: " + status);
	}
}
