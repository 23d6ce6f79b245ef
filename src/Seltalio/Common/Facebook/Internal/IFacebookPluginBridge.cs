using System;
using UnityEngine;

namespace Seltalio.Common.Facebook.Internal
{
	/// <summary>
	/// The platform's link to its native Facebook plug-in. Requests run as coroutines and call
	/// back once done.
	/// </summary>
	internal interface IFacebookPluginBridge
	{
		bool isLoggingIn { get; }

		event FacebookProfileChangedHandler profileChanged;

		event FacebookAccessTokenChangedHandler accessTokenChanged;

		/// <summary>
		/// Read by Init, so it is set before.
		/// </summary>
		void SetLoggingLevel(FacebookLogLevel level);

		bool Init();

		Coroutine LogIn(FacebookLoginRequest request, Action<FacebookLoginRequest> onComplete);

		Coroutine GraphRequest<T>(FacebookGraphRequest<T> request, Action<FacebookGraphRequest<T>> onComplete);

		void LogOut();

		IFacebookAccessToken GetCurrentAccessToken();

		IFacebookProfile GetCurrentProfile();
	}
}
