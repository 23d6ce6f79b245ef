namespace Seltalio.Common.Backend.Cloud
{
	/// <summary>
	/// An item changed both here and on the server since the last synchronization. The sync waits
	/// until each conflict is resolved: keeping this copy (mine) or the server's (theirs).
	/// </summary>
	public interface ICloudConflict
	{
		string name { get; }

		ICloudItem theirs { get; }

		void ResolveUsingMine();

		void ResolveUsingTheirs();
	}
}
