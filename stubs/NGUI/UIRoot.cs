// Stand-in for NGUI's UIRoot: the top of a UI hierarchy. Works out the virtual screen height
// (activeHeight) from the scaling style and the real screen, and scales its transform by
// 2 / activeHeight so that one UI unit is one virtual pixel.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		Constrained,
		ConstrainedOnMobiles,
	}

	public static List<UIRoot> list = new List<UIRoot>();

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
	public bool fitWidth;
	public bool fitHeight = true;

	private Scaling activeScaling
	{
		get
		{
			if (scalingStyle == Scaling.ConstrainedOnMobiles)
			{
				bool mobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
				return mobile ? Scaling.Constrained : Scaling.Flexible;
			}
			return scalingStyle;
		}
	}

	/// <summary>Height of the screen in UI units.</summary>
	public int activeHeight
	{
		get
		{
			if (activeScaling == Scaling.Flexible)
			{
				int h = Mathf.Max(2, Screen.height);
				if (h < minimumHeight)
				{
					return minimumHeight;
				}
				if (h > maximumHeight)
				{
					return maximumHeight;
				}
				return h;
			}
			float screenAspect = (float)Screen.width / Mathf.Max(1, Screen.height);
			float designAspect = (float)manualWidth / Mathf.Max(1, manualHeight);
			if (fitWidth && fitHeight)
			{
				return screenAspect < designAspect ? Mathf.RoundToInt(manualWidth / screenAspect) : manualHeight;
			}
			if (fitWidth)
			{
				return Mathf.RoundToInt(manualWidth / screenAspect);
			}
			return manualHeight;
		}
	}

	/// <summary>UI units per screen pixel.</summary>
	public float pixelSizeAdjustment
	{
		get { return GetPixelSizeAdjustment(Screen.height); }
	}

	public float GetPixelSizeAdjustment(int height)
	{
		height = Mathf.Max(2, height);
		if (activeScaling == Scaling.Constrained)
		{
			return (float)activeHeight / height;
		}
		if (height < minimumHeight)
		{
			return (float)minimumHeight / height;
		}
		if (height > maximumHeight)
		{
			return (float)maximumHeight / height;
		}
		return 1f;
	}

	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = go != null ? NGUITools.FindInParents<UIRoot>(go) : null;
		return root != null ? root.pixelSizeAdjustment : 1f;
	}

	public void UpdateScale()
	{
		int h = activeHeight;
		if (h > 0)
		{
			float size = 2f / h;
			transform.localScale = new Vector3(size, size, size);
		}
	}

	protected void Awake()
	{
		UpdateScale();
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

	protected void Update()
	{
		UpdateScale();
	}
}
