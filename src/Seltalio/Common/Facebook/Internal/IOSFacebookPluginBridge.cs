/*
 * Holds the iOS slot in the bridge family, taking the cookie machinery from
 * BaseFacebookPluginBridge and exposing its events through IFacebookPluginBridge. IsSupported
 * returns false and Create returns null, so the factory yields no bridge on iPhone, and the
 * request and session members throw NotSupportedException.
 */
using System;
using UnityEngine;

namespace Seltalio.Common.Facebook.Internal
{
	internal sealed class IOSFacebookPluginBridge : BaseFacebookPluginBridge, IFacebookPluginBridge
	{
		#region Public methods and properties

		public static bool IsSupported()
		{
			return false;
		}

		public static IFacebookPluginBridge Create()
		{
			return null;
		}

		public void SetLoggingLevel(FacebookLogLevel level)
		{
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// These explicit interface members forward to the base class's property and events, so
		/// subscribers attach to the same delegates the base raises from native callbacks.
		/// </summary>
		bool IFacebookPluginBridge.isLoggingIn { get { return isLoggingIn; } }

		event FacebookProfileChangedHandler IFacebookPluginBridge.profileChanged
		{
			add
			{
				profileChanged += value;
			}
			remove
			{
				profileChanged -= value;
			}
		}

		event FacebookAccessTokenChangedHandler IFacebookPluginBridge.accessTokenChanged
		{
			add
			{
				accessTokenChanged += value;
			}
			remove
			{
				accessTokenChanged -= value;
			}
		}

		public bool Init()
		{
			throw new NotSupportedException();
		}

		public Coroutine LogIn(FacebookLoginRequest request, Action<FacebookLoginRequest> onComplete)
		{
			throw new NotSupportedException();
		}
		
		public Coroutine GraphRequest<T>(FacebookGraphRequest<T> request, Action<FacebookGraphRequest<T>> onComplete)
		{
			throw new NotSupportedException();
		}
		
		public Coroutine UploadPhotoRequest<T>(FacebookUploadPhotoRequest<T> request, Action<FacebookUploadPhotoRequest<T>> onComplete)
		{
			throw new NotSupportedException();
		}
		
		public void LogOut()
		{
			throw new NotSupportedException();
		}

		public IFacebookAccessToken GetCurrentAccessToken()
		{
			throw new NotSupportedException();
		}

		public IFacebookProfile GetCurrentProfile()
		{
			throw new NotSupportedException();
		}
		#endregion
	}
}
