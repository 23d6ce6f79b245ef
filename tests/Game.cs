using System;
using System.IO;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game is booted once per test run, as the console host does it: StartUp on a GameObject and
/// the engine's frames. What the boot reached is kept, so later tests may move the game on.
/// </summary>
public static class Game
{
	public static GameState stateAfterBoot;
	public static Type screenAfterBoot;

	private static bool _booted;

	public static void Boot()
	{
		if (_booted)
		{
			return;
		}
		_booted = true;

		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		new GameObject("StartUp").AddComponent<StartUp>();
		EngineHost.Run(30);

		stateAfterBoot = GameController.gameStateManager.currentState;
		screenAfterBoot = UIController.instance.GetTopScreenType();
	}
}
