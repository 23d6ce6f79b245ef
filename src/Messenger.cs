using System;
using System.Collections.Generic;

/// <summary>
/// Event bus for input and player-state messages. Messenger, Messenger&lt;T&gt; and
/// Messenger&lt;T1, T2&gt; share one listener table keyed by MessageType; an Invoke reaches only the
/// listeners registered with the same argument list, so a listener of another arity is skipped.
/// </summary>
public static class Messenger
{
	public enum MessageType
	{
		TOUCH_BEGIN,
		HOLD_DOWN,
		DELTA_POSITION,
		TOUCH_RELEASED,
		TOUCH_GUI_RELEASED,
		SWIPE,
		ALL_TOUCHES_RELEASED,
		PLAYER_STOP,
		IDLE_AFTER_CLICK,
		RESET_CAMERA,
		SET_PLAYER_STATUS,
		SET_PLAYER_WALKING_MODE
	}

	private static readonly Dictionary<MessageType, List<Delegate>> _listeners = new Dictionary<MessageType, List<Delegate>>();

	public static void AddListener(MessageType messageType, Action handler)
	{
		Add(messageType, handler);
	}

	public static void RemoveListener(MessageType messageType, Action handler)
	{
		Remove(messageType, handler);
	}

	public static void Invoke(MessageType messageType)
	{
		foreach (Action listener in Listeners<Action>(messageType))
		{
			listener();
		}
	}

	internal static void Add(MessageType messageType, Delegate handler)
	{
		if (handler == null)
		{
			return;
		}
		List<Delegate> handlers;
		if (!_listeners.TryGetValue(messageType, out handlers))
		{
			handlers = new List<Delegate>();
			_listeners.Add(messageType, handlers);
		}
		handlers.Add(handler);
	}

	internal static void Remove(MessageType messageType, Delegate handler)
	{
		List<Delegate> handlers;
		if (handler != null && _listeners.TryGetValue(messageType, out handlers))
		{
			handlers.Remove(handler);
		}
	}

	/// <summary>
	/// A snapshot, so a listener may add or remove listeners while the message is delivered.
	/// </summary>
	internal static List<D> Listeners<D>(MessageType messageType) where D : Delegate
	{
		var result = new List<D>();
		List<Delegate> handlers;
		if (_listeners.TryGetValue(messageType, out handlers))
		{
			foreach (Delegate d in handlers)
			{
				D typed = d as D;
				if (typed != null)
				{
					result.Add(typed);
				}
			}
		}
		return result;
	}
}
