using System;
using Seltalio.Common.Facebook.Internal;
using UnityEngine;

namespace Seltalio.Common.Facebook
{
	/// <summary>
	/// The game's Facebook access, over the platform's native plug-in. instance exists once Init
	/// has started the plug-in; the session is usable while its access token has not expired.
	/// </summary>
	public class FacebookPlugin
	{
		private readonly IFacebookPluginBridge _bridge;

		private static event FacebookAccessTokenChangedHandler _accessTokenChanged;

		private FacebookPlugin(IFacebookPluginBridge bridge)
		{
			_bridge = bridge;
			_bridge.accessTokenChanged += (didChangeUserId, oldAccessToken, newAccessToken) =>
			{
				FacebookAccessTokenChangedHandler handlers = _accessTokenChanged;
				if (handlers != null)
				{
					handlers(didChangeUserId, oldAccessToken, newAccessToken);
				}
			};
		}

		public static FacebookPlugin instance { get; private set; }

		public static bool isSupported
		{
			get { return FacebookPluginBridgeFactory.isPlatformSupported; }
		}

		public static bool isLoggedIn
		{
			get { return GetStep() == FacebookStep.CanUse; }
		}

		/// <summary>
		/// Raised when the session's token changes: after a login or logout, or when the plug-in
		/// restores or refreshes a session.
		/// </summary>
		public static event FacebookAccessTokenChangedHandler accessTokenChanged
		{
			add { _accessTokenChanged += value; }
			remove { _accessTokenChanged -= value; }
		}

		/// <summary>
		/// Starts the plug-in once; does nothing where the platform has none.
		/// </summary>
		public static void Init(FacebookLogLevel logLevel)
		{
			if (instance != null)
			{
				return;
			}
			IFacebookPluginBridge bridge = FacebookPluginBridgeFactory.Create();
			if (bridge == null)
			{
				Debug.LogWarning("No Facebook plug-in on " + Application.platform);
				return;
			}
			bridge.SetLoggingLevel(logLevel);
			if (!bridge.Init())
			{
				Debug.LogError("The Facebook plug-in could not be started");
				return;
			}
			instance = new FacebookPlugin(bridge);
		}

		public static FacebookStep GetStep()
		{
			if (instance == null)
			{
				return FacebookStep.CanInitialize;
			}
			IFacebookAccessToken token = instance.accessToken;
			if (token != null && !string.IsNullOrEmpty(token.tokenString) && token.expirationDate > DateTime.UtcNow)
			{
				return FacebookStep.CanUse;
			}
			return FacebookStep.CanLogIn;
		}

		/// <summary>
		/// Null while logged out.
		/// </summary>
		public IFacebookAccessToken accessToken
		{
			get { return _bridge.GetCurrentAccessToken(); }
		}

		public IFacebookProfile profile
		{
			get { return _bridge.GetCurrentProfile(); }
		}

		public Coroutine LogIn(FacebookLoginRequest request, Action<FacebookLoginRequest> onComplete)
		{
			return _bridge.LogIn(request, onComplete);
		}

		public Coroutine GraphRequest<T>(FacebookGraphRequest<T> request, Action<FacebookGraphRequest<T>> onComplete)
		{
			return _bridge.GraphRequest(request, onComplete);
		}

		public void LogOut()
		{
			_bridge.LogOut();
		}
	}
}
