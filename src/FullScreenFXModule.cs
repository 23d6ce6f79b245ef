/*
 * Drives full-screen overlay effects: a wrath texture switched on or off, a low-life layer faded
 * in or out, a heal flash and a hit flash. The heal flash runs as a coroutine whose alpha follows
 * _healAlphaCurve on unscaled time. The hit flash is set to full alpha by AnimateHitEffect and
 * then decays every frame from Update until it reaches zero, when the texture is disabled. Show
 * zeroes the hit alpha so a reopened module starts without a leftover flash.
 */
using DG.Tweening;

using JetBrains.Annotations;

using Seltalio.data;

using UnityEngine;

public class FullScreenFXModule : Seltalio.UI.UIModule
{
    [SerializeField]
    private AnimationCurve _healAlphaCurve;

    [SerializeField]
    private UITexture _healTexture;

    [SerializeField]
    private UIWidget _lowLifeParent;

    [SerializeField]
    private UITexture _playerHitTexture;

    [SerializeField]
    private UITexture _wrathTexture;

    /// <summary>
    /// Seconds the hit flash takes to fall from alpha 1 to 0; it is a divisor in
    /// AnimatePlayerWasHit, so it must not be zero.
    /// </summary>
    [SerializeField]
    float _hitEffectDuration = 0.4f;

    public override void Show(object preparePayload = null)
    {
        base.Show(preparePayload);
        _playerHitTexture.alpha = 0;
    }

    public void EnableWrathEffect(bool enable)
    {
        _wrathTexture.enabled = enable;
    }

    public void EnableLowLifeEffect(bool enable, bool instant = false)
    {
        var newAlpha = enable ? 1.0f : 0f;
        var curAlpha = _lowLifeParent.alpha;

        if (instant)
        {
            _lowLifeParent.alpha = newAlpha;
        }
        else
        {
            // The fade starts from the layer's current alpha and always lasts 0.3 s, whatever
            // distance is left.
            DOTween.To(a => _lowLifeParent.alpha = a, curAlpha, newAlpha, 0.3f);
        }
    }

    [UsedImplicitly]
    private void Update()
    {
        AnimatePlayerWasHit();
    }

    public void AnimateHealEffect()
    {
        StartCoroutine(HealAnimation());
    }

    System.Collections.IEnumerator HealAnimation()
    {
        var keys = _healAlphaCurve.keys;
        // The heal duration is the time of the last curve key, so the curve needs at least one
        // key.
        var duration = keys[keys.Length - 1].time;
        var curDur = 0f;
        while (curDur < duration)
        {
            // Unscaled time keeps the heal flash running while the game's time scale is slowed or
            // zero.
            curDur += Time.unscaledDeltaTime;
            _healTexture.alpha = _healAlphaCurve.Evaluate(curDur);
            yield return null;
        }
        // The last sample can land past the final key, so alpha is forced to 0 at the end.
        _healTexture.alpha = 0f;
        yield return null;
    }

    public void AnimateHitEffect(CombatManager.Hit hit)
    {
        // Only sets full alpha; the fade-out happens each frame in AnimatePlayerWasHit.
        _playerHitTexture.alpha = 1;
        _playerHitTexture.enabled = true;
    }

    private void AnimatePlayerWasHit()
    {
        if (_playerHitTexture.alpha > 0)
        {
            // The step is deltaTime / duration. With 0.4 s at 60 fps, each step is about 0.042, so
            // alpha reaches 0 in about 24 frames and never goes below it.
            _playerHitTexture.alpha = Mathf.MoveTowards(_playerHitTexture.alpha, 0.0f,
                Time.deltaTime / _hitEffectDuration);
        }
        else
        {
            _playerHitTexture.enabled = false;
        }
    }
}
