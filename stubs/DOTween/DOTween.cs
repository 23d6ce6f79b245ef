// Stand-in for DOTween (DG.Tweening): the DOTween entry points the game calls (generic To tweens,
// ToAlpha, Punch, Sequence, Kill by target) and the manager that advances every free tween once a
// frame. The first tween made creates a hidden "[DOTween]" GameObject, kept across scene loads,
// whose MonoBehaviour updater drives the manager from its Update with Time.deltaTime; if that object
// is destroyed, the tweens it drove are dropped and the next tween makes a new one.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		/// <summary>Tweens a value that lives nowhere but in the setter's calls, from startValue to endValue.</summary>
		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return new TweenerCore<float>(() => startValue, setter, endValue, duration, TweenMath.Lerp);
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new TweenerCore<float>(getter, setter, endValue, duration, TweenMath.Lerp);
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return new TweenerCore<Color>(getter, setter, endValue, duration, TweenMath.Lerp);
		}

		/// <summary>Tweens only the alpha of a colour; the other channels are read anew on each write.</summary>
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return new TweenerCore<float>(() => getter().a, a =>
			{
				Color c = getter();
				c.a = a;
				setter(c);
			}, endValue, duration, TweenMath.Lerp);
		}

		/// <summary>Shakes a value towards direction and back, vibrato times, ending where it started.</summary>
		public static Tweener Punch(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 direction, float duration, int vibrato = 10, float elasticity = 1f)
		{
			return TweenMath.NewPunch(getter, setter, direction, duration, vibrato, elasticity);
		}

		public static DG.Tweening.Sequence Sequence()
		{
			return new DG.Tweening.Sequence();
		}

		/// <summary>Kills the free tweens whose target is targetOrId; returns how many.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			return TweenManager.KillByTarget(targetOrId, complete);
		}
	}

	internal static class TweenManager
	{
		private static readonly List<Tween> _tweens = new List<Tween>();
		private static readonly List<Tween> _pass = new List<Tween>();

		internal static void Add(Tween tween)
		{
			DOTweenComponent.Ensure();
			_tweens.Add(tween);
		}

		internal static void Remove(Tween tween)
		{
			_tweens.Remove(tween);
		}

		internal static void Update(float deltaTime)
		{
			// Tweens made by callbacks during this pass start on the next frame.
			_pass.Clear();
			_pass.AddRange(_tweens);
			foreach (Tween tween in _pass)
			{
				if (!tween.active || tween.parent != null)
				{
					continue;
				}
				try
				{
					tween.Advance(deltaTime);
				}
				catch (Exception e)
				{
					// As DOTween's safe mode does: a tween whose target fails is dropped, not the frame.
					Debug.LogWarning("DOTween: a tween's target threw and the tween was killed: " + e.Message);
					tween.Deactivate();
				}
			}
		}

		internal static void DropAll()
		{
			foreach (Tween tween in _tweens.ToArray())
			{
				tween.Deactivate();
			}
			_tweens.Clear();
		}

		internal static int KillByTarget(object targetOrId, bool complete)
		{
			if (targetOrId == null)
			{
				return 0;
			}
			List<Tween> matching = _tweens.FindAll(t => t.active && t.parent == null && Equals(t.target, targetOrId));
			foreach (Tween tween in matching)
			{
				tween.Kill(complete);
			}
			return matching.Count;
		}
	}

	internal static class TweenMath
	{
		internal static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		internal static Color Lerp(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		internal static Vector3 AddScaled(Vector3 a, Vector3 b, float scale)
		{
			return new Vector3(a.x + b.x * scale, a.y + b.y * scale, a.z + b.z * scale);
		}

		internal static Vector3 Snap(Vector3 v)
		{
			return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
		}

		/// <summary>
		/// A decaying sine: vibrato half-waves over the tween, the first crest reaching the full punch,
		/// the backward swings scaled by elasticity (0..1), and zero at both ends.
		/// </summary>
		internal static float PunchCurve(float t, int vibrato, float elasticity)
		{
			if (t <= 0f || t >= 1f)
			{
				return 0f;
			}
			int v = Math.Max(1, vibrato);
			float wave = (float)Math.Sin(Math.PI * v * t);
			if (wave < 0f)
			{
				wave *= Math.Max(0f, Math.Min(1f, elasticity));
			}
			float envelope = (1f - t) / (1f - 0.5f / v);
			return wave * Math.Min(1f, envelope);
		}

		internal static Tweener NewPunch(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			return new TweenerCore<Vector3>(getter, setter, default(Vector3), duration,
				(start, end, t) => AddScaled(start, punch, PunchCurve(t, vibrato, elasticity)));
		}

		/// <summary>
		/// Offsets for a shake in the XY plane: vibrato points a second, each turned about half a turn
		/// from the last give or take randomness degrees, shrinking to nothing at the end.
		/// </summary>
		internal static Vector3[] ShakeOffsets(float duration, float strength, int vibrato, float randomness)
		{
			int count = Math.Max(2, (int)Math.Round(vibrato * duration));
			Vector3[] offsets = new Vector3[count + 1];
			float angle = UnityEngine.Random.Range(0f, 360f);
			for (int i = 1; i < count; i++)
			{
				float amplitude = strength * (1f - (float)i / count);
				angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
				double radians = angle * Math.PI / 180.0;
				offsets[i] = new Vector3((float)Math.Cos(radians) * amplitude, (float)Math.Sin(radians) * amplitude, 0f);
			}
			return offsets;
		}

		internal static Vector3 ShakeAt(Vector3[] offsets, float t)
		{
			float position = t * (offsets.Length - 1);
			int index = (int)position;
			if (index >= offsets.Length - 1)
			{
				return offsets[offsets.Length - 1];
			}
			return Lerp(offsets[index], offsets[index + 1], position - index);
		}
	}
}

namespace DG.Tweening.Core
{
	/// <summary>The hidden updater: advances the tweens once a frame.</summary>
	public sealed class DOTweenComponent : MonoBehaviour
	{
		private static DOTweenComponent _instance;

		internal static void Ensure()
		{
			if (_instance != null)
			{
				return;
			}
			if ((object)_instance != null)
			{
				// The updater was destroyed (the engine was torn down): its tweens went with it.
				TweenManager.DropAll();
			}
			GameObject go = new GameObject("[DOTween]");
			go.hideFlags = HideFlags.HideInHierarchy;
			UnityEngine.Object.DontDestroyOnLoad(go);
			_instance = go.AddComponent<DOTweenComponent>();
		}

		private void Update()
		{
			TweenManager.Update(Time.deltaTime);
		}
	}
}
