namespace Seltalio.Common.Facebook
{
	/// <summary>
	/// A request to the Facebook plug-in that is answered later. isDone is set when it is over,
	/// whether it got an answer, timed out (didTimeout) or was canceled; setting isCanceled while
	/// waiting ends the wait.
	/// </summary>
	public abstract class FacebookAsyncRequest
	{
		/// <summary>
		/// Seconds to wait for the answer, not counting time the app spends without focus.
		/// </summary>
		public float timeout = 30f;

		public bool isCanceled { get; set; }

		public bool isDone { get; set; }

		public bool didTimeout { get; set; }
	}
}
