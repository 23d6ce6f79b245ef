namespace Seltalio.Common.Backend.Cloud
{
	/// <summary>
	/// A saved item of the cloud working copy: its data, the data format version it was saved
	/// with, and the server revision it is based on (null when never synchronized).
	/// </summary>
	public interface ICloudItem
	{
		string revision { get; }

		int dataVersion { get; }

		byte[] GetBytes();
	}
}
