/// <summary>
/// How the hero is steered while walking.
/// </summary>
public enum WalkingMode
{
	LILI_MOVING_VARIATION,
	DASH,
	/// <summary>
	/// The hero keeps running forward while pressed and is turned by swipes.
	/// </summary>
	PRESS
}
