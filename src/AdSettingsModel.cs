/*
 * Holds the ad configuration read from JSON through Newtonsoft's JsonProperty attributes. Ad
 * locations map to list IDs, list IDs map to provider lists with weights and priorities, and ad
 * types map to list IDs. The remaining fields are limits and timings that AdSettingsProvider reads
 * back and turns into TimeSpans or counts. Fields with initializers carry defaults; fields without
 * them stay null or zero unless the JSON sets them.
 */
using System.Collections.Generic;

using Seltalio.Common.Ads;

using Newtonsoft.Json;

public class AdSettingsModel
{
    /// <summary>
    /// Every field is readonly, so after construction only the JSON reader sets them.
    /// </summary>
    [JsonProperty]
    public readonly bool interstitialAllowed;
    /// <summary>
    /// AdSettingsProvider reads this in seconds for both the per-type and per-location show
    /// intervals. It has no initializer, so it is 0 unless the JSON sets it.
    /// </summary>
    [JsonProperty]
    public readonly int minimumShowInterval;

    /// <summary>
    /// There is no default here. While this is null, GetListID by location returns null for every
    /// location.
    /// </summary>
    [JsonProperty]
    public readonly Dictionary<string, string> adLocationToListID;
    /// <summary>
    /// Keyed by list ID, and each entry has a weight and a priority. The two default keys are the
    /// same strings that adTypeToListID maps the ad types to, so each type has a default list: two
    /// providers for interstitials and four for videos, with priorities 1 to 4.
    /// </summary>
    [JsonProperty]
    public readonly Dictionary<string, List<AdProviderInfo>> listIDToPriorityList = new Dictionary<string, List<AdProviderInfo>>
        {
            {
                "interstitials", new List<AdProviderInfo>
                    {
                        new AdProviderInfo
                            {
                                providerID = "inmobi",
                                weight = 100.0f,
                                priority = 2
                            },
                        new AdProviderInfo
                            {
                                providerID = "chartboost",
                                weight = 100.0f,
                                priority = 1
                            }
                    }
                },
                {
                "videos", new List<AdProviderInfo>
                        {
                            new AdProviderInfo
                                {
                                    providerID = "adcolony",
                                    weight = 100.0f,
                                    priority = 1
                                },
                                new AdProviderInfo
                                    {
                                        providerID = "tapjoy",
                                        weight = 100.0f,
                                        priority = 2
                                    },
                                    new AdProviderInfo
                                        {
                                            providerID = "inmobi",
                                            weight = 100.0f,
                                            priority = 3
                                        },
                                        new AdProviderInfo
                                            {
                                                providerID = "chartboost",
                                                weight = 100.0f,
                                                priority = 4
                                            }
                        }
                    }
        };

    /// <summary>
    /// This is null by default, so every provider falls back to defaultMaxImpressionsForProvider,
    /// which is 10, until the JSON supplies limits.
    /// </summary>
    [JsonProperty]
    public readonly Dictionary<string, int> maxImpressionsForProvider;
    [JsonProperty]
    public readonly int interstitialInstallGraceHours = 24;
    [JsonProperty]
    public readonly int interstitialCooldownMinutes = 10;
    /// <summary>
    /// GetCacheTimeoutLimit reads this as seconds, so 10 means ten seconds. adProviderTimeLimit
    /// below is read as minutes, so 15 means fifteen minutes.
    /// </summary>
    [JsonProperty]
    public readonly int cacheTimeOutLimit = 10;
    [JsonProperty]
    public readonly int adProviderTimeLimit = 15;
    [JsonProperty]
    public readonly Dictionary<AdType, string> adTypeToListID = new Dictionary<AdType, string>
        {
            {AdType.Interstitial, "interstitials"},
            {AdType.Video, "videos"}
        };

    /// <summary>
    /// The default is an empty array, so GetAdProvidersToInitialize returns a zero-length array
    /// rather than null.
    /// </summary>
    [JsonProperty]
    public readonly string[] adProvidersToInitialize = new string[0];

    [JsonProperty]
    public readonly int failCountTolerance = 1;

    /// <summary>
    /// The interstitial hourly and daily getters return these, by default 5 per hour and 25 per
    /// day.
    /// </summary>
    [JsonProperty]
    public readonly int maxImpressionsPerHour = 5;
    [JsonProperty]
    public readonly int maxImpressionsPerDay = 25;
    [JsonProperty]
    public readonly int defaultMaxImpressionsForProvider = 10;
}
