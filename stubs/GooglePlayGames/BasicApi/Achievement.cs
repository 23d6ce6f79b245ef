// Stand-in for Google Play Games (GooglePlayGames.BasicApi.Achievement): one achievement as the
// in-memory service keeps it.
namespace GooglePlayGames.BasicApi
{
	public class Achievement
	{
		internal Achievement(string id, bool isIncremental)
		{
			IsIncremental = isIncremental;
			IsRevealed = true;
		}

		public bool IsIncremental { get; private set; }

		public bool IsRevealed { get; internal set; }

		public bool IsUnlocked { get; internal set; }

		public int CurrentSteps { get; internal set; }
	}
}
