namespace Seltalio.data
{
	/// <summary>
	/// The three current missions handed to the mission popup, one per difficulty.
	/// </summary>
	public class MissionsBundle
	{
		public Mission shortMission;
		public Mission mediumMission;
		public Mission longMission;
	}
}
