/*
 * Flashes a widget. Alpha eases from 0 to 1 over 0.5 s with SmoothStep, the shield object is
 * hidden, alpha eases back to 0 over another 0.5 s, and then the flash is cleared and the finish
 * callback runs. If Animate is called while the object is inactive, _flash records the request and
 * OnEnable starts it later. Setting _flash false through ClearFlash ends either easing loop early.
 * Stop also halts the coroutine, so the callback is not reached.
 */
using System;
using System.Collections;

using JetBrains.Annotations;
using Seltalio.Common.Extensions;

using UnityEngine;

namespace Seltalio.UI
{
    public class FlashEffectModule : UIModule
    {
        const float POTION_FLASH_UP_DURATION = 0.5f;

        UIWidget _flashTarget;

        GameObject _shieldTarget;

        Action _flashFinishAction;

        bool _flash;

        public void Animate(UIWidget flashTrg, GameObject shieldTrg, Action flashFinishAction)
        {
            _flashTarget = flashTrg;
            _shieldTarget = shieldTrg;
            _flashFinishAction = flashFinishAction;

            // A new call stops any flash in progress, and that flash's callback is not called.
            if (gameObject.activeInHierarchy) {
                StopAllCoroutines();
                StartCoroutine(AnimateFlash());
            }
            else
                _flash = true;
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            if (_flash)
                StartCoroutine(AnimateFlash());
        }

        public void Stop()
        {
            StopAllCoroutines();
            ClearFlash();
        }

        IEnumerator AnimateFlash()
        {
            // With no flash target, the animation is skipped but ClearFlash and the callback still
            // run, so the caller is still notified.
            if (_flashTarget)
            {
                _flash = true;

                UIAudio.Play("UI_UnlockButton");

                var t = 0f;
                while (_flash && t < POTION_FLASH_UP_DURATION)
                {
                    _flashTarget.alpha = Mathf.SmoothStep(0f, 1f, t / POTION_FLASH_UP_DURATION);
                    yield return null;
                    // Time is added after the yield, so the first frame shows SmoothStep at 0. The
                    // phase ends once the frame times add up to 0.5 s.
                    t += Time.deltaTime;
                }

                if (_shieldTarget)
                {
                    _shieldTarget.SetActive(false);
                }

                t = 0f;
                while (_flash && t < POTION_FLASH_UP_DURATION)
                {
                    _flashTarget.alpha = Mathf.SmoothStep(1f, 0f, t / POTION_FLASH_UP_DURATION);
                    yield return null;
                    t += Time.deltaTime;
                }

                _flash = false;
            }

            ClearFlash();
            _flashFinishAction.SafeInvoke();
        }

        public void ClearFlash()
        {
            _flash = false;
            if (_flashTarget)
            {
                _flashTarget.alpha = 0;
            }
            if (_shieldTarget)
            {
                _shieldTarget.SetActive(false);
            }
        }
    }
}
