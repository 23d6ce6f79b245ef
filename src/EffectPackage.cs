/*
 * Holds the effect catalogue as a ScriptableObject that is loaded from Resources the first time it
 * is read, and looks up entries in its list by physics material name or by effect name.
 * PoolEffects walks the same list. For every entry with a positive pool count, it creates a child
 * GameObject under the given handler's transform, adds a GameObjectPool to it and initialises the
 * pool from the prefab at the entry's path. Every static member goes through the lazily loaded
 * effectPackage property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectPackage : ScriptableObject
{
	public const string EFFECT_LIST_PATH = "Data/FxList";
	
	public List<EffectData> list = new List<EffectData>(0);
	
	/// <summary>
	/// Cached asset, which stays null until effectPackage is first read.
	/// </summary>
	private static EffectPackage _effectPackage;
	
	public static EffectPackage effectPackage
	{
		get
		{
			if (_effectPackage == null)
			{
				// If the asset at this path is missing or is not an EffectPackage, the cast yields
				// null and the next read tries to load it again.
				_effectPackage = Resources.Load(EFFECT_LIST_PATH) as EffectPackage;
			}
			return _effectPackage;
		}
	}
	
	public static EffectData GetByPhysicMaterial(string name)
	{
		// Linear scan that returns the first match, so with duplicate names the earlier entry
		// wins; it returns null when nothing matches.
		for (int i = 0; i < EffectPackage.effectPackage.list.Count; i++)
		{
			if (EffectPackage.effectPackage.list[i].physicsMaterialName == name)
			{
				return EffectPackage.effectPackage.list[i];
			}
		}
		return null;
	}
	
	public static EffectData GetByName(string name)
	{
		for (int i = 0; i < EffectPackage.effectPackage.list.Count; i++)
		{
			if (EffectPackage.effectPackage.list[i].name == name)
			{
				return EffectPackage.effectPackage.list[i];
			}
		}
		return null;
	}
	
	public static void PoolEffects(InGameResources aInGameResourceHandler)
	{
		Transform t = aInGameResourceHandler.transform;
		for (int i = 0; i < EffectPackage.effectPackage.list.Count; i++)
		{
			if (EffectPackage.effectPackage.list[i].poolCount > 0)
			{
				// Each pool object takes its effect's name, so the pools of different effects sit
				// side by side under the handler.
				GameObject go = new GameObject(EffectPackage.effectPackage.list[i].name);
				go.transform.parent = t;
				GameObjectPool poolScript = go.AddComponent<GameObjectPool>();
				
				string path = EffectPackage.effectPackage.list[i].GetPath();
				// An entry with no path still gets a pool object, but Init is never called on it.
				if (!String.IsNullOrEmpty(path))
				{
					// poolCount is cast to int, which drops any fractional part.
					poolScript.Init(EffectPackage.effectPackage.list[i].name, Resources.Load(path) as GameObject, (int)EffectPackage.effectPackage.list[i].poolCount, EffectPackage.effectPackage.list[i].duration);
				}
			}
		}
	}
	
	public static void Save()
	{
	}
}
