namespace Seltalio.Common.Ads
{
	/// <summary>
	/// The keys an ad network is started with, per platform. Networks use only some of them.
	/// </summary>
	public class AdProviderConfiguration
	{
		public string iOSAppID;
		public string androidAppID;
		public string iOSVideoAppID;
		public string androidVideoAppID;
		public string iOSAppSignature;
		public string androidAppSignature;
		public string iOSAppSDKKey;
		public string androidAppSDKKey;
		public string eventName;
		public string[] zoneIDs;
	}
}
