/*
 * Builds a dungeon from a layout and theme, then prepares it for rendering: it marks tile roots
 * for distance culling, removes small props on device presets other than HIGH, gives each door a
 * list of the doors it can see and the tiles near them, and static-batches the level while holding
 * some objects out of the batch. GetInstance lazily creates the one loader on its own GameObject.
 * LoadLevel is the public entry: it calls LoadDungeon and then hands the tile controllers to the
 * current dungeon. The built root is kept in randomDungeonGo and must be named RandomDungeon
 * before MakeDoorVisibility runs, because that method finds it by name.
 */
using UnityEngine;
using System.Collections.Generic;
using Seltalio.data;

public class DungeonLoader : MonoBehaviour {
  private const string TILESETS_PATH = "/TileSets/";

  private DungeonLoader() {
  }

  #region Properties and fields

  private static DungeonLoader instance = null;
  private static GameObject GameObjectInstance = null;

  #endregion

  private GameObject randomDungeonGo;

  private static List<GameObject> _tiles = new List<GameObject>();

  /// <summary>
  /// Locks on the type, creates a GameObject named DungeonLoader with this component on the first
  /// call, and returns that same component on later calls.
  /// </summary>
  public static DungeonLoader GetInstance() // singletion
  {
    lock (typeof(DungeonLoader))
    {
      if (instance == null) 
      {
        GameObjectInstance = new GameObject("DungeonLoader");
        instance = GameObjectInstance.AddComponent<DungeonLoader>();
      }

      return instance;
    } 
  }

  public void RestartLevel() {
    // stop tweens
    iTween.Stop();

    // to reset character state
    InputManager inputManager = Singleton<InputManager>.GetInstance;
		inputManager.SetActive(false);
		inputManager.Reset();
		inputManager.SetActive(true);

    iTween.Stop();
  }

  public void LoadLevel(DungeonData.DungeonTheme theme, DorteVan.DungeonStructure dungeonStructure) {
    GameObject dungeonRoot = LoadDungeon(theme, dungeonStructure);

    // The tile list is replaced only when a zone and its current dungeon both exist.
    // GetComponentsInChildren without arguments leaves out inactive tile controllers.
    if(GameController.world.currentZone != null
      && GameController.world.currentZone.currentDungeon != null) {
      GameController.world.currentZone.currentDungeon.dungeonTiles = new List<DungeonTileController>(dungeonRoot.GetComponentsInChildren<DungeonTileController>());
    }
  }

  private GameObject LoadDungeon(DungeonData.DungeonTheme theme, DorteVan.DungeonStructure dungeonStructure) {
    // A null layout falls back to a random one from DungeonData.
    if (dungeonStructure == null) {
      dungeonStructure = DungeonData.GetRandomDungeonStructure();
    }

    // _tiles is passed by reference, so GetTilesWithinRange later scans whatever ConstructLevel
    // leaves in it.
    randomDungeonGo = DungeonFactory.ConstructLevel(dungeonStructure, ref _tiles, theme);

    // MakeDoorVisibility and DungeonBatcher look the root up by this name, so it must be set
    // before DoOccolusionBatching runs.
    randomDungeonGo.name = "RandomDungeon";

    // batcher is indexed by child position. Children skipped by the name test, or that have no
    // Geometry child, keep a null entry.
    Transform[] batcher = new Transform[randomDungeonGo.transform.childCount];
    
    for (int i = 0; i < randomDungeonGo.transform.childCount; i++) 
    {
      if (!randomDungeonGo.transform.GetChild(i).name.Contains("DungeonChests")
        && !randomDungeonGo.transform.GetChild(i).name.Contains("DungeonEnemies") 
        && !randomDungeonGo.transform.GetChild(i).name.Contains("SpawnPoints")) 
      {
        batcher[i] = randomDungeonGo.transform.GetChild(i).FindChild("Geometry");
        if (batcher[i] != null) 
        {
          randomDungeonGo.transform.GetChild(i).gameObject.AddComponent<DistanceCulling>();
          Transform smallStuffRoot = batcher[i].FindChild("SmallStuffRoot");
          // On any preset other than HIGH the small-detail props are destroyed.
          if (smallStuffRoot && MobileDeviceManager.CurrentPresetType != MobileDeviceManager.PresetType.HIGH) 
          {
            Destroy(smallStuffRoot.gameObject);
          }
        }
      }
    }
    DoOccolusionBatching();

    Singleton<DorteVan.Utility.OftenUsedObjectsCache>.GetInstance.Init();

    // LavaWater under the boss tile's Geometry is detached here so the Combine below leaves it
    // out. It is found by name and reattached after batching.
    if (randomDungeonGo.transform.FindChild("Boss_1x1_TestDungeon(Clone)") != null 
      && randomDungeonGo.transform.FindChild("Boss_1x1_TestDungeon(Clone)").FindChild("Geometry").FindChild("LavaWater") != null) 
    {
      randomDungeonGo.transform.FindChild("Boss_1x1_TestDungeon(Clone)").FindChild("Geometry").FindChild("LavaWater").parent = null;
    }

    // batchingKeep holds the parent to restore and batchingKeeper holds the detached object, at
    // the same index.
    List<Transform> batchingKeep = new List<Transform>();
    List<Transform> batchingKeeper = new List<Transform>();
    for (int i = 0; i < randomDungeonGo.transform.childCount; i++) 
    {     
      for (int j = 0; j < randomDungeonGo.transform.GetChild(i).childCount; j++) 
      {
        Transform child = randomDungeonGo.transform.GetChild(i).GetChild(j);
        if (child.name == "NoBatching") 
        {
          batchingKeep.Add(child.parent);
          batchingKeeper.Add(child);
          child.parent = null;
          // Detaching a child lowers childCount and shifts later siblings down one place, so j
          // steps back to check the same index again.
          j--;
        }
        else if (child.name == "FakeCaustics") 
        {
          // FakeCaustics goes back under batcher[i], the tile's Geometry, not under its own
          // parent. This depends on the top-level child order being the same as in the first loop.
          // If the entry is null, the object stays at the scene root.
          batchingKeep.Add(batcher[i]);
          batchingKeeper.Add(child);
          child.parent = null;
          j--;
        }
      }
    }

    // Combines the static meshes under the root. The detached objects are outside that hierarchy
    // during the call, so they are not batched.
    StaticBatchingUtility.Combine(randomDungeonGo);

    // Puts each held-out object back under its recorded parent.
    for (int i = 0; i < batchingKeep.Count; i++) 
    {
      batchingKeeper[i].parent = batchingKeep[i];
    }

    if (GameObject.Find("LavaWater") != null
      && randomDungeonGo.transform.FindChild("Boss_1x1_TestDungeon(Clone)") != null) {
      GameObject.Find("LavaWater").transform.parent 
        = randomDungeonGo.transform.FindChild("Boss_1x1_TestDungeon(Clone)").transform.FindChild("Geometry").transform;
    }

    GameObject portal = GameObject.Find("EntranceExitPortal");
    if(portal != null) {
      // Themes other than Lava and Ruin keep the portal where it was.
      if(theme == DungeonData.DungeonTheme.Lava) {
        portal.transform.position = new Vector3(-1.309f, 1.958f, 14.152f);
      }

      if(theme == DungeonData.DungeonTheme.Ruin) {
        portal.transform.position = new Vector3(0.0f, 1.570f, 21.580f);
      }
    }

    return randomDungeonGo;
  }

  /// <summary>
  /// Door visibility is the only step done here.
  /// </summary>
  void DoOccolusionBatching()
  {
    MakeDoorVisibility();
  }

  /// <summary>
  /// Adds VisibleDoors to each child of Doors. Then, for every ordered pair of doors, it casts a
  /// ray between points 2 units above them. If nothing lies between the two doors, door j and the
  /// tiles within 30 units of it are added to door i's lists. Each door also gets the tiles near
  /// itself, so one tile can appear in a list more than once.
  /// </summary>
  void MakeDoorVisibility() {
    GameObject doors = GameObject.Find("RandomDungeon").transform.FindChild("Doors").gameObject;
    Vector3 yOffset = new Vector3(0.0f, 2.0f, 0.0f);
    
    for (int i = 0; i < doors.transform.childCount; i++) 
    {
      doors.transform.GetChild(i).gameObject.AddComponent<VisibleDoors>(); 
    }

    for (int i = 0; i < doors.transform.childCount; i++) 
    {

      for (int j = 0; j < doors.transform.childCount; j++) 
      {
        // The ray points from door i toward door j, and its length is the distance between them,
        // so only colliders between the two doors can block it.
        Ray ray = new Ray(doors.transform.GetChild(i).position + yOffset, -(doors.transform.GetChild(i).position + yOffset - (doors.transform.GetChild(j).position + yOffset)).normalized);
        // Draws every tested ray in the Scene view. Rays that hit nothing are drawn again in green
        // below.
        Debug.DrawRay(ray.origin, ray.direction * Vector3.Distance(doors.transform.GetChild(i).position + yOffset, doors.transform.GetChild(j).position + yOffset));
        if (!Physics.Raycast(ray, Vector3.Distance(doors.transform.GetChild(i).position + yOffset, doors.transform.GetChild(j).position + yOffset))) 
        {
          Debug.DrawRay(ray.origin, ray.direction * Vector3.Distance(doors.transform.GetChild(i).position + yOffset, doors.transform.GetChild(j).position + yOffset), Color.green);
          doors.transform.GetChild(i).gameObject.GetComponent<VisibleDoors>().Doors.Add(doors.transform.GetChild(j).gameObject);
          doors.transform.GetChild(i).gameObject.GetComponent<VisibleDoors>().Tiles.AddRange(GetTilesWithinRange(doors.transform.GetChild(j).position));
        }
      }

      doors.transform.GetChild(i).gameObject.GetComponent<VisibleDoors>().Tiles.AddRange(GetTilesWithinRange(doors.transform.GetChild(i).position));
    }
  }

  /// <summary>
  /// Returns each entry of _tiles that is less than 30 units from aPos, or null before any dungeon
  /// is built. For example, a tile 29.9 units away is included but one exactly 30 units away is
  /// not.
  /// </summary>
  public List<GameObject> GetTilesWithinRange(Vector3 aPos) {
    if(randomDungeonGo == null) return null;

    List<GameObject> tiles = new List<GameObject>();

    for(int i = 0; i < _tiles.Count; i++) 
    {
      if(Vector3.Distance(aPos, _tiles[i].transform.position) < 30.0f) 
      {
        tiles.Add(_tiles[i].gameObject);
      }
    }

    return tiles;
  }
}
