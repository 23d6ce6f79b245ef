// Stand-in for NGUI's UIPanel: groups the widgets below it, with its own alpha (multiplied into
// theirs), depth, sorting order and optional clipping rectangle (baseClipRegion moved by
// clipOffset). Nothing is drawn; Refresh/Invalidate only count.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public enum Clipping
	{
		None,
		TextureMask,
		SoftClip,
		ConstrainButDontClip,
	}

	public static List<UIPanel> list = new List<UIPanel>();
	public int sortingOrder;

	[SerializeField] private float mAlpha = 1f;
	[SerializeField] private int mDepth;
	[SerializeField] private Clipping mClipping = Clipping.None;
	[SerializeField] private Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] private Vector2 mClipOffset = Vector2.zero;

	private int mRefreshCount;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// <summary>(centre x, centre y, width, height) of the clip rectangle, without the offset.</summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	/// <summary>The clip rectangle moved by clipOffset; unclipped panels use the view size.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping != Clipping.None)
			{
				return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
			}
			Vector2 size = GetViewSize();
			return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
		}
	}

	public float width
	{
		get { return GetViewSize().x; }
	}

	public float height
	{
		get { return GetViewSize().y; }
	}

	/// <summary>Clip size when clipped, else the screen size in UI units.</summary>
	public Vector2 GetViewSize()
	{
		if (mClipping != Clipping.None)
		{
			return new Vector2(mClipRange.z, mClipRange.w);
		}
		float adjustment = UIRoot.GetPixelSizeAdjustment(gameObject);
		return new Vector2(Screen.width * adjustment, Screen.height * adjustment);
	}

	public override Vector3[] GetSides(Transform relativeTo)
	{
		Vector4 r = finalClipRegion;
		float hx = r.z * 0.5f;
		float hy = r.w * 0.5f;
		Vector3[] sides = new Vector3[]
		{
			new Vector3(r.x - hx, r.y, 0f),
			new Vector3(r.x, r.y + hy, 0f),
			new Vector3(r.x + hx, r.y, 0f),
			new Vector3(r.x, r.y - hy, 0f),
		};
		for (int i = 0; i < 4; i++)
		{
			sides[i] = transform.TransformPoint(sides[i]);
			if (relativeTo != null)
			{
				sides[i] = relativeTo.InverseTransformPoint(sides[i]);
			}
		}
		return sides;
	}

	public void Refresh()
	{
		mRefreshCount++;
	}

	public void RebuildAllDrawCalls()
	{
		mRefreshCount++;
	}

	public override void Invalidate(bool includeChildren)
	{
		mRefreshCount++;
	}

	protected void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	protected void OnDisable()
	{
		list.Remove(this);
	}
}
