// Stand-in for NGUI's UIScrollView: drags a clipped panel's content. Moving the content shifts the
// panel's transform one way and its clipOffset the other, so the clip window stays put on screen;
// the movement setting limits drags to one axis, both, or a custom direction.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public delegate void OnDragNotification();

	public static System.Collections.Generic.List<UIScrollView> list = new System.Collections.Generic.List<UIScrollView>();

	public Movement movement = Movement.Horizontal;
	public Vector2 customMovement = new Vector2(1f, 0f);

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	private bool mDragStarted;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	/// <summary>Moves the content by a local offset: the transform moves, the clip offset follows the other way.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			p.clipOffset = co;
		}
		UpdateScrollbars();
	}

	public void UpdateScrollbars()
	{
	}

	public void Press(bool pressed)
	{
		if (pressed)
		{
			mDragStarted = false;
		}
		else if (mDragStarted)
		{
			mDragStarted = false;
			if (onDragFinished != null)
			{
				onDragFinished();
			}
		}
	}

	/// <summary>Drags by a screen delta, limited by the movement setting.</summary>
	public void Drag(Vector2 delta)
	{
		if (!mDragStarted)
		{
			mDragStarted = true;
			if (onDragStarted != null)
			{
				onDragStarted();
			}
		}
		float adjust = UIRoot.GetPixelSizeAdjustment(gameObject);
		Vector3 offset = new Vector3(delta.x * adjust, delta.y * adjust, 0f);
		switch (movement)
		{
			case Movement.Horizontal:
				offset.y = 0f;
				break;
			case Movement.Vertical:
				offset.x = 0f;
				break;
			case Movement.Custom:
				offset.x *= customMovement.x;
				offset.y *= customMovement.y;
				break;
		}
		MoveRelative(offset);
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
