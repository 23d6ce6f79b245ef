// Stand-in for NGUI's UISlider: a progress bar the user can drag; value, alpha and onChange come
// from UIProgressBar.
using UnityEngine;

public class UISlider : UIProgressBar
{
	/// <summary>Moves the value by a drag of the given share of the bar (for hosts/tests).</summary>
	public void DragBy(float share)
	{
		value = mValue + (isInverted ? -share : share);
	}
}
