/*
 * Animates local scale as scaleCurve value × baseScale × scaleFactor, and shows the renderer only
 * while the animation runs. Awake caches and hides the renderer and fills any non-positive
 * baseScale axis from the transform, so Play relies on Awake having run. The coroutine reads
 * scaleFactor and duration anew, so other code can change them while it plays.
 */
using System;
using System.Collections;
using JetBrains.Annotations;
using UnityEngine;

public class Scaler : MonoBehaviour
{
	[Header("Scale of 0 or less will default to transform scale")] 
	public Vector3 baseScale = Vector3.zero;

	public bool loop;
	public bool playOnEnable;
	public bool ignoreTimeScale;
	
	[Range(0, 10)] 
	public float scaleFactor = 1f;

	/// <summary>
	/// The default curve is constant at 1, so the scale simply holds baseScale × scaleFactor.
	/// </summary>
	public AnimationCurve scaleCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);

	public float duration = 1f;

	private Renderer _renderer;
	

	[ContextMenu("Play")]
	public void Play()
	{
		StartCoroutine(Animate());
	}

	public void Stop()
	{
		StopAllCoroutines();
		_renderer.enabled = false;
	}

	private IEnumerator Animate()
	{
		yield return null;
		// The renderer becomes visible one frame after Play.
		_renderer.enabled = true;
		float currentDur = 0f;
		while (currentDur < duration)
		{
			float curveVal = scaleCurve.Evaluate(currentDur / duration);
			// Example: baseScale (1,1,1), scaleFactor 2 and a curve value of 0.5 give a scale of
			// (1,1,1).
			transform.localScale = curveVal * baseScale * scaleFactor;
			currentDur += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			// With loop set, time wraps back by one duration, so the loop never ends by itself;
			// Stop ends it.
			if (loop && currentDur > duration)
			{
				currentDur -= duration;
			}
			yield return null;
		}
		// The final scale ignores the curve's end value and settles on baseScale × scaleFactor.
		transform.localScale = baseScale * scaleFactor;
		_renderer.enabled = false;
	}

	[UsedImplicitly]
	private void Awake()
	{
		_renderer = GetComponent<Renderer>();
		_renderer.enabled = false;
		Vector3 transformScale = transform.localScale;
		if (baseScale.x <= 0f) baseScale.x = transformScale.x;
		if (baseScale.y <= 0f) baseScale.y = transformScale.y;
		if (baseScale.z <= 0f) baseScale.z = transformScale.z;
	}

	[UsedImplicitly]
	private void OnEnable()
	{
		if (playOnEnable)
		{
			Play();
		}
	}

	private void OnDisable()
	{
		_renderer.enabled = false;
	}

	[ContextMenu("Set current scale -> base scale")]
	private void SetBaseScale()
	{
		baseScale = transform.localScale;
	}
	
	[ContextMenu("Set basescale -> current scale")]
	private void SetTransformScale()
	{
		transform.localScale = baseScale;
	}
}
