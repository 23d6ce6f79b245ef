// Stand-in for NGUI's NGUITools: creating children (blank, from a prefab, with a component or a
// widget), recursive activation and layers, parent/root lookups, widget depth helpers and
// colliders. Sounds are not played.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static Vector2 screenSize
	{
		get { return new Vector2(Screen.width, Screen.height); }
	}

	/// <summary>A new empty object under parent, at its origin with unit scale and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		Attach(go, parent);
		return go;
	}

	public static GameObject AddChild(GameObject parent, bool undo)
	{
		return AddChild(parent);
	}

	/// <summary>A clone of prefab under parent, at its origin with unit scale and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		if (prefab == null)
		{
			Debug.LogWarning("NGUITools.AddChild: no prefab given, adding an empty child");
			return AddChild(parent);
		}
		GameObject go = Object.Instantiate(prefab) as GameObject;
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

	public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
	{
		T widget = AddChild<T>(go);
		widget.width = 100;
		widget.height = 100;
		widget.depth = depth;
		return widget;
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		UISprite sprite = AddWidget<UISprite>(go);
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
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

	public static void UpdateWidgetCollider(GameObject go)
	{
		if (go != null)
		{
			UpdateWidgetCollider(go.GetComponent<BoxCollider>());
		}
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

	public static void SetActiveChildren(GameObject go, bool state)
	{
		if (go == null)
		{
			return;
		}
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			SetActive(t.GetChild(i).gameObject, state);
		}
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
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

	public static GameObject GetRoot(GameObject go)
	{
		if (go == null)
		{
			return null;
		}
		Transform t = go.transform;
		while (t.parent != null)
		{
			t = t.parent;
		}
		return t.gameObject;
	}

	public static T[] FindActive<T>() where T : Component
	{
		return Object.FindObjectsOfType<T>();
	}

	public static string GetTypeName<T>()
	{
		return typeof(T).Name;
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

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null)
		{
			Object.DestroyImmediate(obj);
		}
	}

	public static void DestroyChildren(Transform t)
	{
		if (t == null)
		{
			return;
		}
		while (t.childCount > 0)
		{
			Destroy(t.GetChild(0).gameObject);
		}
	}

	/// <summary>Sounds are not played; returns no audio source.</summary>
	public static AudioSource PlaySound(AudioClip clip)
	{
		return null;
	}

	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		return null;
	}

	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		return null;
	}

	public static void MarkParentAsChanged(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
		{
			w.MarkAsChanged();
		}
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

	public static int CalculateRaycastDepth(GameObject go)
	{
		UIWidget w = go != null ? go.GetComponent<UIWidget>() : null;
		if (w != null)
		{
			return w.depth;
		}
		int depth = int.MaxValue;
		if (go != null)
		{
			foreach (UIWidget child in go.GetComponentsInChildren<UIWidget>(false))
			{
				depth = Mathf.Min(depth, child.depth);
			}
		}
		return depth;
	}

	/// <summary>Shifts the depth of the panels (or, without panels, the widgets) under go; returns 1 for panels, 2 for widgets.</summary>
	public static int AdjustDepth(GameObject go, int adjustment)
	{
		if (go == null)
		{
			return 0;
		}
		UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
		if (panels.Length > 0)
		{
			foreach (UIPanel p in panels)
			{
				p.depth += adjustment;
			}
			return 1;
		}
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
		{
			w.depth += adjustment;
		}
		return 2;
	}

	public static void BringForward(GameObject go)
	{
		int result = AdjustDepth(go, 1000);
		if (result == 1)
		{
			NormalizePanelDepths();
		}
		else if (result == 2)
		{
			NormalizeWidgetDepths();
		}
	}

	public static void PushBack(GameObject go)
	{
		int result = AdjustDepth(go, -1000);
		if (result == 1)
		{
			NormalizePanelDepths();
		}
		else if (result == 2)
		{
			NormalizeWidgetDepths();
		}
	}

	public static void NormalizeDepths()
	{
		NormalizeWidgetDepths();
		NormalizePanelDepths();
	}

	/// <summary>Renumbers widget depths 0, 1, 2 ... keeping their order (equal depths stay equal).</summary>
	public static void NormalizeWidgetDepths()
	{
		List<UIWidget> widgets = new List<UIWidget>(FindActive<UIWidget>());
		widgets.Sort((a, b) => a.depth.CompareTo(b.depth));
		int next = 0;
		int last = int.MinValue;
		for (int i = 0; i < widgets.Count; i++)
		{
			int d = widgets[i].depth;
			if (i > 0 && d != last)
			{
				next++;
			}
			last = d;
			widgets[i].depth = next;
		}
	}

	public static void NormalizePanelDepths()
	{
		List<UIPanel> panels = new List<UIPanel>(FindActive<UIPanel>());
		panels.Sort((a, b) => a.depth.CompareTo(b.depth));
		int next = 0;
		int last = int.MinValue;
		for (int i = 0; i < panels.Count; i++)
		{
			int d = panels[i].depth;
			if (i > 0 && d != last)
			{
				next++;
			}
			last = d;
			panels[i].depth = next;
		}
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
