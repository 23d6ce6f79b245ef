// Stand-in for NGUI's UIToggle: a checkbox or, with a group number, a radio button (checking one
// unchecks the others of its group). A click flips it; a change shows/hides activeSprite and runs
// onChange with UIToggle.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group;
	public UIWidget activeSprite;
	public bool startsActive;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool mIsActive;
	private bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted)
			{
				startsActive = value;
				return;
			}
			Set(value);
		}
	}

	public bool isChecked
	{
		get { return value; }
		set { this.value = value; }
	}

	public static UIToggle GetActiveToggle(int group)
	{
		foreach (UIToggle t in list)
		{
			if (t != null && t.group == group && t.mIsActive)
			{
				return t;
			}
		}
		return null;
	}

	public void Set(bool state)
	{
		Set(state, true);
	}

	public void Set(bool state, bool notify)
	{
		if (!state && !optionCanBeNone && group != 0 && mIsActive)
		{
			// A radio button in a group stays on until another one of the group is checked.
			return;
		}
		if (mIsActive == state)
		{
			return;
		}
		if (state && group != 0)
		{
			foreach (UIToggle other in list.ToArray())
			{
				if (other != this && other != null && other.group == group && other.mIsActive)
				{
					other.mIsActive = false;
					other.Changed(notify);
				}
			}
		}
		mIsActive = state;
		Changed(notify);
	}

	public void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}

	protected void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	protected void OnDisable()
	{
		list.Remove(this);
	}

	protected void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
			if (startsActive)
			{
				mIsActive = false;
				Set(true, false);
			}
			else
			{
				mIsActive = false;
				Changed(false);
			}
		}
	}

	private void Changed(bool notify)
	{
		if (activeSprite != null)
		{
			activeSprite.alpha = mIsActive ? 1f : 0f;
		}
		if (!notify || current != null)
		{
			return;
		}
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = null;
		}
	}
}
