/*
 * MonoBehaviour wrapper that forwards login, leaderboard display and score reporting to a
 * GooglePlayGameManager, using the leaderboard id that Start selects.
 */
using System;
using Com.Google.Android.Gms.Common.Api;
using UnityEngine;


using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.SocialPlatforms;

public class TestGooglePlayGame : MonoBehaviour 
{
	[SerializeField]
	private GooglePlayGameManager CCGooglePlayGame;

	[SerializeField]
	private string GOOGLE_LEADERBOARD_ID = "LEADERBOARD_RANK_ID_PLACEHOLDER";
	[SerializeField]
	private string IOS_LEADERBOARD_ID = "IOS_LEADERBOARD_ID_PLACEHOLDER";

	
	string mLeadeBoardID;


	void Start() 
	{
		// The id is assigned only here, so ShowRanking or SetScore called before Start runs would
		// pass a null id.
		mLeadeBoardID = GOOGLE_LEADERBOARD_ID;
	}

	public void Login(Action callbackSuccess, Action callbackFailure)
	{
		CCGooglePlayGame.Login(callbackSuccess, callbackFailure);
	}

	public void ShowRanking()
	{
		CCGooglePlayGame.ShowLeaderBoard(mLeadeBoardID);
	}


	public void SetScore(int score)
	{
		CCGooglePlayGame.ReportScore(mLeadeBoardID, score, null, null);
	}
}
