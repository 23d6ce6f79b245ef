// Stand-in for NGUI's TweenHeight: tweens a widget's height in whole pixels.
using UnityEngine;

/// <summary>
/// Rounds each eased height to whole pixels; when no widget is found, reading value returns to.
/// </summary>
public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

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
			return w != null ? w.height : to;
		}
		set
		{
			UIWidget w = cachedWidget;
			if (w != null)
			{
				w.height = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
	}

	public static TweenHeight Begin(UIWidget widget, float duration, int height)
	{
		TweenHeight comp = Begin<TweenHeight>(widget.gameObject, duration);
		comp.mWidget = widget;
		comp.from = widget.height;
		comp.to = height;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
