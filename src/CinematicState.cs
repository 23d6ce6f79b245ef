/*
 * Game state for cinematics. It allows explore and combat but not a menu, a combat pause or
 * another cinematic. Old sounds are kept only when keepSounds is set.
 */
using Seltalio.UI;

public class CinematicState : AbstractGameState
{
	public override bool RemoveOldSounds()
	{
		return !keepSounds;
	}

	public override GameState GetState()
	{
		return GameState.Cinematic;
	}

	public override bool IsExploreAllowed()
	{
		return true;
	}

	public override bool IsCombatAllowed()
	{
		return true;
	}

	public override bool IsCombatPausedAllowed()
	{
		return false;
	}

	public override bool IsMenuAllowed()
	{
		return false;
	}

	public override bool IsCinematicAllowed()
	{
		return false;
	}

	public override void EnterState()
	{
		// Notifications are paused at once on entry and resumed with a 1f argument on exit. An
		// empty screen is pushed over the UI while the cinematic runs.
		UIController.instance.PauseAllNotifications(0f);
		UIController.instance.PushScreen<EmptyScreen>();
	}

	public override void ExitState()
	{
		UIController.instance.ResumeAllNotifications(1f);
	}
}
