// Stand-in for NGUI's UIButton: a clickable control. A click (UICamera.SimulateClick or
// UICamera.Notify(go, "OnClick", null)) runs onClick with UIButton.current set, unless the button
// is disabled. Hover/press colours and sprites are held; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIWidgetContainer
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public static UIButton current;

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public bool dragHighlight;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private State mState = State.Normal;
	private bool mEnabled = true;

	/// <summary>Enabled buttons react to clicks; a collider on the object follows this flag.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled || !mEnabled)
			{
				return false;
			}
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
			}
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	public void SetState(State state, bool instant)
	{
		mState = state;
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null)
		{
			return;
		}
		string name = normalSprite;
		if (state == State.Hover && !string.IsNullOrEmpty(hoverSprite))
		{
			name = hoverSprite;
		}
		else if (state == State.Pressed && !string.IsNullOrEmpty(pressedSprite))
		{
			name = pressedSprite;
		}
		else if (state == State.Disabled && !string.IsNullOrEmpty(disabledSprite))
		{
			name = disabledSprite;
		}
		if (!string.IsNullOrEmpty(name))
		{
			sprite.spriteName = name;
		}
	}

	public void OnHover(bool isOver)
	{
		if (isEnabled)
		{
			SetState(isOver ? State.Hover : State.Normal, false);
		}
	}

	public void OnPress(bool isPressed)
	{
		if (isEnabled)
		{
			SetState(isPressed ? State.Pressed : State.Normal, false);
		}
	}

	public void OnClick()
	{
		if (current != null || !isEnabled)
		{
			return;
		}
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}
