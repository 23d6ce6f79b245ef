// Stand-in for NGUI's UIRect: the base of widgets and panels. Holds the four anchor points, an
// alpha that multiplies down the hierarchy (finalAlpha) and the cached transform/root/parent lookups.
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
		public Camera targetCam;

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

		public void SetToNearest(float abs0, float abs1, float abs2)
		{
			SetToNearest(0f, 0.5f, 1f, abs0, abs1, abs2);
		}

		public void SetToNearest(float rel0, float rel1, float rel2, float abs0, float abs1, float abs2)
		{
			float a0 = Mathf.Abs(abs0);
			float a1 = Mathf.Abs(abs1);
			float a2 = Mathf.Abs(abs2);
			if (a0 < a1 && a0 < a2)
			{
				Set(rel0, abs0);
			}
			else if (a1 < a0 && a1 < a2)
			{
				Set(rel1, abs1);
			}
			else
			{
				Set(rel2, abs2);
			}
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

	/// <summary>Own alpha times the final alpha of the parent rect.</summary>
	public float finalAlpha
	{
		get { return CalculateFinalAlpha(); }
	}

	public virtual float CalculateFinalAlpha()
	{
		UIRect p = parent;
		return p != null ? alpha * p.CalculateFinalAlpha() : alpha;
	}

	public virtual bool canBeAnchored
	{
		get { return true; }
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

	public void SetAnchor(Transform t)
	{
		leftAnchor.Set(t, 0f, 0f);
		rightAnchor.Set(t, 1f, 0f);
		bottomAnchor.Set(t, 0f, 0f);
		topAnchor.Set(t, 1f, 0f);
		UpdateAnchors();
	}

	public void SetAnchor(GameObject go)
	{
		SetAnchor(go != null ? go.transform : null);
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
