namespace Cinematics
{
	/// <summary>
	/// ANIMATION is a played film that takes over status and game state, INGAME runs in the game
	/// world with the game camera, Cut is a hard cut that leaves the camera where it is.
	/// </summary>
	public enum CutsceneType
	{
		ANIMATION = 0,
		INGAME,
		Cut
	}
}
