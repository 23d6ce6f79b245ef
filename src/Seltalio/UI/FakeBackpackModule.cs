/*
 * Plays a one-shot glow. It first grows the glow from scale 1 to 10 while fading it in over the
 * given duration, then plays both tweens in reverse. Finally it resets and hides the glow objects
 * and, at the end of a frame, invokes _finishedGlow. While a glow runs, _isRunningGlow makes
 * further TriggerGlow calls return at once. Each stage is chained through a one-shot onFinished
 * handler on the scale tween only.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Seltalio.UI
{
    public class FakeBackpackModule : MonoBehaviour
    {
        [SerializeField]
        private TweenScale glowScale;
        [SerializeField]
        private TweenAlpha glowAlpha;
        bool _isRunningGlow;
        public Action _finishedGlow;

        public void TriggerGlow(float duration)
        {
            if (_isRunningGlow)
            {
                return;
            }
            glowScale.gameObject.SetActive(true);
            glowAlpha.gameObject.SetActive(true);
            // The tween ranges and durations are set on every call, so each glow uses the duration
            // given to it.
            glowAlpha.@from = 0;
            glowAlpha.to = 1;
            glowAlpha.duration = duration;
            glowScale.@from = new Vector3(1, 1, 1);
            glowScale.to = new Vector3(10, 10, 1);
            glowScale.duration = duration;
            glowScale.PlayForward();
            glowAlpha.PlayForward();
            // One-shot registration fires FadeOut once, at the end of the forward play only.
            EventDelegate.Add(glowScale.onFinished, FadeOut, true);
            _isRunningGlow = true;
        }

        private void FadeOut()
        {
            EventDelegate.Add(glowScale.onFinished, Finished, true);
            glowScale.PlayReverse();
            glowAlpha.PlayReverse();
        }

        private void Finished()
        {
            // Both tweens are turned back to forward before being reset, so they are ready to play
            // forward on the next TriggerGlow.
            glowScale.PlayForward();
            glowAlpha.PlayForward();
            glowScale.ResetToBeginning();
            glowAlpha.ResetToBeginning();
            _isRunningGlow = false;
            StartCoroutine(FinishGlow());
            glowScale.gameObject.SetActive(false);
            glowAlpha.gameObject.SetActive(false);
        }

        IEnumerator FinishGlow()
        {
            // The callback waits until the end of the frame, after the glow objects have been
            // deactivated.
            yield return new WaitForEndOfFrame();
            if (_finishedGlow != null)
            {
                _finishedGlow();
            }
        }

    }
}
