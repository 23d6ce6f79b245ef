/*
 * Keeps a single instance of this object alive across scene loads. When it first wakes, it adds a
 * child copy of each listed prefab that has no child of the same name yet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GameCoreComponents : SingletonMono<GameCoreComponents> 
{
    public List<GameObject> prefabs;
    private bool _hasInitializedFirst;
    public string initAsLevel = string.Empty;
    public string loadLevel = string.Empty;

    private void Awake() 
	{	
        // A second instance that wakes later destroys itself, so the first one and its children
        // persist.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;

        DontDestroyOnLoad(gameObject);

        // Matching is done by name. For example, if a child named "Audio" already exists, a prefab
        // named "Audio" is not copied again.
        List<string> parentPrefabs = new List<string>(0);
        foreach (Transform parentPrefab in transform)
        {
            parentPrefabs.Add(parentPrefab.name);
        }

        for (int i = 0; i < prefabs.Count; i++)
        {
            if (prefabs[i] != null && !parentPrefabs.Contains(prefabs[i].name))
            {
                GameObject copy = Instantiate(prefabs[i]);
                copy.transform.parent = transform;
                // Instantiate appends "(Clone)" to the name, so the prefab name is restored here
                // to keep the name check above matching.
                copy.name = prefabs[i].name;
            }
        }
	}

    private IEnumerator Start() 
	{
        yield return null;
	}

    private void LoadLevel() 
	{
        if (!string.IsNullOrEmpty(loadLevel))
        {
            SceneLoader.LoadScene(loadLevel, SceneLoadMode.NORMAL);
        }
	}
}
