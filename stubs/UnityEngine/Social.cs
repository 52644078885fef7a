// Stand-in for the Unity engine (UnityEngine.Social): the local platform that Unity uses when no
// game service is set up. Sign-in always succeeds; reported scores are kept per leaderboard in a
// file under Application.persistentDataPath, beside PlayerPrefs, so they outlive the run, and the
// leaderboard "UI" is a log line. Written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static LocalUser sLocalUser = new LocalUser();
		static readonly Dictionary<string, List<long>> sScores = new Dictionary<string, List<long>>();

		static string sLoadedPath;

		public static ILocalUser localUser { get { return sLocalUser; } }

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "Leaderboards.txt"); }
		}

		/// <summary>Reads the kept scores, one "board\tscore" line each, when the data folder changed.</summary>
		static void Load()
		{
			if (sLoadedPath == FilePath)
			{
				return;
			}
			sLoadedPath = FilePath;
			sScores.Clear();
			if (File.Exists(sLoadedPath))
			{
				foreach (string line in File.ReadAllLines(sLoadedPath))
				{
					string[] parts = line.Split('\t');
					long score;
					if (parts.Length == 2 && long.TryParse(parts[1], out score))
					{
						Add(parts[0], score);
					}
				}
			}
		}

		static void Add(string board, long score)
		{
			List<long> list;
			if (!sScores.TryGetValue(board, out list))
			{
				list = sScores[board] = new List<long>();
			}
			list.Add(score);
		}

		/// <summary>Kept only once the local user has signed in.</summary>
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool success = sLocalUser.authenticated;
			if (success)
			{
				Load();
				Add(board, score);
				File.AppendAllText(sLoadedPath, board + "\t" + score + Environment.NewLine);
			}
			else
			{
				Debug.Log("Social: the local user is not signed in");
			}
			if (callback != null)
			{
				callback(success);
			}
		}

		public static void ShowLeaderboardUI()
		{
			Load();
			foreach (KeyValuePair<string, List<long>> pair in sScores)
			{
				List<long> list = new List<long>(pair.Value);
				list.Sort((a, b) => b.CompareTo(a));
				Debug.Log(string.Format("Leaderboard {0}: {1}", pair.Key, string.Join(", ", list)));
			}
			if (sScores.Count == 0)
			{
				Debug.Log("Leaderboard: no scores");
			}
		}

		internal static void Reset()
		{
			sLocalUser = new LocalUser();
			sLoadedPath = null;
			sScores.Clear();
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				if (callback != null)
				{
					callback(true);
				}
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}
