// The console host: does the engine's part only. It puts the game's StartUp on a GameObject, runs
// the stand-in engine's frames and prints what the game reached; Debug.Log lines go to the console.
using System;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;

		new GameObject("StartUp").AddComponent<StartUp>();
		EngineHost.Run(frames);

		Console.WriteLine("frames run: " + frames);
		Console.WriteLine("booted: " + GameController.initialized);
		Console.WriteLine("state: " + GameController.gameStateManager.currentState);
		Console.WriteLine("screen: " + UIController.instance.GetTopScreenType());
		Console.WriteLine("hero level: " + Hero.level);
		Console.WriteLine("profile: " + Hero.playerProfile.GetSaveDataFullPath());
		return 0;
	}
}
