/*
 * A singleton top-down orthographic camera that renders layer 8 into a light texture for shaders.
 * With a PRO license, OnPreRender moves it ahead of the game camera and publishes its position and
 * scale. OnPostRender then keeps two square buffers sized by textureSize, routes the camera into
 * the first and blits into the second, through baseMaterialCopy when a base texture is set.
 * Without PRO, the buffers are freed and baseTexture with its base position and scale is published
 * instead. OnDestroy frees both buffers.
 */
using DorteVan;
using System;
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(Camera))]
public class TexLight : SingletonMono<TexLight>
{
	private const int DEPTH = -5;

	private const int HIDDEN_LAYER_NUMBER = 8;

	/// <summary>
	/// 256 is 1 &lt;&lt; 8, the mask for layer 8 only.
	/// </summary>
	private const int HIDDEN_LAYER_BITMASK = 256;

	public Vector3 _basePos = Vector3.zero;

	public Vector3 _baseScale = Vector3.one;

	public Vector3 _lightScale = Vector3.one;

	public float yPosition;

	public Texture2D baseTexture;

	public Material baseMaterial;

	public Material baseMaterialCopy;

	public TextureSize textureSize = TextureSize.X128;

	private RenderTexture2 _rt0;

	private RenderTexture2 _rt1;

	private Vector3 _prevPosition = Vector3.one;

	private void Awake()
	{
		SingletonMono<TexLight>._instance = this;
	}

	private void Start()
	{
		base.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
		base.GetComponent<Camera>().backgroundColor = Color.black;
		base.GetComponent<Camera>().cullingMask = HIDDEN_LAYER_BITMASK;
		base.GetComponent<Camera>().depth = DEPTH;
		base.GetComponent<Camera>().farClipPlane = 100f;
		base.GetComponent<Camera>().orthographic = true;
		// Half of the larger horizontal extent: a lightScale of (40, 1, 30) gives a size of 20, so
		// the square covers both axes.
		base.GetComponent<Camera>().orthographicSize = Mathf.Max(this._lightScale.x, this._lightScale.z) * 0.5f;
		base.GetComponent<Camera>().useOcclusionCulling = false;
		// A 90 degree X rotation points the camera straight down.
		base.GetComponent<Camera>().transform.rotation = Quaternion.Euler(90f, 0f, 0f);
	}

	private void OnPreRender()
	{
		// Reassigned before every render so the instance tracks the camera that is actually
		// rendering, in edit mode too.
		SingletonMono<TexLight>._instance = this;
		if (ProFeatures.license == ProFeatures.LicenceType.PRO)
		{
			this.PlaceOverGameCamera();
			this.LUpdate();
		}
	}

	private void OnPostRender()
	{
		if (ProFeatures.license == ProFeatures.LicenceType.PRO)
		{
			// The enum's numeric value is used directly as the buffer's edge length in pixels.
			int num = (int)this.textureSize;
			// Rebuilt when missing or after textureSize changes; the camera target is set only on
			// rebuild.
			if (this._rt0 == null || this._rt0.width != num)
			{
				if (this._rt0 != null)
				{
					this._rt0.Destroy();
					this._rt0 = null;
				}
				this._rt0 = new RenderTexture2("Texlight buffer 1");
				this._rt0.AssertParams(num, num, 0);
				Shader.SetGlobalTexture("_TexLight", this._rt0.Read);
				base.GetComponent<Camera>().targetTexture = this._rt0.Read;
			}
			if (this._rt1 == null || this._rt1.width != num)
			{
				if (this._rt1 != null)
				{
					this._rt1.Destroy();
					this._rt1 = null;
				}
				this._rt1 = new RenderTexture2("Texlight buffer 2");
				this._rt1.AssertParams(num, num, 0);
				Shader.SetGlobalTexture("_TexLight_Full", this._rt1.Read);
			}
			if (this.baseTexture != null && this.baseMaterialCopy != null)
			{
				this.baseMaterialCopy.SetTexture("_BaseTex", this.baseTexture);
				this.baseMaterialCopy.SetVector("_Base_Pos", this._basePos);
				this.baseMaterialCopy.SetVector("_Base_Scale", this._baseScale * 0.5f);
				// Composites the base texture, positioned by _Base_Pos and half of _baseScale,
				// over the rendered light.
				Graphics.Blit(this._rt0.Read, this._rt1.Write, this.baseMaterialCopy);
			}
			else
			{
				Graphics.Blit(this._rt0.Read, this._rt1.Write);
			}
		}
		else
		{
			if (this._rt0 != null)
			{
				this._rt0.Destroy();
				this._rt0 = null;
			}
			if (this._rt1 != null)
			{
				this._rt1.Destroy();
				this._rt1 = null;
			}
			if (this.baseTexture != null)
			{
				Shader.SetGlobalTexture("_TexLight", this.baseTexture);
			}
			Vector3 vector = base.transform.position;
			// Publishes base values whenever the camera sits away from _prevPosition, which only
			// LUpdate updates.
			if (!vector.Equals(this._prevPosition))
			{
				vector.y = this.yPosition;
				Shader.SetGlobalVector("_TexLight_Pos", this._basePos);
				Shader.SetGlobalVector("_TexLight_Scale", this._baseScale * 0.5f);
			}
		}
	}

	private void LUpdate()
	{
		if (ProFeatures.license == ProFeatures.LicenceType.PRO)
		{
			Vector3 vector = base.transform.position;
			// _prevPosition starts at (1, 1, 1), so the first frame at any other position
			// publishes.
			if (!vector.Equals(this._prevPosition))
			{
				this._prevPosition = vector;
				// Height is replaced by the fixed yPosition, and the scale is sent as half
				// extents.
				vector.y = this.yPosition;
				Shader.SetGlobalVector("_TexLight_Pos", vector);
				Shader.SetGlobalVector("_TexLight_Scale", this._lightScale * 0.5f);
			}
		}
	}

	private void OnDestroy()
	{
		if (this._rt0 != null)
		{
			this._rt0.Destroy();
			this._rt0 = null;
		}
		if (this._rt1 != null)
		{
			this._rt1.Destroy();
			this._rt1 = null;
		}
	}

	private void PlaceOverGameCamera()
	{
		// Only in play mode and only once a game camera exists.
		if (Application.isPlaying && GameCamera._instance != null)
		{
			Vector3 flatForward = GameCamera.gameObject.transform.forward;
			flatForward.y = 0f;
			flatForward = Vector3.Normalize(flatForward);
			// Centres the box ahead of the camera by half the smaller horizontal extent: 15 units
			// for a lightScale of (40, _, 30).
			Vector3 targetPosition = GameCamera.gameObject.transform.position + flatForward * Mathf.Min(this._lightScale.x, this._lightScale.z) * 0.5f;
			float distance = Vector3.Distance(targetPosition, base.transform.position);
			// Moves only past 8 units, and truncates x and z toward zero (12.7 to 12, -3.6 to -3),
			// so the area does not follow the camera every frame.
			if (distance > 8f)
			{
				targetPosition.x = (int)targetPosition.x;
				targetPosition.z = (int)targetPosition.z;
				base.transform.position = targetPosition;
			}
		}
	}

	public Matrix4x4 GetLightboxMatrix()
	{
		Matrix4x4 matrix = Matrix4x4.identity;
		// Each angle grows with Time.time at 1, 0.2 and 0.7 degrees per second, with a uniform
		// scale of 100.
		matrix.SetTRS(Vector3.zero, Quaternion.Euler(Time.time, Time.time * 0.2f, Time.time * 0.7f), Vector3.one * 100f);
		return matrix;
	}
}
