/*
 * Moves this object to its dungeon entrance's stored position every frame, so the data drives the
 * transform rather than the transform driving the data.
 */
using UnityEngine;
using Seltalio.data;
using ZoneSystem.Spawn;

[ExecuteInEditMode]
public class DungeonSpawnPointHelper : MonoBehaviour {
    public DungeonEntrance dungeonEntrance;

    public static bool drawGizmo = true;
    public static bool autoAdjustHeight = false;

    public EnemySpawnPoint linkedGuardian;

    private void Update() {

        transform.localPosition = dungeonEntrance.position;
    }
}
