namespace Seltalio.UI
{
	/// <summary>
	/// The page the player screen's slide-in section shows. None means no page is open.
	/// </summary>
	public enum ContentType
	{
		None,
		Sword,
		Armor,
		Helmet,
		ShardCraft,
		ShardEvolve
	}
}
