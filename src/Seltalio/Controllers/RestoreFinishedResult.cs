namespace Seltalio.Controllers
{
	/// <summary>
	/// How a restore of earlier purchases ended.
	/// </summary>
	public enum RestoreFinishedResult
	{
		Completed,
		Failed,
		NothingToRestore
	}
}
