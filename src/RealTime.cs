using UnityEngine;

/// <summary>
/// Time that ignores the time scale, for UI that keeps animating while the game is slowed or
/// paused.
/// </summary>
public static class RealTime
{
	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}
}
