namespace Seltalio.Common.Facebook
{
	/// <summary>
	/// How much the Facebook plug-in writes to the log.
	/// </summary>
	public enum FacebookLogLevel
	{
		Warn = 0
	}
}
