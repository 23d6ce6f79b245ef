/*
 * Shows the hero's titanite, dragon scale, black iron and hard currency counts in four labels, and
 * can slide, fade or anchor the bar when it is prepared. Refresh reads the counts from
 * Seltalio.data.Hero.inventory, writes them as invariant-culture text and realigns the layout.
 * OnEnable and OnDisable tie Refresh to the inventory's currency-change event. HandlePrepare reads
 * a MaterialBarPayload: with no animation it places the bar at once, otherwise it sets up a tween
 * and queues its start in OnShowOnce. Show then fires and clears that queue, so prepare must come
 * before Show for a tween to play.
 */
using System;
using System.Globalization;
using Seltalio.Common.Extensions;
using Seltalio.UI;
using UnityEngine;

public class MaterialBarModule : UIModule
{

    /// <summary>
    /// Settings read by HandlePrepare; positions are assigned as local positions with z set to 0,
    /// and the alpha values go either straight to the parent widget or into the alpha tween.
    /// </summary>
    public class MaterialBarPayload
    {
        public enum AnimationType { None, Slide, Fade }

        public AnimationType animationType;
        public Vector2 startPosition = Vector2.zero;
        public Vector2 endPosition = Vector2.zero;
        public float startAlpha;
        public float endAlpha = 1f;
        /// <summary>
        /// Tween length in seconds, used only by the Slide and Fade cases.
        /// </summary>
        public float duration = 0.05f;
        /// <summary>
        /// When false, HandlePrepare calls RemoveListeners.
        /// </summary>
        public bool autoRefreshMaterials = true;
        public bool useAnchor;
        /// <summary>
        /// Read only when useAnchor is true and a parent widget is set, and it must then be
        /// non-null because its transform is taken.
        /// </summary>
        public GameObject anchorContainer;
        public bool setLayer;
        public int layerToSet;

        public override string ToString()
        {
            return "MaterialBarPayload";
        }
    }

    [SerializeField]
    private UIWidget _parentWidget;

    [SerializeField]
    private UILabel _titaniteLabel;
    
    [SerializeField]
    private UILabel _dragonScaleLabel;
    
    [SerializeField]
    private UILabel _blackIronLabel;
    
    [SerializeField]
    private UILabel _hardCurrencyLabel;

    [SerializeField]
    private InventoryLayout _inventoryLayout;

    private Transform _cachedTransform;
    private Transform cachedTransform
    {
        get
        {
            // Looks up the component's transform on first use and reuses the stored reference
            // afterwards.
            return _cachedTransform ?? (_cachedTransform = transform);
        }
    }

    /// <summary>
    /// Holds the PlayForward calls queued by HandlePrepare; Show invokes them once and then clears
    /// the field, so a later Show with no new prepare does not replay the tween.
    /// </summary>
    private event Action OnShowOnce;

/// <summary>
/// Editor context-menu helpers fill the labels with fixed sample strings and realign, so the layout
/// can be checked with short and long counts, such as "99999" in every label for Set text 6.
/// </summary>
[ContextMenu("Set text 1")]
    void SetText1()
    {
        _titaniteLabel.text = "0";
        _dragonScaleLabel.text = "0";
        _blackIronLabel.text = "0";
        _hardCurrencyLabel.text = "0";
        _inventoryLayout.Align();
    }

    [ContextMenu("Set text 2")]
    void SetText2()
    {
        _titaniteLabel.text = "10";
        _dragonScaleLabel.text = "99999";
        _blackIronLabel.text = "99999";
        _hardCurrencyLabel.text = "100";
        _inventoryLayout.Align();
    }

    [ContextMenu("Set text 3")]
    void SetTex31()
    {
        _titaniteLabel.text = "99999";
        _dragonScaleLabel.text = "0";
        _blackIronLabel.text = "0";
        _hardCurrencyLabel.text = "99999";
        _inventoryLayout.Align();
    }

    [ContextMenu("Set text 4")]
    void SetText4()
    {
        _titaniteLabel.text = "1000";
        _dragonScaleLabel.text = "99999";
        _blackIronLabel.text = "100";
        _hardCurrencyLabel.text = "99999";
        _inventoryLayout.Align();
    }

    [ContextMenu("Set text 5")]
    void SetText5()
    {
        _titaniteLabel.text = "10000";
        _dragonScaleLabel.text = "99999";
        _blackIronLabel.text = "99999";
        _hardCurrencyLabel.text = "500";
        _inventoryLayout.Align();
    }

    [ContextMenu("Set text 6")]
    void SetText6()
    {
        _titaniteLabel.text = "99999";
        _dragonScaleLabel.text = "99999";
        _blackIronLabel.text = "99999";
        _hardCurrencyLabel.text = "99999";
        _inventoryLayout.Align();
    }

    public override void Show(System.Object preparePayload = null)
    {
        base.Show(preparePayload);
        if (OnShowOnce != null)
        {
            OnShowOnce.SafeInvoke();
            // Cleared after invoking so each queued tween start runs only once.
            OnShowOnce = null;
        }

        Refresh();
    }

    private void OnEnable()
    {
        // Runs Refresh on every currency change while enabled; OnDisable removes the handler so a
        // disabled bar is not updated. The immediate Refresh catches any changes made while the
        // bar was disabled.
        Seltalio.data.Hero.inventory.onCurrencyChanged += Refresh;

        Refresh();
    }

    private void OnDisable()
    {
        Seltalio.data.Hero.inventory.onCurrencyChanged -= Refresh;
    }

    /// <summary>
    /// A null argument leaves position, alpha and anchors as they were; any other argument must be
    /// a MaterialBarPayload, or the cast throws InvalidCastException.
    /// </summary>
    protected override void HandlePrepare(System.Object arg)
    {
        if (arg == null)
        {
            return;
        }

        MaterialBarPayload payload = (MaterialBarPayload)arg;

        switch (payload.animationType)
        {
            case MaterialBarPayload.AnimationType.None:
                cachedTransform.localPosition = payload.endPosition;
                if (_parentWidget != null)
                {
                    _parentWidget.alpha = payload.endAlpha;
                }
                break;
            case MaterialBarPayload.AnimationType.Slide:
                // The tween is reset to its start position, so the bar waits at startPosition
                // until Show runs the queued PlayForward.
                TweenPosition tweenPosition = gameObject.GetOrAdd<TweenPosition>();
                tweenPosition.method = UITweener.Method.EaseOut;
                tweenPosition.to = payload.endPosition;
                tweenPosition.from = payload.startPosition;
                tweenPosition.duration = payload.duration;
                tweenPosition.ResetToBeginning();
                OnShowOnce += tweenPosition.PlayForward;
                break;
            case MaterialBarPayload.AnimationType.Fade:
                TweenAlpha tweenAlpha = gameObject.GetOrAdd<TweenAlpha>();
                tweenAlpha.method = UITweener.Method.EaseInOut;
                tweenAlpha.from = payload.startAlpha;
                tweenAlpha.to = payload.endAlpha;
                tweenAlpha.duration = payload.duration;
                tweenAlpha.ResetToBeginning();
                // In NGUI the final true marks the callback as one-shot, so it is removed after
                // the first finish.
                EventDelegate.Add(tweenAlpha.onFinished, AnimatedInFinished, true);
                OnShowOnce += tweenAlpha.PlayForward;
                break;
        }

        if (!payload.autoRefreshMaterials)
        {
            RemoveListeners();
        }

        // Ties the widget's top and bottom to the container's top edge (relative 1). The top sits
        // 16 units below that edge and the bottom 61 units below it, which gives a bar 45 units
        // high.
        if (payload.useAnchor && _parentWidget != null)
        {
            UIRect.AnchorPoint top = _parentWidget.topAnchor;
            top.target = payload.anchorContainer.transform;
            top.absolute = -16;
            top.relative = 1f;

            UIRect.AnchorPoint bottom = _parentWidget.bottomAnchor;
            bottom.target = payload.anchorContainer.transform;
            bottom.absolute = -61;
            bottom.relative = 1f;
        }
    }

    private void AnimatedInFinished()
    {
    }

    void Refresh()
    {
        _titaniteLabel.text = Seltalio.data.Hero.inventory.titanite.ToString(CultureInfo.InvariantCulture);
        _dragonScaleLabel.text = Seltalio.data.Hero.inventory.dragonScales.ToString(CultureInfo.InvariantCulture);
        _blackIronLabel.text = Seltalio.data.Hero.inventory.blackIron.ToString(CultureInfo.InvariantCulture);
        _hardCurrencyLabel.text = Seltalio.data.Hero.inventory.hardCurrency.ToString(CultureInfo.InvariantCulture);
        // Labels change width with their text, so the layout is realigned after every update.
        _inventoryLayout.Align();
    }
}
