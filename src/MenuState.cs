/*
 * Switches sound to the GUI category and the UI volume on entry, and back to the undefined
 * category and the explore volume on exit. From the menu, only explore is allowed.
 */
using UnityEngine;

public class MenuState : AbstractGameState
{
	public MenuState(){}

    /// <summary>
    /// False, so the state being left keeps its sounds, letting explore music go on playing under
    /// the menu.
    /// </summary>
    public override bool RemoveOldSounds()
    {
        return false;
    }

	public override GameState GetState()
	{
		return GameState.Menu;
	}

	public override bool IsExploreAllowed()
	{
		return true;
	}

	public override bool IsCombatAllowed()
	{
		return false;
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
		// Entry and exit both check for a sound player.
		if (Singleton<SoundManager>.GetInstance.GetSoundPlayer() != null)
		{
			Singleton<SoundManager>.GetInstance.GetSoundPlayer().SetSoundCategory(SoundCategory.CATEGORY_GUI);
			Singleton<SoundManager>.GetInstance.SetVolume(SoundValues.SOUND_VALUE_NAMES.UI_Volume);
		}
	}

	public override void ExitState()
	{
		if (Singleton<SoundManager>.GetInstance.GetSoundPlayer() != null)
		{
			Singleton<SoundManager>.GetInstance.GetSoundPlayer().SetSoundCategory(SoundCategory.CATEGORY_UNDEFINED);
			Singleton<SoundManager>.GetInstance.SetVolume(SoundValues.SOUND_VALUE_NAMES.Explore_Volume);
		}
	}
}
