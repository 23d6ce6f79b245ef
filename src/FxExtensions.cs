using System;
using System.Collections.Generic;
using Seltalio.UI;
using UnityEngine;

/// <summary>
/// UI attention effects on a GameObject: Highlight sweeps a shine across its widgets
/// (HighlightEffectModule), Flash fades a flash widget in and out while the locked cover is
/// removed (FlashEffectModule), FlashHighlight does the flash and then the highlight.
/// A highlight's duration is its number of sweeps, 0 meaning until ClearHighlight; interval is
/// the pause between sweeps. Without widgets, every widget below the object is highlighted.
/// </summary>
public static class FxExtensions
{
	public static HighlightEffectModule Highlight(this GameObject gameObject, float duration = 0f, float interval = HighlightEffectModule.DEFAULT_INTERVAL_SECONDS, Action onFinish = null, params UIWidget[] highlightWidgetList)
	{
		if (gameObject == null)
		{
			return null;
		}
		ClearHighlight(gameObject);

		List<UIWidget> widgets = new List<UIWidget>();
		if (highlightWidgetList != null)
		{
			foreach (UIWidget widget in highlightWidgetList)
			{
				if (widget != null)
				{
					widgets.Add(widget);
				}
			}
		}
		if (widgets.Count == 0)
		{
			widgets.AddRange(gameObject.GetComponentsInChildren<UIWidget>(true));
		}
		if (widgets.Count == 0)
		{
			return null;
		}

		HighlightEffectModule module = ModuleFactory.CreateModule<HighlightEffectModule>(gameObject);
		if (module == null)
		{
			return null;
		}
		if (onFinish != null)
		{
			module.onFinish += onFinish;
		}
		module.Play(widgets, Mathf.Max(0, Mathf.RoundToInt(duration)), interval);
		return module;
	}

	public static HighlightEffectModule Highlight(this GameObject gameObject, float duration, params UIWidget[] highlightWidgetList)
	{
		return Highlight(gameObject, duration, HighlightEffectModule.DEFAULT_INTERVAL_SECONDS, null, highlightWidgetList);
	}

	public static HighlightEffectModule Highlight(this GameObject gameObject, params UIWidget[] highlightWidgetList)
	{
		return Highlight(gameObject, 0f, HighlightEffectModule.DEFAULT_INTERVAL_SECONDS, null, highlightWidgetList);
	}

	/// <summary>
	/// Ends the highlights on the object; the widgets get their normal look back.
	/// </summary>
	public static void ClearHighlight(this GameObject gameObject)
	{
		if (gameObject == null)
		{
			return;
		}
		foreach (HighlightEffectModule module in gameObject.GetComponentsInChildren<HighlightEffectModule>(true))
		{
			if (module != null && module.transform.parent == gameObject.transform)
			{
				module.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(module.gameObject);
			}
		}
	}

	public static FlashEffectModule Flash(this GameObject gameObject, UIWidget flashWidget, GameObject lockedCover, Action onFinish = null)
	{
		if (gameObject == null)
		{
			return null;
		}
		FlashEffectModule module = FindFlash(gameObject);
		if (module == null)
		{
			module = ModuleFactory.CreateModule<FlashEffectModule>(gameObject);
		}
		if (module != null)
		{
			module.Animate(flashWidget, lockedCover, onFinish);
		}
		return module;
	}

	public static void FlashHighlight(this GameObject gameObject, UIWidget flashWidget, GameObject lockedCover, float duration = 0f, float interval = HighlightEffectModule.DEFAULT_INTERVAL_SECONDS, Action onFinish = null, params UIWidget[] highlightWidgetList)
	{
		Flash(gameObject, flashWidget, lockedCover, () => Highlight(gameObject, duration, interval, onFinish, highlightWidgetList));
	}

	public static void FlashHighlight(this GameObject gameObject, UIWidget flashWidget, GameObject lockedCover, params UIWidget[] highlightWidgetList)
	{
		FlashHighlight(gameObject, flashWidget, lockedCover, 0f, HighlightEffectModule.DEFAULT_INTERVAL_SECONDS, null, highlightWidgetList);
	}

	/// <summary>
	/// Stops a running flash (hiding its widget and the locked cover) and ends the highlights.
	/// </summary>
	public static void ClearFlashHighlight(this GameObject gameObject)
	{
		if (gameObject == null)
		{
			return;
		}
		FlashEffectModule flash = FindFlash(gameObject);
		if (flash != null)
		{
			flash.Stop();
		}
		ClearHighlight(gameObject);
	}

	/// <summary>
	/// Shortens the remaining life of the particles alive now to at most maxLifetime seconds.
	/// </summary>
	public static void ClampParticleLifeTime(this ParticleSystem particleSystem, float maxLifetime)
	{
		if (particleSystem == null)
		{
			return;
		}
		var particles = new ParticleSystem.Particle[particleSystem.particleCount];
		int count = particleSystem.GetParticles(particles);
		for (int i = 0; i < count; i++)
		{
			particles[i].lifetime = Mathf.Clamp(particles[i].lifetime, 0f, maxLifetime);
		}
		particleSystem.SetParticles(particles, count);
	}

	/// <summary>
	/// Starts (or stops) every particle system in the list.
	/// </summary>
	public static void PlayParticles(this List<ParticleSystem> particleSystems, bool play)
	{
		if (particleSystems == null)
		{
			return;
		}
		foreach (ParticleSystem particleSystem in particleSystems)
		{
			if (particleSystem == null)
			{
				continue;
			}
			if (play)
			{
				particleSystem.Play();
			}
			else
			{
				particleSystem.Stop();
			}
		}
	}

	private static FlashEffectModule FindFlash(GameObject gameObject)
	{
		foreach (FlashEffectModule module in gameObject.GetComponentsInChildren<FlashEffectModule>(true))
		{
			if (module != null && module.transform.parent == gameObject.transform)
			{
				return module;
			}
		}
		return null;
	}
}
