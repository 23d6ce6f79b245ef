// Stand-in for NGUI's UIBasicSprite: the shared base of sprites and textures, holding how the
// image is laid out (type, fill, flip, per-edge advanced types). Nothing is drawn.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
		Advanced,
	}

	public enum FillDirection
	{
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360,
	}

	public enum AdvancedType
	{
		Invisible,
		Sliced,
		Tiled,
	}

	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] protected float mFillAmount = 1f;
	[SerializeField] protected bool mInvert;
	[SerializeField] protected Flip mFlip = Flip.Nothing;

	public AdvancedType centerType = AdvancedType.Sliced;
	public AdvancedType leftType = AdvancedType.Sliced;
	public AdvancedType rightType = AdvancedType.Sliced;
	public AdvancedType bottomType = AdvancedType.Sliced;
	public AdvancedType topType = AdvancedType.Sliced;

	public virtual Type type
	{
		get { return mType; }
		set
		{
			mType = value;
			MarkAsChanged();
		}
	}

	public Flip flip
	{
		get { return mFlip; }
		set
		{
			mFlip = value;
			MarkAsChanged();
		}
	}

	public FillDirection fillDirection
	{
		get { return mFillDirection; }
		set
		{
			mFillDirection = value;
			MarkAsChanged();
		}
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			mFillAmount = Mathf.Clamp01(value);
			MarkAsChanged();
		}
	}

	public bool invert
	{
		get { return mInvert; }
		set
		{
			mInvert = value;
			MarkAsChanged();
		}
	}

	public bool hasBorder
	{
		get
		{
			Vector4 b = border;
			return b.x != 0f || b.y != 0f || b.z != 0f || b.w != 0f;
		}
	}

	public virtual float pixelSize
	{
		get { return 1f; }
	}
}
