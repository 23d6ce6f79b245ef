namespace Seltalio.UI
{
	/// <summary>
	/// The view the map module shows; None until a mode has been set.
	/// </summary>
	public enum MapMode
	{
		None,
		World,
		Zone,
		Dungeon
	}
}
