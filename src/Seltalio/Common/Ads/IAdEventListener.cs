/*
 * Lists the callbacks AdController raises as ads are cached and shown and as its networks change.
 * Each callback carries the ad type, network id and location wherever these apply.
 */
namespace Seltalio.Common.Ads
{
	/// <summary>
	/// Told of everything the ad controller does and the networks answer.
	/// </summary>
	public interface IAdEventListener
	{
		void StartedCachingAd(AdType adType, string providerID, string adLocationID);

		void CachedAd(AdType adType, string providerID, string adLocationID);

		void FailedToCacheAd(AdType adType, string providerID, string adLocationID);

		void CachingTimedOut(AdType adType, string providerID, string adLocationID);

		void ShowedAd(AdType adType, string providerID, string adLocationID);

		void FailedToShowAd(AdType adType, string providerID, string adLocationID);

		/// <summary>
		/// Sent only for a video watched to the end, just before DismissedAd for the same show.
		/// </summary>
		void FinishedWatchingVideo(string providerID, string adLocationID);

		void DismissedAd(AdType adType, string providerID, string adLocationID);

		void FailedToInitAdProvider(string providerID);

		void ReachedHourlyInterstitialLimit(int limit);

		void ReachedDailyInterstitialLimit(int limit);

		/// <summary>
		/// newProvider is the next network of the list, though it can still be passed over if it
		/// has reached its daily maximum.
		/// </summary>
		void ChangedProvider(AdType adType, string newProvider, string listID);
	}
}
