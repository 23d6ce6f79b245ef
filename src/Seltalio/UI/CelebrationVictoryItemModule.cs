/*
 * Plays a victory emblem celebration. The emblem zooms from initialScale down to idleScale while
 * fading in, and the module reports idle. It then waits until the inherited _skip flag is set
 * before shrinking to finalScale and fading out. Begin, idle, show-next and finish are signalled
 * in that order.
 */
using UnityEngine;
using System.Collections;

namespace Seltalio.UI
{
	public class CelebrationVictoryItemModule : CelebrationItemModule
	{
		public static CelebrationVictoryItemModule Prepare (GameObject parent)
		{
			return ModuleFactory.CreateModule<CelebrationVictoryItemModule> (parent, string.Empty);
		}

		[SerializeField] private GameObject emblem;

		[SerializeField] private float initialScale = 3.0f;
		[SerializeField] private float idleScale = 1.0f;
		[SerializeField] private float finalScale = 0.01f;

		[SerializeField] private float zoomInDuration = 1.0f;
		[SerializeField] private float zoomOutDuration = 0.5f;

		public override void Show (object preparePayload = null)
		{
			base.Show (preparePayload);
			StartCoroutine (Animate ());

		}

		public override void Hide ()
		{
			// Stopping the coroutine here means a module hidden mid-animation never reaches
			// NotifyFinish.
			StopAllCoroutines ();
			base.Hide ();
		}

		private IEnumerator Animate ()
		{
			NotifyBegin ();

			TweenScale scale = TweenScale.Begin (emblem, zoomInDuration, new Vector3 (idleScale, idleScale, idleScale));
			scale.from = new Vector3 (initialScale, initialScale, initialScale);
			scale.method = UITweener.Method.EaseOut;

			TweenAlpha fade = TweenAlpha.Begin (emblem, zoomInDuration, 1.0f);
			fade.from = 0.0f;
			fade.method = UITweener.Method.EaseIn;
		
			yield return new WaitForSeconds (zoomInDuration);
	
			NotifyIdle ();

			// Polls once per frame. This class never sets _skip, so the emblem stays idle until
			// something else sets it.
			while (!_skip) {
				yield return null;
			}

			NotifyShowNext ();

			scale = TweenScale.Begin (emblem, zoomOutDuration, new Vector3 (finalScale, finalScale, finalScale));
			scale.from = new Vector3 (idleScale, idleScale, idleScale);
			scale.method = UITweener.Method.EaseIn;
		
			fade = TweenAlpha.Begin (emblem, zoomOutDuration, 0.0f);
			fade.from = 1.0f;
			fade.method = UITweener.Method.EaseIn;

			yield return new WaitForSeconds (zoomOutDuration);

			NotifyFinish ();
		}
	}
}
