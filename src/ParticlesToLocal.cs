/*
 * Feeds a material a world-to-local matrix taken from a trailing helper transform that eases
 * toward this object, so in play mode the particles' local space lags its movement. In edit mode
 * the object's own matrix is used instead. Start assigns the material, and the render callback
 * creates, updates and reads the helper in that order.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticlesToLocal : MonoBehaviour
{
    public Material material;

    /// <summary>
    /// Approximate smoothing time in seconds for both position and rotation.
    /// </summary>
    public float delayTime = 1.5f;

    public Transform oldTransform;
    Material         runtimeMaterial;

    Vector3 smoothPosVel = Vector3.zero;
    Vector3 smoothRotVel = Vector3.zero;

    private void Start()
    {
        // NOTE:
        // In editor, need to use direct reference instead of instancing copy.
        if (!Application.isPlaying)
        {
            runtimeMaterial = material;
            GetComponent<Renderer>().material = runtimeMaterial;
        }
        else
        {
            // Play mode uses a per-object copy, so matrix writes don't touch the shared asset.
            runtimeMaterial = Instantiate(material);
            GetComponent<Renderer>().material = runtimeMaterial;
        }

        
        // An existing helper is snapped onto this object so it starts without lag.
        if (oldTransform != null)
        {
            oldTransform.transform.position = transform.position;
            oldTransform.transform.rotation = transform.rotation;
        }
    }

    private void OnDestroy()
    {
        if (oldTransform != null)
        {
            // The helper is owned by this component and is destroyed with it.
            Destroy(oldTransform.gameObject);
        }
    }
    
    // Called before the object is rendered by a camera.
    private void OnWillRenderObject()
    {
        // Redoes Start's setup if the runtime material is still unset when rendering happens.
        if (runtimeMaterial == null && material != null)
        {
            Start();
        }

        if (oldTransform == null)
        {
            var go = new GameObject("SmokeTransform");
            go.transform.position = transform.position;
            go.transform.rotation = transform.rotation;
            // The helper shares this object's parent, so it is a sibling and isn't carried along
            // by this object's own motion.
            go.transform.parent = transform.parent;
            oldTransform = go.transform;
        }
        else
        {
            var pos = Vector3.SmoothDamp(oldTransform.position, transform.position, ref smoothPosVel, delayTime);
            // Each Euler angle is smoothed along the shortest way round 0/360 degrees.
            var fromRot = oldTransform.rotation.eulerAngles;
            var toRot = transform.rotation.eulerAngles;
            var rot = new Vector3(
                Mathf.SmoothDampAngle(fromRot.x, toRot.x, ref smoothRotVel.x, delayTime),
                Mathf.SmoothDampAngle(fromRot.y, toRot.y, ref smoothRotVel.y, delayTime),
                Mathf.SmoothDampAngle(fromRot.z, toRot.z, ref smoothRotVel.z, delayTime));

            oldTransform.position = pos;
            oldTransform.rotation = Quaternion.Euler(rot);
        }

        if (material != null && Camera.current != null)
        {
            // Edit mode bypasses the lag and uses the object's own matrix.
            if (Application.isPlaying)
            {
                runtimeMaterial.SetMatrix("_ParticlesToLocal", oldTransform.worldToLocalMatrix);
            }
            else
            {
                runtimeMaterial.SetMatrix("_ParticlesToLocal", transform.worldToLocalMatrix);
            }
        }
    }
    
    private void OnDrawGizmos()
    {
        if (oldTransform != null)
        {
            Gizmos.DrawWireCube(oldTransform.position, Vector3.one);
        }
    }
}
