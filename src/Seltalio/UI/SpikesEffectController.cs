/*
 * Animates three groups of spike sprites, which differ only in tween length and scale range.
 * Initiate activates every sprite, including inactive ones, and starts each one pulsing between
 * two scales after a random delay. FinishSequence retargets the TweenScale on each sprite so it
 * shrinks from its current scale to zero over the given time.
 */
using UnityEngine;

namespace Seltalio.UI
{
	public class SpikesEffectController : MonoBehaviour
	{
		[SerializeField]
		private GameObject _fadedSpikes;
		[SerializeField]
		private GameObject _smallSpikes;
		[SerializeField]
		private GameObject _bigSpikes;

		public void Initiate ()
		{
			foreach (UISprite sprite in _fadedSpikes.GetComponentsInChildren<UISprite>(true))
			{
				GameObject go = sprite.gameObject;

				go.SetActive(true);
				
				// Faded spikes pulse between 0.8 and 1.0 over 2 s, small ones between 0.4 and 0.5
				// over 1.5 s, and big ones between 0.5 and 0.75 over 1 s, with z kept at 1.
				TweenScale tween = UITweener.Begin<TweenScale>(go, 2.0f);
				
				tween.style = UITweener.Style.PingPong;
				// A random delay of 0 to 2 s per sprite keeps the pulses out of step with each
				// other.
				tween.delay = Random.Range(0f, 2f);
				tween.from = new Vector3(0.8f, 0.8f, 1.0f);
				tween.to = new Vector3(1.0f, 1.0f, 1.0f);
				
				// Resetting before playing starts each tween from its from value rather than from
				// where an earlier run stopped.
				tween.ResetToBeginning();
				tween.PlayForward();
			}

			foreach (UISprite sprite in _smallSpikes.GetComponentsInChildren<UISprite>(true))
			{
				GameObject go = sprite.gameObject;

				go.SetActive(true);
				
				TweenScale tween = UITweener.Begin<TweenScale>(go, 1.5f);
				
				tween.style = UITweener.Style.PingPong;
				tween.delay = Random.Range(0f, 2f);
				tween.from = new Vector3(0.4f, 0.4f, 1.0f);
				tween.to = new Vector3(0.5f, 0.5f, 1.0f);
				
				tween.ResetToBeginning();
				tween.PlayForward();
			}

			foreach (UISprite sprite in _bigSpikes.GetComponentsInChildren<UISprite>(true))
			{
				GameObject go = sprite.gameObject;

				go.SetActive(true);
				
				TweenScale tween = UITweener.Begin<TweenScale>(go, 1.0f);
				
				tween.style = UITweener.Style.PingPong;
				tween.delay = Random.Range(0f, 2f);
				tween.from = new Vector3(0.5f, 0.5f, 1.0f);
				tween.to = new Vector3(0.75f, 0.75f, 1.0f);
				
				tween.ResetToBeginning();
				tween.PlayForward();
			}
		}

		public void FinishSequence(float duration)
		{

			foreach (UISprite sprite in _fadedSpikes.GetComponentsInChildren<UISprite>(true))
			{
				GameObject go = sprite.gameObject;
				
				go.SetActive(true);
				
				TweenScale tween = UITweener.Begin<TweenScale>(go, 2.0f);
				// This overrides the length passed to Begin, so all three groups finish together
				// after duration seconds.
				tween.duration = duration;
				
				tween.style = UITweener.Style.Once;
				tween.delay = 0f;
				// Starting from the current localScale lets a sprite caught mid-pulse shrink
				// smoothly instead of jumping.
				tween.from = tween.transform.localScale;
				tween.to = Vector3.zero;
				
				tween.ResetToBeginning();
				tween.PlayForward();
			}

			foreach (UISprite sprite in _smallSpikes.GetComponentsInChildren<UISprite>(true))
			{
				GameObject go = sprite.gameObject;
				
				go.SetActive(true);
				
				TweenScale tween = UITweener.Begin<TweenScale>(go, 1.5f);
				tween.duration = duration;
				
				tween.style = UITweener.Style.Once;
				tween.delay = 0f;
				tween.from = tween.transform.localScale;
				tween.to = Vector3.zero;
				
				tween.ResetToBeginning();
				tween.PlayForward();
			}

			foreach (UISprite sprite in _bigSpikes.GetComponentsInChildren<UISprite>(true))
			{
				GameObject go = sprite.gameObject;
				
				go.SetActive(true);
				
				TweenScale tween = UITweener.Begin<TweenScale>(go, 1.0f);
				tween.duration = duration;
				
				tween.style = UITweener.Style.Once;
				tween.delay = 0f;
				tween.from = tween.transform.localScale;
				tween.to = Vector3.zero;
				
				tween.ResetToBeginning();
				tween.PlayForward();


			}
		}

	}
}
