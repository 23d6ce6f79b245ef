using UnityEngine;

[ExecuteInEditMode]
public class ParticleLightParams : MonoBehaviour
{
    public Material material;
    
    // Called before the object is rendered by a camera.
    private void OnWillRenderObject()
    {
        if (material != null && Camera.current != null)
        {
            // Set for each rendering camera, since the matrix differs per camera.
            material.SetMatrix("_CameraToWorld2", Camera.current.cameraToWorldMatrix);
        }
    }
}
