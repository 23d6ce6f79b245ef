/*
 * Keeps an enemy spawn point in step with this object's transform during editing. Each frame it
 * can snap the object's height onto masked colliders below y = 500. It pins the first child
 * preview to the parent's origin with unit scale and no rotation. It then writes position,
 * rotation and scale into the spawn point and moves the first patrol point onto the spawn
 * position.
 */
using Seltalio.data;
using UnityEngine;
using ZoneSystem.Spawn;

[ExecuteInEditMode]
public class EnemySpawnPointHelper : MonoBehaviour
{
    [SerializeField]
    public PatrolPath path;
    public EnemySpawnPoint enemySpawnPoint;
    [SerializeField]
    private LayerMask mask;
    [SerializeField]
    private LayerMask previewLayer;
    private Vector3 _position = Vector3.zero;
    private Vector3 startRaycast = Vector3.zero;
    private Vector3 endRaycast = Vector3.zero;

    GameObject _previewEnemy;

    public static bool drawGizmo = true;
    public static bool autoAdjustHeight = false;

    public int listIndex = 0;
    public System.Action<int> onSelectedGizmo;

    private void Update(){
        _position = transform.localPosition;
        if(transform.childCount > 0){
            _previewEnemy = transform.GetChild(0).gameObject;
        }

        if(autoAdjustHeight){
            startRaycast = new Vector3(transform.localPosition.x, 500, transform.localPosition.z);
            RaycastHit hit;
            Physics.Raycast(startRaycast, Vector3.down, out hit, Mathf.Infinity, mask.value);
            endRaycast = hit.point;

            _position = transform.localPosition;
            _position.y = hit.point.y;
            transform.localPosition = _position;
        }
        
        if(_previewEnemy != null){
            _previewEnemy.transform.localPosition = Vector3.zero;
            _previewEnemy.transform.localScale = Vector3.one;
            _previewEnemy.transform.localEulerAngles = Vector3.zero;
        }

        enemySpawnPoint.spawnPosition = _position;
        // The first patrol point always follows the spawn position, so the patrol starts where the
        // enemy spawns; the patrol point list must hold at least one entry for this index to work.
        enemySpawnPoint.patrolSettings.patrolPoints[0].position = _position;
        enemySpawnPoint.spawnRotation = transform.localRotation;
        enemySpawnPoint.spawnScale = transform.localScale;

    }
}
