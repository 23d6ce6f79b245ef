using System;
using System.IO;
using GameBackend;
using Newtonsoft.Json;
using Seltalio.Common.Backend.Authentication.Implementation;
using UnityEngine;

namespace Seltalio.Common.Backend.Authentication
{
	/// <summary>
	/// Sign-in to the game's backend with the player's platform account. The session (its token)
	/// is kept in a file in the auth data folder, so it survives restarts;
	/// Reset signs out and forgets it. A session the server no longer knows is renewed with the
	/// platform account when the other backend clients ask for it.
	/// </summary>
	public class SeltalioAuth
	{
		private const string SESSION_FILE = "session.json";
		private const string ERROR_CATEGORY = "Authentication";
		private const int UNAUTHORIZED = 401;

		private class Session
		{
			public string sessionToken;
		}

		private readonly string _sessionPath;
		private readonly SeltalioAuthPlatforms _platform;
		private Session _session;

		public SeltalioAuth(Uri serverUri, string authDataDirectory, SeltalioAuthPlatforms platform)
		{
			_platform = platform;
			_sessionPath = Path.Combine(authDataDirectory, SESSION_FILE);
			_session = LoadSession();
		}

		/// <summary>
		/// Signs in with the platform account; fails (with an error) while there is none.
		/// </summary>
		public void AuthenticateAsync(Action<bool, Error> onComplete)
		{
			Error error;
			bool success = SignIn(out error);
			if (onComplete != null)
			{
				onComplete(success, error);
			}
		}

		public void Reset()
		{
			if (_session != null)
			{
				AuthService.SignOut(_session.sessionToken);
			}
			_session = null;
			try
			{
				if (File.Exists(_sessionPath))
				{
					File.Delete(_sessionPath);
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("Could not delete the auth session: " + e.Message);
			}
		}

		/// <summary>
		/// A session token the server accepts, renewing the session when it lapsed. False (with an
		/// error) when not signed in or the renewal fails.
		/// </summary>
		internal bool TryGetSessionToken(out string sessionToken, out Error error)
		{
			sessionToken = null;
			error = null;
			if (_session == null)
			{
				error = new Error(ERROR_CATEGORY, UNAUTHORIZED, "Not signed in");
				return false;
			}
			if (AuthService.ResolveSession(_session.sessionToken) == null && !SignIn(out error))
			{
				return false;
			}
			sessionToken = _session.sessionToken;
			return true;
		}

		private bool SignIn(out Error error)
		{
			error = null;
			string userId;
			string token;
			if (!PlatformCredentials.TryGet(_platform, out userId, out token))
			{
				error = new Error(ERROR_CATEGORY, UNAUTHORIZED, "No " + _platform + " account is signed in");
				return false;
			}
			string newSessionToken;
			if (!AuthService.SignIn(PlatformCredentials.PlatformName(_platform), userId, token, out _, out newSessionToken))
			{
				error = new Error(ERROR_CATEGORY, UNAUTHORIZED, "The server refused the " + _platform + " account");
				return false;
			}
			_session = new Session { sessionToken = newSessionToken };
			SaveSession();
			return true;
		}

		private Session LoadSession()
		{
			try
			{
				if (File.Exists(_sessionPath))
				{
					return JsonConvert.DeserializeObject<Session>(File.ReadAllText(_sessionPath));
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("Could not read the auth session: " + e.Message);
			}
			return null;
		}

		private void SaveSession()
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(_sessionPath));
				File.WriteAllText(_sessionPath, JsonConvert.SerializeObject(_session));
			}
			catch (Exception e)
			{
				Debug.LogWarning("Could not save the auth session: " + e.Message);
			}
		}
	}
}
