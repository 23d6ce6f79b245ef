/*
 * Each frame, deactivates every child of the destructible spawn root that is more than 70 units
 * from the hero and reactivates those within 70, looking up the root again each frame until it
 * exists.
 */
using UnityEngine;
using ZoneSystem.Spawn;

public class DestructibleDistanceCulling : MonoBehaviour
{
    Transform root;

    // Use this for initialization
    void Start()
    {     
    }
    
    // Update is called once per frame
    void Update()
    {
        if(root == null)
            root = ZoneSystem.Spawn.DestructibleSpawnManager.destructibleSpawnRoot;
        if(root == null)
            return;

        for (int i = 0; i < root.transform.childCount; i++)
        {
            Transform t = root.GetChild(i);
            float distance = Vector3.Distance(t.position, Seltalio.data.Hero.ingameModel.transform.position);
            // The activeSelf checks mean SetActive is called only on a change; a distance of
            // exactly 70 counts as near.
            if (distance > 70 && t.gameObject.activeSelf)
            {
                t.gameObject.SetActive(false);
            }
            if (distance <= 70 && !t.gameObject.activeSelf)
            {
                t.gameObject.SetActive(true);
            }
        }

    }
}
