// Stand-in for NGUI's UIProgressBar: a value from 0 to 1 (optionally in steps) shown by a
// foreground widget (a filled sprite's fillAmount, else its width or height as a share of the
// background). Changing the value runs onChange with UIProgressBar.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom,
	}

	public static UIProgressBar current;
	public Transform thumb;
	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected UIWidget mBG;
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;
	[SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

	public UIWidget foregroundWidget
	{
		get { return mFG; }
		set
		{
			mFG = value;
			ForceUpdate();
		}
	}

	/// <summary>0..1, snapped to numberOfSteps when there are steps. A change runs onChange.</summary>
	public float value
	{
		get
		{
			if (numberOfSteps > 1)
			{
				return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			}
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			float after = this.value;
			if (before == after)
			{
				return;
			}
			ForceUpdate();
			if (current == null && onChange.Count > 0)
			{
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
	}

	/// <summary>Alpha of the bar's widgets (foreground, else background); setting it sets all of them.</summary>
	public float alpha
	{
		get
		{
			if (mFG != null)
			{
				return mFG.alpha;
			}
			return mBG != null ? mBG.alpha : 1f;
		}
		set
		{
			if (mFG != null)
			{
				mFG.alpha = value;
			}
			if (mBG != null)
			{
				mBG.alpha = value;
			}
			if (thumb != null)
			{
				UIWidget w = thumb.GetComponent<UIWidget>();
				if (w != null)
				{
					w.alpha = value;
				}
			}
		}
	}

	protected bool isHorizontal
	{
		get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; }
	}

	/// <summary>Shows the current value on the foreground widget.</summary>
	public virtual void ForceUpdate()
	{
		if (mFG == null)
		{
			return;
		}
		float v = value;
		UIBasicSprite sprite = mFG as UIBasicSprite;
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
		{
			sprite.fillAmount = v;
			return;
		}
		if (mBG != null)
		{
			if (isHorizontal)
			{
				mFG.width = Mathf.RoundToInt(mBG.width * v);
			}
			else
			{
				mFG.height = Mathf.RoundToInt(mBG.height * v);
			}
		}
	}

	protected void Start()
	{
		ForceUpdate();
	}
}
