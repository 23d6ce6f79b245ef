namespace Seltalio.data
{
	/// <summary>
	/// The three gear pieces. The values index the per-gear arrays of the profile (upgrade states).
	/// </summary>
	public enum GearType
	{
		NotSet = -1,
		Sword = 0,
		Helmet = 1,
		Armor = 2
	}
}
