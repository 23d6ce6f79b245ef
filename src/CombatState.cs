/*
 * Runs the sound and hero-pose changes for the combat game state and tells the state manager which
 * transitions may leave it. On entry it picks a normal or large ambient loop and start sting by
 * enemy kind, sets the combat volume and puts the sword in the hero's hand. On exit it fades out
 * both ambient loops and restores the explore volume, unless the manager has set keepSounds. From
 * combat, only explore, combat pause and cinematic transitions are permitted. It also carries
 * zone-based ambient start and stop helpers matching those in the explore state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Seltalio.data;

public class CombatState : AbstractGameState
{
	public CombatState()
	{
	}

    /// <summary>
    /// Returning true makes the manager clear keepSounds on the state being left, so that state
    /// fades its own sounds out when combat begins.
    /// </summary>
    public override bool RemoveOldSounds()
    {
        return true;
    }

	public override GameState GetState()
	{
		return GameState.Combat;
	}

	public override bool IsExploreAllowed()
	{
		return true;
	}

	/// <summary>
	/// False, so a TryCombat while already in combat is refused rather than re-entering the state
	/// and restarting its sounds.
	/// </summary>
	public override bool IsCombatAllowed()
	{
		return false;
	}

	public override bool IsCombatPausedAllowed()
	{
		return true;
	}

	public override bool IsMenuAllowed()
	{
		return false;
	}

	public override bool IsCinematicAllowed()
	{
		return true;
	}

	public override void EnterState()
	{
		Singleton<SoundManager>.GetInstance.GetSoundPlayer().SetSoundCategory(SoundCategory.CATEGORY_UNDEFINED);
		// Fade_Duration from the sound player's values sets the fade length, so every combat fade
		// in this class shares one tunable value.
		float seconds = Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Fade_Duration);

		// ShardKeeper enemies and any nemesis get the large ambient loop and the large sting, and
		// every other enemy gets the normal pair. CombatManager.currentEnemy must be set before
		// the manager enters this state, because it is read here without a null check.
		if (CombatManager.currentEnemy.type == EnemyData.EnemyType.ShardKeeper || CombatManager.currentEnemy.isNemesis)
		{
			// The third argument is 0f here, where the explore state passes its musicFadeDelay in
			// the same position.
			Singleton<SoundManager>.GetInstance.FadeIn(SoundType.COMBAT_AMBIENT_LARGE, seconds, 0f, false);
			Singleton<SoundManager>.GetInstance.Play(SoundType.COMBAT_START_MUSICSTING_LARGE, false, false);
		}
		else
		{
			Singleton<SoundManager>.GetInstance.FadeIn(SoundType.COMBAT_AMBIENT, seconds, 0f, false);
			Singleton<SoundManager>.GetInstance.Play(SoundType.COMBAT_START_MUSICSTING, false, false);
		}

		Singleton<SoundManager>.GetInstance.SetVolume(SoundValues.SOUND_VALUE_NAMES.Combat_Volume);

		// True puts the sword in the hand; the explore state passes false on entry unless a
		// sheathSword animation is still playing.
		Hero.ingameController.SetSwordPositionHand(true);
	}

	public override void ExitState()
	{
        float seconds = Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Fade_Duration);

		// The manager sets keepSounds just before this call, making it true only when the next
		// state's RemoveOldSounds returns false.
		if (!keepSounds)
		{
			// Both the normal and the large loop are faded out because nothing here records which
			// one EnterState chose.
			Singleton<SoundManager>.GetInstance.FadeOut(SoundType.COMBAT_AMBIENT, seconds, SoundCategory.CATEGORY_MUSIC);
            Singleton<SoundManager>.GetInstance.FadeOut(SoundType.COMBAT_AMBIENT_LARGE, seconds, SoundCategory.CATEGORY_MUSIC);
			// The explore volume level is restored only when the combat sounds are dropped.
			Singleton<SoundManager>.GetInstance.SetVolume(SoundValues.SOUND_VALUE_NAMES.Explore_Volume);
		}
	}

	/// <summary>
	/// Starts the ambient and music pair for the current dungeon theme or zone with no fade delay,
	/// and does nothing in the Startup scene. A dungeon takes priority over the zone id. A dungeon
	/// with neither theme logs a warning and starts nothing, and a zone outside the five listed
	/// gets only EXPLORATION_AMBIENT, with no music track.
	/// </summary>
	private void StartAmbientSound()
	{
		if (SceneManager.GetActiveScene().name != "Startup")
		{
			float seconds = Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Fade_Duration);

			if (GameController.world.currentZone.currentDungeon != null)
			{
				if (GameController.world.currentZone.currentDungeon.theme == DungeonData.DungeonTheme.Lava)
				{
					Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_DUNGEON_LAVA_0, seconds, 0f, false);
					Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_DUNGEON_LAVA_0, seconds, 0f, false);
				}
				else if (GameController.world.currentZone.currentDungeon.theme == DungeonData.DungeonTheme.Ruin)
				{
					Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_DUNGEON_RUIN_0, seconds, 0f, false);
					Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_DUNGEON_RUIN_0, seconds, 0f, false);
				}
                    else
                {
                    Debug.LogWarning("Cant find dungeon theme to play right music/ambient");
                }
			}

			else if (GameController.world.currentZone.zoneId == Zone.ZoneId.Forest1)
			{
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_FOREST_0, seconds, 0f, false);
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_FOREST_0, seconds, 0f, false);
			}
			else if (GameController.world.currentZone.zoneId == Zone.ZoneId.Mountain1)
			{
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_WINTER_0, seconds, 0f, false);
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_WINTER_0, seconds, 0f, false);
			}
			else if (GameController.world.currentZone.zoneId == Zone.ZoneId.Swamp1)
			{
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_SWAMP_0, seconds, 0f, false);
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_SWAMP_0, seconds, 0f, false);
			}
			else if (GameController.world.currentZone.zoneId == Zone.ZoneId.InnerSanctum)
			{
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_INNERSANCTUM_0, seconds, 0f, false);
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_INNERSANCTUM_0, seconds, 0f, false);
			}
			else if (GameController.world.currentZone.zoneId == Zone.ZoneId.OuterSanctum)
			{
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.AMBIENT_OUTERSANCTUM_0, seconds, 0f, false);
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.MUSIC_OUTERSANCTUM_0, seconds, 0f, false);
			}
			else
			{
				Singleton<SoundManager>.GetInstance.FadeIn(SoundType.EXPLORATION_AMBIENT, seconds, 0f, false);
			}
		}
	}

	/// <summary>
	/// Fades out every track StartAmbientSound can start, so any sound type added there must be
	/// added here too, or it will keep playing.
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
