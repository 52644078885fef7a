using System;
using UnityEngine;

/// <summary>
/// 게임 서비스: signs in and reports to the leaderboard through Unity's Social API, then calls the
/// matching action when it is set.
/// </summary>
public class GooglePlayGameManager : MonoBehaviour
{
	public void Login(Action onSuccess, Action onFailure)
	{
		Social.localUser.Authenticate((bool success) =>
		{
			Callback(success, onSuccess, onFailure);
		});
	}

	public void ReportScore(string leaderboardId, int score, Action onSuccess, Action onFailure)
	{
		Social.ReportScore(score, leaderboardId, (bool success) =>
		{
			Callback(success, onSuccess, onFailure);
		});
	}

	public void ShowLeaderBoard(string leaderboardId)
	{
		Social.ShowLeaderboardUI();
	}

	static void Callback(bool success, Action onSuccess, Action onFailure)
	{
		Action action = success ? onSuccess : onFailure;
		if (action != null)
		{
			action();
		}
	}
}
