/*
 * Runs a loot bar through a cycle kept in _phase: Hidden, AnimatingIn, Shown, Waiting,
 * AnimatingOut, then Hidden again. Subclasses supply the counting and drawing through four
 * abstract hooks. Show starts the in-animation from Hidden, or cancels a pending hide when
 * Waiting. Hide only starts the out-animation from Shown. While Shown or Waiting, Update calls
 * UpdateStats and then UpdateUI each frame while CanCountUp is true. AnimateOut holds the bar open
 * until counting stops and then for INVENTORY_SHOW_DURATION more seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.UI
{
    public abstract class QuickLootBaseBarModule : UIModule
    {
        /// <summary>
        /// Picks how AnimateIn and AnimateOut move the bar: SlideFadeIn tweens position and alpha,
        /// while Unroll slides _offset along x.
        /// </summary>
        public enum AnimationType
        {
            SlideFadeIn,
            Unroll
        }

        /// <summary>
        /// Waiting is the only phase from which Show can return straight to Shown without
        /// animating.
        /// </summary>
        protected enum Phase
        {
            Hidden,
            AnimatingIn,
            Shown,
            Waiting,
            AnimatingOut
        }

        protected const float INVENTORY_MARGIN = 25f;
        [SerializeField] protected float INVENTORY_SLIDE_DURATION = 0.5f;
        [SerializeField] protected float INVENTORY_SHOW_DURATION = 2f;
        [SerializeField] private UIPanel _panel;
        [SerializeField] private Transform _offset;
        public AnimationType animationType = AnimationType.Unroll;
        /// <summary>
        /// Written by Show, Reset and the animation coroutines; ready and hidden only read it.
        /// </summary>
        protected Phase _phase;

        /// <summary>
        /// Cancel resumes notifications only when this is true and then clears it, so they are not
        /// resumed twice.
        /// </summary>
        protected bool _pausedNotifications;

        public event Action OnShow;
        public event Action OnHide;

        public override void Init(object preparePayload = null)
        {
            base.Init();

            Reset();
            UpdateFromHero();
        }

        /// <summary>
        /// Stopping coroutines first keeps a running AnimateIn or AnimateOut from overwriting
        /// _phase after it is set to Hidden here; no OnHide is raised.
        /// </summary>
        public void Reset()
        {
            StopAllCoroutines();
            _phase = Phase.Hidden;
            _panel.alpha = 0;
            _offset.localPosition = Vector3.zero;
            base.Hide();
        }

        /// <summary>
        /// Four slide durations, which is 2 s with the default 0.5 s.
        /// </summary>
        protected float notificationResumeDelay
        {
            get { return INVENTORY_SLIDE_DURATION * 4; }
        }

        public bool ready
        {
            get { return _phase == Phase.Shown; }
        }

        public bool hidden
        {
            get { return _phase == Phase.Hidden; }
        }

        /// <summary>
        /// Calls made while AnimatingIn, AnimatingOut or already Shown are ignored.
        /// </summary>
        public override void Show(object preparePayload = null)
        {
            if (_phase == Phase.Hidden)
            {
                base.Show(preparePayload);
                StartCoroutine(AnimateIn());
            }
            else if (_phase == Phase.Waiting)
            {
                // Stopping coroutines cancels the AnimateOut that was waiting to hide the bar, so
                // the bar stays up and listeners get OnShow again.
                StopAllCoroutines();
                _phase = Phase.Shown;
                OnShow.SafeInvoke();
            }
        }

        /// <summary>
        /// Calls in any other phase are ignored, so a Hide that arrives during AnimatingIn is lost.
        /// </summary>
        public override void Hide()
        {
            if (_phase == Phase.Shown)
                StartCoroutine(AnimateOut());
        }

        private void Update()
        {
            // Counting goes on in Waiting so the values keep moving while AnimateOut holds the bar
            // open.
            if (_phase == Phase.Shown || _phase == Phase.Waiting)
            {
                if (CanCountUp())
                {
                    UpdateStats();
                    UpdateUI();
                }
            }
        }

        public virtual void Cancel()
        {
            if (_pausedNotifications)
            {
                UIController.instance.ResumeAllNotifications(notificationResumeDelay);
                _pausedNotifications = false;
            }
        }

        protected virtual IEnumerator AnimateIn()
        {
            _phase = Phase.AnimatingIn;

            switch (animationType)
            {
                case AnimationType.SlideFadeIn:
                    // Waiting on the nested coroutine keeps _phase at AnimatingIn until the
                    // animation ends; any other animationType goes straight to Shown.
                    yield return StartCoroutine(AnimateSlide(animateIn: true));
                    break;
                case AnimationType.Unroll:
                    yield return StartCoroutine(AnimateUnroll(animateIn: true));
                    break;
            }

            _phase = Phase.Shown;
            OnShow.SafeInvoke();
        }

        protected virtual IEnumerator AnimateOut()
        {
            _phase = Phase.Waiting;

            // Stays in Waiting while the subclass still has values to count, then lingers for
            // INVENTORY_SHOW_DURATION; a Show during this time stops this coroutine.
            while (CanCountUp())
                yield return null;

            yield return new WaitForSeconds(INVENTORY_SHOW_DURATION);
            _phase = Phase.AnimatingOut;

            switch (animationType)
            {
                case AnimationType.SlideFadeIn:
                    yield return StartCoroutine(AnimateSlide(animateIn: false));
                    break;
                case AnimationType.Unroll:
                    yield return StartCoroutine(AnimateUnroll(animateIn: false));
                    break;
            }

            base.Hide();
            // _phase is Hidden before OnHide fires, so listeners that read hidden get true.
            _phase = Phase.Hidden;
            OnHide.SafeInvoke();
        }

        public abstract void UpdateFromHero();
        protected abstract void UpdateUI();
        protected abstract bool CanCountUp();
        protected abstract void UpdateStats();

        protected IEnumerator AnimateSlide(bool animateIn)
        {
            int parentOffset = 0;
            UIWidget parentAnchor = transform.parent.GetComponent<UIWidget>();
            // The off-screen position lies below by half the clip height plus the parent's bottom
            // anchor offset and half its height, negated.
            parentOffset = parentAnchor.bottomAnchor.absolute + parentAnchor.height / 2;
            // Sliding out starts from wherever the bar sits now rather than from zero.
            Vector3 moveFrom = animateIn ? new Vector3(0, (_panel.finalClipRegion.w / 2 + parentOffset) * -1, 0) : transform.localPosition;
            Vector3 moveTo = animateIn ? Vector3.zero : new Vector3(0, (_panel.finalClipRegion.w / 2 + parentOffset) * -1, 0);
            int alphaFrom = animateIn ? 0 : 1;
            int alphaTo = animateIn ? 1 : 0;
            var move = TweenPosition.Begin(gameObject, INVENTORY_SLIDE_DURATION, moveTo);
            move.from = moveFrom;
            move.method = UITweener.Method.EaseOut;
            var fade = TweenAlpha.Begin(gameObject, INVENTORY_SLIDE_DURATION, alphaTo);
            fade.from = alphaFrom;
            fade.method = UITweener.Method.EaseOut;

            // The tweens run on their own; this wait only lets a caller's yield end when they are
            // due to finish.
            yield return new WaitForSeconds(INVENTORY_SLIDE_DURATION);
            yield break;
        }

        protected IEnumerator AnimateUnroll(bool animateIn)
        {
            // The panel stays fully opaque in both directions, including while unrolling out.
            _panel.alpha = 1f;
            float fullWidth = _panel.finalClipRegion.z;
            float t = 0f;
            Vector3 p = Vector3.zero;

            while (t < INVENTORY_SLIDE_DURATION)
            {
                float progress = t / INVENTORY_SLIDE_DURATION;
                // Reversing progress makes the in-animation run from -fullWidth to 0. With a 0.5 s
                // duration at t = 0.125, progress is 0.25, so x is -0.75 × fullWidth going in and
                // -0.25 × fullWidth going out.
                progress = animateIn ? 1f - progress : progress;
                p = _offset.localPosition;
                p.x = -fullWidth * progress;
                _offset.localPosition = p;
                yield return null;
                t += Time.deltaTime;
            }

            // Frame steps rarely land exactly on the duration, so the end position is set
            // explicitly.
            p = _offset.localPosition;
            p.x = animateIn ? 0f : -fullWidth;
            _offset.localPosition = p;
        }
    }
}
