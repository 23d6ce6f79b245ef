/*
 * Runs the explore game state. On entry it restarts the zone ambient and music unless told to keep
 * the current sounds, then sets the explore volume and category and lowers the sword. On exit it
 * fades the zone sounds out unless keepSounds is set. The track comes from the current dungeon's
 * theme or, outside a dungeon, from the zone id, and the stop routine fades every track the start
 * routine can pick. From explore, combat, menu and cinematic transitions are allowed, but not
 * another explore.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Seltalio.data;

public class ExploreState : AbstractGameState
{
	/// <summary>
	/// This delay is passed to every fade-in in StartAmbientSound. Other code can set it before
	/// explore is entered; EnterState consumes it and resets it to 0f, so a delay applies to one
	/// entry only.
	/// </summary>
	public static float musicFadeDelay;

	public ExploreState(){}

    /// <summary>
    /// True, so the state being left drops its sounds; for example, combat fades out its loop when
    /// explore begins.
    /// </summary>
    public override bool RemoveOldSounds()
    {
        return true;
    }

	public override GameState GetState()
	{
		return GameState.Explore;
	}

	public override bool IsExploreAllowed()
	{
		// False, so a TryExplore while already exploring is refused and the ambient is not
		// restarted.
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
		return true;
	}

	public override bool IsCinematicAllowed()
	{
		return true;
	}

	public override void EnterState()
	{
		// Here keepSounds comes from the keepMusic argument of TryExplore, which defaults to
		// false. Stopping before starting clears the tracks of a previous zone or dungeon, so
		// after a move only the new pair plays.
		if (!keepSounds)
		{
			StopAmbientSound();
			StartAmbientSound();
		}

		// Reset so that a later entry does not inherit the value; the manager overwrites it again
		// before ExitState.
		keepSounds = false;

		Singleton<SoundManager>.GetInstance.GetSoundPlayer().SetSoundCategory(SoundCategory.CATEGORY_UNDEFINED);
		Singleton<SoundManager>.GetInstance.SetVolume(SoundValues.SOUND_VALUE_NAMES.Explore_Volume);
		LazyAnimationList animList = Hero.ingameModel.GetComponent<LazyAnimationList>();

		// While the sheath animation plays, the sword is left to that animation instead of being
		// moved by SetSwordPositionHand(false). A missing LazyAnimationList also skips the change.
		if (animList != null && !animList.IsPlaying("sheathSword"))
		{
			Hero.ingameController.SetSwordPositionHand(false);
		}

        Hero.ingameModel.GetComponent<LiMov2>().TimeSinceExitedUi = 0f;
        // Reset only after StartAmbientSound has read it.
        musicFadeDelay = 0f;
	}

	public override void ExitState()
	{
		// keepSounds is true when the next state's RemoveOldSounds returns false, as the menu's
		// does, so zone music goes on playing under the menu.
		if (!keepSounds)
		{
			StopAmbientSound();
		}
	}

	private void StartAmbientSound()
	{
		// Returns early before the world exists. StopAmbientSound needs no such guard because it
		// never reads the world.
		if(GameController.world == null)
        {
            return;
        }

		// Nothing plays in the Startup scene or before GameController is initialized.
		if (SceneManager.GetActiveScene().name != "Startup" && GameController.initialized)
		{
			float seconds = Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Fade_Duration);

			// A dungeon overrides the zone. Lava and Ruin each have a pair, and any other theme
			// logs a warning and plays nothing.
			if (GameController.world.currentZone.currentDungeon != null)
			{
				if (GameController.world.currentZone.currentDungeon.theme == DungeonData.DungeonTheme.Lava)
				{
					Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_DUNGEON_LAVA_0, seconds, musicFadeDelay, false);
					Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_DUNGEON_LAVA_0, seconds, musicFadeDelay, false);
				}
				else if(GameController.world.currentZone.currentDungeon.theme == DungeonData.DungeonTheme.Ruin)
				{
					Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_DUNGEON_RUIN_0, seconds, musicFadeDelay, false);
					Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_DUNGEON_RUIN_0, seconds, musicFadeDelay, false);
				}
                else
                {
                    Debug.LogWarning("Cant find dungeon theme to play right music/ambient");
                }
			}

			else if (GameController.world.currentZone.zoneId == Zone.ZoneId.Forest1)
			{
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_FOREST_0, seconds, musicFadeDelay, false);
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_FOREST_0, seconds, musicFadeDelay, false);
			}
			else if (GameController.world.currentZone.zoneId == Zone.ZoneId.Mountain1)
			{
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_WINTER_0, seconds, musicFadeDelay, false);
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_WINTER_0, seconds, musicFadeDelay, false);
			}
			else if (GameController.world.currentZone.zoneId == Zone.ZoneId.Swamp1)
			{
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_SWAMP_0, seconds, musicFadeDelay, false);
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_SWAMP_0, seconds, musicFadeDelay, false);
			}
			else if (GameController.world.currentZone.zoneId == Zone.ZoneId.InnerSanctum)
			{
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_INNERSANCTUM_0, seconds, musicFadeDelay, false);
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_INNERSANCTUM_0, seconds, musicFadeDelay, false);
			}
			else if (GameController.world.currentZone.zoneId == Zone.ZoneId.OuterSanctum)
			{
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_OUTERSANCTUM_0, seconds, musicFadeDelay, false);
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_OUTERSANCTUM_0, seconds, musicFadeDelay, false);
			}
			else
			{
				// Zones without their own tracks get only the generic exploration ambient, with no
				// music layer.
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.EXPLORATION_AMBIENT, seconds, musicFadeDelay, false);
			}
		}
	}

	/// <summary>
	/// Fades out every track StartAmbientSound can pick, whichever zone was active, so the next
	/// start begins from silence. The two lists must be kept in step.
	/// </summary>
	private void StopAmbientSound()
	{
		if (SceneManager.GetActiveScene().name != "Startup")
		{
			float seconds = Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Fade_Duration);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_FOREST_0, seconds, SoundCategory.CATEGORY_MUSIC);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_FOREST_0, seconds, SoundCategory.CATEGORY_MUSIC);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_WINTER_0, seconds, SoundCategory.CATEGORY_MUSIC);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_WINTER_0, seconds, SoundCategory.CATEGORY_MUSIC);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_SWAMP_0, seconds, SoundCategory.CATEGORY_MUSIC);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_SWAMP_0, seconds, SoundCategory.CATEGORY_MUSIC);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_INNERSANCTUM_0, seconds, SoundCategory.CATEGORY_MUSIC);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_INNERSANCTUM_0, seconds, SoundCategory.CATEGORY_MUSIC);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_OUTERSANCTUM_0, seconds, SoundCategory.CATEGORY_MUSIC);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_OUTERSANCTUM_0, seconds, SoundCategory.CATEGORY_MUSIC);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_DUNGEON_LAVA_0, seconds, SoundCategory.CATEGORY_MUSIC);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_DUNGEON_LAVA_0, seconds, SoundCategory.CATEGORY_MUSIC);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.AMBIENT_DUNGEON_RUIN_0, seconds, SoundCategory.CATEGORY_MUSIC);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.MUSIC_DUNGEON_RUIN_0, seconds, SoundCategory.CATEGORY_MUSIC);
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.EXPLORATION_AMBIENT, seconds, SoundCategory.CATEGORY_MUSIC);
		}
	}
}
