using System;
using Facebook.Unity;
using Newtonsoft.Json;
using UnityEngine;

namespace Seltalio.Common.Facebook.Internal
{
	/// <summary>
	/// The Android plug-in: calls go to the native Facebook SDK with a cookie, and its JSON answers
	/// come back to the base class's message handlers, as messages from the native side do.
	/// </summary>
	internal sealed class AndroidFacebookPluginBridge : BaseFacebookPluginBridge, IFacebookPluginBridge
	{
		private FacebookLogLevel _logLevel = FacebookLogLevel.Warn;
		private bool _initialized;

		public static bool IsSupported()
		{
			return Application.platform == RuntimePlatform.Android;
		}

		/// <summary>
		/// The bridge lives on its own GameObject, kept across scene loads, so that it can run its
		/// request coroutines.
		/// </summary>
		public static IFacebookPluginBridge Create()
		{
			if (!IsSupported())
			{
				return null;
			}
			GameObject go = new GameObject("AndroidFacebookPluginBridge");
			DontDestroyOnLoad(go);
			return go.AddComponent<AndroidFacebookPluginBridge>();
		}

		public void SetLoggingLevel(FacebookLogLevel level)
		{
			_logLevel = level;
		}

		public bool Init()
		{
			if (_initialized)
			{
				return true;
			}
			if (!FacebookSdk.Init((int)_logLevel))
			{
				return false;
			}
			FacebookSdk.loginComplete += OnFacebookLoginComplete;
			FacebookSdk.graphRequestComplete += OnFacebookGraphRequestComplete;
			FacebookSdk.accessTokenChanged += OnFacebookAccessTokenChanged;
			FacebookSdk.profileChanged += OnFacebookProfileChanged;
			_initialized = true;
			return true;
		}

		public Coroutine LogIn(FacebookLoginRequest request, Action<FacebookLoginRequest> onComplete)
		{
			return StartCoroutine(LogInCoroutine(FacebookSdk.LogIn, request, onComplete));
		}

		public Coroutine GraphRequest<T>(FacebookGraphRequest<T> request, Action<FacebookGraphRequest<T>> onComplete)
		{
			return StartCoroutine(GraphRequestCoroutine(FacebookSdk.GraphRequest, request, onComplete));
		}

		public void LogOut()
		{
			FacebookSdk.LogOut();
		}

		public IFacebookAccessToken GetCurrentAccessToken()
		{
			string json = FacebookSdk.GetAccessToken();
			return json == null ? null : JsonConvert.DeserializeObject<AccessToken>(json);
		}

		public IFacebookProfile GetCurrentProfile()
		{
			string json = FacebookSdk.GetProfile();
			return json == null ? null : JsonConvert.DeserializeObject<Profile>(json);
		}

		private void OnDestroy()
		{
			if (_initialized)
			{
				FacebookSdk.loginComplete -= OnFacebookLoginComplete;
				FacebookSdk.graphRequestComplete -= OnFacebookGraphRequestComplete;
				FacebookSdk.accessTokenChanged -= OnFacebookAccessTokenChanged;
				FacebookSdk.profileChanged -= OnFacebookProfileChanged;
				_initialized = false;
			}
		}
	}
}
