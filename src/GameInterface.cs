using System;
using Seltalio.data;
using UnityEngine;

/// <summary>
/// Static meeting point between the gameplay scripts (hero, combat, triggers, cutscenes) and the
/// game systems and UI. Callers fire the facade's methods; CombatManager, the tutorial and the
/// screens subscribe to its events, so neither side holds a reference to the other.
/// </summary>
public static class GameInterface
{
	#region Debug switches

	public static bool debugHeroCantDie;
	public static bool debugEnemyCantDie;

	#endregion

	#region Rift and nemesis state

	/// <summary>
	/// The rift whose fight is running, or null. While set, combat ends hand control to the rift
	/// instead of returning to exploration.
	/// </summary>
	public static RiftController ActiveRift;

	public static GameObject CurrentNemesisGO;

	/// <summary>
	/// Nemesis life at the moment the rift opened, so the nemesis inside the rift continues from it.
	/// </summary>
	public static float NemesisHealthWhenRiftActive;

	public static bool CompletetRiftInNemesisCombat;

	/// <summary>
	/// Cleared once the nemesis has opened its rift, so one fight opens at most one rift; combat and
	/// rift endings set it again.
	/// </summary>
	public static bool isAllowedToActivateRift = true;

	#endregion

	#region Cutscene hooks

	public static Action CutsceneDialogueBegin;
	public static Action CutsceneDialogueAdvance;
	public static Action CutsceneDialogueEnd;
	public static Action CutsceneEnd;

	#endregion

	/// <summary>
	/// Set by the tutorial enemy for the last tutorial phase and invoked by the hero controller when
	/// the hero takes a hit.
	/// </summary>
	public static Action onHeroGetHitInTutorialEndPhase;

	#region Events

	/// <summary>
	/// Raised when play starts from the title screen (or after a profile reload), before the game
	/// enters the explore state.
	/// </summary>
	public static event Action onStartGame;

	/// <summary>
	/// Raised with the new pause state whenever it changes.
	/// </summary>
	public static event Action<bool> onGamePause;

	/// <summary>
	/// Asked for the hit a hero swipe deals; the subscriber (CombatManager) returns null once the
	/// enemy is dead.
	/// </summary>
	public static event Func<CombatManager.Hit> onEnemyReceiveSwipe;

	public static event Action<CombatManager.Hit> onPlayerReceiveHit;
	public static event Action onPlayerDrinkPotion;
	public static event Action<bool, CombatManager.Parry> onPlayerParry;
	public static event Action playerHealed;

	#endregion

	#region Game flow

	/// <summary>
	/// Starts play: listeners set up the tutorial and the scene, then the game switches to
	/// exploring, which brings up the explore screen.
	/// </summary>
	public static void StartGame()
	{
		if (onStartGame != null)
		{
			onStartGame();
		}

		GameController.gameStateManager.TryExplore();
	}

	/// <summary>
	/// Used after a lost fight: the hero gets the respawn health and is placed back at the last
	/// respawn point (or the nearest waypoint). He keeps the combat status until the defeat closes
	/// and the game explores again (CombatScreen), so a demon beside the respawn point does not
	/// start a fight that the still-running combat state refuses.
	/// </summary>
	public static void RestartGameFromCheckpoint()
	{
		Hero.RestoreHealthAfterDeath();
		Hero.RespawnPlayer();

		LiMov2 move = GetHeroMovement();
		if (move != null)
		{
			move.OnHeroRespawn();
		}
	}

	/// <summary>
	/// Pauses game time while the scene keeps being drawn (the combat pause screen shows the fight
	/// behind it).
	/// </summary>
	public static void SetPauseWithRender(bool pause)
	{
		SetPause(pause);
	}

	/// <summary>
	/// Pauses game time and also stops the game camera from drawing the world, as menus cover it.
	/// </summary>
	public static void SetPauseStopRender(bool pause)
	{
		SetPause(pause);

		Camera gameCamera = DorteVan.GameCamera.camera;
		if (gameCamera != null)
		{
			gameCamera.enabled = !pause;
		}
	}

	private static void SetPause(bool pause)
	{
		TimeHandler timeHandler = TimeHandler.GetInstance();
		if (timeHandler.isPause == pause)
		{
			return;
		}

		timeHandler.isPause = pause;

		if (onGamePause != null)
		{
			onGamePause(pause);
		}
	}

	public static void EnterCinematicMode()
	{
		StopHero();
		PlayerStatus.GetInstance().SetStatus(StatusEnum.Cinematic);
		GameController.gameStateManager.TryCinematic();
	}

	public static void ExitCinematicMode()
	{
		PlayerStatus.GetInstance().SetStatus(StatusEnum.Idle);
		GameController.gameStateManager.TryExplore(true);
	}

	/// <summary>
	/// Reloads the scene the trigger stands in, through the empty scene.
	/// </summary>
	public static void LoadTriggerScene()
	{
		if (SceneLoader.instance == null || SceneLoader.currentScene == null)
		{
			return;
		}

		SceneLoader.LoadScene(SceneLoader.currentScene.sceneName, SceneLoadMode.LOAD_EMPTY_FIRST);
	}

	public static void EnableSounds(bool enable)
	{
		SoundManager.GetInstance.SetActive(enable);
	}

	#endregion

	#region Hero

	/// <summary>
	/// Cancels any run towards a tapped object and brings a moving hero to a standstill. A hero in
	/// combat or in a cutscene keeps its state.
	/// </summary>
	public static void StopHero()
	{
		LiMov2 move = GetHeroMovement();
		if (move != null)
		{
			move.RunningToObject = null;
			move.ResetTargetForward();
		}

		PlayerStatus status = PlayerStatus.GetInstance();
		if (status.Status == StatusEnum.Moving)
		{
			status.CurrentSpeed = 0f;
			status.SetStatus(StatusEnum.Idle);
		}
	}

	/// <summary>
	/// Turns the hero on the ground plane towards the object.
	/// </summary>
	public static void HeroFaceObject(GameObject target)
	{
		if (target == null || Hero.ingameModel == null)
		{
			return;
		}

		Vector3 direction = target.transform.position - Hero.ingameModel.transform.position;
		direction.y = 0f;
		if (Vector3.SqrMagnitude(direction) < 0.0001f)
		{
			return;
		}

		LiMov2 move = GetHeroMovement();
		if (move != null)
		{
			move.SetForward(direction.normalized);
		}
		else
		{
			Hero.ingameModel.transform.forward = direction.normalized;
		}
	}

	public static void PlayOpenChestAnimation(GameObject chest)
	{
		StopHero();
		HeroFaceObject(chest);
		CrossFadeHeroAnimation("openChest");
	}

	/// <summary>
	/// The strike while running: the hero keeps its run target (the urn), which LiMov2 closes in on
	/// during the animation and ShatterTargetUrn, an event of the strike's animation node, breaks.
	/// </summary>
	public static void PlayDestroyUrnAnimation()
	{
		BaseAction.PlayAnim(Hero.ingameModel, BaseAction.ActionType.DestroyUrn);
	}

	public static void PlayDestroyUrnAnimationStandingStill()
	{
		PlayerStatus status = PlayerStatus.GetInstance();
		status.CurrentSpeed = 0f;
		if (status.Status == StatusEnum.Moving)
		{
			status.SetStatus(StatusEnum.Idle);
		}

		BaseAction.PlayAnim(Hero.ingameModel, BaseAction.ActionType.DestroyUrnStill);
	}

	/// <summary>
	/// Called from the strike's animation event: breaks the destructible the hero was running to.
	/// </summary>
	public static void ShatterTargetUrn()
	{
		LiMov2 move = GetHeroMovement();
		if (move == null || move.RunningToObject == null)
		{
			return;
		}

		GameObject target = move.RunningToObject;
		move.RunningToObject = null;

		DestructibleController destructible = target.GetComponentInParent<DestructibleController>();
		if (destructible == null)
		{
			destructible = target.GetComponentInChildren<DestructibleController>();
		}

		if (destructible != null && !destructible.destructed)
		{
			destructible.TriggerSound();
			destructible.Destruct();
		}
	}

	public static void PlayerHealed()
	{
		if (playerHealed != null)
		{
			playerHealed();
		}
	}

	private static LiMov2 GetHeroMovement()
	{
		return Hero.ingameModel != null ? Hero.ingameModel.GetComponent<LiMov2>() : null;
	}

	private static void CrossFadeHeroAnimation(string animationName)
	{
		LiMov2 move = GetHeroMovement();
		if (move != null && move.lzAnim != null)
		{
			move.lzAnim.CrossFade(animationName);
		}
	}

	#endregion

	#region Combat

	/// <summary>
	/// The hit the next hero swipe deals, or null when no enemy can take it.
	/// </summary>
	public static CombatManager.Hit CalculateHit()
	{
		return onEnemyReceiveSwipe != null ? onEnemyReceiveSwipe() : null;
	}

	/// <summary>
	/// The hero's swipe connected: the prepared hit is applied to the enemy.
	/// </summary>
	public static void EnemyIsHit(CombatManager.Hit hit)
	{
		if (hit != null)
		{
			CombatManager.ApplyHitOnEnemy(hit);
		}
	}

	/// <summary>
	/// An enemy blow reached the hero; the damage is worked out by the subscriber from the enemy.
	/// </summary>
	public static void PlayerIsHit(CombatManager.Hit.Type hitType, GlobalSwipeDirHelper.SwipeDir swipeDirection)
	{
		CombatManager.Hit hit = new CombatManager.Hit();
		hit.type = hitType;
		hit.SetDirection(swipeDirection);

		if (onPlayerReceiveHit != null)
		{
			onPlayerReceiveHit(hit);
		}
	}

	public static void Parry(bool perfect, CombatManager.Parry parry)
	{
		if (onPlayerParry != null)
		{
			onPlayerParry(perfect, parry);
		}
	}

	public static void DrinkPotion()
	{
		if (onPlayerDrinkPotion != null)
		{
			onPlayerDrinkPotion();
		}
	}

	#endregion
}
