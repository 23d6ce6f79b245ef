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
	[SerializeField] protected float mFillAmount = 1f;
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

	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			mFillAmount = Mathf.Clamp01(value);
			MarkAsChanged();
		}
	}

	public virtual float pixelSize
	{
		get { return 1f; }
	}
}
