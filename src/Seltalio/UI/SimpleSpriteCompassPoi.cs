/*
 * Compass marker drawn as one UISprite whose alpha, scale and draw depth follow its distance band.
 * OnRangeChange applies a band's look at once on the first assignment, while range is still None,
 * and tweens over TWEEN_DURATION on later changes. A repeat of the current band does nothing.
 * Nearer bands get a higher depth so they draw over farther ones, while Invisible keeps whatever
 * depth was last set. The creator must set sprite before any range change or alpha call.
 */
using System;
using UnityEngine;

namespace Seltalio.UI
{
    public class SimpleSpriteCompassPoi : CompassPoi
    {
        private const float TWEEN_DURATION = 0.3f;

        /// <summary>
        /// Set by the overlays right after construction, from the prefab's own UISprite.
        /// </summary>
        public UISprite sprite;

        public SimpleSpriteCompassPoi(GameObject poiPrefab, Vector2 worldCoordinates2D, GameObject poiParent, Vector3 worldCoordinates, GameObject inWorldObject = null)
            : base(poiPrefab, worldCoordinates2D, poiParent, worldCoordinates, inWorldObject)
        {
        }

        public override void OnRangeChange(CompassPoi.Range r)
        {
            // None marks a range that has never been assigned; PortalCompassOverlay sets it so the
            // first band is applied immediately.
            if (range == CompassPoi.Range.None)
            {
                // First range assignment is applied immediately
                switch (r)
                {
                    case CompassPoi.Range.VeryFar:
                        // Depths 15, 17, 19 and 21 rise as the band gets nearer, so closer markers
                        // draw on top.
                        sprite.alpha = CompassModule.veryFarDistanceAlpha;
                        _gameObject.transform.localScale = Vector3.one * CompassModule.veryFarSizePercentage;
                        sprite.depth = 15;
                        break;
                    case CompassPoi.Range.Far:
                        sprite.alpha = CompassModule.farDistanceAlpha;
                        _gameObject.transform.localScale = Vector3.one * CompassModule.farSizePercentage;
                        sprite.depth = 17;
                        break;
                    case CompassPoi.Range.Close:
                        sprite.alpha = CompassModule.closeDistanceAlpha;
                        _gameObject.transform.localScale = Vector3.one * CompassModule.closeSizePercentage;
                        sprite.depth = 19;
                        break;
                    case CompassPoi.Range.VeryClose:
                        sprite.alpha = CompassModule.veryCloseDistanceAlpha;
                        _gameObject.transform.localScale = Vector3.one * CompassModule.veryCloseSizePercentage;
                        sprite.depth = 21;
                        break;
                    // Invisible changes only alpha and scale, so the marker keeps its last depth.
                    case CompassPoi.Range.Invisible:
                        sprite.alpha = CompassModule.invisibleDistanceAlpha;
                        _gameObject.transform.localScale = Vector3.one * CompassModule.invisibleSizePercentage;
                        break;
                    default:
                        // Passing None or any unlisted value throws, so a marker cannot be reset
                        // to None through this method.
                        throw new ArgumentOutOfRangeException("r");
                }
            }
            else if (range != r)
            {
                // Later changes are tweened
                switch (r)
                {
                    // This branch runs only when the band actually changes; depth switches at once
                    // while alpha and scale animate.
                    case CompassPoi.Range.VeryFar:
                        TweenTo(CompassModule.veryFarDistanceAlpha, CompassModule.veryFarSizePercentage);
                        sprite.depth = 15;
                        break;
                    case CompassPoi.Range.Far:
                        TweenTo(CompassModule.farDistanceAlpha, CompassModule.farSizePercentage);
                        sprite.depth = 17;
                        break;
                    case CompassPoi.Range.Close:
                        TweenTo(CompassModule.closeDistanceAlpha, CompassModule.closeSizePercentage);
                        sprite.depth = 19;
                        break;
                    case CompassPoi.Range.VeryClose:
                        TweenTo(CompassModule.veryCloseDistanceAlpha, CompassModule.veryCloseSizePercentage);
                        sprite.depth = 21;
                        break;
                    case CompassPoi.Range.Invisible:
                        TweenTo(CompassModule.invisibleDistanceAlpha, CompassModule.invisibleSizePercentage);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("r");
                }
            }
            // The new band is stored only after the switch, so a throw leaves the old range in
            // place.
            range = r;
        }

        private void TweenTo(float alpha, float scale)
        {
            // Both tweens act on the whole game object with the same duration and easing, so
            // fading and resizing stay in step.
            TweenAlpha.Begin(gameObject, TWEEN_DURATION, alpha).method = UITweener.Method.EaseInOut;
            TweenScale.Begin(gameObject, TWEEN_DURATION, Vector3.one * scale).method = UITweener.Method.EaseInOut;
        }

        public override void SetAlphaPOI(float alpha)
        {
            // Alpha is set directly here, with no tween.
            sprite.alpha = alpha;
        }
    }
}
