/*
 * Shows how much of one material is owned against an amount needed, as an icon, an amount text and
 * a progress bar, and then animates the bar. SetupForMaterial must run first: it stops running
 * coroutines, caps the owned amount at the needed one, empties the bar and sets the text and
 * red-glow position. Animate then runs FillUpProgressBar, which eases the bar up to its value. In
 * the Small layout it next either flashes or goes straight to FadeInMaterial; in the Large layout
 * it always runs FadeInMaterial. FadeInMaterial swaps in the green fill when enough is owned, and
 * the OnBlinkStart, OnCheckmarkFadeStart and OnAnimationFinished events let callers time other
 * effects to these steps.
 */
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;
using System;
using System.Collections;

namespace Seltalio.UI
{
    public class MaterialProgressModule : UIModule
    {
        /// <summary>
        /// Uses NGUI inline color codes: {0} colors the owned amount {1}, and {2} colors the "/
        /// {3}" needed part. For example, owning 3 of 5 gives "3" in the insufficient color and "/
        /// 5" in the normal color.
        /// </summary>
        private const string LARGE_LAYOUT_AMOUNT_TEMPLATE = "[{0}]{1} [{2}]/ {3}";
        private const string SMALL_LAYOUT_AMOUNT_TEMPLATE = "{0}";
        
        public enum Layout
        {
            Small,
            Large
        }

        [SerializeField]
        private Layout layout = Layout.Large;
        
        [SerializeField]
        private GameObject frameBg;

        [SerializeField]
        private GameObject emptyFrameBg;

        [SerializeField]
        private UISprite icon;

        [SerializeField]
        private UISprite _checkmark;

        [SerializeField]
        private UILabel materialAmount;

        [SerializeField]
        private UISprite smallIcon;

        [SerializeField]
        private UIProgressBar progressBar;

        [SerializeField]
        private UISprite progressFill;

        [SerializeField]
        private UISprite progressGreenFill;
        
        [SerializeField]
        private UISprite progressFullMark;

        [SerializeField]
        private UISprite progressRedGlow;
        
        [SerializeField]
        private UISprite frameFlash;

        [SerializeField]
        private UISprite progressFillFlash;

        [SerializeField]
        private UISprite progressFullMarkFlash;

        [SerializeField]
        private Color materialAmountNormalColor = new Color32(163, 128, 78, 255);
        
        [SerializeField]
        private Color materialAmountInsufficientColor = new Color32(186, 0, 0, 255);
        
        [SerializeField]
        private Color materialAmountSufficientColor = new Color32(147, 255, 43, 255);

        [SerializeField]
        private float progressFillDuration = 0.5f;

        [SerializeField]
        private float flashDuration = 0.25f;

        [SerializeField]
        private float materialFadeDuration = 0.26f;

        /// <summary>
        /// Set by SetupForMaterial, with the owned amount capped at the needed amount, and read
        /// again by the coroutines to decide between the sufficient and insufficient visuals.
        /// </summary>
        private int _amountPresent;
        private int _amountNeeded;

        public event Action OnAnimationFinished;
        public event Action OnBlinkStart;
        public event Action OnCheckmarkFadeStart;

        /// <summary>
        /// StopAllCoroutines keeps an earlier animation from writing alphas over the new setup.
        /// Because of the cap, owning 12 of 5 is stored as 5, which gives progress 1 and counts as
        /// sufficient.
        /// </summary>
        public void SetupForMaterial(RewardType materialType, int amountPresent, int amountNeeded)
        {
            StopAllCoroutines();
            _checkmark.enabled = false;
            _amountPresent = Mathf.Min(amountPresent, amountNeeded);
            _amountNeeded = amountNeeded;
            float progressValue = (float)_amountPresent / _amountNeeded;
            bool sufficient = _amountPresent >= _amountNeeded;
            
            SetIcons(materialType);
            
            // ForceUpdate makes the empty bar show at once rather than on NGUI's next update,
            // ready for Animate to fill it.
            progressBar.value = 0;
            progressBar.ForceUpdate();
            progressFill.alpha = 1f;
            progressGreenFill.alpha = 0f;
            progressFullMark.alpha = 0f;

            switch (layout)
            {
                case Layout.Large:
                    Sprites.SelectSprite(progressFill, SpriteID.HighResAtlas_materials_popup_material_frame_blue_progress);
                    materialAmount.color = Color.white;
                    materialAmount.text = string.Format(LARGE_LAYOUT_AMOUNT_TEMPLATE,
                                                        sufficient ? NGUIText.EncodeColor(materialAmountSufficientColor) : NGUIText.EncodeColor(materialAmountInsufficientColor),
                                                        _amountPresent,
                                                        sufficient ? NGUIText.EncodeColor(materialAmountSufficientColor) : NGUIText.EncodeColor(materialAmountNormalColor),
                                                        _amountNeeded);
                    break;
                case Layout.Small:
                    // In the Small layout, a needed amount of zero hides the bar, full mark,
                    // amount, icon and frame, and shows the empty frame instead.
                    progressBar.gameObject.SetActive(_amountNeeded > 0);
                    progressFullMark.gameObject.SetActive(_amountNeeded > 0);
                    materialAmount.gameObject.SetActive(_amountNeeded > 0);
                    icon.gameObject.SetActive(_amountNeeded > 0);
                    frameBg.SetActive(_amountNeeded > 0);
                    emptyFrameBg.SetActive(_amountNeeded < 1);
                    
                    if (_amountNeeded > 0)
                    {
                        Sprites.SelectSprite(progressFill, SpriteID.HighResAtlas_gear_material_frame_blue_progress);
                        materialAmount.color = materialAmountNormalColor;
                        materialAmount.text = string.Format(SMALL_LAYOUT_AMOUNT_TEMPLATE, amountNeeded);
                        frameFlash.alpha = 0f;
                        progressFillFlash.alpha = 0f;
                        progressFullMarkFlash.alpha = 0f;
                    }
                    break;
            }
            
            // The red glow stays hidden until the fill starts. When not enough is owned, it is
            // moved to the end of the filled part: the fill's inner width (width minus the left
            // and right borders) times progress. For example, width 100, borders 10 and 10, and
            // progress 0.5 give x = 40. With no progress it sits at the fill's own x.
            progressRedGlow.alpha = 0f;
            if (!sufficient)
            {
                Vector3 newPos = progressRedGlow.transform.localPosition;
                if (progressValue > 0)
                {
                    newPos.x = (progressFill.width - progressFill.border.x - progressFill.border.z) * Mathf.Clamp01(progressValue);
                }
                else
                {
                    newPos.x = progressFill.transform.localPosition.x;
                }
                progressRedGlow.transform.localPosition = newPos;
            }
        }

        /// <summary>
        /// Unity cannot start a coroutine on an inactive object, so on an inactive module nothing
        /// animates and none of the events are raised.
        /// </summary>
        public void Animate()
        {
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(FillUpProgressBar());
            }
        }

        private void SetIcons(RewardType materialType)
        {
            switch (layout)
            {
                case Layout.Large:
                    Sprites.SelectSprite(icon, Reward.GetMaterialIcon(materialType));
                    Sprites.SelectSprite(smallIcon, Reward.GetInventoryIcon(materialType));
                    break;
                case Layout.Small:
                    Sprites.SelectSprite(icon, Reward.GetMaterialIcon(materialType));
                    break;
            }
        }

        private IEnumerator FillUpProgressBar()
        {
            // Animation is skipped only in the Small layout with nothing needed. In that case the
            // three events are still raised at once, in the same order the animated path raises
            // them.
            bool animationNeeded = layout == Layout.Large || _amountNeeded > 0;

            if (animationNeeded)
            {
                bool sufficient = _amountPresent >= _amountNeeded;
                float currentTime = 0f;
                // With nothing needed, 1 of 1 is used, so the Large layout still fills the bar to
                // full.
                int effectiveAmountPresent = _amountNeeded <= 0 ? 1 : _amountPresent;
                int effectiveAmountNeeded = _amountNeeded <= 0 ? 1 : _amountNeeded;
                float progressValue = (float)effectiveAmountPresent / effectiveAmountNeeded;
                // The curve eases from 0 to the target over progressFillDuration seconds and is
                // sampled with elapsed time each frame. The last sample can fall short of the
                // target, so the exact value is set after the loop.
                AnimationCurve curve = AnimationCurve.EaseInOut(0f, 0f, progressFillDuration, progressValue);
                progressRedGlow.alpha = 1f;
                // When nothing is owned but something is needed, the blue fill is hidden and only
                // the red glow shows on the empty bar.
                progressFill.alpha = _amountPresent <= 0 && _amountNeeded != 0 ? 0f : 1f;

                while (currentTime < progressFillDuration)
                {
                    progressBar.value = curve.Evaluate(currentTime);
                    currentTime += Time.deltaTime;
                    yield return null;
                }
                progressBar.value = progressValue;

                if (sufficient && layout == Layout.Small)
                {
                    // Waits only for Flash; Flash starts FadeInMaterial itself at the flash peak.
                    yield return StartCoroutine(Flash());
                }
                else if (layout == Layout.Small)
                {
                    // Small layout without enough owned skips the flash but still raises the
                    // blink event and runs the fade so every event is raised.
                    OnBlinkStart.SafeInvoke();
                    yield return StartCoroutine(FadeInMaterial());
                }

                if (layout == Layout.Large)
                {
                    yield return StartCoroutine(FadeInMaterial());
                }
            }
            else
            {
                OnBlinkStart.SafeInvoke();
                OnCheckmarkFadeStart.SafeInvoke();
                OnAnimationFinished.SafeInvoke();
            }
        }

        /// <summary>
        /// Ramps the three flash sprites from 0 to 1 over half of flashDuration and back down over
        /// the other half, so 0.25 seconds gives 0.125 seconds each way. All three alphas are
        /// forced to 0 at the end because the last frame can stop short.
        /// </summary>
        private IEnumerator Flash()
        {
            float currentTime = 0f;
            float halfDuration = flashDuration / 2;

            OnBlinkStart.SafeInvoke();
            
            while (currentTime < halfDuration)
            {
                float progress = currentTime / halfDuration;
                progressFillFlash.alpha = progress;
                progressFullMarkFlash.alpha = progress;
                frameFlash.alpha = progress;
                currentTime += Time.deltaTime;
                yield return null;
            }

            currentTime = 0f;
            // Started without waiting, so the material fade runs alongside the flash fading out.
            StartCoroutine(FadeInMaterial());

            while (currentTime < halfDuration)
            {
                float progress = 1f - (currentTime / halfDuration);
                progressFillFlash.alpha = progress;
                progressFullMarkFlash.alpha = progress;
                frameFlash.alpha = progress;
                currentTime += Time.deltaTime;
                yield return null;
            }

            progressFillFlash.alpha = 0f;
            progressFullMarkFlash.alpha = 0f;
            frameFlash.alpha = 0f;
        }
        
        /// <summary>
        /// Raises OnCheckmarkFadeStart, waits materialFadeDuration seconds, then raises
        /// OnAnimationFinished. When enough is owned, the green fill and full mark appear at once
        /// while the blue fill and red glow fade out over that time. Otherwise the loop only waits.
        /// </summary>
        private IEnumerator FadeInMaterial()
        {
            bool sufficient = _amountPresent >= _amountNeeded;
            float currentTime = 0f;

            OnCheckmarkFadeStart.SafeInvoke();

            if (sufficient)
            {
                progressGreenFill.alpha = 1f;
                progressFullMark.alpha = 1f;
            }

            while (currentTime < materialFadeDuration)
            {
                float progress = currentTime / materialFadeDuration;

                if (sufficient)
                {
                    progressFill.alpha = 1f - progress;
                    progressRedGlow.alpha = 1f - progress;
                }
                currentTime += Time.deltaTime;
                yield return null;
            }

            // The loop ends before progress reaches 1, so the full mark and glow are set to their
            // final alphas here.
            if (sufficient)
            {
                progressFullMark.alpha = 1f;
                progressRedGlow.alpha = 0f;
            }

            OnAnimationFinished.SafeInvoke();
        }
    }
}
