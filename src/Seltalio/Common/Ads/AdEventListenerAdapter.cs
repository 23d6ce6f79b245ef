/*
 * Gives every listener event an empty body, so a subclass overrides just the events it handles. A
 * subclass that overrides AdFailed hears three kinds of failure through that one method.
 */
namespace Seltalio.Common.Ads
{
	/// <summary>
	/// A listener that does nothing, to override only the events wanted. The failures (caching,
	/// showing, a caching time-out) also go through AdFailed.
	/// </summary>
	public abstract class AdEventListenerAdapter : IAdEventListener
	{
		public virtual void StartedCachingAd(AdType adType, string providerID, string adLocationID)
		{
		}

		public virtual void CachedAd(AdType adType, string providerID, string adLocationID)
		{
		}

		public virtual void FailedToCacheAd(AdType adType, string providerID, string adLocationID)
		{
			AdFailed(adType, providerID, adLocationID);
		}

		public virtual void CachingTimedOut(AdType adType, string providerID, string adLocationID)
		{
			AdFailed(adType, providerID, adLocationID);
		}

		public virtual void ShowedAd(AdType adType, string providerID, string adLocationID)
		{
		}

		/// <summary>
		/// AdController sends an empty providerID when an hourly or daily limit, an interval or a
		/// missing cached ad stops the show. It sends the network's id when that network will not
		/// start showing.
		/// </summary>
		public virtual void FailedToShowAd(AdType adType, string providerID, string adLocationID)
		{
			AdFailed(adType, providerID, adLocationID);
		}

		public virtual void ClickedAd(AdType adType, string providerID, string adLocationID)
		{
		}

		public virtual void FinishedWatchingVideo(string providerID, string adLocationID)
		{
		}

		public virtual void DismissedAd(AdType adType, string providerID, string adLocationID)
		{
		}

		public virtual void FailedToInitAdProvider(string providerID)
		{
		}

		public virtual void ReachedHourlyInterstitialLimit(int limit)
		{
		}

		public virtual void ReachedDailyInterstitialLimit(int limit)
		{
		}

		public virtual void ChangedProvider(AdType adType, string newProvider, string listID)
		{
		}

		/// <summary>
		/// Not reached from FailedToInitAdProvider or the limit events. An override of one of the
		/// three failure methods that skips the base call stops this call for that event.
		/// </summary>
		protected virtual void AdFailed(AdType adType, string providerID, string adLocationID)
		{
		}
	}
}
