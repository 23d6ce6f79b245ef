using Seltalio.data.FeatureUnlock;

namespace Seltalio.data
{
	/// <summary>
	/// Named game features that code refers to by object rather than by id string.
	/// </summary>
	public sealed class FeatureType
	{
		/// <summary>
		/// The daily arena challenge, unlocked with the journal's daily quest.
		/// </summary>
		public static readonly FeatureType Feature_Arena = new FeatureType(FeatureUnlockSystemRes.JournalDailyQuest);

		public readonly string id;

		private FeatureType(string id)
		{
			this.id = id;
		}
	}
}
