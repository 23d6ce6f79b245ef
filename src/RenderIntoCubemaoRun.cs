/*
 * Over its first four Update calls, renders the scene from this object with an added square
 * 90-degree camera into a render texture and copies each image into one cubemap face. After that
 * it does nothing more. Each case turns the object before rendering, so the order of the cases
 * decides which direction lands on which face. The up and down faces are not written here.
 */
using UnityEngine;

public class RenderIntoCubemaoRun : MonoBehaviour
{
	private Camera renderCam;

	private RenderTexture renderTexture;
	public Cubemap cubemap;
	private Texture2D tex;

	private int renderCount;

	void Start ()
	{
		renderCam = gameObject.AddComponent<Camera>();
		renderTexture = new RenderTexture(cubemap.width, cubemap.height, 16, RenderTextureFormat.ARGB32);
		tex = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false);

		renderCam.targetTexture = renderTexture;
		// ReadPixels copies from the active render texture, so each case sets it again just before
		// reading.
		RenderTexture.active = renderTexture;
		renderCam.aspect = 1.0f;
		renderCam.fieldOfView = 90.0f;		
	}
	
	void Update ()
	{
		switch (renderCount)
		{
		case 0:
			// Rolls 180 degrees about world Z before the first capture; cases 1 to 3 each turn a
			// further 90 degrees about world Y.
			transform.Rotate(new Vector3(0, 0, 180f), Space.World);
			RenderTexture.active = renderTexture;
			renderCam.Render();
			tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
			cubemap.SetPixels(tex.GetPixels(), CubemapFace.PositiveZ);
			cubemap.Apply();

			break;
		case 1:
			transform.Rotate(new Vector3(0, 90f, 0f), Space.World);
			RenderTexture.active = renderTexture;
			renderCam.Render();
			tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
			cubemap.SetPixels(tex.GetPixels(), CubemapFace.PositiveX);
			cubemap.Apply();
			
			break;
		case 2:
			transform.Rotate(new Vector3(0, 90f, 0f), Space.World);
			RenderTexture.active = renderTexture;
			renderCam.Render();
			tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
			cubemap.SetPixels(tex.GetPixels(), CubemapFace.NegativeZ);
			cubemap.Apply();
			
			break;
		case 3:
			transform.Rotate(new Vector3(0, 90f, 0f), Space.World);
			RenderTexture.active = renderTexture;
			renderCam.Render();
			tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
			cubemap.SetPixels(tex.GetPixels(), CubemapFace.NegativeX);
			cubemap.Apply();
			
			break;
		case 4:
			break;
		case 5:
			break;
		}
		
		renderCount++;
	}
}
