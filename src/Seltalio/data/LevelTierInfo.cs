using System;

namespace Seltalio.data
{
	/// <summary>
	/// Gold given per level-up for levels up to and including levelThreshold.
	/// </summary>
	[Serializable]
	public class LevelTierInfo
	{
		public int goldReward;
		public int levelThreshold;
	}
}
