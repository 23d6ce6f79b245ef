// Stand-in for NGUI's NGUIMath: widget bounds (relative to a transform or in world space), pivot
// offsets and frame-rate independent spring lerps, computed plainly.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pivot offset gives each axis a fraction of 0, 0.5 or 1, and the spring lerp multiplies the
/// share that stays once per whole millisecond, up to one second. Widget bounds start at the first
/// enabled widget's corner and grow to take in every corner, in world space or in relativeTo's
/// local space.
/// </summary>
public static class NGUIMath
{
	/// <summary>x: 0 left, 0.5 centre, 1 right; y: 0 bottom, 0.5 centre, 1 top.</summary>
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		float x = 0.5f;
		float y = 0.5f;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom)
		{
			x = 0.5f;
		}
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight)
		{
			x = 1f;
		}
		else
		{
			x = 0f;
		}
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right)
		{
			y = 0.5f;
		}
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight)
		{
			y = 1f;
		}
		else
		{
			y = 0f;
		}
		return new Vector2(x, y);
	}

	/// <summary>How far a spring moves towards its target this frame (1 - (1 - strength/1000)^(ms)).</summary>
	public static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f)
		{
			deltaTime = 1f;
		}
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float d = 0.001f * strength;
		float keep = 1f;
		for (int i = 0; i < ms; i++)
		{
			keep *= 1f - d;
		}
		return Mathf.Clamp01(1f - keep);
	}

	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
	}

	/// <summary>World-space bounds of every (enabled) widget under the transform.</summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		if (trans == null)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>(false);
		bool any = false;
		Bounds b = new Bounds(trans.position, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			if (!w.enabled)
			{
				continue;
			}
			foreach (Vector3 corner in w.worldCorners)
			{
				if (!any)
				{
					b = new Bounds(corner, Vector3.zero);
					any = true;
				}
				else
				{
					b.Encapsulate(corner);
				}
			}
		}
		return b;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans, false);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		return CalculateRelativeWidgetBounds(trans, trans, considerInactive);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		return CalculateRelativeWidgetBounds(relativeTo, content, false);
	}

	/// <summary>Bounds of the widgets under content, expressed in relativeTo's local space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		if (relativeTo == null || content == null)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		List<UIWidget> widgets = new List<UIWidget>(content.GetComponentsInChildren<UIWidget>(considerInactive));
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			if (!considerInactive && !w.enabled)
			{
				continue;
			}
			foreach (Vector3 corner in w.worldCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(corner);
				if (!any)
				{
					b = new Bounds(p, Vector3.zero);
					any = true;
				}
				else
				{
					b.Encapsulate(p);
				}
			}
		}
		return b;
	}
}
