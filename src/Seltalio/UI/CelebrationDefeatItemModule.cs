/*
 * Plays a defeat emblem as a celebration item. Prepare creates the module and stores an action to
 * run before fading out, and Show starts Animate. Animate starts the embers and a highlight
 * flicker, then zooms and fades the emblem in and reports idle. It waits for _skip before zooming
 * and fading out, then reports show-next and finish. Hide stops all coroutines, which is the only
 * way the endless flicker loop ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Seltalio.Common.Extensions;
using Seltalio.Common.Utility;
using UnityEngine;
using UnityEngine.Serialization;
using DG.Tweening;

namespace Seltalio.UI
{
	public class CelebrationDefeatItemModule : CelebrationItemModule
	{
		[FormerlySerializedAs("emblem")][SerializeField] private GameObject _emblem;


		[SerializeField] private List<ParticleSystem> embers;
		[SerializeField] private UIWidget emblemHighlight;

		[SerializeField] private float initialScale = 3.0f;
		[SerializeField] private float idleScale = 1.0f;
		[SerializeField] private float finalScale = 0.01f;

		[SerializeField] private float zoomInDuration = 1;
		[SerializeField] private float zoomOutDuration = 0.5f;

		[SerializeField] private float emberClampDuration = 1;

		private Action _preFadeOutAction;


		public static CelebrationDefeatItemModule Prepare(GameObject parent, Action preFadeOutAction)
		{
			CelebrationDefeatItemModule module = ModuleFactory.CreateModule<CelebrationDefeatItemModule>(
				parent, string.Empty);
			module._preFadeOutAction = preFadeOutAction;
			return module;
		}

		public override void Show(object preparePayload = null)
		{
			base.Show(preparePayload);
			StartCoroutine(Animate());
		}

		public override void Hide()
		{
			StopAllCoroutines();
			base.Hide();
		}

		private IEnumerator Animate()
		{
			NotifyBegin();

			foreach (ParticleSystem ember in embers)
			{
				ember.Play();
			}

			// Start Flicker
			StartCoroutine(FlickerHighlight());

			// Setup
			TweenScale scaler = TweenScale.Begin(_emblem, zoomInDuration, new Vector3(idleScale, idleScale, idleScale));
			// Overriding from after Begin makes the zoom run from initialScale (3 by default) down
			// to idleScale (1).
			scaler.from = new Vector3(initialScale, initialScale, initialScale);
			scaler.method = UITweener.Method.EaseOut;

			TweenAlpha alpher = TweenAlpha.Begin(gameObject, zoomInDuration, 1);
			alpher.from = 0;
			alpher.method = UITweener.Method.EaseIn;

			yield return new WaitForSeconds(zoomInDuration);

			NotifyIdle();

			// Polled once per frame; nothing after this point runs until _skip becomes true.
			while (!_skip)
				yield return null;

			_preFadeOutAction.SafeInvoke();

			foreach(ParticleSystem ember in embers)
			{
				ember.Stop();
				// Stop ends new emission; the particles already alive are then clamped with
				// emberClampDuration.
				ember.ClampParticleLifeTime(emberClampDuration);
			}

			scaler = TweenScale.Begin(_emblem, zoomOutDuration, new Vector3(finalScale, finalScale, finalScale));
			scaler.from = new Vector3(idleScale, idleScale, idleScale);
			scaler.method = UITweener.Method.EaseIn;

			alpher = TweenAlpha.Begin(gameObject, zoomOutDuration, 0);
			alpher.from = 1;
			alpher.method = UITweener.Method.EaseIn;

			yield return new WaitForSeconds(zoomOutDuration);

			NotifyShowNext();
			NotifyFinish();
		}

		private IEnumerator FlickerHighlight()
		{
			while(true)
			{
				float t = 0;
				float alphaTarget = KRandom.Range(0.85f, 1.0f);
				// The divisor lies between 3 and 7, so each target is chased for 1/7 ≈ 0.14 s to
				// 1/3 ≈ 0.33 s; a draw of 0 gives 0.2 s.
				float flickerPeriod = 1.0f / (5f + KRandom.Range(-2.0f, 2.0f));
				while (t < flickerPeriod)
				{
					// MoveTowards limits each step to deltaTime/0.6, so alpha moves at most about
					// 1.67 per second toward a target between 0.85 and 1.
					emblemHighlight.alpha = Mathf.MoveTowards(emblemHighlight.alpha, alphaTarget, Time.deltaTime / 0.6f);
					yield return null;
					t += Time.deltaTime;
				}
			}
		}
	}
}
