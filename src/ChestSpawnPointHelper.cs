/*
 * Keeps a chest spawn point in sync with this object's transform, both while editing and in play
 * mode. Each frame it can snap the object's height down onto colliders in the mask. It then resets
 * the first child, the preview, so it sits at the parent's origin with unit scale and no rotation.
 * Finally it copies local position, rotation and scale into the spawn point.
 */
using Seltalio.data;
using UnityEngine;
using ZoneSystem.Spawn;

[ExecuteInEditMode]
public class ChestSpawnPointHelper : MonoBehaviour
{
    public ChestSpawnPoint chestSpawnPoint;
    [SerializeField]
    public LayerMask mask;
    [SerializeField]
    public LayerMask previewLayer;
    private Vector3 _position = Vector3.zero;
    private Vector3 startRaycast = Vector3.zero;
    private Vector3 endRaycast = Vector3.zero;

    GameObject _previewChest;

    public static bool drawGizmo = true;
    public static bool adjustHeight = false;

    public EnemySpawnPoint linkedGuardian;
    
    private void Update(){
        _position = transform.localPosition;
        if(transform.childCount > 0){
            _previewChest = transform.GetChild(0).gameObject;
        }

        if(adjustHeight){
            // Casting down from y = 500 finds the highest masked surface below that height at this
            // x and z.
            startRaycast = new Vector3(transform.localPosition.x, 500, transform.localPosition.z);
            RaycastHit hit;
            Physics.Raycast(startRaycast, Vector3.down, out hit, Mathf.Infinity, mask.value);
            endRaycast = hit.point;

            _position = transform.localPosition;
            _position.y = hit.point.y;
            transform.localPosition = _position;
        }

        if(_previewChest != null){
            _previewChest.transform.localPosition = Vector3.zero;
            _previewChest.transform.localScale = Vector3.one;
            _previewChest.transform.localEulerAngles = Vector3.zero;
        }

        // _position holds the snapped position when adjustHeight is on, and otherwise the local
        // position read at the top of Update.
        chestSpawnPoint.spawnPosition = _position;
        chestSpawnPoint.spawnRotation = transform.localRotation;
        chestSpawnPoint.spawnScale = transform.localScale;

    }
}
