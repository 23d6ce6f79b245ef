/// <summary>
/// Older name of the walking modes that LiliMovment still compares against.
/// </summary>
public static class WalkingModeEnum
{
	public const WalkingMode Press = WalkingMode.PRESS;
}
