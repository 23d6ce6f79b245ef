using System;
using System.Collections.Generic;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;

/// <summary>
/// Steps shared by the quest tests: the player's taps through loot celebrations, and the exceptions
/// the game logs.
/// </summary>
public static class Story
{
	/// <summary>
	/// Runs frames until the condition holds, tapping each loot item the celebration shows.
	/// </summary>
	public static bool TapThroughLoot(Func<bool> condition, int maxFrames = 1200)
	{
		return EngineHost.RunUntil(() =>
		{
			foreach (CelebrationItemModule module in UnityEngine.Object.FindObjectsOfType<CelebrationItemModule>())
			{
				Transform trap = module.transform.Find("InputTrap");
				if (trap != null)
				{
					UICamera.SimulateClick(trap.gameObject);
				}
			}
			return condition();
		}, maxFrames);
	}

	/// <summary>
	/// Exceptions thrown in frames and coroutines are logged by the engine, not passed to the test.
	/// </summary>
	public static int Materials()
	{
		return Hero.inventory.titanite + Hero.inventory.blackIron + Hero.inventory.dragonScales + Hero.inventory.hardCurrency;
	}

	/// <summary>
	/// The line an NPC speaks in the dialog screen.
	/// </summary>
	public static UILabel DialogLabel()
	{
		return UnityEngine.Object.FindObjectOfType<NpcDialogScreen>().transform.Find("Background/DialogLabel").GetComponent<UILabel>();
	}

	public static List<string> CollectExceptions()
	{
		var exceptions = new List<string>();
		Application.logMessageReceived += (message, stack, type) =>
		{
			if (type == LogType.Exception)
			{
				exceptions.Add(message);
			}
		};
		return exceptions;
	}
}
