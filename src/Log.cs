using UnityEngine;

/// <summary>
/// The game's log front: errors go to the engine log as errors.
/// </summary>
public static class Log
{
	public static void Error(string message)
	{
		UnityEngine.Debug.LogError(message);
	}

	public static void Error(string message, Object context)
	{
		UnityEngine.Debug.LogError(message, context);
	}
}
