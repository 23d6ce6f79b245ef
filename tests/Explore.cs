using Seltalio.data;
using UnityEngine;

/// <summary>
/// Boots the game and enters the world as a restored profile does (Hero.Restore loads the saved zone,
/// then the game explores), and feeds a finger on the world as the engine and NGUI report it.
/// </summary>
public static class Explore
{
	public static void Enter()
	{
		Game.Boot();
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
