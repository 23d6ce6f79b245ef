namespace Seltalio.UI
{
	/// <summary>
	/// The screen side a panel slides in from.
	/// </summary>
	public enum Side
	{
		None,
		Left,
		Right
	}
}
