using System.Collections.Generic;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

/// <summary>
/// Shared steps of the screen tests: a booted game taken past the tutorial into exploring, and the
/// errors the game logs meanwhile.
/// </summary>
public static class Screens
{
	/// <summary>
	/// Boots (the start restores the saved game and loads its zone), marks the tutorial done,
	/// unlocks the given features and starts play as the title's Begin does, which enters the
	/// Explore state and its screen.
	/// </summary>
	public static void BootIntoExplore(params string[] features)
	{
		Game.Boot();
		Assert.True(EngineHost.RunUntil(() => GameController.world.currentZone.zoneId != Zone.ZoneId.None, 300));
		Hero.playerProfile.isTutorialOver = true;
		foreach (string feature in features)
		{
			FeatureUnlockSystem.UnlockFeature(feature);
		}
		GameInterface.StartGame();
		EngineHost.Run(40);
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
	}

	/// <summary>
	/// The booted game's save is past the tutorial, with the given features unlocked and seen, and
	/// was left in that zone; it is restored and continued from the title as the start does.
	/// </summary>
	public static void ContinueIn(Zone.ZoneId zone, params string[] features)
	{
		Hero.playerProfile.isTutorialOver = true;
		foreach (string feature in features)
		{
			FeatureUnlockSystem.UnlockFeature(feature);
			FeatureUnlockSystem.UseFeature(feature);
		}
		Hero.playerProfile.SetHeroPlacement(Vector3.zero, Quaternion.identity, zone);
		Hero.Restore();
		Begin();
		EngineHost.Run(10);
	}

	/// <summary>
	/// The title's button of that name, once the splash has cross-faded into it (taps during the
	/// cross-fade are ignored).
	/// </summary>
	public static GameObject TitleButton(string name)
	{
		Assert.True(EngineHost.RunUntil(() => GameObject.Find(name) != null, 120));
		EngineHost.Run(40);
		return GameObject.Find(name);
	}

	/// <summary>
	/// Taps Begin on the title, which continues or starts the game into exploring.
	/// </summary>
	public static void Begin()
	{
		UICamera.SimulateClick(TitleButton("BeginButton"));
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 300));
	}

	public static string MessageText()
	{
		UIPopupI popup = UIController.instance.GetTopmostPopup();
		Assert.IsType<MessagePopup>(popup);
		return popup.transform.Find("_message").GetComponent<UILabel>().text;
	}

	public static void AcceptMessage()
	{
		UIPopupI popup = UIController.instance.GetTopmostPopup();
		Assert.IsType<MessagePopup>(popup);
		UICamera.SimulateClick(popup.transform.Find("_acceptButton").gameObject);
		EngineHost.Run(2);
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

	/// <summary>
	/// The paths the engine fills with a blank placeholder carrying the game's own component from
	/// now on: a view or other part that the program loads without its prefab.
	/// </summary>
	public static List<string> Placeholders()
	{
		List<string> paths = new List<string>();
		Application.logMessageReceived += (condition, stack, type) =>
		{
			if (type == LogType.Warning && condition.Contains("blank placeholder stands in"))
			{
				paths.Add(condition);
			}
		};
		return paths;
	}
}
