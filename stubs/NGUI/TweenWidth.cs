// Stand-in for NGUI's TweenWidth: tweens a widget's width in whole pixels.
using UnityEngine;

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;
	public bool updateTable;

	private UIWidget mWidget;

	public UIWidget cachedWidget
	{
		get
		{
			if (mWidget == null)
			{
				mWidget = GetComponent<UIWidget>();
			}
			return mWidget;
		}
	}

	public int value
	{
		get
		{
			UIWidget w = cachedWidget;
			return w != null ? w.width : to;
		}
		set
		{
			UIWidget w = cachedWidget;
			if (w != null)
			{
				w.width = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
	}

	public static TweenWidth Begin(UIWidget widget, float duration, int width)
	{
		TweenWidth comp = Begin<TweenWidth>(widget.gameObject, duration);
		comp.mWidget = widget;
		comp.from = widget.width;
		comp.to = width;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	public override void SetStartToCurrentValue()
	{
		from = value;
	}

	public override void SetEndToCurrentValue()
	{
		to = value;
	}
}
