// Stand-in for NGUI's UIAtlas: a material/texture with a list of named sprites. A reference atlas
// forwards to its replacement.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] private Material material;
	[SerializeField] private List<UISpriteData> mSprites = new List<UISpriteData>();
	[SerializeField] private float mPixelSize = 1f;
	[SerializeField] private UIAtlas mReplacement;

	public Material spriteMaterial
	{
		get { return mReplacement != null ? mReplacement.spriteMaterial : material; }
		set
		{
			if (mReplacement != null)
			{
				mReplacement.spriteMaterial = value;
			}
			else
			{
				material = value;
			}
		}
	}

	public Texture texture
	{
		get
		{
			if (mReplacement != null)
			{
				return mReplacement.texture;
			}
			return material != null ? material.mainTexture : null;
		}
	}

	public float pixelSize
	{
		get { return mReplacement != null ? mReplacement.pixelSize : mPixelSize; }
		// This stub stores the value on this atlas even when a replacement exists (whose size the
		// getter returns) and does not clamp it; NGUI passes the value on to the replacement.
		set { mPixelSize = value; }
	}

	public UIAtlas replacement
	{
		get { return mReplacement; }
		set
		{
			if (value == this)
			{
				value = null;
			}
			mReplacement = value;
		}
	}

	public UISpriteData GetSprite(string name)
	{
		if (mReplacement != null)
		{
			return mReplacement.GetSprite(name);
		}
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		foreach (UISpriteData sd in mSprites)
		{
			if (sd != null && sd.name == name)
			{
				return sd;
			}
		}
		return null;
	}

	/// <summary>Swaps in another material for this atlas's sprites (keeping the sprite list).</summary>
	public void ReplaceSpriteMaterial(Material mat)
	{
		spriteMaterial = mat;
		MarkAsChanged();
	}

	public void MarkAsChanged()
	{
		foreach (UISprite sprite in NGUITools.FindActive<UISprite>())
		{
			if (sprite.atlas == this)
			{
				sprite.MarkAsChanged();
			}
		}
	}
}
