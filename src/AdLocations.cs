/*
 * Names each ad placement once, pairing an id string with whether it shows a video or an
 * interstitial, and gathers all seven into one array.
 */
using System.Collections.Generic;
using Seltalio.Common.Ads;

/// <summary>
/// The places in the game where ads are shown.
/// </summary>
public static class AdLocations
{
	public static readonly AdLocationInfo shardOreVideo = new AdLocationInfo("shardOreVideo", AdType.Video);
	public static readonly AdLocationInfo afterDeathVideo = new AdLocationInfo("afterDeathVideo", AdType.Video);
	public static readonly AdLocationInfo dailyVideo = new AdLocationInfo("dailyVideo", AdType.Video);
	public static readonly AdLocationInfo potionHurryVideo = new AdLocationInfo("potionHurryVideo", AdType.Video);
	public static readonly AdLocationInfo codexInterstitial = new AdLocationInfo("codexInterstitial", AdType.Interstitial);
	public static readonly AdLocationInfo potionInterstitial = new AdLocationInfo("potionInterstitial", AdType.Interstitial);
	public static readonly AdLocationInfo mapInterstitial = new AdLocationInfo("mapInterstitial", AdType.Interstitial);

	/// <summary>
	/// Static fields initialise in text order, so this array must stay below the seven fields it
	/// lists; placed above them it would hold nulls.
	/// </summary>
	public static readonly AdLocationInfo[] adLocations =
	{
		shardOreVideo,
		afterDeathVideo,
		dailyVideo,
		potionHurryVideo,
		codexInterstitial,
		potionInterstitial,
		mapInterstitial
	};

	public static IList<AdLocationInfo> allAdLocations
	{
		// Hands out the same array, not a copy.
		get { return adLocations; }
	}
}
