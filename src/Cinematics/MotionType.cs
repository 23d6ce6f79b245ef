namespace Cinematics
{
	/// <summary>
	/// How a track moves its target between keyframes.
	/// </summary>
	public enum MotionType
	{
		EXPLICIT,
		INTERPOLATED,
		BEZIER
	}
}
