// Stand-in for the Google Play Games services plug-in (SA.Common.Pattern and its Google Play classes;
// no sign-in service here): never connected; achievement, score and leaderboard requests are only
// recorded in GooglePlayManager.Calls and logged.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
	/// <summary>The plug-in's singleton base: one shared instance per class, made on first use and
	/// dropped when the engine resets.</summary>
	public abstract class Singleton<T> where T : Singleton<T>, new()
	{
		static T instance;

		static Singleton()
		{
			Engine.Resetting += () => instance = null;
		}

		public static T Instance => instance ??= new T();
	}
}

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
	public bool IsConnected => false;
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	/// <summary>Every request in order, e.g. "SubmitScoreById LEADERBOARD_ID_3 120".</summary>
	public readonly List<string> Calls = new List<string>();

	void Record(string call)
	{
		Calls.Add(call);
		Debug.Log("Google Play (not connected): " + call);
	}

	public void UnlockAchievementById(string achievementId) => Record("UnlockAchievementById " + achievementId);

	public void SubmitScoreById(string leaderboardId, long score, string scoreTag = "") => Record("SubmitScoreById " + leaderboardId + " " + score);

	public void ShowLeaderBoardById(string leaderboardId) => Record("ShowLeaderBoardById " + leaderboardId);
}
