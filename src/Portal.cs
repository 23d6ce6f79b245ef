/*
 * Shows what can be seen from the exit portal on this portal's surface, and moves the hero to the
 * exit on contact. Start makes a private material, a 640×480 render texture, and a hidden camera
 * that renders into that texture. It also adds a camera to this object that draws nothing.
 * Attaching the script to a camera lets Unity call OnPreRender here every frame.
 */
using Seltalio.data;
using DorteVan;
using UnityEngine;

public class Portal : MonoBehaviour 
{
    public Portal exit = null;

    public Material baseMaterial;
    public Renderer[] renderers;
    Material _materialCopy;
    GameObject _cameraObject;
	public RenderTexture rt{get; set;}

    // Use this for initialization
    void Start ()
	{
        // Working on a copy means setting _MainTex does not change other users of baseMaterial.
        _materialCopy = new Material(baseMaterial.shader);
        _materialCopy.CopyPropertiesFromMaterial(baseMaterial);
        GetComponent<Renderer>().sharedMaterial = _materialCopy;

        rt = new RenderTexture(640, 480, 24);
		_materialCopy.SetTexture("_MainTex", rt);

        _cameraObject = new GameObject("__PortalCam", typeof(Camera));
		_cameraObject.GetComponent<Camera>().targetTexture = rt;
		// Kept disabled, so this camera renders only when Render is called explicitly below.
		_cameraObject.GetComponent<Camera>().enabled = false;

		gameObject.AddComponent<Camera>();
		GetComponent<Camera>().clearFlags = CameraClearFlags.Nothing;
		GetComponent<Camera>().cullingMask = 0;
		GetComponent<Camera>().depth = -2;
	}

	void OnPreRender()
	{
		if(GameCamera._instance != null)
		{
			if(_cameraObject != null)
			{
				float distance = Vector3.Distance(GameCamera.gameObject.transform.position, transform.position);
				// The listed renderers are hidden when this renderer is on and the game camera is
				// within 3 units. They are shown again when it is off and the camera is beyond 3
				// units.
				if(GetComponent<Renderer>().enabled)
				{
					if(distance < 3.0f)
					{
						foreach(Renderer r in renderers)
							r.enabled = false;
					}
				}
				else if(distance > 3.0f)
				{
					foreach(Renderer r in renderers)
						r.enabled = true;
				}
				// The view is refreshed only when the game camera is within 20 units.
				if(distance < 20.0f)
				{
					_cameraObject.GetComponent<Camera>().backgroundColor = GameCamera.camera.backgroundColor;
					_cameraObject.GetComponent<Camera>().fieldOfView = GameCamera.camera.fieldOfView;
					_cameraObject.GetComponent<Camera>().cullingMask = GameCamera.camera.cullingMask;
					_cameraObject.GetComponent<Camera>().cullingMask &= ~(1<<LayerMask.NameToLayer("Player"));

					// The portal camera keeps the same offset from the exit that the game camera
					// has from this portal. It takes the game camera's rotation, and the portals'
					// own rotations are not applied.
					_cameraObject.transform.position = 
						(GameCamera.gameObject.transform.position - transform.position) + exit.transform.position;
					_cameraObject.transform.rotation = GameCamera.gameObject.transform.rotation;
					_cameraObject.GetComponent<Camera>().Render();
				}
			}
		}
		{	// Teleport player
			// The hero is teleported when within 0.9 units on x and z. The landing spot is one
			// unit along the exit's forward, which is beyond the exit's own 0.9 radius when
			// forward is level, and at height 0.
			Vector3 pos = Hero.ingameModel.transform.position;
			pos.y = 0.0f;
			Vector3 transPos = transform.position;
			transPos.y = 0.0f;
			if(Vector3.Distance(pos, transPos) < 0.9f)
			{
				Vector3 exitPos = exit.transform.position + exit.transform.forward;
				exitPos.y = 0.0f;
				Hero.ingameModel.transform.position = exitPos;
			}
		}
	}

    void OnDisable()
    {
        if (_cameraObject != null)
        {
            Destroy(_cameraObject);
        }
    }
}
