// Stand-in for NGUI's TweenAlpha: tweens the alpha of the UIRect (widget or panel) on its object,
// else of the first one below it.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private UIRect mRect;
	private bool mCached;
	private float mAlpha = 1f;

	private UIRect target
	{
		get
		{
			if (!mCached || (!ReferenceEquals(mRect, null) && mRect == null))
			{
				mCached = true;
				mRect = GetComponent<UIRect>();
				if (mRect == null)
				{
					mRect = GetComponentInChildren<UIRect>();
				}
			}
			return mRect;
		}
	}

	public float value
	{
		get
		{
			UIRect rect = target;
			return rect != null ? rect.alpha : mAlpha;
		}
		set
		{
			mAlpha = value;
			UIRect rect = target;
			if (rect != null)
			{
				rect.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	/// <summary>Tweens go's alpha from its current value to alpha; a duration of 0 sets it at once (no finish callbacks).</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
