/*
 * Links a patrol point to this object's transform. A root helper copies its position from the
 * owning enemy spawn helper. Any other helper writes its local position into the patrol point and,
 * when the shared adjustHeight flag is set, snaps once onto the ground below and clears the flag.
 */
using UnityEngine;
using ZoneSystem.Spawn;

[ExecuteInEditMode]
public class PatrolPointHelper : MonoBehaviour
{
    public PatrolPoint patrolPoint;
    [SerializeField]
    private LayerMask mask;
    private Vector3 _position = Vector3.zero;
    private Vector3 startRaycast = Vector3.zero;

    public bool isRoot = false;
    public EnemySpawnPointHelper enemySpawnPointHelper;

    public static bool adjustHeight = false;

    public Vector3 rootPosition = Vector3.zero;

    private void Update(){

        if(isRoot)
        {
            transform.localPosition = enemySpawnPointHelper.transform.localPosition;
        }
        else
        {
            patrolPoint.position = transform.localPosition;
            if (adjustHeight)
            {
                AdjustHeight();
                // The flag is static, so the first non-root helper to update consumes it and any
                // later helpers in the same frame see it already cleared.
                adjustHeight = false;
            }
        } 
    }

    public void AdjustHeight()
    {
        if (isRoot)
            return;

        startRaycast = new Vector3(transform.localPosition.x, 500, transform.localPosition.z);
        RaycastHit hit;
        Physics.Raycast(startRaycast, Vector3.down, out hit, Mathf.Infinity, mask.value);
        _position = transform.localPosition;
        _position.y = hit.point.y;
        transform.localPosition = _position;
        patrolPoint.position = _position;

    }
}
