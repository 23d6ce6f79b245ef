// Stand-in for NGUI's UIRect: the base of widgets and panels. Holds the four anchor points, an
// alpha and the cached transform/root/parent lookups.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>One edge anchor: a target transform, a relative point on it (0..1) and a pixel offset.</summary>
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		public UIRect rect;

		public AnchorPoint()
		{
		}

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			rect = target != null ? target.GetComponent<UIRect>() : null;
			Set(relative, absolute);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	public GameObject cachedGameObject
	{
		get { return gameObject; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
	}

	/// <summary>The nearest UIRect above this one in the hierarchy.</summary>
	public UIRect parent
	{
		get
		{
			Transform t = transform.parent;
			while (t != null)
			{
				UIRect rect = t.GetComponent<UIRect>();
				if (rect != null)
				{
					return rect;
				}
				t = t.parent;
			}
			return null;
		}
	}

	public UIRoot root
	{
		get { return NGUITools.FindInParents<UIRoot>(gameObject); }
	}

	public virtual void Invalidate(bool includeChildren)
	{
	}

	public virtual Vector3[] GetSides(Transform relativeTo)
	{
		Vector3 p = transform.position;
		Vector3[] sides = new Vector3[] { p, p, p, p };
		if (relativeTo != null)
		{
			for (int i = 0; i < 4; i++)
			{
				sides[i] = relativeTo.InverseTransformPoint(sides[i]);
			}
		}
		return sides;
	}

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.Set(t, 0f, left);
		rightAnchor.Set(t, 1f, right);
		bottomAnchor.Set(t, 0f, bottom);
		topAnchor.Set(t, 1f, top);
		UpdateAnchors();
	}

	/// <summary>Looks up again the rect behind each anchor target.</summary>
	public void ResetAnchors()
	{
		foreach (AnchorPoint a in new AnchorPoint[] { leftAnchor, rightAnchor, bottomAnchor, topAnchor })
		{
			a.rect = a.target != null ? a.target.GetComponent<UIRect>() : null;
		}
	}

	public void ResetAndUpdateAnchors()
	{
		ResetAnchors();
		UpdateAnchors();
	}

	/// <summary>Places the rect from its anchors; widgets override this to move and size themselves.</summary>
	public virtual void UpdateAnchors()
	{
	}

	/// <summary>Per-frame work: follows the anchors. Callers may run it by hand to refresh at once.</summary>
	public void Update()
	{
		if (isAnchored)
		{
			UpdateAnchors();
		}
		OnUpdate();
	}

	protected virtual void OnUpdate()
	{
	}
}
