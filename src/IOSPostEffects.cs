using UnityEngine;

/// <summary>
/// Post effects of the camera it sits on: while enabled the camera draws into cameraRenderTexture
/// (screen sized), which IOSPostEffectsFinalBlit then copies to the screen with cameraBlitMat.
/// </summary>
public class IOSPostEffects : MonoBehaviour
{
	public Material cameraBlitMat;

	public RenderTexture cameraRenderTexture { get; private set; }

	private Camera _camera;

	private void OnEnable()
	{
		_camera = GetComponent<Camera>();
		cameraRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);
		cameraRenderTexture.Create();
		if (_camera != null)
		{
			_camera.targetTexture = cameraRenderTexture;
		}
	}

	private void OnDisable()
	{
		if (_camera != null && _camera.targetTexture == cameraRenderTexture)
		{
			_camera.targetTexture = null;
		}
		if (cameraRenderTexture != null)
		{
			cameraRenderTexture.Release();
			cameraRenderTexture = null;
		}
	}
}
