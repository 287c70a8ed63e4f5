// Stands in for the sign-in plug-in (GooglePlayGames): one local player signs in at once (account from the
// setting GPGS_PLAYER_EMAIL); achievements and scores are kept in memory; saved games are files.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }
		public string Email { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			Email = Environment.GetEnvironmentVariable("GPGS_PLAYER_EMAIL") ?? "player@example.com";
			authenticated = true;
			callback(true);
		}
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		/// <summary>
		/// Setting this changes nothing in this stub; in the plug-in it turns on the plug-in's
		/// debug logging.
		/// </summary>
		public static bool DebugLogEnabled { get; set; }
		public static PlayGamesPlatform Instance { get; private set; }

		private PlayGamesLocalUser user = new PlayGamesLocalUser();
		private Dictionary<string, double> dictAchievement = new Dictionary<string, double>();
		private Dictionary<string, long> dictScore = new Dictionary<string, long>();

		/// <summary>
		/// The configuration is ignored here, so saved games and the email work whether or not the
		/// builder asked for them; the builder's methods only hand the builder back.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(); }

		public static PlayGamesPlatform Activate()
		{
			if (Instance == null) Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }
		public ISavedGameClient SavedGame { get { return new SavedGameClient(user); } }

		public void SignOut() { user.authenticated = false; }

		// The service's screens, shown as a line on the log: what it holds.
		public void ShowAchievementsUI() { Debug.Log("Achievements: " + string.Join(", ", dictAchievement.Select(kv => kv.Key + " " + kv.Value + "%"))); }
		public void ShowLeaderboardUI() { Debug.Log("Leaderboards: " + string.Join(", ", dictScore.Select(kv => kv.Key + " " + kv.Value))); }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated)
			{
				double dOld;
				dictAchievement[achievementID] = dictAchievement.TryGetValue(achievementID, out dOld) ? Math.Max(dOld, progress) : progress;
			}
			callback(user.authenticated);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
			{
				long lOld;
				dictScore[board] = dictScore.TryGetValue(board, out lOld) ? Math.Max(lOld, score) : score;
			}
			callback(user.authenticated);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork }

	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }
			public Builder RequestEmail() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}
