using System.Collections.Generic;
using Seltalio.data;
using UnityEngine;

/// <summary>
/// Shared steps of the screen tests: a booted game taken past the tutorial into exploring, and the
/// errors the game logs meanwhile.
/// </summary>
public static class Screens
{
	/// <summary>
	/// Boots, marks the tutorial done, unlocks the given features and restores the hero in place,
	/// whose finish enters the Explore state (which pushes the explore screen).
	/// </summary>
	public static void BootIntoExplore(params string[] features)
	{
		Game.Boot();
		Hero.playerProfile.isTutorialOver = true;
		foreach (string feature in features)
		{
			FeatureUnlockSystem.UnlockFeature(feature);
		}
		Hero.Restore(false, () => GameController.gameStateManager.TryExplore());
		EngineHost.Run(40);
	}

	/// <summary>
	/// Exceptions (and errors) logged from now on whose text or stack names one of the given parts.
	/// </summary>
	public static List<string> ErrorsFrom(params string[] parts)
	{
		List<string> errors = new List<string>();
		Application.logMessageReceived += (condition, stack, type) =>
		{
			if (type == LogType.Log || type == LogType.Warning)
			{
				return;
			}
			foreach (string part in parts)
			{
				if (condition.Contains(part) || stack.Contains(part))
				{
					errors.Add(condition + "\n" + stack);
					return;
				}
			}
		};
		return errors;
	}
}
