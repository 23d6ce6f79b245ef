using UnityEngine;

namespace Seltalio.Common.Extensions
{
	public static class CameraExtensions
	{
		/// <summary>
		/// Makes the camera draw into a new texture of the size (replacing and freeing one it had)
		/// and returns the texture.
		/// </summary>
		public static RenderTexture SetupRenderTexture(this Camera camera, int width, int height)
		{
			ClearRenderTexture(camera);
			var texture = new RenderTexture(Mathf.Max(1, width), Mathf.Max(1, height), 24);
			texture.name = camera.name + " texture";
			texture.Create();
			camera.targetTexture = texture;
			return texture;
		}

		/// <summary>
		/// The camera draws to the screen again; its texture is freed.
		/// </summary>
		public static void ClearRenderTexture(this Camera camera)
		{
			RenderTexture texture = camera.targetTexture;
			camera.targetTexture = null;
			if (texture != null)
			{
				texture.Release();
				Object.Destroy(texture);
			}
		}
	}
}
