/*
 * Loops a tutorial hint: a hand sprite and an arrow fade in, the hand slides to _endPos while a
 * panel's clip region slides down, then both sprites fade out. The DOTween sequence is built once
 * on first enable and played on every enable. On disable it is rewound and paused, and the visuals
 * are reset to their starting values.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialHandController : MonoBehaviour
{
	[SerializeField]
	private UIPanel _uiPanel;
	[SerializeField]
	private Transform _hand;
	[SerializeField]
	private UISprite _handSprite;
	[SerializeField]
	private UISprite _arrowSprite;

	private Sequence _animationSequence;

	[SerializeField]
	private Vector3 _initialPos = Vector3.zero;
	[SerializeField]
	private Vector3 _endPos = Vector3.zero;
	[SerializeField]
	private float _handDurationDifference = 0.2f;
	[SerializeField]
	private float _alphaOutInsertDelay = 0.5f;

	public float animationDuration = 1f;

	private void OnEnable()
	{
		if (_animationSequence == null)
			CreateAnimationSequence();
		
		_animationSequence.Play();
	}

	private void OnDisable()
	{
		if (_animationSequence != null)
		{
			// Rewinding before pausing leaves the tweens at their start, and ResetValues then
			// restores the position, clip region and alphas.
			_animationSequence.Restart(true);
			_animationSequence.Pause();
		}
		
		ResetValues();
	}

	[ContextMenu("Animate")]
	private void CreateAnimationSequence()
	{
		_animationSequence = DOTween.Sequence();

		Color handColor = _handSprite.color;
		handColor.a = 0f;
		_handSprite.color = handColor;

		Color arrowColor = _arrowSprite.color;
		arrowColor.a = 0f;
		_arrowSprite.color = arrowColor;

		Tweener handFadeIn = DOTween.ToAlpha(() => _handSprite.color, value => _handSprite.color = value, 1f, 0.5f);
		Tweener arrowFadeIn = DOTween.ToAlpha(() => _arrowSprite.color, value => _arrowSprite.color = value, 1f, 0.5f);
		Tweener handFadeOut = DOTween.ToAlpha(() => _handSprite.color, value => _handSprite.color = value, 0f, 0.5f);
		Tweener arrowFadeOut = DOTween.ToAlpha(() => _arrowSprite.color, value => _arrowSprite.color = value, 0f, 0.5f);

		Tweener handMove = _hand.DOLocalMove(_endPos, animationDuration - _handDurationDifference, false);
		handMove.SetEase(Ease.OutCirc);

		Tweener clipMove = DOTween.To((float y) =>
		{
			Vector4 clipRegion = _uiPanel.baseClipRegion;
			clipRegion.y = y;
			_uiPanel.baseClipRegion = clipRegion;
		}, 0f, -529.8f, animationDuration);
		clipMove.SetEase(Ease.OutCirc);

		_animationSequence.Append(handFadeIn);
		_animationSequence.Join(arrowFadeIn);
		_animationSequence.Append(handMove);
		_animationSequence.Join(clipMove);
		// The fade-outs start _alphaOutInsertDelay before the end. With animationDuration 1 and
		// the defaults, the fade-in runs from 0 to 0.5, the move to 1.3 and the clip tween to 1.5,
		// so the fade-outs run from 1.0 to 1.5.
		_animationSequence.Insert(_animationSequence.Duration(true) - _alphaOutInsertDelay, handFadeOut);
		_animationSequence.Join(arrowFadeOut);
		// The sequence loops forever, and the appended callback restores the starting values at
		// the end of each pass.
		_animationSequence.SetLoops(-1, LoopType.Restart);
		_animationSequence.AppendCallback(ResetValues);
	}

	private void ResetValues()
	{
		_hand.localPosition = _initialPos;

		Vector4 clipRegion = _uiPanel.baseClipRegion;
		clipRegion.y = 0f;
		_uiPanel.baseClipRegion = clipRegion;

		Color handColor = _handSprite.color;
		handColor.a = 0f;
		_handSprite.color = handColor;

		Color arrowColor = _arrowSprite.color;
		arrowColor.a = 0f;
		_arrowSprite.color = arrowColor;
	}

} //TutorialHandController
