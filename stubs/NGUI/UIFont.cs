// Stand-in for NGUI's UIFont: a bitmap font (glyphs in an atlas or its own material) or a wrapper
// of a dynamic Font. Holds the material, atlas and size.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField] private Material mMat;
	[SerializeField] private UIAtlas mAtlas;
	[SerializeField] private UIFont mReplacement;
	[SerializeField] private Font mDynamicFont;
	[SerializeField] private int mDynamicFontSize = 16;

	public UIAtlas atlas
	{
		get { return mReplacement != null ? mReplacement.atlas : mAtlas; }
		set
		{
			if (mReplacement != null)
			{
				mReplacement.atlas = value;
			}
			else
			{
				mAtlas = value;
			}
		}
	}

	/// <summary>The atlas's sprite material when the font lives in an atlas, else its own material.</summary>
	public Material material
	{
		get
		{
			if (mReplacement != null)
			{
				return mReplacement.material;
			}
			if (mAtlas != null)
			{
				return mAtlas.spriteMaterial;
			}
			return mMat;
		}
		set
		{
			if (mReplacement != null)
			{
				mReplacement.material = value;
			}
			else
			{
				mMat = value;
			}
		}
	}

	public Texture texture
	{
		get
		{
			Material mat = material;
			return mat != null ? mat.mainTexture : null;
		}
	}

	public Font dynamicFont
	{
		get { return mReplacement != null ? mReplacement.dynamicFont : mDynamicFont; }
		set { mDynamicFont = value; }
	}

	public int defaultSize
	{
		get { return mReplacement != null ? mReplacement.defaultSize : mDynamicFontSize; }
		set { mDynamicFontSize = value; }
	}
}
