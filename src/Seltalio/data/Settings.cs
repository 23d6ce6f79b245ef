namespace Seltalio.data
{
	/// <summary>
	/// The player's option switches, kept in the profile's data store. Writing one fires the
	/// store's changed handlers (Hero turns sound and music on or off from them).
	/// </summary>
	public static class Settings
	{
		public static bool musicEnabled
		{
			get { return Hero.playerProfile.dataStore.GetValue<bool>(DataKey.MusicEnabled); }
			set { Hero.playerProfile.dataStore.SetValue(DataKey.MusicEnabled, value); }
		}

		public static bool soundEnabled
		{
			get { return Hero.playerProfile.dataStore.GetValue<bool>(DataKey.SoundEnabled); }
			set { Hero.playerProfile.dataStore.SetValue(DataKey.SoundEnabled, value); }
		}

		public static bool pushNotificationsEnabled
		{
			get { return Hero.playerProfile.dataStore.GetValue<bool>(DataKey.PushNotificationsEnabled); }
			set { Hero.playerProfile.dataStore.SetValue(DataKey.PushNotificationsEnabled, value); }
		}
	}
}
