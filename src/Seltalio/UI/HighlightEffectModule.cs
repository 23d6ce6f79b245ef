/*
 * Sweeps a highlight across a set of sprites and labels. Play records each widget's original
 * atlas, material or bitmap font and marks the module Playing. The Animate coroutine then computes
 * start and end UV offsets from the widgets' combined bounds and moves each widget onto a cloned
 * atlas, font or material that uses an overlay shader. It also hooks RenderWidget so every render
 * writes the current offset. The offset is lerped from start to end once per pass, with a wait
 * after each pass, for the requested count or without end when the count is 0. Finish restores the
 * originals, destroys the clones, raises onFinish and destroys this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Seltalio.Common.Extensions;

using UnityEngine;

namespace Seltalio.UI
{
    public class HighlightEffectModule : UIModule
    {
        enum State
        {
            Idle = 0,
            Playing,
            Finished
        }

        private const string OVERLAY_TEX = "_OverlayTex";
        private const string OVERLAY_ALPHA = "_OverlayAlpha";

        public const float DEFAULT_INTERVAL_SECONDS = 3f;

        /// <summary>
        /// Idle until Play and Playing while running; Finish sets Finished, which also stops
        /// OnDisable from finishing twice.
        /// </summary>
        State _state = State.Idle;

        [SerializeField]
        private Material atlasEffectMaterial;
        [SerializeField]
        private Material labelEffectMaterial;

        private float _highlightInterval;
        private int _highlightCount;

        /// <summary>
        /// Maps each original atlas to its effect clone, so sprites that share an atlas share one
        /// clone and CloneAtlas builds it only once.
        /// </summary>
        Dictionary<UIAtlas, UIAtlas> _atlasEffectVariants = new Dictionary<UIAtlas, UIAtlas>();
        Dictionary<UIFont, UIFont> _bitmapFontVariants = new Dictionary<UIFont, UIFont>();
        /// <summary>
        /// The keys are the sprites to patch, and the values are the atlases RestoreWidgets puts
        /// back.
        /// </summary>
        Dictionary<UISprite, UIAtlas> _spriteOriginalAtlases = new Dictionary<UISprite, UIAtlas>();
        /// <summary>
        /// Maps each label to its material before the swap; non-bitmap labels get it back on
        /// restore.
        /// </summary>
        Dictionary<UILabel, Material> _labels = new Dictionary<UILabel, Material>();
        Dictionary<UILabel, UIFont> _labelOriginalBitmapFonts = new Dictionary<UILabel, UIFont>();

        [SerializeField]
        Vector2 _uvStartOffset = Vector2.zero;
        [SerializeField]
        private Vector2 _uvEndOffset = Vector2.zero;

        List<UIWidget> _highlightWidgets;

        Vector2 _uvOffset;
        private Vector2 _startUv;
        private Vector2 _endUv;
        /// <summary>
        /// Sweep speed in UV units per second; Animate divides it by the sweep width to get
        /// progress per second.
        /// </summary>
        public float scrollDistancePerSec = 0.25f;

        public event Action onFinish;

        public bool finished { get { return _state == State.Finished; } }

        IEnumerator Animate()
        {
            yield return null;

            SetupUVParams();
            PrepareWidgets();

            yield return null;

            // For example, 0.25 per second over a sweep 0.5 UV wide gives a progress rate of 0.5,
            // so one pass takes 2 s.
            var scrollDistance = scrollDistancePerSec / Mathf.Abs(_endUv.x - _startUv.x);

            // A count of 0 repeats until the object is disabled or destroyed; a count of 3 runs
            // three passes, each followed by the interval wait.
            for (var currentAnimationCount = 0;
                _highlightCount == 0 || currentAnimationCount < _highlightCount;
                currentAnimationCount++)
            {
                var progress = 0f;
                while (progress <= 1.0f)
                {
                    yield return null;
                    // The offset is sampled before progress advances, so the last sample is below
                    // 1; the assignment after the loop lands exactly on the end.
                    _uvOffset.x = Mathf.Lerp(_startUv.x, _endUv.x, progress);
                    progress += Time.unscaledDeltaTime * scrollDistance;
                }
                _uvOffset.x = _endUv.x;

                // The interval also counts unscaled time, so pauses between passes ignore the time
                // scale.
                for (var t = 0f; t < _highlightInterval; t += Time.unscaledDeltaTime)
                {
                    yield return null;
                }
            }

            Finish();
        }

        void RenderWidget(Material mat)
        {
            // Every hooked widget writes the same _uvOffset into its material, so all of them show
            // one common sweep position.
            mat.SetTextureOffset(OVERLAY_TEX, _uvOffset);
        }

        void SetupUVParams()
        {
            // Bounds are taken relative to the first UIRoot, and at least one widget must remain
            // after Play's null removal. Null entries after the first are skipped.
            var bounds = _highlightWidgets[0].CalculateBounds(UIRoot.list[0].transform);

            if (_highlightWidgets.Count > 1)
            {
                for ( var i=1; i<_highlightWidgets.Count; ++i )
                {
                    if (_highlightWidgets[i] ==  null)
                        continue;

                    bounds.Encapsulate(_highlightWidgets[i].CalculateBounds(UIRoot.list[0].transform));                    
                }
            }

            // Bounds are measured from the screen centre, and adding half the screen size moves
            // them to a bottom-left origin. With a 1024-wide screen, min.x -200 becomes 312. Both
            // ends use the bottom edge, and only x is lerped later, so the sweep is horizontal.
            _startUv = ScreenToUvStart(
                bounds.min.x + UIRootScaler.screenWidth / 2,
                bounds.min.y + UIRootScaler.screenHeight / 2);
            _endUv = ScreenToUvEnd(
                bounds.max.x + UIRootScaler.screenWidth / 2,
                bounds.min.y + UIRootScaler.screenHeight / 2);

            _uvOffset = _startUv;
        }

        void PrepareWidgets()
        {
            foreach (var sprite in _spriteOriginalAtlases.Keys)
            {
                if (!sprite) continue;

                CloneAtlas(sprite.atlas);

                sprite.atlas = _atlasEffectVariants[sprite.atlas];
                sprite.onRender += RenderWidget;
                sprite.CreatePanel();
            }

            foreach (var label in _labels.Keys)
            {
                if (!label) continue;

                if (label.bitmapFont != null)
                {
                    // Each bitmap-font label gets its own font clone, kept across scene loads
                    // until CleanUp destroys it.
                    var fontClone = Instantiate(label.bitmapFont);
                    DontDestroyOnLoad(fontClone.gameObject);

                    // A font without an atlas gets a material copy using the atlas effect shader,
                    // with its overlay texture, offset, scale and alpha copied over.
                    if (fontClone.atlas == null)
                    {
                        fontClone.material = new Material(fontClone.material)
                        {
                            shader = atlasEffectMaterial.shader
                        };
                        fontClone.material.SetTexture(OVERLAY_TEX,
                            atlasEffectMaterial.GetTexture(OVERLAY_TEX));
                        fontClone.material.SetTextureOffset(OVERLAY_TEX,
                            atlasEffectMaterial.GetTextureOffset(OVERLAY_TEX));
                        fontClone.material.SetTextureScale(OVERLAY_TEX,
                            atlasEffectMaterial.GetTextureScale(OVERLAY_TEX));
                        fontClone.material.SetFloat(OVERLAY_ALPHA,
                            atlasEffectMaterial.GetFloat(OVERLAY_ALPHA));
                    }
                    else
                    {
                        CloneAtlas(fontClone.atlas);
                        fontClone.atlas = _atlasEffectVariants[label.bitmapFont.atlas];
                    }

                    _bitmapFontVariants[label.bitmapFont] = fontClone;
                    label.bitmapFont = fontClone;
                }
                else
                {
                    // A label without a bitmap font gets a copy of its material with the label
                    // effect shader and overlay settings. Its original material stays in _labels.
                    label.material = new Material(label.material)
                    {
                        shader = labelEffectMaterial.shader
                    };
                    label.material.SetTexture
                        (OVERLAY_TEX, labelEffectMaterial.GetTexture(OVERLAY_TEX));
                    label.material.SetTextureOffset
                        (OVERLAY_TEX, labelEffectMaterial.GetTextureOffset(OVERLAY_TEX));
                    label.material.SetTextureScale
                        (OVERLAY_TEX, labelEffectMaterial.GetTextureScale(OVERLAY_TEX));
                    label.material.SetFloat(OVERLAY_ALPHA,
                        labelEffectMaterial.GetFloat(OVERLAY_ALPHA));
                }
                label.onRender += RenderWidget;
                label.CreatePanel();
            }
        }

        void RestoreWidgets()
        {
            foreach (var sprite in _spriteOriginalAtlases.Keys)
            {
                if (sprite == null) continue;

                sprite.onRender -= RenderWidget;
                sprite.atlas = _spriteOriginalAtlases[sprite];
                sprite.CreatePanel();
            }

            foreach (var label in _labels.Keys)
            {
                if (label == null) continue;

                label.onRender -= RenderWidget;

                // Bitmap-font labels now hold the clone, so they get their recorded original font;
                // all other labels get their recorded material back.
                if (label.bitmapFont != null)
                {
                    label.bitmapFont = _labelOriginalBitmapFonts[label];
                }
                else
                {
                    label.material = _labels[label];
                }
                label.CreatePanel();
            }
        }

        void CloneAtlas(UIAtlas atlas)
        {
            if (_atlasEffectVariants.ContainsKey(atlas))
                return;

            // Clones the atlas's replacement when it has one, otherwise the atlas itself.
            var atlasClone = Instantiate(atlas.replacement ?? atlas);
            DontDestroyOnLoad(atlasClone.gameObject);

            // A fresh material instance per clone carries that atlas's texture, so the shared
            // atlasEffectMaterial asset is not changed.
            var mat = Instantiate(atlasEffectMaterial);
            mat.mainTexture = atlasClone.texture;
            atlasClone.ReplaceSpriteMaterial(mat);

            _atlasEffectVariants[atlas] = atlasClone;
        }

        void CleanUp()
        {
            // Clones were kept alive across scene loads, so they must be destroyed here
            // explicitly.
            foreach (var font in _bitmapFontVariants.Values)
            {
                if (font)
                {
                    font.gameObject.Destroy();
                }
            }
            _labelOriginalBitmapFonts.Clear();

            foreach (var atlas in _atlasEffectVariants.Values)
            {
                if (atlas)
                {
                    atlas.gameObject.Destroy();
                }
            }
            _atlasEffectVariants.Clear();
        }

        void Finish()
        {
            // The state is set before Destroy, so the OnDisable caused by destruction does not
            // call Finish again.
            _state = State.Finished;

            RestoreWidgets();
            CleanUp();

            onFinish.SafeInvoke();
            // Clearing the event makes each handler run only once.
            onFinish = null;

            Destroy(gameObject);
        }

        void OnEnable()
        {
            // This starts a Play that was requested while the object was inactive.
            if (_state == State.Playing)
            {
                StartCoroutine(Animate());
            }
        }

        void OnDisable()
        {
            // Disabling the module mid-play restores the widgets and destroys it, instead of
            // leaving them on effect materials.
            if (_state == State.Playing)
            {
                Finish();
            }
        }

        public void Play(List<UIWidget> highlightWidgets, int highlightCount, float highlightInterval)
        {
            // The loop walks backwards so RemoveAt does not skip entries; it edits the caller's
            // list, which is then kept as _highlightWidgets.
            for (var i = highlightWidgets.Count - 1; i >= 0; --i)
            {
                if (!highlightWidgets[i])
                {
                    highlightWidgets.RemoveAt(i);
                }
            }

            _highlightCount = highlightCount;
            _highlightInterval = highlightInterval;
            _highlightWidgets = highlightWidgets;

            foreach (var widget in _highlightWidgets)
            {
                var sprite = widget as UISprite;
                if (sprite != null)
                {
                    _spriteOriginalAtlases[sprite] = sprite.atlas;
                }
                else
                {
                    var label = widget as UILabel;
                    if (label != null)
                    {
                        _labels[label] = label.material;
                        if (label.bitmapFont != null)
                        {
                            _labelOriginalBitmapFonts[label] = label.bitmapFont;
                        }
                    }
                }
            }

            _state = State.Playing;
            if (gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
                StartCoroutine(Animate());
            }
        }

        Vector2 ScreenToUv(float x, float y)
        {
            // Converts to a negated fraction of the screen, scaled by the overlay texture scale.
            // For example, x 512 on a 1024-wide screen with scale 2 gives -1.0.
            return new Vector2(
                -x / UIRootScaler.screenWidth * atlasEffectMaterial.GetTextureScale(OVERLAY_TEX).x,
                -y / UIRootScaler.screenHeight * atlasEffectMaterial.GetTextureScale(OVERLAY_TEX).y);
        }

        Vector2 ScreenToUvStart(float left, float bottom)
        {
            return ScreenToUv(left,bottom) + _uvStartOffset;
        }

        Vector2 ScreenToUvEnd(float right, float bottom)
        {
            return ScreenToUv(right,bottom) + _uvEndOffset;
        }
    }
}
