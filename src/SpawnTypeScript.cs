/*
 * Configures a spawn point: the kind of thing it spawns and, for list-based spawns, a weighted
 * random choice of prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnTypeScript : MonoBehaviour {

  public bool ForceSpawn = false;

	public GameObject ObjectToSpawn = null;

	public SpawnPointType Type;

  public int LevelMultiplier = 0;

  public List<GameObject> ObjectToSpawnList = new List<GameObject>();

  public List<int> ObjectToSpawnListProcent = new List<int>(); 

  public string EnemyInfoHelperString = string.Empty;
	
	// Use this for initialization
	void Start () {
    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  public enum SpawnPointType 
  {
    ENEMY,
    CHEST,
    DESTROYABLE,
    BOSS,
    MULTIPLE_ENEMY
  }

  /// <summary>
  /// Draws a number from 0 to 99 and walks the running percentage totals. With [30, 70], a draw of
  /// 45 fails 45 &lt;= 30, then passes 45 &lt;= 100 and returns the second entry. If no entry
  /// matches, it logs an error and returns null.
  /// </summary>
  public GameObject GetRandomEnemyFromList()
  {
    int randomValue = Random.Range(0, 100);

    int valueCounter = 0;
    for (int i = 0; i < ObjectToSpawnListProcent.Count; i++)
    {
      if (randomValue <= ObjectToSpawnListProcent[i] + valueCounter)
      {
        return ObjectToSpawnList[i];
      }
      valueCounter += ObjectToSpawnListProcent[i];
    }
    Log.Error("Spawn List Procentage Values invalid", null);
    return null;
  }
}
