namespace Seltalio.data
{
	public enum ChestQuality
	{
		Small,
		Medium,
		Large,
		/// <summary>
		/// Matches every quality in quest comparisons.
		/// </summary>
		Any
	}
}
