// Stand-in for the Unity engine's Texture2D (UnityEngine): a real in-memory pixel array (row 0 is the bottom row,
// as in the engine). Get/SetPixel(s) read and write it, LoadImage decodes a PNG into it, EncodeToPNG writes it out,
// ReadPixels copies from the active RenderTexture. Apply has nothing to upload.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		internal Color[] m_Pixels;

		public Texture2D(int width, int height)
			: this(width, height, TextureFormat.RGBA32, true)
		{
		}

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

		// A small PNG reader/writer: 8- and 16-bit grey, grey+alpha, RGB, RGBA and 1-8 bit palette images, not
		// interlaced. Rows are flipped so that row 0 is the bottom of the image.
		private static class Png
		{
			private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			private static uint[] s_CrcTable;

			public static bool TryDecode(byte[] data, out int width, out int height, out Color[] pixels)
			{
				width = 0;
				height = 0;
				pixels = null;
				if (data.Length < 8)
				{
					return false;
				}
				for (int i = 0; i < 8; i++)
				{
					if (data[i] != Signature[i])
					{
						return false;
					}
				}
				int bitDepth = 0;
				int colorType = 0;
				int interlace = 0;
				byte[] palette = null;
				byte[] trns = null;
				MemoryStream idat = new MemoryStream();
				int pos = 8;
				while (pos + 8 <= data.Length)
				{
					int len = ReadInt(data, pos);
					string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
					int start = pos + 8;
					if (len < 0 || start + len > data.Length)
					{
						return false;
					}
					if (type == "IHDR")
					{
						width = ReadInt(data, start);
						height = ReadInt(data, start + 4);
						bitDepth = data[start + 8];
						colorType = data[start + 9];
						interlace = data[start + 12];
					}
					else if (type == "PLTE")
					{
						palette = new byte[len];
						Array.Copy(data, start, palette, 0, len);
					}
					else if (type == "tRNS")
					{
						trns = new byte[len];
						Array.Copy(data, start, trns, 0, len);
					}
					else if (type == "IDAT")
					{
						idat.Write(data, start, len);
					}
					else if (type == "IEND")
					{
						break;
					}
					pos = start + len + 4;
				}
				if (width <= 0 || height <= 0 || interlace != 0)
				{
					return false;
				}
				int channels;
				switch (colorType)
				{
					case 0: channels = 1; break;
					case 2: channels = 3; break;
					case 3: channels = 1; break;
					case 4: channels = 2; break;
					case 6: channels = 4; break;
					default: return false;
				}
				if (colorType == 3 && palette == null)
				{
					return false;
				}
				int bitsPerPixel = channels * bitDepth;
				int stride = (width * bitsPerPixel + 7) / 8;
				int bpp = Math.Max(1, bitsPerPixel / 8);
				byte[] raw;
				try
				{
					idat.Position = 0;
					using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
					using (MemoryStream outStream = new MemoryStream())
					{
						z.CopyTo(outStream);
						raw = outStream.ToArray();
					}
				}
				catch (InvalidDataException)
				{
					return false;
				}
				if (raw.Length < (stride + 1) * height)
				{
					return false;
				}
				byte[] prev = new byte[stride];
				byte[] cur = new byte[stride];
				pixels = new Color[width * height];
				for (int row = 0; row < height; row++)
				{
					int off = row * (stride + 1);
					int filter = raw[off];
					Array.Copy(raw, off + 1, cur, 0, stride);
					Unfilter(filter, cur, prev, bpp);
					int dstRow = height - 1 - row;
					for (int x = 0; x < width; x++)
					{
						pixels[dstRow * width + x] = ReadColor(cur, x, colorType, bitDepth, channels, palette, trns);
					}
					byte[] t = prev;
					prev = cur;
					cur = t;
				}
				return true;
			}

			private static void Unfilter(int filter, byte[] cur, byte[] prev, int bpp)
			{
				for (int i = 0; i < cur.Length; i++)
				{
					int a = i >= bpp ? cur[i - bpp] : 0;
					int b = prev[i];
					int c = i >= bpp ? prev[i - bpp] : 0;
					int add;
					switch (filter)
					{
						case 1: add = a; break;
						case 2: add = b; break;
						case 3: add = (a + b) / 2; break;
						case 4: add = Paeth(a, b, c); break;
						default: add = 0; break;
					}
					cur[i] = (byte)(cur[i] + add);
				}
			}

			private static int Paeth(int a, int b, int c)
			{
				int p = a + b - c;
				int pa = Math.Abs(p - a);
				int pb = Math.Abs(p - b);
				int pc = Math.Abs(p - c);
				if (pa <= pb && pa <= pc)
				{
					return a;
				}
				return pb <= pc ? b : c;
			}

			private static int Sample(byte[] row, int index, int bitDepth)
			{
				if (bitDepth == 8)
				{
					return row[index];
				}
				if (bitDepth == 16)
				{
					return (row[index * 2] << 8) | row[index * 2 + 1];
				}
				int bitPos = index * bitDepth;
				int shift = 8 - bitDepth - (bitPos % 8);
				return (row[bitPos / 8] >> shift) & ((1 << bitDepth) - 1);
			}

			private static Color ReadColor(byte[] row, int x, int colorType, int bitDepth, int channels, byte[] palette, byte[] trns)
			{
				float max = (1 << bitDepth) - 1;
				int i = x * channels;
				switch (colorType)
				{
					case 0:
					{
						int g = Sample(row, i, bitDepth);
						float alpha = trns != null && trns.Length >= 2 && g == ((trns[0] << 8) | trns[1]) ? 0f : 1f;
						return new Color(g / max, g / max, g / max, alpha);
					}
					case 2:
					{
						int r = Sample(row, i, bitDepth);
						int g = Sample(row, i + 1, bitDepth);
						int b = Sample(row, i + 2, bitDepth);
						float alpha = 1f;
						if (trns != null && trns.Length >= 6 && r == ((trns[0] << 8) | trns[1]) && g == ((trns[2] << 8) | trns[3]) && b == ((trns[4] << 8) | trns[5]))
						{
							alpha = 0f;
						}
						return new Color(r / max, g / max, b / max, alpha);
					}
					case 3:
					{
						int idx = Sample(row, i, bitDepth);
						if (idx * 3 + 2 >= palette.Length)
						{
							return Color.clear;
						}
						float alpha = trns != null && idx < trns.Length ? trns[idx] / 255f : 1f;
						return new Color(palette[idx * 3] / 255f, palette[idx * 3 + 1] / 255f, palette[idx * 3 + 2] / 255f, alpha);
					}
					case 4:
					{
						float g = Sample(row, i, bitDepth) / max;
						return new Color(g, g, g, Sample(row, i + 1, bitDepth) / max);
					}
					default:
						return new Color(Sample(row, i, bitDepth) / max, Sample(row, i + 1, bitDepth) / max,
							Sample(row, i + 2, bitDepth) / max, Sample(row, i + 3, bitDepth) / max);
				}
			}

			public static byte[] Encode(Texture2D tex)
			{
				int w = tex.m_Width;
				int h = tex.m_Height;
				MemoryStream rawRows = new MemoryStream();
				for (int row = h - 1; row >= 0; row--)
				{
					rawRows.WriteByte(0);
					for (int x = 0; x < w; x++)
					{
						Color c = tex.GetPixel(x, row);
						rawRows.WriteByte(ToByte(c.r));
						rawRows.WriteByte(ToByte(c.g));
						rawRows.WriteByte(ToByte(c.b));
						rawRows.WriteByte(ToByte(c.a));
					}
				}
				byte[] compressed;
				using (MemoryStream zOut = new MemoryStream())
				{
					using (ZLibStream z = new ZLibStream(zOut, CompressionLevel.Optimal, true))
					{
						rawRows.Position = 0;
						rawRows.CopyTo(z);
					}
					compressed = zOut.ToArray();
				}
				MemoryStream png = new MemoryStream();
				png.Write(Signature, 0, 8);
				byte[] ihdr = new byte[13];
				WriteInt(ihdr, 0, w);
				WriteInt(ihdr, 4, h);
				ihdr[8] = 8;
				ihdr[9] = 6;
				WriteChunk(png, "IHDR", ihdr);
				WriteChunk(png, "IDAT", compressed);
				WriteChunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}

			private static byte ToByte(float v)
			{
				return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
			}

			private static void WriteChunk(Stream s, string type, byte[] body)
			{
				byte[] head = new byte[8];
				WriteInt(head, 0, body.Length);
				System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
				s.Write(head, 0, 8);
				s.Write(body, 0, body.Length);
				uint crc = Crc(head, 4, 4, 0xFFFFFFFFu);
				crc = Crc(body, 0, body.Length, crc) ^ 0xFFFFFFFFu;
				byte[] tail = new byte[4];
				WriteInt(tail, 0, (int)crc);
				s.Write(tail, 0, 4);
			}

			private static uint Crc(byte[] buf, int offset, int count, uint crc)
			{
				if (s_CrcTable == null)
				{
					uint[] table = new uint[256];
					for (uint n = 0; n < 256; n++)
					{
						uint c = n;
						for (int k = 0; k < 8; k++)
						{
							c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
						}
						table[n] = c;
					}
					s_CrcTable = table;
				}
				for (int i = offset; i < offset + count; i++)
				{
					crc = s_CrcTable[(crc ^ buf[i]) & 0xFF] ^ (crc >> 8);
				}
				return crc;
			}

			private static int ReadInt(byte[] b, int p)
			{
				return (b[p] << 24) | (b[p + 1] << 16) | (b[p + 2] << 8) | b[p + 3];
			}

			private static void WriteInt(byte[] b, int p, int v)
			{
				b[p] = (byte)(v >> 24);
				b[p + 1] = (byte)(v >> 16);
				b[p + 2] = (byte)(v >> 8);
				b[p + 3] = (byte)v;
			}
		}
	}
}
