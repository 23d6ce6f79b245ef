namespace Seltalio.Common.Enums
{
	/// <summary>
	/// The numbers that InGameEntity.corruptionState holds. Types that name the states as their
	/// own (Destructible, EnemyData, Sector) nest a class deriving from this one, so every name
	/// reads the same numbers.
	/// </summary>
	public class CorruptionState
	{
		public const int Corrupted = InGameEntity.CORRUPTED;

		/// <summary>
		/// The older spelling of Corrupted.
		/// </summary>
		public const int CORRUPTED = Corrupted;

		protected CorruptionState()
		{
		}
	}
}
