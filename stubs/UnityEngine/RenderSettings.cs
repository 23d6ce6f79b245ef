// Stand-in for the Unity engine's RenderSettings (UnityEngine): the scene's fog, ambient light, flare, halo and
// skybox settings, held and returned (starting at the engine's defaults).
namespace UnityEngine
{
	public static class RenderSettings
	{
		static RenderSettings()
		{
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogMode = FogMode.ExponentialSquared;
			fogDensity = 0.01f;
			fogStartDistance = 0f;
			fogEndDistance = 300f;
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
			flareFadeSpeed = 3f;
			flareStrength = 1f;
			haloStrength = 0.5f;
		}

		public static bool fog { get; set; }

		public static Color fogColor { get; set; }

		public static FogMode fogMode { get; set; }

		public static float fogDensity { get; set; }

		public static float fogStartDistance { get; set; }

		public static float fogEndDistance { get; set; }

		public static Color ambientLight { get; set; }

		public static float flareFadeSpeed { get; set; }

		public static float flareStrength { get; set; }

		public static float haloStrength { get; set; }

		public static Material skybox { get; set; }
	}
}
