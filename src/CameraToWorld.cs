using UnityEngine;
/// <summary>
/// Pushes the rendering camera's camera-to-world matrix to shaders as a global value.
/// </summary>
public class CameraToWorld : MonoBehaviour {
void Start() {
}
void Update() {
// Camera.current is usually null here, so fall back to the main camera; with neither, the global matrix keeps its last value.
Camera cam = Camera.current != null ? Camera.current : Camera.main;
if(cam != null)
Shader.SetGlobalMatrix("_CameraToWorld", cam.cameraToWorldMatrix);
}
}
