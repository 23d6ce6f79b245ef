// Stand-in for NGUI's UISprite: a widget showing one named sprite of a UIAtlas. Holds the atlas
// and sprite name; border and pixel-perfect size come from the atlas's sprite data.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] private UIAtlas mAtlas;
	[SerializeField] private string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			if (mAtlas == value)
			{
				return;
			}
			mAtlas = value;
			MarkAsChanged();
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (mSpriteName == value)
			{
				return;
			}
			mSpriteName = value;
			MarkAsChanged();
		}
	}

	public override Material material
	{
		get
		{
			if (mMat != null)
			{
				return mMat;
			}
			return mAtlas != null ? mAtlas.spriteMaterial : null;
		}
		set { mMat = value; }
	}

	public override Texture mainTexture
	{
		get
		{
			if (mTexture != null)
			{
				return mTexture;
			}
			return mAtlas != null ? mAtlas.texture : null;
		}
		set { mTexture = value; }
	}

	/// <summary>(left, bottom, right, top) border of the current sprite in the atlas.</summary>
	public override Vector4 border
	{
		get
		{
			UISpriteData sd = GetAtlasSprite();
			if (sd == null)
			{
				return base.border;
			}
			return new Vector4(sd.borderLeft, sd.borderBottom, sd.borderRight, sd.borderTop);
		}
	}

	public override float pixelSize
	{
		get { return mAtlas != null ? mAtlas.pixelSize : 1f; }
	}

	public UISpriteData GetAtlasSprite()
	{
		return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
	}

	/// <summary>Simple and filled sprites take the sprite's own pixel size (with padding) from the atlas.</summary>
	public override void MakePixelPerfect()
	{
		UISpriteData sd = GetAtlasSprite();
		if (sd == null || (type != Type.Simple && type != Type.Filled))
		{
			return;
		}
		int w = Mathf.RoundToInt((sd.width + sd.paddingLeft + sd.paddingRight) * pixelSize);
		int h = Mathf.RoundToInt((sd.height + sd.paddingTop + sd.paddingBottom) * pixelSize);
		if (w > 0 && h > 0)
		{
			SetDimensions(w, h);
		}
	}
}
