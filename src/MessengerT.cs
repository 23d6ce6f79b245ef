/*
 * Sends one-argument messages through the listener table that Messenger shares with its other
 * arities; adding and removing listeners go straight to that table.
 */
using System;

/// <summary>
/// Messages with one argument; see Messenger.
/// </summary>
public static class Messenger<T>
{
	public static void AddListener(Messenger.MessageType messageType, Action<T> handler)
	{
		Messenger.Add(messageType, handler);
	}

	public static void RemoveListener(Messenger.MessageType messageType, Action<T> handler)
	{
		Messenger.Remove(messageType, handler);
	}

	public static void Invoke(Messenger.MessageType messageType, T arg)
	{
		// Listeners run in the order they were added; those registered for this message with a
		// different delegate type are left out.
		foreach (Action<T> listener in Messenger.Listeners<Action<T>>(messageType))
		{
			listener(arg);
		}
	}
}
