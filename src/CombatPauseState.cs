/*
 * Game state for paused combat. Only a move into combat is allowed, and old sounds are kept. On
 * entry, sound switches to the GUI category at UI volume; on exit, it goes back to the undefined
 * category at combat volume.
 */
using Seltalio.UI;
public class CombatPauseState : AbstractGameState
{
	public override bool RemoveOldSounds()
	{
		return false;
	}

	public override GameState GetState()
	{
		return GameState.CombatPause;
	}

	public override bool IsExploreAllowed()
	{
		return false;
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
		Singleton<SoundManager>.GetInstance.GetSoundPlayer().SetSoundCategory(SoundCategory.CATEGORY_GUI);
		Singleton<SoundManager>.GetInstance.SetVolume(SoundValues.SOUND_VALUE_NAMES.UI_Volume);
	}

	public override void ExitState()
	{
		// Reverses EnterState, so leaving the pause always restores combat volume, whatever volume
		// was set before.
		Singleton<SoundManager>.GetInstance.GetSoundPlayer().SetSoundCategory(SoundCategory.CATEGORY_UNDEFINED);
		Singleton<SoundManager>.GetInstance.SetVolume(SoundValues.SOUND_VALUE_NAMES.Combat_Volume);
	}
}
