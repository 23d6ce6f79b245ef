// Stand-in for NGUI's UIScrollBar: a progress bar whose value is a scroll position and whose
// barSize is the visible share of the content.
using UnityEngine;

public class UIScrollBar : UISlider
{
	[SerializeField] private float mSize = 1f;

	public float barSize
	{
		get { return mSize; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mSize == v)
			{
				return;
			}
			mSize = v;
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

	/// <summary>The foreground covers barSize of the background, placed along it by value.</summary>
	public override void ForceUpdate()
	{
		if (mFG == null || mBG == null)
		{
			return;
		}
		if (isHorizontal)
		{
			mFG.width = Mathf.Max(Mathf.RoundToInt(mBG.width * mSize), mFG.minWidth);
		}
		else
		{
			mFG.height = Mathf.Max(Mathf.RoundToInt(mBG.height * mSize), mFG.minHeight);
		}
	}
}
