namespace Seltalio.Common.Ads
{
	/// <summary>
	/// A place in the game where an ad can be shown, and the kind of ad shown there.
	/// </summary>
	public class AdLocationInfo
	{
		public AdLocationInfo(string id, AdType adType)
		{
			this.id = id;
			this.adType = adType;
		}

		public string id { get; private set; }

		public AdType adType { get; private set; }
	}
}
