/*
 * Copies this object's local position, rotation and scale into its rift spawn point every frame,
 * and does nothing while no point is assigned.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RiftSpawnPointHelper : MonoBehaviour {
    public RiftSpawnPoint riftSpawnPoint;

    public static bool drawGizmo = true;

    private void Update() {
        if (riftSpawnPoint == null){
            return;
        }

        riftSpawnPoint.spawnPosition = transform.localPosition;
        riftSpawnPoint.spawnRotation = transform.localRotation;
        riftSpawnPoint.spawnScale = transform.localScale;
    }
}
