/// <summary>
/// What the hero is doing, as set through PlayerStatus.
/// </summary>
public enum StatusEnum
{
	Idle,
	Moving,
	Jumping,
	Combat,
	Cinematic,
	/// <summary>
	/// A locked parkour move drives the hero.
	/// </summary>
	ANIMATION_EVENT
}
