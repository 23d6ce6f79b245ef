/*
 * Draws editor gizmos for the colliders listed in its four arrays: mesh colliders in opaque red,
 * boxes in cyan, spheres in green and capsules as a row of blue spheres. Each kind has its own
 * toggle, and disabled or null colliders are skipped. It draws only what the arrays hold and does
 * not search the scene. Each shape is drawn in its collider's local space, with the previous gizmo
 * colour and matrix restored afterwards.
 */
using UnityEngine;

public class DrawPrimitiveColliders : MonoBehaviour
{
    /// <summary>
    /// Set to this component when Start runs; null until then.
    /// </summary>
    public static DrawPrimitiveColliders instance;

    public bool drawBoxColliders = false;
    public bool drawSphereColliders = false;
    public bool drawCapsuleColliders = false;
    public bool drawMeshColliders = false;
    public bool ignoreTriggers = true;

    /// <summary>
    /// The arrays start empty, so the loops run zero times until they are filled.
    /// </summary>
    public BoxCollider[] primitiveBoxColliders = new BoxCollider[0];
    public SphereCollider[] primitiveSphereColliders = new SphereCollider[0];
    public CapsuleCollider[] primitiveCapsuleColliders = new CapsuleCollider[0];
    public MeshCollider[] primitiveMeshColliders = new MeshCollider[0];
    public void Start()
    {
        instance = this;
    }

    void OnDrawGizmos()
    {
        // Alpha for the mesh collider colour; at 1 the red is fully opaque.
        float transparency = 1.0f;

        if (drawMeshColliders)
        {
            for (int i = 0; i < primitiveMeshColliders.Length; i++)
            {
                if (primitiveMeshColliders[i] != null && primitiveMeshColliders[i].enabled)
                {
                    // With ignoreTriggers on, only non-trigger colliders pass, since isTrigger
                    // false differs from true; with it off, the second clause lets every collider
                    // pass. The same rule applies to all four kinds.
                    if (primitiveMeshColliders[i].isTrigger != ignoreTriggers || !ignoreTriggers)
                    {
                        Color oldColor = Gizmos.color;
                        Gizmos.color = new Color(1, 0, 0, transparency);

                        Matrix4x4 oldMatrix = Gizmos.matrix;
                        // Drawing under the collider's localToWorldMatrix puts the mesh, centres
                        // and sizes in the collider's local space, so its position, rotation and
                        // scale apply.
                        Gizmos.matrix = primitiveMeshColliders[i].transform.localToWorldMatrix;
                        // Colour and matrix are still set and restored when the mesh is missing;
                        // only the draw is skipped.
                        if (primitiveMeshColliders[i].sharedMesh != null)
                        {
                            Gizmos.DrawMesh(primitiveMeshColliders[i].sharedMesh);
                        }
                        Gizmos.matrix = oldMatrix;

                        Gizmos.color = oldColor;
                    }
                }
            }
        }
            
        if (drawBoxColliders)
        {
            for (int i = 0; i < primitiveBoxColliders.Length; i++)
            {
                if (primitiveBoxColliders[i] != null && primitiveBoxColliders[i].enabled)
                {
                    if (primitiveBoxColliders[i].isTrigger != ignoreTriggers || !ignoreTriggers)
                    {
                        Color oldColor = Gizmos.color;
                        Gizmos.color = Color.cyan;

                        Matrix4x4 oldMatrix = Gizmos.matrix;
                        Gizmos.matrix = primitiveBoxColliders[i].transform.localToWorldMatrix;
                        Gizmos.DrawCube(primitiveBoxColliders[i].center, primitiveBoxColliders[i].size);
                        Gizmos.matrix = oldMatrix;

                        Gizmos.color = oldColor;
                    }
                }
            }
        }

        if (drawSphereColliders)
        {
            for (int i = 0; i < primitiveSphereColliders.Length; i++)
            {
                if (primitiveSphereColliders[i] != null && primitiveSphereColliders[i].enabled)
                {
                    if (primitiveSphereColliders[i].isTrigger != ignoreTriggers || !ignoreTriggers)
                    {
                        Color oldColor = Gizmos.color;
                        Gizmos.color = Color.green;

                        Matrix4x4 oldMatrix = Gizmos.matrix;
                        Gizmos.matrix = primitiveSphereColliders[i].transform.localToWorldMatrix;
                        // The radius is enlarged by 2%, so a radius of 1 draws at 1.02, slightly
                        // outside the collider surface.
                        Gizmos.DrawSphere(primitiveSphereColliders[i].center, primitiveSphereColliders[i].radius * 1.02f);
                        Gizmos.matrix = oldMatrix;

                        Gizmos.color = oldColor;
                    }
                }
            }
        }


        if (drawCapsuleColliders)
        {
            for (int i = 0; i < primitiveCapsuleColliders.Length; i++)
            {
                if (primitiveCapsuleColliders[i] != null && primitiveCapsuleColliders[i].enabled)
                {
                    if (primitiveCapsuleColliders[i].isTrigger != ignoreTriggers || !ignoreTriggers)
                    {
                        Color oldColor = Gizmos.color;
                        Gizmos.color = Color.blue;

                        Matrix4x4 oldMatrix = Gizmos.matrix;
                        Gizmos.matrix = primitiveCapsuleColliders[i].transform.localToWorldMatrix;

                        // Distance from the centre to the end spheres' centres, chosen so the
                        // enlarged end spheres reach the capsule's ends. Height 4 and radius 1
                        // give 2 − 1.02 = 0.98, and 0.98 + 1.02 = 2 is half the height.
                        float scale = primitiveCapsuleColliders[i].height * 0.5f - primitiveCapsuleColliders[i].radius * 1.02f;
                        // direction 0, 1 and 2 are the x, y and z axes; any other value draws
                        // nothing for this capsule.
                        if (primitiveCapsuleColliders[i].direction == 0)
                        {

                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center + Vector3.right * scale, primitiveCapsuleColliders[i].radius * 1.02f);
                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center - Vector3.right * scale, primitiveCapsuleColliders[i].radius * 1.02f);

                            // Spheres at half that distance and at the centre fill the middle: in
                            // the example they sit at ±0.98, ±0.49 and 0, all of radius 1.02.
                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center + Vector3.right * scale * 0.5f, primitiveCapsuleColliders[i].radius * 1.02f);
                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center - Vector3.right * scale * 0.5f, primitiveCapsuleColliders[i].radius * 1.02f);
                            
                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center, primitiveCapsuleColliders[i].radius * 1.02f);
                        }
                        else if (primitiveCapsuleColliders[i].direction == 1)
                        {

                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center + Vector3.up * scale, primitiveCapsuleColliders[i].radius * 1.02f);
                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center - Vector3.up * scale, primitiveCapsuleColliders[i].radius * 1.02f);

                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center + Vector3.up * scale * 0.5f, primitiveCapsuleColliders[i].radius * 1.02f);
                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center - Vector3.up * scale * 0.5f, primitiveCapsuleColliders[i].radius * 1.02f);
                            
                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center, primitiveCapsuleColliders[i].radius * 1.02f);
                        }
                        else if (primitiveCapsuleColliders[i].direction == 2)
                        {

                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center + Vector3.forward * scale, primitiveCapsuleColliders[i].radius * 1.02f);
                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center - Vector3.forward * scale, primitiveCapsuleColliders[i].radius * 1.02f);

                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center + Vector3.forward * scale * 0.5f, primitiveCapsuleColliders[i].radius * 1.02f);
                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center - Vector3.forward * scale * 0.5f, primitiveCapsuleColliders[i].radius * 1.02f);
                            
                            Gizmos.DrawSphere(primitiveCapsuleColliders[i].center, primitiveCapsuleColliders[i].radius * 1.02f);
                        }
                        Gizmos.matrix = oldMatrix;

                        Gizmos.color = oldColor;
                    }
                }

            }
        }
    }
}
