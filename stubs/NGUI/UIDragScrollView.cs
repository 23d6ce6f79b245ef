// Stand-in for NGUI's UIDragScrollView: forwards the press and drag events its object
// receives to a UIScrollView (the one set, else the nearest above).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	private UIScrollView target
	{
		get
		{
			if (scrollView == null)
			{
				scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			}
			return scrollView;
		}
	}

	public void OnPress(bool pressed)
	{
		UIScrollView sv = target;
		if (enabled && sv != null && sv.enabled)
		{
			sv.Press(pressed);
		}
	}

	public void OnDrag(Vector2 delta)
	{
		UIScrollView sv = target;
		if (enabled && sv != null && sv.enabled)
		{
			sv.Drag(delta);
		}
	}
}
