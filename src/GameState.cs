/// <summary>
/// The phase the game is in; GameStateManager holds one state object per value.
/// </summary>
public enum GameState
{
	None,
	Menu,
	Explore,
	Combat,
	CombatPause,
	Cinematic
}
