/*
 * Copies this object's local position into its assigned combat point every frame, in edit mode
 * too, so moving the object in the scene edits the point's stored position.
 */
using Seltalio.data;
using UnityEngine;
using ZoneSystem.Spawn;

[ExecuteInEditMode]
public class CombatPointHelper : MonoBehaviour
{
    public CombatPoint combatPoint;
    [SerializeField]
    public LayerMask mask;
    [SerializeField]
    public LayerMask previewLayer;
    private Vector3 _position = Vector3.zero;

    public static bool drawGizmo = true;

    [SerializeField]
    public float RangeForGizmo = 5.0f;

    public int listIndex = 0;
    public System.Action<int> onSelectedGizmo;
    
    private void Update(){
        // With no combat point assigned, the object can be moved freely and nothing is written.
        if(combatPoint != null){
            _position = transform.localPosition;
            combatPoint.combatPointPosition = _position;
        }
    }
}
