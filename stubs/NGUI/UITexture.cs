// Stand-in for NGUI's UITexture: a widget showing a whole texture
// through an optional material/shader. Holds what is set; nothing is drawn.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] private Vector4 mBorder = Vector4.zero;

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
