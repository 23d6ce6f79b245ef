namespace Seltalio.Common.Ads
{
	/// <summary>
	/// Interstitials are full-screen ads between screens; videos are watched, usually for a reward.
	/// </summary>
	public enum AdType
	{
		Interstitial = 0,
		Video
	}
}
