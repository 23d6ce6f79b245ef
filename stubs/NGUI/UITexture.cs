// Stand-in for NGUI's UITexture: a widget showing a whole texture (or a uv rectangle of it)
// through an optional material/shader. Holds what is set; nothing is drawn.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] private Rect mRect = new Rect(0f, 0f, 1f, 1f);
	[SerializeField] private Vector4 mBorder = Vector4.zero;

	public Rect uvRect
	{
		get { return mRect; }
		set
		{
			mRect = value;
			MarkAsChanged();
		}
	}

	public override Texture mainTexture
	{
		get
		{
			if (mTexture != null)
			{
				return mTexture;
			}
			return mMat != null ? mMat.mainTexture : null;
		}
		set
		{
			if (mTexture == value)
			{
				return;
			}
			mTexture = value;
			MarkAsChanged();
		}
	}

	public override Vector4 border
	{
		get { return mBorder; }
		set
		{
			mBorder = value;
			MarkAsChanged();
		}
	}
}
