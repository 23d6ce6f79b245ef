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

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public enum ShowCondition
	{
		Always,
		OnlyIfNeeded,
		WhenDragging,
	}

	public delegate void OnDragNotification();

	public static System.Collections.Generic.List<UIScrollView> list = new System.Collections.Generic.List<UIScrollView>();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits;
	public bool smoothDragStart = true;
	public bool iOSDragEmulation = true;
	public float scrollWheelFactor = 0.25f;
	public float momentumAmount = 35f;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public Vector2 contentPivotOffset = Vector2.zero;

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	private bool mPressed;
	private bool mDragStarted;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	public bool isDragging
	{
		get { return mPressed && mDragStarted; }
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	/// <summary>Bounds of the widgets under the panel, in the panel's space.</summary>
	public Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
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

	public void MoveAbsolute(Vector3 absolute)
	{
		Vector3 a = transform.InverseTransformPoint(absolute);
		Vector3 b = transform.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

	/// <summary>Puts the content back at the start (clip offset zero).</summary>
	public void ResetPosition()
	{
		UIPanel p = panel;
		if (p == null)
		{
			return;
		}
		Vector2 co = p.clipOffset;
		MoveRelative(new Vector3(co.x, co.y, 0f));
	}

	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null)
		{
			return;
		}
		Bounds b = bounds;
		Vector4 clip = p.finalClipRegion;
		float rangeX = Mathf.Max(0f, b.size.x - clip.z);
		float rangeY = Mathf.Max(0f, b.size.y - clip.w);
		float targetX = canMoveHorizontally ? b.min.x + clip.z * 0.5f + rangeX * Mathf.Clamp01(x) : clip.x;
		float targetY = canMoveVertically ? b.max.y - clip.w * 0.5f - rangeY * Mathf.Clamp01(y) : clip.y;
		MoveRelative(new Vector3(clip.x - targetX, clip.y - targetY, 0f));
	}

	public void UpdateScrollbars()
	{
	}

	public void UpdateScrollbars(bool recalculateBounds)
	{
	}

	public void InvalidateBounds()
	{
	}

	public bool RestrictWithinBounds(bool instant)
	{
		return false;
	}

	public void DisableSpring()
	{
	}

	public void UpdatePosition()
	{
	}

	public void Press(bool pressed)
	{
		mPressed = pressed;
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

	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || scrollWheelFactor == 0f)
		{
			return;
		}
		float amount = delta * scrollWheelFactor * 100f;
		Vector3 offset = canMoveVertically ? new Vector3(0f, -amount, 0f) : new Vector3(amount, 0f, 0f);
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
