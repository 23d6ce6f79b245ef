/*
 * Adapts a Windows Phone 8 Facebook plugin object to IFacebookPluginBridge. Init creates the
 * plugin with the stored log level and subscribes to its change events, and the login, request and
 * session members then go through that plugin, so Init must come first. Requests run as coroutines
 * through CoroutineUtil: each hands the plugin a callback that fills the request, waits until the
 * request is done, canceled or out of time, then calls onComplete. Tokens and profiles from the
 * plugin are copied into private classes implementing the shared interfaces.
 */
using System;
using System.Collections;
using System.Linq;
using Seltalio.Common.Utility;
using Seltalio.WP8.Facebook;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stream = System.IO.Stream;
using FileStream = System.IO.FileStream;
using FileMode = System.IO.FileMode;
using FileInfo = System.IO.FileInfo;
using MemoryStream = System.IO.MemoryStream;
using UnityEngine;
using JetBrains.Annotations;

namespace Seltalio.Common.Facebook.Internal
{
	internal sealed class WP8FacebookPluginBridge : IDisposable, IFacebookPluginBridge
	{
		#region Public methods and properties

		public static bool IsSupported()
		{
			return Plugin.isSupported;
		}

		/// <summary>
		/// Returns null when Plugin reports no support, the same answer the factory gives for
		/// unknown platforms.
		/// </summary>
		public static IFacebookPluginBridge Create()
		{
			return IsSupported() ? new WP8FacebookPluginBridge() : null;
		}

		public void Dispose()
		{
			_facebookPlugin = null;
		}

		public bool initialized { get; private set; }

		#endregion

		#region Private methods and properties

		[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
		private class GraphRequestResult
		{
			public object result { get; set; }

			public object error { get; set; }
		}

		/// <summary>
		/// Snapshot of a plugin token; the permission arrays are cloned so later changes to the
		/// plugin's arrays don't show through, and Create maps a null token to null.
		/// </summary>
		private class AccessToken : IFacebookAccessToken
		{
			private AccessToken (Seltalio.WP8.Facebook.IAccessToken accessToken)
			{
				appID = accessToken.appID;
				userID = accessToken.userID;
				tokenString = accessToken.tokenString;
				expirationDate = accessToken.expirationDate;
				refreshDate = accessToken.refreshDate;
				permissions = (string[])accessToken.permissions.Clone();
				declinedPermissions = (string[])accessToken.declinedPermissions.Clone();
			}

			public string appID { get; private set; }
			
			public string userID { get; private set; }
			
			public string tokenString { get; private set; }
			
			public DateTime expirationDate { get; private set; }
			
			public DateTime refreshDate { get; private set; }
			
			public string[] permissions { get; private set; }
			
			public string[] declinedPermissions { get; private set; }

			public static AccessToken Create (Seltalio.WP8.Facebook.IAccessToken accessToken)
			{
				return (accessToken == null) ? null : new AccessToken(accessToken);
			}
		}

		/// <summary>
		/// Snapshot of a plugin profile; linkUrl must be an absolute URI string or the Uri
		/// constructor throws, and Create maps null to null.
		/// </summary>
		private class Profile : IFacebookProfile
		{
			private Profile (Seltalio.WP8.Facebook.IProfile profile)
			{
				this.userID = profile.userID;
				this.firstName = profile.firstName;
				this.middleName = profile.middleName;
				this.lastName = profile.lastName;
				this.name = profile.name;
				this.linkUrl = new Uri(profile.linkUrl);
			}

			public string userID { get; private set; }
			
			public string firstName { get; private set; }
			
			public string middleName { get; private set; }
			
			public string lastName { get; private set; }

			public string name { get; private set; }
			
			public Uri linkUrl { get; private set; }

			public static Profile Create(Seltalio.WP8.Facebook.IProfile profile)
			{
				return (profile == null) ? null : new Profile(profile);
			}
		}

		private class LoginResult : IFacebookLoginResult
		{
			public IFacebookAccessToken token { get; set; }

			public bool isCancelled { get; set; }

			public string[] declinedPermissions { get; set; }

			public string[] grantedPermissions { get; set; }
		}

		private IPlugin _facebookPlugin;
		private FacebookLogLevel _logLevel = FacebookLogLevel.Warn;

		public event FacebookProfileChangedHandler profileChanged;

		public event FacebookAccessTokenChangedHandler accessTokenChanged;

		private WP8FacebookPluginBridge() {}

		/// <summary>
		/// Reads the plugin's own flag, so it works only after a successful Init.
		/// </summary>
		public bool isLoggingIn { get { return _facebookPlugin.isLoggingIn; } }

		/// <summary>
		/// Only stores the level; it reaches the plugin at the next Init, which passes it to
		/// Plugin.Create.
		/// </summary>
		public void SetLoggingLevel(FacebookLogLevel level)
		{
			_logLevel = level;
		}

		public bool Init()
		{
			_facebookPlugin = Plugin.Create(_logLevel);

			if (_facebookPlugin != null)
			{
				_facebookPlugin.accessTokenChanged += OnAccessTokenChanged;
				_facebookPlugin.profileChanged += OnProfileChanged;
			}

			return (_facebookPlugin != null);
		}

		public Coroutine LogIn(FacebookLoginRequest request, Action<FacebookLoginRequest> onComplete)
		{
			return CoroutineUtil.StartCoroutine(LogInCoroutine(request, onComplete));
		}

		public Coroutine GraphRequest<T>(FacebookGraphRequest<T> request, Action<FacebookGraphRequest<T>> onComplete)
		{
			return CoroutineUtil.StartCoroutine(GraphRequestCoroutine(request, onComplete));
		}

		public Coroutine UploadPhotoRequest<T>(FacebookUploadPhotoRequest<T> request, Action<FacebookUploadPhotoRequest<T>> onComplete)
		{
			return CoroutineUtil.StartCoroutine(UploadPhotoRequestCoroutine(request, onComplete));
		}
		
		public void LogOut()
		{
			_facebookPlugin.LogOut();
		}

		public IFacebookAccessToken GetCurrentAccessToken()
		{
			return AccessToken.Create(_facebookPlugin.accessToken);
		}

		public IFacebookProfile GetCurrentProfile()
		{
			return Profile.Create(_facebookPlugin.profile);
		}

		/// <summary>
		/// Both plugin profiles are converted to snapshots before raising; either may be null and
		/// then stays null.
		/// </summary>
		private void OnProfileChanged(Seltalio.WP8.Facebook.IProfile oldProfile, Seltalio.WP8.Facebook.IProfile newProfile)
		{
			var handlers = profileChanged;
			if (handlers != null)
			{
				handlers(Profile.Create(oldProfile), Profile.Create(newProfile));
			}
		}

		private void OnAccessTokenChanged(bool didChangeUserId, Seltalio.WP8.Facebook.IAccessToken oldAccessToken, Seltalio.WP8.Facebook.IAccessToken newAccessToken)
		{
			var handlers = accessTokenChanged;
			if (handlers != null)
			{
				handlers(didChangeUserId, AccessToken.Create(oldAccessToken), AccessToken.Create(newAccessToken));
			}
		}

		/// <summary>
		/// Waits out any login already under way in the plugin, then snapshots current permissions
		/// so only new ones are reported: with ["public_profile"] before and ["public_profile",
		/// "email"] after, grantedPermissions is ["email"].
		/// </summary>
		private IEnumerator LogInCoroutine(FacebookLoginRequest request, Action<FacebookLoginRequest> onComplete)
		{
			while (isLoggingIn)
			{
				yield return null;
			}

			var currentAccessToken = GetCurrentAccessToken();
			var currentPermissions = (currentAccessToken != null) ? currentAccessToken.permissions : new string[0];

			string permissions = string.Join(",", request.permissions);
			_facebookPlugin.LogIn(permissions, (int)request.loginBehaviour, (accessToken, wasCanceled) =>
			{
				// A reply after a cancel or timeout is ignored, so it can't overwrite a request
				// that onComplete may already have seen; setting isDone here is what ends the wait
				// below.
				if (!request.isCanceled && !request.didTimeout)
				{
					request.result = new LoginResult()
					{
						token            = AccessToken.Create(accessToken),
						isCancelled      = wasCanceled,
						declinedPermissions  = (accessToken != null) ? accessToken.declinedPermissions : new string[0],
						grantedPermissions   = (accessToken != null) ? accessToken.permissions.Except(currentPermissions).ToArray() : new string[0]
					};
					request.isDone = true;
				}
			});

			var wait = Wait.For(request.timeout).UnscaledSeconds().PauseWhile(() => !ApplicationState.hasFocus)
				.While(() => !request.isDone && !request.isCanceled);

			yield return wait.StartCoroutine();

			// isDone is forced true after a timeout or cancel too, so callers always receive a
			// finished request.
			request.didTimeout = wait.didTimeout;
			request.isDone = true;

			if (onComplete != null)
			{
				onComplete(request);
			}
		}

		/// <summary>
		/// Unlike the base bridge, parameters go to the plugin as an object; the reply is a JSON
		/// string with result and error fields, each converted only when it is a JSON object.
		/// </summary>
		private IEnumerator GraphRequestCoroutine<T>(FacebookGraphRequest<T> request, Action<FacebookGraphRequest<T>> onComplete)
		{
			_facebookPlugin.GraphRequest(request.graphPath, request.parameters, (json) =>
			{
				if (!request.isCanceled && !request.didTimeout)
				{
					var requestResult = JsonConvert.DeserializeObject<GraphRequestResult>(json);

					var resultJson = requestResult.result as JObject;
					if (resultJson != null)
					{
						request.result = resultJson.ToObject<T>();
					}

					var errorJson = requestResult.error as JObject;
					if (errorJson != null)
					{
						request.error = errorJson.ToObject<FacebookGraphError>();
					}
					
					request.isDone = true;
				}
			});

			var wait = Wait.For(request.timeout).UnscaledSeconds().PauseWhile(() => !ApplicationState.hasFocus)
				.While(() => !request.isDone && !request.isCanceled);
			
			yield return wait.StartCoroutine();
			
			request.didTimeout = wait.didTimeout;
			request.isDone = true;

			if (onComplete != null)
			{
				onComplete(request);
			}
		}
		
		/// <summary>
		/// A texture in memory, which Unity's == treats as null once destroyed, wins over imageFile
		/// and is sent as PNG bytes named picture.png with type image/png; a file is sent under its
		/// own name with the general type image.
		/// </summary>
		private IEnumerator UploadPhotoRequestCoroutine<T>(FacebookUploadPhotoRequest<T> request, Action<FacebookUploadPhotoRequest<T>> onComplete)
		{
			Stream stream;
			string filename;
			string contentType;

			if (request.image == null)
			{
				stream = new FileStream(request.imageFile, FileMode.Open);
				filename = new FileInfo(request.imageFile).Name;
				contentType = "image";
			}
			else
			{
				stream = new MemoryStream(request.image.EncodeToPNG());
				filename = "picture.png";
				contentType = "image/png";
			}
			
			_facebookPlugin.UploadPhotoRequest(request.graphPath, stream, contentType, filename, request.caption, (json) =>
			{
				if (!request.isCanceled && !request.didTimeout)
				{
					var requestResult = JsonConvert.DeserializeObject<GraphRequestResult>(json);
					
					var resultJson = requestResult.result as JObject;
					if (resultJson != null)
					{
						request.result = resultJson.ToObject<T>();
					}
					
					var errorJson = requestResult.error as JObject;
					if (errorJson != null)
					{
						request.error = errorJson.ToObject<FacebookGraphError>();
					}
					
					request.isDone = true;
				}
			});
			
			var wait = Wait.For(request.timeout).UnscaledSeconds().PauseWhile(() => !ApplicationState.hasFocus)
				.While(() => !request.isDone && !request.isCanceled);
			
			yield return wait.StartCoroutine();
			
			request.didTimeout = wait.didTimeout;
			request.isDone = true;
			
			if (onComplete != null)
			{
				onComplete(request);
			}
			
			// Yields one more frame after onComplete before the coroutine ends.
			yield return null;
		}

		#endregion
	}
}
