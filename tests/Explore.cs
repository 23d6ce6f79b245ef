using System;
using Seltalio.data;
using UnityEngine;

/// <summary>
/// Boots the game and continues a saved game past the tutorial in the mountains (Hero.Restore loads
/// the saved zone, then the game explores), and feeds a finger on the world as the engine and NGUI
/// report it.
/// </summary>
public static class Explore
{
	const string MountainZone = "10ff37bb-28f8-4c0e-b4ef-4670b12d033e";
	public const string FurySpawns = "28c639cd-399f-42f5-8946-23a14337076e";

	public static readonly Vector2 Centre = new Vector2(640, 360);

	static readonly string[] Progress =
	{
		"3d8a8641-a690-4df7-9ae6-7001c24da99e", // Materials Titanite
		"e62bd555-e04a-4c75-aa10-15d72acedb65", // Materials Black Iron
		"18322eac-2e50-4e27-a1a8-a92090bafb4f", // Materials Dragon Scale
		"36cceeb7-b199-44d8-88a2-369d71ae8118", // Materials Gold
		"58dd7670-6a59-408f-96ee-36fb28ced65e", // Spawning Chests Global
		"1b8b48b4-bb98-4555-9649-f2ba52c4ed12", // First Chest objective cutscene
		FurySpawns,
		"ea574990-f5d3-49a8-b570-c91a4b777a29", // First Fury Rift cutscene
		"4c26392c-b680-4c7f-ba80-4ddee8c520c1", // Dungeon Random Small
		"1a55b97d-2b41-4a48-aef3-0f51010eb987", // First Lair opens cutscene
		"dc309d81-ba51-41f3-9650-16a0d605f5e7", // Dungeon Intro
	};

	/// <summary>
	/// The game on this device is past the tutorial and was left in the mountains (visited before,
	/// so their first-visit fly-in does not play), with the given features unlocked but not yet seen.
	/// </summary>
	public static void Enter(params string[] unlockedFeatures)
	{
		Continue(unlockedFeatures, false);
	}

	/// <summary>
	/// As Enter, with materials, chests, Fury spawns and dungeons unlocked and their intros seen.
	/// </summary>
	public static void EnterWithProgress()
	{
		Continue(Progress, true);
	}

	// The game is restored behind the title as the start does, and Begin continues it.
	static void Continue(string[] features, bool seen)
	{
		Game.Boot();
		Hero.playerProfile.isTutorialOver = true;
		FeatureUnlockSystem.UnlockFeature(MountainZone);
		FeatureUnlockSystem.UseFeature(MountainZone);
		foreach (string feature in features)
		{
			FeatureUnlockSystem.UnlockFeature(feature);
			if (seen)
			{
				FeatureUnlockSystem.UseFeature(feature);
			}
		}
		Hero.playerProfile.SetHeroPlacement(Vector3.zero, Quaternion.identity, Zone.ZoneId.Mountain1);
		Hero.Restore();
		Screens.Begin();
		EngineHost.Run(10);
	}

	public static Vector2 OnScreen(Vector3 position)
	{
		Vector3 screen = DorteVan.GameCamera.camera.WorldToScreenPoint(position);
		return new Vector2(screen.x, screen.y);
	}

	/// <summary>
	/// Puts the hero beside a spot, facing it, as a waypoint or a start point does.
	/// </summary>
	public static void StandBeside(Vector3 position, float distance)
	{
		Transform hero = Hero.ingameModel.transform;
		Vector3 away = hero.position - position;
		away.y = 0f;
		away = away.sqrMagnitude > 0.01f ? away.normalized : Vector3.back;
		hero.position = position + away * distance;
		hero.forward = -away;
		EngineHost.Run(5);
	}

	/// <summary>
	/// Runs the hero to the spot as a player does: a tap starts the run and drags steer it; a tap
	/// stops it there. Frames in another state than exploring (a cutscene, a fight) only pass.
	/// With a condition, the hero waits at the spot until it holds. False when the frames run out.
	/// </summary>
	public static bool RunTo(Vector3 spot, float within, int maxFrames, Func<bool> until = null)
	{
		Transform hero = Hero.ingameModel.transform;
		for (int frame = 0; frame < maxFrames; frame += 5)
		{
			if (until != null && until())
			{
				return true;
			}
			Vector3 to = spot - hero.position;
			to.y = 0f;
			if (GameController.gameStateManager.currentState == GameState.Explore && PlayerStatus.GetInstance().Status != StatusEnum.Cinematic)
			{
				bool running = PlayerStatus.GetInstance().Status == StatusEnum.Moving;
				Vector3 heading = hero.forward;
				heading.y = 0f;
				float angle = Vector3.Angle(heading, to) * Mathf.Sign(Vector3.Cross(heading, to).y);
				if (to.magnitude < within)
				{
					if (running)
					{
						Tap(Centre);
					}
					if (until == null)
					{
						return true;
					}
				}
				else if (!running)
				{
					Tap(Centre);
				}
				else if (Mathf.Abs(angle) > 6f)
				{
					Press(Centre);
					for (int i = 1; i <= 4; i++)
					{
						Move(Centre + new Vector2(Mathf.Clamp(angle, -60f, 60f) * i, 0));
					}
					Release();
				}
			}
			EngineHost.Run(5);
		}
		return false;
	}

	// A finger put down where no widget is: the engine reports the touch, NGUI passes the press to its fall-through object.
	public static void Press(Vector2 position)
	{
		Input.FeedTouchBegin(0, position);
		UICamera.SimulatePress(null, true);
		EngineHost.Run(1);
	}

	public static void Move(Vector2 position)
	{
		Input.FeedTouchMove(0, position);
		EngineHost.Run(1);
	}

	public static void Release()
	{
		Input.FeedTouchEnd(0);
		EngineHost.Run(1);
		UICamera.SimulatePress(null, false);
		EngineHost.Run(1);
	}

	public static void Tap(Vector2 position)
	{
		Press(position);
		Release();
	}

	public static void Hold(Vector2 position, int frames)
	{
		Press(position);
		for (int i = 1; i < frames; i++)
		{
			Move(position);
		}
		Release();
	}
}
