/*
 * Turns the native SDK's event-based answers into one callback per call. Each request stores its
 * handler in _waiting under a new integer cookie and passes that cookie to the SDK. OnAnswer,
 * subscribed to both the login and the graph completion events, parses the answer, finds the
 * handler by cookie, removes it and runs it. When an SDK call returns false, the handler is
 * removed at once and the caller is answered on the spot. The token and the profile are parsed
 * anew from the SDK's JSON on each read, and change events are parsed only while someone listens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Seltalio.Common.Facebook;
using UnityEngine;

namespace Seltalio.WP8.Facebook
{
	/// <summary>
	/// The Windows Phone Facebook plug-in over the native Facebook SDK. Each call gets a cookie;
	/// the SDK's answer with that cookie goes to the call's callback.
	/// </summary>
	public sealed class Plugin : IPlugin
	{
		/// <summary>
		/// MemberSerialization.Fields lets Json.NET fill these fields from the answer's "cookie",
		/// "result" and "error" members; an answer without a cookie keeps 0, which Expect never
		/// hands out.
		/// </summary>
		[JsonObject(MemberSerialization.Fields)]
		private sealed class CookieAnswer
		{
			public int cookie = 0;
			public JToken result = null;
			public JToken error = null;
		}

		/// <summary>
		/// Filled by Json.NET through Read or ToObject; the public setters are what let
		/// deserialization set the properties.
		/// </summary>
		private sealed class AccessToken : IAccessToken
		{
			public string appID { get; set; }

			public string userID { get; set; }

			public string tokenString { get; set; }

			public DateTime expirationDate { get; set; }

			public DateTime refreshDate { get; set; }

			public string[] permissions { get; set; }

			public string[] declinedPermissions { get; set; }
		}

		private sealed class Profile : IProfile
		{
			public string userID { get; set; }

			public string firstName { get; set; }

			public string middleName { get; set; }

			public string lastName { get; set; }

			public string name { get; set; }

			public string linkUrl { get; set; }
		}

		/// <summary>
		/// An entry is removed before its handler runs, so a second answer with the same cookie
		/// finds nothing and is dropped.
		/// </summary>
		private readonly Dictionary<int, Action<CookieAnswer>> _waiting = new Dictionary<int, Action<CookieAnswer>>();
		/// <summary>
		/// Starts at 1 so that 0, the value of a cookie-less answer, matches no waiting call.
		/// </summary>
		private int _nextCookie = 1;

		public static bool isSupported
		{
			get { return Application.platform == RuntimePlatform.WP8Player; }
		}

		/// <summary>
		/// Null where the platform has no plug-in or the SDK does not start.
		/// </summary>
		public static IPlugin Create(FacebookLogLevel logLevel)
		{
			// Evaluation stops at isSupported, so FacebookSdk.Init is never called on other
			// platforms.
			if (!isSupported || !FacebookSdk.Init((int)logLevel))
			{
				return null;
			}
			return new Plugin();
		}

		private Plugin()
		{
			// Login and graph answers share one handler; the cookie alone decides which caller
			// gets an answer.
			FacebookSdk.loginComplete += OnAnswer;
			FacebookSdk.graphRequestComplete += OnAnswer;
			FacebookSdk.accessTokenChanged += OnAccessTokenChanged;
			FacebookSdk.profileChanged += OnProfileChanged;
		}

		public bool isLoggingIn { get; private set; }

		public IAccessToken accessToken
		{
			// Null SDK JSON gives a null token; otherwise each read yields a fresh object.
			get { return Read<AccessToken>(FacebookSdk.GetAccessToken()); }
		}

		public IProfile profile
		{
			get { return Read<Profile>(FacebookSdk.GetProfile()); }
		}

		public event Action<bool, IAccessToken, IAccessToken> accessTokenChanged;

		public event Action<IProfile, IProfile> profileChanged;

		public void LogIn(string permissions, int loginBehaviour, Action<IAccessToken, bool> onComplete)
		{
			isLoggingIn = true;
			int cookie = Expect(answer =>
			{
				isLoggingIn = false;
				JObject result = answer.result as JObject;
				// A result that is not a JSON object counts as canceled. Inside an object, a
				// missing or null isCancelled counts as not canceled, so {"isCancelled":false}
				// gives false.
				bool canceled = result == null || (bool?)result["isCancelled"] == true;
				if (onComplete != null)
				{
					onComplete(accessToken, canceled);
				}
			});
			// A false return means the SDK did not take the call; the handler is dropped so it can
			// never run later, and the caller is told synchronously, as canceled.
			if (!FacebookSdk.LogIn(permissions, loginBehaviour, false, 0, cookie))
			{
				_waiting.Remove(cookie);
				isLoggingIn = false;
				if (onComplete != null)
				{
					onComplete(accessToken, true);
				}
			}
		}

		public void GraphRequest(string graphPath, object parameters, Action<string> onComplete)
		{
			int cookie = Expect(answer => Reply(onComplete, answer));
			// Null parameters send null rather than the JSON text "null".
			string paramsJSON = parameters == null ? null : JsonConvert.SerializeObject(parameters);
			if (!FacebookSdk.GraphRequest(graphPath, paramsJSON, cookie))
			{
				_waiting.Remove(cookie);
				// Built in the SDK's answer shape, so the caller parses a refusal like any other
				// error.
				Reply(onComplete, new CookieAnswer { cookie = cookie, error = new JObject { ["message"] = "The Facebook SDK is not started" } });
			}
		}

		public void UploadPhotoRequest(string graphPath, Stream image, string contentType, string filename, string caption, Action<string> onComplete)
		{
			byte[] data;
			// The whole image is read into memory before the upload starts.
			using (var buffer = new MemoryStream())
			{
				image.CopyTo(buffer);
				data = buffer.ToArray();
			}
			int cookie = Expect(answer => Reply(onComplete, answer));
			if (!FacebookSdk.UploadPhoto(data, graphPath, caption, cookie))
			{
				_waiting.Remove(cookie);
				Reply(onComplete, new CookieAnswer { cookie = cookie, error = new JObject { ["message"] = "The Facebook SDK is not started" } });
			}
		}

		public void LogOut()
		{
			FacebookSdk.LogOut();
		}

		private int Expect(Action<CookieAnswer> onAnswer)
		{
			int cookie = _nextCookie++;
			_waiting[cookie] = onAnswer;
			return cookie;
		}

		private void OnAnswer(string json)
		{
			// Answers with an unknown cookie, including ones already answered, are ignored.
			CookieAnswer answer = JsonConvert.DeserializeObject<CookieAnswer>(json);
			Action<CookieAnswer> onAnswer;
			if (answer != null && _waiting.TryGetValue(answer.cookie, out onAnswer))
			{
				_waiting.Remove(answer.cookie);
				onAnswer(answer);
			}
		}

		private static void Reply(Action<string> onComplete, CookieAnswer answer)
		{
			if (onComplete != null)
			{
				// Only result and error are passed on; the cookie is left out of what the caller
				// sees.
				var reply = new JObject { ["result"] = answer.result, ["error"] = answer.error };
				onComplete(reply.ToString(Formatting.None));
			}
		}

		private void OnAccessTokenChanged(string json)
		{
			// Copying the delegate first means no JSON is parsed when nobody listens.
			Action<bool, IAccessToken, IAccessToken> handlers = accessTokenChanged;
			if (handlers != null)
			{
				JObject change = JObject.Parse(json);
				// A missing or null didChangeUserId counts as false; a missing or JSON-null token
				// arrives as null.
				handlers((bool?)change["didChangeUserId"] == true, ToObject<AccessToken>(change["oldAccessToken"]), ToObject<AccessToken>(change["newAccessToken"]));
			}
		}

		private void OnProfileChanged(string json)
		{
			Action<IProfile, IProfile> handlers = profileChanged;
			if (handlers != null)
			{
				JObject change = JObject.Parse(json);
				handlers(ToObject<Profile>(change["oldProfile"]), ToObject<Profile>(change["newProfile"]));
			}
		}

		private static T Read<T>(string json) where T : class
		{
			return json == null ? null : JsonConvert.DeserializeObject<T>(json);
		}

		private static T ToObject<T>(JToken token) where T : class
		{
			// A JSON null token counts as absent, not as an object with empty fields.
			return token == null || token.Type == JTokenType.Null ? null : token.ToObject<T>();
		}
	}
}
