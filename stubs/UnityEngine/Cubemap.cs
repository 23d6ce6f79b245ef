// Stand-in for the Unity engine's Cubemap (UnityEngine): six square faces of real in-memory pixels.
using System;

namespace UnityEngine
{
	public class Cubemap : Texture
	{
		private Color[][] m_Faces;
		private TextureFormat m_Format;

		/// <summary>
		/// The mipmap flag and every miplevel argument are ignored: each face keeps a single level,
		/// which GetPixels and SetPixels always use, unlike Unity, which keeps a mip chain.
		/// </summary>
		public Cubemap(int size, TextureFormat format, bool mipmap)
		{
			m_Width = Math.Max(0, size);
			m_Height = m_Width;
			m_Format = format;
		}

		public TextureFormat format
		{
			get { return m_Format; }
		}

		public Color GetPixel(CubemapFace face, int x, int y)
		{
			Color[] pixels = Face(face);
			if (pixels == null || x < 0 || y < 0 || x >= m_Width || y >= m_Width)
			{
				return Color.clear;
			}
			return pixels[y * m_Width + x];
		}

		public Color[] GetPixels(CubemapFace face)
		{
			return GetPixels(face, 0);
		}

		public Color[] GetPixels(CubemapFace face, int miplevel)
		{
			Color[] pixels = Face(face);
			return pixels != null ? (Color[])pixels.Clone() : new Color[0];
		}

		public void SetPixels(Color[] colors, CubemapFace face)
		{
			SetPixels(colors, face, 0);
		}

		public void SetPixels(Color[] colors, CubemapFace face, int miplevel)
		{
			Color[] pixels = Face(face);
			if (colors == null)
			{
				throw new ArgumentNullException("colors");
			}
			if (pixels == null)
			{
				return;
			}
			if (colors.Length < pixels.Length)
			{
				throw new ArgumentException("Array size must be at least the face size squared");
			}
			Array.Copy(colors, pixels, pixels.Length);
		}

		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		internal void Fill(Color color)
		{
			for (int f = 0; f < 6; f++)
			{
				Color[] pixels = Face((CubemapFace)f);
				for (int i = 0; i < pixels.Length; i++)
				{
					pixels[i] = color;
				}
			}
		}

		internal override Color ReadPixel(int x, int y)
		{
			return GetPixel(CubemapFace.PositiveX, x, y);
		}

		private Color[] Face(CubemapFace face)
		{
			int f = (int)face;
			if (f < 0 || f > 5)
			{
				return null;
			}
			if (m_Faces == null || m_Faces.Length != 6)
			{
				m_Faces = new Color[6][];
			}
			if (m_Faces[f] == null || m_Faces[f].Length != m_Width * m_Width)
			{
				m_Faces[f] = new Color[m_Width * m_Width];
			}
			return m_Faces[f];
		}
	}
}
