/*
 * Serializable record describing one loadable scene: asset references, scene and master-scene
 * names, a zone type and lists of resource paths for prefabs, detail objects and load-screen
 * textures. SceneDataUtils maps each ZoneType to a display color.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SceneData 
{
	public Object sceneObject;
	public Object sceneObject_Working;
	public Object masterScene;

	public bool loadEmptyScene;
	public bool canLoadAdditive;
	public bool enabled = true;

	public string sceneName = string.Empty;
	public string sceneName_Working = string.Empty;
	/// <summary>
	/// An empty string means the scene has no master scene; SceneLoader tests Length &gt; 0.
	/// </summary>
	public string MasterSceneName = string.Empty;

	public ZoneType type = ZoneType.MOUNTAIN_ZONE;

	/// <summary>
	/// Resource paths; SceneLoader strips ".prefab" and instantiates each one in InitScene.
	/// </summary>
	public List<string> attachedPrefabs = new List<string>(0);
	/// <summary>
	/// Resource paths instantiated in CLEAN_UP only when detail terrain is HIGH.
	/// </summary>
	public List<string> detailObject = new List<string>(0);
	public List<string> loadScreenTextures = new List<string>(0);
}

public static class SceneDataUtils
{
	/// <summary>
	/// MOUNTAIN_ZONE and any value without a case both get white.
	/// </summary>
	public static Color ZoneTypeToColor(ZoneType type)
	{
		switch (type)
		{
			case ZoneType.MOUNTAIN_ZONE:
				return Color.white;
			case ZoneType.SWAMP:
				return new Color32(58, 140, 87, 255);
			case ZoneType.FOREST:
				return new Color32(185, 213, 109, 255);
			case ZoneType.TUTORIAL:
				return Color.cyan;
			case ZoneType.EMPTY_SCENE:
				return Color.red;
			case ZoneType.DUNGEON:
				return new Color32(140, 100, 58, 255);
			case ZoneType.UNDEFINED_1:
				return new Color32(222, 128, 82, 255);
			case ZoneType.UNDEFINED_2:
				return new Color32(222, 128, 82, 255);
			case ZoneType.INNER_SANCTUM:
				return new Color32(255, 200, 82, 255);
			case ZoneType.OUTER_SANCTUM:
				return new Color32(255, 200, 82, 255);
			default:
				return Color.white;
		}
	}
}
