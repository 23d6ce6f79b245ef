/*
 * ScriptableObject holding the registered SceneData entries. It is loaded lazily from Resources
 * and cached in a static field. GetScene does a linear search by exact, case-sensitive sceneName
 * and returns the first match or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneLoaderData : ScriptableObject 
{
    public const string PATH = "Data/sceneLoaderData";

    public List<SceneData> SceneDatas = new List<SceneData>(0);

    private static SceneLoaderData _package;

    public static SceneLoaderData package
    {
        get
        {
            if (_package == null)
            {
                // If the asset is missing, _package stays null and the load is retried on every
                // access.
                _package = Resources.Load(PATH) as SceneLoaderData;
            }

            return _package;
        }
    }

    public static void Save()
	{
    }

    public void ReloadPackage(bool reimport = false)
    {
        _package = null;
        // Discards the cache and reloads at once; reimport is ignored.
        _package = Resources.Load(PATH) as SceneLoaderData;
    }

    public SceneData GetScene(string name)
    {
        for (int i = 0; i < SceneDatas.Count; i++)
        {
			if (SceneDatas[i].sceneName.Equals(name))
            {
				return SceneDatas[i];
            }
        }

        return null;
    }
}
