using Seltalio.data;
using UnityEngine;

/// <summary>
/// Boots the game and continues a saved game past the tutorial in the mountains (Hero.Restore loads
/// the saved zone, then the game explores), and feeds a finger on the world as the engine and NGUI
/// report it.
/// </summary>
public static class Explore
{
	public const string MountainZone = "10ff37bb-28f8-4c0e-b4ef-4670b12d033e";
	public const string FurySpawns = "28c639cd-399f-42f5-8946-23a14337076e";

	public static readonly Vector2 Centre = new Vector2(640, 360);

	public static void Enter(params string[] unlockedFeatures)
	{
		Game.Boot();
		Hero.playerProfile.isTutorialOver = true;
		// The mountains were entered before, so their first-visit fly-in does not play.
		FeatureUnlockSystem.UnlockFeature(MountainZone);
		FeatureUnlockSystem.UseFeature(MountainZone);
		foreach (string feature in unlockedFeatures)
		{
			FeatureUnlockSystem.UnlockFeature(feature);
		}
		Hero.playerProfile.SetHeroPlacement(Vector3.zero, Quaternion.identity, Zone.ZoneId.Mountain1);
		Hero.Restore(true, () => GameController.gameStateManager.TryExplore());
		EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 600);
		EngineHost.Run(10);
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
}
