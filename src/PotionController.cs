/*
 * Drives a potion model's fluid shader, particle fire and bobbing. Awake randomizes a few shader
 * values per instance. SetFluidLevel either writes the "_Value" property at once or eases it
 * toward the target over half a second in a coroutine. EnableFire and EnableWaterBob only toggle
 * the particle list and the WaterBob component.
 */
using UnityEngine;
using System.Collections.Generic;

using JetBrains.Annotations;

using Seltalio.Common.Extensions;
using Seltalio.Common.Utility;
using Seltalio.UI;

public class PotionController : MonoBehaviour
{
	const string FLUID_PROPERTY_NAME = "_Value";

	System.Collections.IEnumerator _bubbleAnimation;

	[SerializeField] List<ParticleSystem> _fire;

	[SerializeField] GameObject _fluid;
	System.Collections.IEnumerator _fluidAnimation;
	MeshRenderer _fluidMeshRenderer;
	
	[SerializeField] WaterBob _waterBob;

	void Awake()
	{
		if (_fluidMeshRenderer == null)
		{
			_fluidMeshRenderer = _fluid.GetComponent<MeshRenderer>();
		}

		// Renderer.material returns a per-renderer material instance, so these random values give
		// each potion its own look without changing the shared material.
		_fluidMeshRenderer.material.SetFloat("_PanningRandom", KRandom.Range(-1.0f, 1.0f));
		_fluidMeshRenderer.material.SetFloat("_offsetX", KRandom.Range(0.0f, 1.0f));

		Vector4 pParams = _fluidMeshRenderer.material.GetVector("_Params03");
		pParams.x = pParams.x.Variance(0.1f);
		pParams.y = pParams.y.Variance(0.1f);
		_fluidMeshRenderer.material.SetVector("_Params03", pParams);
	}
	
	public void EnableWaterBob(bool enable)
	{
		_waterBob.enabled = enable;
	}

	public void SetFluidLevel(float val, bool instant = false)
	{
		// Stops any running level animation first, so two coroutines never write "_Value" at the
		// same time.
		if (_fluidAnimation != null)
		{
			StopCoroutine(_fluidAnimation);
		}

		// Unity cannot start coroutines on an inactive object, so in that case the level is set
		// directly.
		if (instant || !gameObject.activeInHierarchy)
		{
			_fluidMeshRenderer.material.SetFloat(FLUID_PROPERTY_NAME, val);
		}
		else
		{
			_fluidAnimation = AnimateFluidLevel(val);
			StartCoroutine(_fluidAnimation);
		}
	}
	
	public void EnableFire(bool enable)
	{
		_fire.PlayParticles(enable);
	}
	
	System.Collections.IEnumerator AnimateFluidLevel(float val)
	{
		Material mat = _fluidMeshRenderer.material;
		float oldVal = mat.GetFloat(FLUID_PROPERTY_NAME);

		const float maxDur = 0.5f;
		float curDur = 0.0f;

		while (curDur < maxDur)
		{
			// SmoothStep eases in and out. For example, going from 0.2 to 0.8, at curDur 0.25 the
			// factor is 0.5, giving 0.5.
			float newVal = Mathf.SmoothStep(oldVal, val, curDur / maxDur);
			mat.SetFloat(FLUID_PROPERTY_NAME, newVal);
			curDur += Time.deltaTime;
			yield return null;
		}

		// The loop stops before the factor reaches 1, so the exact target is written once more at
		// the end.
		mat.SetFloat(FLUID_PROPERTY_NAME, val);
	}
}
