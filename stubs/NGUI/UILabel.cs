// Stand-in for NGUI's UILabel: a widget holding text, font (bitmap UIFont or dynamic Font), size,
// effect colours and overflow handling. Printed size is computed plainly from the visible text
// (markup stripped) and the font size; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[SerializeField] private string mText = string.Empty;
	[SerializeField] private UIFont mFont;
	[SerializeField] private Font mTrueTypeFont;
	[SerializeField] private int mFontSize = 16;
	[SerializeField] private Effect mEffectStyle = Effect.None;
	[SerializeField] private Color mEffectColor = Color.black;
	[SerializeField] private Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] private bool mEncoding = true;
	[SerializeField] private int mMaxLineCount;
	[SerializeField] private int mSpacingX;
	[SerializeField] private int mSpacingY;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null)
			{
				value = string.Empty;
			}
			if (mText == value)
			{
				return;
			}
			mText = value;
			MarkAsChanged();
			ProcessText();
		}
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set
		{
			if (mFont == value)
			{
				return;
			}
			mFont = value;
			if (value != null)
			{
				mTrueTypeFont = null;
			}
			MarkAsChanged();
		}
	}

	public Font trueTypeFont
	{
		get
		{
			if (mTrueTypeFont != null)
			{
				return mTrueTypeFont;
			}
			return mFont != null ? mFont.dynamicFont : null;
		}
		set
		{
			if (mTrueTypeFont == value)
			{
				return;
			}
			mTrueTypeFont = value;
			if (value != null)
			{
				mFont = null;
			}
			MarkAsChanged();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			mFontSize = Mathf.Clamp(value, 0, 256);
			MarkAsChanged();
		}
	}

	/// <summary>The size text is laid out with: the label's own size, else the bitmap font's size.</summary>
	public int defaultFontSize
	{
		get
		{
			if (mFontSize > 0)
			{
				return mFontSize;
			}
			return mFont != null ? mFont.defaultSize : 16;
		}
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set
		{
			mEffectStyle = value;
			MarkAsChanged();
		}
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set
		{
			mEffectColor = value;
			MarkAsChanged();
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			mOverflow = value;
			ProcessText();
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
			return mFont != null ? mFont.material : null;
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
			if (mFont != null)
			{
				return mFont.texture;
			}
			Material mat = material;
			return mat != null ? mat.mainTexture : null;
		}
		set { mTexture = value; }
	}

	/// <summary>Size of the text as laid out in the label's area (width, height).</summary>
	public Vector2 printedSize
	{
		get
		{
			UpdateNGUIText();
			return NGUIText.CalculatePrintedSize(mText);
		}
	}

	/// <summary>Loads this label's settings into NGUIText's shared state, for NGUIText's measuring calls.</summary>
	public void UpdateNGUIText()
	{
		NGUIText.fontSize = defaultFontSize;
		NGUIText.fontScale = 1f;
		NGUIText.spacingX = mSpacingX;
		NGUIText.spacingY = mSpacingY;
		NGUIText.maxLines = mMaxLineCount;
		NGUIText.encoding = mEncoding;
		bool resizes = mOverflow == Overflow.ResizeFreely;
		NGUIText.rectWidth = resizes ? 1000000 : mWidth;
		NGUIText.rectHeight = resizes || mOverflow == Overflow.ResizeHeight ? 1000000 : mHeight;
		NGUIText.regionWidth = NGUIText.rectWidth;
		NGUIText.Update();
	}

	/// <summary>Resizes the label to its text when its overflow method asks for it.</summary>
	public void ProcessText()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight)
		{
			return;
		}
		Vector2 size = printedSize;
		int h = Mathf.Max(Mathf.CeilToInt(size.y), minHeight);
		if (mOverflow == Overflow.ResizeFreely)
		{
			int w = Mathf.Max(Mathf.CeilToInt(size.x), minWidth);
			SetDimensions(w, h);
		}
		else
		{
			height = h;
		}
	}

	public override void MakePixelPerfect()
	{
		ProcessText();
	}
}
