/*
 * Picks the Facebook bridge for the running platform: iPhone, Android or Windows Phone 8. Both
 * members switch on Application.platform and defer to that bridge's static IsSupported or Create,
 * and any other platform gets false or null.
 */
using UnityEngine;

namespace Seltalio.Common.Facebook.Internal
{
	internal class FacebookPluginBridgeFactory
	{
		public static bool isPlatformSupported
		{
			get
			{
				switch (Application.platform)
				{
				case RuntimePlatform.IPhonePlayer:
					return IOSFacebookPluginBridge.IsSupported();
					
				case RuntimePlatform.Android:
					return AndroidFacebookPluginBridge.IsSupported();
					
				case RuntimePlatform.WP8Player:
					return WP8FacebookPluginBridge.IsSupported();
				}
				
				return false;
			}
		}

		public static IFacebookPluginBridge Create()
		{
			switch (Application.platform)
			{
			case RuntimePlatform.IPhonePlayer:
				return IOSFacebookPluginBridge.Create();

			case RuntimePlatform.Android:
				return AndroidFacebookPluginBridge.Create();
				
			case RuntimePlatform.WP8Player:
				return WP8FacebookPluginBridge.Create();
			}

			return null;
		}
	}
}
