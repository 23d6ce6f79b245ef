using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loaded assets kept by group ("Effects", "Animations", ...) so each is loaded once. Objects can
/// also be put in beforehand (the "preloader" group holds prefabs by name): Load finds such an
/// object by the last part of the path before it goes to Resources.
/// </summary>
public static class ResourcePool
{
	private static readonly Dictionary<string, Dictionary<string, Object>> _groups = new Dictionary<string, Dictionary<string, Object>>();

	public static void AddObject(string name, Object obj, string group)
	{
		if (obj == null)
		{
			return;
		}
		Group(group)[name] = obj;
	}

	/// <summary>
	/// Null when there is no asset at the path.
	/// </summary>
	public static Object Load(string group, string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return null;
		}
		Dictionary<string, Object> assets = Group(group);
		Object asset;
		if (assets.TryGetValue(path, out asset) && asset != null)
		{
			return asset;
		}

		string name = path.Substring(path.LastIndexOf('/') + 1);
		foreach (Dictionary<string, Object> other in _groups.Values)
		{
			if (other.TryGetValue(name, out asset) && asset != null)
			{
				return asset;
			}
		}

		asset = Resources.Load(path);
		if (asset != null)
		{
			assets[path] = asset;
		}
		return asset;
	}

	/// <summary>
	/// Forgets the asset in the group and frees it (assets only: a prefab is just forgotten).
	/// </summary>
	public static void Unload(string group, Object obj)
	{
		if (obj == null)
		{
			return;
		}
		Dictionary<string, Object> assets = Group(group);
		var keys = new List<string>();
		foreach (KeyValuePair<string, Object> pair in assets)
		{
			if (pair.Value == obj)
			{
				keys.Add(pair.Key);
			}
		}
		foreach (string key in keys)
		{
			assets.Remove(key);
		}
		if (!(obj is GameObject) && !(obj is Component))
		{
			Resources.UnloadAsset(obj);
		}
	}

	private static Dictionary<string, Object> Group(string group)
	{
		Dictionary<string, Object> assets;
		if (!_groups.TryGetValue(group ?? string.Empty, out assets))
		{
			assets = new Dictionary<string, Object>();
			_groups[group ?? string.Empty] = assets;
		}
		return assets;
	}
}
