// Stand-in for NGUI's UICamera: the UI event system. There is no real input, so events reach
// objects through Notify (a UI message sent with SendMessage, as NGUI does) or through the
// Simulate* helpers, which a host or test uses to press, click and drag widgets; these keep
// currentTouch, touchCount, hoveredObject and selectedObject as NGUI would. Raycast hit-tests
// widgets that carry an enabled Collider against their on-screen rectangles.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum EventType
	{
		World_3D,
		UI_3D,
		World_2D,
		UI_2D,
	}

	/// <summary>One touch (or the mouse): where it is, how far it moved, what it pressed.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public Camera pressedCam;
		public GameObject last;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
		public float clickTime;
		public bool touchBegan = true;
		public bool pressStarted;
		public bool dragStarted;
	}

	public delegate void VoidDelegate(GameObject go);

	public delegate void BoolDelegate(GameObject go, bool state);

	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public static List<UICamera> list = new List<UICamera>();

	public static Camera currentCamera;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static int currentTouchID = -1;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static RaycastHit lastHit;
	public static GameObject fallThrough;
	public static GameObject genericEventHandler;
	public static bool isDragging;
	public static bool inputHasFocus;

	public static VoidDelegate onClick;
	public static VoidDelegate onDoubleClick;
	public static BoolDelegate onPress;
	public static BoolDelegate onSelect;
	public static BoolDelegate onHover;
	public static VectorDelegate onDrag;

	public EventType eventType = EventType.UI_3D;
	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
	public bool useController = true;
	public float mouseDragThreshold = 4f;
	public float mouseClickThreshold = 10f;
	public float touchDragThreshold = 40f;
	public float touchClickThreshold = 40f;
	public float rangeDistance = -1f;

	private static UICamera mCurrent;
	private static UICamera mFallbackCamera;
	private static GameObject mHovered;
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

	public static UICamera first
	{
		get { return list.Count > 0 ? list[0] : null; }
	}

	public static GameObject hoveredObject
	{
		get { return mHovered; }
		set
		{
			if (mHovered == value)
			{
				return;
			}
			GameObject old = mHovered;
			mHovered = value;
			if (old != null)
			{
				Notify(old, "OnHover", false);
				if (onHover != null)
				{
					onHover(old, false);
				}
			}
			if (value != null)
			{
				Notify(value, "OnHover", true);
				if (onHover != null)
				{
					onHover(value, true);
				}
			}
		}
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

	public static int touchCount
	{
		get
		{
			mPressed.RemoveAll(go => go == null);
			return mPressed.Count;
		}
	}

	public static int dragCount
	{
		get { return isDragging ? 1 : 0; }
	}

	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}

	public static bool IsPressed(GameObject go)
	{
		return go != null && mPressed.Contains(go);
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

	/// <summary>
	/// Finds the widget with an enabled Collider under a screen position (the highest depth wins)
	/// and stores it as hoveredObject. Returns false when nothing is hit.
	/// </summary>
	public static bool Raycast(Vector3 inPos)
	{
		GameObject best = null;
		int bestDepth = int.MinValue;
		Camera bestCam = null;
		foreach (UIWidget w in Object.FindObjectsOfType<UIWidget>())
		{
			if (w == null || !w.enabled || !w.gameObject.activeInHierarchy)
			{
				continue;
			}
			Collider col = w.GetComponent<Collider>();
			if (col == null || !col.enabled)
			{
				continue;
			}
			Camera cam = FindEventCamera(w.gameObject.layer);
			if (cam == null || !Contains(cam, w, inPos))
			{
				continue;
			}
			UIPanel p = w.panel;
			int depth = (p != null ? p.depth * 1000 : 0) + w.depth;
			if (best == null || depth > bestDepth)
			{
				best = w.gameObject;
				bestDepth = depth;
				bestCam = cam;
			}
		}
		mHovered = best;
		if (best != null)
		{
			currentCamera = bestCam;
		}
		return best != null;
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

	/// <summary>Host/test helper: a tap at a screen position, on whatever Raycast finds there.</summary>
	public static GameObject SimulateTap(Vector2 screenPos)
	{
		currentTouch.pos = screenPos;
		currentTouch.lastPos = screenPos;
		lastTouchPosition = screenPos;
		GameObject hit = Raycast(new Vector3(screenPos.x, screenPos.y, 0f)) ? mHovered : null;
		SimulateClick(hit);
		return hit != null ? hit : fallThrough;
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

	private static Camera FindEventCamera(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera uiCam in list)
		{
			Camera cam = uiCam != null ? uiCam.cachedCamera : null;
			if (cam != null && (cam.cullingMask & mask) != 0)
			{
				return cam;
			}
		}
		return null;
	}

	private static bool Contains(Camera cam, UIWidget w, Vector3 screenPos)
	{
		Vector3[] corners = w.worldCorners;
		float minX = float.MaxValue;
		float minY = float.MaxValue;
		float maxX = float.MinValue;
		float maxY = float.MinValue;
		foreach (Vector3 corner in corners)
		{
			Vector3 s = cam.WorldToScreenPoint(corner);
			minX = Mathf.Min(minX, s.x);
			minY = Mathf.Min(minY, s.y);
			maxX = Mathf.Max(maxX, s.x);
			maxY = Mathf.Max(maxY, s.y);
		}
		return screenPos.x >= minX && screenPos.x <= maxX && screenPos.y >= minY && screenPos.y <= maxY;
	}
}
