using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the actions (BaseAction components) of a given type on a GameObject. Lookups are kept
/// per object and type when every action found allows caching.
/// </summary>
public class ActionController
{
	private static ActionController _instance;

	private readonly Dictionary<GameObject, Dictionary<BaseAction.ActionType, LinkedList<BaseAction>>> _cache =
		new Dictionary<GameObject, Dictionary<BaseAction.ActionType, LinkedList<BaseAction>>>();

	public static ActionController GetInstance()
	{
		if (_instance == null)
		{
			_instance = new ActionController();
		}
		return _instance;
	}

	/// <summary>
	/// The actions in component order; empty (never null) when the object has none of the type.
	/// </summary>
	public LinkedList<BaseAction> GetActionsByType(GameObject go, BaseAction.ActionType actionType)
	{
		if (go == null)
		{
			return new LinkedList<BaseAction>();
		}

		Dictionary<BaseAction.ActionType, LinkedList<BaseAction>> byType;
		LinkedList<BaseAction> actions;
		if (_cache.TryGetValue(go, out byType) && byType.TryGetValue(actionType, out actions) && AllAlive(actions))
		{
			return actions;
		}

		actions = new LinkedList<BaseAction>();
		bool cachingAllowed = true;
		foreach (BaseAction action in go.GetComponents<BaseAction>())
		{
			if (action.GetActionType() == actionType)
			{
				actions.AddLast(action);
				cachingAllowed &= action.CachingAllowed();
			}
		}

		RemoveDestroyedObjects();
		if (cachingAllowed)
		{
			if (!_cache.TryGetValue(go, out byType))
			{
				byType = new Dictionary<BaseAction.ActionType, LinkedList<BaseAction>>();
				_cache[go] = byType;
			}
			byType[actionType] = actions;
		}
		return actions;
	}

	private static bool AllAlive(LinkedList<BaseAction> actions)
	{
		foreach (BaseAction action in actions)
		{
			if (action == null)
			{
				return false;
			}
		}
		return true;
	}

	private void RemoveDestroyedObjects()
	{
		List<GameObject> destroyed = null;
		foreach (GameObject key in _cache.Keys)
		{
			if (key == null)
			{
				if (destroyed == null)
				{
					destroyed = new List<GameObject>();
				}
				destroyed.Add(key);
			}
		}
		if (destroyed != null)
		{
			foreach (GameObject key in destroyed)
			{
				_cache.Remove(key);
			}
		}
	}
}
