using System;
using System.Collections.Generic;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;
using ZoneSystem.Spawn;

/// <summary>
/// Steps shared by the combat tests: the hero out in the world, a demon met there, and the
/// player's swipes and parries with one finger.
/// </summary>
public static class Duel
{
	/// <summary>
	/// Boots and taps Begin on the title, as a player past the tutorial: life bars and combat texts
	/// unlocked, and wrath too (already tried once) when asked.
	/// </summary>
	public static void EnterWorld(bool wrath = false)
	{
		Game.Boot();
		// The game saved on this device is past the tutorial; it is loaded and restored as the
		// start does.
		Hero.playerProfile.isTutorialOver = true;
		FeatureUnlockSystem.UnlockFeature(FeatureUnlockSystem.Features.PlayerLifeBar, true);
		FeatureUnlockSystem.UnlockFeature("d0523184-54df-4564-9449-e91619e703f9", true);
		if (wrath)
		{
			FeatureUnlockSystem.UnlockFeature(FeatureUnlockSystem.Features.Wrath, true);
			FeatureUnlockSystem.UseFeature(FeatureUnlockSystem.Features.Wrath, true);
		}
		Hero.UpdateProfile();
		Hero.LoadProfile(PlayerProfile.LOCAL_SAVE_NAME);
		Hero.Restore();
		Screens.Begin();
		EngineHost.Run(30);
	}

	/// <summary>
	/// A blocker of the hero's level (or the given levels above it) walks up; combat starts once
	/// the hero is in its aggro range.
	/// </summary>
	public static Enemy MeetBlocker(int levelsAbove = 0)
	{
		Enemy enemy = EnemySpawnManager.SpawnEnemyAtPos(Hero.ingameModel.transform.position + new Vector3(0, 0, 6), EnemyData.EnemyType.Blocker, EnemyData.Tribe.Fury, Hero.level + levelsAbove);
		EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Combat, 120);
		return enemy;
	}

	/// <summary>
	/// Stands still until a blocker has beaten the hero, then taps the defeat emblem away, which
	/// goes back to exploring.
	/// </summary>
	public static void LoseToBlocker()
	{
		bool lost = false;
		CombatManager.onLoseCombat += () => lost = true;
		MeetBlocker();
		Assert.True(EngineHost.RunUntil(() => lost, 3000));

		CelebrationDefeatItemModule defeat = null;
		Assert.True(EngineHost.RunUntil(() => (defeat = UnityEngine.Object.FindObjectOfType<CelebrationDefeatItemModule>()) != null, 300));
		EngineHost.Run(60);
		UICamera.SimulateClick(defeat.transform.Find("InputTrap").gameObject);
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 300));
	}

	/// <summary>
	/// A finger on the screen, outside the buttons, moving 300 pixels in the direction.
	/// </summary>
	public static void Swipe(Vector2 direction)
	{
		Explore.Press(Explore.Centre);
		Explore.Move(Explore.Centre + direction * 300);
		Explore.Release();
	}

	/// <summary>
	/// A blow that takes the current enemy's remaining life.
	/// </summary>
	public static void KillCurrentEnemy()
	{
		CombatManager.ApplyHitOnEnemy(new CombatManager.Hit { damage = Mathf.Ceil(CombatManager.currentEnemyLife), strength = CombatManager.Hit.Strength.Normal });
	}

	public static void SwipeAttack()
	{
		Swipe(Vector2.down);
	}

	/// <summary>
	/// Waits for the enemy's next parry window and swipes against its blow, as the parry arc on
	/// screen shows; false when no window opened.
	/// </summary>
	public static bool ParryNextAttack()
	{
		CombatAction combat = CombatAction.GetInstance();
		if (!EngineHost.RunUntil(() => combat.GetParryWindowOpened() && combat._CurOpponent.GetCurrentAttack() != null, 240))
		{
			return false;
		}
		Swipe(Counter(combat._CurOpponent.GetCurrentAttack().GetSwipeToPerfectParry()));
		return true;
	}

	public static Vector2 Counter(GlobalSwipeDirHelper.SwipeDir blow)
	{
		switch (blow)
		{
			case GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT:
				return Vector2.left;
			case GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT:
				return Vector2.right;
			default:
				return Vector2.up;
		}
	}

	/// <summary>
	/// Exceptions that the combat code logs (the engine logs exceptions thrown in frames).
	/// </summary>
	public static List<string> CollectCombatExceptions()
	{
		string[] ours = { "Combat", "Blocker", "HeroController", "Wrath", "Celebration", "HealAfterDeath", "HUDText", "Parry", "AnimEventDispatcher", "Nemesis" };
		List<string> exceptions = new List<string>();
		Application.logMessageReceived += (message, stack, type) =>
		{
			if (type == LogType.Exception && Array.Exists(ours, name => stack.Contains(name)))
			{
				exceptions.Add(message + "\n" + stack);
			}
		};
		return exceptions;
	}

	/// <summary>
	/// The condition, noting on each frame the pooled effects on show (a pool's copies carry the
	/// effect's name).
	/// </summary>
	public static Func<bool> NotingEffects(HashSet<string> shown, Func<bool> condition)
	{
		return () =>
		{
			foreach (PooledParticleSystem effect in UnityEngine.Object.FindObjectsOfType<PooledParticleSystem>())
			{
				shown.Add(effect.name);
			}
			return condition();
		};
	}

	public static UISlider Bar(string path)
	{
		return UIController.instance.GetTopScreen().transform.Find(path).GetComponent<UISlider>();
	}
}
