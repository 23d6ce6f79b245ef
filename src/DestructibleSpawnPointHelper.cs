/*
 * Binds a destructible spawn point to this object's transform while editing. Each frame it can
 * drop the object onto the highest masked collider below y = 500. It then copies local position,
 * rotation and scale into the spawn point. In the scene view it marks the spot with a bones icon
 * for corpses and a generic destructible icon for every other type.
 */
using UnityEngine;
using ZoneSystem.Spawn;

[ExecuteInEditMode]
public class DestructibleSpawnPointHelper : MonoBehaviour
{
    public DestructibleSpawnPoint destructibleSpawnPoint;
    public LayerMask mask;
    public LayerMask previewLayer;

    public static bool drawGizmo = true;
    public static bool adjustHeight = false;
    private void Update()
    {
        if(adjustHeight)
        {
            RaycastHit hit;
            Vector3 startRaycast = new Vector3(transform.localPosition.x, 500, transform.localPosition.z);
            // Only a real hit moves the object, so with no collider below, it keeps its current
            // height.
            if (Physics.Raycast(startRaycast, Vector3.down, out hit, Mathf.Infinity, mask.value))
            {
                Vector3 tempPosition = transform.localPosition;
                tempPosition.y = hit.point.y;
                transform.localPosition = tempPosition;
            }

        }

        destructibleSpawnPoint.spawnPosition = transform.localPosition;

        destructibleSpawnPoint.spawnRotation = transform.localRotation;
        destructibleSpawnPoint.spawnScale = transform.localScale;
    }

    private void OnDrawGizmos()
    {
        if (drawGizmo)
        {
            if (destructibleSpawnPoint.destructibleType == Seltalio.data.Destructible.DestructibleType.Corpse)
            {
                Gizmos.DrawIcon(transform.position, "bones");
            }
            else
            {
                Gizmos.DrawIcon(transform.position, "destructible");
            }
        }
    }
}
