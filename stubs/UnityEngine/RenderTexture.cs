// Stand-in for the Unity engine's RenderTexture (UnityEngine): a render target of a size and format. Nothing is
// drawn into it; it holds one uniform colour (what a camera clearing to a solid colour last left in it), which
// Texture2D.ReadPixels reads back. GetTemporary reuses released textures of the same size.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		private static readonly List<RenderTexture> s_Pool = new List<RenderTexture>();
		private static RenderTexture s_Active;
		internal Color m_Fill = Color.clear;

		public RenderTexture(int width, int height, int depth)
			: this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
			this.format = format;
		}

		public static RenderTexture active
		{
			get { return s_Active; }
			set { s_Active = value; }
		}

		public int depth { get; set; }

		public RenderTextureFormat format { get; set; }

		public static RenderTexture GetTemporary(int width, int height)
		{
			return GetTemporary(width, height, 0, RenderTextureFormat.Default);
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default);
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			for (int i = 0; i < s_Pool.Count; i++)
			{
				RenderTexture rt = s_Pool[i];
				if (rt != null && rt.m_Width == width && rt.m_Height == height && rt.depth == depthBuffer && rt.format == format)
				{
					s_Pool.RemoveAt(i);
					return rt;
				}
			}
			RenderTexture created = new RenderTexture(width, height, depthBuffer, format);
			created.name = "TempBuffer " + width + "x" + height;
			created.Create();
			return created;
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null && !s_Pool.Contains(temp))
			{
				s_Pool.Add(temp);
			}
		}

		public bool Create()
		{
			return true;
		}

		public void Release()
		{
			m_Fill = Color.clear;
		}

		public void DiscardContents()
		{
		}

		public void MarkRestoreExpected()
		{
		}

		internal override Color ReadPixel(int x, int y)
		{
			return m_Fill;
		}
	}
}
