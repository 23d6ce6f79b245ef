/*
 * Starts a dungeon straight from a test scene, bypassing the normal world flow. Awake keeps this
 * object across scene loads and removes any "RandomDungeon" object. Start initializes the game
 * controller, builds a placeholder zone with three regions, creates a dungeon from the
 * inspector-selected structure, size, tribe, theme and corruption flag, and enters it. LoadDungeon
 * then loads the theme's scene asynchronously and, once it is done, fills the level, sets the
 * exploration hero and loads combat points.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DorteVan;
using Seltalio.data;
using System.Collections;
using System.Collections.Generic;
using static Seltalio.data.DungeonData;

public class BridgeToDungeonLiveTest : MonoBehaviour {

	void Awake () {
		// Make sure that our scene spanning game object remains in all scenes
		DontDestroyOnLoad(gameObject);

		// "Collide" with the other object to destroy it
		if (GameObject.Find("RandomDungeon") != null) {
			Destroy(GameObject.Find("RandomDungeon"));
		}
	}		

	/// <summary>
	/// Start reads these hidden serialized fields and builds a dungeon only when a structure is
	/// assigned.
	/// </summary>
	[HideInInspector][SerializeField]
	public DungeonStructure selecteDungeonStructure;
	[HideInInspector][SerializeField]
	public DungeonTheme dungeonTheme;
    [HideInInspector, SerializeField]
    public DungeonSize dungeonSize;
    [HideInInspector, SerializeField]
    public EnemyData.Tribe tribe;
    [SerializeField, HideInInspector]
    public int selectedDungeonIndex;
    [HideInInspector, SerializeField]
    public bool setCorrupted;

    [SerializeField]
    public List<Texture2D> dungeonLavaLightMaps = new List<Texture2D>();
    [SerializeField]
    public List<Texture2D> dungeonRuinLightMaps = new List<Texture2D>();

	void Start () {
		Dungeon dungeon = null;

		GameController.Initialize();

		string nextLevel = dungeonTheme == Seltalio.data.DungeonData.DungeonTheme.Lava ? "Lava/" : "Ruin/" + dungeonSize;

		// Hack to ensure that we have a world in the level
		GameController.world.currentZone = new Zone(Zone.ZoneId.None, nextLevel) { regions = new List<Region>() { 
			new Region("Fury Region", Color.red, EnemyData.Tribe.Fury, EnemyData.Difficulty.Easy, Zone.RegionId.Mountain1Stonegate, true, true),
			new Region("Skulk Region", Color.green, EnemyData.Tribe.Skulk, EnemyData.Difficulty.Normal, Zone.RegionId.Mountain1GreyTarn, true, true),
			new Region("Reaver Region", Color.blue, EnemyData.Tribe.Reaver, EnemyData.Difficulty.Hard, Zone.RegionId.Mountain1TheGorge, true, true)
		}};


		if (selecteDungeonStructure != null) {
            dungeon = new Dungeon(selecteDungeonStructure.dungeonName, string.Empty, tribe, dungeonSize, dungeonTheme, null);
			// The structure's size is overwritten with the chosen size, so the loader in
			// LoadDungeon sees the same size as the dungeon.
			selecteDungeonStructure.dungeonSize = dungeonSize;
        }


        if (dungeon != null) {
            dungeon.isCorrupted = setCorrupted;
        }
		
		// Dungeon manually set after hack above
		GameController.world.currentZone.currentDungeon = dungeon;
		GameController.world.currentZone.EnterDungeon(null);

		// Spell out loading to control load order
		UIController.instance.StartCoroutine(LoadDungeon());
	}

	IEnumerator LoadDungeon () {
		// The scene name is "Dungeon" plus the theme's enum name, so theme Lava loads
		// "DungeonLava".
		AsyncOperation loader = SceneManager.LoadSceneAsync("Dungeon" + dungeonTheme);
		while (!loader.isDone) {
			yield return null;
		}
		// Runs only after the load finishes, so the level is built in the newly loaded scene.
		DungeonLoader.GetInstance().LoadLevel(dungeonTheme, selecteDungeonStructure);
		Hero.SetExplorationHero();
		GameHandler.GetInstance.StopLoadingNextFrame = 48;
		GameController.world.currentZone.currentDungeon.enemySpawnManager.LoadCombatPointsForDungeon();
	}
}
