using UnityEngine;

/// <summary>
/// The game's log front: errors go to the engine log as errors, Debug lines as plain messages.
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

	public static void Debug(string message)
	{
		UnityEngine.Debug.Log(message);
	}
}
