// Stand-in for the game's sign-in server: signing in with a platform account (a Facebook user id
// and token) always succeeds and gives that account its local player id and a new session token.
// Sessions live in memory for the run; nothing goes over the network.
using System;
using System.Collections.Generic;

namespace GameBackend
{
	public static class AuthService
	{
		private static readonly Dictionary<string, string> s_PlayerBySession = new Dictionary<string, string>();

		/// <summary>False only when the account or its token is missing.</summary>
		public static bool SignIn(string platform, string platformUserId, string platformToken, out string playerId, out string sessionToken)
		{
			playerId = null;
			sessionToken = null;
			if (string.IsNullOrEmpty(platformUserId) || string.IsNullOrEmpty(platformToken))
			{
				return false;
			}
			playerId = "local-" + platform + "-" + platformUserId;
			sessionToken = Guid.NewGuid().ToString("N");
			s_PlayerBySession[sessionToken] = playerId;
			return true;
		}

		/// <summary>The player of a session, or null for a token this server did not issue.</summary>
		public static string ResolveSession(string sessionToken)
		{
			string playerId;
			return sessionToken != null && s_PlayerBySession.TryGetValue(sessionToken, out playerId) ? playerId : null;
		}

		public static void SignOut(string sessionToken)
		{
			if (sessionToken != null)
			{
				s_PlayerBySession.Remove(sessionToken);
			}
		}
	}
}
