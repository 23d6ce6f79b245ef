// Stand-in for the ad networks' SDKs (the video and interstitial networks the game's ad controller
// mediates between). Every network is started on request, every ad request is answered as loaded,
// and every ad shown is reported as shown and then closed after being watched to the end.
// Nothing is fetched or displayed.
using System;
using System.Collections.Generic;

namespace AdNetworks
{
	public static class AdNetwork
	{
		private static readonly HashSet<string> s_Started = new HashSet<string>();

		/// <summary>Starts a network with the app id the game has for it.</summary>
		public static bool Initialize(string provider, string appId)
		{
			if (string.IsNullOrEmpty(provider))
			{
				return false;
			}
			s_Started.Add(provider);
			return true;
		}

		public static bool IsInitialized(string provider)
		{
			return provider != null && s_Started.Contains(provider);
		}

		/// <summary>Fetches an ad for the placement; onLoaded says whether one is ready.</summary>
		public static void Load(string provider, string placement, bool video, Action<bool> onLoaded)
		{
			if (onLoaded != null)
			{
				onLoaded(IsInitialized(provider));
			}
		}

		/// <summary>Shows the loaded ad: onShown when it is up, then onClosed(watchedToEnd). False (and
		/// no callback) when the network was not started.</summary>
		public static bool Show(string provider, string placement, bool video, Action onShown, Action<bool> onClosed)
		{
			if (!IsInitialized(provider))
			{
				return false;
			}
			if (onShown != null)
			{
				onShown();
			}
			if (onClosed != null)
			{
				onClosed(true);
			}
			return true;
		}
	}
}
