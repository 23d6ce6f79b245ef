// Stand-in for NGUI's UIScrollBar: a progress bar whose value is a scroll position.
using UnityEngine;

public class UIScrollBar : UISlider
{
	[SerializeField] private float mSize = 1f;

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
