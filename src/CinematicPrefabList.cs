/*
 * Loads a ScriptableObject from Resources that maps cinematic object names to resource paths, and
 * hands out instances by name. GetPrefab returns the instance already cached for the scene, or
 * loads one asynchronously and delivers it through a callback, or instantiates it synchronously,
 * sets it up and caches it.
 */
using UnityEngine;
using System.Collections.Generic;
using DorteVan;

public class CinematicPrefabList : ScriptableObject
{
	public const string PATH = "Data/cinematicsPkg";
	//////////////////////////////////////////////////////////////////////////////////
	// Package
	//////////////////////////////////////////////////////////////////////////////////
	
	private static CinematicPrefabList _package;
	
	public static CinematicPrefabList package
	{
		get
		{
			// Loaded on first use, and loaded again whenever the cached reference compares equal
			// to null, as it does after Unity unloads the asset.
			if (_package == null) _package = Resources.Load(PATH) as CinematicPrefabList;
			
			return _package;
		}
	}

	[System.Serializable]
	public class Prefab
	{
		public string name = string.Empty;
		public string path = string.Empty;
	}
	
	public List<Prefab> list = new List<Prefab>(0);
	/// <summary>
	/// Holds only the synchronously created instances, keyed by name; it is not serialized and is
	/// emptied by ClearSceneRefs.
	/// </summary>
	[System.NonSerialized] Dictionary<string, GameObject> _sceneObjects = new Dictionary<string, GameObject>(0);

	public void Save()
	{
	}
	
	/// <summary>
	/// Returns null for an empty or unlisted name, for a failed synchronous load, and on the async
	/// path, whose result arrives only through asyncLoad.
	/// </summary>
	public static GameObject GetPrefab(Object loader, string name, System.Action<Object, Object> asyncLoad = null)
	{
		if(!string.IsNullOrEmpty(name))
		{
			package.CheckDictRefs();

			for (int i = 0; i < package.list.Count; ++i)
			{
				if(package.list[i].name == name)
				{
					if(package._sceneObjects.ContainsKey(name))
					{
						return package._sceneObjects[name];
					}
					else if(asyncLoad != null && Cinematics.CutsceneObject.useAsyncLoading)
					{
						Cinematics.GameWrapper.AddAsyncLoading(loader as Cinematics.CutsceneObject);
						// The source prefab is deactivated while it is cloned so the clone starts
						// inactive, then it is reactivated. If loading fails, the callback gets a
						// capsule primitive instead. Neither result is added to _sceneObjects.
						AsyncAsset.Load(loader, package.list[i].path, 
							(innerLoader, value) => {GameObject prefab = value as GameObject; prefab.SetActive(false); asyncLoad(innerLoader, Object.Instantiate(value)); prefab.SetActive(true);  Cinematics.GameWrapper.RemoveAsyncLoading(loader as Cinematics.CutsceneObject); },
							(innerLoader) => { asyncLoad(innerLoader, GameObject.CreatePrimitive(PrimitiveType.Capsule)); Cinematics.GameWrapper.RemoveAsyncLoading(loader as Cinematics.CutsceneObject);});
					}
					else
					{
						GameObject instance = Object.Instantiate(Resources.Load(package.list[i].path)) as GameObject;
						if(instance != null)
						{
							instance.name = name;
	                        instance.tag = "CinematicObject";
	                        instance.SetUpdateOffscreen(true);
	                        instance.SetLayerRecursively(LayerMask.NameToLayer("Default"), LayerMask.NameToLayer("Ignore Raycast"), LayerMask.NameToLayer("ShadowKastor"));

	                        instance.SetActive(true);

	                        Animation animation = instance.GetComponent<Animation>();
							if(animation != null)
							{
								animation.cullingType = AnimationCullingType.AlwaysAnimate;
							}

	                        package._sceneObjects.Add(name, instance);
	                        return instance;
						}
					}
				}
			}
		}
		return null;
	}
	public static void ClearSceneRefs()
	{
		package._sceneObjects.Clear();
	}
	
    void CheckDictRefs()
    {
        if(_sceneObjects.Count == 0)
        {
            return;
        }
        // The keys are copied first because removing entries while enumerating the dictionary
        // would throw. Destroyed GameObjects compare equal to null, so their entries are dropped
        // and GetPrefab builds fresh instances.
        string[] allKeys = new string[_sceneObjects.Count];
        int i = 0;
        foreach(var pair in _sceneObjects)
        {
            allKeys[i] = pair.Key;
            ++i;
        }
        foreach (var key in allKeys)
        {
            if(_sceneObjects.ContainsKey(key) && _sceneObjects[key] == null)
            {
               _sceneObjects.Remove(key);
            }
        }
    }
}
