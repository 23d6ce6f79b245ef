namespace Seltalio.Common.Extensions
{
	public static class MissionExtensions
	{
		/// <summary>
		/// The enemy difficulty of the same name (a mission's None, Easy, Hard or Epic).
		/// </summary>
		public static Seltalio.data.EnemyData.Difficulty ToEnemyDifficulty(this Mission.Difficulty difficulty)
		{
			switch (difficulty)
			{
			case Mission.Difficulty.Easy:
				return Seltalio.data.EnemyData.Difficulty.Easy;
			case Mission.Difficulty.Hard:
				return Seltalio.data.EnemyData.Difficulty.Hard;
			case Mission.Difficulty.Epic:
				return Seltalio.data.EnemyData.Difficulty.Epic;
			default:
				return Seltalio.data.EnemyData.Difficulty.None;
			}
		}
	}
}
