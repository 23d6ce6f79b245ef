// Stand-in for the Unity engine's Graphics (UnityEngine): draws nothing. Blit makes the destination the active
// render target (as the engine does) and, without a material, copies a RenderTexture's content to it.
namespace UnityEngine
{
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
			Blit(source, dest, null, -1);
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			Blit(source, dest, mat, -1);
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
		{
			RenderTexture src = source as RenderTexture;
			if (dest != null && mat == null && src != null)
			{
				dest.m_Fill = src.m_Fill;
			}
			RenderTexture.active = dest;
		}

		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix)
		{
		}
	}
}
