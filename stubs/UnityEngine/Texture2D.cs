// Stand-in for the Unity engine's Texture2D (UnityEngine): a real in-memory pixel array (row 0 is the bottom row,
// as in the engine). Get/SetPixel(s) read and write it, LoadImage decodes a PNG into it, EncodeToPNG writes it out,
// ReadPixels copies from the active RenderTexture. Apply has nothing to upload.
using System;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		internal Color[] m_Pixels;

		public Texture2D(int width, int height)
			: this(width, height, TextureFormat.RGBA32, true)
		{
		}

		/// <summary>
		/// The format and mipmap arguments are ignored here; Unity honours them.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Allocate(width, height);
		}

		public Color GetPixel(int x, int y)
		{
			if (m_Pixels == null || m_Width <= 0 || m_Height <= 0 || m_Pixels.Length < m_Width * m_Height)
			{
				return Color.clear;
			}
			// Out-of-range coordinates always repeat here, whatever the wrap mode (x = -1 on width
			// 4 gives 3), and GetPixelBilinear inherits this; Unity clamps or repeats by wrapMode.
			x = Wrap(x, m_Width);
			y = Wrap(y, m_Height);
			return m_Pixels[y * m_Width + x];
		}

		public Color GetPixelBilinear(float u, float v)
		{
			if (m_Width <= 0 || m_Height <= 0)
			{
				return Color.clear;
			}
			float fx = u * m_Width - 0.5f;
			float fy = v * m_Height - 0.5f;
			int x0 = (int)Math.Floor(fx);
			int y0 = (int)Math.Floor(fy);
			float tx = fx - x0;
			float ty = fy - y0;
			Color c00 = GetPixel(x0, y0);
			Color c10 = GetPixel(x0 + 1, y0);
			Color c01 = GetPixel(x0, y0 + 1);
			Color c11 = GetPixel(x0 + 1, y0 + 1);
			return Color.LerpUnclamped(Color.LerpUnclamped(c00, c10, tx), Color.LerpUnclamped(c01, c11, tx), ty);
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
			{
				return;
			}
			EnsurePixels();
			m_Pixels[y * m_Width + x] = color;
		}

		public Color[] GetPixels()
		{
			return GetPixels(0, 0, m_Width, m_Height);
		}

		public Color[] GetPixels(int miplevel)
		{
			// Ignores miplevel and returns full-size pixels; Unity returns that mip level's
			// smaller array.
			return GetPixels();
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] result = new Color[Math.Max(0, blockWidth) * Math.Max(0, blockHeight)];
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					result[j * blockWidth + i] = GetPixel(x + i, y + j);
				}
			}
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			SetPixels(0, 0, m_Width, m_Height, colors);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null)
			{
				throw new ArgumentNullException("colors");
			}
			if (colors.Length < blockWidth * blockHeight)
			{
				throw new ArgumentException("Array size must be at least width*height");
			}
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
				}
			}
		}

		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public bool Resize(int width, int height)
		{
			Allocate(width, height);
			return true;
		}

		// Copies the rectangle of the active RenderTexture (blank when none is active) to (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			ReadPixels(source, destX, destY, true);
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			RenderTexture rt = RenderTexture.active;
			int sx = (int)source.x;
			int sy = (int)source.y;
			int w = (int)source.width;
			int h = (int)source.height;
			for (int j = 0; j < h; j++)
			{
				for (int i = 0; i < w; i++)
				{
					// With no active RenderTexture this writes black; Unity reads the screen
					// instead.
					Color c = rt != null ? rt.ReadPixel(sx + i, sy + j) : Color.black;
					SetPixel(destX + i, destY + j, c);
				}
			}
		}

		internal override Color ReadPixel(int x, int y)
		{
			return GetPixel(Clamp(x, m_Width), Clamp(y, m_Height));
		}

		public byte[] EncodeToPNG()
		{
			return Png.Encode(this);
		}

		// Decodes PNG data into this texture, which takes the image's size. Returns false for data it cannot read.
		public bool LoadImage(byte[] data)
		{
			return LoadImage(data, false);
		}

		/// <summary>
		/// Only PNG is read, where Unity also reads JPG; markNonReadable is ignored.
		/// </summary>
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			int w;
			int h;
			Color[] pixels;
			if (data == null || !Png.TryDecode(data, out w, out h, out pixels))
			{
				return false;
			}
			m_Width = w;
			m_Height = h;
			m_Pixels = pixels;
			return true;
		}

		private void Allocate(int width, int height)
		{
			m_Width = Math.Max(0, width);
			m_Height = Math.Max(0, height);
			m_Pixels = new Color[m_Width * m_Height];
		}

		private void EnsurePixels()
		{
			if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height)
			{
				Color[] old = m_Pixels;
				m_Pixels = new Color[m_Width * m_Height];
				if (old != null)
				{
					Array.Copy(old, m_Pixels, Math.Min(old.Length, m_Pixels.Length));
				}
			}
		}

		private static int Wrap(int v, int size)
		{
			v %= size;
			return v < 0 ? v + size : v;
		}

		private static int Clamp(int v, int size)
		{
			return v < 0 ? 0 : (v >= size ? size - 1 : v);
		}

		// PNG through the BigGustave package. Rows are flipped so that row 0 is the bottom of the image.
		private static class Png
		{
			public static bool TryDecode(byte[] data, out int width, out int height, out Color[] pixels)
			{
				BigGustave.Png png;
				try
				{
					png = BigGustave.Png.Open(data, (BigGustave.IChunkVisitor)null);
				}
				catch (Exception)
				{
					width = height = 0;
					pixels = null;
					return false;
				}
				width = png.Width;
				height = png.Height;
				pixels = new Color[width * height];
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						BigGustave.Pixel p = png.GetPixel(x, height - 1 - y);
						pixels[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
					}
				}
				return true;
			}

			public static byte[] Encode(Texture2D tex)
			{
				BigGustave.PngBuilder builder = BigGustave.PngBuilder.Create(tex.m_Width, tex.m_Height, true);
				for (int y = 0; y < tex.m_Height; y++)
				{
					for (int x = 0; x < tex.m_Width; x++)
					{
						Color32 c = tex.GetPixel(x, y);
						builder.SetPixel(new BigGustave.Pixel(c.r, c.g, c.b, c.a, false), x, tex.m_Height - 1 - y);
					}
				}
				return builder.Save(null);
			}
		}
	}
}
