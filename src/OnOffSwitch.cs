/*
 * Slide switch driven by NGUI input: a position tween moves the knob between x = +32 (On) and x =
 * -32 (Off), a color tween runs on the background, and the knob sprite follows the state. Clicks
 * toggle, horizontal drags force a side, and only the animated changes raise OnSwitch.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.Common.PropertyAttributes;
using Seltalio.Tweening;
using Seltalio.UI;
using UnityEngine;

public class OnOffSwitch : MonoBehaviour
{

	private const float SWITCH_OFFSET = 32.0f;
	[SerializeField] private UISprite _switch;
	[SerializeField] private UISprite _background;
	[SerializeField, EnumAsString (typeof (SpriteID))] private string _activeSprite;
	[SerializeField, EnumAsString (typeof (SpriteID))] private string _inactiveSprite;
	[SerializeField] private TweenConfiguration _switchTweenConfig;

	private TweenBase<Vector3> _switchPosTween;
	private TweenBase<Color> _backgroundColorTween;

	private float _dragDistance;

	public enum State
	{
		On,
		Off
	}
	public event Action<bool> OnSwitch;

	public State state { get; private set; }


	[UsedImplicitly]
	private void Awake ()
	{
		// Run heads to the end (Off) and RunReversed back to the start (On); the knob's y and z
		// are read once here.
		_switchPosTween = _switch.AddComponent<LocalPosTween>()
			.From(new Vector3(SWITCH_OFFSET, _switch.transform.localPosition.y, _switch.transform.localPosition.z))
			.To(new Vector3(-SWITCH_OFFSET, _switch.transform.localPosition.y, _switch.transform.localPosition.z))
			.WithTweenConfig(_switchTweenConfig)
			.WithDirectionalEasing();
		_backgroundColorTween = _background.AddComponent<WidgetColorTween>()
			.From(Color.white)
			.To(Color.white)
			.WithTweenConfig(_switchTweenConfig)
			.WithDirectionalEasing();

		// Without this, state would stay at its default, On, whatever the knob shows; no event is
		// raised.
		TurnOffInstant();
	}


	[UsedImplicitly]
	private void OnClick ()
	{
		Toggle();
	}


	private void OnPress ()
	{
		_dragDistance = 0;
	}


	[UsedImplicitly]
	private void OnDrag (Vector2 delta)
	{
		_dragDistance += delta.x;

		// Drag x is summed since the press or last switch; e.g. with threshold 5, deltas -3 then
		// -4 total -7 and switch off, and further leftward drag is ignored since TurnOff returns
		// when already Off.
		if(_dragDistance < -UICamera.current.touchDragThreshold)
		{
			TurnOff();
		}
		else if (_dragDistance > UICamera.current.touchDragThreshold)
		{
			TurnOn();
		}
	}


	public void Toggle ()
	{
		if (state == State.On)
		{
			TurnOff();
		}
		else
		{
			TurnOn();
		}
	}


	public void TurnOn ()
	{
		// The guard makes repeated calls no-ops, so OnSwitch fires once per real change.
		if (state != State.Off)
		{
			return;
		}

		_dragDistance = 0;
		
		_switchPosTween.RunReversed();
		_backgroundColorTween.RunReversed();

		state = State.On;

		Sprites.SelectSprite (_switch, _activeSprite.ToEnum (SpriteID.None));

		OnSwitch.SafeInvoke(true);
	}


	public void TurnOff ()
	{
		if (state != State.On)
		{
			return;
		}

		_dragDistance = 0;
		
		_switchPosTween.Run();
		_backgroundColorTween.Run();

		state = State.Off;

		Sprites.SelectSprite (_switch, _inactiveSprite.ToEnum (SpriteID.None));

		OnSwitch.SafeInvoke(false);
	}


	public void TurnOnInstant ()
	{
		_switchPosTween.SnapToStart();
		_backgroundColorTween.SnapToStart();

		state = State.On;

		Sprites.SelectSprite (_switch, _activeSprite.ToEnum (SpriteID.None));
	}


	public void TurnOffInstant ()
	{
		_switchPosTween.SnapToEnd();
		_backgroundColorTween.SnapToEnd();

		state = State.Off;

		Sprites.SelectSprite (_switch, _inactiveSprite.ToEnum (SpriteID.None));
	}
}
