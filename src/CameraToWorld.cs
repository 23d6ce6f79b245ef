using UnityEngine;
/// <summary>
/// Pushes the rendering camera's camera-to-world matrix to shaders as a global value.
/// </summary>
public class CameraToWorld : MonoBehaviour {
void Start() {
}
void Update() {
// Camera.current can be null here, and then the global matrix keeps its last value.
if(Camera.current != null)
Shader.SetGlobalMatrix("_CameraToWorld", Camera.current.cameraToWorldMatrix);
}
}
