/*
 * Creates a hidden, unsaved GameObject with a Camera, set up for one-off rendering inside a using
 * block.
 */
using UnityEngine;
public class TemporaryCamera : System.IDisposable {
public GameObject gameObject;
public TemporaryCamera()
{
gameObject = new GameObject("tempCam", typeof(Camera));
gameObject.hideFlags = HideFlags.DontSave;
gameObject.GetComponent<Camera>().backgroundColor = Color.black;
gameObject.GetComponent<Camera>().farClipPlane = 1500f;
gameObject.GetComponent<Camera>().nearClipPlane = 0.01f;
gameObject.GetComponent<Camera>().useOcclusionCulling = false;
}
public Camera camera
{
get
{
return gameObject.GetComponent<Camera>();
}
}
public void Dispose()
{
if(gameObject != null)
{
// DestroyImmediate also works outside play mode, where the bake command runs.
Object.DestroyImmediate(gameObject);
}
}
}
