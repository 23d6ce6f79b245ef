// Stand-in for NGUI's TweenColor: tweens the colour of the widget on its object (else the first
// widget below it).
using UnityEngine;

/// <summary>
/// Only a UIWidget's colour is tweened here, unlike NGUI, which also drives renderer materials,
/// lights and sprite renderers.
/// </summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	private UIWidget mWidget;
	private bool mCached;
	private Color mColor = Color.white;

	private UIWidget target
	{
		get
		{
			if (!mCached || (!ReferenceEquals(mWidget, null) && mWidget == null))
			{
				mCached = true;
				mWidget = GetComponent<UIWidget>();
				if (mWidget == null)
				{
					mWidget = GetComponentInChildren<UIWidget>();
				}
			}
			return mWidget;
		}
	}

	public Color value
	{
		get
		{
			UIWidget w = target;
			return w != null ? w.color : mColor;
		}
		set
		{
			mColor = value;
			UIWidget w = target;
			if (w != null)
			{
				w.color = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
