namespace Seltalio.Common.Facebook
{
	/// <summary>
	/// What can be done with Facebook next: initialize the plug-in, log in, or use the session.
	/// </summary>
	public enum FacebookStep
	{
		CanInitialize = 0,
		CanLogIn,
		CanUse
	}
}
