// Stand-in for NGUI's UICamera: the UI event system. There is no real input, so events reach
// objects through Notify (a UI message sent with SendMessage, as NGUI does) or through the
// Simulate* helpers, which a host or test uses to press, click and drag widgets; these keep
// currentTouch and selectedObject as NGUI would.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>One touch (or the mouse): where it is, how far it moved, what it pressed.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
		public float clickTime;
		public bool pressStarted;
		public bool dragStarted;
	}

	public delegate void VoidDelegate(GameObject go);

	public delegate void BoolDelegate(GameObject go, bool state);

	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public static List<UICamera> list = new List<UICamera>();
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static int currentTouchID = -1;
	public static GameObject fallThrough;
	public static GameObject genericEventHandler;
	public static bool isDragging;

	public static VoidDelegate onClick;
	public static BoolDelegate onPress;
	public static BoolDelegate onSelect;
	public static VectorDelegate onDrag;
	public float touchDragThreshold = 40f;

	private static UICamera mCurrent;
	private static UICamera mFallbackCamera;
	private static GameObject mSelected;
	private static readonly List<GameObject> mPressed = new List<GameObject>();

	/// <summary>The event camera handling the current event, else the first enabled one.</summary>
	public static UICamera current
	{
		get
		{
			if (mCurrent != null)
			{
				return mCurrent;
			}
			foreach (UICamera cam in list)
			{
				if (cam != null && cam.enabled)
				{
					return cam;
				}
			}
			if (mFallbackCamera == null)
			{
				// No event camera in the scene: a hidden default one keeps the thresholds readable.
				GameObject go = new GameObject("UICamera (default)");
				mFallbackCamera = go.AddComponent<UICamera>();
				list.Remove(mFallbackCamera);
			}
			return mFallbackCamera;
		}
		set { mCurrent = value; }
	}

	/// <summary>Setting it sends OnSelect(false) to the old object and OnSelect(true) to the new one.</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value)
			{
				return;
			}
			GameObject old = mSelected;
			mSelected = value;
			if (old != null)
			{
				Notify(old, "OnSelect", false);
				if (onSelect != null)
				{
					onSelect(old, false);
				}
			}
			if (value != null)
			{
				Notify(value, "OnSelect", true);
				if (onSelect != null)
				{
					onSelect(value, true);
				}
			}
		}
	}

	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}

	/// <summary>
	/// Sends a UI message (OnClick, OnPress, OnDrag, ...) to go and to genericEventHandler; an object
	/// that is inactive receives nothing.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return;
		}
		Send(go, funcName, obj);
		if (genericEventHandler != null && genericEventHandler != go)
		{
			Send(genericEventHandler, funcName, obj);
		}
	}

	/// <summary>Host/test helper: presses (true) or releases (false) go, as a finger would.</summary>
	public static void SimulatePress(GameObject go, bool pressed)
	{
		GameObject target = go != null ? go : fallThrough;
		currentTouchID = 0;
		if (pressed)
		{
			currentTouch.pressed = target;
			currentTouch.current = target;
			currentTouch.delta = Vector2.zero;
			currentTouch.totalDelta = Vector2.zero;
			currentTouch.dragStarted = false;
			currentTouch.pressStarted = true;
			if (target != null && !mPressed.Contains(target))
			{
				mPressed.Add(target);
			}
		}
		else
		{
			mPressed.Remove(target);
			currentTouch.pressStarted = false;
			if (currentTouch.dragStarted)
			{
				Notify(currentTouch.dragged, "OnDragEnd", null);
				currentTouch.dragStarted = false;
				isDragging = false;
			}
		}
		Notify(target, "OnPress", pressed);
		if (onPress != null && target != null)
		{
			onPress(target, pressed);
		}
		if (pressed && target != null)
		{
			selectedObject = target;
		}
	}

	/// <summary>Host/test helper: a full tap on go (press, release, click); with no go, the fall-through object gets it.</summary>
	public static void SimulateClick(GameObject go)
	{
		GameObject target = go != null ? go : fallThrough;
		SimulatePress(target, true);
		SimulatePress(target, false);
		Notify(target, "OnClick", null);
		if (onClick != null && target != null)
		{
			onClick(target);
		}
		if (currentTouch != null)
		{
			currentTouch.clickTime = Time.time;
		}
	}

	/// <summary>Host/test helper: drags the pressed object (or go) by delta screen pixels.</summary>
	public static void SimulateDrag(GameObject go, Vector2 delta)
	{
		GameObject target = go != null ? go : fallThrough;
		currentTouch.lastPos = currentTouch.pos;
		currentTouch.pos += delta;
		currentTouch.delta = delta;
		currentTouch.totalDelta += delta;
		if (!currentTouch.dragStarted)
		{
			currentTouch.dragStarted = true;
			currentTouch.dragged = target;
			isDragging = true;
			Notify(target, "OnDragStart", null);
		}
		Notify(target, "OnDrag", delta);
		if (onDrag != null && target != null)
		{
			onDrag(target, delta);
		}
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

	private static void Send(GameObject go, string funcName, object obj)
	{
		if (obj == null)
		{
			go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			go.transform.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}
}
