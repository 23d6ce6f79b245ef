/*
 * Writes each ad event as one line of the Unity log, starting with a shared prefix. Failures and
 * caching time-outs go out as warnings. All other events, reached limits and provider changes
 * included, go out as plain messages. The class keeps no state, so the order of calls changes
 * nothing but the order of the lines.
 */
using UnityEngine;

namespace Seltalio.Common.Ads
{
	/// <summary>
	/// Writes every ad event to the log; failures as warnings.
	/// </summary>
	public class AdEventLogger : IAdEventListener
	{
		/// <summary>
		/// Every line starts with this, so the ad lines can be picked out of the rest of the log.
		/// </summary>
		private const string PREFIX = "[Ads] ";

		public void StartedCachingAd(AdType adType, string providerID, string adLocationID)
		{
			Info("Caching " + Describe(adType, providerID, adLocationID));
		}

		public void CachedAd(AdType adType, string providerID, string adLocationID)
		{
			Info("Cached " + Describe(adType, providerID, adLocationID));
		}

		public void FailedToCacheAd(AdType adType, string providerID, string adLocationID)
		{
			Warning("Failed to cache " + Describe(adType, providerID, adLocationID));
		}

		public void CachingTimedOut(AdType adType, string providerID, string adLocationID)
		{
			Warning("Caching timed out: " + Describe(adType, providerID, adLocationID));
		}

		public void ShowedAd(AdType adType, string providerID, string adLocationID)
		{
			Info("Showed " + Describe(adType, providerID, adLocationID));
		}

		public void FailedToShowAd(AdType adType, string providerID, string adLocationID)
		{
			// When a limit or interval refuses the show, providerID is empty, and the line reads
			// "Failed to show Interstitial from  at" followed by the location.
			Warning("Failed to show " + Describe(adType, providerID, adLocationID));
		}

		public void FinishedWatchingVideo(string providerID, string adLocationID)
		{
			Info("Finished watching video from " + providerID + " at " + adLocationID);
		}

		public void DismissedAd(AdType adType, string providerID, string adLocationID)
		{
			Info("Dismissed " + Describe(adType, providerID, adLocationID));
		}

		public void FailedToInitAdProvider(string providerID)
		{
			Warning("Failed to start provider " + providerID);
		}

		/// <summary>
		/// Logged as a plain message, because the FailedToShowAd sent right after it already gives
		/// the warning.
		/// </summary>
		public void ReachedHourlyInterstitialLimit(int limit)
		{
			Info("Reached the hourly interstitial limit of " + limit);
		}

		public void ReachedDailyInterstitialLimit(int limit)
		{
			Info("Reached the daily interstitial limit of " + limit);
		}

		public void ChangedProvider(AdType adType, string newProvider, string listID)
		{
			Info("Changed " + adType + " provider of list " + listID + " to " + newProvider);
		}

		/// <summary>
		/// AdType prints as its enum name. For example Video, provider "x" and location "shop" give
		/// "Video from x at shop".
		/// </summary>
		private static string Describe(AdType adType, string providerID, string adLocationID)
		{
			return adType + " from " + providerID + " at " + adLocationID;
		}

		private static void Info(string message)
		{
			Debug.Log(PREFIX + message);
		}

		private static void Warning(string message)
		{
			Debug.LogWarning(PREFIX + message);
		}
	}
}
