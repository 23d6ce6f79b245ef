using System;
using System.Collections.Generic;

namespace Seltalio.Common.Ads
{
	/// <summary>
	/// The settings the ad controller works by: which networks serve which locations and in what
	/// order, and the limits on caching and showing.
	/// </summary>
	public interface IAdSettingsProvider
	{
		IList<AdProviderInfo> GetPriorityList(string listID);

		/// <summary>
		/// How long a network may take to answer a cache request.
		/// </summary>
		TimeSpan GetCacheTimeoutLimit(string providerID);

		/// <summary>
		/// How long a cached ad of the network stays good to show.
		/// </summary>
		TimeSpan GetTimeLimitForAdProvider(string providerID, AdType adType);

		TimeSpan GetMinimumShowInterval(AdType adType);

		TimeSpan GetMinimumShowIntervalForLocation(string locationID);

		/// <summary>
		/// The priority list of a location; null when the location has none of its own.
		/// </summary>
		string GetListID(string adLocationID);

		string GetListID(AdType adType);

		string[] GetAdProvidersToInitialize();

		/// <summary>
		/// Failed cache requests in a row after which the next network of the list is used.
		/// </summary>
		int GetFailCountTolerance();

		/// <summary>
		/// Ads a network may show in a day.
		/// </summary>
		int GetMaxImpressionForProvider(string adProvider);

		int GetMaxInterstitialImpressionsPerHour();

		int GetMaxInterstitialImpressionsPerDay();

		/// <summary>
		/// The network's own id of the placement (zone) to cache for a location.
		/// </summary>
		string GetCacheID(string adProvider, string adLocationId, AdType adType);

		AdProviderConfiguration GetConfigurationForProvider(string providerID);
	}
}
