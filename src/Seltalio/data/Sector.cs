namespace Seltalio.data
{
	/// <summary>
	/// A part of the world that can be corrupted, such as the area behind a dungeon entrance.
	/// </summary>
	public static class Sector
	{
		public sealed class CorruptionState : Seltalio.Common.Enums.CorruptionState
		{
			private CorruptionState()
			{
			}
		}
	}
}
