// Stand-in for NGUI's UIGrid: Reposition lays the (active) children out in cells of cellWidth x
// cellHeight, row by row (or column by column), maxPerLine to a line, in child order or sorted
// by name; the grid's pivot shifts the whole block.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
		CellSnap,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom,
	}

	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;

	private bool mReposition;

	public List<Transform> GetChildList()
	{
		Transform t = transform;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf)
			{
				children.Add(child);
			}
		}
		if (sorting == Sorting.Alphabetic)
		{
			// Ordinal comparison puts "B" before "a". NGUI sorts names with string.Compare, which
			// is culture-aware and puts "a" first, so mixed-case names can come out in a different
			// order here.
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}
		else if (sorting == Sorting.Horizontal)
		{
			children.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		}
		else if (sorting == Sorting.Vertical)
		{
			children.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		}
		else if (sorting == Sorting.Custom && onCustomSort != null)
		{
			children.Sort(onCustomSort);
		}
		return children;
	}

	/// <summary>Places each child in its cell now.</summary>
	public virtual void Reposition()
	{
		mReposition = false;
		List<Transform> children = GetChildList();
		if (arrangement == Arrangement.CellSnap)
		{
			foreach (Transform t in children)
			{
				Vector3 p = t.localPosition;
				if (cellWidth > 0f)
				{
					p.x = Mathf.Round(p.x / cellWidth) * cellWidth;
				}
				if (cellHeight > 0f)
				{
					p.y = Mathf.Round(p.y / cellHeight) * cellHeight;
				}
				t.localPosition = p;
			}
		}
		else
		{
			int x = 0;
			int y = 0;
			int maxX = 0;
			int maxY = 0;
			foreach (Transform t in children)
			{
				float z = t.localPosition.z;
				t.localPosition = arrangement == Arrangement.Horizontal
					? new Vector3(cellWidth * x, -cellHeight * y, z)
					: new Vector3(cellWidth * y, -cellHeight * x, z);
				maxX = Mathf.Max(maxX, x);
				maxY = Mathf.Max(maxY, y);
				if (++x >= maxPerLine && maxPerLine > 0)
				{
					x = 0;
					y++;
				}
			}
			if (pivot != UIWidget.Pivot.TopLeft && children.Count > 0)
			{
				Vector2 po = NGUIMath.GetPivotOffset(pivot);
				float spanX = arrangement == Arrangement.Horizontal ? maxX * cellWidth : maxY * cellWidth;
				float spanY = arrangement == Arrangement.Horizontal ? maxY * cellHeight : maxX * cellHeight;
				float dx = -po.x * spanX;
				float dy = (1f - po.y) * spanY;
				foreach (Transform t in children)
				{
					Vector3 p = t.localPosition;
					p.x += dx;
					p.y += dy;
					t.localPosition = p;
				}
			}
		}
		if (onReposition != null)
		{
			onReposition();
		}
	}

	protected void Start()
	{
		Reposition();
	}

	protected void Update()
	{
		if (mReposition)
		{
			Reposition();
		}
	}
}
