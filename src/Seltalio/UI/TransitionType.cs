namespace Seltalio.UI
{
	/// <summary>
	/// How a screen section enters or leaves: None switches at once, Override leaves the animation
	/// to the section, which reports the end itself.
	/// </summary>
	public enum TransitionType
	{
		None,
		Override
	}
}
