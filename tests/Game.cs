using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the console host does it: StartUp on a GameObject and the engine's frames,
/// with the save folder in a new temporary folder.
/// </summary>
public static class Game
{
	public static void Boot()
	{
		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		new GameObject("StartUp").AddComponent<StartUp>();
		EngineHost.Run(30);
	}
}
