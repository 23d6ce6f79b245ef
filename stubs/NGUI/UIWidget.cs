// Stand-in for NGUI's UIWidget: a rectangle of width x height around a pivot, with colour, alpha,
// depth and optional aspect-ratio keeping. Bounds and corners are computed from these values;
// nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	public delegate void OnDimensionsChanged();

	public delegate void OnRenderCallback(Material mat);

	public OnDimensionsChanged onChange;
	public OnRenderCallback onRender;
	public bool autoResizeBoxCollider;
	public float aspectRatio = 1f;

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;
	[SerializeField] protected AspectRatioSource mKeepAspect = AspectRatioSource.Free;
	[SerializeField] protected Material mMat;
	[SerializeField] protected Texture mTexture;

	private int mChangeCount;

	public Color color
	{
		get { return mColor; }
		set
		{
			mColor = value;
			MarkAsChanged();
		}
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			Color c = mColor;
			c.a = value;
			color = c;
		}
	}

	/// <summary>Where the pivot sits inside the rectangle: x 0 left .. 1 right, y 0 bottom .. 1 top.</summary>
	public Vector2 pivotOffset
	{
		get { return NGUIMath.GetPivotOffset(mPivot); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public virtual int minWidth
	{
		get { return 2; }
	}

	public virtual int minHeight
	{
		get { return 2; }
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			int w = Mathf.Max(value, minWidth);
			if (w == mWidth && (mKeepAspect != AspectRatioSource.BasedOnWidth))
			{
				return;
			}
			mWidth = w;
			if (mKeepAspect == AspectRatioSource.BasedOnWidth && aspectRatio > 0f)
			{
				mHeight = Mathf.Max(Mathf.RoundToInt(mWidth / aspectRatio), minHeight);
			}
			DimensionsChanged();
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			int h = Mathf.Max(value, minHeight);
			if (h == mHeight && (mKeepAspect != AspectRatioSource.BasedOnHeight))
			{
				return;
			}
			mHeight = h;
			if (mKeepAspect == AspectRatioSource.BasedOnHeight)
			{
				mWidth = Mathf.Max(Mathf.RoundToInt(mHeight * aspectRatio), minWidth);
			}
			DimensionsChanged();
		}
	}

	/// <summary>Switching from Free to a kept ratio takes the current width/height as the ratio.</summary>
	public AspectRatioSource keepAspectRatio
	{
		get { return mKeepAspect; }
		set
		{
			if (mKeepAspect == value)
			{
				return;
			}
			mKeepAspect = value;
			if (value != AspectRatioSource.Free && mHeight > 0)
			{
				aspectRatio = (float)mWidth / mHeight;
			}
		}
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	public virtual Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	public virtual Texture mainTexture
	{
		get
		{
			if (mTexture != null)
			{
				return mTexture;
			}
			Material mat = material;
			return mat != null ? mat.mainTexture : null;
		}
		set { mTexture = value; }
	}

	public virtual Vector4 border
	{
		get { return Vector4.zero; }
		set { }
	}

	public UIPanel panel
	{
		get { return NGUITools.FindInParents<UIPanel>(gameObject); }
	}

	/// <summary>Corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
	public virtual Vector3[] localCorners
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[]
			{
				new Vector3(x0, y0, 0f),
				new Vector3(x0, y1, 0f),
				new Vector3(x1, y1, 0f),
				new Vector3(x1, y0, 0f),
			};
		}
	}

	public virtual Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			for (int i = 0; i < 4; i++)
			{
				corners[i] = transform.TransformPoint(corners[i]);
			}
			return corners;
		}
	}

	/// <summary>Left, top, right and bottom edge centres, in world space or relative to the given transform.</summary>
	public override Vector3[] GetSides(Transform relativeTo)
	{
		Vector3[] c = worldCorners;
		Vector3[] sides = new Vector3[]
		{
			Vector3.Lerp(c[0], c[1], 0.5f),
			Vector3.Lerp(c[1], c[2], 0.5f),
			Vector3.Lerp(c[2], c[3], 0.5f),
			Vector3.Lerp(c[3], c[0], 0.5f),
		};
		if (relativeTo != null)
		{
			for (int i = 0; i < 4; i++)
			{
				sides[i] = relativeTo.InverseTransformPoint(sides[i]);
			}
		}
		return sides;
	}

	/// <summary>The widget's rectangle in its own space, or in the space of relativeParent.</summary>
	public Bounds CalculateBounds(Transform relativeParent)
	{
		Vector3[] corners = localCorners;
		if (relativeParent != null)
		{
			for (int i = 0; i < 4; i++)
			{
				corners[i] = relativeParent.InverseTransformPoint(transform.TransformPoint(corners[i]));
			}
		}
		Bounds b = new Bounds(corners[0], Vector3.zero);
		for (int i = 1; i < 4; i++)
		{
			b.Encapsulate(corners[i]);
		}
		return b;
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = Mathf.Max(w, minWidth);
		mHeight = Mathf.Max(h, minHeight);
		if (mKeepAspect == AspectRatioSource.BasedOnWidth && aspectRatio > 0f)
		{
			mHeight = Mathf.Max(Mathf.RoundToInt(mWidth / aspectRatio), minHeight);
		}
		else if (mKeepAspect == AspectRatioSource.BasedOnHeight)
		{
			mWidth = Mathf.Max(Mathf.RoundToInt(mHeight * aspectRatio), minWidth);
		}
		DimensionsChanged();
	}

	/// <summary>Finds the panel above this widget, adding one to the top of the hierarchy when there is none.</summary>
	public UIPanel CreatePanel()
	{
		UIPanel p = panel;
		if (p == null)
		{
			Transform top = transform;
			while (top.parent != null)
			{
				top = top.parent;
			}
			p = top.gameObject.AddComponent<UIPanel>();
		}
		return p;
	}

	/// <summary>Sizes a BoxCollider on this object to the widget.</summary>
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null)
		{
			Vector3 size = box.size;
			box.size = new Vector3(mWidth, mHeight, size.z);
		}
	}

	public virtual void MakePixelPerfect()
	{
	}

	public virtual void MarkAsChanged()
	{
		mChangeCount++;
	}

	protected void DimensionsChanged()
	{
		if (autoResizeBoxCollider)
		{
			ResizeCollider();
		}
		MarkAsChanged();
		if (onChange != null)
		{
			onChange();
		}
	}

	/// <summary>Each frame a render callback gets the widget's material, as when the widget is drawn.</summary>
	protected override void OnUpdate()
	{
		if (onRender != null)
		{
			Material mat = material;
			if (mat != null)
			{
				onRender(mat);
			}
		}
	}
}
