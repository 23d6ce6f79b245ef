// Stand-in for NGUI's UIAnchor (legacy anchoring): keeps its object on one side or corner of a
// container widget/panel, or of the UI camera's view, plus a relative (share of the size) and a
// pixel offset.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera;
	public GameObject container;
	public Side side = Side.Center;
	public bool runOnlyOnce = true;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;

	private bool mDone;

	protected void Start()
	{
		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		Apply();
	}

	protected void Update()
	{
		if (!runOnlyOnce || !mDone)
		{
			Apply();
		}
	}

	/// <summary>Moves the object onto its side of the container now.</summary>
	public void Apply()
	{
		Vector3 bottomLeft;
		Vector3 topRight;
		if (!GetArea(out bottomLeft, out topRight))
		{
			return;
		}
		Vector2 po = SideOffset(side);
		Vector3 size = topRight - bottomLeft;
		Vector3 world = new Vector3(
			bottomLeft.x + size.x * (po.x + relativeOffset.x),
			bottomLeft.y + size.y * (po.y + relativeOffset.y),
			transform.position.z);
		if (transform.parent != null)
		{
			Vector3 local = transform.parent.InverseTransformPoint(world);
			local.x += pixelOffset.x;
			local.y += pixelOffset.y;
			local.z = transform.localPosition.z;
			transform.localPosition = local;
		}
		else
		{
			world.x += pixelOffset.x;
			world.y += pixelOffset.y;
			transform.position = world;
		}
		mDone = true;
	}

	private bool GetArea(out Vector3 bottomLeft, out Vector3 topRight)
	{
		bottomLeft = Vector3.zero;
		topRight = Vector3.zero;
		if (container != null)
		{
			UIWidget w = container.GetComponent<UIWidget>();
			if (w != null)
			{
				Vector3[] c = w.worldCorners;
				bottomLeft = c[0];
				topRight = c[2];
				return true;
			}
			UIPanel p = container.GetComponent<UIPanel>();
			if (p != null)
			{
				Vector3[] sides = p.GetSides(null);
				bottomLeft = new Vector3(sides[0].x, sides[3].y, sides[0].z);
				topRight = new Vector3(sides[2].x, sides[1].y, sides[2].z);
				return true;
			}
		}
		if (uiCamera != null)
		{
			float depth = uiCamera.WorldToScreenPoint(transform.position).z;
			bottomLeft = uiCamera.ScreenToWorldPoint(new Vector3(0f, 0f, depth));
			// With only a camera, this stub spans the whole screen (Screen.width by
			// Screen.height). NGUI uses the camera's pixel rectangle instead, so the two differ
			// for a camera that draws to part of the screen.
			topRight = uiCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, depth));
			return true;
		}
		return false;
	}

	private static Vector2 SideOffset(Side s)
	{
		switch (s)
		{
			case Side.BottomLeft: return new Vector2(0f, 0f);
			case Side.Left: return new Vector2(0f, 0.5f);
			case Side.TopLeft: return new Vector2(0f, 1f);
			case Side.Top: return new Vector2(0.5f, 1f);
			case Side.TopRight: return new Vector2(1f, 1f);
			case Side.Right: return new Vector2(1f, 0.5f);
			case Side.BottomRight: return new Vector2(1f, 0f);
			case Side.Bottom: return new Vector2(0.5f, 0f);
			default: return new Vector2(0.5f, 0.5f);
		}
	}
}
