// Stand-in for NGUI's NGUITools: creating children (blank, from a prefab, with a component or a
// widget), recursive activation and layers, parent lookups, widget depth and colliders.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A new empty object under parent, at its origin with unit scale and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		Attach(go, parent);
		return go;
	}

	/// <summary>A clone of prefab under parent, at its origin with unit scale and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		if (prefab == null)
		{
			Debug.LogWarning("NGUITools.AddChild: no prefab given, adding an empty child");
			return AddChild(parent);
		}
		GameObject go = Object.Instantiate(prefab);
		Attach(go, parent);
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	/// <summary>A new child carrying a widget of type T, drawn above the widgets already under go.</summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = CalculateNextDepth(go);
		T widget = AddChild<T>(go);
		widget.width = 100;
		widget.height = 100;
		widget.depth = depth;
		return widget;
	}

	/// <summary>Adds (or reuses) a BoxCollider sized to the widgets under go.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null)
		{
			return null;
		}
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = go.AddComponent<BoxCollider>();
		}
		UpdateWidgetCollider(box);
		return box;
	}

	public static void UpdateWidgetCollider(BoxCollider box)
	{
		if (box == null)
		{
			return;
		}
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(box.transform, box.transform, false);
		box.size = new Vector3(b.size.x, b.size.y, 0f);
	}

	/// <summary>Activates go; children come along when none of them is active yet (NGUI's compatibility mode).</summary>
	public static void SetActive(GameObject go, bool state)
	{
		SetActive(go, state, true);
	}

	public static void SetActive(GameObject go, bool state, bool compatibilityMode)
	{
		if (go == null)
		{
			return;
		}
		if (state)
		{
			Activate(go.transform, compatibilityMode);
		}
		else
		{
			go.SetActive(false);
		}
	}

	public static void SetLayer(GameObject go, int layer)
	{
		if (go == null)
		{
			return;
		}
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			SetLayer(t.GetChild(i).gameObject, layer);
		}
	}

	/// <summary>The UI camera, else any camera, whose culling mask draws the layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera uiCam in UICamera.list)
		{
			Camera cam = uiCam.cachedCamera;
			if (cam != null && (cam.cullingMask & mask) != 0)
			{
				return cam;
			}
		}
		Camera main = Camera.main;
		if (main != null && (main.cullingMask & mask) != 0)
		{
			return main;
		}
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if (cam != null && (cam.cullingMask & mask) != 0)
			{
				return cam;
			}
		}
		return null;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}

	public static T[] FindActive<T>() where T : Component
	{
		return Object.FindObjectsOfType<T>();
	}

	/// <summary>Detaches the object from its parent and destroys it at the end of the frame.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null)
		{
			return;
		}
		GameObject go = obj as GameObject;
		if (go != null)
		{
			go.transform.parent = null;
		}
		Object.Destroy(obj);
	}

	/// <summary>One above the highest widget depth under go (0 when there is none).</summary>
	public static int CalculateNextDepth(GameObject go)
	{
		if (go == null)
		{
			return 0;
		}
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
		{
			depth = Mathf.Max(depth, w.depth);
		}
		return depth + 1;
	}

	private static void Attach(GameObject go, GameObject parent)
	{
		if (go == null || parent == null)
		{
			return;
		}
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	private static void Activate(Transform t, bool compatibilityMode)
	{
		t.gameObject.SetActive(true);
		if (!compatibilityMode)
		{
			return;
		}
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).gameObject.activeSelf)
			{
				return;
			}
		}
		for (int i = 0; i < t.childCount; i++)
		{
			Activate(t.GetChild(i), true);
		}
	}
}
