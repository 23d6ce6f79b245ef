using UnityEngine;

/// <summary>
/// One raw swipe as SwipeStackController stores it: the swipe vector and the screen point where it
/// started.
/// </summary>
public class Swipe
{
	public Vector2 SwipeDirection;
	public Vector2 SwipePosition;
}
