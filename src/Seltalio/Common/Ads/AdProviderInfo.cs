namespace Seltalio.Common.Ads
{
	/// <summary>
	/// An ad network in a priority list: lower priority numbers are tried first; weight is the
	/// provider's share where several have the same priority.
	/// </summary>
	public class AdProviderInfo
	{
		public string providerID { get; set; }

		public float weight { get; set; }

		public int priority { get; set; }
	}
}
