using UnityEngine;

/// <summary>
/// Keeps this object where the game camera is and turned as it is, after the camera has moved each
/// frame; the sound player hangs its listener under it.
/// </summary>
public class FollowGameCamera : MonoBehaviour
{
	private void LateUpdate()
	{
		if (!DorteVan.GameCamera.isGameObjectLoaded)
		{
			return;
		}
		Transform cameraTransform = DorteVan.GameCamera.camera.transform;
		transform.position = cameraTransform.position;
		transform.rotation = cameraTransform.rotation;
	}
}
