/*
 * Lazily created singleton, guarded by a type lock. Spawn instantiates the crystal loot prefab
 * from Resources at the given transform's position and rotation, then attaches DestroyAfterTime
 * with a lifetime of 60 and isChest false.
 */
using UnityEngine;
using DorteVan;

public class LootSpawn
{
    static LootSpawn instance;

    LootSpawn() { }

    public static LootSpawn GetInstance()
    {
        lock (typeof(LootSpawn))
        {
            if(instance == null)
            {
                instance = new LootSpawn();
            }

            return instance;
        }
    }

    public void Spawn(Transform spawnTransform)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("DorteVan/Prefabs/Chest/CrystalLootPrefab"));
        go.transform.position = spawnTransform.position;
        go.transform.rotation = spawnTransform.rotation;
        DestroyAfterTime script = go.AddComponent<DestroyAfterTime>();
        script.lifetime = 60;
        script.isChest = false;
    }
}
