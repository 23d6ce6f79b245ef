/*
 * Renders a blurred shadow mask around the hero and publishes it to shaders. Each Update keeps
 * shadowPlaneMaterial's quality keyword in step with the static quality, then creates or removes a
 * 512x512 target and enables or disables the camera, then makes sure a sun transform exists.
 * OnPreRender turns the camera to match the sun and backs it 20 units from Hero.ingameModel.
 * OnPostRender blurs the result and sets it, with the camera's world-to-local matrix, as global
 * shader values. OnDestroy clears the keywords and frees the texture.
 */
using Seltalio.data;
using DorteVan;
using System;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ShadowCam : MonoBehaviour
{
	public enum Quality
	{
		ANIMATED,
		BLOB,
		NONE
	}

	private const string SHADER_KEYWORD_ANIMATED = "SHADOWQUALITY_ANIMATED";

	private const string SHADER_KEYWORD_BLOB = "SHADOWQUALITY_BLOB";

	private const string SHADER_KEYWORD_NONE = "SHADOWQUALITY_NONE";

	/// <summary>
	/// Static, so one setting drives every ShadowCam; it defaults to ANIMATED, the first member.
	/// </summary>
	public static ShadowCam.Quality quality;

	public Transform sun;

	public float blurWidth = 0.5f;

	public Material shadowPlaneMaterial;

	public Material blurMaterial;

	private RenderTexture rt;

	private Transform _transform;

	private Camera _camera;

	private void OnDestroy()
	{
		this.DisableAllKeywords();
		if (this.rt != null)
		{
			// The texture is detached if it is still the active target before it is destroyed.
			if (RenderTexture.active == this.rt)
			{
				RenderTexture.active = null;
			}
			this.rt.DiscardContents();
			UnityEngine.Object.Destroy(this.rt);
			this.rt = null;
		}
	}

	private void Update()
	{
		if (this._transform == null)
		{
			this._transform = base.transform;
		}
		// The camera is set up before the sun search, so the first frame may render with no sun
		// yet.
		this.SetShaderKeyword();
		this.CameraSetup();
		this.CheckForSunObject();
	}

	private void OnPreRender()
	{
		if (this._transform == null)
		{
			return;
		}
		if (Hero.ingameModel == null)
		{
			return;
		}
		if (Hero.ingameModel.transform == null)
		{
			return;
		}
		if (this.sun != null)
		{
			this._transform.rotation = this.sun.rotation;
		}
		// Placed behind the hero along the sun direction, so the hero sits inside the orthographic
		// view.
		this._transform.position = Hero.ingameModel.transform.position - this._transform.forward * 20f;
	}

	private void OnPostRender()
	{
		if (this.rt != null)
		{
			this.BlurShadowTexture();
			Shader.SetGlobalTexture("_Character_Shadow_Mask", this.rt);
			// The matrix lets shaders map world positions into this camera's space to sample the
			// mask.
			Shader.SetGlobalMatrix("_Character_Shadow_Mask_Matrix", this._transform.worldToLocalMatrix);
		}
	}

	private void BlurShadowTexture()
	{
		if (this.blurMaterial != null)
		{
			RenderTexture temporary = RenderTexture.GetTemporary(this.rt.width, this.rt.height, 0);
			this.blurMaterial.SetVector("_VelocityChannels", Vector3.right * this.blurWidth);
			// A separable blur in two passes: pass 1 runs horizontally into the temporary texture,
			// then vertically back into rt.
			Graphics.Blit(this.rt, temporary, this.blurMaterial, 1);
			this.blurMaterial.SetVector("_VelocityChannels", Vector3.up * this.blurWidth);
			Graphics.Blit(temporary, this.rt, this.blurMaterial, 1);
			RenderTexture.ReleaseTemporary(temporary);
		}
	}

	private void CameraSetup()
	{
		if (this._camera == null)
		{
			this._camera = base.GetComponent<Camera>();
		}
		if (ShadowCam.quality == ShadowCam.Quality.ANIMATED)
		{
			if (this.rt == null)
			{
				this._camera = base.GetComponent<Camera>();
				this.rt = new RenderTexture(512, 512, 0);
				this.rt.name = "Character_Shadow_Mask";
				this._camera.targetTexture = this.rt;
				this._camera.orthographic = true;
				// A size of 15 means the view spans 30 world units vertically; depth -4 renders
				// ahead of cameras with higher depth.
				this._camera.orthographicSize = 15f;
				this._camera.enabled = true;
				this._camera.depth = -4f;
			}
		}
		else
		{
			// Any other quality turns the camera off and frees the target; rt becomes null, so
			// OnPostRender skips publishing.
			this._camera.enabled = false;
			if (this.rt != null)
			{
				this.rt.DiscardContents();
				UnityEngine.Object.Destroy(this.rt);
				this.rt = null;
			}
		}
	}

	private void SetShaderKeyword()
	{
		switch (ShadowCam.quality)
		{
		case ShadowCam.Quality.ANIMATED:
			// Keywords change only when the wanted one is off, and clearing all three first leaves
			// exactly one enabled.
			if (!this.shadowPlaneMaterial.IsKeywordEnabled("SHADOWQUALITY_ANIMATED"))
			{
				this.DisableAllKeywords();
				this.shadowPlaneMaterial.EnableKeyword("SHADOWQUALITY_ANIMATED");
			}
			break;
		case ShadowCam.Quality.BLOB:
			if (!this.shadowPlaneMaterial.IsKeywordEnabled("SHADOWQUALITY_BLOB"))
			{
				this.DisableAllKeywords();
				this.shadowPlaneMaterial.EnableKeyword("SHADOWQUALITY_BLOB");
			}
			break;
		case ShadowCam.Quality.NONE:
			if (!this.shadowPlaneMaterial.IsKeywordEnabled("SHADOWQUALITY_NONE"))
			{
				this.DisableAllKeywords();
				this.shadowPlaneMaterial.EnableKeyword("SHADOWQUALITY_NONE");
			}
			break;
		}
	}

	private void DisableAllKeywords()
	{
		this.shadowPlaneMaterial.DisableKeyword("SHADOWQUALITY_ANIMATED");
		this.shadowPlaneMaterial.DisableKeyword("SHADOWQUALITY_BLOB");
		this.shadowPlaneMaterial.DisableKeyword("SHADOWQUALITY_NONE");
	}

	/// <summary>
	/// The search order is a SunVector in the scene, then an object named "Sun", then a new "__Sun"
	/// 40 units up. Its 90 degree X rotation points its forward straight down.
	/// </summary>
	private void CheckForSunObject()
	{
		if (this.sun == null)
		{
			SunVector sunVector = UnityEngine.Object.FindObjectOfType<SunVector>();
			if (sunVector != null)
			{
				this.sun = sunVector.transform;
			}
		}
		if (this.sun == null)
		{
			GameObject sunObject = GameObject.Find("Sun");
			if (sunObject != null)
			{
				this.sun = sunObject.transform;
			}
		}
		if (this.sun == null)
		{
			GameObject newSun = new GameObject("__Sun");
			newSun.transform.position = Vector3.up * 40f;
			newSun.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			newSun.AddComponent<SunVector>();
			this.sun = newSun.transform;
		}
	}
}
