/*
 * Implements the ad controller's settings interface by reading the adSettings section of the
 * online data on every call. Dictionary lookups fall back to an empty list, null or a default
 * limit when the key or the whole dictionary is missing. Integer settings become TimeSpans in
 * seconds or minutes. It also builds per-provider cache IDs and app configurations, choosing iOS
 * values on iPhone players and the other values on every other platform.
 */
using System;
using System.Collections.Generic;
using Seltalio.Common.Ads;
using Seltalio.Common.Backend;

using Seltalio.data;

using UnityEngine;

public class AdSettingsProvider : IAdSettingsProvider
{
    /// <summary>
    /// The online settings object is kept, not a copy of adSettings, so each getter reads whatever
    /// data object it holds at call time.
    /// </summary>
    private OnlineSettings<OnlineData> _onlineSettings;

    public AdSettingsProvider(OnlineSettings<OnlineData> settings)
    {
        _onlineSettings = settings;
    }

    public IList<AdProviderInfo> GetPriorityList(string listID)
    {
        Dictionary<string, List<AdProviderInfo>> dict = _onlineSettings.data.adSettings.listIDToPriorityList;

        // A missing dictionary or list ID yields a new empty list instead of null. A found list is
        // returned as the stored instance, so changing it changes the settings.
        if(dict == null || !dict.ContainsKey(listID))
        {
            return new List<AdProviderInfo>();
        }

        return dict[listID];
    }

    /// <summary>
    /// The provider ID is ignored and every provider gets the same timeout; for example, 10 becomes
    /// 10 seconds.
    /// </summary>
    public TimeSpan GetCacheTimeoutLimit(string providerID)
    {
        return TimeSpan.FromSeconds(_onlineSettings.data.adSettings.cacheTimeOutLimit);
    }

    /// <summary>
    /// This one is in minutes, unlike the seconds used by its neighbours: 15 gives a 15-minute
    /// limit for any provider and type.
    /// </summary>
    public TimeSpan GetTimeLimitForAdProvider(string providerID, AdType adType)
    {
        return TimeSpan.FromMinutes(_onlineSettings.data.adSettings.adProviderTimeLimit);
    }

    /// <summary>
    /// Both interval getters ignore their argument and return the same minimumShowInterval in
    /// seconds.
    /// </summary>
    public TimeSpan GetMinimumShowInterval(AdType adType)
    {
        return TimeSpan.FromSeconds(_onlineSettings.data.adSettings.minimumShowInterval);
    }

    public TimeSpan GetMinimumShowIntervalForLocation(string locationID)
    {
        return TimeSpan.FromSeconds(_onlineSettings.data.adSettings.minimumShowInterval);
    }
    
    /// <summary>
    /// An unknown location or a missing dictionary returns null, the same as the lookup by ad type
    /// below.
    /// </summary>
    public string GetListID(string adLocationID)
    {
        Dictionary<string, string> dict = _onlineSettings.data.adSettings.adLocationToListID;

        if (dict != null && dict.ContainsKey(adLocationID))
        {
            return dict[adLocationID];
        }

        return null;
    }

    public string GetListID(AdType adType)
    {
        Dictionary<AdType, string> dict = _onlineSettings.data.adSettings.adTypeToListID;

        if (dict != null && dict.ContainsKey(adType))
        {
            return dict[adType];
        }

        return null;
    }

    public string[] GetAdProvidersToInitialize()
    {
        return _onlineSettings.data.adSettings.adProvidersToInitialize;
    }

    public int GetFailCountTolerance()
    {
        return _onlineSettings.data.adSettings.failCountTolerance;
    }

    /// <summary>
    /// Returns the provider's own limit if it is listed, otherwise the shared default. For example,
    /// if the dictionary holds one key, every other provider gets defaultMaxImpressionsForProvider.
    /// </summary>
    public int GetMaxImpressionForProvider(string adProvider)
    {
        Dictionary<string, int> dict = _onlineSettings.data.adSettings.maxImpressionsForProvider;

        if(dict == null || !dict.ContainsKey(adProvider))
        {
            return _onlineSettings.data.adSettings.defaultMaxImpressionsForProvider;
        }

        return dict[adProvider];
    }

    /// <summary>
    /// Despite the name, this reads the general maxImpressionsPerHour setting; the daily getter
    /// does the same with maxImpressionsPerDay.
    /// </summary>
    public int GetMaxInterstitialImpressionsPerHour()
    {
        return _onlineSettings.data.adSettings.maxImpressionsPerHour;
    }

    public int GetMaxInterstitialImpressionsPerDay()
    {
        return _onlineSettings.data.adSettings.maxImpressionsPerDay;
    }

	public string GetCacheID (string adProvider, string adLocationId, AdType adType)
	{
	    // Only two provider IDs get an ID from the helpers below; any other ID, including an
	    // unknown one, gets "default". The location ID is passed on, but the zone helper does not
	    // use it.
	    if (adProvider == "adcolony")
        {
            return GetAdColonyZoneId(adLocationId);
        }
        if (adProvider == "inmobi")
        {
            return GetInmobiId(adType);
        }

        return "default";
    }

    /// <summary>
    /// Returns the iOS value on iPhone players and the other value on every other platform,
    /// including the editor. The location argument never changes the result.
    /// </summary>
    private static string GetAdColonyZoneId(string adLocationId)
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return "ADCOLONY_ZONE_ID_DEFAULT";
        else
            return "ADCOLONY_ZONE_ID_IOS";
    }

    /// <summary>
    /// Any type other than Interstitial, not only Video, falls through to the video IDs.
    /// </summary>
    private string GetInmobiId(AdType adType) 
    {
        if(adType == AdType.Interstitial)
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer)
                return "INMOBI_INTERSTITIAL_PLACEMENT_ID_DEFAULT";
            else
                return "INMOBI_INTERSTITIAL_PLACEMENT_ID_IOS";
        }

        //AdType.Video:
        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return "INMOBI_VIDEO_PLACEMENT_ID_DEFAULT";
        else
            return "INMOBI_VIDEO_PLACEMENT_ID_IOS";
    }

    /// <summary>
    /// Each call returns a new configuration, and each known ID fills only the fields its case
    /// sets.
    /// </summary>
    public AdProviderConfiguration GetConfigurationForProvider(string providerID)
    {
        switch (providerID)
        {
            case "inmobi":
                return new AdProviderConfiguration
                {
                    iOSAppID = "INMOBI_IOS_APP_ID",
                    androidAppID = "INMOBI_ANDROID_APP_ID",
                    iOSVideoAppID = "INMOBI_IOS_VIDEO_APP_ID",
                    androidVideoAppID = "INMOBI_ANDROID_VIDEO_APP_ID"
                };

            case "adcolony":
                // All four zone entries come from the same helper, which ignores its argument, so
                // on a given platform they are one value repeated four times.
                return new AdProviderConfiguration
                {
                    iOSAppID = "ADCOLONY_IOS_APP_ID",
                    androidAppID = "ADCOLONY_ANDROID_APP_ID",
                    zoneIDs = new[] { GetAdColonyZoneId(AdLocations.afterDeathVideo.id),
                  GetAdColonyZoneId(AdLocations.dailyVideo.id),
                  GetAdColonyZoneId(AdLocations.potionHurryVideo.id),
                  GetAdColonyZoneId(AdLocations.shardOreVideo.id)}
                };

            case "chartboost":
                return new AdProviderConfiguration
                {
                    iOSAppID = "CHARTBOOST_IOS_APP_ID",
                    androidAppID = "CHARTBOOST_ANDROID_APP_ID",
                    iOSAppSignature = "CHARTBOOST_IOS_APP_SIGNATURE",
                    androidAppSignature = "CHARTBOOST_ANDROID_APP_SIGNATURE"
                };

            case "tapjoy":
                return new AdProviderConfiguration
                {
                    iOSAppID = "TAPJOY_IOS_APP_ID",
                    androidAppID = "TAPJOY_ANDROID_APP_ID",
                    iOSAppSDKKey = "TAPJOY_IOS_SDK_KEY",
                    androidAppSDKKey = "TAPJOY_ANDROID_SDK_KEY",
                    eventName = "Rewarded video placement"
                };
        }


        // An unknown ID is logged, and an empty configuration is returned instead of null.
        Debug.LogError("Configuration is not defined for " + providerID);
        return new AdProviderConfiguration();
    }
}
