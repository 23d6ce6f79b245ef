// Stand-in for the Unity engine's Texture base (UnityEngine): a size in pixels; the subclasses hold the pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public virtual int width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}

		public virtual int height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		// Reads a pixel of whatever texture this is (Texture2D, RenderTexture or a Cubemap's first face), clamped.
		internal virtual Color ReadPixel(int x, int y)
		{
			return Color.clear;
		}
	}
}
