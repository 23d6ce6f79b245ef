// Stand-in for the native Facebook SDK behind the game's Facebook plug-in (Facebook.Unity): it
// signs in as a local player (localUserId, localUserName) with whatever permissions are asked,
// answers the Graph call "me" with that player's fields, accepts photo uploads and keeps them in
// memory, and refuses other Graph paths with a Graph error. Like the native plug-in it answers
// with JSON messages carrying the caller's cookie: {"cookie":n,"result":...,"error":...}, through
// loginComplete and graphRequestComplete, and reports session changes through
// accessTokenChanged and profileChanged. Nothing goes over the network.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.Unity
{
	public static class FacebookSdk
	{
		private sealed class Session
		{
			public string tokenString;
			public DateTime expirationDate;
			public DateTime refreshDate;
			public List<string> permissions = new List<string>();
		}

		private sealed class Photo
		{
			public string id;
			public string graphPath;
			public string caption;
			public byte[] data;
		}

		public static string appId = "stand-in-app";
		public static string localUserId = "1000000000001";
		public static string localUserName = "Local Player";

		private static readonly List<Photo> s_Photos = new List<Photo>();
		private static Session s_Session;
		private static bool s_Initialized;
		private static int s_NextPhoto = 1;

		/// <summary>The login answer message.</summary>
		public static event Action<string> loginComplete;

		/// <summary>The answer message of a Graph call or photo upload.</summary>
		public static event Action<string> graphRequestComplete;

		/// <summary>{"didChangeUserId":..,"oldAccessToken":..,"newAccessToken":..}</summary>
		public static event Action<string> accessTokenChanged;

		/// <summary>{"oldProfile":..,"newProfile":..}</summary>
		public static event Action<string> profileChanged;

		public static bool Init(int logLevel)
		{
			s_Initialized = true;
			return true;
		}

		/// <summary>Signs in as the local player, adding the permissions asked (comma separated).</summary>
		public static bool LogIn(string permissions, int loginBehaviour, bool withPublishPermissions, int defaultAudience, int cookie)
		{
			if (!s_Initialized)
			{
				return false;
			}
			JToken oldToken = TokenJson();
			JToken oldProfile = ProfileJson();
			bool newUser = s_Session == null;
			List<string> before = s_Session != null ? new List<string>(s_Session.permissions) : new List<string>();

			// The loginBehaviour, withPublishPermissions and defaultAudience arguments are ignored
			// here, so read and publish permissions are granted alike; the real SDK keeps read and
			// publish logins apart and applies the default audience.
			if (s_Session == null)
			{
				s_Session = new Session { tokenString = "standin-" + Guid.NewGuid().ToString("N") };
			}
			s_Session.refreshDate = DateTime.UtcNow;
			s_Session.expirationDate = DateTime.UtcNow.AddDays(60);
			foreach (string permission in Split(permissions))
			{
				if (!s_Session.permissions.Contains(permission))
				{
					s_Session.permissions.Add(permission);
				}
			}

			// In this stub isCancelled is always false and declinedPermissions is always empty,
			// whereas a real Facebook login shows a dialog in which the player can cancel or turn
			// down permissions.
			var result = new JObject
			{
				["token"] = TokenJson(),
				["isCancelled"] = false,
				["declinedPermissions"] = new JArray(),
				["grantedPermissions"] = new JArray(s_Session.permissions.Except(before).ToArray())
			};
			Send(loginComplete, Payload(cookie, result, null));
			Send(accessTokenChanged, new JObject { ["didChangeUserId"] = newUser, ["oldAccessToken"] = oldToken, ["newAccessToken"] = TokenJson() });
			if (newUser)
			{
				Send(profileChanged, new JObject { ["oldProfile"] = oldProfile, ["newProfile"] = ProfileJson() });
			}
			return true;
		}

		/// <summary>"me" (and the local player's id) answers with the fields asked for in
		/// {"fields":"id,name"} (id and name when none are asked for).</summary>
		public static bool GraphRequest(string graphPath, string paramsJSON, int cookie)
		{
			if (!s_Initialized)
			{
				return false;
			}
			string path = (graphPath ?? string.Empty).Trim('/');
			if (s_Session == null)
			{
				Send(graphRequestComplete, Payload(cookie, null, GraphError("An active access token must be used to query information about the current user.", 2500)));
				return true;
			}
			if (path != "me" && path != localUserId)
			{
				Send(graphRequestComplete, Payload(cookie, null, GraphError("Unsupported get request: " + graphPath, 100)));
				return true;
			}

			var user = new Dictionary<string, string>
			{
				{ "id", localUserId },
				{ "name", localUserName },
				{ "first_name", localUserName.Split(' ')[0] },
				{ "last_name", localUserName.Contains(" ") ? localUserName.Substring(localUserName.LastIndexOf(' ') + 1) : string.Empty }
			};
			string[] fields = { "id", "name" };
			if (!string.IsNullOrEmpty(paramsJSON))
			{
				JObject parameters = JObject.Parse(paramsJSON);
				string asked = (string)parameters["fields"];
				if (!string.IsNullOrEmpty(asked))
				{
					fields = Split(asked).ToArray();
				}
			}
			var answer = new JObject();
			foreach (string field in fields)
			{
				string value;
				if (user.TryGetValue(field, out value))
				{
					answer[field] = value;
				}
			}
			Send(graphRequestComplete, Payload(cookie, answer, null));
			return true;
		}

		public static bool UploadPhoto(byte[] imageData, string graphPath, string caption, int cookie)
		{
			return Upload(new Photo { data = imageData, graphPath = graphPath, caption = caption }, cookie);
		}

		public static void LogOut()
		{
			if (s_Session == null)
			{
				return;
			}
			JToken oldToken = TokenJson();
			JToken oldProfile = ProfileJson();
			s_Session = null;
			Send(accessTokenChanged, new JObject { ["didChangeUserId"] = true, ["oldAccessToken"] = oldToken, ["newAccessToken"] = null });
			Send(profileChanged, new JObject { ["oldProfile"] = oldProfile, ["newProfile"] = null });
		}

		/// <summary>The session's access token as JSON; null while logged out.</summary>
		public static string GetAccessToken()
		{
			JToken token = TokenJson();
			return token.Type == JTokenType.Null ? null : token.ToString(Formatting.None);
		}

		/// <summary>The local player's profile as JSON; null while logged out.</summary>
		public static string GetProfile()
		{
			JToken profile = ProfileJson();
			return profile.Type == JTokenType.Null ? null : profile.ToString(Formatting.None);
		}

		private static bool Upload(Photo photo, int cookie)
		{
			if (!s_Initialized)
			{
				return false;
			}
			if (s_Session == null)
			{
				Send(graphRequestComplete, Payload(cookie, null, GraphError("An active access token must be used.", 2500)));
				return true;
			}
			photo.id = (s_NextPhoto++).ToString();
			s_Photos.Add(photo);
			Send(graphRequestComplete, Payload(cookie, new JObject { ["id"] = photo.id, ["post_id"] = localUserId + "_" + photo.id }, null));
			return true;
		}

		private static JToken TokenJson()
		{
			if (s_Session == null)
			{
				return JValue.CreateNull();
			}
			return new JObject
			{
				["appID"] = appId,
				["userID"] = localUserId,
				["tokenString"] = s_Session.tokenString,
				["expirationDate"] = s_Session.expirationDate,
				["refreshDate"] = s_Session.refreshDate,
				["permissions"] = new JArray(s_Session.permissions.ToArray()),
				["declinedPermissions"] = new JArray()
			};
		}

		private static JToken ProfileJson()
		{
			if (s_Session == null)
			{
				return JValue.CreateNull();
			}
			string[] names = localUserName.Split(' ');
			return new JObject
			{
				["userID"] = localUserId,
				["firstName"] = names[0],
				["middleName"] = names.Length > 2 ? string.Join(" ", names, 1, names.Length - 2) : string.Empty,
				["lastName"] = names.Length > 1 ? names[names.Length - 1] : string.Empty,
				["name"] = localUserName,
				["linkUrl"] = "https://www.facebook.com/" + localUserId
			};
		}

		private static JObject GraphError(string message, int code)
		{
			return new JObject
			{
				["message"] = message,
				["type"] = "OAuthException",
				["code"] = code,
				["error_subcode"] = 0,
				["error_user_msg"] = message
			};
		}

		private static JObject Payload(int cookie, JToken result, JToken error)
		{
			return new JObject
			{
				["cookie"] = cookie,
				["result"] = result ?? JValue.CreateNull(),
				["error"] = error ?? JValue.CreateNull()
			};
		}

		private static IEnumerable<string> Split(string list)
		{
			return (list ?? string.Empty).Split(',').Select(p => p.Trim()).Where(p => p.Length > 0);
		}

		private static void Send(Action<string> handlers, JObject message)
		{
			if (handlers != null)
			{
				handlers(message.ToString(Formatting.None));
			}
		}
	}
}
