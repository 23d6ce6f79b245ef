// Stand-in for NGUI's UIEventListener: a component that turns the UI events a GameObject receives
// (OnClick, OnPress, OnDrag, ... sent by UICamera.Notify or UICamera.Simulate*) into delegates.
// A host or test may also call the On* methods, or the delegates, directly.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public delegate void BoolDelegate(GameObject go, bool state);

	public delegate void FloatDelegate(GameObject go, float delta);

	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public delegate void ObjectDelegate(GameObject go, GameObject obj);

	public object parameter;

	public VoidDelegate onSubmit;
	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onHover;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;
	public FloatDelegate onScroll;
	public VoidDelegate onDragStart;
	public VectorDelegate onDrag;
	public VoidDelegate onDragOver;
	public VoidDelegate onDragOut;
	public VoidDelegate onDragEnd;
	public ObjectDelegate onDrop;
	public BoolDelegate onTooltip;

	/// <summary>The listener on go, added when it has none.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}

	public void OnSubmit()
	{
		if (onSubmit != null)
		{
			onSubmit(gameObject);
		}
	}

	public void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}

	public void OnDoubleClick()
	{
		if (onDoubleClick != null)
		{
			onDoubleClick(gameObject);
		}
	}

	public void OnHover(bool isOver)
	{
		if (onHover != null)
		{
			onHover(gameObject, isOver);
		}
	}

	public void OnPress(bool isPressed)
	{
		if (onPress != null)
		{
			onPress(gameObject, isPressed);
		}
	}

	public void OnSelect(bool selected)
	{
		if (onSelect != null)
		{
			onSelect(gameObject, selected);
		}
	}

	public void OnScroll(float delta)
	{
		if (onScroll != null)
		{
			onScroll(gameObject, delta);
		}
	}

	public void OnDragStart()
	{
		if (onDragStart != null)
		{
			onDragStart(gameObject);
		}
	}

	public void OnDrag(Vector2 delta)
	{
		if (onDrag != null)
		{
			onDrag(gameObject, delta);
		}
	}

	public void OnDragOver()
	{
		if (onDragOver != null)
		{
			onDragOver(gameObject);
		}
	}

	public void OnDragOut()
	{
		if (onDragOut != null)
		{
			onDragOut(gameObject);
		}
	}

	public void OnDragEnd()
	{
		if (onDragEnd != null)
		{
			onDragEnd(gameObject);
		}
	}

	public void OnDrop(GameObject go)
	{
		if (onDrop != null)
		{
			onDrop(gameObject, go);
		}
	}

	public void OnTooltip(bool show)
	{
		if (onTooltip != null)
		{
			onTooltip(gameObject, show);
		}
	}
}
