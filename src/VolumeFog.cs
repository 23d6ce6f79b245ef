/*
 * Drives a top-down orthographic camera that renders only layer 12 into a square texture, then
 * copies that texture through an optional material into a second texture exposed as rt. Each frame
 * before rendering, it moves itself ahead of the game camera, pushes fog position, scale, color
 * and near distance to shader globals, and recreates its first texture when textureSize changes.
 * The rendering work runs only under a PRO license.
 */
using UnityEngine;
using DorteVan;

[RequireComponent (typeof (Camera))]
[ExecuteInEditMode]
public class VolumeFog : SingletonMono<VolumeFog>
{
	public float nearFalloff = 6f;
	public float yPosition;

	public Vector3 _lightScale = Vector3.one;
	public TextureSize textureSize = TextureSize.X128;
	public Color color = Color.white;

	public float height = 6f;

	public Material material;

	const int DEPTH             = -6;
	const int HIDDEN_LAYER_NUMBER   = 12;
	const int HIDDEN_LAYER_BITMASK  = 1 << HIDDEN_LAYER_NUMBER;
	const float FOG_FARCLIP         = 80;

	private RenderTexture2 _rt0;
	private RenderTexture2 _rt1;

	private Vector3 _prevPosition = Vector3.one;
	
	/// <summary>
	/// Null until the first OnPostRender creates the second buffer.
	/// </summary>
	public RenderTexture2 rt 
	{
		get
		{
			if(_rt1 == null)
			{
				return null;
			}
			return _rt1;
		}
	}

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		GetComponent<Camera>().clearFlags          = CameraClearFlags.SolidColor;
		GetComponent<Camera>().backgroundColor     = Color.black;
		GetComponent<Camera>().cullingMask         = HIDDEN_LAYER_BITMASK;
		GetComponent<Camera>().depth               = DEPTH;
		GetComponent<Camera>().farClipPlane        = 100f;
		GetComponent<Camera>().orthographic        = true;
		// Covers the larger horizontal extent: lightScale (20, 4, 30) gives size 15, which is a
		// 30-unit-tall view.
		GetComponent<Camera>().orthographicSize    = Mathf.Max(_lightScale.x, _lightScale.z) * 0.5f;
		GetComponent<Camera>().useOcclusionCulling = false;

		// A pitch of 90 degrees points the camera straight down.
		transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
	}

	void OnPreRender()
	{
		_instance = this;
		if(ProFeatures.license == ProFeatures.LicenceType.PRO)
		{
			PlaceOverGameCamera();
			LUpdate();
			// The enum's integer value is used as the square size in pixels, and a change to it
			// recreates the buffer.
			int texSizeX = (int)textureSize;
			if(_rt0 == null || _rt0.width != texSizeX)
			{
				if(_rt0 != null)
				{
					_rt0.Destroy();
					_rt0 = null;
				}
				
				_rt0 = new RenderTexture2("VolumeFog buffer 1");
				_rt0.AssertParams(texSizeX, texSizeX, 0);
				this.GetComponent<Camera>().targetTexture = _rt0.Read;
			}
		}
	}
	
	void OnPostRender()
	{
		if(ProFeatures.license == ProFeatures.LicenceType.PRO)
		{
			int texSizeX = (int)this.textureSize;
			if(_rt1 == null || this._rt1.width != texSizeX)
			{
				if(_rt1 != null)
				{
					_rt1.Destroy();
					_rt1 = null;
				}
				
				_rt1 = new RenderTexture2("VolumeFog buffer 2");
				_rt1.AssertParams(texSizeX, texSizeX, 0);
			}
			if(material != null)
			{
				// Copies the fog view through pass 0 of material, or unchanged when no material is
				// set.
				Graphics.Blit(_rt0.Read, _rt1.Write, material, 0);
			}
			else
			{
				Graphics.Blit(_rt0.Read, _rt1.Write);
			}
		}
	}
	
	void LUpdate()
	{
		if(ProFeatures.license == ProFeatures.LicenceType.PRO)
		{
			Vector3 pos = this.transform.position;
			
			// Globals are pushed only when the position has moved, so color or scale edits show up
			// after the next move.
			if(!pos.Equals(_prevPosition))
			{
				_prevPosition = pos;
				
				pos.y = this.yPosition;
				
				Shader.SetGlobalVector("_VolFog_Pos", pos);
				
				Vector4 scale = _lightScale * 0.5f;
				scale.w = this.height;

				Shader.SetGlobalVector("_VolFog_Scale", scale);
				
				Color fogColor = color;
				// Alpha is the RGB length, so white gives about 1.732 and black gives 0.
				fogColor.a = new Vector3(color.r, color.g, color.b).magnitude;
				Shader.SetGlobalColor("_VolFog_Color", fogColor);

                // With the defaults, 80 / 6 gives about 13.33; a nearFalloff of 0 would yield
                // infinity.
                Shader.SetGlobalFloat("_VolFog_NearDist", FOG_FARCLIP / nearFalloff);
			}
		}
		else
		{
			if(this._rt0 != null)
			{
				this._rt0.Destroy();
				this._rt0 = null;
			}
			
			if(this._rt1 != null)
			{
				this._rt1.Destroy();
				this._rt1 = null;
			}
		}
	}
	
	void OnDestroy()
	{
		if(this._rt0 != null)
		{
			this._rt0.Destroy();
			this._rt0 = null;
		}
	}
	
	void PlaceOverGameCamera()
	{
		if(Application.isPlaying) 
		{ 
			if (DorteVan.GameCamera._instance != null)
			{
				Vector3 camFacingDir             = DorteVan.GameCamera.gameObject.transform.forward;
				camFacingDir.y                   = 0;
				camFacingDir                     = Vector3.Normalize(camFacingDir);
				// Centers the fog half the smaller horizontal extent ahead of the camera, along
				// its flattened forward direction.
				Vector3 centerOnCamedOnSurface   = DorteVan.GameCamera.gameObject.transform.position + 
                                                (camFacingDir * Mathf.Min(_lightScale.x, _lightScale.z) * 0.5f);
				centerOnCamedOnSurface.y         = this.yPosition + (_lightScale.y * 0.5f);
				float distance                   = Vector3.Distance( centerOnCamedOnSurface, this.transform.position );
				// Moves only when more than 8 units away and truncates x and z toward zero, so a
				// target of (10.7, y, 13.2) becomes (10, y, 13).
				if (distance > 8.0f)
				{
					centerOnCamedOnSurface.x = (int)centerOnCamedOnSurface.x;
					centerOnCamedOnSurface.z = (int)centerOnCamedOnSurface.z;
					this.transform.position = centerOnCamedOnSurface;
				}
			}
		}	
	}
}
