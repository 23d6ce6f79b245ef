using System;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;

/// <summary>
/// Static entry points gameplay, triggers and cutscenes use to reach the interface (fades, the
/// loading screen, the combat HUD, the compass) without a reference to UIController.
/// </summary>
public static class UIInterface
{
	/// <summary>
	/// Shows the on-screen debug panels (combat tweaks, glow counters).
	/// </summary>
	public static bool debugUI;

	/// <summary>
	/// True while a finger rests on the screen outside any widget, so the game may read it as a
	/// world touch.
	/// </summary>
	public static bool TouchAvailable;

	public static bool DisplayParryInfoText;

	/// <summary>
	/// When loading ends, go back to the screen under the loading screen. Cleared for one load when
	/// the screen below must not come back (a profile reload from the title screen); the flag then
	/// resets.
	/// </summary>
	public static bool goBackOnFinishLoading = true;

	public static event Action onShowCombatUI;
	public static event Action onRefreshCompassPOIs;
	public static event Action<CombatManager.ParryEvaluation> onParryEvaluation;

	#region Fades

	public static void FadeToColor(Color color, float duration, bool blocksInput = true, EventDelegate callbackOnComplete = null)
	{
		UIController.instance.FadeToColor(color, duration, blocksInput, callbackOnComplete);
	}

	/// <summary>
	/// Starts fully covered in the colour and reveals the scene. The curtain fade blocks input as
	/// asked; without the curtain (a flash during play) input always passes through.
	/// </summary>
	public static void FadeFromColor(Color color, float duration, bool blocksInput = true, EventDelegate callbackOnComplete = null, bool curtainCanvas = true)
	{
		UIController.instance.FadeFromColor(color, duration, curtainCanvas && blocksInput, callbackOnComplete);
	}

	public static void FadeFromCurrentColor(Color color, float duration, bool blocksInput = true, EventDelegate callbackOnComplete = null)
	{
		UIController.instance.FadeFromCurrentColor(color, duration, blocksInput, callbackOnComplete);
	}

	#endregion

	#region Loading

	/// <summary>
	/// Puts the loading screen on top of the stack; the payload (a dungeon entrance, or null for a
	/// zone) picks its artwork. A second call while it is up does nothing.
	/// </summary>
	public static void StartLoading(object payload)
	{
		if (UIController.instance.GetTopScreenType() == typeof(LoadingScreen))
		{
			return;
		}

		UIController.instance.PushScreen<LoadingScreen>(payload);
	}

	/// <summary>
	/// Takes the loading screen down: back to the screen below it, or, when that is not wanted,
	/// an empty screen the next game state replaces. Calls with no loading screen on top do
	/// nothing.
	/// </summary>
	public static void EndLoading()
	{
		if (UIController.instance.GetTopScreenType() != typeof(LoadingScreen))
		{
			return;
		}

		if (goBackOnFinishLoading)
		{
			UIController.instance.GoBack(TransitionType.None);
		}

		// The root screen is never popped, so a loading screen alone on the stack is replaced.
		if (UIController.instance.GetTopScreenType() == typeof(LoadingScreen))
		{
			UIController.instance.ClearStackAndPushScreen<EmptyScreen>();
		}

		goBackOnFinishLoading = true;
	}

	#endregion

	#region Gameplay hooks

	/// <summary>
	/// Opens the guide's dialog; the finish action runs when the dialog closes.
	/// </summary>
	public static void DisplayNPCMenu(Action dialogFinishAction = null, Cinematics.CutsceneObject cutsceneObject = null)
	{
		UIController.instance.StartNpcDialog(NpcDialogData.Category.Any, dialogFinishAction, cutsceneObject);
	}

	public static void ShowCombatUI()
	{
		if (onShowCombatUI != null)
		{
			onShowCombatUI();
		}
	}

	public static void RefreshCompassPOIs()
	{
		if (onRefreshCompassPOIs != null)
		{
			onRefreshCompassPOIs();
		}
	}

	public static void TriggerParryEvaluation(CombatManager.ParryEvaluation evaluation)
	{
		if (onParryEvaluation != null)
		{
			onParryEvaluation(evaluation);
		}
	}

	#endregion
}
