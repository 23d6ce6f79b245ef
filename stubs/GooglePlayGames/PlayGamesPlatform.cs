// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): a plain sign-in service with
// no server. Authenticate signs in a local player at once; achievements live in memory. While
// signed in, ReportProgress (100 or more unlocks, anything else reveals) and IncrementAchievement
// record what is reported and answer true; signed out they record nothing and answer false.
// GetAchievement of an id nothing has reported yet gives a revealed, locked, standard achievement,
// as if the service had it defined; IncrementAchievement on a new id makes it incremental. A local
// player has no server token, so GetToken gives an empty string.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform _instance;

		private readonly PlayGamesLocalUser _localUser = new PlayGamesLocalUser();
		private readonly Dictionary<string, Achievement> _achievements = new Dictionary<string, Achievement>();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PlayGamesPlatform();
				}
				return _instance;
			}
		}

		/// <summary>Makes this platform the one behind UnityEngine.Social.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return _localUser; }
		}

		public void SignOut()
		{
			_localUser.authenticated = false;
		}

		public string GetToken()
		{
			return string.Empty;
		}

		public Achievement GetAchievement(string achievementId)
		{
			if (string.IsNullOrEmpty(achievementId))
			{
				return null;
			}
			Achievement achievement;
			if (!_achievements.TryGetValue(achievementId, out achievement))
			{
				achievement = new Achievement(achievementId, false);
				_achievements[achievementId] = achievement;
			}
			return achievement;
		}

		public void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			bool done = _localUser.authenticated && !string.IsNullOrEmpty(achievementId);
			if (done)
			{
				Achievement achievement = GetAchievement(achievementId);
				achievement.IsRevealed = true;
				if (progress >= 100.0)
				{
					achievement.IsUnlocked = true;
				}
			}
			if (callback != null)
			{
				callback(done);
			}
		}

		public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
		{
			bool done = _localUser.authenticated && !string.IsNullOrEmpty(achievementId);
			if (done)
			{
				Achievement achievement;
				if (!_achievements.TryGetValue(achievementId, out achievement))
				{
					achievement = new Achievement(achievementId, true);
					_achievements[achievementId] = achievement;
				}
				achievement.IsRevealed = true;
				achievement.CurrentSteps += steps;
			}
			if (callback != null)
			{
				callback(done);
			}
		}

		public void ShowAchievementsUI()
		{
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }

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
