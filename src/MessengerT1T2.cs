/*
 * Sends two-argument messages through Messenger's shared listener table; a listener is called only
 * when it was registered as an action that takes both arguments.
 */
using System;

/// <summary>
/// Messages with two arguments; see Messenger.
/// </summary>
public static class Messenger<T1, T2>
{
	public static void AddListener(Messenger.MessageType messageType, Action<T1, T2> handler)
	{
		Messenger.Add(messageType, handler);
	}

	public static void RemoveListener(Messenger.MessageType messageType, Action<T1, T2> handler)
	{
		Messenger.Remove(messageType, handler);
	}

	public static void Invoke(Messenger.MessageType messageType, T1 arg1, T2 arg2)
	{
		// Null arguments are passed on to each listener as given.
		foreach (Action<T1, T2> listener in Messenger.Listeners<Action<T1, T2>>(messageType))
		{
			listener(arg1, arg2);
		}
	}
}
